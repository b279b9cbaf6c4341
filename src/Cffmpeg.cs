using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Common
{
    public static class Cffmpeg
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FormatMp4(string filePath)
        {
            try
            {
                string text = filePath + $"_hevc_" + ".mp4";
                Process process;
                Process process2 = (process = new Process());
                ProcessStartInfo startInfo = process.StartInfo;
                startInfo.UseShellExecute = true;
                startInfo.FileName = PublicConfig.FFMPEGFilePath;
                startInfo.Arguments = string.Concat(new string[]
                {
                    "-i \"",
                    filePath,
                    "\"  -c:v libx264 -c:a aac -movflags +faststart \"",
                    text,
                    "\""
                });
                startInfo.ErrorDialog = false;
                startInfo.CreateNoWindow = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process2.Start();
                process2.WaitForExit();
                int exitCode = process2.ExitCode;
                process2.Close();
                // 转换失败时保留原文件
                if (exitCode != 0)
                {
                    return;
                }
                Thread.Sleep(2000);
                File.Delete(filePath);
                Thread.Sleep(1000);
                File.Move(text, filePath);
            }
            catch
            {
            }
        }
    }
}
