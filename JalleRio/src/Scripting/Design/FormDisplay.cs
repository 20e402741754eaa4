using JalleRio.Properties;
using JalleRio.Scripting.Display;
using Newtonsoft.Json;
using System.Linq;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Holds the action for creating a display form
    /// </summary>
    public class DisplayForm : ScriptAction
    {
        /// <summary>
        /// Every new form action holds an empty descriptor and the Python variable name "myform",
        /// which generated code uses to refer to the form.
        /// </summary>
        public DisplayForm() : base(ActionTypes.DisplayForm)
        {
            Descriptor = new FormDescriptor();
            FormVariable = "myform";
        }

        /// <summary>
        /// Gets and sets the descriptor for the display form
        /// </summary>
        public FormDescriptor Descriptor { get; set; }

        /// <summary>
        /// Gets and sets the form variable
        /// </summary>
        public string FormVariable { get; set; }

        /// <summary>
        /// Gets the generic description
        /// </summary>
        [JsonIgnore]
        public override string ShortDescription
        {
            get { return ScriptStr.DisplayFormShortDesc; }
        }

        /// <summary>
        /// Gets the long description
        /// </summary>
        [JsonIgnore]
        public override string LongDescription
        {
            get { return ScriptStr.DisplayFormLongDesc; }
        }
    }

    /// <summary>
    /// Holds the base class for setting retreival formats. You should inherit from this for a new set retrieval format
    /// </summary>
    public abstract class SetRetrieval : ScriptAction
    {
        /// <summary>
        /// PeriodStr starts as four zero fields split by '|'; keep that shape when changing the
        /// default.
        /// </summary>
        protected SetRetrieval(ActionTypes type)
            : base(type)
        {
            PeriodStr = "0|0|0|0";
            Filter = "";
        }

        /// <summary>
        /// Gets if the retrieval is for SPC
        /// </summary>
        public bool SPC
        {
            // SPC is worked out from ActionType and not stored, so it cannot disagree with the
            // subclass.
            get { return ActionType == ActionTypes.SetRetrievalSPC; }
        }

        /// <summary>
        /// Gets and sets the retrieval period as a string
        /// </summary>
        public string PeriodStr { get; set; }

        /// <summary>
        /// Gets and sets if the filter settings should be uses
        /// </summary>
        public bool UseCustomFilter { get; set; }

        /// <summary>
        /// Gets and sets the filter string
        /// </summary>
        public string Filter { get; set; }
    }

    /// <summary>
    /// Holds the SPC set retrieval action
    /// </summary>
    public class SetRetrievalSPC : SetRetrieval
    {
        /// <summary>
        /// Creates an empty instance
        /// </summary>
        public SetRetrievalSPC() : base(ActionTypes.SetRetrievalSPC) { }

        /// <summary>
        /// Creates a new instance based on the hsicfg file
        /// </summary>
        /// <param name="cfg"></param>
        public SetRetrievalSPC(DRANERELCfg cfg) : base(ActionTypes.SetRetrievalSPC)
        {
            Partno = "";
            // Count starts from the configured maxcount value; the parameterless constructor
            // leaves it at 0 and Partno null.
            Count = cfg.GetInt(CfgItem.maxcount);
        }

        /// <summary>
        /// Gets and sets the part number
        /// </summary>
        public string Partno { get; set; }

        /// <summary>
        /// Gets the count
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets the generic description
        /// </summary>
        [JsonIgnore]
        public override string ShortDescription
        {
            get { return ScriptStr.SetRetrievalShortDesc + " " + Resources.SPC; }
        }

        /// <summary>
        /// Gets the long description
        /// </summary>
        [JsonIgnore]
        public override string LongDescription
        {
            get { return ScriptStr.SetRetrievalLongDesc; }
        }
    }

    /// <summary>
    /// Holds the DMS set retrieval action
    /// </summary>
    public class SetRetrievalDMS : SetRetrieval
    {
        /// <summary>
        /// Creates an empty instance
        /// </summary>
        public SetRetrievalDMS() : base(ActionTypes.SetRetrievalDMS) { }

        /// <summary>
        /// Creates a new instance based on the hsicfg file
        /// </summary>
        /// <param name="cfg"></param>
        public SetRetrievalDMS(DRANERELCfg cfg) : base(ActionTypes.SetRetrievalDMS)
        {
            Partno = "";
            Process = "";
            // The defaults come from configuration; ParetoSortBy is read as a number and kept as
            // its decimal text, so 3 becomes "3".
            DPUGroupBy = cfg.GetStr(CfgItem.defaultgroupby);
            OEEGroupBy = cfg.GetStr(CfgItem.oeedefaultgroupby);
            ParetoSortBy = cfg.GetLong(CfgItem.defaultsortby).ToString();
        }

        /// <summary>
        /// Gets and sets the part number
        /// </summary>
        public string Partno { get; set; }

        /// <summary>
        /// Gets and sets the process
        /// </summary>
        public string Process { get; set; }

        /// <summary>
        /// Gets and sets the group by (event or operator)
        /// </summary>
        public string DPUGroupBy { get; set; }

        /// <summary>
        /// Gets and sets hte oee group by (event or operator)
        /// </summary>
        public string OEEGroupBy { get; set; }

        /// <summary>
        /// Gets the order by
        /// </summary>
        public string ParetoSortBy { get; set; }

        /// <summary>
        /// Gets the generic description
        /// </summary>
        [JsonIgnore]
        public override string ShortDescription
        {
            get { return ScriptStr.SetRetrievalShortDesc + " " + Resources.DMS; }
        }

        /// <summary>
        /// Gets the long description
        /// </summary>
        [JsonIgnore]
        public override string LongDescription
        {
            get { return ScriptStr.SetRetrievalLongDesc; }
        }
    }
}
