namespace Mode
{
    /// <summary>
    /// 一个分P的信息
    /// </summary>
    public class BiliPInfo
    {
        public string Name { get; set; }
        public string PName { get; set; }
        public double P { get; set; }
        public int Av { get; set; }
        public int Cid { get; set; }
        public string Type { get; set; }
    }
}
