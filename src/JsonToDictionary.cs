using Newtonsoft.Json;

namespace Common
{
    /// <summary>
    /// JSON 与对象互转
    /// </summary>
    public static class JsonToDictionary
    {
        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T JsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
