/*
 * Supplies the where fragments that the SQL generators combine into their Where clause. The Std
 * fragments match exact part and/or process keys, each quoted through ado.FixQuotes and joined
 * with or. The FilterFragment classes turn wildcard text into upper-cased LIKE tests,
 * FilterFragment wraps the legacy filter list, and BypassFragment adds the bypass test. Each
 * fragment reports through NeedAux whether it touches the auxiliary table, and only FilterFragment
 * can report true.
 */
using JalleRio.Retrieval.Data.Models;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval.Data
{
    public class DMSProcStdFragment : IDataWhereFragment
    {
        readonly HSIADO ado;
        readonly HSICfg cfg;
        readonly DMSProcessKey[] keys;

        public DMSProcStdFragment(HSIADO ado, HSICfg cfg, params DMSProcessKey[] keys)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.keys = keys;
        }

        public DMSProcStdFragment(HSIADO ado, HSICfg cfg, IEnumerable<DMSProcessKey> keys) : this(ado, cfg, keys.ToArray()) { }
        public bool NeedAux => false;

        /// <summary>
        /// Builds one equality per key, e.g. processes A and B give "&lt;table&gt;.PROCESS = 'A' or
        /// &lt;table&gt;.PROCESS = 'B'". No parentheses are added, and an empty key array gives an
        /// empty string.
        /// </summary>
        public string Emit()
        {
            var parts = Enumerable.Select(keys, x => $"{cfg.GetTable(TableName.Ddata)}.PROCESS = '{ado.FixQuotes(x.process)}'");
            return string.Join(" or ", parts.ToArray());
        }
    }

    public class DMSPartProcStdFragment : IDataWhereFragment
    {
        readonly HSIADO ado;
        readonly HSICfg cfg;
        readonly DMSPartProcKey[] keys;

        public DMSPartProcStdFragment(HSIADO ado, HSICfg cfg, params DMSPartProcKey[] keys)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.keys = keys;
        }

        public DMSPartProcStdFragment(HSIADO ado, HSICfg cfg, IEnumerable<DMSPartProcKey> keys) : this(ado, cfg, keys.ToArray()) { }
        public bool NeedAux => false;

        public string Emit()
        {
            // Each key needs both process and part to match. SQL gives and priority over or, so "P
            // = 'a' and N = 'x' or P = 'b' and N = 'y'" keeps each pair together.
            var parts = keys.Select(x => $"{cfg.GetTable(TableName.Ddata)}.PROCESS = '{ado.FixQuotes(x.process)}' and {cfg.GetTable(TableName.Ddata)}.PARTNO = '{ado.FixQuotes(x.partnumber)}'");
            return string.Join(" or ", parts.ToArray());
        }
    }

    public class SPCStdFragment : IDataWhereFragment
    {
        readonly HSIADO ado;
        readonly HSICfg cfg;
        readonly SPCStandardKey[] keys;

        public SPCStdFragment(HSIADO ado, HSICfg cfg, params SPCStandardKey[] keys)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.keys = keys;
        }

        public SPCStdFragment(HSIADO ado, HSICfg cfg, IEnumerable<SPCStandardKey> keys) : this(ado, cfg, keys.ToArray()) { }
        public bool NeedAux => false;

        public string Emit()
        {
            // SPC keys match on part number alone, against the SPC data table.
            var parts = Enumerable.Select(keys, x => $"{cfg.GetTable(TableName.Vdata)}.PARTNO = '{ado.FixQuotes(x.partnumber)}'");
            return string.Join(" or ", parts.ToArray());
        }
    }

    public static class StdFilterHelpers
    {
        /// <summary>
        /// Turns user wildcard text into a LIKE pattern. Text with no asterisk at either end
        /// becomes a contains match, and an asterisk at an end becomes %. Examples: ABC gives
        /// %ABC%, *ABC gives %ABC, AB* gives AB%, and *AB* gives %AB%. Only asterisks at the ends
        /// are converted. Null or empty input gives null, and the result has its quotes fixed by
        /// ado.
        /// </summary>
        public static string ReplaceWildCard(HSIADO ado, string stdFilterStr)
        {
            if(string.IsNullOrEmpty(stdFilterStr)) { return null; }
            if (!stdFilterStr.StartsWith("*") && !stdFilterStr.EndsWith("*")) { stdFilterStr = "%" + stdFilterStr + "%"; } //Add % on the sides to simulate the contains search.
            if (stdFilterStr.StartsWith("*")) { stdFilterStr = "%" + stdFilterStr.Remove(0, 1); }
            if (stdFilterStr.EndsWith("*")) { stdFilterStr = stdFilterStr.Remove(stdFilterStr.Length - 1, 1) + "%"; }
            return ado.FixQuotes(stdFilterStr);
        }
    }

    public class SPCPartnoFilterFragment : IDataWhereFragment
    {
        readonly HSIADO ado;
        readonly HSICfg cfg;
        readonly string partnoFilterStr;

        public SPCPartnoFilterFragment(HSIADO ado, HSICfg cfg, string partnoFilterStr)
        {
            this.ado = ado;
            this.cfg = cfg;
            // Upper-casing the pattern pairs with the UCase call in Emit, so the match ignores
            // case.
            this.partnoFilterStr = StdFilterHelpers.ReplaceWildCard(ado, partnoFilterStr)?.ToUpper();
        }

        public bool NeedAux => false;

        public string Emit()
        {
            // With no pattern, this returns null instead of a condition.
            if(string.IsNullOrEmpty(partnoFilterStr))
            {
                return null;
            }
            else
            {
                // RTRIM drops trailing spaces from the stored value before matching, so a pattern
                // such as %AB can still match a value stored as "XAB   ".
                return $"RTRIM({ado.UCase()}({cfg.GetTable(TableName.Vdata)}.PARTNO)) like '{this.partnoFilterStr}'";
            }
        }
    }

    public class DMSPartProcFilterFragment : IDataWhereFragment
    {
        readonly HSIADO ado;
        readonly HSICfg cfg;
        readonly string partnoFilterStr;
        readonly string procFilterStr;

        public DMSPartProcFilterFragment(HSIADO ado, HSICfg cfg, string partnoFilterStr, string procFilterStr)
        {
            this.ado = ado;
            this.cfg = cfg;
            this.partnoFilterStr = StdFilterHelpers.ReplaceWildCard(ado, partnoFilterStr)?.ToUpper();
            this.procFilterStr = StdFilterHelpers.ReplaceWildCard(ado, procFilterStr)?.ToUpper();
        }

        public bool NeedAux => false;

        /// <summary>
        /// Each side is optional. Both null gives null, one null gives only the other test, and
        /// when both are present they are joined with and.
        /// </summary>
        public string Emit()
        {
            if(partnoFilterStr == null && procFilterStr == null)
            {
                return null;
            }
            else if(partnoFilterStr == null)
            {
                return $"RTRIM({ado.UCase()}({cfg.GetTable(TableName.Ddata)}.PROCESS)) like '{this.procFilterStr}'";
            }
            else if(procFilterStr == null)
            {
                return $"RTRIM({ado.UCase()}({cfg.GetTable(TableName.Ddata)}.PARTNO)) like '{this.partnoFilterStr}'";
            }
            else
            {
                return $"RTRIM({ado.UCase()}({cfg.GetTable(TableName.Ddata)}.PARTNO)) like '{this.partnoFilterStr}' and RTRIM({ado.UCase()}({cfg.GetTable(TableName.Ddata)}.PROCESS)) like '{this.procFilterStr}'";
            }
        }
    }
}

