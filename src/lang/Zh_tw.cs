namespace Common.lang
{
    using lang;

    public static class Zh_tw
    {
        public static System.Collections.Generic.Dictionary<string, string> Default;

        static Zh_tw()
        {
            Default = new System.Collections.Generic.Dictionary<string, string>();
        }
    }
}
