using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Mode;
using Xunit;

namespace Common.Tests
{
    public class NewCTests
    {
        [Fact]
        public void Http_GetAndPostSendCookiesAndAgentAndReturnTheBody()
        {
            var seen = new List<(string Method, string Cookie, string Agent, string Body)>();
            using (var server = new LocalServer(context =>
            {
                var request = context.Request;
                lock (seen) seen.Add((request.HttpMethod, request.Headers["Cookie"], request.UserAgent, LocalServer.Body(request)));
                LocalServer.Send(context, "hello " + request.HttpMethod);
            }))
            {
                Assert.Equal("hello GET", NewC.GET_HTTP(server.Url + "page", "uid=7; avid=99; sid=x", false, "TestAgent/1.0"));
                Assert.Equal("hello POST", NewC.POST_HTTP(server.Url + "form", "a=1&b=2", "uid=8", false));
            }

            var get = seen[0];
            Assert.Contains("uid=7", get.Cookie);
            Assert.Contains("sid=x", get.Cookie);
            Assert.DoesNotContain("avid", get.Cookie);
            Assert.Equal("TestAgent/1.0", get.Agent);
            var post = seen[1];
            Assert.Equal("POST", post.Method);
            Assert.Equal("a=1&b=2", post.Body);
            Assert.Contains("uid=8", post.Cookie);

            Assert.StartsWith("[E01-NewC]", NewC.GET_HTTP("http://[bad", "", true));
            Assert.Equal("", NewC.GET_HTTP("http://[bad"));
        }

        [Fact]
        public void DownFile_FileLengthAndRedirect()
        {
            byte[] payload = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            using (var server = new LocalServer(context =>
            {
                if (context.Request.Url.AbsolutePath == "/moved")
                {
                    context.Response.StatusCode = 302;
                    context.Response.RedirectLocation = "http://127.0.0.1/elsewhere";
                    return;
                }
                LocalServer.Send(context, payload, "application/octet-stream");
            }))
            {
                string file = Path.Combine(Support.NewDir(), "sub", "file.bin");
                // A leftover temp file from an earlier run is not part of the new download.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file + ".bak", new byte[] { 1, 2, 3 });
                NewC.DownFile(server.Url + "file.bin", file);
                Assert.Equal(payload, File.ReadAllBytes(file));
                Assert.False(File.Exists(file + ".bak"));

                Assert.Equal(5000, NewC.GetFileLength(server.Url + "length.bin"));
                Assert.Equal("http://127.0.0.1/elsewhere", NewC.Get302Url(server.Url + "moved"));
                Assert.Equal("", NewC.Get302Url(server.Url + "plain"));
            }
        }

