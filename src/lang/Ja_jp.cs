namespace Common.lang
{
    using lang;

    public static class Ja_jp
    {
        public static System.Collections.Generic.Dictionary<string, string> Default;

        static Ja_jp()
        {
            Default = new System.Collections.Generic.Dictionary<string, string>();
        }
    }
}
