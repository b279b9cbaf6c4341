using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Mode;
using System.Web.Script.Serialization;
using System.Data.OleDb;
using System.Web.Routing;
using System.Configuration.Provider;
using System.Data.Common;
using RestSharp;

namespace Common
{
    public static class Helper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DownloadXmlFile(string saveFilePath, int cid)
        {
            try
            {
                string xmlUrl = string.Format(R.Api160, PublicConfig.HttpProt, cid);
                string xmlText = NewC.GET_HTTP(xmlUrl,  "",  false,  "");

                File.WriteAllText(saveFilePath, xmlText, Encoding.UTF8);

                GetAss(saveFilePath);
                return true;
            }
            catch (Exception)
            {
                // Any failure in building the URL, downloading or writing the file yields false;
                // converter failures never reach here, because GetAss swallows them.
                return false;
            }
        }

        public static void GetAss(string xmlPath)
        {
            try
            {
                Process DanMaKu2AssProc = new Process();
                DanMaKu2AssProc.StartInfo.FileName = PublicConfig.Danmu2AssFilePath;
                DanMaKu2AssProc.StartInfo.Arguments = PublicConfig.Play_TimeStampOrg + xmlPath + PublicConfig.Play_TimeStampOrgConfig;
                DanMaKu2AssProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                DanMaKu2AssProc.Start();
                // Blocks the calling thread until the converter exits, so DownloadXmlFile returns
                // only after conversion ends.
                DanMaKu2AssProc.WaitForExit();
                DanMaKu2AssProc.Close();
            }
            catch
            {
            }
        }
    }
}
