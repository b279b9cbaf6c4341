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
                string outputPath = filePath + "_hevc_" + ".mp4";
                Process process = new Process();
                ProcessStartInfo startInfo = process.StartInfo;
                startInfo.UseShellExecute = true;
                startInfo.FileName = PublicConfig.FFMPEGFilePath;
                startInfo.Arguments = string.Concat(new string[]
                {
                    "-i \"",
                    filePath,
                    "\"  -c:v libx264 -c:a aac -movflags +faststart \"",
                    outputPath,
                    "\""
                });
                startInfo.ErrorDialog = false;
                startInfo.CreateNoWindow = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.Start();
                process.WaitForExit();
                int exitCode = process.ExitCode;
                process.Close();
                // 转换失败时保留原文件
                if (exitCode != 0)
                {
                    return;
                }
                Thread.Sleep(2000);
                File.Delete(filePath);
                Thread.Sleep(1000);
                File.Move(outputPath, filePath);
            }
            catch
            {
            }
        }
    }
}
