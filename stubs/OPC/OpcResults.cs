// Stands in for OPC Labs QuickOPC (OpcLabs.BaseLib / OpcLabs.EasyOpc): the status and
// failure types shared by the Classic (DA) and Unified Architecture (UA) read results.
using System;

namespace OpcLabs.BaseLib
{
    public enum StatusInfo
    {
        Unknown,
        Good,
        Uncertain,
        Bad
    }
}

namespace OpcLabs.BaseLib.Data
{
    /// <summary>
    /// Outcome of one item of a multiple-item operation: either a value or the exception that
    /// stopped it.
    /// </summary>
    public abstract class OperationResult
    {
        protected OperationResult(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Succeeded { get { return Exception == null; } }

        public int ErrorCode { get { return Exception == null ? 0 : Exception.HResult; } }

        public string ErrorMessage { get { return Exception == null ? "" : Exception.Message; } }

        public string[] Diagnostics { get; } = new string[0];

        public string DiagnosticsSummary { get { return ErrorMessage; } }

        public object State { get; set; }

        public abstract OpcLabs.BaseLib.StatusInfo StatusInfo { get; }
    }
}

namespace OpcLabs.EasyOpc
{
    /// <summary>
    /// Raised when an OPC server cannot be reached or refuses an operation.
    /// </summary>
    public class OpcException : Exception
    {
        public OpcException(string message) : base(message) { }
    }
}
