using JalleRio.Scripting.Base;
using System;
using System.Linq;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Presents the necessary methods to enter data into DMS
    /// </summary>
    public class DataDMS : CommandBase, IDataShared
    {
        private DMSData data;

        /// <summary>
        /// Apply a new DataDMS
        /// </summary>
        /// <param name="state"></param>
        public DataDMS(DEState state) : base(state)
        {
            // State must already be set by the base constructor, since it is used here to build
            // the DMS record.
            data = new DMSData(State.Ado, State.Cfg);
        }

        /// <summary>
        /// The part number for the data being put into DMS.
        /// </summary>
        public string partno
        {
            get { return data.PartNo; }
            set
            {
                // Assigning the same value does nothing, so no standard lookup and no console
                // message happen.
                if (data.PartNo != value)
                {
                    // The lookup uses the current process, so setting process before partno lets
                    // the matching standard fill both.
                    if (DMSStandard.Exists(State.Ado, State.Cfg, value, process))
                    {
                        DMSStandard standard = new DMSStandard(State.Ado, State.Cfg,value, process);
                        // The values come from the standard as stored, which may differ in case or
                        // spacing from the value given.
                        data.PartNo = standard.PartNo;
                        data.Process = standard.Process;
                        if (!DRANERELMath.IsSentinel(standard.SampleSize))
                            samplesize = (long) standard.SampleSize;


                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            // When no standard matches, the part number is still kept, trimmed, or
                            // null if blank; only a console message follows, not an error.
                            data.PartNo = null;
                        }
                        else
                        {
                            data.PartNo = value.Trim();
                        }
                        WriteConsole("DMS data: The part number '" + (value ?? "None") + "' with process '" + (process ?? "None") + "'  was not found");
                    }

                }
            }
        }

        /// <summary>
        /// The name of the process where the data is coming from.  In other terms, which process was the data made on.
        /// </summary>
        public string process
        {
            get { return data.Process; }
            set
            {
                if (data.Process != value)
                {
                    // Only processes known to the standard can be set; an unknown one raises an
                    // error and clears process.
                    if (DMSStandard.ProcessExists(State.Ado, State.Cfg, value))
                    {
                        data.Process = value.Trim();
                        // With a part number already set, the matching standard replaces both
                        // fields and may set samplesize.
                        if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(partno))
                        {
                            if (data.StandardExists())
                            {
                                DMSStandard standard = new DMSStandard(State.Ado, State.Cfg, partno, value);
                                data.Process = standard.Process;
                                data.PartNo = standard.PartNo;
                                if (!DRANERELMath.IsSentinel(standard.SampleSize))
                                    samplesize = (long) standard.SampleSize;
                            }

                        }
                    }
                    else
                    {
                        WriteError("DMS Process does not exist. Data will not be saved for the specified process.");
                        data.Process = null;
                    }


                }
            }
        }

        /// <summary>
        /// The date and time the data was entered.  This function will throw an error if the date and time is not in the correct format.
        /// </summary>
        public string datetime
        {
            get { return data.Datetime; }
            set
            {
                // The value goes to the record first; an empty stored value after non-blank input
                // shows the record rejected the format.
                data.Datetime = value;
                if (!string.IsNullOrWhiteSpace(value) && string.IsNullOrEmpty(data.Datetime))
                {
                    WriteError("DMS Datetime value '" + value + "' is in an invalid format.");
                }
            }
        }

        /// <summary>
        /// Gets and sets the event for the DMS data. 
        /// </summary>
        public string eventdms
        {
            get { return data.Event; }
            set { data.Event = value; }
        }

        /// <summary>
        /// The number of samples that are being taken.
        /// </summary>
        public long samplesize
        {
            // Read through a cast to long, so a fractional stored value is cut down to a whole
            // number.
            get { return (long)data.SampleSize; }
            set { data.SampleSize = value; }
        }

        /// <summary>
        /// The number of samples that do not meet current standards.
        /// </summary>
        public long ncu
        {
            get { return (long)data.NCU; }
            set { data.NCU = value; }
        }

        /// <summary>
        /// This function is used to see if NCU will auto sum itself.  This has both a get function to see if this is doing
        /// thing, as well as a set function to turn off this function.
        /// </summary>
        public bool autosumncu
        {
            get { return data.AutoSumNCU; }
            set { data.AutoSumNCU = value; }
        }

        /// <summary>
        /// Gets the sum of the defect counts.
        /// </summary>
        public long sumdefects
        {
            get { return (long)data.SumDefects; }
        }

        /// <summary>
        /// This is the function for adding comments and notes to the entered DMS information.
        /// </summary>
        public string note
        {
            get { return data.Note; }
            set { data.Note = value; }
        }

        /// <summary>
        /// This set the traceability information for the DMS data. 
        /// </summary>
        /// <param name="index">The instance number of the DMS information being using.</param>
        /// <param name="value">The traceability information to be added to the DMS information.</param>
        public void settrace(int index, string value)
        {
            data.SetUDL(index, value);
        }

        /// <summary>
        /// This gets the traceability information from the DMS data. 
        /// </summary>
        /// <param name="index">The instance number of the DMS information being used.</param>
        public string gettrace(int index)
        {
            return data.GetUDL(index);
        }

        /// <summary>
        /// This function gets the name of the defect from the DMS data. 
        /// </summary>
        /// <param name="index">The instance numbr of the DMS information being used.</param>
        public string getdefect(int index)
        {
            return data.GetDefectDesc(index);
        }

        /// <summary>
        /// This function gets the count of defects in the DMS data. 
        /// </summary>
        /// <param name="index">THe instance number ofthe DMS information being used.</param>
        public long getdefectcnt(int index)
        {
            return (long)data.GetDefectCount(index);
        }


        /// <summary>
        /// This sets the defects for the DMS data. 
        /// </summary>
        /// <param name="index">The instance number of the DMS information being used.</param>
        /// <param name="defect"></param>
        public void setdefect(int index, string defect)
        {

            // Defect slots run from 1 to 20; anything outside raises BadDefectField.
            if (index >= 1 && index <= 20)
            {
                if (string.IsNullOrWhiteSpace(defect))
                    data.SetDefectID(index, 0);
                else
                    data.SetDefectID(index, defect, autocreatedefects);
            }
            else
                WriteError(ScriptStr.BadDefectField);
        }

        /// <summary>
        /// This function actually creates a defect and sends it to the assigned database, given the baove information being
        /// used and entered.  To make a defect, a new name for the defect and cost for the defect that is going to be entered.
        /// </summary>
        /// <param name="name">The name of the defect to be created.</param>
        /// <param name="cost">The cost to be assigned to the defect.</param>
        /// <returns></returns>
        public bool createdefect(string name, object cost = null)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                WriteError("Name of defect cannot be empty.");
                return false;
            }
            if (data.DefectExists(name))
            {
                WriteConsole("Defect already exists.");
                return false;
            }
            // A missing or empty cost is taken as 0.0.
            if (cost == null || cost.ToString() == "")
            {
                cost = 0.0;
            }
            double dcost;
            if (DRANERELMath.isNumericType(cost, false))
            {
                dcost = Convert.ToDouble(cost);
            }
            else if (cost as string == null || !double.TryParse(cost.ToString(), out dcost))
            {
                WriteError("Invalid cost: " + cost.ToString());
                return false;
            }
            // A nonzero result from AddDefect is taken as success.
            if (data.AddDefect(name, dcost) != 0)
            {
                WriteConsole("Defect '" + name + "' created succesfully.");
                return true;
            }
            String err;
            // The database error text is reported when there is one; otherwise a general message
            // is written.
            if (data.TryGetAdoError(out err, true))
            {
                WriteError("Defect failed to be created. Error: " + err);
                return false;
            }
            WriteError("Unable to create defect.");
            return false;
        }

        public bool defectexists(string description)
        {
            if (string.IsNullOrWhiteSpace(description))
            {
                return false;
            }
            return data.DefectExists(description);
        }

        /// <summary>
        /// This governs if a defect will automatically be created and entered into the database.
        /// </summary>
        public bool autocreatedefects { get; set; }

        /// <summary>
        /// This allows the user to set the count of a defect in the DMS data.
        /// </summary>
        /// <param name="index">The instance number of the DMS information being used.</param>
        /// <param name="count">The new count for the defect.</param>
        public void setdefectcnt(int index, object count)
        {

            if (index >= 1 && index <= 20)
            {
                long lcount;
                // Numeric values are converted directly; strings must parse as whole numbers, so
                // "2.5" is invalid.
                if (DRANERELMath.isNumericType(count, false))
                    lcount = Convert.ToInt64(count);
                else if (!(count is string) ||  !long.TryParse((string) count, out lcount))
                {
                    if (count == null)
                        count = ScriptStr.None;
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.InvalidCount, count.ToString()));
                    // With a bad count that does not halt, the current count is kept, so the slot
                    // is set back to its old value.
                    lcount = (long)data.GetDefectCount(index);
                }
                // Negative counts are refused and the slot is not changed.
                if (lcount < 0)
                {
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.DefectLessThanZero, index.ToString()));
                    return;
                }
                data.SetDefectCount(index, lcount);
            }
            else
                WriteError(ScriptStr.BadDefectField);
        }

        /// <summary>
        /// This governs if a gate failure has occured in the DMS data.  This has two functions, a get and a set, since the person using the
        /// DE software might want to see if a gate failure has occured or not, as well as tell the system that one has occured.
        /// </summary>
        public bool hadgatefailures
        {
            get { return data.HadGateFailures; }
            set { data.HadGateFailures = value; }
        }

        /// <summary>
        /// This function clears the current DMS data.
        /// </summary>
        public void clear()
        {
            data.Clear();
        }

        /// <summary>
        /// This function will return a Boolean answer on whether or not the part number entered exists in the production database
        /// or not.  This function is included so the user can check to see if what they are about to enter exists or not before entering, and 
        /// depending on the output, thrown an error message or some other error handling.
        /// </summary>
        /// <returns>True if the part number exists, false if it does not.</returns>
        public bool partnoexists()
        {
            return data.StandardExists();
        }

        /// <summary>
        /// If no date and time has been set, this function sets the current date and time.  Otherwise it increments
        /// the date and time by the minimum step.
        /// </summary>
        public void incrementdt()
        {
            string dt = data.Datetime;
            if (string.IsNullOrEmpty(dt))
            {
                WriteConsole("No datetime has been set, using the current datetime");
                // Goes through the datetime setter so the format is checked the same way as for
                // user input.
                datetime = DRANERELStrings.DateToLong(DateTime.Now).ToString();
            }
            else
            {
                data.IncrementByMinimumDT();
            }
        }

        /// <summary>
        /// This function stores the DMS data.  The process and part number must be set; if no date and time has been set,
        /// the current date and time is used.  After a successful store the event, NCU, note and defects are cleared.
        /// </summary>
        /// <returns></returns>
        public bool store()
        {
            // Process is checked before part number, so only the first missing field is reported.
            if (string.IsNullOrWhiteSpace(process))
            {
                WriteError(DRANERELStrings.GetResourceString(ScriptStr.DMSDataBlank, State.Cfg.GetStr(CfgItem.proclabel)));
                return false;
            }
            if (string.IsNullOrWhiteSpace(partno))
            {
                WriteError(DRANERELStrings.GetResourceString(ScriptStr.DMSDataBlank, State.Cfg.GetStr(CfgItem.partlabel)));
                return false;
            }
            if (string.IsNullOrEmpty(datetime))
            {
                WriteConsole(ScriptStr.DateTimeNone);
                // A missing timestamp gets the current time, so each store is stamped.
                datetime = DRANERELStrings.DateToLong(DateTime.Now).ToString();
            }

            if (data.StoreData())
            {
                // Only per-record fields are cleared after storing; part number, process, datetime
                // and sample size carry over to the next record.
                ClearEssentials();
            }
            else
            {
                string resstr = "DMS record store failed. ";
                string err;
                if (data.TryGetAdoError(out err, true))
                {
                    resstr += err;
                }
                // A failed store goes to the console and never raises, even when errors halt
                // execution.
                WriteConsole(resstr);
                return false;
            }
            return true;
        }

        private void ClearEssentials()
        {
            eventdms = "";
            // Goes through the ncu setter, so it runs the same as a script assignment.
            ncu = 0;
            note = "";
            data.ClearAllDefects();
        }


    }
}
