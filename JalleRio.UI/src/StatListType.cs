namespace JalleRio
{
    /// <summary>
    /// Which statistics lists StatReportDlg offers: SPC and DMS pick the SPC or DMS list table;
    /// pareto and paretoDPU are the lists for the pareto statistics columns.
    /// </summary>
    public enum StatListType
    {
        SPC,
        DMS,
        pareto,
        paretoDPU
    }
}
