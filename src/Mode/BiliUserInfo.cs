namespace Mode
{
    /// <summary>
    /// 登录用户的信息
    /// </summary>
    public class BiliUserInfo
    {
    }
}
