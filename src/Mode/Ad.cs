namespace Mode
{
    /// <summary>
    /// 一条广告
    /// </summary>
    public class Ad
    {
    }
}
