using System;
using System.IO;
using System.Text;
using Xunit;

namespace Common.Tests
{
    public class BuildGapTests
    {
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

        [Fact]
        public void BilibiliCookie_IsSavedEncrypted()
        {
            Directory.CreateDirectory(PublicConfig.ConfigDir);
            const string cookie = "SESSDATA=abc123; bili_jct=xyz";

            PublicConfig.BilibiliCookie = cookie;

            string saved = File.ReadAllText(PublicConfig.BilibiliCookieFilePath, Encoding.UTF8);
            Assert.NotEqual(cookie, saved);
            Assert.DoesNotContain("abc123", saved);
            Assert.Equal(0, Convert.FromBase64String(saved).Length % 16);

            // A later start: nothing is kept in memory, only the file is left.
            PublicConfig.BilibiliCookie = "";
            File.WriteAllText(PublicConfig.BilibiliCookieFilePath, saved, Encoding.UTF8);
            Assert.Equal(cookie, PublicConfig.BilibiliCookie);
        }
    }
}
