using System;
using System.Collections.Generic;
using System.Linq;
using OpenNETCF.MTConnect;
using IronPython.Runtime;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Script command that reads an MTConnect agent. Set the address, deviceuuid and dataitemid (a
    /// single id or a list) before calling current or sample.
    /// </summary>
    public class MTConnect : CommandBase
    {
        protected EntityClient mtClient = null;
        private string dataitemidstr;
        private List dataitemprivlist;

        public MTConnect(DEState state) : base(state) 
        {
            deviceuuid = "";
            dataitemidstr = "";
            dataitemprivlist = new List();
        }

        public void setaddress(string address, int port=80)
        {
            if (!address.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
            {
                address = "http://" + address;
            }
            mtClient = new EntityClient(address + ":" + port);
        }

        //DEVICE ID
        public string deviceuuid { get; set; }

        //DATA ITEM ID(S)
        public object dataitemid 
        { 
            // A non-empty list takes priority over the single id. The single id is returned even
            // when it is empty.
            get 
            {
                //if they used the add method, return the list
                if (dataitemprivlist.Count > 0)
                {
                    return dataitemprivlist;
                }
                else //use the single value
                {
                    return dataitemidstr;
                }
            }
            // Exactly one of the list or the single id is kept. Setting one always resets the
            // other, and null resets both.
            set 
            {
                //reset the list always, then determine what to set
                if (value == null)
                {
                    dataitemprivlist = new List();
                    dataitemidstr = "";
                }
                else
                {
                    // This is an exact type check, so a subclass of List or any other sequence is
                    // stored through ToString as a single id.
                    if (value.GetType()==typeof(List))
                    {
                        dataitemprivlist =(List) value;
                        dataitemidstr = "";
                    }
                    else
                    {
                        dataitemidstr = value.ToString();
                        dataitemprivlist = new List();
                    }
                }
            } 
        }

        //get the current data item(s) that have been set and add to the specified line according to the match type
        public object current()
        {
            // ValidClient writes its own error, so an invalid setup only returns null here.
            if (ValidClient())
            {
                //if we need a list
                if (dataitemprivlist.Count > 0)
                {
                    try
                    { 
                        DataStream ds;
                        try
                        {
                            // A failed Current call is reported as an unknown device, although any
                            // exception from the agent ends up here too.
                            ds = mtClient.Current(deviceuuid);
                        }
                        catch (System.Exception ex)
                        {
                            WriteError("The deviceuuid was not found.");
                            log.Warn(ex);
                            return null;
                        }

                        // The result holds one entry per requested id in list order, with null for
                        // ids not found. It is only empty when the device stream is missing.
                        List values = GetDataListFromDataStream(ds);

                        if (values.Count > 0)
                        {
                            return values.ToList();
                        }
                        else
                        {
                            WriteError("No data was found for the desired DataItemID list.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        log.Warn(ex);
                        throw;
                    }
                }
                else //we are getting just one
                {
                    try
                    {
                        // In single-id mode deviceuuid is checked but not passed to this lookup.
                        IDataElement de = mtClient.GetDataItemById(dataitemidstr);

                        if (de != null)
                        {
                            return de.Value;
                        }
                        else
                        {
                            WriteError("No data was found for the desired DataItemID.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        log.Warn(ex);
                        throw;
                    }
                }
            }
            return null;
        }

        //gets samples, returns a list of lists
        public List sample(int maxitems)
        {
            // Zero or negative counts are rejected before any agent call.
            if (maxitems < 1)
            {
                WriteError("The maximum sample must be greater than 0.");
                return null;
            }

            if (ValidClient())
            {
                //if we need a list
                if (dataitemprivlist.Count > 0)
                {
                    // In list mode each row holds one value per requested id, and exactly maxitems
                    // rows are returned.
                    try{
                        //start at the beginning
                        mtClient.ResetSequence();
                        // One agent Sample call is made per row, starting from the sequence reset
                        // just above.
                        List values = new List();
                        for (int x = 0; x < maxitems; x++)
                        {
                            //get a data stream
                            DataStream ds = mtClient.Sample();

                            //convert it to a list
                            List dataline = GetDataListFromDataStream(ds);
                            
                            //add to the list of lists
                            values.Add(dataline);
                        }
                        return values;
                    }
                    catch (System.Exception ex)
                    {
                        log.Warn(ex);
                        throw;
                    }
                }
                else //we are getting just one
                {
                    try
                    {
                        //start at the beginning
                        mtClient.ResetSequence();
                        // In single-id mode the result is a flat list capped at maxitems values.
                        // One Sample call can supply several values, so it may take fewer calls
                        // than maxitems.
                        List values = new List();
                        for (int x = 0; x < maxitems; x++)
                        {
                            //get a data stream
                            List<IDataElement> delist = new List<IDataElement>();
                            delist = GetDataFromDataStream(mtClient.Sample());

                            foreach (IDataElement de in delist)
                            {
                                if (de == null)
                                {
                                    values.Add(null);
                                }
                                else
                                {
                                    values.Add(de.Value);
                                }

                                // The cap is checked after every value so that a large sample
                                // batch cannot overshoot maxitems.
                                if (values.Count >= maxitems)
                                {
                                    return values;
                                }
                            }
                        }
                        return values;
                    }
                    catch (System.Exception ex)
                    {
                        log.Warn(ex);
                        throw;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks that we have a valid connection and the settings we need on this mtconnect entity
        /// </summary>
        /// <returns>returns true if the entity has an mtclient and deviceuuid and dataitemid(s) set</returns>
        private bool ValidClient()
        {
            // The checks run in order and stop at the first failure, so only one error is written
            // per call.
            if(mtClient == null)
            {
                WriteError("No connection to an MTConnect agent has been created. Use SetAddress.");
                return false;
            }

            if (string.IsNullOrEmpty(deviceuuid))
            {
                WriteError("No device UUID has been specified.");
                return false;
            }

            // An empty single id counts as unset only when the list is empty too.
            if (dataitemprivlist.Count == 0 && string.IsNullOrEmpty(dataitemidstr))
            {
                WriteError("No DataItem ID or list of IDs have been specified.");
                return false;
            }

            return true; //if nothing else returned false
        }

        /// <summary>
        /// Collects every match for the single id: top-level items first, then component samples.
        /// Duplicates are kept. Only the first stream whose UUID matches is searched.
        /// </summary>
        private List<IDataElement> GetDataFromDataStream(DataStream ds)
        {
            List<IDataElement> values = new List<IDataElement>();
            if (ds != null)
            {
                //loop all device streams in the data - supposedly there is only 1
                foreach (var dstream in ds.DeviceStreams)
                {
                    //find the device with the desired uuid
                    if (dstream.UUID == deviceuuid)
                    {
                        //find the item with the desired dataitemid
                        foreach (var diselement in dstream.AllDataItems)
                        {
                            // Top-level items and component samples can both match, so the same id
                            // may add more than one element.
                            if (diselement.DataItemID == dataitemidstr)
                            {
                                //add the data to the list
                                values.Add(diselement);
                            }
                        }

                        //find within the components
                        foreach (var cmpstream in dstream.ComponentStreams)
                        {
                            foreach (var sample in cmpstream.Samples)
                            {
                                if (sample.DataItemID == dataitemidstr)
                                {
                                    ////add the data to the list
                                    values.Add(sample);
                                }
                            }
                        }
                        //don't keep going with the loop
                        break;
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Returns exactly one value per entry in dataitemprivlist, in list order. Only the first
        /// match is used. The lookup order is top-level items, then component items, then component
        /// samples.
        /// </summary>
        private List GetDataListFromDataStream(DataStream ds)
        {
            List values = new List();
            if (ds != null)
            {
                //loop all device streams in the data - supposedly there is only 1
                foreach (var dstream in ds.DeviceStreams)
                {
                    //find the device with the desired uuid
                    if (dstream.UUID == deviceuuid)
                    {
                        //for each desired dataitem id
                        foreach (string did in dataitemprivlist)
                        {
                            // found carries over across components, so after the first match the
                            // remaining components are skipped.
                            bool found = false;
                            //find the item with the desired dataitemid
                            foreach (var diselement in dstream.AllDataItems)
                            {
                                if (diselement.DataItemID == did)
                                {
                                    //add the data to the list
                                    values.Add(diselement.Value);
                                    found = true;
                                    break;
                                }
                            }

                            //find within the components
                            if(!found){
                                foreach (var cmpstream in dstream.ComponentStreams)
                                {
                                    foreach (var diselement in cmpstream.AllDataItems)
                                    {
                                        if (diselement.DataItemID == did)
                                        {
                                            //add the data to the list
                                            values.Add(diselement.Value);
                                            found = true;
                                            break;
                                        }
                                    }

                                    if (!found)
                                    {
                                        foreach (var sample in cmpstream.Samples)
                                        {
                                            if (sample.DataItemID == did)
                                            {
                                                ////add the data to the list
                                                values.Add(sample.Value);
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            //if not found add None
                            if (!found)
                            {
                                // A null placeholder keeps positions aligned with the requested
                                // list.
                                values.Add(null);
                            }
                        }
                        
                        //don't keep going with the loop
                        break;
                    }
                }
            }
            return values;
        }

    }

    /// <summary>
    /// Browsing helper. It passes a null state and exposes no setaddress override, so mtClient has
    /// to be set through the inherited setaddress before any call.
    /// </summary>
    public class MTConnectExtended : MTConnect
    {
        public MTConnectExtended() : base(null) { }

        public IEnumerable<string> GetAllDeviceUUIDs()
        {
            return mtClient.Probe().Select(x => (string)x.UUID);
        }

        public IEnumerable<string> GetAllDataItems(string deviceuuid)
        {
            // An unknown uuid gives null here, and then no items are returned.
            var myDevice = mtClient.Probe().Where(x => x.UUID == deviceuuid).FirstOrDefault();
            if (myDevice == null)
            {
                return Enumerable.Empty<string>();
            }
            List<DataItem> allItems = new List<DataItem>();
            allItems.AddRange(myDevice.DataItems);
            allItems.AddRange(SearchAllComponents(myDevice.Components));
            // Each entry is "ID (Name)", or just the ID when there is no name. Sorting before
            // Distinct keeps the output sorted and unique.
            return allItems.Select(x => x.Name==null?x.ID:x.ID+" ("+x.Name+")").OrderBy(x => x).Distinct();
        }

        /// <summary>
        /// Recursive walk that gathers the data items of every nested component level.
        /// </summary>
        public List<DataItem> SearchAllComponents(ComponentCollection components)
        {
            List<DataItem> allItems = new List<DataItem>();
            allItems.AddRange(components.SelectMany(x => x.DataItems));
            allItems.AddRange(components.SelectMany(x => SearchAllComponents(x.Components)));
            return allItems;
        }
    }
}
