namespace JalleRio
{
    /// <summary>
    /// Integer configuration settings read through HSICfg.GetInt(CfgItem). The standard's text
    /// variables share the part number width (expanded_db_psd) and its description the process
    /// width (expanded_db_pd), as the script commands that set them do.
    /// </summary>
    public static class CfgInt
    {
        public const CfgItem MaxStateTextLength = CfgItem.expanded_db_psd;
        public const CfgItem MaxTableNoteLength = CfgItem.expanded_db_pd;
        public const CfgItem TimeOffset = CfgItem.periodoffset;
    }
}
