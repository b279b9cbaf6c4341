using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mode;
using Xunit;

namespace Common.Tests
{
    public class SavedStateTests
    {
        public SavedStateTests()
        {
            Directory.CreateDirectory(PublicConfig.ConfigDir);
        }

        private static JJDownInfo Item(int av, double p) => new JJDownInfo { Pinfo = new BiliPInfo { Av = av, P = p, Name = "n" + av } };

        private static List<JJDownInfo> Saved() =>
            JsonToDictionary.JsonToObject<List<JJDownInfo>>(File.ReadAllText(PublicConfig.DownInfoPath, Encoding.UTF8));

        [Fact]
        public void DownListInfo_KeepsTheListInItsFile()
        {
            File.Delete(PublicConfig.DownInfoPath);
            DownListInfo.Start = true;
            DownListInfo.Set(Item(1, 1));
            DownListInfo.Set(Item(2, 1));
            var newer = Item(1, 1);
            DownListInfo.Set(newer);

            Assert.Equal(2, DownListInfo.DownListInfoList.Count);
            Assert.Same(newer, DownListInfo.DownListInfoList[0]);
            Assert.Equal(new[] { 1, 2 }, Saved().ConvertAll(o => o.Pinfo.Av));

            DownListInfo.Del(Item(2, 1));
            Assert.Equal(1, Assert.Single(Saved()).Pinfo.Av);

            DownListInfo.Start = false;
            DownListInfo.Set(Item(3, 1));
            DownListInfo.Del(Item(1, 1));
            Assert.Single(DownListInfo.DownListInfoList);
            Assert.Equal(1, Assert.Single(Saved()).Pinfo.Av);
        }

        [Fact]
        public void History_IsSavedAndDeleted()
        {
            History.AddHistory(170001, "av", "page one");

            var values = JsonToDictionary.JsonToObject<Dictionary<string, string>>(File.ReadAllText(PublicConfig.HistoryPath));
            var keys = JsonToDictionary.JsonToObject<List<string>>(File.ReadAllText(PublicConfig.HistoryListPath));
            string key = keys[0];
            Assert.Equal("page one", values[key]);

            History.DeleteHistory(key);
            Assert.Equal("{}", File.ReadAllText(PublicConfig.HistoryPath));
            Assert.Equal("[]", File.ReadAllText(PublicConfig.HistoryListPath));

            History.AddHistory(170002, "av", "page two");
            History.DeleteAllHistory();
            Assert.Equal("{}", File.ReadAllText(PublicConfig.HistoryPath));
            Assert.Equal("[]", File.ReadAllText(PublicConfig.HistoryListPath));
        }

        [Fact]
        public void Language_GivesTheFallbackPacksTextAndNothingForAnUnknownKey()
        {
            Assert.Equal(lang.Zh_cn.Default["50138"], Language.GetMsg("50138"));
            Assert.Equal("", Language.GetMsg("no-such-key"));
        }

        [Fact]
        public void BilibiliCookie_IsSavedEncrypted()
        {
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
