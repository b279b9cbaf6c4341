using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Common.ffmpeg
{
    public class FlvToMp4
    {
        bool IsErrShow = false;
        public bool isExit = false;
        bool isFixFlvFile = false;
        public string progressStr;
        float progress = 0f;
        /// <summary>
        /// 输入文件
        /// </summary>
        readonly string fromFile;
        readonly string outFilePath;
        readonly string ffmpegFile;
        long totaltime;
        readonly Process process = new Process();
        public FlvToMp4(string fromFilePath)
        {
            fromFile = fromFilePath;
            outFilePath = fromFilePath.Replace(new FileInfo(fromFilePath).Extension, string.Empty) + ".mp4";
            progressStr = "";
            ffmpegFile = PublicConfig.FFMPEGFilePath;
        }
        public void Start()
        {
            Thread job = new Thread(Job);
            job.IsBackground = true;
            job.Start();
        }
        private void Job()
        {
            Common.NewC.CheckDownloadDir(outFilePath);
            try
            {
                process.StartInfo.FileName = ffmpegFile;
                process.StartInfo.Arguments = string.Concat(new string[] { "-i ", "\"" + fromFile + "\"", " -c copy ", "\"" + outFilePath + "\"", " -y" });
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.RedirectStandardError = true;
                process.Start();
                Thread thread1 = new Thread(Progress);
                thread1.IsBackground = true;
                thread1.Start();
                process.WaitForExit();
                // 转换失败时保留源文件
                if (process.ExitCode != 0)
                {
                    IsErrShow = isFixFlvFile = isExit = true;
                }
                process.Close();
                FixFlvFile();
            }
            catch (Exception)
            {
                IsErrShow = isFixFlvFile = true;
            }
        }
        private void Progress()
        {
            while (!IsErrShow)
            {
                try
                {
                    string output = process.StandardError.ReadLine();
                    if (output != null)
                    {
                        MatchCollection matchs = Regex.Matches(output.ToLower(), @"duration: (\d{2}:\d{2}:\d{2}\.\d{2})");
                        if (matchs.Count > 0)
                        {
                            totaltime = TimeToSeconds(matchs[0].Groups[1].Value);
                        }
                        matchs = Regex.Matches(output.ToLower(), @"time=(\d{2}:\d{2}:\d{2}\.\d{2})");
                        if (matchs.Count > 0)
                        {
                            long currentTime = TimeToSeconds(matchs[0].Groups[1].Value);
                            progress = (float)currentTime / totaltime * 100;
                            progressStr = string.Format("{0}/{1}({2})", currentTime, totaltime, progress);
                            if (matchs[0].ToString().Contains("duration:"))
                            {
                                FixFlvFile();
                            }
                        }
                    }
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }
        void FixFlvFile()
        {
            if (IsErrShow)
            {
                return;
            }
            IsErrShow = true;
            while (!PublicVar.IsExit)
            {
                try
                {
                    File.Delete(fromFile);
                    break;
                }
                catch
                {
                }
            }
            isExit = true;
        }

        static long TimeToSeconds(string v)
        {
            DateTime StartTime = Convert.ToDateTime("1970-01-01 " + v);
            return Common.NewC.ConvertDateTimeInt(StartTime.Add(TimeZone.CurrentTimeZone.GetUtcOffset(StartTime)));
        }
    }
}
