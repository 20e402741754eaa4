namespace JalleRio
{
    public partial class Charts
    {
        /// <summary>
        /// Column chosen by a DMS drill-down (DrillDmsData). The numbers are the codes stored in
        /// drill expressions ("0=...|2=..."); a code above Event selects trace UDL(code - Event).
        /// </summary>
        public enum ChartSortType
        {
            Process = 0,
            Part = 1,
            Defect = 2,
            Event = 3
        }
    }
}
