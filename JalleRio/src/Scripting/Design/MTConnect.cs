/*
 * Holds the settings for a script action that reads data items from an MTConnect agent: the
 * address parts and the device and data item pairs to request. The user-facing descriptions come
 * from resource strings and are left out of JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Describes an MTConnect action.  Retrieval Scripting feature.
    /// </summary>
    public class MTConnect : ScriptAction
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MTConnect()
            : base(ActionTypes.MTConnect)
        {
        }

        /// <summary>
        /// Each address part is a public field with a default, so a new action already has a full
        /// address that the user can change.
        /// </summary>
        public string Host = "mtconnect.mazakcorp.com";
        public int Port = 5609;
        public string Scheme = "http";
        public string Path = "";
        public string Query = "";

        /// <summary>
        /// The field is readonly, so the list object can't be replaced, but entries are added to
        /// and removed from it in place.
        /// </summary>
        public readonly List<MTItems> Items = new List<MTItems>();

             
        /// <summary>
        /// Pairs a device UUID with a data item ID. The constructor stores both values as given.
        /// </summary>
        public class MTItems
        {
            public string DeviceUUID;
            public string DataItemID;
            public MTItems(string deviceuuid, string dataitem)
            {
                DeviceUUID = deviceuuid;
                DataItemID = dataitem;
            }
        }

        /// <summary>
        /// The long description
        /// </summary>
        [JsonIgnore]
        public override string LongDescription
        {
            get
            {
                return ScriptStr.MTConnectLongDesc;
            }
        }

        /// <summary>
        /// The short description
        /// </summary>
        [JsonIgnore]
        public override string ShortDescription
        {
            get
            {
                return ScriptStr.MTConnectShortDesc;
            }
        }
    }
}
