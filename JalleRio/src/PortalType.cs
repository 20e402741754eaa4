namespace JalleRio
{
    /// <summary>
    /// Operation selected in Portal.PortalMethod. Every member has its own value: Portal.cs lists the
    /// programs' names (ADO_NonQuere, Sql, TableDatabase, ...) as separate cases next to the short names.
    /// </summary>
    public enum PortalType
    {
        ADO_ES,
        ADO_EScale,
        RPT_D,
        RPT_U,
        STR_BD1,
        STR_BD2,
        STR_D,
        STR_E,
        SYS_U,
        TRC_I,
        TRC_VD,
        TRC_VI,
        TRC_VU,
        UC_C1,
        UC_C2,
        USER_U,
        USER_UP,
        USER_UPT,
        ADO_NonQuere,
        Data,
        DMS,
        ExecuteNonQuery,
        Sql,
        TableDatabase,
        Delete,
        ReportInUse,
        PortalODReport,
        Report,
        UpdteText,
        Upsert,
        Misc,
        PasswordUtils,
        HNTraceLabelInsert,
        HNTraceValueDelete,
        HNTraceValueInsert,
        HNTraceValueUpdate,
        Legacy,
        Security,
        User
    }
}
