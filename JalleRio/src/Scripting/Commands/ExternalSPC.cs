/*
 * Collects SPC records that a script supplies as external data, building each one in nextRecord
 * from a part number, measurements, a note, an RTF count and event, cause and action descriptions.
 * Descriptions are mapped to code numbers through case-insensitive dictionaries seeded from the
 * stored ECAT lists, and a new description gets the next free number. GetVStats turns the
 * collected Records into a VStats object using those dictionaries and the standard of the first
 * named part, and caches it until needrefresh is set again. The record overrides supply a default
 * part number and carry the part number, datetime and trace values into each fresh record.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using JalleRio.Retrieval;
using JalleRio.Scripting.Commands;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Scripting.Commands {

    public class ExternalSPC: ExternalShared<SPCRecord, SPCStandardKey> {
        /// <summary>
        /// Cached result of GetVStats, rebuilt only when needrefresh is true.
        /// </summary>
        private VStats stats;
        
        /// <summary>
        /// Keyed by long description without regard to case; each entry's Codenum is the value
        /// written into records.
        /// </summary>
        private readonly Dictionary<string, ECATEntry> eventDict;
        private readonly Dictionary<string, ECATEntry> causeDict;
        private readonly Dictionary<string, ECATEntry> actionDict;

        /// <summary>
        /// Set from the first non-empty part number in validateRecord and cleared by clear().
        /// </summary>
        private string firstPN;     // Used for GetVStats

        public ExternalSPC(DEState state, Action setUseExternal)
            : base(state, setUseExternal)
        {
            this.nextRecord.Data = new List<double?>();

            eventDict = BuildDictionary(new SPCEventManager(State.Ado, State.Cfg));
            causeDict = BuildDictionary(new SPCCauseManager(State.Ado, State.Cfg));
            actionDict = BuildDictionary(new SPCActionManager(State.Ado, State.Cfg));
        }
        

        private static Dictionary<string, ECATEntry> BuildDictionary(ECATManager manager)
        {
            // Groups by description and keeps the first entry of each group, because ToDictionary
            // would throw on two descriptions that differ only in case.
            return manager
                .ReadAll(ECATManager.ReadAllEcatType.ExcludingHideEverywhere)
                .GroupBy(x => x.LongDesc, StringComparer.OrdinalIgnoreCase)
                .Select(x => x.First())
                .ToDictionary(x => x.LongDesc, y => y, StringComparer.OrdinalIgnoreCase);
        }

        public string partno { get => nextRecord.PartNumber; set => nextRecord.PartNumber = value; }

        //Intentionally missing Setter
        public int subgroupsize => nextRecord.SubgroupSize;

        public void adddata(double? value)
        {
            // Checked before adding, so at most 72 values are held; SubgroupSize rises with each
            // added value.
            if (nextRecord.Data.Count == 72)
            {
                WriteError("Subgroup size is limited to 72.");
                return;
            }

            nextRecord.Data.Add(value);
            ++nextRecord.SubgroupSize;
        }
        public void setdata(int index, double? value)
        {
            if (index > 72 || index <= 0)
            {
                WriteError("Index is invalid. Range is between 1 and 72.");
                return;
            }
            // Pads with nulls up to the index and counts each padding slot in SubgroupSize.
            // Example: with empty data and index 3, three nulls are added, the size becomes 3 and
            // slot 3 is then set; an index already inside the list leaves the size unchanged.
            while (nextRecord.Data.Count < index)
            {
                nextRecord.Data.Add(null);
                ++nextRecord.SubgroupSize;
            }
            nextRecord.Data[index - 1] = value;
        }

        public bool anchorpoint { get => nextRecord.AnchorPoint; set => nextRecord.AnchorPoint = value; }
        public string note { get => nextRecord.NoteContents; set => nextRecord.NoteContents = value; }
        public int rtf { get => nextRecord.RTF; set => nextRecord.RTF = value; }
        
        public void setevent(string description, string shortcode)
        {
            description = description?.Trim();
            // Short codes are trimmed and upper-cased; null is allowed and stored as "", but more
            // than 4 characters is rejected.
            shortcode = shortcode?.Trim()?.ToUpper();

            if (string.IsNullOrWhiteSpace(description))
            {
                WriteError("Invalid description.");
                return;
            }
            if (shortcode?.Length > 4)
            {
                WriteError("Invalid short code");
                return;
            }

            ECATEntry entry;

            // The lookup ignores case, so a description that differs only in case reuses the
            // existing entry, and the short code passed here is then ignored.
            if (!eventDict.TryGetValue(description, out entry))
            {
                // New codes are numbered one past the highest code held, so after clear() numbering
                // starts again at 1.
                entry = new ECATEntry
                {
                    Codenum = eventDict.Values.Select(x => x.Codenum).DefaultIfEmpty(0).Max() + 1,
                    LongDesc = description,
                    ShortDesc = shortcode ?? ""
                };
                eventDict.Add(description, entry);
            }

            nextRecord.Event = entry.Codenum;
        }

        public void setcause(string description, string shortcode)
        {
            description = description?.Trim();
            shortcode = shortcode?.Trim()?.ToUpper();

            if (string.IsNullOrWhiteSpace(description))
            {
                WriteError("Invalid description.");
                return;
            }
            if (shortcode?.Length > 4)
            {
                WriteError("Invalid short code");
                return;
            }

            ECATEntry entry;

            // Example: with causes numbered 3 and 7, a new cause gets 8; an empty dictionary gives
            // 1.
            if (!causeDict.TryGetValue(description, out entry))
            {
                entry = new ECATEntry
                {
                    Codenum = causeDict.Values.Select(x => x.Codenum).DefaultIfEmpty(0).Max() + 1,
                    LongDesc = description,
                    ShortDesc = shortcode ?? ""
                };
                causeDict.Add(description, entry);
            }

            nextRecord.Cause = entry.Codenum;
        }

        public void setactiontaken(string description, string shortcode)
        {
            description = description?.Trim();
            shortcode = shortcode?.Trim()?.ToUpper();

            if (string.IsNullOrWhiteSpace(description))
            {
                WriteError("Invalid description.");
                return;
            }
            if (shortcode?.Length > 4)
            {
                WriteError("Invalid short code");
                return;
            }

            ECATEntry entry;

            if (!actionDict.TryGetValue(description, out entry))
            {
                entry = new ECATEntry
                {
                    Codenum = actionDict.Values.Select(x => x.Codenum).DefaultIfEmpty(0).Max() + 1,
                    LongDesc = description,
                    ShortDesc = shortcode ?? ""
                };
                actionDict.Add(description, entry);
            }

            nextRecord.ActionTaken = entry.Codenum;
        }

        /// <summary>
        /// Also empties the three code dictionaries, including the entries loaded from the stored
        /// lists, and forgets the first part number.
        /// </summary>
        public override void clear()
        {
            base.clear();
            eventDict.Clear();
            causeDict.Clear();
            actionDict.Clear();

            nextRecord.Data = new List<double?>();
            firstPN = null;
        }


        [MethodHidden]
        public VStats GetVStats(RetrChoices retr)
        {
            // Built once per refresh; the code caches take the dictionaries as they are at that
            // moment, so codes added by setevent, setcause and setactiontaken are included.
            if (needrefresh)
            {
                VStatsOptions vopt = new VStatsOptions
                {
                    Main = State.Main,
                    IsExternalData = true
                };
                vopt.Event = new ECATCache(eventDict.Select(x => x.Value).ToArray());
                vopt.Cause = new ECATCache(causeDict.Select(x => x.Value).ToArray());
                vopt.Action = new ECATCache(actionDict.Select(x => x.Value).ToArray());

                // Standard overrides come from the first part number the script named.
                vopt.LoadStdOverrides(new SPCStandard(State.Ado, State.Cfg, firstPN, "0"));
                vopt.RetrievalInfo = retr.RetrievalOverrides;

                stats = new VStats(vopt, this.Records, -1, -1);

                needrefresh = false;
            }
            return stats;
        }

        protected override void validateRecord()
        {
            // Records without a part number get the "External Data" placeholder, the same key
            // GetDefaultStandard returns; firstPN is only taken from a part number the script set.
            if (string.IsNullOrEmpty(nextRecord.PartNumber))
            {
                nextRecord.PartNumber = "External Data";
            }
            else if (string.IsNullOrEmpty(firstPN))
            {
                firstPN = nextRecord.PartNumber;
            }
        }
        protected override void cleanRecord()
        {
            // Starts a fresh record that carries only the part number, the datetime and a new
            // dictionary with the same trace entries, so later trace edits do not change the
            // previous record; measurements, note, codes and RTF start empty.
            var old = this.nextRecord;
            this.nextRecord = new SPCRecord
            {
                PartNumber = old.PartNumber,
                DateTime = old.DateTime,
                Trace = old.Trace.ToDictionary(x => x.Key, x => x.Value),
            };
            this.nextRecord.Data = new List<double?>();
        }

        protected override SPCStandardKey GetDefaultStandard()
        {
            return new SPCStandardKey("External Data");
        }
    }
}
