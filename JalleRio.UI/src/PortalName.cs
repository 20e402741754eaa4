namespace JalleRio
{
    /// <summary>
    /// Portal operations on a report's stored column lists: pnHSIReportSetText saves a list
    /// (report, name, type, text) and pnHSIReport deletes one (report, name, type).
    /// </summary>
    public static class PortalName
    {
        public const PortalType pnHSIReportSetText = PortalType.RPT_U;
        public const PortalType pnHSIReport = PortalType.RPT_D;
    }
}
