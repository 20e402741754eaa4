/*
 * Runs user Python scripts that compute custom statistics, and formats their results as text.
 * StatsEngineBase installs the command objects that scripts can call, choosing an SPC or a DMS
 * stats command by the spc flag, and records the last syntax or runtime error as a message. A
 * script reports its answer by assigning the variable newstat. StatsEngineDebug runs code against
 * stats from GenerateDumbyStats. StatsEngineRuntime loads a stat's script by index, caches it,
 * runs it against the stats object it was given, and turns the outcome into a display string.
 */
using System;
using System.Collections.Generic;
using JalleRio.Scripting.Commands;
using Newtonsoft.Json;
using IronPython.Runtime;
using JalleRio.Scripting.Stats;
using JalleRio.Scripting.Base;

namespace JalleRio.Scripting.Engines {
    /// <summary>
    /// Base class for engines doing statistics calculations, whether run-time or debug.
    /// </summary>
    public abstract class StatsEngineBase : ScriptEngineSync {
        /// <summary>
        /// A subclass constructor sets whichever of vStats and dStats matches SPC. The other one
        /// stays null.
        /// </summary>
        protected VStats vStats=null;
        protected DStats dStats=null;
        /// <summary>
        /// Scripts return their value by assigning this name. GetVariables installs it as null on
        /// every reset.
        /// </summary>
        public static readonly string statName = "newstat";

        public string ErrorMsg { get; protected set; }

        public bool SPC { get; private set; }

        protected StatsEngineBase(DRANERELMain main, bool spc)
            : base(main) {
            SPC = spc;
            State.SetConsole(Console);
        }

        protected override void SyntaxError(string code, int line, int column, string message) {
            ErrorMsg = "Error at line " + line + " with message: " + message;
        }

        protected override void RuntimeError(int line, string func, string exceptionmsg, string exceptiondetail) {
            ErrorMsg = "Error at line " + line + " with message: " + exceptionmsg;
        }

        /// <summary>
        /// Clears the previous run's error before the base reset, so any message seen after a run
        /// comes from that run.
        /// </summary>
        public override void Reset() {
            ErrorMsg = null;
            base.Reset();
        }

        /// <summary>
        /// Runs on each Reset, after construction, so the stats command receives the vStats or
        /// dStats that the subclass constructor assigned.
        /// </summary>
        protected override List<Tuple<string, object>> GetVariables() {
            var vars = new List<Tuple<string, object>>();
            vars.Add(Tuple.Create<string, object>(statName, null));
            vars.Add(Tuple.Create<string, object>("sql", new SQLShell(State)));
            vars.Add(Tuple.Create<string, object>("file", new FileHandler(State)));
            vars.Add(Tuple.Create<string, object>("hsidate", new DRANERELDatetime(State)));
            vars.Add(Tuple.Create<string, object>("error", new ErrorHandler(State)));
            vars.Add(Tuple.Create<string, object>("mtconnect", new MTConnect(State)));
            vars.Add(Tuple.Create<string, object>("hsidate", new DRANERELDatetime(State)));
            vars.Add(Tuple.Create<string, object>("login", new DRANERELLogin(State)));
            vars.Add(Tuple.Create<string, object>("email", new EmailCommand(State)));
            if (SPC) {
                vars.Add(Tuple.Create<string, object>("statspc", new StatsCmdSPC(State,vStats)));
            }
            else {
                vars.Add(Tuple.Create<string, object>("statdms", new StatsCmdDMS(State,dStats)));
            }
            return vars;
        }

        public static List<Tuple<string, Type>> GetTypes(bool spc) {
            var list = new List<DRANERELCmdObj>(new [] { DRANERELCmdObj.file, DRANERELCmdObj.sql, DRANERELCmdObj.datetime, 
                DRANERELCmdObj.error, DRANERELCmdObj.mtconnect, DRANERELCmdObj.datetime, DRANERELCmdObj.login, 
                DRANERELCmdObj.email });
            if (spc) {
                list.Add(DRANERELCmdObj.statspc);
            }
            else {
                list.Add(DRANERELCmdObj.statdms);
            }
            return ScriptName.GetDRANERELObjTypeList(list);
        }

        public bool TryFormat(object input, CustomStat stat, out string result) {
            return TryFormat(input, stat.SPC, stat.ReturnType, stat.OtherFormat, out result);
        }

