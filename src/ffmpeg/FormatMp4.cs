using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;

namespace Common.ffmpeg
{
    public class FormatMp4
    {
        public bool isComplete = false;
        public bool isExit = false;
        public bool isError = false;
        public string errStr;
        public string progressStr = "";
        public float progress = 0;
        private readonly string fromPath;
        private readonly string tmpPath;
        private readonly string ffmpegFilePath;
        private long tmpDuration = 0;
        private Process _process;

        public FormatMp4(string _fromFilePath)
        {
            _process = new Process();
            errStr = "";
            // 基地址
            ffmpegFilePath = PublicConfig.FFMPEGFilePath;

            string _tmpPath = _fromFilePath + "_tmp";
            if (File.Exists(_tmpPath))
            {
                File.Delete(_tmpPath);
            }
            File.Move(_fromFilePath, _tmpPath);

            this.tmpPath = _tmpPath;
            this.fromPath = _fromFilePath;
        }

        private string BuildArguments(List<string> keyList)
        {
            StringBuilder sb = new StringBuilder();
            foreach(string v in keyList)
            {
                // 前值前后追加空格
                sb.Append(" " + v + " ");
            }
            return sb.ToString();
        }

        // 开始下载
        public void Start()
        {
            Thread t = new Thread(new ThreadStart(DoStart));
            t.IsBackground = true;
            t.Start();
        }
        /**
         * 转换线程
         */
        private void DoStart()
        {
            NewC.CheckDownloadDir(this.fromPath);
            try
            {
                _process.StartInfo.FileName = ffmpegFilePath;
                _process.StartInfo.Arguments = string.Concat(new string[]
                {
                    " -y -fflags +discardcorrupt -i \"" ,// 允许丢帧 ，避免大部分的无效统计帧时间头
                    this.tmpPath , // _tmp 固有文件名
                    "\" -c copy \"",
                    this.fromPath,   // 输出文件
                    "\" "
                });

                _process.StartInfo.UseShellExecute = false;
                _process.StartInfo.CreateNoWindow = true;
                _process.StartInfo.RedirectStandardError = true;

                _process.Start();

                Thread t = new Thread(new ThreadStart(readStandardError));
                t.IsBackground = true;
                t.Start();


                _process.WaitForExit();
                // 转换失败时删除不完整的输出文件，由changeFile恢复tmp
                if (_process.ExitCode != 0 && File.Exists(this.tmpPath))
                {
                    File.Delete(this.fromPath);
                }
                _process.Close();

                //下载完成后修改文件扩展名
                changeFile();
            }
            catch (Exception e)
            {
                // 出错时若原文件不存在，把tmp的文件改回原文件名
                try
                {
                    if (File.Exists(this.fromPath) == false)
                    {
                        File.Move(this.tmpPath, this.fromPath);
                    }
                }
                catch
                {
                }
                isComplete = isError = true;
                this.errStr = e.Message;
            }
        }



        /// <summary>
        /// 读取标准错误输出流（ffmpeg的进度耗时是通过这个流输入的）
        /// </summary>
        private void readStandardError()
        {
            // 上次的时间
            long _lastProgress = 0;
            while (isComplete == false)
            {
                try
                {
                    string strLine = _process.StandardError.ReadLine();
                    // 总时长
                    MatchCollection mc1 = Regex.Matches(strLine.ToLower(), "(?<=duration: )(\\d{2}:\\d{2}:\\d{2}\\.\\d{1,3})");
                    if (mc1.Count > 0)
                    {
                        tmpDuration = TimeToSeconds(mc1[0].Groups[1].Value);
                    }
                    // 正在下载的进度 
                    MatchCollection mc2 = Regex.Matches(strLine.ToLower(), "(?<=time=)(\\d{2}:\\d{2}:\\d{2}\\.\\d{1,3})");
                    // 存在进度
                    if (mc2.Count > 0)
                    {
                        // 已经下载的进度
                        _lastProgress = TimeToSeconds(mc2[0].Groups[1].Value);
                        this.progress = (float)_lastProgress / tmpDuration * 100f;

                        progressStr = string.Format("耗时:{0}/总时间:{1}进度:{2}", _lastProgress, tmpDuration, progress);

                        // 结束
                        if (mc2[0].ToString().Contains("00:00:00.00"))
                        {
                            changeFile();
                        }
                    }
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }

        /**
         * 修改已经下载好的后缀名
         */
        private void changeFile()
        {
            if (isComplete)
            {
                return;
            }
            // 输出文件不存在时把tmp的文件修改为file
            if (File.Exists(this.fromPath) == false)
            {
                File.Move(this.tmpPath, this.fromPath);
            }
            // 删除tmp
            if (File.Exists(this.tmpPath))
            {
                File.Delete(this.tmpPath);
            }
            isComplete = true;
            isExit = true;
        }
        /**
         * 时间字符串转换成秒
         */
        private long TimeToSeconds(string timeStr)
        {
            timeStr = "1970-01-01 " + timeStr;
            // 从时间转化为时间
            DateTime dt = Convert.ToDateTime(timeStr);
            return NewC.ConvertDateTimeInt(dt.Add(TimeZone.CurrentTimeZone.GetUtcOffset(dt)));
        }
    }
}
