using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Common
{
    public static class DownListInfo
    {
        public static bool Start = false;
        private static readonly object thisLock = new object();
        static DownListInfo()
        {
        }
        static List<Mode.JJDownInfo> _DownListInfoList = new List<Mode.JJDownInfo>();
        public static List<Mode.JJDownInfo> DownListInfoList
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                if (_DownListInfoList.Count == 0)
                {
                    load();
                }
                return _DownListInfoList;
            }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static void load()
        {
            try
            {
            if(File.Exists(PublicConfig.DownInfoPath))
            {
                _DownListInfoList = JsonToDictionary.JsonToObject<List<Mode.JJDownInfo>>(File.ReadAllText(PublicConfig.DownInfoPath, Encoding.UTF8));
                if (_DownListInfoList == null)
                {
                    _DownListInfoList = new List<Mode.JJDownInfo>();
                }
            }
            else
            {
                return;
            }
            }
            catch { }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void Set(Mode.JJDownInfo Info)
        {
            if (!Start)
            {
                return;
            }
            lock (thisLock)
            {
                int index = _DownListInfoList.FindIndex(o => JsonToDictionary.ObjectToJson(o.Pinfo) == JsonToDictionary.ObjectToJson(Info.Pinfo));
                if (index >= 0)
                {
                    _DownListInfoList[index] = Info;
                }
                else
                {
                    _DownListInfoList.Add(Info);
                }
                save();
            }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void Del(Mode.JJDownInfo Info)
        {
            if (!Start)
            {
                return;
            }
            lock (thisLock)
            {
                try
                {
                int index = _DownListInfoList.FindIndex(o => JsonToDictionary.ObjectToJson(o.Pinfo) == JsonToDictionary.ObjectToJson(Info.Pinfo));
                    if (index < 0)
                    {
                        return;
                    }
                    _DownListInfoList.RemoveAt(index);
                    save();
                }
                catch { }
            }
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static void save()
        {
            try
            {
            string jsonstr = JsonToDictionary.ObjectToJson(_DownListInfoList);
            File.WriteAllText(PublicConfig.DownInfoPath, jsonstr, Encoding.UTF8);
            }
            catch { }
        }
    }
}
