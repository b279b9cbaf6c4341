using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Mode;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Application = System.Windows.Forms.Application;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using RestSharp;

namespace Common
{
    public static class NewC
    {
        private static readonly Dictionary<string, long> FileLengthCache = new Dictionary<string, long>();

        #region 函数

        /// <summary>
        /// 执行HTTP GET请求。
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <param name="cookie">请求的Cookie</param>
        /// <param name="retError">出错后返回错误内容</param>
        /// <param name="UserAgent">请求使用的UserAgent</param>
        /// <returns>响应回来的数据</returns>
        public static string GET_HTTP(string url, string cookie = "", bool retError = false, string UserAgent = "")
        {
            var dt = DateTime.Now;
            try
            {
                return RestSharpClient(url, cookie, UserAgent);
            }
            catch (Exception ex)
            {
                return retError ? "[E01-NewC]" + ex : string.Empty;
            }
            finally
            {
                if (PublicConfig.Debug)
                    Debug.WriteLine("[HTTP-Debug]URL:" + url + " 用时毫秒:" + (DateTime.Now - dt).TotalSeconds);
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// 访问HTTP POST
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="PostData">数据</param>
        /// <param name="Cookie">cookie</param>
        /// <param name="retError">是否返回错误</param>
        /// <returns>源码</returns>
        public static string POST_HTTP(string url, string PostData, string Cookie, bool retError)
        {
            try
            {
                return RestSharpClient_POST(url, PostData, Cookie);
            }
            catch (Exception ex)
            {
                return retError ? "[E01-NewC]" + ex : "";
            }
        }

        private static string RestSharpClient(string url, string cookie, string userAgent = "")
        {
            var client = new RestClient(url)
            {
                UserAgent = userAgent != "" ? userAgent : PublicConfig.HTTP_UserAgent,
                ReadWriteTimeout = 15000,
                Timeout = 15000
            };

            var request = new RestRequest();

            var requestUrl = new Uri(url).Scheme + "%3a%2f%2f" + new Uri(url).Host;

            // 设置参数
            request.AddHeader("X-Placeholder", "placeholder");
            request.AddHeader("Cookie", requestUrl);

            if (!cookie.Equals(""))
            {
                //处理cookie向服务器发送多余的参数
                var cookies = cookie.Split(';');
                foreach (var cookieItem in cookies)
                    try
                    {
                        var cks = cookieItem.Trim().Split('=');
                        if (cks[0].Contains("av"))
                            continue;
                        request.AddCookie(cks[0].Trim(), cks[1].Trim());
                    }
                    catch
                    {
                    }
            }


            return client.Execute(request).Content;
        }

        /// <summary>
        ///     用POST模式用RestSharp发送HTTP请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="cookie"></param>
        /// <returns></returns>
        private static string RestSharpClient_POST(string url, string postData, string cookie)
        {
            var client = new RestClient(url);
            var request = new RestRequest(Method.POST);

            request.AddParameter("application/x-www-form-urlencoded", postData, ParameterType.RequestBody);

            var cookies = cookie.Split(';');
            foreach (var cookieItem in cookies)
                try
                {
                    var cks = cookieItem.Trim().Split('=');
                    request.AddCookie(cks[0].Trim(), cks[1].Trim());
                }
                catch
                {
                }

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddHeader("X-Placeholder", "placeholder");
            return client.Execute(request).Content;
        }

        /// <summary>
        ///     从字符串中提取由限定字符串包围的字符串
        /// </summary>
        /// <param name="shuju"></param>
        /// <param name="tou"></param>
        /// <param name="wei"></param>
        /// <param name="pd">是否包含限定字符</param>
        /// <returns></returns>
        public static string GetString(string shuju, string tou, string wei, bool pd, int weiyi = 0)
        {
            try
            {
                if (tou == string.Empty)
                {
                    tou = "¡&";
                }
                if (wei == string.Empty)
                {
                    wei = "!°";
                }
                shuju = "¡&" + shuju + "!°";
                shuju = shuju.Substring(shuju.IndexOf(tou, StringComparison.Ordinal),
                    shuju.Length - shuju.IndexOf(tou, StringComparison.Ordinal));
                var q = shuju.Substring(0, shuju.IndexOf(wei, StringComparison.Ordinal) + weiyi + wei.Length);

                if (!pd)
                {
                    q = tou.Length >= wei.Length
                        ? q.Replace(tou, "").Replace(wei, "").Trim()
                        : q.Replace(wei, "").Replace(tou, "").Trim();
                }

                return q.Replace("!°", "").Replace("¡&", "");
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        ///     截取最后一个
        /// </summary>
        /// <param name="data"></param>
        /// <param name="tou"></param>
        /// <param name="wei"></param>
        /// <param name="pd"></param>
        /// <param name="weiyi"></param>
        /// <returns></returns>
        public static string GetLastString(string data, string tou, string wei, bool pd, int weiyi)
        {
            try
            {
                if (tou == string.Empty)
                {
                    tou = "¡&";
                }
                if (wei == string.Empty)
                {
                    wei = "!°";
                }
                data = "¡&" + data + "!°";
                data = data.Substring(data.LastIndexOf(tou, StringComparison.Ordinal),
                    data.Length - data.LastIndexOf(tou, StringComparison.Ordinal));
                var o = data.Substring(0, data.IndexOf(wei, StringComparison.Ordinal) + weiyi + wei.Length);
                if (!pd)
                {
                    o = ((tou.Length < wei.Length)
                        ? o.Replace(wei, "").Replace(tou, "").Trim()
                        : o.Replace(tou, "").Replace(wei, "").Trim());
                }
                return o.Replace("!°", "").Replace("¡&", "");
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        ///     转换为时间到UINT
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int ConvertDateTimeInt(DateTime time)
        {
            var startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (int)(time - startTime).TotalSeconds;
        }

        /// <summary>
        ///     由UTC秒数获取DateTime
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime GetTime(string timeStamp)
        {
            var dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            var lTime = long.Parse(timeStamp + "0000000");
            var toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        /// <summary>
        ///     获取文件版本
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public static int GetVer(string FilePath)
        {
            try
            {
                // 获取文件信息
                var myFile = FileVersionInfo.GetVersionInfo(FilePath);

                var sVer = $"{myFile.FileMajorPart}.{myFile.FileMinorPart}";
                return Convert.ToInt32(sVer.Replace(".", ""));
            }
            catch
            {
                return int.MaxValue;
            }
        }

        /// <summary>
        ///     获取文件MD5
        /// </summary>
        /// <param name="fileName">文件路径</param>
        /// <param name="retError">是否返回错误信息</param>
        /// <returns>MD5</returns>
        public static string GetMD5HashFromFile(string fileName, bool retError = false)
        {
            try
            {
                var file = new FileStream(fileName, FileMode.Open);
                var md5 = new MD5CryptoServiceProvider();
                var retVal = md5.ComputeHash(file);
                file.Close();
                var sb = new StringBuilder();
                for (var i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch when (!retError)
            {
                return string.Empty;
            }
        }

        /// <summary>
        ///     获取Md5
        /// </summary>
        /// <param name="str"> </param>
        /// <param name="code">true 16位,false 32位 </param>
        /// <returns></returns>
        public static string GetMd5(string str, bool code) => code ? EncryptForMd5(str).ToUpper().Substring(8, 16) : EncryptForMd5(str).ToUpper();

        /// <summary>
        ///     md5加密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string EncryptForMd5(string str)
        {
            var bytes = Encoding.GetEncoding("gb2312").GetBytes(str);
            var md5 = new MD5CryptoServiceProvider();
            bytes = md5.ComputeHash(bytes);
            var hash = bytes.Aggregate(string.Empty, (current, t) => current + t.ToString("x2"));
            return hash;
        }

        /// <summary>
        ///     杀死进程
        /// </summary>
        /// <param name="Name"></param>
        public static void KillProcess(string Name)
        {
            var Processes = Process.GetProcesses();
            for (var i = 0; i < Processes.Length; i++)
            {
                try
                {
                    var myProcess = Processes[i];
                    if (myProcess.ProcessName.ToLower().Contains(Name.ToLower()))
                    {
                        myProcess.Kill();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        ///     将日志写入到文件
        /// </summary>
        /// <param name="Av"></param>
        /// <param name="P"></param>
        /// <param name="Type">1:准备投稿2:开始下载3:下载完成4:下载停止5:投稿完成6:投稿失败</param>
        /// <param name="Data"></param>
        public static void SetLog(int Av, double P, int Type, string Data)
        {
            while (!PublicVar.IsExit)
            {
                try
                {
                    string logDir = Application.StartupPath + "\\Log";

                    if (!Directory.Exists(logDir))
                    {
                        Directory.CreateDirectory(logDir);
                    }

                    string logFilePath = $@"{logDir}\{Av}({Type})_{P}.txt";

                    File.AppendAllText(logFilePath,
                        $"{Environment.NewLine}[{DateTime.Now}]{Data}");
                    break;

                }
                catch
                {
                    Thread.Sleep(1000);
                    continue;
                }
            }
        }


        /// <summary>
        ///     下载网络文件，并将其保存到指定文件路径中
        /// </summary>
        /// <param name="url">网络文件地址</param>
        /// <param name="filePath">文件路径</param>
        public static void DownFile(string url, string filePath, int maxError = 0, int errorSleepTime = 0)
        {
            var errorCount = 0;
            CheckDownloadDir(filePath);
            while (errorCount <= maxError)
            {
                Stream reader = null;
                byte[] buffer;
                var readLength = 0;
                try
                {
                    //打开远程文件
                    var webRequest = (HttpWebRequest) WebRequest.Create(url);
                    webRequest.Method = "GET";
                    webRequest.Headers.Set("Accept-Language", PublicConfig.Accept_Language);
                    webRequest.UserAgent = PublicConfig.HTTP_UserAgent;
                    webRequest.Referer = url;
                    webRequest.CookieContainer = new CookieContainer();
                    webRequest.ReadWriteTimeout = 120000;
                    
                    //获得远程文件流
                    using (var webRes = (HttpWebResponse) webRequest.GetResponse())
                    {
                        using (var contentRaw = File.Open(filePath + ".bak", FileMode.Create))
                        {
                            reader = webRes.GetResponseStream();

                            //读取文件流，并将其转化成byte[]    
                            buffer = new byte[10240];

                            while (reader != null && ((readLength = reader.Read(buffer, 0, buffer.Length)) > 0))
                            {
                                contentRaw.Write(buffer, 0, readLength);
                            }
                        }
                        webRes.Close();
                        webRequest.Abort();
                    }
                    
                    File.Copy(filePath + ".bak", filePath, true);
                    File.Delete(filePath + ".bak");
                    return;
                }
                catch
                {
                    errorCount++;
                    Thread.Sleep(errorSleepTime);
                    continue;
                }
                finally
                {
                    //关闭流
                    reader?.Close();
                }
            }
        }

        /// <summary>
        ///     转换为网页编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToGB2312(string str)
        {
            var regex = new Regex(@"&#x([0-9a-f]{2})([0-9a-f]{2});", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            var matchs = regex.Matches(str);
            byte[] sTop = {0, 0};
            foreach (Match match in matchs)
            {
                sTop[1] = byte.Parse(match.Groups[1].Value, NumberStyles.HexNumber);
                sTop[0] = byte.Parse(match.Groups[2].Value, NumberStyles.HexNumber);
                str = str.Replace(match.ToString(), Encoding.Unicode.GetString(sTop));
            }
            return str.Replace("\0", string.Empty);
        }

        /// <summary>
        ///     获取302地址
        /// </summary>
        /// <param name="Url"></param>
        /// <returns></returns>
        public static string Get302Url(string Url)
        {
            try
            {
                var myReq = (HttpWebRequest)WebRequest.Create(Url);
                myReq.Referer = Url;
                myReq.AllowAutoRedirect = false;
                using (var HttpWResp = myReq.GetResponse())
                {
                    return HttpWResp.Headers["Location"] ?? string.Empty;
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        #region 函数 - MakeMd5


        /// <summary>
        ///     HASH加密
        /// </summary>
        /// <param name="original">原始文本byte数组</param>
        /// <returns>加密后的byte数组</returns>
        public static byte[] MakeMD5(byte[] original)
        {
            var hashmd5 = new MD5CryptoServiceProvider();
            return hashmd5.ComputeHash(original);
        }

        /// <summary>
        ///     加密
        /// </summary>
        /// <param name="original">原始文本byte数组</param>
        /// <param name="key">密钥word数组</param>
        /// <returns>加密后的byte数组</returns>
        public static byte[] Encrypt(byte[] original, byte[] key)
        {
            var des = new TripleDESCryptoServiceProvider {Key = MakeMD5(key), Mode = CipherMode.ECB};
            return des.CreateEncryptor().TransformFinalBlock(original, 0, original.Length);
        }

        /// <summary>
        ///     解密
        /// </summary>
        /// <param name="encrypted">已加密的byte数组</param>
        /// <param name="key">密钥word数组</param>
        /// <returns>解密后的byte数组</returns>
        public static byte[] Decrypt(byte[] encrypted, byte[] key)
        {
            var des = new TripleDESCryptoServiceProvider {Key = MakeMD5(key), Mode = CipherMode.ECB};
            return des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
        }

        /// <summary>
        ///     固定密钥加密
        /// </summary>
        /// <param name="original">原始文本byte数组</param>
        /// <returns>加密后的byte数组</returns>
        public static byte[] Encrypt(byte[] original)
        {
            var key = Encoding.Default.GetBytes("ProgramPowerByWelsato");
            return Encrypt(original, key);
        }

        /// <summary>
        ///     固定密钥解密
        /// </summary>
        /// <param name="encrypted">已加密的byte数组</param>
        /// <returns>解密后的byte数组</returns>
        public static byte[] Decrypt(byte[] encrypted)
        {
            var key = Encoding.Default.GetBytes("ProgramPowerByWelsato");
            return Decrypt(encrypted, key);
        }


        /// <summary>
        ///     固定密钥加密
        /// </summary>
        /// <param name="original">原始文本字符串</param>
        /// <returns>加密后的字符串</returns>
        public static string Encrypt(string original)
        {
            try
            {
                return Encrypt(original, "ProgramPowerByWelsato");
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }

        /// <summary>
        ///     固定密钥解密
        /// </summary>
        /// <param name="original">已加密的字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string Decrypt(string original)
        {
            return Decrypt(original, "ProgramPowerByWelsato", Encoding.Default);
        }

        /// <summary>
        ///     解密
        /// </summary>
        /// <param name="original">已加密的字符串</param>
        /// <param name="key">密钥byte数组</param>
        /// <returns>返回结果</returns>
        public static string Decrypt(string original, string key)
        {
            return Decrypt(original, key, Encoding.Default);
        }


        /// <summary>
        ///     解密
        /// </summary>
        /// <param name="original">已加密的字符串</param>
        /// <param name="encoding">返回结果编码</param>
        /// <returns>解密后的字符串</returns>
        public static string Decrypt(string original, Encoding encoding)
        {
            return Decrypt(original, "ProgramPowerByWelsato", encoding);
        }

        /// <summary>
        ///     加密
        /// </summary>
        /// <param name="original">原始文本字符串</param>
        /// <param name="key">密钥byte数组</param>
        /// <returns>返回结果</returns>
        public static string Encrypt(string original, string key)
        {
            try
            {
                var src = Encoding.Default.GetBytes(original);
                var key1 = Encoding.Default.GetBytes(key);
                return Convert.ToBase64String(Encrypt(src, key1));
            }
            catch (Exception e)
            {
                return e.ToString();
            }
        }


        /// <summary>
        ///     解密
        /// </summary>
        /// <param name="encrypted"></param>
        /// <param name="key"></param>
        /// <param name="encoding">字符串编码方式</param>
        /// <returns></returns>
        public static string Decrypt(string encrypted, string key, Encoding encoding)
        {
            try
            {
                var src = Convert.FromBase64String(encrypted);
                var key1 = Encoding.Default.GetBytes(key);
                return encoding.GetString(Decrypt(src, key1));
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 函数 - FormatFileSize

        /// <summary>
        ///     格式化文件大小
        /// </summary>
        /// <param name="len">字节byte类型长度</param>
        /// <returns>格式化后的长度，以  Bytes,Kb,Mb,Gb为单位</returns>
        public static string FormatSize(double len)
        {
            var units = new string[] {"Bytes", "KBs", "MBs", "GBs"};
            var i = 0;
            while (len >= 1024 && i + 1 < units.Length)
            {
                i++;
                len /= 1024;
            }
            return $"{len} {units[i]}";
        }

        #endregion

        #region 函数 - FormatFileName

        /// <summary>
        ///     格式化文件名
        /// </summary>
        /// <param name="Name">文件名</param>
        /// <returns>格式化后的文件名</returns>
        public static string FormatFileName(string Name)
        {
            Name = HttpUtility.HtmlDecode(Name);
            string[] Filters =
            {
                "&", " ", "\\", "/", ":", "*", "?", "\"", "<", ">", "|", @"‘", "'", "#", "/", @"\",
                @"–", "丨", "？", ",", "、", "，", "!", ".", @"。", "》", "《"
            };
            Name = Filters.Aggregate(Name, (current, s) => current.Replace(s, ""));
            return HttpUtility.HtmlDecode(Name);
        }

        #endregion

        #region 函数 - GetFilePath

        /// <summary>
        ///     获取下载存储所用的文件路劲
        /// </summary>
        /// <param name="P"></param>
        /// <param name="Name"></param>
        /// <param name="PName"></param>
        /// <param name="Av"></param>
        /// <param name="Extension"></param>
        /// <param name="dirPath">储存目录</param>
        /// <returns></returns>
        public static string GetFilePath(double P, string Name, string PName, int Av, string Extension,
            string dirPath = "")
        {
            if (Regex.IsMatch(PName, @"^\d*$"))
            {
                PName = "";
            }

            if (Name != null && Name.Length > 50)
            {
                Name = Name.Substring(0, 50);
            }

            if ((dirPath != null) && (dirPath.Contains(Name)))
            {
                Name = "";
            }

            Name = FormatFileName(Name);

            if (PName.Length > 40)
            {
                PName = PName.Substring(0, 40);
            }

            var tempPath = string.IsNullOrEmpty(dirPath) ? PublicConfig.DownloadDir : dirPath;

            return $@"{tempPath}\{GetFileName(P, Name, PName)}av{Av}_P{P}{Extension}";
        }

        #endregion

        #region 函数 - GetFileLength

        /// <summary>
        ///     获取URl文件大小
        /// </summary>
        /// <param name="Url">文件下载地址</param>
        /// <returns>文件大小</returns>
        public static long GetFileLength(string Url)
        {
            try
            {
                var uri = new Uri(Url);


                if (FileLengthCache.ContainsKey(uri.LocalPath))
                {
                    return FileLengthCache[uri.LocalPath];
                }
                var http = (HttpWebRequest) WebRequest.Create(Url);
                http.Referer = "";
                http.Headers.Add("Accept-Language", PublicConfig.Accept_Language);
                http.UserAgent = PublicConfig.HTTP_UserAgent;
                http.Timeout = 5000;
                http.ReadWriteTimeout = 5000;

                var response = http.GetResponse();

                var outSize = response.ContentLength;
                http.Abort();
                response.Close();

                FileLengthCache.Add(uri.LocalPath, outSize); //添加数据到哈希表中

                return outSize;
            }
            catch
            {
                return 0L;
            }
        }

        #endregion

        #region 函数 - RegProtocol

        /// <summary>
        ///     注册Bilibili协议名称
        /// </summary>
        /// <returns>布尔值</returns>
        public static bool RegProtocol()
        {
            try
            {
                var reg = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("Bilibili+");
                var regRoot = reg?.CreateSubKey("Shell");
                var regOpen = regRoot?.CreateSubKey("Open");
                var regCommand = regOpen?.CreateSubKey("Command");
                reg.SetValue("", "");
                var path = Application.ExecutablePath;
                regCommand?.SetValue("", path + " %1");
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 函数 - FfmpegIsReady

        /// <summary>
        /// 判断FFMPEG文件是否正确
        /// </summary>
        /// <returns>布尔值</returns>
        public static bool FfmpegIsReady()
        {
            var fileMd5 = GetMD5HashFromFile(PublicConfig.FFMPEGFilePath).ToUpper();
            return File.Exists(PublicConfig.FFMPEGFilePath) && (fileMd5 == string.Empty || fileMd5 == PublicConfig.FFMPEGFileMD5.ToUpper());
        }

        #endregion

        #region 函数 - GetDirLength

        /// <summary>
        ///     获取文件夹占用空间大小，单位 Bytes
        /// </summary>
        /// <param name="dirPath">文件夹路径</param>
        /// <returns>文件夹大小</returns>
        public static long GetDirLength(string dirPath)
        {
            return GetFileSize.GetDirectorySpace(dirPath);
        }

        #endregion

        #region 函数 - FormatFileSize

        /// <summary>
        ///     字节大小转为文件大小信息
        /// </summary>
        /// <param name="fileSize">文件大小</param>
        /// <returns>字符串</returns>
        public static string FormatFileSize(long fileSize)
        {
            if (fileSize < 0)
            {
                throw new ArgumentOutOfRangeException("fileSize");
            }
            return fileSize >= 1073741824 ? $"{fileSize / 1.073741824e+009,-6:f2}" + " GB" : (fileSize >= 1048576 ? $"{fileSize / 1.048576e+006,-6:f2}" + " MB" : (fileSize >= 1024 ? $"{(double)fileSize / 1024,-6:f2}" + " KB" : string.Format("{0}&nbspBytes", fileSize)));
        }

        #endregion

        #region 函数 - 获取一个随机数

        /// <summary>
        ///     生成一个随机数
        /// </summary>
        /// <param name="startInt">下限</param>
        /// <param name="endInt">上限</param>
        /// <returns>随机数</returns>
        public static int Get_Rand_Int(int startInt, int endInt)
        {
            var ran = new Random(Guid.NewGuid().GetHashCode());
            return ran.Next(startInt, endInt);
        }

        #endregion

        #region 函数 - 获取文件名

        /// <summary>
        ///     获取文件名
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public static string GetFileName(BiliPInfo Info)
        {
            var str = "";
            if (!Info.Name.Contains(Info.PName))
            {
                str = Info.Name + "+" + Info.PName;
            }
            else
            {
                if (Info.Name.StartsWith(Info.P.ToString()))
                {
                    str = Info.Name;
                }
                else
                {
                    str = $"{Info.P}{Info.Name}";
                }
            }

            return str;
        }

        /// <summary>
        ///     获取文件名
        /// </summary>
        /// <param name="p"></param>
        /// <param name="name"></param>
        /// <param name="pName"></param>
        /// <returns></returns>
        public static string GetFileName(double p, string name, string pName)
        {
            return name.Contains(pName)
                ? (name.StartsWith(p.ToString())
                    ? FormatFileName(name)
                    : $"{p}{FormatFileName(name)}")
                : (name == ""
                    ? FormatFileName(pName) ?? ""
                    : FormatFileName(name) + "+" + FormatFileName(pName));
        }

        #endregion

        #region GetTempFilePath

        /// <summary>
        ///     获取文件缓存路径
        /// </summary>
        /// <param name="Pinfo"></param>
        /// <returns></returns>
        public static string GetTempFilePath(BiliPInfo Pinfo)
        {
            return $@"{PublicConfig.TempDir}\{Pinfo.Av}_{Pinfo.Cid}_{Pinfo.P}_{Pinfo.Type.ToString().ToLower()}.bini";
        }

        #endregion

        #region GetProvinces

        /// <summary>
        ///     获取省份名称的拼音
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetProvinces(string name)
        {
            var provinces = "";
            if (name.Contains("内蒙古省"))
            {
                provinces = PinYinConverter.Get("内蒙古");
            }
            else if (name.Contains("广西壮族省"))
            {
                provinces = PinYinConverter.Get("广西");
            }
            else if (name.Contains("新疆回族省"))
            {
                provinces = PinYinConverter.Get("新疆");
            }
            else if (name.Contains("宁夏回族省"))
            {
                provinces = PinYinConverter.Get("宁夏");
            }
            else
            {
                provinces = string.Empty;
            }
            return provinces;
        }

        #endregion

        #region ImageFileToImageBrush

        /// <summary>
        ///     从文件中读取图片为ImageBrush
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="Stretch"></param>
        /// <returns></returns>
        public static ImageBrush ImageFileToImageBrush(string filePath,
            Stretch Stretch = Stretch.UniformToFill)
        {
            using (var fs = new FileStream(filePath, FileMode.Open))
            {
                var logo = new BitmapImage();
                logo.BeginInit();
                logo.CacheOption = BitmapCacheOption.OnLoad;
                logo.StreamSource = fs;
                logo.EndInit();
                logo.Freeze();
                var brush = new ImageBrush {ImageSource = logo};
                brush.Stretch = Stretch;
                return brush;
            }
        }

        #endregion

        #region GetDicValue

        /// <summary>
        ///     获取token:value的value
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object GetDicValue(Dictionary<string, object> dic, string key)
        {
            return dic.ContainsKey(key) ? dic[key] : string.Empty;
        }

        #endregion

        #region GetImage

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        ///     将Bitmap实例转换为ImageSource
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static ImageSource ChangeBitmapToImageSource(Bitmap bitmap)
        {
            try
            {
                var hBitmap = bitmap.GetHbitmap();
                ImageSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                return wpfBitmap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        ///     将图像文件转换为ImageSource
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="delFile"></param>
        /// <returns></returns>
        public static ImageSource ChangeBitmapToImageSource(string filePath, bool delFile = true)
        {
            ImageSource imageSource;
            using (var image = Image.FromFile(filePath) as Bitmap)
            {
                var hBitmap = image.GetHbitmap();
                imageSource = Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
            }
            if (delFile)
            {
                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                }
            }
            return imageSource;
        }

        #endregion

        #region IsWinXpSystem

        /// <summary>
        ///     是否是WinXP系统
        /// </summary>
        /// <returns></returns>
        public static bool IsWinXPSystem()
        {
            return Environment.OSVersion.Version.Major < 6;
        }

        #endregion

        #region FormatSecondToHHmmss

        /// <summary>
        ///     秒转换为时分秒
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public static string FormatSecondToHHmmss(int second)
        {
            var ts = new TimeSpan(0, 0, second);
            string result;
            if (ts.Hours > 0)
            {
                result = $"{ts.Hours:00}:{ts.Minutes:00}:{ts.Seconds:00}";
            }
            else if (ts.Hours == 0 && ts.Minutes > 0)
            {
                result = $"{ts.Minutes:00}:{ts.Seconds:00}";
            }
            else if (ts.Hours == 0 && ts.Minutes == 0)
            {
                result = $"{ts.Seconds}秒";
            }
            else
            {
                result = string.Empty;
            }
            return result;
        }

        #endregion

        #region GetBytesImage

        /// <summary>
        ///     读取bytes为Bitmap
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="CutEllipse"></param>
        /// <returns></returns>
        public static Bitmap GetBytesImage(string Url, bool CutEllipse = false)
        {
            try
            {
                var client = new RestClient(Url)
                {
                    UserAgent = PublicConfig.HTTP_UserAgent,
                    ReadWriteTimeout = 15000,
                    Timeout = 15000
                };

                var request = new RestRequest();
                request.AddHeader("Cookie", "");
                var response = client.Execute(request);
                var buffer = response.RawBytes;

                if (buffer == null)
                {
                    return new Bitmap(0, 0);
                }
                var ms = new MemoryStream(buffer);
                using (var img = Image.FromStream(ms))
                {
                    if (CutEllipse)
                    {
                        Size size = new Size(img.Width, img.Height);


                        //接下来脑补一下图纸与图片区域的剪切关系

                        Rectangle dest = new Rectangle(0, 0, img.Width, img.Height);


                        Bitmap bitmap = new Bitmap(size.Width, size.Height);

                        using (Graphics g = Graphics.FromImage(bitmap))
                        {
                            //取图片的有效区域,并按照缩放比例转换到图纸上的区域
                            //然后把原始的图片画到图纸上

                            using (TextureBrush brush = new TextureBrush(img, System.Drawing.Drawing2D.WrapMode.Clamp, dest))
                            {
                                // 设置图像重绘时的放大倍数。这里要特别关注，因为 TextureBrush 的坐标模型与 Graphics 的坐标
                                // 模型是不同的，需要进行修改。注意：在 TextureBrush 的坐标模型中，原点是图像模型的坐标原点，这与
                                // Graphics 的坐标模型的原点是不同的；而且 Graphics 的坐标原点是在 Graphics 坐标模型的左上角。
                                // 所以，在这里需要更改缩放倍数来进行调节。
                                brush.ScaleTransform((float)bitmap.Width / dest.Width, (float)bitmap.Height / dest.Height);

                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                                g.FillEllipse(brush, new Rectangle(Point.Empty, size));
                            }
                        }

                        return bitmap;
                    }

                    return new Bitmap(ms);
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region GetFileImage

        /// <summary>
        ///     获取图片文件路径
        /// </summary>
        /// <param name="Url">链接</param>
        /// <param name="CutEllipse">是否裁剪图片为椭圆</param>
        /// <returns>路径</returns>
        public static string GetFileImage(string Url, bool CutEllipse = false)
        {
            var client = new RestClient(Url)
            {
                UserAgent = PublicConfig.HTTP_UserAgent,
                ReadWriteTimeout = 15000,
                Timeout = 15000
            };

            var request = new RestRequest();
            var response = client.Execute(request);
            var buffer = response.RawBytes;

            string fileName;

            if (buffer == null)
            {
                fileName = null;
            }
            else
            {
                var ms = new MemoryStream(buffer);
                var img = Image.FromStream(ms);
                fileName = PublicConfig.TempDir + "\\" + PublicConfig.Random;
                if (CutEllipse)
                {
                    Size size = new Size(img.Width, img.Height);


                    //接下来脑补一下图纸与图片区域的剪切关系

                    Rectangle dest = new Rectangle(0, 0, img.Width, img.Height);


                    Bitmap bitmap = new Bitmap(size.Width, size.Height);

                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        //取图片的有效区域,并按照缩放比例转换到图纸上的区域
                        //然后把原始的图片画到图纸上

                        using (TextureBrush brush = new TextureBrush(img, System.Drawing.Drawing2D.WrapMode.Clamp, dest))
                        {
                            // 设置图像重绘时的放大倍数。这里要特别关注，因为 TextureBrush 的坐标模型与 Graphics 的坐标
                            // 模型是不同的，需要进行修改。注意：在 TextureBrush 的坐标模型中，原点是图像模型的坐标原点，这与
                            // Graphics 的坐标模型的原点是不同的；而且 Graphics 的坐标原点是在 Graphics 坐标模型的左上角。
                            // 所以，在这里需要更改缩放倍数来进行调节。
                            brush.ScaleTransform((float)bitmap.Width / dest.Width, (float)bitmap.Height / dest.Height);

                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            g.FillEllipse(brush, new Rectangle(Point.Empty, size));
                        }
                    }

                    bitmap.Save(fileName);
                    bitmap.Dispose();
                }
                else
                {
                    img.Save(fileName);
                }
                img.Dispose();
                ms.Dispose();
            }
            return fileName;
        }
        #endregion

        #region GetHardDiskSpace

        /// <summary>
        ///     获取指定驱动器的容量 Bytes
        /// </summary>
        /// <param name="str_HardDiskName">盘符名称 如"C:\"</param>
        /// <returns></returns>
        public static long GetHardDiskSpace(string str_HardDiskName)
        {
            long totalSize = Int32.MaxValue;
            if (str_HardDiskName.Length > 1)
            {
                str_HardDiskName = str_HardDiskName.Substring(0, 1);
            }
            str_HardDiskName = str_HardDiskName.ToUpper() + @":\";
            var drives = DriveInfo.GetDrives();
            foreach (var drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    totalSize = drive.TotalSize;
                }
            }
            return totalSize;
        }

        #endregion

        #region GetHardDiskFreeSpace

        /// <summary>
        ///     获取指定驱动器的剩余空间总大小 Bytes
        /// </summary>
        /// <param name="str_HardDiskName">盘符名称 如"C:\"</param>
        /// <returns></returns>
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            long freeSpace = Int32.MaxValue;
            if (str_HardDiskName.Length > 1)
            {
                str_HardDiskName = str_HardDiskName.Substring(0, 1);
            }
            str_HardDiskName = str_HardDiskName.ToUpper() + @":\";
            var drives = DriveInfo.GetDrives();
            foreach (var drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    freeSpace = drive.TotalFreeSpace;
                }
            }
            return freeSpace;
        }

        #endregion

        #region CheckDownloadDir
        /// <summary>
        /// 检查并创建下载目录
        /// </summary>
        /// <param name="filePath"></param>
        public static void CheckDownloadDir(string filePath)
        {
            try
            {
                var fileInfo = new FileInfo(filePath);
                var noDirectory = fileInfo.Directory == null;
                var dirMissing = fileInfo.Directory != null && !fileInfo.Directory.Exists;

                if (!noDirectory && dirMissing)
                {
                    fileInfo.Directory?.Create();
                }
            }
            catch
            {
            }
        }
        #endregion

        #region SetIEVer

        /// <summary>
        ///     设置IE版本
        /// </summary>
        public static void SetIEVer()
        {
            try
            {
                var thisProc = Process.GetCurrentProcess();
                var appName = $@"{thisProc.ProcessName}.exe";
                var regCu = Microsoft.Win32.Registry.CurrentUser;
                var localReg =
                    regCu.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION",
                        Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (localReg == null) return;

                try
                {
                    localReg.SetValue(appName, 9999);
                    localReg.Close();
                }
                catch (Exception ex)
                {
                    Console.Write(ex.Message);
                }
            }
            catch
            {
            }
        }
        #endregion      

        #region Base64图像转化

        /// <summary>
        /// 将位图图像转化为Base64格式
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static string GetBase64FromImage(Bitmap bmp)
        {
            string base64Str;
            try
            {
                var m = new MemoryStream();
                bmp.Save(m, ImageFormat.Jpeg);
                m.Position = 0;
                var b = new byte[m.Length];
                m.Read(b, 0, b.Length);
                m.Close();
                base64Str = Convert.ToBase64String(b);
            }
            catch (Exception)
            {
                throw new Exception("图片转换成Base64格式异常！");
            }
            return base64Str;
        }
        #endregion

        #endregion

    }
}
