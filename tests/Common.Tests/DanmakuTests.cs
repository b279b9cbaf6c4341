using System.IO;
using System.Linq;
using Xunit;

namespace Common.Tests
{
    public class DanmakuTests
    {
        private const string Xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><i><chatid>4242</chatid>"
            + "<d p=\"12.5,1,25,16711680,1700000000,0,abc,1\">第一条</d>"
            + "<d p=\"3.25,5,25,16777215,1700000001,0,def,2\">second one</d></i>";

        [Fact]
        public void DownloadXmlFile_SavesTheXmlAndConvertsItToAss()
        {
            string requested = null;
            using (var server = new LocalServer(context =>
            {
                requested = context.Request.Url.AbsolutePath;
                LocalServer.Send(context, Xml);
            }))
            {
                R.Api160 = server.Url + "{1}.xml";
                string xml = Path.Combine(Support.NewDir(), "4242.xml");

                Assert.True(Helper.DownloadXmlFile(xml, 4242));

                Assert.Equal("/4242.xml", requested);
                Assert.Contains("第一条", File.ReadAllText(xml));
                var dialogue = File.ReadAllLines(Path.ChangeExtension(xml, ".ass")).Where(l => l.StartsWith("Dialogue:")).ToList();
                Assert.Equal(2, dialogue.Count);
                Assert.Contains(dialogue, l => l.Contains("0:00:03.25") && l.EndsWith("second one"));
                Assert.Contains(dialogue, l => l.Contains("0:00:12.50") && l.EndsWith("第一条"));
            }
        }

        [Fact]
        public void DownloadXmlFile_GivesFalseWhenTheFileCannotBeWritten()
        {
            using (var server = new LocalServer(context => LocalServer.Send(context, Xml)))
            {
                R.Api160 = server.Url + "{1}.xml";
                string dir = Path.Combine(Support.NewDir(), "missing");

                Assert.False(Helper.DownloadXmlFile(Path.Combine(dir, "1.xml"), 1));
                Assert.False(Directory.Exists(dir));
            }
        }
    }
}
