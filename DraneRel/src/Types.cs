/*
 * Enumerations naming the kinds of items a kit can import and the ways a configuration can be
 * chosen.
 */
namespace DraneRel
{
    /// <summary>
    /// Only Retrieval is given an explicit value (0); the others follow in order, so PythonScript
    /// is 9. Each Description attribute holds the display text.
    /// </summary>
    public enum DashImportType
    {
        [System.ComponentModel.Description("Retrieval")]
        Retrieval = 0,
        [System.ComponentModel.Description("SPC Data Column")]
        SPCDataColumn,
        [System.ComponentModel.Description("DMS Data Column")]
        DMSDataColumn,
        [System.ComponentModel.Description("SPC Filter")]
        SPCFilter,
        [System.ComponentModel.Description("DMS Filter")]
        DMSFilter,
        [System.ComponentModel.Description("SPC Statistics List")]
        SPCStatsList,
        [System.ComponentModel.Description("DMS Statistics List")]
        DMSStatsList,
        [System.ComponentModel.Description("SPC Statistics Filter")]
        SPCStatsFilter,
        [System.ComponentModel.Description("DMS Statistics Filter")]
        DMSStatsFilter,
        [System.ComponentModel.Description("Python Script")]
        PythonScript,
    }

    /// <summary>
    /// With no explicit values, NewConfig is 0, OEEExisting is 1 and Existing is 2.
    /// </summary>
    public enum ConfigType {
        NewConfig,
        OEEExisting,
        Existing, 
    }
}
