using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace Common.ffmpeg
{
    public class MergeVideo
    {
        public bool isComplete;
        public bool isExit;

        public bool isError;
        public string errStr = "";
        public string progressStr = "";
        public float progress;

        private readonly List<string> files = new List<string>();
        private readonly string fromFilePath = "";
        private readonly string saveFilePath;
        private readonly string saveTmpFilePath;
        private readonly bool videoAndAudio = false;
        private readonly string FFMpegFilePath = PublicConfig.FFMPEGFilePath;
        private readonly long length = 0;
        private readonly Process process = new Process();
        public MergeVideo(string _fromFilePath, string _saveFilePath, long _length)
        {
            fromFilePath = _fromFilePath;
            saveFilePath = _saveFilePath;
            saveTmpFilePath = string.Concat(Path.GetDirectoryName(saveFilePath), "\\", PublicConfig.Random, ".mp4", Path.GetExtension(saveFilePath));
            length = _length;
        }

        public MergeVideo(List<string> _files, string _saveFilePath, bool _videoAndAudio = false)
        {
            videoAndAudio = _videoAndAudio;
            saveFilePath = _saveFilePath;

            files = _files;
            saveTmpFilePath = string.Concat(Path.GetDirectoryName(saveFilePath), "\\", PublicConfig.Random, ".mp4", Path.GetExtension(saveFilePath));
            if (!_videoAndAudio)
            {
                string txtFilePath = string.Concat(PublicConfig.TempDir, "\\", PublicConfig.Random, ".txt");
                fromFilePath = txtFilePath;
                NewC.CheckDownloadDir(txtFilePath);
                File.WriteAllText(txtFilePath, GetMergeFile(_files));
            }
            foreach (string file in _files)
            {
                length += new FileInfo(file).Length;
            }
            length /= 1024;
        }

        private string GetMergeFile(List<string> fileList)
        {
            StringBuilder txt = new StringBuilder();
            foreach (string file in fileList)
            {
                txt.Append("file '" + file.Replace("'", "'\\''") + "'" + Environment.NewLine);
            }
            return txt.ToString();
        }

        public void Start()
        {
            if (!videoAndAudio)
            {
                Thread thread = new Thread(MergeParts);
                thread.IsBackground = true;
                thread.Start();
            }
            else
            {
                Thread thread = new Thread(MergeVideoAndAudio);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void MergeParts()
        {
            NewC.CheckDownloadDir(saveFilePath);
            try
            {
                process.StartInfo.FileName = FFMpegFilePath;/*文件名*/
                process.StartInfo.Arguments = "-f concat -safe 0 -i \"" + fromFilePath + "\" -y -c copy \"" + saveTmpFilePath + "\"";

                process.StartInfo.UseShellExecute = false;/*是否启用shell*/
                process.StartInfo.CreateNoWindow = true;/*不创建dos窗口*/

                process.StartInfo.RedirectStandardError = true;

                process.Start();
                Thread thread = new Thread(RunInstance);
                thread.IsBackground = true;
                thread.Start();
                process.WaitForExit();
                int exitCode = process.ExitCode;
                process.Close();
                // ffmpeg出错时没有可用的输出文件
                if (exitCode != 0)
                {
                    throw new Exception("ffmpeg exit code " + exitCode);
                }
                Finish();
            }
            catch (Exception ex)
            {
                isComplete = isError = true;
                errStr = ex.Message;
            }
        }

        // -i video.mp4 -i audio.aac -c:v copy -c:a copy video_and_audio.mp4
        private void MergeVideoAndAudio()
        {
            int i = 0;
            while (true)
            {
                NewC.CheckDownloadDir(saveFilePath);
                try
                {
                    string txt = "";
                    for (int j = 0; j < files.Count; j++)
                    {
                        txt += " -i \"" + files[j] + "\"";
                    }
                    txt += " -y -c:v copy -c:a copy \"" + saveTmpFilePath + "\"";
                    process.StartInfo.FileName = FFMpegFilePath;/*文件名*/
                    process.StartInfo.Arguments = txt;

                    process.StartInfo.UseShellExecute = false;/*是否启用shell*/
                    process.StartInfo.CreateNoWindow = true;/*不创建dos窗口*/

                    process.StartInfo.RedirectStandardError = true;

                    process.Start();
                    Thread thread = new Thread(RunInstance);
                    thread.IsBackground = true;
                    thread.Start();
                    process.WaitForExit();
                    process.Close();
                    if (new FileInfo(saveTmpFilePath).Length == 0 && i < 5)
                    {
                        i++;
                        continue;
                    }
                    Finish();
                }
                catch (Exception ex)
                {
                    isComplete = isError = true;
                    errStr = ex.Message;
                }
                break;
            }
        }


        /// <summary>
        /// 读出流信息，传递到ui界面上
        /// </summary>
        private void RunInstance()
        {
            while (!isComplete)
            {
                try
                {
                    string txt = process.StandardError.ReadLine();
                    MatchCollection mc = Regex.Matches(txt.ToLower(), @"size=\s*(\d+)k");
                    if (mc.Count == 0)
                    {
                        mc = Regex.Matches(txt.ToLower(), "time=");
                        if (mc.Count > 0)
                        {
                            Finish();
                        }
                    }
                    if (mc.Count > 0)
                    {
                        long size = Convert.ToInt64(mc[0].Groups[1].Value);
                        progress = (float)size / length * 100;
                        if (progress > 100)
                        {
                            progress = 100;
                        }

                        progressStr = string.Format("大小:{0},总大小{1},进度:{2:F2}", size, length, progress);
                        Debug.WriteLine(progressStr);

                        if (mc[0].ToString().Contains("speed"))
                        {
                            Finish();
                        }
                    }
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }

        private void Finish()
        {
            lock (process)
            {
                if (isComplete)
                {
                    return;
                }
                isComplete = true;
            }
            while (true)
            {
                try
                {
                    if (File.Exists(saveFilePath)) File.Delete(saveFilePath);
                    File.Move(saveTmpFilePath, saveFilePath);
                    foreach (var item in files.Where((x) => (!PublicConfig.Debug)))
                    {
                        if (File.Exists(item)) File.Delete(item);
                    }
                    isExit = true;
                }
                catch (Exception ex)
                {
                    if (PublicConfig.Debug)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    Thread.Sleep(1000);
                    continue;
                }
                break;
            }
        }
    }
}
