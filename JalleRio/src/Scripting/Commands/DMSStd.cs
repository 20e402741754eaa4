/*
 * Exposes one DMS standard to scripts by wrapping a DMSStandard object and replacing it whenever a
 * process or a part and process are loaded. When it replaces the object, it carries chosen field
 * values over from the old one. The properties read and write straight through to the current
 * object. Most value getters check that a process, or a part and process, is set; when one is
 * missing they print a console message but still return the value. The usual order is loadproc or
 * loadstd, then property assignments, then storestd. oldProc lets storestd notice a process rename
 * and copy that process's defects across.
 */
using System;
using System.Collections.Generic;
using IronPython.Runtime;
using IronPython.Runtime.Binding;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Operations;
using Microsoft.Scripting.Runtime;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Script command object for loading and storing DMS standards.
    /// </summary>
    public class DMSStd : CommandBase
    {
        //local members
        private DMSStandard std;
        /// <summary>
        /// ado and cfg are kept from the state because loadproc and loadstd build new DMSStandard
        /// instances with them, and exists, storestd and the defect lookups pass them to static
        /// helpers.
        /// </summary>
        private HSIADO ado;
        private DRANERELCfg cfg;
        /// <summary>
        /// oldProc holds the process name given to the most recent loadproc or loadstd, and reset
        /// empties it. storestd compares it with the current Process to detect a rename.
        /// </summary>
        private string oldProc;

        public DMSStd(DEState state) : base(state)
        {
            //constructor
            std = new DMSStandard(state.Ado, state.Cfg, false);
            ado = state.Ado;
            cfg = state.Cfg;
        }

        /// <summary>
        /// Returns false and prints DMSNoProc when Process is null or empty. The property getters
        /// ignore the result, so it only warns and never blocks the read.
        /// </summary>
        private bool procIsOkay()
        {
            //verifyies that the process is set up
            if (std.Process == null || std.Process.Length < 1)
            {
                this.WriteConsole(ScriptStr.DMSNoProc);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The process is checked before the part, so a call gives at most one message, and the
        /// missing-process message wins when both are empty.
        /// </summary>
        private bool partAndProcOkay()
        {
            //verifies that the part and process are okay
            if (std.Process == null || std.Process.Length < 1)
            {
                this.WriteConsole(ScriptStr.DMSNoProc);
                return false;
            }
            else
            {
                if (std.PartNo == null || std.PartNo.Length < 1)
                {
                    this.WriteConsole(ScriptStr.DMSNoPart);
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Unlike the two checks above, this one reports through WriteError with a single
        /// DMSSubmitNoStd message for either missing value. storestd uses its result as a real
        /// gate.
        /// </summary>
        private bool partAndProcOkayStorage()
        {
            //verifies that the part and process are okay for submitting
            if (std.Process == null || std.Process.Length < 1 || std.PartNo == null || std.PartNo.Length < 1)
            {
                WriteError(ScriptStr.DMSSubmitNoStd);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A static lookup that does not touch the loaded standard, so it works before anything is
        /// loaded.
        /// </summary>
        public bool exists(string part, string process)
        {
            return DMSStandard.Exists(this.ado, this.cfg, part, process);
        }

        /// <summary>
        /// loadproc runs first, so its object is the one whose memo, DPU date and DPU value are
        /// saved. The part-and-process object built next gets those three values written over its
        /// own. Every other field, gates included, comes from the new constructor, because the gate
        /// values loadproc carried over are lost with its object.
        /// </summary>
        public void loadstd(string part, string process)
        {
            string oldMemo, oldDate;
            double oldDpu;

            
            //pre-load the part
            this.loadproc(process);
            oldMemo = std.Memo;
            oldDate = std.DPUDate;
            oldDpu = std.DPUValue;
                    
            //create the new one
            this.std = new DMSStandard(ado, cfg, part, process);
            
            //save the old thingies
            std.Memo = oldMemo;
            std.DPUDate = oldDate;
            std.DPUValue = oldDpu;
            
            //save the process to determine if a standards name change
            oldProc = process;
        }

        /// <summary>
        /// Builds a standard from the process alone. The low and high gates, goal and acceptable
        /// yield, NCU cost, opportunity count, sample size and yield mode are read from the
        /// previous object first and written onto the new one, so script-set values survive a
        /// process change. All other fields come from the constructor.
        /// </summary>
        public void loadproc(string process)
        {
            double low, high, goal, acceptable, cost, opp, sampleSize;
            bool yieldmode;

            //save the current thingies
            low = std.LowGate;
            high = std.HighGate;
            goal = std.GoalYield;
            acceptable = std.AcceptableYield;
            cost = std.NCUCost;
            opp = std.NumOpp;
            sampleSize = std.SampleSize;
            yieldmode = std.YieldMode;
                    
            //create the new one
            this.std = new DMSStandard(ado, cfg, process);
            
            //save the old thingies
            std.LowGate = low;
            std.HighGate = high;
            std.GoalYield = goal;
            std.AcceptableYield = acceptable;
            std.NCUCost = cost;
            std.NumOpp = opp;
            std.SampleSize = sampleSize;
            std.YieldMode = yieldmode;
         
            //save the process to determine if a standards name change
            oldProc = process;
        }

        /// <summary>
        /// Clears oldProc as well, so a following storestd does not copy defects from a process
        /// loaded before the reset.
        /// </summary>
        public void reset()
        {
            //resets
            this.std.Reset();
            this.oldProc = string.Empty;
        }

        #region -- Properties --

        /// <summary>
        /// On set, the value goes through fixandCheckLength, with a length limit read from the
        /// configuration item expanded_db_psd. The process setter below does the same with
        /// expanded_db_pd.
        /// </summary>
        public string partno
        {
            get { return std.PartNo; }
            set { std.PartNo = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_psd)); }
        }

        public string process
        {
            get { return std.Process; }
            set { std.Process = fixandCheckLength(value, cfg.GetInt(CfgItem.expanded_db_pd)); }
        }

        /// <summary>
        /// The memo is limited to 80 characters through fixandCheckLength.
        /// </summary>
        public string memo
        {
            get
            {
                // The check result is discarded, so a standard with no process still returns its
                // memo after the message.
                this.procIsOkay();
                return std.Memo;
            }
            set
            {
                std.Memo = fixandCheckLength(value, 80);
            }
        }

        public string dpudate
        {
            get
            {
                this.procIsOkay();
                return std.DPUDate;
            }
            // Blank or whitespace input clears the date. Otherwise the value is parsed with
            // DateTime.TryParse under the current culture, formatted by DateToStr, and the first 8
            // characters are kept.
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    std.DPUDate = string.Empty;
                }
                else
                {
                    DateTime d;
                    //try to guess the format with the parse
                    if (DateTime.TryParse(value, out d))
                    {
                        //insert it
                        std.DPUDate = DRANERELStrings.DateToStr(d).Substring(0, 8);
                    }
                    else
                    {
                        // Text TryParse rejects is still handed to StrToDate when it is at least 8
                        // characters long. Shorter unparseable text prints BadDate and stores an
                        // empty date.
                        if (value.Length > 7)
                        {
                            d = DRANERELStrings.StrToDate(value);
                            std.DPUDate = DRANERELStrings.DateToStr(d).Substring(0, 8);
                        }
                        else
                        {
                            this.WriteConsole(ScriptStr.BadDate);
                            std.DPUDate = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Getters pass values through formatReturnDouble, and setters turn any script object into
        /// a double with doubleFromObject. The DPU value needs only a process, while the gate and
        /// yield values below need both a part and a process.
        /// </summary>
        public object dpuvalue
        {
            get
            {
                this.procIsOkay();
                return formatReturnDouble(std.DPUValue);
            }
            set
            {
                std.DPUValue = this.doubleFromObject(value);
            }
        }

        public object lowergate
        {
            get
            {
                this.partAndProcOkay();
                return formatReturnDouble(std.LowGate);
            }
            set
            {
                std.LowGate = this.doubleFromObject(value);
            }
        }

        public object uppergate
        {
            get
            {
                this.partAndProcOkay();
                return formatReturnDouble(std.HighGate);
            }
            set
            {
                std.HighGate = this.doubleFromObject(value);
            }
        }

        public object goal
        {
            get
            {
                this.partAndProcOkay();
                return formatReturnDouble(std.GoalYield);
            }
            set
            {
                std.GoalYield = this.doubleFromObject(value);
            }
        }

        public object acceptable
        {
            get
            {
                this.partAndProcOkay();
                return formatReturnDouble(std.AcceptableYield);
            }
            set
            {
                std.AcceptableYield = this.doubleFromObject(value);
            }
        }

        /// <summary>
        /// Yield mode is read and written with no part or process check.
        /// </summary>
        public bool yieldmode
        {
            get
            {
                return std.YieldMode;
            }
            set
            {
                std.YieldMode = value;
            }
        }

        /// <summary>
        /// Unlike the other numeric getters, ncucost and numopp return the raw double without
        /// formatReturnDouble.
        /// </summary>
        public object ncucost
        {
            get
            {
                this.partAndProcOkay();
                return std.NCUCost;
            }
            set
            {
                std.NCUCost = this.doubleFromObject(value);
            }
        }

        public object numopp
        {
            get
            {
                this.partAndProcOkay();
                return std.NumOpp;
            }
            set
            {
                std.NumOpp = this.doubleFromObject(value);
            }
        }

        public object samplesize
        {
            get
            {
                this.partAndProcOkay();
                return formatReturnDouble(std.SampleSize);
            }
            set
            {
                std.SampleSize = this.doubleFromObject(value);
            }
        }

        #endregion

        /// <summary>
        /// Returns false without storing when part or process is missing. Both store flags are set
        /// so StoreStandard writes the process and the standard together.
        /// </summary>
        public bool storestd()
        {
            //stores the standard
            if (!this.partAndProcOkayStorage())
                return false;
            //temp storage for strings
            string temp;

            std.storeProc = true;
            std.storeStd = true;

            //attempt to submit
            if (!std.StoreStandard())
            {
                //failed, but submitted?
                temp = ScriptStr.DMSStdFail;
                // The ADO error text, when there is any, is appended to DMSStdFail after a space.
                string errors;
                if (std.TryGetAdoError(out errors, true))
                {
                    temp = temp + " " + errors;
                }
                this.WriteError(temp);
                return false;
            }
            else
            {
                // For example, loadproc("A") sets oldProc to "A", the script then sets process to
                // "B", and after a successful store the defects of A are copied to B. With no load
                // beforehand, oldProc is empty and no copy is made.
                if (!string.IsNullOrWhiteSpace(oldProc) && oldProc != std.Process)
                {
                    // A failed defect copy is reported with the same DMSStdFail message, even
                    // though the standard itself has already been stored.
                    if (!DMSProcess.duplicateProcessDefects(ado, cfg, oldProc, std.Process))
                    {
                        //failed, but submitted?
                        temp = ScriptStr.DMSStdFail;
                        string errors;
                        if (std.TryGetAdoError(out errors, true))
                        {
                            temp = temp + " " + errors;
                        }
                        this.WriteError(temp);
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Returns None when no process is loaded. Otherwise the process's defect labels are copied
        /// one by one into a new Python list.
        /// </summary>
        public List getalldefectlabelsforproc()
        {
            if (!procIsOkay())
            {
                return null;
            }
            var labels = DMSProcess.GetDefectLabelsForProcess(ado, cfg, std.Process);
            List output = new List();
            foreach (var label in labels)
            {
                output.append(label);
            }
            return output;
        }

        /// <summary>
        /// Works the same way as getalldefectlabelsforproc, but collects the defect IDs of the
        /// loaded process.
        /// </summary>
        public List getalldefectidsforproc()
        {
            if (!procIsOkay())
            {
                return null;
            }
            var ids = DMSProcess.GetDefectIDsForProcess(ado, cfg, std.Process);
            List output = new List();
            foreach (var id in ids)
            {
                output.append(id);
            }
            return output;
        }
    }
}