        [Fact]
        public void Images_AreLoadedFromTheWebAndEncoded()
        {
            byte[] png;
            using (var red = new Bitmap(20, 20))
            using (var stream = new MemoryStream())
            {
                using (var g = Graphics.FromImage(red)) g.Clear(Color.Red);
                red.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            using (var server = new LocalServer(context => LocalServer.Send(context, png, "image/png")))
            {
                using (var plain = NewC.GetBytesImage(server.Url + "a.png"))
                {
                    Assert.Equal(20, plain.Width);
                    Assert.Equal(255, plain.GetPixel(10, 10).R);
                    byte[] jpeg = Convert.FromBase64String(NewC.GetBase64FromImage(plain));
                    Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
                }
                using (var round = NewC.GetBytesImage(server.Url + "a.png", true))
                {
                    Assert.Equal(0, round.GetPixel(0, 0).A);
                    Assert.Equal(255, round.GetPixel(10, 10).A);
                }
                string file = NewC.GetFileImage(server.Url + "a.png", true);
                using (var saved = new Bitmap(file))
                {
                    Assert.Equal(0, saved.GetPixel(0, 0).A);
                    Assert.Equal(Color.Red.ToArgb(), saved.GetPixel(10, 10).ToArgb());
                }
            }
        }

        [Fact]
        public void Text_CutsDecodesAndNamesFiles()
        {
            const string data = "x<b>one</b>y<b>two</b>z";
            Assert.Equal("one", NewC.GetString(data, "<b>", "</b>", false));
            Assert.Equal("<b>one</b>", NewC.GetString(data, "<b>", "</b>", true));
            Assert.Equal("two", NewC.GetLastString(data, "<b>", "</b>", false, 0));
            Assert.Equal("<b>two</b>", NewC.GetLastString(data, "<b>", "</b>", true, 0));
            Assert.Equal("", NewC.GetString(data, "<i>", "</i>", false));

            Assert.Equal("a中文b", NewC.ToGB2312("a&#x4E2D;&#x6587;b"));
            Assert.Equal("ab第1集mp4", NewC.FormatFileName("a: b?/第1集.mp4"));

            Assert.Equal("Show+Part", NewC.GetFileName(new BiliPInfo { Name = "Show", PName = "Part", P = 2 }));
            Assert.Equal("2Show", NewC.GetFileName(new BiliPInfo { Name = "Show", PName = "Sh", P = 2 }));
            Assert.Equal("2Show", NewC.GetFileName(new BiliPInfo { Name = "2Show", PName = "Sh", P = 2 }));
            Assert.Equal("Show+Part", NewC.GetFileName(2, "Show", "Part"));
            Assert.Equal("Part", NewC.GetFileName(2, "", "Part"));
            Assert.Equal(@"D:\dl\Show+Partav5_P2.mp4", NewC.GetFilePath(2, "Show", "Part", 5, ".mp4", @"D:\dl"));
            Assert.Equal(@"D:\dl\2Showav5_P2.flv", NewC.GetFilePath(2, "Show", "123", 5, ".flv", @"D:\dl"));
            Assert.Equal(PublicConfig.TempDir + @"\5_6_2_flv.bini",
                NewC.GetTempFilePath(new BiliPInfo { Av = 5, Cid = 6, P = 2, Type = "FLV" }));
        }

        [Fact]
        public void Numbers_SizesTimesAndRandom()
        {
            Assert.Equal("1.5 KBs", NewC.FormatSize(1536));
            Assert.Equal("2 GBs", NewC.FormatSize(2048.0 * 1024 * 1024));
            Assert.Equal("500&nbspBytes", NewC.FormatFileSize(500));
            Assert.Equal("1.50   KB", NewC.FormatFileSize(1536));
            Assert.Equal("2.00   MB", NewC.FormatFileSize(2 * 1048576));
            Assert.Equal("3.00   GB", NewC.FormatFileSize(3L * 1073741824));
            Assert.Throws<ArgumentOutOfRangeException>(() => NewC.FormatFileSize(-1));

            var time = new DateTime(2024, 5, 6, 7, 8, 9);
            Assert.Equal(time, NewC.GetTime(NewC.ConvertDateTimeInt(time).ToString()));

            Assert.Equal("01:02:05", NewC.FormatSecondToHHmmss(3725));
            Assert.Equal("02:05", NewC.FormatSecondToHHmmss(125));
            Assert.Equal("5秒", NewC.FormatSecondToHHmmss(5));

            for (int i = 0; i < 50; i++) Assert.InRange(NewC.Get_Rand_Int(3, 6), 3, 5);

            // Common.dll's file version is 1.0.0.0.
            Assert.Equal(10, NewC.GetVer(typeof(NewC).Assembly.Location));
            Assert.Equal(int.MaxValue, NewC.GetVer("/no/such/file.dll"));
        }

        [Fact]
        public void HashAndCipher()
        {
            using (var md5 = MD5.Create())
            {
                string hex = BitConverter.ToString(md5.ComputeHash(Encoding.GetEncoding("gb2312").GetBytes("中文abc"))).Replace("-", "");
                Assert.Equal(hex, NewC.GetMd5("中文abc", false));
                Assert.Equal(hex.Substring(8, 16), NewC.GetMd5("中文abc", true));

                string file = Path.Combine(Support.NewDir(), "data.bin");
                File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
                Assert.Equal(BitConverter.ToString(md5.ComputeHash(new byte[] { 1, 2, 3 })).Replace("-", "").ToLower(), NewC.GetMD5HashFromFile(file));
                Assert.Equal("", NewC.GetMD5HashFromFile(file + ".missing"));
            }

            Assert.Equal("secret text", NewC.Decrypt(NewC.Encrypt("secret text")));
            string sealedText = NewC.Encrypt("secret text", "my key");
            Assert.NotEqual(NewC.Encrypt("secret text"), sealedText);
            Assert.Equal("secret text", NewC.Decrypt(sealedText, "my key"));
            Assert.Equal("", NewC.Decrypt(sealedText, "other key"));
        }

        [Fact]
        public void PinYin_AndProvinces()
        {
            Assert.Equal("Zhong", PinYinConverter.Get('中'));
            Assert.Equal("gai", PinYinConverter.Get('丐'));
            Assert.Equal("ZhongGuo a1", PinYinConverter.Get("中国 a1"));
            Assert.Equal("ZGg", PinYinConverter.GetFirst("中国丐"));
            Assert.Equal("a", PinYinConverter.GetFirst('a'));

            Assert.Equal("NeiMengGu", NewC.GetProvinces("内蒙古省"));
            Assert.Equal("GuangXi", NewC.GetProvinces("广西壮族省"));
            Assert.Equal("", NewC.GetProvinces("北京市"));
        }

        [Fact]
        public void System_ProcessesRegistryLogsAndFolders()
        {
            string name = "cmnkill" + Process.GetCurrentProcess().Id;
            string program = Path.Combine(Support.NewDir(), name);
            File.Copy("/bin/sleep", program);
            Support.Run("chmod", "+x \"" + program + "\"");
            using (var sleeper = Process.Start(program, "60"))
            {
                NewC.KillProcess(name);
                Assert.True(sleeper.WaitForExit(10000));
            }

            Assert.True(NewC.RegProtocol());
            using (var command = Registry.ClassesRoot.OpenSubKey(@"Bilibili+\Shell\Open\Command"))
                Assert.Equal(Application.ExecutablePath + " %1", command.GetValue(""));

            string log = Path.Combine(Application.StartupPath, "Log", "77(3)_2.txt");
            File.Delete(log);
            NewC.SetLog(77, 2, 3, "first");
            NewC.SetLog(77, 2, 3, "second");
            var lines = File.ReadAllLines(log);
            Assert.EndsWith("first", lines[1]);
            Assert.EndsWith("second", lines[2]);

            string folder = Path.Combine(Support.NewDir(), "a", "b");
            NewC.CheckDownloadDir(Path.Combine(folder, "file.mp4"));
            Assert.True(Directory.Exists(folder));

            var dic = new Dictionary<string, object> { { "k", 5 } };
            Assert.Equal(5, NewC.GetDicValue(dic, "k"));
            Assert.Equal("", NewC.GetDicValue(dic, "missing"));
        }

        [Fact]
        public void GetDirLength_SumsEveryFileBelowTheFolder()
        {
            string dir = Support.NewDir();
            Directory.CreateDirectory(Path.Combine(dir, "a", "b"));
            File.WriteAllBytes(Path.Combine(dir, "top.bin"), new byte[100]);
            File.WriteAllBytes(Path.Combine(dir, "a", "mid.bin"), new byte[20]);
            File.WriteAllBytes(Path.Combine(dir, "a", "b", "deep.bin"), new byte[3]);

            Assert.Equal(123, NewC.GetDirLength(dir));
        }
    }
}
