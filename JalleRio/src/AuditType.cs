/*
 * Categories of audited changes. Members take implicit values from 0 upward in declaration order,
 * so reordering or inserting members renumbers them.
 */
namespace JalleRio {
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
    PlannedInspection
  }
}
