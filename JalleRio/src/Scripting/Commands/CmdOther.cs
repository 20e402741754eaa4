/*
 * Exposes command objects to Python scripts, built over a shared DEState: shells that hand out
 * serial, TCP and SQL connection instances, an editor for one SPC standard, configured table
 * names, trace-list operations and statistics access. Several classes derive from CommandBase and
 * report problems through WriteConsole or WriteError. Script values arrive as plain objects and
 * are converted by helpers such as intFromObject and doubleFromObject before they reach
 * SPCStandard. TCP traffic goes from TempTCP through the internal TCPConnection, which turns
 * socket failures into false, null or a timeout sentinel string. Statistics are read from a VStats
 * snapshot, and the dynamic variant fetches that snapshot again from a retrieval on each access.
 */
using JalleRio.Retrieval;
using JalleRio.Scripting.Display;
using JalleRio.Scripting.Commands.Inspection;
using IronPython.Runtime;
using IronPython.Runtime.Operations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Shell that creates TempSerial instances on request. It gives every instance the same
    /// DisplayCmd that its own dispmessage uses, and it holds a Persistence object built over a
    /// caller-supplied dictionary.
    /// </summary>
    public class SerialShell : ListShell<TempSerial>
    {
        /// <summary>
        /// Display channel passed to each TempSerial this shell creates and used directly by
        /// dispmessage.
        /// </summary>
        private DisplayCmd disp;

        public SerialShell(DEState state, DisplayCmd disp, Dictionary<string, object> persistDict)
            : base(state)
        {
            this.disp = disp;
            // Persistence wraps the caller's dictionary and reports its problems through this
            // shell's WriteError.
            persist = new InspectionRepresentation.Persistence(persistDict, WriteError);
        }
        protected override string NewInstanceMsg
        {
            get { return "New Serial Connection Created"; }
        }
        protected override TempSerial NewInstance()
        {
            return new TempSerial(State, disp);
        }
        internal override void Cleanup()
        {
            // Forwards Cleanup to every TempSerial held in instanceDict, so each created instance
            // runs its own cleanup when the shell does.
            foreach (KeyValuePair<object, TempSerial> key in instanceDict)
            {
                key.Value.Cleanup();
            }
        }
        public void dispmessage(string message)
        {
            // Null or empty text gets a console note and never reaches the display.
            if (string.IsNullOrEmpty(message))
            {
                WriteConsole("Message cannot be null or empty");
            }
            else
            {
                // Only the message text is filled in, and the other four request arguments are
                // left null.
                MessageRequest req = new MessageRequest(message, null, null, null, null);
                disp.SendRequest(req);
            }
        }

        /// <summary>
        /// Replaced as a whole by UpdatePersist. The private setter means scripts can read it but
        /// not assign it.
        /// </summary>
        public InspectionRepresentation.Persistence persist
        {
            get;
            private set;
        }
        /// <summary>
        /// Swaps in a new Persistence over a different dictionary and discards the previous
        /// wrapper.
        /// </summary>
        [MethodHidden]
        public void UpdatePersist(Dictionary<string, object> dict)
        {
            persist = new InspectionRepresentation.Persistence(dict, WriteError);
        }
    }

    /// <summary>
    /// Script wrapper around one SPCStandard record. Its properties read and write fields of the
    /// loaded standard, checking ranges and passing text through fixandCheckLength on the way in,
    /// and storestd writes the record back.
    /// </summary>
    public class SPCStd : CommandBase
    {
        /// <summary>
        /// The single standard object behind every property. loadstd and reset change its contents
        /// in place instead of replacing it.
        /// </summary>
        private SPCStandard std;
        private HSIADO ado;
        private DRANERELCfg cfg;
        private string username;
        /// <summary>
        /// Template text for each real-time check flag, keyed by the flag's bit value. rtchecklist
        /// builds it lazily from configuration.
        /// </summary>
        Dictionary<RTFCheckEnum, string> stringDictionary;
        /// <summary>
        /// Placeholder replacements used by rtchecklist. loadstd sets this to null so that the next
        /// list rebuilds both tables.
        /// </summary>
        Dictionary<ReplaceValues, string> replaceDictionary;

        public SPCStd(DEState state)
            : base(state)
        {
            std = new SPCStandard(state.Ado, state.Cfg, false);
            this.ado = state.Ado;
            this.cfg = state.Cfg;
            // Must come after the cfg assignment. Assigning stdname runs its setter, which reads
            // the name length limit from cfg.
            setDefaultValues();
            username = state.User.Name;
        }
        private void setDefaultValues()
        {
            stdname = String.Empty;
        }
        /// <summary>
        /// Called by every getter except stdname. It only writes a console notice when no standard
        /// name is set; the getter then returns whatever the standard currently holds.
        /// </summary>
        private void gettingAProperty()
        {
            if (stdname == null || stdname.Length < 1)
            {
                WriteConsole(ScriptStr.SPCNoStd);
            }
        }
        /// <summary>
        /// Pre-store checks run by storestd: it complains when no name is set and adjusts the chart
        /// method for single-value subgroups.
        /// </summary>
        private void tryToStore()
        {
            if (stdname == null || stdname.Length < 1)
            {
                WriteError(ScriptStr.SPCSubmitNoStd);
            }
            // A subgroup of one reading has no within-subgroup range, so chart method 0 (range)
            // becomes 1 (moving range). For example, subgroupsize 1 with rangechart 0 becomes
            // rangechart 1, while rangechart 2 with subgroupsize 1 is left alone.
            if ((int)subgroupsize == 1 && rangechart == 0)
            {
                rangechart = 1;
                WriteConsole("Because your subgroup size is 1, the Range chart method has been changed to moving range (1).");
            }
        }

        /// <summary>
        /// Looks up a standard by name in the database without touching the loaded one.
        /// </summary>
        public bool exists(string stdname)
        {
            return SPCStandard.Exists(ado, cfg, stdname, 0);
        }

        public void loadstd(string stdname)
        {
            // Loading a new standard clears replaceDictionary, so the next rtchecklist call
            // rebuilds both lookup tables from configuration.
            std.Load(stdname, "0");
            this.replaceDictionary = null;
        }

        public void reset()
        {
            std.Reset();
        }

        /// <summary>
        /// The standard's name is stored as its PartNo. The setter passes it through
        /// fixandCheckLength with the configured expanded_db_psd length.
        /// </summary>
        public string stdname
        {
            get
            {
                return std.PartNo;
            }
            set
            {
                std.PartNo = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_psd));
            }
        }
        /// <summary>
        /// Length limit comes from the configured expanded_db_pd value, the same limit dmsprocess
        /// uses.
        /// </summary>
        public string description
        {
            get
            {
                gettingAProperty();
                return std.Description;
            }
            set
            {
                std.Description = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_pd));
            }
        }
        /// <summary>
        /// Accepts any script value. intFromObject yields Int32.MinValue when it cannot convert,
        /// and in that case the stored count is left untouched. The expected range is 0 to 10.
        /// </summary>
        public object numdecimals
        {
            get
            {
                gettingAProperty();
                return std.NumDecimals;
            }
            set
            {
                int intValue = intFromObject(value);
                if (intValue != Int32.MinValue)
                {
                    if (intValue < 0 || intValue > 10)
                    {
                        WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, intValue.ToString(), "0", "10"));
                    }
                    std.NumDecimals = intValue;
                }
            }
        }
        /// <summary>
        /// Chart method code from 0 to 2. rtchecklist maps 0 to range text, 1 to moving range text
        /// and 2 to sigma text, and tryToStore may change 0 to 1.
        /// </summary>
        public int rangechart
        {
            get
            {
                gettingAProperty();
                return std.RangeChart;
            }
            set
            {
                if (value < 0 || value > 2)
                {
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, value.ToString(), "0", "2"));
                }
                std.RangeChart = value;
            }
        }
        /// <summary>
        /// Uses the same MinValue sentinel as numdecimals. Here only sizes from 1 to 72 are
        /// assigned, and any other size reaches the standard only as an error message.
        /// </summary>
        public object subgroupsize
        {
            get
            {
                gettingAProperty();
                return std.SubGroupSize;
            }
            set
            {
                int intValue = intFromObject(value);
                if (intValue != Int32.MinValue)
                {
                    if (intValue < 1 || intValue > 72)
                    {
                        WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, intValue.ToString(), "1", "72"));
                    }
                    else std.SubGroupSize = intValue;
                }
            }
        }
        /// <summary>
        /// Fixed limit of 10 characters, unlike the name fields, whose limits come from
        /// configuration.
        /// </summary>
        public string measureunit
        {
            get
            {
                gettingAProperty();
                return std.MeasUnit;
            }
            set
            {
                std.MeasUnit = fixandCheckLength(value, 10);
            }
        }
        public string deconstant
        {
            get
            {
                gettingAProperty();
                return std.DEConstant;
            }
            set
            {
                std.DEConstant = fixandCheckLength(value, 10);
            }
        }
        /// <summary>
        /// Bit mask of real-time checks. The accepted maximum 67108863 equals 2^26 - 1, so the
        /// check allows bits 0 through 25.
        /// </summary>
        public int rtcheck
        {
            get
            {
                gettingAProperty();
                return std.RTChk;
            }
            set
            {
                if (value < 0 || value > 67108863)
                {
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, value.ToString(), "0", "67108863"));
                }
                std.RTChk = value;
            }
        }
        /// <summary>
        /// Builds a Python list of readable descriptions, one for each set bit of rtcheck, after
        /// filling the placeholders in each template.
        /// </summary>
        public List rtchecklist
        {
            get {
                gettingAProperty();
                List list;

                // Both tables come from one call, so they are rebuilt together if either is
                // missing. This is how the reset done by loadstd takes effect.
                if (stringDictionary == null || replaceDictionary == null)
                {
                    var tuple = RTFStrings.CreateRTFStringDictionary(cfg);
                    stringDictionary = tuple.Item1;
                    replaceDictionary = tuple.Item2;
                }

                list = new List(); 
                // Walks bits 0 to 23 in ascending order. The bit value itself is the RTFCheckEnum
                // key, so stringDictionary needs an entry for each set bit in that range.
                for(int i = 0; i < 24; i++)
                {
                    // For example, i = 3 gives pow 8. With rtcheck 10 (binary 1010), the bits with
                    // values 2 and 8 match, and two strings are added in that order.
                    Int32 pow = (Int32)Math.Pow(2, i);//Bitwise representation for the RT check item
                    if ((rtcheck & pow) == pow)
                    {
                        //Bitwise for value not zero, value exists
                        string retString = RTFStrings.replaceStrings(stringDictionary[(RTFCheckEnum)pow], replaceDictionary, cfg);
                        // [R] stands for the chart kind chosen by rangechart, filled with the
                        // range, moving range or sigma text from replaceDictionary.
                        if (retString.Contains(@"[R]"))
                        {
                            int chart;
                            // rangechart is already an int, so its decimal text parses back. Any
                            // value outside 0 to 2 takes the default branch and gets range text.
                            if (!Int32.TryParse(rangechart.ToString(), out chart))
                            {
                                chart = 0;//Force default
                            }
                            switch (chart)
                            {
                                case 0:
                                    retString = retString.Replace(@"[R]", replaceDictionary[ReplaceValues.Range]);
                                    break;
                                case 1:
                                    retString = retString.Replace(@"[R]", replaceDictionary[ReplaceValues.MovingRange]);
                                    break;
                                case 2:
                                    retString = retString.Replace(@"[R]", replaceDictionary[ReplaceValues.Sigma]);
                                    break;
                                default:
                                    retString = retString.Replace(@"[R]", replaceDictionary[ReplaceValues.Range]);
                                    break;
                            }
                        }
                        // [&] becomes the configured run-sum length and [#] is removed. The final
                        // Trim keeps a removed marker at either end from leaving a stray space.
                        retString = retString.Replace("[&]", cfg.GetInt(CfgItem.runsumlen).ToString());
                        retString = retString.Replace("[#]", "").Trim();
                        list.append(retString);
                    }
                }

                return list;
            }
        }
        /// <summary>
        /// The spec, gate, limit, scale and target properties that follow share one pattern.
        /// Getters format the stored double with formatReturnDouble, and setters convert any script
        /// value with doubleFromObject, with no range check.
        /// </summary>
        public object lowerspec
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.LowerSpec);
            }
            set {
                std.LowerSpec = doubleFromObject(value);
            }
        }
        public object upperspec
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.UpperSpec);
            }
            set {
                std.UpperSpec = doubleFromObject(value);
            }
        }
        public object lowergate
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.LowerGate);
            }
            set {
                std.LowerGate = doubleFromObject(value);
            }
        }
        public object uppergate
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.UpperGate);
            }
            set {
                std.UpperGate = doubleFromObject(value);
            }
        }
        public object lowerrangegate
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.LowerRangeGate);
            }
            set
            {
                std.LowerRangeGate = doubleFromObject(value);
            }
        }
        public object upperrangegate
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.UpperRangeGate);
            }
            set
            {
                std.UpperRangeGate = doubleFromObject(value);
            }
        }
        public object lowerindlimit
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.LowerIndLim);
            }
            set
            {
                std.LowerIndLim = doubleFromObject(value);
            }
        }
        public object upperindlimit
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.UpperIndLim);
            }
            set
            {
                std.UpperIndLim = doubleFromObject(value);
            }
        }
        public object lowerreaslimit
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.LowerReasLim);
            }
            set
            {
                std.LowerReasLim = doubleFromObject(value);
            }
        }
        public object upperreaslimit
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.UpperReasLim);
            }
            set
            {
                std.UpperReasLim = doubleFromObject(value);
            }
        }
        public object scalelow
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.ScaleLow);
            }
            set
            {
                std.ScaleLow = doubleFromObject(value);
            }
        }
        public object scalehigh
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.ScaleHigh);
            }
            set
            {
                std.ScaleHigh = doubleFromObject(value);
            }
        }
        public object scalerange
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.ScaleRange);
            }
            set
            {
                std.ScaleRange = doubleFromObject(value);
            }
        }
        public object targetx
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.TargetX);
            }
            set
            {
                std.TargetX = doubleFromObject(value);
            }
        }
        public object targetr
        {
            get {
                gettingAProperty();
                return formatReturnDouble(std.TargetR);
            }
            set
            {
                std.TargetR = doubleFromObject(value);
            }
        }
        public bool cntrllimitcannotbelessthanzero
        {
            get {
                gettingAProperty();
                return std.CntrlLimCnntBLtZero;
            }
            set
            {
                std.CntrlLimCnntBLtZero = value;
            }
        }
        /// <summary>
        /// The int is cast straight to SPCStandard.MonType, so the 0 to 3 range check is the only
        /// guard on which enum values are written.
        /// </summary>
        public int monitorsetting
        {
            get {
                gettingAProperty();
                return (int)std.MonitorSetting;
            }
            set
            {
                if (value < 0 || value > 3)
                {
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, value.ToString(), "0", "3"));
                }
                std.MonitorSetting = (SPCStandard.MonType)value;
            }
        }
        /// <summary>
        /// Passed straight through in both directions with no range check.
        /// </summary>
        public int vflags
        {
            get {
                gettingAProperty();
                return std.VFlags;
            }
            set
            {
                std.VFlags = value;
            }
        }
        /// <summary>
        /// Kept as text in IndexUDL. The getter turns empty or non-numeric text into 0, and the
        /// setter writes the number's decimal string, with 0 to 6 expected.
        /// </summary>
        public int shortrunindex
        {
            get {
                gettingAProperty();
                int val;
                if (int.TryParse(std.IndexUDL, out val))
                {
                    return val;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (value < 0 || value > 6)
                {
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, value.ToString(), "0", "6"));
                }
                std.IndexUDL = value.ToString();
            }
        }
        /// <summary>
        /// Method code with an expected range of 0 to 4.
        /// </summary>
        public int shortrunmethod
        {
            get {
                gettingAProperty();
                return std.SRMethod;
            }
            set
            {
                if (value < 0 || value > 4)
                {
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, value.ToString(), "0", "4"));
                }
                std.SRMethod = value;
            }
        }
        /// <summary>
        /// Stored as 1 or 0. The getter treats any stored value other than 1 as false.
        /// </summary>
        public bool metric
        {
            get {
                gettingAProperty();
                return std.Metric == 1;
            }
            set
            {
                std.Metric = (value ? 1 : 0);
            }
        }
        /// <summary>
        /// Same 1/0 encoding as metric.
        /// </summary>
        public bool useexponent
        {
            get {
                gettingAProperty();
                return std.UseExponent == 1;
            }
            set
            {
                std.UseExponent = (value ? 1 : 0);
            }
        }
        /// <summary>
        /// Same MinValue sentinel handling as numdecimals, with a range of -100 to 100.
        /// </summary>
        public object exponent
        {
            get {
                gettingAProperty();
                return std.Exponent;
            }
            set
            {
                int intValue = intFromObject(value);
                if (intValue != Int32.MinValue)
                {
                    if (intValue < -100 || intValue > 100)
                    {
                        WriteError(DRANERELStrings.GetResourceString(ScriptStr.BadIntOutOfRange, intValue.ToString(), "-100", "100"));
                    }
                    std.Exponent = intValue;
                }
            }
        }
        /// <summary>
        /// Uses the same configured length limit as stdname. dmsprocess below uses the description
        /// limit instead.
        /// </summary>
        public string dmspart
        {
            get {
                gettingAProperty();
                return std.DMSPart;
            }
            set
            {
                std.DMSPart = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_psd));
            }
        }
        public string dmsprocess
        {
            get {
                gettingAProperty();
                return std.DMSProc;
            }
            set
            {
                std.DMSProc = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_pd));
            }
        }
        /// <summary>
        /// The four user variables share the expanded_db_psd length limit from configuration.
        /// </summary>
        public string stdvar1
        {
            get {
                gettingAProperty();
                return std.StdVar1;
            }
            set
            {
                std.StdVar1 = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_psd));
            }
        }
        public string stdvar2
        {
            get {
                gettingAProperty();
                return std.StdVar2;
            }
            set
            {
                std.StdVar2 = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_psd));
            }
        }
        public string stdvar3
        {
            get {
                gettingAProperty();
                return std.StdVar3;
            }
            set
            {
                std.StdVar3 = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_psd));
            }
        }
        public string stdvar4
        {
            get {
                gettingAProperty();
                return std.StdVar4;
            }
            set
            {
                std.StdVar4 = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_psd));
            }
        }

        /// <summary>
        /// Runs tryToStore first so that the chart method adjustment is part of what gets saved. On
        /// failure it returns false and extends the error message with any error text the standard
        /// reports.
        /// </summary>
        public bool storestd()
        {
            tryToStore();

            if (!std.StoreStandard(false, null))
            {
                String msg = ScriptStr.SPCStdFail;
                String err;
                if (std.TryGetError(out err, true))
                {
                    msg = msg + " " + err;
                }
                WriteError(msg);
                return false;
            }
            return true;
        }

    }

    /// <summary>
    /// One script-visible TCP client. Each instance holds at most one TCPConnection, and transmit
    /// and receive check that it exists and is open before using it.
    /// </summary>
    public class TempTCP : CommandBase
    {
        /// <summary>
        /// Null until connect succeeds, and set back to null by disconnect.
        /// </summary>
        private TCPConnection Connection;

        internal TempTCP(DEState state)
            : base(state)
        { }

        public bool connect(string ipaddress, int port)
        {
            // A fresh connection object is built for each attempt and stored only on success, so a
            // failed connect leaves the field as it was.
            TCPConnection conn = new TCPConnection(CommandBase.log);
            string endMessage = "";
            if (conn.OpenConnection(ipaddress, port, out endMessage))
            {
                this.Connection = conn;
                WriteConsole(endMessage);
                return true;
            }
            else
            {
                WriteError(endMessage);
                return false;
            }
        }
        public void disconnect()
        {
            if (Connection != null)
            {
                // CloseConnection returns an empty string on success or the exception text on
                // failure. Either way the reference is dropped, and any error text is shown before
                // the closed notice.
                string error = Connection.CloseConnection();
                Connection = null;
                if (error != "")
                {
                    WriteConsole(error);
                }
                WriteConsole("TCP connection closed.");
            }
            else
            {
                WriteConsole("No TCP connection.");
            }
        }
        public bool transmit(string message)
        {
            // Send returns false when any exception is caught. A null message writes nothing and
            // still returns true.
            if (Connection != null && Connection.ConnectionOpen)
            {
                return Connection.Send(message);
            }
            else
            {
                WriteConsole("No TCP connection");
                return false;
            }
        }
        /// <summary>
        /// The timeout becomes TcpClient.ReceiveTimeout, so it is in milliseconds and 0 waits
        /// without limit. A negative value makes the setter throw, which Receive turns into null,
        /// reported here as a failed receive.
        /// </summary>
        public string receive(int timeout)
        {
            if (Connection != null && Connection.ConnectionOpen)
            {
                String str = Connection.Receive(timeout);
                // Receive reports a timeout through this sentinel string. It is written to the
                // console and turned into an empty result, so callers cannot tell a timeout from
                // an empty read. A failed read (null) is reported as an error.
                if (str == "tcp timeout")
                {
                    WriteConsole(str);
                    str = string.Empty;
                }
                else if (str == null)
                {
                    WriteError("TCP receive failed");
                    str = string.Empty;
                }
                return str;
            }
            else
            {
                WriteConsole("No TCP connection");
                return "";
            }
        }
        /// <summary>
        /// A failed transmit is only noted on the console. The receive still runs, so data already
        /// waiting on the socket can still be returned.
        /// </summary>
        public string transmitreceive(string message, int timeout)
        {
            if (!transmit(message))
            {
                WriteConsole("transmit failed - attempting receive");
            }
            return receive(timeout);
        }
    }//end TempTCP

    /// <summary>
    /// Shell that hands scripts new TempTCP objects built over this shell's state.
    /// </summary>
    public class TCPShell : ListShell<TempTCP>
    {
        public TCPShell(DEState state):base (state)
        { }

        protected override string NewInstanceMsg
        {
            get{return "New TCP Connection Created";}
        }

        protected override TempTCP NewInstance()
        {
            return new TempTCP(State);
        }
    }//end TCPShell
    
    /// <summary>
    /// Wrapper over TcpClient that logs each caught exception to the given NLog logger and returns
    /// booleans, strings or null instead of throwing.
    /// </summary>
    internal class TCPConnection
    {
        private TcpClient client;
        private IPEndPoint remoteEP;
        private readonly NLog.Logger log;

        internal TCPConnection(NLog.Logger log)
        {
            this.log = log;
        }
        internal bool OpenConnection(string hostName, int port, out string message, bool IPvSix = false)
        {
            try
            {
                IPAddress ip = null;//must exist on network
                // Only a literal IPv4 or IPv6 address parses. A host name fails here with "No host
                // found." and no connection is attempted.
                if (!IPAddress.TryParse(hostName,out ip)) //DNS not currently supported
                {
                    message = "No host found.";
                    return false;
                }
                // IPEndPoint throws for a port outside 0 to 65535. The outer catch turns that into
                // a false result carrying the exception text.
                remoteEP = new IPEndPoint(ip, port);
                client = new TcpClient();
                try
                {
                    // Connect blocks until the connection is made or fails. Only success sets
                    // ConnectionOpen.
                    client.Connect(remoteEP);
                    ConnectionOpen = true;
                    message = "Connection established to host: " + hostName;
                    return true;
                }
                catch (ArgumentNullException e)
                {
                    log.Warn(e);
                    message = e.Message.ToString();
                }
                catch (SocketException e)
                {
                    log.Warn(e);
                    message = e.Message.ToString();
                }
                catch(Exception e)
                {
                    log.Warn(e);
                    message = e.Message.ToString();
                }
                
            }
            catch (Exception e)
            {
                log.Warn(e);
                message = e.Message.ToString();
            }
            return false;
        }
        internal bool Send(string message)
        {
            try
            {
                if (message != null)
                {
                    // Text is encoded as ASCII, so characters outside that range go out as '?'
                    // bytes. No terminator or length prefix is added.
                    byte[] msg = System.Text.Encoding.ASCII.GetBytes(message);
                    NetworkStream clientStream = client.GetStream();
                    clientStream.Write(msg, 0, msg.Length);
                }
            }
            catch (ArgumentNullException e)
            {
                log.Warn(e);
                return false;
            }
            catch (SocketException e)
            {
                log.Warn(e);
                return false;
            }
            catch (Exception e)
            {
                log.Warn(e);
                return false;
            }
            return true;
        }
        internal string Receive(int timeout)
        {
            // One read of at most 1024 bytes. A longer reply needs further receive calls, and a
            // message may arrive split across them.
            Byte[] data = new Byte[1024];
            try
            {
                // The timeout is applied to the socket before every read.
                client.ReceiveTimeout = timeout;            
                NetworkStream clientStream = client.GetStream();
                int bytesRead;
                // Returns as soon as any bytes arrive. A bytesRead of 0, which Read returns when
                // the peer has closed, decodes to an empty string.
                bytesRead = clientStream.Read(data, 0, data.Length);//blocking
                if (data.Length > 0)
                {
                    // ASCII decoding turns bytes above 127 into '?'.
                    String responseData = System.Text.Encoding.ASCII.GetString(data, 0, bytesRead);
                    return responseData;
                }
            }
            catch (ArgumentNullException e)
            {
                log.Warn(e);
                return null;
            }
            catch (SocketException e)
            {
                log.Warn(e);
                return null;
            }
            catch (Exception e)
            {
                log.Warn(e);
                // A receive timeout is recognised by the text of the exception message (Windows) or
                // by the would-block error a timed-out receive gives on Unix, and mapped to the
                // "tcp timeout" sentinel. Other errors, such as a reset connection, return null.
                if (e.ToString().Contains("did not properly respond after a period of time") || (e.InnerException as SocketException)?.SocketErrorCode == SocketError.WouldBlock)
                {
                    return "tcp timeout";
                }
                return null;
            }
            return "";
        }
        /// <summary>
        /// ConnectionOpen is cleared even when Close throws, so TempTCP refuses later transmit and
        /// receive calls on this object.
        /// </summary>
        internal string CloseConnection()
        {
            string message = "";
            try
            {
                client.Close();
            }
            catch (Exception e)
            {
                log.Warn(e);
                message = e.Message.ToString();
            }
            ConnectionOpen = false;
            return message;
        }
        /// <summary>
        /// Set only by a successful OpenConnection and cleared only by CloseConnection.
        /// </summary>
        internal bool ConnectionOpen
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Runs SQL through the application's own database connection in State.Ado and also creates
    /// TempSQL objects for other databases. Query results are returned as Python lists.
    /// </summary>
    public class SQLShell : ListShell<TempSQL>
    {
        public SQLShell(DEState state)
            : base(state)
        {
            // Built once per shell. Each of its properties asks the configuration for a table name
            // when read.
            tables = new TableNames(State.Cfg);
        }

        /// <summary>
        /// Counts rows by loading the whole result into a DataTable.
        /// </summary>
        public virtual int rowcnt(string sql)
        {
            DataTable dt;
            dt = GetTable(sql);
            return dt.Rows.Count;
        }
        public virtual List gettable(string sql)
        {
            DataTable dt;
            dt = GetTable(sql);
            return DataTableToList(dt);
        }
        /// <summary>
        /// Returns the affected-row count, or -1 when the database reports an error, which is also
        /// passed to WriteError.
        /// </summary>
        public virtual long execute(string sql)
        {
            long retval;
            retval = State.Ado.ExecuteSQL(sql);
            if (State.Ado.HasError())
            {
                WriteError(State.Ado.ErrorMessage(false));
                return -1;
            }
            else
            {
                WriteConsole("Number of rows affected: " + retval);
                return retval;
            }
        }
        /// <summary>
        /// An empty or unknown column name gives null and an error. DataColumnCollection.Contains
        /// matches names without regard to case, so "PARTNO" finds a column named "PartNo".
        /// </summary>
        public virtual List getcolumn(string sql, string columnname)
        {
            DataTable dt;
            dt = GetTable(sql);
            if (!string.IsNullOrEmpty(columnname) && dt.Columns.Contains(columnname))
            {
                return DataTableToList(dt, dt.Columns.IndexOf(columnname));
            }
            else
            {
                WriteError("The specified column does not exist in the table.");
                return null;
            }
        }
        public TableNames tables
        {
            get;
            private set;
        }

        /// <summary>
        /// Turns each row into an inner list of its cell values in column order, giving a list of
        /// rows. Database nulls stay as DBNull objects.
        /// </summary>
        public static List DataTableToList(DataTable dt)
        {
            List list_list = new List();

            foreach (DataRow row in dt.Rows)
            {
                List row_item = new List();
                foreach (Object val in row.ItemArray)
                {
                    row_item.Add(val);
                }
                list_list.Add(row_item);
            }
            return list_list;
        }
        /// <summary>
        /// Returns null for an index outside the table's columns. For a valid index each row
        /// contributes its one cell, so a 3-row result gives a 3-item list.
        /// </summary>
        public static List DataTableToList(DataTable dt, int columnIndex)
        {
            if (dt.Columns.Count > columnIndex && columnIndex > -1)
            {
                List list_list = new List();

                foreach (DataRow row in dt.Rows)
                {
                    list_list.Add(row[columnIndex]);
                }
                return list_list;
            }
            else
            {
                return null;
            }            
        }
        /// <summary>
        /// Database errors are written out, and the table from GetDataTable is passed on either
        /// way.
        /// </summary>
        private DataTable GetTable(string sql)
        {
            DataTable dt = State.Ado.GetDataTable(sql);
            if (State.Ado.HasError())
            {
                WriteError(State.Ado.ErrorMessage(true));
            }
            return dt;
        }

        protected override string NewInstanceMsg
        {
            get { return "New SQL Connection Created."; }
        }

        protected override TempSQL NewInstance()
        {
            return new TempSQL(State);
        }
    }

    /// <summary>
    /// Script-managed connection to a separate database. A script sets providerstr and connstr, or
    /// calls loadsavedconn, and then calls connect before running queries.
    /// </summary>
    public class TempSQL : CommandBase
    {
        /// <summary>
        /// Null until connect has created it. The query methods run against it.
        /// </summary>
        private HSIADO connection;
        public TempSQL(DEState state)
            : base(state)
        {
            // New instances expect connstr in encrypted form, because this flag starts as true.
            this.encryptconnstr = true;
        }

        public bool connect()
        {
            // Both strings must be non-empty. connstr goes through Decrypt when encryptconnstr is
            // true and is used as given otherwise.
            if (!string.IsNullOrEmpty(connstr) && !string.IsNullOrEmpty(providerstr))
            {
                try
                {
                    string connInit;
                    if (encryptconnstr)
                    {
                        connInit = DRANERELStrings.Decrypt(connstr);
                    }
                    else
                    {
                        connInit = connstr;
                    }
                    connection = new HSIADO(State.DBInfo, connInit, providerstr);
                    if (connection.HasError())
                    {
                        WriteError("An error occurred connecting: " + connection.ErrorMessage(false));
                        return false;
                    }
                    // Configuration is attached only after the connection reports no error.
                    connection.SetCFG(State.Cfg);
                    return true;
                }
                catch (Exception e)
                {
                    WriteError("An error occurred while establishing the connection: " + e.Message);
                }
            }
            else
            {
                WriteError("The provider string and connection string must both have a value.");
            }
            return false;
        }


        public string providerstr
        {
            get;
            set;
        }
        public bool encryptconnstr
        {
            get;
            set;
        }
        public string connstr
        {
            get;
            set;
        }

        /// <summary>
        /// Copies a named saved connection. The connection string is stored encrypted and the flag
        /// is set, so connect decrypts it again.
        /// </summary>
        public void loadsavedconn(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string conn, provider;
                if (State.DBInfo.TryGetConnection(name, out conn, out provider))
                {
                    this.providerstr = provider;
                    this.connstr = DRANERELStrings.Encrypt(conn);
                    encryptconnstr = true;
                    return;
                }
            }
            // Also reached for a null or empty name, which gives the message with an empty name
            // between the quotes.
            WriteError(string.Format("Saved sql connection '{0}' does not exist.", name));
        }

        /// <summary>
        /// Returns null with an error when connect has not yet created a connection.
        /// </summary>
        public List gettable(string sql)
        {
            if (connection == null)
            {
                WriteError("Connection not established.");
                return null;
            }
            DataTable dt = GetTable(sql);
            return SQLShell.DataTableToList(dt);
        }
        /// <summary>
        /// Converts the named column with the column-index overload of SQLShell.DataTableToList.
        /// </summary>
        public List getcolumn(string sql, string columnname)
        {
            DataTable dt;
            dt = GetTable(sql);
            if (dt.Columns.Contains(columnname))
            {
                return SQLShell.DataTableToList(dt, dt.Columns.IndexOf(columnname));
            }
            else
            {
                WriteError("The specified column does not exist in the table.");
                return null;
            }
        }
        public int rowcnt(string sql)
        {
            DataTable dt;
            dt = GetTable(sql);
            return dt.Rows.Count;
        }
        /// <summary>
        /// Returns the count of affected rows as reported by the connection.
        /// </summary>
        public long execute(string sql)
        {
            long retval;
            retval = connection.ExecuteSQL(sql);
            // As in SQLShell, a database error returns -1 instead of a row count.
            if (connection.HasError())
            {
                WriteError(connection.ErrorMessage(false));
                return -1;
            }
            WriteConsole("Number of rows affected: " + retval);
            return retval;
        }

        /// <summary>
        /// Error text is written out, and the returned table is passed on either way.
        /// </summary>
        private DataTable GetTable(string sql)
        {
            DataTable ret;

            ret = connection.GetDataTable(sql);
            if (connection.HasError())
            {
                WriteError(connection.ErrorMessage(true));
            }
            return ret;
        }
    }

    /// <summary>
    /// Read-only script view of configured table names. Each property calls DRANERELCfg.GetTable
    /// for its TableName when read.
    /// </summary>
    public class TableNames
    {
        private DRANERELCfg cfg;

        public TableNames(DRANERELCfg cfg)
        {
            this.cfg = cfg;
        }

        public string eventdms
        {
            get
            {
                return cfg.GetTable(TableName.Event);
            }
        }
        public string eventspc
        {
            get
            {
                return cfg.GetTable(TableName.Eventca);
            }
        }
        public string causespc
        {
            get {
                return cfg.GetTable(TableName.Cause);
            }
        }
        public string actionspc
        {
            get {
                return cfg.GetTable(TableName.Action);
            }
        }
        public string audittrail
        {
            get {
                return cfg.GetTable(TableName.Audittrl);
            }
        }
        public string ddata
        {
            get {
                return cfg.GetTable(TableName.Ddata);
            }
        }
        public string ddataaux
        {
            get {
                return cfg.GetTable(TableName.Ddat_aux);
            }
        }
        public string dnote
        {
            get {
                return cfg.GetTable(TableName.Dnote);
            }
        }
        public string vdata
        {
            get {
                return cfg.GetTable(TableName.Vdata);
            }
        }
        public string vdataaux
        {
            get {
                return cfg.GetTable(TableName.Vdat_aux);
            }
        }
        public string vnote
        {
            get {
                return cfg.GetTable(TableName.Vnote);
            }
        }
        public string dstds
        {
            get {
                return cfg.GetTable(TableName.Dstds);
            }
        }
        public string vstds
        {
            get {
                return cfg.GetTable(TableName.Vstds);
            }
        }
        public string dproc
        {
            get {
                return cfg.GetTable(TableName.Dproc);
            }
        }
        public string hsict
        {
            get { return cfg.GetTable(TableName.Hsict); }
        }
        public string hsirpt
        {
            get
            {
                return cfg.GetTable(TableName.Hsirpt);
            }
        }
        public string filterspc
        {
            get { return cfg.GetTable(TableName.Filter); }
        }
        public string filterdms
        {
            get { return cfg.GetTable(TableName.Dfilter); }
        }
        public string filterstatsspc
        {
            get { return cfg.GetTable(TableName.Sfilter); }
        }
        public string filterstatsdms
        {
            get { return cfg.GetTable(TableName.Dashsw); }
        }
        public string defectlist
        {
            get { return cfg.GetTable(TableName.Dmdl); }
        }
        public string hsiscripts
        {
            get { return cfg.GetTable(TableName.Hsiscripts); }
        }
        public string inspectionuniqueid { get { return cfg.GetTable(TableName.Inspectionuid); } }
        /// <summary>
        /// The same Traceprimst table that Traceability passes to its update and delete calls.
        /// </summary>
        public string tracepriority
        {
            get{ return cfg.GetTable(TableName.Traceprimst);}
        }
    }

    /// <summary>
    /// Script access to trace fields. Each method that takes an index validates it first and
    /// returns null or false when the index is bad.
    /// </summary>
    public class Traceability : CommandBase
    {
        private DRANERELTrace trace;
        public Traceability(DEState state)
            : base(state)
        {
            trace = new DRANERELTrace(state.Ado, state.Cfg);
        }
        /// <summary>
        /// Valid indexes run from 1 to State.Cfg.MaxTrace(true) inclusive. For example, with a
        /// maximum of 10, indexes 0 and 11 are rejected.
        /// </summary>
        private bool traceIndexIsOkay(int traceIndex)
        {
            if (traceIndex < 1 || traceIndex > State.Cfg.MaxTrace(true))
            {
                WriteError(ScriptStr.BadTraceField);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Accepts any script value whose text parses as an int, so 3 and "3" both pass, while 3.5
        /// and None do not. On failure outInt is set to Int32.MinValue.
        /// </summary>
        private bool traceIndexIsOkay(object traceIndex, out int outInt)
        {
            if (traceIndex == null)
            {
                WriteError(ScriptStr.BadTraceField);
                outInt = Int32.MinValue;
                return false;
            }
            else if (!Int32.TryParse(traceIndex.ToString(), out outInt))
            {
                WriteError(ScriptStr.BadTraceField);
                outInt = Int32.MinValue;
                return false;
            }
            else if (!traceIndexIsOkay(outInt))
            {
                WriteError(ScriptStr.BadTraceField);
                outInt = Int32.MinValue;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the trace values into a new Python list in the order GetTraceList yields them.
        /// </summary>
        public List tracelist(object traceindex)
        {
            int i;
            if (traceIndexIsOkay(traceindex, out i))
            {
                List l = new List();
                foreach (string t in trace.GetTraceList(i))
                {
                    l.append(t);
                }
                return l; 
            }
            else
            {
                return null;
            }
        }
        public void resettracelist(object traceindex)
        {
            int i;
            if (traceIndexIsOkay(traceindex, out i))
            {
                trace.ResetTraceList();
            }
        }
        public void resetalltracelists()
        {
            trace.ResetTraceList(); //this really only resets the lists that exist (covers the traceability editing while in shell)
        }

        public bool isvisible(object traceindex)
        {
            int i;
            if (!traceIndexIsOkay(traceindex, out i))
            {
                return false;
            }

            return trace.Visible(i);
        }

        public string getlabel(object traceindex)
        {
            int i;
            if (!traceIndexIsOkay(traceindex, out i))
            {
                return null;
            }

            return trace.Label(i);
        }

        public bool updatevalue(object traceindex, string oldvalue, string newvalue)
        {
            int i;
            if (!traceIndexIsOkay(traceindex, out i))
            {
                return false;
            }

            // Updates pass the trace priority table from configuration, as deletevalue does.
            // insertvalue passes no table.
            return trace.UpdateTraceValue(i, oldvalue, newvalue, State.Cfg.GetTable(TableName.Traceprimst));
        }

        public bool deletevalue(object traceindex, string value)
        {
            int i;
            if (!traceIndexIsOkay(traceindex, out i))
            {
                return false;
            }

            return trace.DeleteTraceValue(i, value, State.Cfg.GetTable(TableName.Traceprimst));
        }

        public bool insertvalue(object traceindex, string value)
        {
            int i;
            if (!traceIndexIsOkay(traceindex, out i))
            {
                return false;
            }

            return trace.InsertTraceValue(i, value);
        }

        public string gettablename(object traceindex)
        {
            int i;
            if (!traceIndexIsOkay(traceindex, out i))
            {
                return null;
            }

            // Static lookup, from configuration alone, of the table behind one trace field.
            return DRANERELTrace.GetTraceTable(State.Cfg, i);
        }

        public List getprioritylist(object traceindex)
        {
            List retVal;
            int i;
            if (!traceIndexIsOkay(traceindex, out i))
            {
                return null;
            }

            // Each priority entry is tab-separated. Only the text before the first tab is kept,
            // then trimmed, so "ABC \t5" becomes "ABC".
            IEnumerable<string> traceVals = DRANERELPriority.GetTracePriList(State.Ado, State.Cfg, State.User.Name, i).Select(x => x.Split('\t')[0].Trim());
            retVal = new List();
            traceVals.ForEach(x => { 
                retVal.Add(x); 
            });
            return retVal;
        }
    }
    //An abstract base class for the Stat commands.
    //It can be derived from to customize how statistics are calculated
    public abstract class StatsCommandsBase : CommandBase
    {
        /// <summary>
        /// Each instance gets its own StatsHelpers, exposed read-only to scripts.
        /// </summary>
        protected StatsCommandsBase(DEState state) : base(state) { helpers = new StatsHelpers(); }
        public abstract object getstat(int index);
        public abstract string getstatstr(int index);
        public StatsHelpers helpers
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// Reads statistics from a fixed VStats snapshot. With a null snapshot, every getstat and
    /// getstatstr call writes an error and returns null, and data stays null.
    /// </summary>
    public class StatsCmdSPC : StatsCommandsBase
    {
        protected VStats vStats;
        public StatsCmdSPC(DEState state, VStats vstats)
            : base(state) 
        {
            vStats = vstats;
            if (vstats != null)
            {
                // data is built once, from the snapshot's table.
                data = new DTSPC(State.Cfg, vstats.GetDataTable());
            }
        }
        public override object getstat(int index)
        {
            if (vStats != null)
            {
                // Bad values are purged by DTBase.PurgeBadValues before the index-specific
                // parsing.
                Object input = DTBase.PurgeBadValues(vStats.StatValue(index));
                return TryCustomParse(index, input);
            }
            else
            {
                WriteError("Statistics cannot be calculated. Have you set SPC retrieval settings?");
                return null;
            }
        }

        /// <summary>
        /// Within the QAvg to ChangedComptOverCnt index range, string results become numbers. Text
        /// containing a dot that parses gives a double, whole-number text gives an int and empty
        /// text gives null. For example, "12.5" gives 12.5 and "7" gives 7, while "n/a" and every
        /// other index return the input unchanged.
        /// </summary>
        private static object TryCustomParse(int index, object input)
        {
            if (index >= (int)VariableSPCStatIndex.QAvg && index <= (int)VariableSPCStatIndex.ChangedComptOverCnt)
            {
                string s = input as string;
                if (string.IsNullOrEmpty(s))
                {
                    return null;
                }
                double doub;
                if (s.Contains('.') && double.TryParse(s, out doub))
                {
                    return (double)doub;
                }
                Int32 interval;
                if (Int32.TryParse(s, out interval))
                {
                    return (int)interval; 
                }
            }
            return input;
        }

        public override string getstatstr(int index)
        {
            if (vStats != null)
            {
                // Returns the statistic's text form without the number parsing that getstat
                // applies.
                return vStats.StatStr(index);
            }
            else
            {
                WriteError("Statistics cannot be calculated. Have you set SPC retrieval settings?");
                return null;
            }
        }

        /// <summary>
        /// Virtual so that the dynamic variant can refresh before each read. The protected setter
        /// lets tryrefresh replace it.
        /// </summary>
        public virtual DTSPC data { get; protected set; }
    }
    //Alternative implementation that uses a link to fetch a new VStats whenever it is accessed.
    public class StatsCmdSPCDynamic : StatsCmdSPC
    {
        /// <summary>
        /// Source asked for a current VStats on every refresh.
        /// </summary>
        private RetrievalSPC Retrieval;
        /// <summary>
        /// Passes null to the base so that no snapshot exists until the first access triggers
        /// tryrefresh.
        /// </summary>
        public StatsCmdSPCDynamic(DEState state, RetrievalSPC retrspc)
            : base(state, null)
        {
            this.Retrieval = retrspc;
        }

        public void tryrefresh()
        {
            VStats v = this.Retrieval.GetVStats();
            // Statistics and the data table are rebuilt only when the retrieval returns a
            // different VStats instance. A null result from the retrieval clears the data table.
            if (v != vStats)
            {
                vStats = v;
                data = vStats == null ? null : new DTSPC(State.Cfg, vStats.GetDataTable());
            }
        }

        /// <summary>
        /// Refreshes before each read, so values follow the retrieval's current VStats. When that
        /// is null, the base reports the missing-settings error.
        /// </summary>
        public override object getstat(int index)
        {
            tryrefresh();
            return base.getstat(index);
        }
        public override string getstatstr(int index)
        {
            tryrefresh();
            return base.getstatstr(index);
        }
        /// <summary>
        /// Overrides only the getter. tryrefresh still assigns through the base's protected setter.
        /// </summary>
        public override DTSPC data
        {
            get
            {
                tryrefresh();
                if (base.data == null)
                {
                    // Still returns null after writing the error, so callers get null here rather
                    // than an exception.
                    WriteError("The retrieval is currently not valid, attempting to access data will fail.");
                }
                return base.data;
            }
        }
    }
}
