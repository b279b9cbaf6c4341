namespace Common.lang
{
    using lang;

    public static class Zh_hk
    {
        public static System.Collections.Generic.Dictionary<string, string> Default;

        static Zh_hk()
        {
            Default = new System.Collections.Generic.Dictionary<string, string>();
        }
    }
}
