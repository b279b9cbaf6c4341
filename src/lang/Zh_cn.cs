namespace Common.lang
{
    using lang;

    public static class Zh_cn
    {
        public static System.Collections.Generic.Dictionary<string, string> Default;

        static Zh_cn()
        {
            Default = new System.Collections.Generic.Dictionary<string, string>
            {
                { "50138", "提取的音频时长不足视频时长的70%（视频：{0}，音频：{1}）" }
            };
        }
    }
}