        /// <summary>
        /// Returns false in three cases: null input, input whose text does not parse as a double
        /// under the current culture (unless format is String), and a Percent whose input is
        /// neither a string nor numeric. Every other handled case returns true.
        /// </summary>
        public bool TryFormat(object input, bool spc, CustomStat.ValueType format, string custFormatStr, out string result) {
            result = null;
            if (input != null) {
                if (format == CustomStat.ValueType.String) {
                    result = input.ToString();
                    return true;
                }
                double num;
                if (Double.TryParse(input.ToString(), out num)) {
                    switch (format) {
                        case CustomStat.ValueType.Percent:
                            if (input is string || DRANERELMath.isNumericType(input, false)) {
                                // "P" multiplies by 100 and applies the culture's percent pattern,
                                // so 0.25 gives "25.00 %" under the invariant culture.
                                result = num.ToString("P");
                                return true;
                            }
                            break;

                        // SPC uses the culture's currency format. Otherwise the number of decimals
                        // comes from config: dcostnumdec 2 builds "0.00", so 3.14159 becomes
                        // "3.14". A value of zero or less gives "0", so 3.7 becomes "4".
                        case CustomStat.ValueType.Cost: {
                                if (spc) {
                                    result = num.ToString("C");
                                    return true;
                                }

                                var cost = State.Cfg.GetInt(CfgItem.dcostnumdec);
                                if (cost > 0) {
                                    result = num.ToString("0." + new string('0', cost));
                                }
                                else {
                                    result = num.ToString("0");
                                }
                                return true;
                            }

                        case CustomStat.ValueType.Number:
                            // SPC uses one more decimal than the stats' Std_NUMDEC value: a value
                            // of 2 builds "0.000", so 1.23456 becomes "1.235". DMS takes dnumdec
                            // from config directly.
                            if (SPC) {
                                var numdec = 1 + (int)vStats.StatValue(VStatItem.Std_NUMDEC);
                                result = num.ToString("0." + new string('0', numdec));
                            }
                            else {
                                var numdec = State.Cfg.GetInt(CfgItem.dnumdec);
                                result = num.ToString("0." + new string('0', numdec));
                            }
                            return true;

                        case CustomStat.ValueType.Count:
                            // Convert.ToInt32 rounds halves to even, so 2.5 gives "2" and 3.5
                            // gives "4". Values outside the int range throw OverflowException.
                            result = Convert.ToInt32(num).ToString();
                            return true;

                        case CustomStat.ValueType.Other:
                            // An invalid custom format string is reported as the text "Invalid
                            // Format" and still counts as success.
                            try {
                                result = num.ToString(custFormatStr);
                            }
                            catch (Exception) {
                                result = "Invalid Format";
                            }
                            return true;
                    }
                }
            }
            return false;
        }

    }

    public class StatsEngineDebug : StatsEngineBase, IDebuggable {

        public StatsEngineDebug(DRANERELMain main, bool spc)
            : base(main, spc) {
            // Debug runs get stats from GenerateDumbyStats for the chosen mode, so the stats
            // command has an object to work on.
            if (spc) {
                vStats = VStats.GenerateDumbyStats(State.Main);
            }
            else {
                dStats = DStats.GenerateDumbyStats(State.Main);
            }
        }

        public void Execute(String code) {
            Execute(code, true);
        }

        /// <summary>
        /// With reset true, the console, engine and variables are rebuilt first. With false, the
        /// code runs on top of the variables left by the previous run.
        /// </summary>
        public void Execute(String code, bool reset) {
            if (reset) {
                Reset();
            }
            Engine.Execute(code);
        }

        public bool isThreaded {
            get { return false; }
        }

        public void Abort() {
            // no-op
        }

        public bool TryGetStatValue(out Object result) {
            result = null;
            Object newStat;
            if (Engine.TryGetVariable(statName, out newStat)) {
                result = newStat;
                return true;
            }
            return false;
        }

        public void ClosePopups() {
            // no-op
        }
    }

    public class StatsEngineRuntime : StatsEngineBase {

        /// <summary>
        /// Caches each stat's definition and script by index, so the stat is read once per index
        /// for the life of this engine.
        /// </summary>
        Dictionary<int, Tuple<CustomStat, string>> statDict = new Dictionary<int, Tuple<CustomStat, string>>();

        public StatsEngineRuntime(DRANERELMain main, Statistics.IStats statsObj)
            : base(main, statsObj.SPC) {
            if (statsObj.SPC) {
                vStats = statsObj as VStats;
            }
            else {
                dStats = statsObj as DStats;
            }
        }

        /// <summary>
        /// Runs the python for a new statistic, can return null object if nothing is calculated.
        /// </summary>
        public object Calculate(int statIndex) {
            string script;
            // The first call for an index reads the stat through State.Ado and caches it. A
            // missing stat returns null and is not cached, so it is read again on the next call.
            if (statDict.ContainsKey(statIndex)) {
                script = statDict[statIndex].Item2;
            }
            else {
                var stat = CustomStat.Reader.ReadStat(State.Ado, SPC, statIndex);
                if (stat != null) {
                    script = stat.CurrentScript.Code;
                    statDict[statIndex] = Tuple.Create(stat, script);
                }
                else {
                    return null;
                }
            }
            // Resetting before each run clears ErrorMsg and reinstalls fresh variables, including
            // newstat as null.
            Reset();
            Engine.Execute(script);
            dynamic value;
            // Only strings and numeric values count as results. Anything else, including a missing
            // newstat, gives null.
            if (Engine.TryGetVariable(statName, out value) && (value is string || DRANERELMath.isNumericType(value,false))) {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Order of precedence: an error message from the run comes first, then a formatted value,
        /// then NA for null, then a calculation-error message naming the index.
        /// </summary>
        public string CalculateStr(int statIndex) {
            object value = Calculate(statIndex);
            string formatted = "";
            if (!String.IsNullOrEmpty(ErrorMsg)) {
                return ErrorMsg;
            }
            else if (value!=null && TryFormat(value,statDict[statIndex].Item1, out formatted)) {
                return formatted;
            }
            else if (value == null) {
                return Properties.Resources.NA;
            }
            else {
                return DRANERELStrings.GetResourceString(Properties.Resources.CalculationError, statIndex.ToString());
            }
        }

        /// <summary>
        /// The base constructor reads this when it builds the console, so runtime engines get a
        /// headless console.
        /// </summary>
        protected override Boolean HeadlessConsole {
            get {
                return true;
            }
        }

    }
}
