namespace JalleRio {
  /// <summary>
  /// These are stored by number, so add new entries at the end to keep the existing values
  /// unchanged.
  /// </summary>
  public enum AuditType {
    Configuration,
    HIL,
    User,
    SPCData,
    DMSData,
    SPCNote,
    DMSNote,
    SPCStandard,
    DMSStandard,
    DMSProcess,
    DMSDefect,
    Ini,
    SelectColumns,
    Template,
    SQLUtility,
    License,
    Connection,
    PythonScript,
    Dashboard,
    DashboardRetrieval,
    Inspection,
    PlannedInspection,
    /// <summary>
    /// Names used by the chart library (002), the dialogs (004) and the programs; each has its own value.
    /// </summary>
    MeasurementData,
    DataNote,
    StdPPk,
    string_value,
    CONFIG,
    StdFunc,
    AT_ModifyData_SPC,
    AT_ModifyData_DMSDefect,
    AT_ModifyNote_SPC,
    AT_ModifyNote_DMSData,
    Data,
    Standard,
    System,
    DESIGN
  }
}
