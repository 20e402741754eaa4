using System;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// determines the description properties and behavior of the Design you are setting up.
    /// </summary>
    public enum DesignType
    {
        Dashboard,
        Inspection,
        RetrievalSPC,
        RetrievalDMS
    }
    /// <summary>
    /// determines the Type of Action you are going to preform
    /// </summary>
    public enum ActionTypes
    {
        DisplayForm,
        SetRetrievalSPC,
        SetRetrievalDMS,
        CustomCode,
        SqlQuery,
        Conditional,
        SerialSetup,
        MTConnect,
        OPC
      
        
    }
}
