// Stands in for OPC Labs QuickOPC Classic (OpcLabs.EasyOpc.DataAccess): the OPC DA client.
// This build has no OPC COM/DCOM client, so no OPC Classic server is ever reached: every item
// read comes back as a failed result and every write or browse throws, as with an unreachable
// server.
using System.Linq;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.Data;
using OpcLabs.EasyOpc.DataAccess.AddressSpace;
using OpcLabs.EasyOpc.DataAccess.OperationModel;

namespace OpcLabs.EasyOpc.DataAccess
{
    public class EasyDAClient
    {
        public EasyDAInstanceParameters InstanceParameters { get; } = new EasyDAInstanceParameters();

        public DAVtqResult[] ReadMultipleItems(DAReadItemArguments[] argumentsArray)
        {
            return argumentsArray.Select(a => new DAVtqResult(NotReachable(a.MachineName, a.ServerClass))).ToArray();
        }

        /// <summary>
        /// Lists the branches (or the leaves) at the top of the server's address space, or under
        /// the given node. No server is reachable, so this fails like a browse of an absent server.
        /// </summary>
        public DANodeElementCollection BrowseBranches(ServerDescriptor serverDescriptor)
        {
            throw NotReachable(serverDescriptor.MachineName, serverDescriptor.ServerClass);
        }

        public DANodeElementCollection BrowseBranches(ServerDescriptor serverDescriptor, DANodeDescriptor parentNodeDescriptor)
        {
            throw NotReachable(serverDescriptor.MachineName, serverDescriptor.ServerClass);
        }

        public DANodeElementCollection BrowseLeaves(ServerDescriptor serverDescriptor)
        {
            throw NotReachable(serverDescriptor.MachineName, serverDescriptor.ServerClass);
        }

        public DANodeElementCollection BrowseLeaves(ServerDescriptor serverDescriptor, DANodeDescriptor parentNodeDescriptor)
        {
            throw NotReachable(serverDescriptor.MachineName, serverDescriptor.ServerClass);
        }

        internal static OpcException NotReachable(string machineName, string serverClass)
        {
            return new OpcException(string.Format(
                "OPC Classic server '{0}' on '{1}' is not reachable: this build has no OPC Classic client.",
                serverClass, machineName));
        }
    }

    public class EasyDAInstanceParameters
    {
        public EasyDATimeouts Timeouts { get; } = new EasyDATimeouts();
    }

    /// <summary>
    /// Operation timeouts in milliseconds.
    /// </summary>
    public class EasyDATimeouts
    {
        public int BrowseAccessPaths { get; set; }
        public int BrowseNodes { get; set; }
        public int BrowseProperties { get; set; }
        public int BrowseServers { get; set; }
        public int GetProperty { get; set; }
        public int ReadItem { get; set; }
        public int WriteItem { get; set; }
    }

    public static class IEasyDAClientExtension
    {
        public static void WriteItemValue(EasyDAClient client, string machineName, string serverClass, string itemId, object value)
        {
            throw EasyDAClient.NotReachable(machineName, serverClass);
        }
    }

    /// <summary>
    /// Value, timestamp and quality of an OPC item.
    /// </summary>
    public class DAVtq
    {
        public object Value { get; set; }
        public DAQuality Quality { get; set; }
    }

    public class DAQuality
    {
        public short InternalValue { get; set; }
    }
}

namespace OpcLabs.EasyOpc.DataAccess.OperationModel
{
    public class DAReadItemArguments
    {
        public DAReadItemArguments(string machineName, string serverClass, string itemId, int valueAge)
        {
            MachineName = machineName;
            ServerClass = serverClass;
            ItemId = itemId;
            ValueAge = valueAge;
        }

        public string MachineName { get; }
        public string ServerClass { get; }
        public string ItemId { get; }
        public int ValueAge { get; }
    }

    public class DAVtqResult : OperationResult
    {
        public DAVtqResult(System.Exception exception) : base(exception) { }

        public DAVtq Vtq { get; set; }

        public override StatusInfo StatusInfo { get { return Succeeded ? StatusInfo.Good : StatusInfo.Bad; } }
    }
}
