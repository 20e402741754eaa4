// Stands in for OpenNETCF.MTConnect: the HTTP client of an MTConnect agent and the device and
// stream shapes it returns. This build carries no agent client, so every request fails as it
// does when no agent answers at the address.
using System.Collections.Generic;
using System.Net;

namespace OpenNETCF.MTConnect
{
    public class EntityClient
    {
        private readonly string agentAddress;

        public EntityClient(string agentAddress)
        {
            this.agentAddress = agentAddress;
        }

        /// <summary>
        /// The devices the agent describes (its probe request).
        /// </summary>
        public IEnumerable<Device> Probe()
        {
            throw NoAgent();
        }

        /// <summary>
        /// The latest values of one device (its current request).
        /// </summary>
        public DataStream Current(string deviceName)
        {
            throw NoAgent();
        }

        /// <summary>
        /// The next values after the sample sequence position (its sample request).
        /// </summary>
        public DataStream Sample()
        {
            throw NoAgent();
        }

        public IDataElement GetDataItemById(string dataItemId)
        {
            throw NoAgent();
        }

        /// <summary>
        /// Makes the next Sample start at the agent's first buffered sequence number.
        /// </summary>
        public void ResetSequence()
        {
            throw NoAgent();
        }

        private WebException NoAgent()
        {
            return new WebException(string.Format(
                "No MTConnect agent reached at '{0}': this build has no MTConnect agent client.", agentAddress),
                WebExceptionStatus.ConnectFailure);
        }
    }

    public class Device
    {
        public string UUID { get; set; }
        public List<DataItem> DataItems { get; } = new List<DataItem>();
        public ComponentCollection Components { get; } = new ComponentCollection();
    }

    public class Component
    {
        public List<DataItem> DataItems { get; } = new List<DataItem>();
        public ComponentCollection Components { get; } = new ComponentCollection();
    }

    public class ComponentCollection : List<Component>
    {
    }

    public class DataItem
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// One reported value of a data item.
    /// </summary>
    public interface IDataElement
    {
        string DataItemID { get; }
        string Value { get; }
    }

    public class DataStream
    {
        public List<DeviceStream> DeviceStreams { get; } = new List<DeviceStream>();
    }

    public class DeviceStream
    {
        public string UUID { get; set; }
        public List<IDataElement> AllDataItems { get; } = new List<IDataElement>();
        public List<ComponentStream> ComponentStreams { get; } = new List<ComponentStream>();
    }

    public class ComponentStream
    {
        public List<IDataElement> AllDataItems { get; } = new List<IDataElement>();
        public List<IDataElement> Samples { get; } = new List<IDataElement>();
    }
}
