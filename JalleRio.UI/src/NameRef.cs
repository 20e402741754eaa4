namespace JalleRio
{
    /// <summary>
    /// Rights that guard the named column lists of the detail reports (DetailColumnDlg).
    /// </summary>
    public static class NameRef
    {
        public const HILType hilHSICfgDelReport = HILType.DeleteReportColumns;
        public const HILType hilHSICfgOpenNew = HILType.NewReportColumns;
        public const HILType hilHSICfgCntrlTypeEdit = HILType.EditReportColumns;
    }
}
