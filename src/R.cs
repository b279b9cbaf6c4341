namespace Common
{
    /// <summary>
    /// 接口地址
    /// </summary>
    public static class R
    {
        /// <summary>
        /// 弹幕XML地址：{0} 协议头，{1} cid
        /// </summary>
        public static string Api160 = "{0}comment.bilibili.com/{1}.xml";
    }
}
