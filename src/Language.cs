using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Configuration;
using System.Runtime.CompilerServices;
namespace Common
{
    public static class Language
    {
        static Dictionary<string, string> Zh_cn;
        static Dictionary<string, string> En_us;
        static Dictionary<string, string> Zh_hk;
        static Dictionary<string, string> Ja_jp;
        static Dictionary<string, string> Zh_tw;
        static Dictionary<string, Dictionary<string, string>> Language_Dictionary;

        static bool NeedLoadPack = false;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		static Language()
		{
			Zh_cn=global::Common.lang.Zh_cn.Default;
			En_us=global::Common.lang.En_us.Default;				
			Zh_hk=global::Common.lang.Zh_hk.Default;
			Ja_jp=global::Common.lang.Ja_jp.Default;
			Zh_tw=global::Common.lang.Zh_tw.Default;

            Language_Dictionary = new Dictionary<string, Dictionary<string, string>>
            {
                { GetString(298),Zh_cn},
                { GetString(392),Zh_hk},
                { GetString(406),Zh_tw},
                { GetString(420),En_us},
                { GetString(434),Ja_jp}
            };

            NeedLoadPack = true;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMsg(string Key)
        {
            string v = "";
            try
            {
                if (NeedLoadPack)
                {
                    LoadLanguagePack();
                }
                if (Language_Dictionary.ContainsKey(PublicConfig.Language))
                {
                    if (Language_Dictionary[PublicConfig.Language].ContainsKey(Key))
                    {                            
                        v = Language_Dictionary[PublicConfig.Language][Key].Replace(GetString(312), GetString(324));                          
                    }
                    else
                    {                          
                        v = Language_Dictionary[GetString(298)][Key].Replace(GetString(312), GetString(324));
                    }
                }
                else
                {
                    v = Language_Dictionary[GetString(298)][Key].Replace(GetString(312), GetString(324));
                }
            }
            catch
            {

            }
            return v;           
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LoadLanguagePack()
        {
            try
            {
                NeedLoadPack = false;
                if (File.Exists(PublicConfig.LanguageSaveFile))
                {
                    PublicConfig.Language = File.ReadAllText(PublicConfig.LanguageSaveFile, Encoding.UTF8);
                }
                DirectoryInfo info = new DirectoryInfo(PublicConfig.LanguageDir);                
                if (info.Exists==false)
                {
                    info.Create();
                    return;
                }
                foreach (FileInfo file in info.GetFiles())
                {
                    if (file.Extension.ToLower()!= GetString(332)) {
                        continue;
                    }
                    if(file.Name == GetString(344))
                    {
                        continue;
                    }
                    try
                    {
                        string Language = file.Name.Replace(file.Extension, "").ToLower();

                        var json = File.ReadAllText(file.FullName, Encoding.UTF8);
                        if (Language_Dictionary.ContainsKey(Language))
                        {
                            Dictionary<string, string> ldir = JsonToDictionary.JsonToObject<Dictionary<string, string>>(json);
                            foreach (string key in ldir.Keys)
                            {
                                if (Language_Dictionary[Language].ContainsKey(key))
                                {
                                    Language_Dictionary[Language][key] = ldir[key];
                                }
                            }
                        }
                        else
                        {
                            Language_Dictionary.Add(Language, JsonToDictionary.JsonToObject<Dictionary<string, string>>(json));
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }
                string str_language = "";

                foreach (string key in Language_Dictionary.Keys)
                {
                    if (key != GetString(298))
                    {
                        continue;
                    }
                    str_language = JsonToDictionary.ObjectToJson(Language_Dictionary[key]);
                    str_language = str_language.Replace(GetString(366), GetString(374));

                    File.WriteAllText(PublicConfig.LanguageDir + GetString(386) + key + GetString(332), str_language, Encoding.UTF8);
                }
            }            
            catch
            {

            }
        }

        private static string GetString(int id)
        {
            return (string)wEb4CADs0LY97IX0LX.Pr08NApM2bFKWNJ84d.G6wstmtxmA(id);
        }
    }
}
