namespace JalleRio
{
    /// <summary>
    /// System-wide settings (configuration rows of type CfgType.System). DRANERELSystem reads and writes
    /// key.ToString(), so the member names are the contract; the numbers are not stored.
    /// </summary>
    public enum SysItem
    {
        emailserver,
        emailport,
        emailpw,
        email_override,
        enablessl,
        enableactivedir,
        activedirdomain,
        activedirwinauth,
        notifyupdate,
        notifydate,
        sendusageinfo,
        installsharedkey,
        oldscriptversioncount,
        /// <summary>
        /// Used by the other parts (SelroVo charts, JalleRio.UI dialogs, programs).
        /// </summary>
        Settings_HTMLImageDir,
        HtmlImgHdr,
        NoHtmlExtra,
        HtmlDataHdr,
        UseEmpStats,
        HTMLWindowId,
        StatisticsTableSaveOnAutoSave,
        HTMLBodyAttr,
        SID_HTML_BODYTAG,
        SID_TABLE_HEADERROW,
        ColorSampleColor,
        TableBorder,
        PREVERSION142,
        AllowAltLoginPassword
    }
}
