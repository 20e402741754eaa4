// Stands in for OPC Labs QuickOPC-UA (OpcLabs.EasyOpc.UA): the OPC UA client. This build has
// no OPC UA stack, so no server is ever reached: every node read comes back as a failed result
// with a BadNotConnected status and every write or browse throws, as with an unreachable server.
using System.Linq;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.Data;
using OpcLabs.EasyOpc.UA.AddressSpace;
using OpcLabs.EasyOpc.UA.OperationModel;

namespace OpcLabs.EasyOpc.UA
{
    public class EasyUAClient
    {
        public UAAttributeDataResult[] ReadMultiple(UAReadArguments[] argumentsArray)
        {
            return argumentsArray.Select(a => new UAAttributeDataResult(NotReachable(a.EndpointDescriptor))
            {
                AttributeData = new UAAttributeData { StatusCode = UAStatusCode.BadNotConnected }
            }).ToArray();
        }

        /// <summary>
        /// Lists the data nodes (objects and variables) under the Objects folder, or under the
        /// given node. No server is reachable, so this fails like a browse of an absent server.
        /// </summary>
        public UANodeElementCollection BrowseDataNodes(string endpointDescriptor)
        {
            throw NotReachable(endpointDescriptor);
        }

        public UANodeElementCollection BrowseDataNodes(string endpointDescriptor, UANodeDescriptor parentNodeDescriptor)
        {
            throw NotReachable(endpointDescriptor);
        }

        internal static OpcException NotReachable(string endpoint)
        {
            return new OpcException(string.Format(
                "OPC UA server '{0}' is not reachable: this build has no OPC UA client.", endpoint));
        }
    }

    public static class IEasyUAClientExtension
    {
        public static void WriteValue(EasyUAClient client, string endpointDescriptor, UANodeDescriptor nodeDescriptor, object value)
        {
            throw EasyUAClient.NotReachable(endpointDescriptor);
        }
    }

    public class UANodeDescriptor
    {
        public UANodeDescriptor()
        {
        }

        public UANodeDescriptor(UANodeElement nodeElement) : this(nodeElement.NodeId, nodeElement.BrowsePath)
        {
        }

        public UANodeDescriptor(UANodeId nodeId, UABrowsePath browsePath)
        {
            NodeId = nodeId;
            BrowsePath = browsePath;
        }

        public UANodeId NodeId { get; } = new UANodeId();

        public UABrowsePath BrowsePath { get; }
    }

    public class UANodeId
    {
        public object Identifier { get; set; }
        public int NamespaceIndex { get; set; }
        public string NamespaceUriString { get; set; }
    }

    /// <summary>
    /// Value of a node attribute with its status.
    /// </summary>
    public class UAAttributeData
    {
        public object Value { get; set; }
        public UAStatusCode StatusCode { get; set; }
    }

    public class UAStatusCode
    {
        public static readonly UAStatusCode BadNotConnected = new UAStatusCode(0x808A0000, "BadNotConnected");

        private readonly string name;

        public UAStatusCode(uint internalValue, string name)
        {
            InternalValue = internalValue;
            this.name = name;
        }

        public uint InternalValue { get; }

        public override string ToString()
        {
            return name;
        }
    }
}

namespace OpcLabs.EasyOpc.UA.OperationModel
{
    public class UAReadArguments
    {
        public UAReadArguments(string endpointDescriptor, UANodeDescriptor nodeDescriptor)
        {
            EndpointDescriptor = endpointDescriptor;
            NodeDescriptor = nodeDescriptor;
        }

        public string EndpointDescriptor { get; }
        public UANodeDescriptor NodeDescriptor { get; }
    }

    public class UAAttributeDataResult : OperationResult
    {
        public UAAttributeDataResult(System.Exception exception) : base(exception) { }

        public UAAttributeData AttributeData { get; set; }

        public override StatusInfo StatusInfo { get { return Succeeded ? StatusInfo.Good : StatusInfo.Bad; } }
    }
}
