namespace Mode
{
    /// <summary>
    /// 下载列表中的一项
    /// </summary>
    public class JJDownInfo
    {
        public BiliPInfo Pinfo { get; set; }
    }
}