namespace JalleRio.Retrieval.Data.Models
{
    //A fragment that uses the old system of filters.
    public class FilterFragment : IDataWhereFragment
    {
        readonly bool spc;
        readonly List<MultFilter> filters;
        readonly BypassFragment.BypassMode? bypassOverride;

        public FilterFragment(List<MultFilter> filters, bool spc, BypassFragment.BypassMode? bypassOverride = null)
        {
            this.spc = spc;
            this.filters = filters;
            this.bypassOverride = bypassOverride;
        }

        /// <summary>
        /// This constructor and the next parse filter text through the filter manager for SPC or
        /// DMS, then pass the resulting list to the list constructor.
        /// </summary>
        public FilterFragment(IFilterManager filterManager, HSIADO ado, HSICfg cfg, Models.Filter filter, bool spc, BypassFragment.BypassMode? bypassOverride = null) : this(filterManager.FilterList(ado, cfg, filter.GetFilterStr(), spc), spc, bypassOverride) { }

        public FilterFragment(IFilterManager filterManager, HSIADO ado, HSICfg cfg, bool spc, string filterstr, BypassFragment.BypassMode? bypassOverride = null) : this(filterManager.FilterList(ado, cfg, filterstr, spc), spc, bypassOverride) { }

        /// <summary>
        /// True when any legacy filter is marked AuxFilter.
        /// </summary>
        public bool NeedAux => filters.Where(x => x.AuxFilter).Count() > 0;

        /// <summary>
        /// The where text comes from MultRetrieval.GetWhereFromFilter, along with its own bypass
        /// qualifier. A bypassOverride replaces that qualifier with a BypassFragment for the chosen
        /// mode. An empty half drops out, and when both are present the result is "(bypass) And
        /// (where)".
        /// </summary>
        public string Emit()
        {
            string byPassQualifier;
            var whereFilterPart = MultRetrieval.GetWhereFromFilter(spc, filters, out byPassQualifier);
            if (bypassOverride != null)
            {
                byPassQualifier = new BypassFragment(this.bypassOverride.Value, this.spc).Emit();
            }
            if(string.IsNullOrEmpty(whereFilterPart))
            {
                return byPassQualifier;
            }
            else if(string.IsNullOrEmpty(byPassQualifier))
            {
                return whereFilterPart;
            }
            else
            {
                return $"({byPassQualifier}) And ({whereFilterPart})";
            }
        }
    }

    public class BypassFragment : IDataWhereFragment
    {
        public enum BypassMode
        {
            /// <summary>
            /// All is 0, so default(BypassMode) applies no bypass test.
            /// </summary>
            All = 0, Bypassed, NotBypassed
        };

        readonly BypassMode mode;
        readonly bool spc;
        
        public BypassFragment(BypassMode mode, bool spc)
        {
            this.mode = mode;
            this.spc = spc;
        }

        /// <summary>
        /// SPC rows mark bypass with a numeric BYPASS column, and DMS rows with an EVENT of '*'.
        /// All returns null, which gives no condition.
        /// </summary>
        public string Emit()
        {
            
            if(spc)
            {
                switch (this.mode)
                {
                    case BypassMode.All:
                        return null;
                    case BypassMode.Bypassed:
                        return "BYPASS <> 0";
                    case BypassMode.NotBypassed:
                        return "BYPASS = 0";
                    default:
                        throw new System.NotImplementedException();
                }
            }
            else
            {
                switch (this.mode)
                {
                    case BypassMode.All:
                        return null;
                    case BypassMode.Bypassed:
                        return "EVENT = '*'";
                    case BypassMode.NotBypassed:
                        return "EVENT <> '*'";
                    default:
                        throw new System.NotImplementedException();
                }
            }
        }
        
        public bool NeedAux => false;
    }
}
