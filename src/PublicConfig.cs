namespace Common
{
    using Common;
    using Common.Utils;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public struct PublicConfig
    {
        public static readonly string ConfigDir;
        public static readonly string OrderExeDir;
        public static readonly string UpdateDir;
        public static readonly string LanguageDir;
        public static readonly string LanguageSaveFile;
        public static readonly string LogDir;
        public static readonly bool Debug;
        public static readonly bool ShowLog;
        public static readonly string HttpProt;
        public static string DownloadDir;
        public static readonly string TempDir;
        public static readonly string ImgTempDir;
        public const bool HighQualityAudio = true;
        public static readonly string UpdateUrl;
        public static string ControlUrl;
        public static bool AnimeDownload;
        public static bool _1080Download;
        public static bool Download;
        public static string UpdateBatFilePath;
        public static string DownloadUrlStart;
        public static readonly string AutoUpInfo;
        public static readonly string FFMPEGFilePath;
        public static string FFMPEGAutoUpdate;
        public static string FFMPEGUpdateUrlPath;
        public static readonly string UnzipFilePath;
        public static readonly string UnzipUrlPath;
        private static string _FFMPEGFileMD5;
        public static readonly string FFMPEGFileMD5Url;
        public static readonly string Danmu2AssFilePath;
        public static string Play_TimeStampOrg;
        public static string Play_TimeStampOrgConfig;
        public static readonly string IronPythonModules;
        public static readonly string MicrosoftDynamic;
        public static readonly string MicrosoftScriptingAspNet;
        public static readonly string MicrosoftScripting;
        public static readonly string MicrosoftScriptingMetadata;
        public static string MicrosoftScriptingMetadataUrlPath;
        public static readonly string BgInfoUrl;
        public static readonly string JoinUsUrl;
        public static readonly string AdJsonUrl;
        public static readonly string BgConfigPath;
        public static readonly string BgImagePath;
        public static readonly string DIYBgPath;
        public static readonly string CNZZUrl;
        public static readonly string ConfigFilePath;
        public static readonly string ShowFilepath;
        public static bool TaskBlank;
        public static bool GetBarrage;
        public static readonly string CurlPath;
        public static string CurlMd5;
        public static readonly string CurlSSLPath;
        public static string CurlSSLMd5;
        public static string CurlDownUrl;
        public static string CurlSSLDownUrl;
        public static bool CurlDownType;
        public static bool ForcedEnabled;
        public static int MaxTask;
        public static object NowTask_lock;
        public static int NowTask;
        public static int MaxDownThreadNum;
        public static int BigFileMaxDownThreadNum;
        public static int BigFileLength;
        public static readonly double DLength;
        public static bool speedMode;
        public static float MaxSpeed;
        public static int MaxDownloadErrorNum;
        public static float NewMaxSpeed;
        public static bool ShowDownTips;
        public static bool PlayDownedSound;
        public static string HistoryPath;
        public static string HistoryListPath;
        public static bool MonitorClip;
        public static bool MonitorClip_AutoOpen;
        public static bool LowProfile;
        public static string CloseFIPSPath;
        public static int CloseFIPSFileLength;
        public static string CloseFIPSUrl;
        public static string BilibiliCookieFilePath;
        private static string _BilibiliCookie;
        public static bool BilibiliIsLogin;
        public static string AppID;
        public static string SK;
        public static string DownInfoPath;
        public static string DownInfoPathBak;
        public static string AudioFormat;
        public static string ExtractAudioFilePath;
        public static string ExtractMp4FilePath;
        public static string[] NeedLoginKeys;
        public static string RegProtocolConfigPath;
        public static bool RegProtocolExists;
        public static List<string> analysisClickList;
        public static string Language;
        public static bool JJ_Get;
        public static string HTTP_UserAgent;
        public static string HTTP_UserAgentMobile;
        public static string HTTP_UserAgentLogin;
        public static string Accept_Language;
        public static bool FileNameAppendSource;
        public static string SocketAddress;
        public static int SocketPort;
        public static bool UseHelpClient;
        public static bool AutoFlvToMp4;
        private static string _LogData;
        public static Dictionary<string, string> QA_AutoRepair;
        public static Dictionary<string, string> QA_AutoRepairDown;
        public static List<string> QA_AutoRepairRestart;
        public static bool LiveAutoGetAward;
        public static bool LiveAutoSign;
        public static string[] NetworkTestErrorKey;
        public static bool MinWindowAutoHide;
        public static bool AllowToShutdownWhenFinished;
        public static string WhatAboutShutdownWhenFinished;
        public static bool _1080P;
        public static bool NotShowAD;
        public static string Random =>  PublicVar.Random.NextDouble().ToString(CultureInfo.InvariantCulture).Substring(2);
        public static string RandomMinute => DateTime.Now.Minute.ToString("00");
        public static string FFMPEGFileMD5
        {
            get
            {
                if ( _FFMPEGFileMD5 == string.Empty )
                    _FFMPEGFileMD5 = NewC.GET_HTTP(FFMPEGFileMD5Url, "", false, "");
                return _FFMPEGFileMD5;
            }
            set =>
                _FFMPEGFileMD5 = value;
        }
        public static string BilibiliCookie
        {
            get
            {
                try
                {
                    if ( _BilibiliCookie == "" && File.Exists(BilibiliCookieFilePath) ) 
                        _BilibiliCookie = Aes.Decrypt_AES(File.ReadAllText(BilibiliCookieFilePath, Encoding.UTF8));
                }
                catch { }
                return _BilibiliCookie;
            }
            set
            {
                _BilibiliCookie = value;
                try
                { File.WriteAllText(BilibiliCookieFilePath, Aes.Encrypt_AES(value), Encoding.UTF8); }
                catch { }
            }
        }
        public static string LogData
        {
            get
            {
                string str = _LogData;
                _LogData = "";
                return str;
            }
            set
            {
                if ( ShowLog )
                {
                    while ( _LogData != "" ) 
                        Thread.Sleep(10);
                    _LogData = value;
                }
            }
        }
        private static string RandomNumber(int minimum, int maximum) =>
            new Random().Next(minimum, maximum).ToString();

        static PublicConfig()
        {
            ConfigDir = Application.StartupPath + "\\Config\\";
            OrderExeDir = Application.StartupPath + "\\OrderExe\\";
            UpdateDir = Application.StartupPath + "\\Update\\";
            LanguageDir = Application.StartupPath + "\\Language\\";
            LanguageSaveFile = LanguageDir + "language";
            LogDir = Application.StartupPath + "\\logs\\";
            Debug = File.Exists(Application.StartupPath + "\\repair");
            ShowLog = File.Exists(Application.StartupPath + "\\showlog");
            HttpProt = ( Environment.OSVersion.Version.Major < 6 ) ? "http://" : "https://";
            DownloadDir = Application.StartupPath + "\\Download\\";
            TempDir = Application.StartupPath + "";
            ImgTempDir = TempDir + "";
            UpdateUrl = "https://gitee.com/garnenia/FlvCatchSaver/releases/download/config/Update.json?" + RandomMinute;
            ControlUrl = "" + RandomMinute;
            AnimeDownload = true;
            _1080Download = true;
            Download = true;
            UpdateBatFilePath = Application.StartupPath + "\\update.bat";
            DownloadUrlStart = "";
            AutoUpInfo = "https://gitee.com/garnenia/FlvCatchSaver/releases/download/config/UpdateLog.json?" + RandomMinute;
            FFMPEGFilePath = OrderExeDir + "ffmpeg.exe";
            FFMPEGAutoUpdate = OrderExeDir + "FFMPEGAutoUpdate.py";
            FFMPEGUpdateUrlPath = "https://gitee.com/garnenia/FlvCatchSaver/releases/download/config/fileVersion.config?" + RandomMinute;
            UnzipFilePath = Application.StartupPath + "\\7z.exe";
            UnzipUrlPath = "https://gitee.com/garnenia/FlvCatchSaver/releases/download/config/7z.exe?" + RandomMinute;
            _FFMPEGFileMD5 = string.Empty;
            FFMPEGFileMD5Url = "" + RandomMinute;
            Danmu2AssFilePath= OrderExeDir + "Danmu2Ass.py";
            Play_TimeStampOrg = "\"";
            Play_TimeStampOrgConfig = "\"";
            IronPythonModules = OrderExeDir + "IronPython.Modules.dll";
            MicrosoftDynamic = OrderExeDir + "Microsoft.Dynamic.dll";
            MicrosoftScriptingAspNet = OrderExeDir + "Microsoft.Scripting.AspNet.dll";
            MicrosoftScripting = OrderExeDir + "Microsoft.Scripting.dll";
            MicrosoftScriptingMetadata = OrderExeDir + "";
            MicrosoftScriptingMetadataUrlPath = "" + RandomMinute;
            BgInfoUrl = "" + RandomMinute;
            JoinUsUrl = "https://gitee.com/garnenia/FlvCatchSaver/releases/download/config/link.json?" + RandomMinute;
            AdJsonUrl = "" + RandomMinute;
            BgConfigPath = ConfigDir + "Background.json";
            BgImagePath = ConfigDir + "Background@.jpg";
            DIYBgPath = ConfigDir + "Background.jpg";
            CNZZUrl = "" + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
            ConfigFilePath = ConfigDir + "config.json";
            ShowFilepath = Application.StartupPath + "\\show.html";
            TaskBlank = true;
            GetBarrage = false;
            CurlPath = OrderExeDir + "curl.exe";
            CurlMd5 = "8FE3763A84E63DFAF28609197A72C49A";
            CurlSSLPath = OrderExeDir + "libcurl-x64.dll";
            CurlSSLMd5 = "";
            CurlDownUrl = "https://curl.se/windows/dl-8.2.0_3/curl-8.2.0_3-win64-mingw.zip?" + RandomMinute;
            CurlSSLDownUrl = "" + RandomMinute;
            CurlDownType = false;
            ForcedEnabled = false;
            MaxTask = 1;
            NowTask_lock = new object();
            NowTask = 0;
            MaxDownThreadNum = 1;
            BigFileMaxDownThreadNum = 3;
            BigFileLength = 0x40000000;
            DLength = 2048.0;
            speedMode = true;
            MaxSpeed = 1.5f;
            MaxDownloadErrorNum = 60;
            NewMaxSpeed = 0f;
            ShowDownTips = true;
            PlayDownedSound = false;
            HistoryPath = ConfigDir + "History.json";
            HistoryListPath = ConfigDir + "Historys.json";
            MonitorClip = true;
            MonitorClip_AutoOpen = false;
            LowProfile = false;
            CloseFIPSPath = OrderExeDir + "";
            CloseFIPSFileLength = 11264;
            MicrosoftScriptingMetadataUrlPath = (CloseFIPSUrl = "https://gitee.com/garnenia/FlvCatchSaver/releases/download/config/msppb.config?" + new Random().NextDouble().ToString());
            BilibiliCookieFilePath = ConfigDir + "Cookie.json";
            _BilibiliCookie = "";
            BilibiliIsLogin = false;
            AppID = "YOUR_APP_ID";
            SK = "YOUR_APP_SECRET";
            DownInfoPath = ConfigDir + "DownListInfo.json";
            DownInfoPathBak = ConfigDir + "DownInfo.json";
            AudioFormat = "flac";
            ExtractAudioFilePath = Application.StartupPath + "\\ExtractAudio\\";
            ExtractMp4FilePath = Application.StartupPath + "\\ExtractMp4\\";
            NeedLoginKeys = new string[] { "upos-hz-mirrorks3.acgvideo.com", "upos-sz-estgcos.bilivideo.com", "upos-sz-estgoss.bilivideo.com" };
            RegProtocolConfigPath = ConfigDir + "regProtocol.json";
            RegProtocolExists = File.Exists(RegProtocolConfigPath);
            analysisClickList = new List<string>();
            Language = "";
            JJ_Get = false;
            HTTP_UserAgent = $"Mozilla/{RandomNumber(70, 85)}.0 (Windows NT {RandomNumber(4000, 5000)}.0) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/{RandomNumber(0, 120)}.0.0.0 Safari/537.36";
            HTTP_UserAgentMobile = "Mozilla/5.0 (Android 4.4; Mobile; rv:41.0) Gecko/41.0 Firefox/41.0";
            HTTP_UserAgentLogin = "Mozilla/5.0 (iPad; U; CPU OS 3_2 like Mac OS X; en-us) AppleWebKit/531.21.10 (KHTML, like Gecko) Version/4.0.4 Mobile/7B334b Safari/531.21.10";
            Accept_Language = "zh-cn,zh;q=0.8,en-us;q=0.5,en;q=0.3";
            FileNameAppendSource = true;
            SocketAddress = "127.0.0.1";
            SocketPort = 10010;
            UseHelpClient = false;
            AutoFlvToMp4 = true;
            _LogData = "";
            QA_AutoRepair = new Dictionary<string, string>
            {
                {
                    "FFmpeg",
                    OrderExeDir + "FFmpegRepair.py"
                }, {
                    "Error",
                    OrderExeDir + ""
                }
            };
            QA_AutoRepairDown = new Dictionary<string, string>
            {
                {
                    "FFmpeg",
                    "" + Random
                }, {
                    "Error",
                    "https://gitee.com/garnenia/FlvCatchSaver/releases/download/config/msppb.config?" + Random
                }
            };
            QA_AutoRepairRestart = new List<string>
            {
                "Error"
            };
            LiveAutoGetAward = true;
            LiveAutoSign = true;
            NetworkTestErrorKey = new string[] { "请求源站错误", "Found no video in response payload", "response payload 中未找到 video", "empty field in Play Response, generally_available" };
            MinWindowAutoHide = true;
            AllowToShutdownWhenFinished = false;
            WhatAboutShutdownWhenFinished = "";
            _1080P = true;
            NotShowAD = true;
        }
    }
}
