using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using Common;
namespace Common.ffmpeg {
    /// <summary>
    /// 从视频中提取音频
    /// </summary>
    public class GenMp3File {
        public bool isComplete;     //是否完成
        public bool isError;        //是否报错
        public string errStr;       //错误信息
        public string progressStr;  //进度
        public float progress;      //进度
        private readonly string _fromFilePath;  //视频文件地址
        private readonly string _saveFilePath;  //音频文件保存地址
        private readonly string _ffmpegFilePath;  //ffmpeg.exe文件地址
        private long _videoTimeCount;      //视频总时长
        private readonly Process _readerLogProcess;

        #region "ffmpeg提取视频音频------------------------------"
        /// <summary>
        /// ffmpeg提取视频音频
        /// </summary>
        /// <param name="fromFilePath">视频文件</param>
        /// <param name="saveFilePath">保存文件地址</param>
        public GenMp3File(string fromFilePath, string saveFilePath) {
        errStr = "";
        progressStr = "";    //进度

        _ffmpegFilePath = PublicConfig.FFMPEGFilePath;   //ffmpeg.exe文件地址

        _readerLogProcess = new Process();
        //视频文件地址
        _fromFilePath = fromFilePath;
        //文件保存地址
        _saveFilePath = saveFilePath;

        }
    
        //开始执行提取任务
        public void Start() {
            Thread genMp3Thr = new Thread(GenMp3FileHandle);
            genMp3Thr.IsBackground = true;
            genMp3Thr.Start();
        }
        //提取视频音频线程
        private void GenMp3FileHandle() {
        NewC.CheckDownloadDir(_saveFilePath);
        try {
            _readerLogProcess.StartInfo.FileName = _ffmpegFilePath;

            _readerLogProcess.StartInfo.Arguments = " -i \"" + _fromFilePath + "\" -vn -acodec libmp3lame  -f mp3  \"" + _saveFilePath + "\"";
            _readerLogProcess.StartInfo.UseShellExecute = false;
            _readerLogProcess.StartInfo.CreateNoWindow = true;
            _readerLogProcess.StartInfo.RedirectStandardError = true;
            _readerLogProcess.Start();

            //读取ffmpeg输出日志
            Thread readerLogThr = new Thread(ReadErrorLog);
            readerLogThr.IsBackground = true;
            readerLogThr.Start();

            _readerLogProcess.WaitForExit();
            bool isExitOk = _readerLogProcess.ExitCode == 0;    //ffmpeg是否正常退出
            _readerLogProcess.Close();

            bool isPass = CheckOutputFile(out long audioTimeCount) && isExitOk;
            if (!isPass) {
                errStr = Language.GetMsg("50138").Replace("{0}", _videoTimeCount.ToString()).Replace("{1}", audioTimeCount.ToString());
                isError = true;
                isComplete = true;
            } else {
                progress = 100;
                isComplete = true; //正常完成
            }
        } catch (Exception ex) {
            isError = true;
            isComplete = true;
            errStr = ex.Message;
        }
        }

        //读取ffmpeg输出日志，计算进度
        private void ReadErrorLog() {
            MatchCollection mc = null;
            long timeCount = 0;

            while (!isComplete) {
                try {
                    string OutStr = _readerLogProcess.StandardError.ReadLine();
                    mc = Regex.Matches(OutStr.ToLower(), "duration: (\\d\\d:\\d\\d:\\d\\d.\\d\\d)");
                    if (mc.Count > 0) {
                        _videoTimeCount = GetTime(mc[0].Groups[1].Value);
                    }
                    mc = Regex.Matches(OutStr.ToLower(), "time=(\\d\\d:\\d\\d:\\d\\d.\\d\\d)");
                    if (mc.Count > 0) {
                        timeCount = GetTime(mc[0].Groups[1].Value);
                        progress = ((float)timeCount / _videoTimeCount) * 100;
                        progressStr = string.Format("0:{0} 1:{1} {2}%", timeCount, _videoTimeCount, progress);
                    }
                } catch {
                }
                Thread.Sleep(10);
            }
        }

        //检查生成的音频时长是否达到视频时长的70%
        private bool CheckOutputFile(out long timeCount) {
            timeCount = GetAudioTimeCount();
            if (timeCount <= 0 || _videoTimeCount <= 0) {
                return true;
            }
            return ((float)timeCount / _videoTimeCount) * 100 >= 70;
        }

        #endregion


        #region "获取生成的音频文件总时长 -------------------------------------"
        /// <summary>
        ///  获取生成的音频文件总时长
        /// </summary>
        private long GetAudioTimeCount() {
        string output = null;
        MatchCollection mc = null;

        try {
            //另起进程读取，避免与ReadErrorLog争读同一输出
            using (Process probeProcess = new Process()) {
            probeProcess.StartInfo.FileName = _ffmpegFilePath;
            probeProcess.StartInfo.Arguments = " -i \"" + _saveFilePath + "\"";
            probeProcess.StartInfo.UseShellExecute = false;
            probeProcess.StartInfo.CreateNoWindow = true;
            probeProcess.StartInfo.RedirectStandardError = true;
            probeProcess.Start();
            probeProcess.WaitForExit();
            output = probeProcess.StandardError.ReadToEnd();
            }
            mc = Regex.Matches(output.ToLower(), "duration: (\\d\\d:\\d\\d:\\d\\d.\\d\\d)");
            if (mc.Count > 0) {
            return GetTime(mc[0].Groups[1].Value);
            }

            return 0;
        } catch {
            return 0;
        }
        }
        #endregion
        private long GetTime(string str) {
        DateTime time = Convert.ToDateTime("1970-01-01 " + str);
        return NewC.ConvertDateTimeInt(time.Add(TimeZone.CurrentTimeZone.GetUtcOffset(time)));
        }
    }
}
