namespace Common.lang
{
    using lang;

    public static class En_us
    {
        public static System.Collections.Generic.Dictionary<string, string> Default;

        static En_us()
        {
            Default = new System.Collections.Generic.Dictionary<string, string>();
        }
    }
}
