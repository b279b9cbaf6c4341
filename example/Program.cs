using System;
using System.IO;
using System.Threading;
using Common;
using Common.ffmpeg;

namespace Example
{
    /// <summary>
    /// 打印视频文件的大小和MD5，并把它的音频提取为同名的 mp3
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1 || !File.Exists(args[0]))
            {
                Console.WriteLine("usage: Example.exe <video file>");
                return 2;
            }
            string video = Path.GetFullPath(args[0]);
            Console.WriteLine("size: " + NewC.FormatFileSize(new FileInfo(video).Length));
            Console.WriteLine("md5:  " + NewC.GetMD5HashFromFile(video));

            string mp3 = Path.ChangeExtension(video, ".mp3");
            var job = new GenMp3File(video, mp3);
            job.Start();
            string shown = "";
            while (!job.isComplete)
            {
                if (job.progressStr != shown)
                {
                    shown = job.progressStr;
                    Console.WriteLine("progress: " + shown);
                }
                Thread.Sleep(50);
            }
            Console.WriteLine(job.isError ? "error: " + job.errStr : "mp3:  " + mp3);
            return job.isError ? 1 : 0;
        }
    }
}
