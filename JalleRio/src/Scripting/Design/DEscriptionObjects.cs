using System;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// determines the description properties and behavior of the Design you are setting up.
    /// </summary>
    public enum DesignType
    {
        // Same number as Dashboard; listed first so that ToString() gives "Dashboard".
        Desktop,
        Dashboard = Desktop,
        Inspection,
        RetrievalSPC,
        RetrievalDMS,
        /// <summary>
        /// Names used by the dialogs (JalleRio.UI) and DraneRel; own values.
        /// </summary>
        Measure,
        Test,
        Script
    }
    /// <summary>
    /// determines the Type of Action you are going to preform
    /// </summary>
    public enum ActionTypes
    {
        DisplayForm,
        Display = DisplayForm,
        SetRetrievalSPC,
        SetRetrievalDMS,
        CustomCode,
        SqlQuery,
        SQLQuery = SqlQuery,
        Conditional,
        SerialSetup,
        MTConnect,
        OPC,
        OPCConnect = OPC,
      
        
    }
}
