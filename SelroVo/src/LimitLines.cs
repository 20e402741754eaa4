namespace SelroVo
{
    /// <summary>Positions of the centre, lower and upper control lines in a chart's control limit list.</summary>
    public static class LimitLines
    {
        public const int CL = 0;
        public const int LL = 1;
        public const int UL = 2;
    }
}
