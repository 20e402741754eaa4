/*
 * Holds a custom statistic made of a label, an index, a return type and a set of versioned script
 * bodies, and moves it between the script store and JSON. Reader loads the SPC or DMS custom-stat
 * entries and groups them by ID into CustomStat objects, with one ScriptInfo per stored version.
 * Writer turns each ScriptInfo back into an entry and deletes versions that fall outside a
 * configured window. Import deserializes JSON, moves the stat to a caller-supplied index if its
 * own index is taken, and then writes it. Export serializes with the same settings.
 */
using JalleRio.Retrieval;
using JalleRio.Scripting.Commands;
using JalleRio.Scripting.Engines;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Scripting.Stats
{
    public class CustomStat
    {
        public static readonly int StartIndex = 1000;

        /// <summary>
        /// Builds a stat with one starter script at version -1. Highestversion is then -1, and
        /// CurrentScript resolves to that script through the indexer's single-script rule.
        /// </summary>
        public static CustomStat NewCustomStat(bool spc, int index)
        {
            var output = new CustomStat();
            output.Label = Properties.Resources.NewLabel;
            output.Index = index;
            output.ReturnType = CustomStat.ValueType.String;
            output.SPC = spc;
            output.Scripts.Add(CustomStat.ScriptInfo.NewScript());
            return output;
        }

        /// <summary>
        /// Scripts has a private setter, so the list created here is the one that NewCustomStat and
        /// Reader add to.
        /// </summary>
        public CustomStat()
        {
            Scripts = new List<ScriptInfo>();
        }
        
        public bool SPC { get; set; }
        public string Label { get; set; }
        public int Index { get; set; }
        public ValueType ReturnType { get; set; }
        public string OtherFormat { get; set; }
        public List<ScriptInfo> Scripts { get; private set; }

        [JsonIgnore]
        public int Highestversion
        {
            get
            {
                // Starting at -1 means an empty Scripts list reports the same highest version as a
                // lone new script.
                int ver = -1;
                foreach (var s in Scripts)
                    if (s.Version > ver)
                        ver = s.Version;
                return ver;
            }
        }

        [JsonIgnore]
        public int LowestVersion
        {
            get
            {
                // Returns int.MaxValue when Scripts is empty.
                int ver = int.MaxValue;
                foreach (var s in Scripts)
                    if (s.Version < ver)
                        ver = s.Version;
                return ver;
            }
        }

        [JsonIgnore]
        public ScriptInfo this[int version]
        {
            get
            {
                // A lone unsaved script at version -1 is returned for any requested version.
                // Otherwise the first exact match wins, so with versions 3 and 5, this[4] is null.
                if (Scripts.Count == 1 && Scripts[0].Version == -1)
                    return Scripts[0];
                foreach (var s in Scripts)
                    if (s.Version == version)
                        return s;
                return null;
            }
        }

        [JsonIgnore]
        public ScriptInfo CurrentScript
        {
            // This is null only when Scripts is empty, because otherwise the highest version
            // always has a match.
            get { return this[Highestversion]; }
        }

        /// <summary>
        /// Writer stores these numbers as ints and Reader casts them back, so renumbering changes
        /// how stored stats are read.
        /// </summary>
        public enum ValueType
        {
            String = 0,
            Percent = 1,
            Cost = 2,
            Number = 3,
            Count = 4,
            Other = 5
        }

        public class ScriptInfo
        {
            public static ScriptInfo NewScript()
            {
                var script = new ScriptInfo();
                script.Version = -1;
                // The starter code assigns to the variable named by StatsEngineBase.statName.
                script.Code = StatsEngineBase.statName + " = 1 + 1";
                return script;
            }

            public int Version { get; set; }
            public DateTime LastEdit { get; set; }
            public string LastEditor { get; set; }
            public string Code { get; set; }
        }

        public static class Reader
        {
            /// <summary>
            /// Groups entries by comparing each ID with Index.ToString() across the stats built so
            /// far. Label, return type and format come from the first entry seen for an ID, and
            /// later entries only add script versions. A non-numeric ID makes int.Parse throw.
            /// </summary>
            public static List<CustomStat> AllStats(HSIADO ado, bool spc, bool includeCode = true)
            {
                List<ScriptEntry> entries;
                if (spc)
                    entries = new ScriptEntryManager(ado).GetEntries(ScriptType.CustStatSPC, includeCode);
                else
                    entries = new ScriptEntryManager(ado).GetEntries(ScriptType.CustStatDMS, includeCode);
                var output = new List<CustomStat>();
                foreach(var e in entries)
                {
                    CustomStat stat = null;
                    foreach (var o in output)
                        if (o.Index.ToString() == e.ID)
                            stat = o;
                    if (stat == null)
                    {
                        stat = new CustomStat();
                        stat.SPC = spc;
                        stat.Index = int.Parse(e.ID);
                        stat.Label = e.Label;
                        stat.ReturnType = (ValueType)e.ReturnType;
                        stat.OtherFormat = e.Format;
                        output.Add(stat);
                    }
                    ScriptInfo script = new ScriptInfo();
                    script.Version = e.Version;
                    script.LastEdit = e.LastEdit;
                    script.LastEditor = e.LastEditor;
                    script.Code = e.Script;
                    stat.Scripts.Add(script);
                }
                return output;
            }

            public static CustomStat ReadStat(HSIADO ado, bool spc, int index)
            {
                // Loads every stat of the kind, with code, then scans them for the index. It
                // returns null when none matches.
                var stats = AllStats(ado, spc);
                foreach (var s in stats)
                    if (s.Index == index)
                        return s;
                return null;
            }

            public static bool StatIndexExists(HSIADO ado, bool spc, int index)
            {
                return (ReadStat(ado, spc, index) != null);
            }

            /// <summary>
            /// Returns a message string rather than throwing. Any exception, from the JSON or from
            /// the write, yields its message instead of the success text.
            /// </summary>
            public static string Import(HSIADO ado, DRANERELSystem sys, bool spc, string username, string statStr, int newStatIndex)
            {
                int startindex = -1, actindex = newStatIndex;
                try
                {
                    var settings = new JsonSerializerSettings();
                    settings.StringEscapeHandling = StringEscapeHandling.EscapeHtml;
                    settings.Formatting = Formatting.Indented;
                    CustomStat stat = DRANERELStrings.DeserializeObject<CustomStat>(statStr, settings);
                    startindex = stat.Index;
                    // If the imported index is taken it is replaced by newStatIndex, otherwise it
                    // is kept. For example, an existing 1005 with newStatIndex 1010 is written as
                    // 1010.
                    if (StatIndexExists(ado, spc, stat.Index))
                        stat.Index = newStatIndex;
                    else
                        actindex = stat.Index;
                    Writer.Write(ado, sys, username, stat);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
                string result = Properties.Resources.StatImport;
                // The replacement note is added only when the index changed, and it reports both
                // the old and the new index.
                if (startindex != actindex)
                    result += " " + DRANERELStrings.GetResourceString(Properties.Resources.StatIndexReplaced, startindex.ToString(), actindex.ToString());
                return result;
            }
        }

        public static class Writer
        {
            /// <summary>
            /// Writes one ScriptEntry per script version, copying the stat-level fields into each
            /// entry.
            /// </summary>
            public static void Write(HSIADO ado, DRANERELSystem sys, string username, CustomStat stat)
            {
                foreach (var script in stat.Scripts)
                {
                    ScriptEntry entry = new ScriptEntry();
                    entry.Type = stat.SPC ? ScriptType.CustStatSPC : ScriptType.CustStatDMS;
                    entry.Version = script.Version;
                    entry.ID = stat.Index.ToString();
                    entry.Label = stat.Label;
                    entry.Format = stat.OtherFormat;
                    entry.ReturnType = (int)stat.ReturnType;
                    entry.LastEdit = script.LastEdit;
                    entry.LastEditor = script.LastEditor;
                    entry.Script = script.Code;
                    // Keeps only recent versions: with a highest version of 10 and
                    // oldscriptversioncount 3, versions below 7 are deleted and 7 to 10 are
                    // written. A lone version -1 script is written whenever the count is zero or
                    // more.
                    if (entry.Version < stat.Highestversion - sys.GetInt(SysItem.oldscriptversioncount))
                        new ScriptEntryManager(ado).Delete(entry.Type, entry.ID, entry.Version);
                    else
                        new ScriptEntryManager(ado).WriteEntry(username, entry);
                }
            }

            /// <summary>
            /// Passes version through unchanged to the entry manager, choosing the script type from
            /// SPC.
            /// </summary>
            public static void Delete(HSIADO ado, CustomStat stat, int? version)
            {
                if (stat.SPC)
                    new ScriptEntryManager(ado).Delete(ScriptType.CustStatSPC, stat.Index.ToString(), version);
                else
                    new ScriptEntryManager(ado).Delete(ScriptType.CustStatDMS, stat.Index.ToString(), version);
            }

            public static string Export(CustomStat stat)
            {
                // Matches Import's settings. EscapeHtml writes HTML-sensitive characters as
                // escapes, and the JsonIgnore members are left out of the output.
                var settings = new JsonSerializerSettings();
                settings.StringEscapeHandling = StringEscapeHandling.EscapeHtml;
                settings.Formatting = Formatting.Indented;
                return DRANERELStrings.SerializeObject(stat, settings);
            }
        }
    }
}
