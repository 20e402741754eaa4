using IronPython.Runtime;
using IronPython.Runtime.Binding;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Operations;
using Microsoft.Scripting.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.Data;
using OpcLabs.EasyOpc;
using OpcLabs.EasyOpc.DataAccess;
using OpcLabs.EasyOpc.DataAccess.OperationModel;
using OpcLabs.EasyOpc.UA;
using OpcLabs.EasyOpc.UA.OperationModel;
using SX = System;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Dynamic;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Contains methods for the DRANEREL_PE.OPC class.
    /// </summary>
    public class OPCClient : CommandBase
    {
        //OPC easy clients
        private EasyUAClient clientUA;
        /// <summary>
        /// Both client fields stay null until tryLoadOPCClients first creates them.
        /// </summary>
        private EasyDAClient clientDA;

        #region begin methods, subclasses, nested classes

        /// <summary>
        /// Contains methods for the DRANEREL_PE.OPC class.
        /// </summary>
        public OPCClient(DEState state) : base(state)
        {
            // Zero means no namespace index, because GetUANodeDescriptor applies the index only
            // when it is above zero.
            namespaceindex = 0;
        }


        /// <summary>
        /// Loads the OPC easy clients with some proper timeout settings for use in Python methods.
        /// </summary>
        private void tryLoadOPCClients()
        {
            // Each field is created only while null, so repeated calls reuse the same clients. The
            // DA browse, property, read and write timeouts are set to 5000 ms. A construction
            // failure is logged and rethrown with setup guidance, so it stops the script instead
            // of going to WriteError.
            try {
                if (clientDA == null) {
                    clientDA = new EasyDAClient();

                    //Set some default timeout values - Useful because some opc clients are not responding(Throttled Down?)
                    clientDA.InstanceParameters.Timeouts.BrowseAccessPaths = 5000;
                    clientDA.InstanceParameters.Timeouts.BrowseNodes = 5000;
                    clientDA.InstanceParameters.Timeouts.BrowseProperties = 5000;
                    clientDA.InstanceParameters.Timeouts.BrowseServers = 5000;
                    clientDA.InstanceParameters.Timeouts.GetProperty = 5000;
                    clientDA.InstanceParameters.Timeouts.ReadItem = 5000;
                    clientDA.InstanceParameters.Timeouts.WriteItem = 5000;
                }
                if (clientUA == null) {
                    clientUA = new EasyUAClient();
                }
            } catch (SX.Exception ex) {
                log.Warn(ex);
                throw new SX.Exception("Failed to load OPC client. Please see the readme in the \"OPCSetup\" folder in your GainSeeker programs folder for more information on setting up OPC. Error: " + ex.Message);
            }
        }

        #endregion

        #region begin properties

        private string _host;
        /// <summary>
        /// The Host(s) of the OPC Server(s) on teh same as EasyOPC.The host must start with \\ and if the opc server has multiple sections, then each hose name should be seperated with a comma.IpAddress, \\Ip1,\\Ip2...
        /// </summary>
        public string host
        {
            get
            {
                return _host;
            }
            set
            {
                _host = value;
                isunifiedarchitecture = false;
                if (!string.IsNullOrEmpty(_host)) {
                    if (_host.Contains("http://") || _host.Contains("opc.tcp://")) {
                        isunifiedarchitecture = true;
                    }
                }
            }
        }

        /// <summary>
        /// This flag can also be set directly, but any later host assignment recomputes it.
        /// </summary>
        public bool isunifiedarchitecture { get; set; }


        /// <summary>
        /// The ProgID of the OPC server.
        /// </summary>
        public string progid { get; set; }
        /// <summary>
        /// namespaceindex and namespaceuri identify the UA namespace of a tag. Either one, or both,
        /// can be set.
        /// </summary>
        public int namespaceindex { get; set; }
        public string namespaceuri { get; set; }

        #endregion

        #region begin methods

        /// <summary>
        /// The clients are loaded before the null check, so a client load failure throws even when
        /// taglist is None.
        /// </summary>
        public List readvalueandqualitylist(List taglist)
        {

            tryLoadOPCClients();
            if (taglist == null) {
                WriteError("The argument taglist cannot be None");
                return null;
            }

            // Entries that are not strings are dropped silently, so positions in the result follow
            // the filtered list. For example, ["a", 5, "b"] gives two entries.
            var items = taglist.Select(x => x as string).Where(x => x != null); ;

            // A null result here means the whole batch call failed. That error was already
            // reported, and the method returns None.
            if (isunifiedarchitecture) {
                var results = ReadMultipleUA(items.ToList());
                if (results == null)
                {
                    return null;
                }

                var output = new List();
                foreach (var item in results)
                {
                    //An exception happened, continue outputting but store the error.
                    if (item.Exception != null)
                    {
                        log.Warn(item.Exception);
                        // The serializer's error handler marks each failure as handled, so members
                        // that cannot be serialized are skipped instead of aborting the dump.
                        WriteError("OPC result exception dump: " + DRANERELStrings.SerializeObject(new {
                            Exception = item.Exception,
                            ErrorCode = item.ErrorCode,
                            ErrorMsg = item.ErrorMessage,
                            AttrData = item.AttributeData,
                            Diags = item.Diagnostics,
                            DiagSum = item.DiagnosticsSummary,
                            state = item.State,
                            statusInfo = item.StatusInfo
                        }, new JsonSerializerSettings() { Error = (s,e) => e.ErrorContext.Handled = true }));
                        // A None placeholder keeps the later results aligned with their tags.
                        output.Add(null);
                    }
                    else
                    {
                        var itemFromList = new List();

                        //If it is array convert to python list
                        if (item.AttributeData.Value is Array)
                        {
                            var output2 = new List();
                            foreach (var obj in (Array)item.AttributeData.Value)
                            {
                                output2.Add(obj);
                            }
                            itemFromList.Add(output2);
                        }
                        else
                        {
                            itemFromList.Add(item.AttributeData.Value);
                        }

                        // The UA quality is the raw status code value, stored as the second
                        // element of the pair.
                        itemFromList.Add(item.AttributeData.StatusCode.InternalValue);
                        output.Add(itemFromList);
                    }
                }
                return output;

            } else {
                // The DA path builds the same [value, quality] layout from each result's
                // value-timestamp-quality record.
                var results = ReadMultipleDA(items.ToList());
                if (results == null)
                {
                    return null;
                }

                var output = new List();
                foreach (var item in results)
                {
                    //An exception happened, continue outputting but store the error.
                    if (item.Exception != null)
                    {
                        log.Warn(item.Exception);
                        
                        WriteError("OPC result exception dump: " + DRANERELStrings.SerializeObject(new {
                            Vtq = item.Vtq,
                            Exception = item.Exception,
                            ErrorCode = item.ErrorCode,
                            ErrorMsg = item.ErrorMessage,
                            Diags = item.Diagnostics,
                            DiagSum = item.DiagnosticsSummary,
                            state = item.State,
                            statusInfo = item.StatusInfo
                        }, new JsonSerializerSettings() { Error = (s, e) => e.ErrorContext.Handled = true }));
                        output.Add(null);
                    }
                    else
                    {
                        var itemFromList = new List();

                        //If it is array convert to python list
                        if (item.Vtq.Value is Array)
                        {
                            var output2 = new List();
                            foreach (var obj in (Array)item.Vtq.Value)
                            {
                                output2.Add(obj);
                            }
                            itemFromList.Add(output2);
                        }
                        else
                        {
                            itemFromList.Add(item.Vtq.Value);
                        }

                        // The DA quality is cast to int before it is stored as the second element.
                        itemFromList.Add((int)item.Vtq.Quality.InternalValue);
                        output.Add(itemFromList);
                    }
                }
                return output;

            }
        }

        /// <summary>
        /// Takes the first element of each pair and passes None entries through unchanged, so
        /// positions stay aligned with readvalueandqualitylist.
        /// </summary>
        public List readvaluelist(List taglist)
        {
            List valueAndQualityList = readvalueandqualitylist(taglist);

            if (valueAndQualityList == null) {
                return null;
            }

            List valueList = new List();
            foreach (object valueAndQuality in valueAndQualityList) {
                if (valueAndQuality == null) {
                    valueList.Add(null);
                } else {
                    valueList.Add(((List) valueAndQuality)[0]);
                }
            }
            return valueList;
        }

        /// <summary>
        /// Wraps one tag in a list and returns its [value, quality] pair, or None when the read or
        /// that tag failed.
        /// </summary>
        public List readvalueandquality(string tag)
        {
            List tags = new List();
            tags.Add(tag);
            var result = readvalueandqualitylist(tags);
            if (result == null || result[0] == null)
            {
                return null;
            }

            return (List)result[0];
        }

        /// <summary>
        /// Returns just the value part of readvalueandquality, or None.
        /// </summary>
        public object readvalue(string tag)
        {
            List valueAndQuality = readvalueandquality(tag);
            if (valueAndQuality == null) {
                return null;
            } else {
                return valueAndQuality[0];
            }
        }

        /// <summary>
        /// UA writes use a node descriptor built from the tag and namespace settings. DA writes use
        /// host, progid and the tag. Any exception is logged and reported with its inner
        /// exception's message appended, and nothing is thrown to the script.
        /// </summary>
        public void writevalue(string tag, object value)
        {
            tryLoadOPCClients();

            if (isunifiedarchitecture) {
                try {
                    UANodeDescriptor description = GetUANodeDescriptor(tag);
                    IEasyUAClientExtension.WriteValue(clientUA, host, description, value);
                } catch ( SX.Exception err ) {
                    log.Warn(err);
                    string errMsg = "Failed to write value. \r\nError: " + err.Message;
                    if (err.InnerException != null) errMsg += "\r\n" + err.InnerException.Message;
                    WriteError(errMsg);
                }
            } else {
                try {
                    IEasyDAClientExtension.WriteItemValue(clientDA, host, progid, tag, value);
                } catch ( SX.Exception err ) {
                    log.Warn(err);
                    string errMsg = "Failed to write value. \r\nError: " + err.Message;
                    if (err.InnerException != null) errMsg += "\r\n" + err.InnerException.Message;
                    WriteError(errMsg);
                }
            }
        }

        /// <summary>
        /// Both checks only report an error and then carry on, so a descriptor is still built and
        /// returned.
        /// </summary>
        private UANodeDescriptor GetUANodeDescriptor(string tag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                WriteError("OPC: tag value cannot be None or empty");
            }
            if (string.IsNullOrEmpty(namespaceuri) && namespaceindex <= 0)
                WriteError("OPC: The namespaceindex or namespaceuri property must be set in order to take a reading");
            var description = new UANodeDescriptor();
            description.NodeId.Identifier = tag;

            // The index is applied only when above zero, and the URI only when it is non-empty.
            // When both are set, both are written to the node id.
            if (namespaceindex > 0)
            {
                description.NodeId.NamespaceIndex = namespaceindex;
            }
            if (!string.IsNullOrEmpty(namespaceuri))
            {
                description.NodeId.NamespaceUriString = namespaceuri;
            }
            return description;
        }

        /// <summary>
        /// All tags are read in one ReadMultiple call. Results with a bad status are reported but
        /// left in the list, and the caller decides what to return for them. An exception from the
        /// call itself is reported and turned into null.
        /// </summary>
        private List<UAAttributeDataResult> ReadMultipleUA(List<string> tagList)
        {
            try
            {
                var output = clientUA.ReadMultiple(tagList.Select(tag => new UAReadArguments(host, GetUANodeDescriptor(tag))).ToArray())
                    .ToList();
                foreach (var value in output)
                {
                    if (value.StatusInfo == StatusInfo.Bad)
                        WriteError("Error reading tag: " + (value.AttributeData != null ? value.AttributeData.StatusCode.ToString() : value.ErrorMessage) );
                }
                return output;
            }
            catch ( SX.Exception err )
            {
                log.Warn(err);
                string errMsg = "Failed to read value. \r\nError: " + err.Message;
                if (err.InnerException != null) errMsg += "\r\n" + err.InnerException.Message;
                WriteError(errMsg);
                return null;
            }
            
        }
        /// <summary>
        /// Reads all tags in one ReadMultipleItems call with host and progid. Failures of single
        /// items stay in the results for the caller to check through Exception, while a failure of
        /// the whole call returns null after reporting.
        /// </summary>
        private List<DAVtqResult> ReadMultipleDA(List<string> tagList)
        {
            try
            {
                List<DAVtqResult> output = clientDA.ReadMultipleItems(tagList.Select(tag => new DAReadItemArguments(host, progid, tag, 0)).ToArray())
                    .ToList();
                return output;
            }
            catch ( SX.Exception err )
            {
                log.Warn(err);
                string errMsg = "Failed to read value. \r\nError: " + err.Message;
                if (err.InnerException != null) errMsg += "\r\n" + err.InnerException.Message;
                WriteError(errMsg);
                return null;
            }
            
        }

        #endregion

    }

}
