using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
namespace Common
{
    public static class History
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddHistory(int av, string type, string value) 
		{  			
            try
            {				
				string key = string.Format(GetString(252), type, av);				
                if (PublicVar.Histroy.ContainsKey(key))
                {
                    PublicVar.Histroy[key] = value; 
                }
                else
                {
                    PublicVar.Histroy.Add(key, value);
                }

                while (PublicVar.HistoryList.Remove(key))
                {
                }
                PublicVar.HistoryList.Insert(0, key);
                if (PublicVar.HistoryList.Contains(value))
                {
                    PublicVar.HistoryList.Remove(value);
                }

                if (PublicVar.HistoryList.Count > 100)
                {
                    string OldKey = PublicVar.HistoryList[PublicVar.HistoryList.Count - 1];                  
                    PublicVar.Histroy.Remove(OldKey);
                    PublicVar.HistoryList.Remove(OldKey);
                }
                SaveHistory();
            }
            catch
            {

            }
        }
		
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteAllHistory() 
		{  
			PublicVar.Histroy.Clear();				
			PublicVar.HistoryList.Clear();
			SaveHistory();			
        }
		
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteHistory(string Key) 
		{  
			PublicVar.Histroy.Remove(Key);								
			PublicVar.HistoryList.Remove(Key);
			SaveHistory();			
        }
		
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveHistory()
        {
            try
            {
                string Data = JsonToDictionary.ObjectToJson(PublicVar.Histroy);
                File.WriteAllText(PublicConfig.HistoryPath, Data, Encoding.UTF8);
                Data = JsonToDictionary.ObjectToJson(PublicVar.HistoryList);                  
                File.WriteAllText(PublicConfig.HistoryListPath, Data, Encoding.UTF8);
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
