/*
 * Collects rows of external data, one pending record at a time, for later retrieval. Script
 * setters fill `nextRecord`. `addrow` gives the row a unique time per key, validates it through
 * the subclass hook, stores it in `Records`, lets the subclass start the next record, and then
 * calls the supplied callback. `ExternalDMS` adds part, process, defect and event fields, gives
 * provisional ids to defects that are not in the cache, and builds a `DStats` from the stored
 * rows. That `DStats` is reused until `addrow` or `clear` sets `needrefresh` again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NLog;

using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Scripting.Commands
{
    //shared base class for both external SPC and DMS
    public abstract class ExternalShared<T, V> : CommandBase
        where T : KeyedDataRecord<V>, new()
        where V : StandardKey
    {
        private readonly Action setUseExternal;

        /// <summary>
        /// Holds the last stored timestamp for each standard key, so `addrow` can tell when two
        /// rows share both key and time.
        /// </summary>
        private Dictionary<V, DateTime> previousDTLookup = new Dictionary<V, DateTime>();

        protected T nextRecord = new T();
        /// <summary>
        /// `GetDStats` rebuilds only while this is true and then resets it.
        /// </summary>
        protected bool needrefresh = true;

        public readonly List<T> Records = new List<T>();
        
        public ExternalShared(DEState state, Action setUseExternal) : base(state) {
            // A row whose datetime is never set gets the time this object was created.
            nextRecord.DateTime = DateTime.Now;
            this.setUseExternal = setUseExternal;
        }

        public string datetime
        {
            get
            {
                return nextRecord.DateTimeDBStr;
            }
            set
            {
                // If parsing fails, the error is reported and the previous `DateTime` is kept.
                var dt = SPCData.SafeDTStrParse(value);
                if (!dt.HasValue)
                {
                    WriteError("Invalid datetime format");
                }
                else
                {
                    nextRecord.DateTime = dt.Value;
                }
            }
        }

        public void settrace(int index, string value)
        {
            // The value is upper-cased; a null value stays null.
            nextRecord.Trace[index] = value?.ToUpper();
        }

        public virtual void clear()
        {
            needrefresh = true;

            Records.Clear();
            // The new pending record also gets the current time, just as in the constructor.
            nextRecord = new T();
            nextRecord.DateTime = DateTime.Now;

            previousDTLookup.Clear();
        }

        public void addrow()
        {
            needrefresh = true;

            var sk = nextRecord.Standard;
            if (!sk.IsValid)
            {
                // The default key is used only for the duplicate-time lookup; the record itself
                // keeps its invalid key.
                sk = GetDefaultStandard();
            }

            //check and make sure that the same key doesn't get the same time twice
            if (previousDTLookup.ContainsKey(sk) && nextRecord.DateTime == previousDTLookup[sk])
            {
                // `ExternalDMS.cleanRecord` carries the shifted time into the next record. So
                // three rows added at 10:00:00 without resetting datetime end up at 10:00:00, then
                // one gap later, then two gaps later.
                nextRecord.DateTime += HSIDate.MinimumRecordGap(State.Cfg);
            }

            //save the key, time a subsecond has been added
            previousDTLookup[sk] = nextRecord.DateTime;

            // Validation runs before the add, so the stored row already has its defaults and event
            // char.
            validateRecord();

            Records.Add(nextRecord);

            // This runs after the add. It replaces `nextRecord` with a new object, so later
            // setters do not change the row just stored.
            cleanRecord();
            
            //switch the flag so the rettreival will use our data instead
            setUseExternal();
        }

        protected abstract V GetDefaultStandard();

        protected abstract void validateRecord();

        protected abstract void cleanRecord();
    }
    
    public class ExternalDMS : ExternalShared<DMSRecord, DMSPartProcKey>
    {
        private DStats stats;

        private DefectCache defectCache;
        /// <summary>
        /// Maps defect descriptions missing from the cache, ignoring case, to provisional ids.
        /// </summary>
        private Dictionary<string, int> tempDefects = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps each event description to its event char. Rows that name a new description add
        /// entries here.
        /// </summary>
        public readonly Dictionary<string, string> eventDict;

        public ExternalDMS(DEState state, Action setUseExternal) : base(state, setUseExternal) {
			defectCache = new DMDLManager((IHSIADO)(State.Ado), State.Cfg).GetCache();
            autosumncu = State.Cfg.GetBool(CfgItem.sumncu);
            // Keeping the first entry of each description group prevents `ToDictionary` from
            // failing on duplicate descriptions.
            eventDict = new DMSEventManager(State.Ado, State.Cfg).GetAll()
                .GroupBy(x => x.Description, StringComparer.OrdinalIgnoreCase)
                .Select(x => x.First())
                .ToDictionary(x => x.Description, y => y.EventChar, StringComparer.OrdinalIgnoreCase);
		}

        public string partno
        {
            get
            {
                return nextRecord.PartNumber;
            }
            set
            {
                nextRecord.PartNumber = value;

                // Setting only one of part or process fills the other with the placeholder.
                if (string.IsNullOrEmpty(nextRecord.Process))
                {
                    nextRecord.Process = "External Data";
                }
            }
        }

        public string process
        {
            get
            {
                return nextRecord.Process;
            }
            set
            {
                nextRecord.Process = value;

                if (string.IsNullOrEmpty(nextRecord.PartNumber))
                {
                    nextRecord.PartNumber = "External Data";
                }
            }
        }

        public int samplesize
        {
            get
            {
                return nextRecord.SampleSize;
            }
            set
            {
                nextRecord.SampleSize = value;
            }
        }
        
        public string note
        {
            get
            {
                return nextRecord.NoteContents;
            }
            set
            {
                nextRecord.NoteContents = value;
            }
        }

        public int ncu
        {
            get
            {
                return nextRecord.NCU;
            }
            set
            {
                nextRecord.NCU = value;
            }
        }

        /// <summary>
        /// Starts from the `sumncu` config value. When true, `adddefect` adds each count to `ncu`.
        /// </summary>
        public bool autosumncu { get; set; }

        /// <summary>
        /// Holds an event description. `validateRecord` turns it into a char, and `cleanRecord`
        /// resets it after each row.
        /// </summary>
        public string @event { get; set; }

        public void adddefect(string description, int count)
        {
            if (defectCache.TryGet(description, out DMDLEntry dd))
            {
                nextRecord.Defects.Add(new DefectEntry()
                {
                    Id = dd.ID,
                    Count = count
                });
            }
            else
            {
                if(!tempDefects.TryGetValue(description, out int defid))
                {
                    var maxId = defectCache.Count == 0 ? 0 : defectCache.IDs.Max();
                    // Example: the cache ids peak at 40 and two provisional defects exist, so a
                    // new description gets 43. A repeated description reuses its first id.
                    defid = maxId + tempDefects.Count + 1;
                    tempDefects.Add(description, defid);
                }

                nextRecord.Defects.Add(new DefectEntry()
                {
                    Id = defid,
                    Count = count
                });              
            }

            if (autosumncu)
            {
                // This goes through the `ncu` property, so it adds to `nextRecord.NCU`.
                ncu += count;
            }
        }

        public override void clear()
        {
            base.clear();

            tempDefects.Clear();
			// After this, new event descriptions are matched and given chars only against entries
			// added by later rows.
			eventDict.Clear();

			// Reloading the cache means later provisional ids are counted from the current highest
			// cached id.
			defectCache = new DMDLManager((IHSIADO)State.Ado, State.Cfg).GetCache();
        }

        [MethodHidden]
        public DStats GetDStats(RetrChoices retr)
        {
            // Repeated calls without new rows return the same `DStats` instance.
            if (needrefresh)
            {
                //ensures no dupe issue on ids
                var defects = defectCache.Concat(tempDefects.Select(x => new DMDLEntry()
                {
                    ID = x.Value,
                    Description = x.Key,
                    Cost = 0
                })).ToArray();

                // `EventDict` is inverted here so it maps each event char back to its description.
                // Provisional defects are merged into the cache as entries with zero cost.
                var options = new DStatsOptions()
                {
                    Main = State.Main,
                    DefectCache = new DefectCache(defects),
                    EventDict = eventDict.ToDictionary(x=>x.Value,y=>y.Key),
                    IsExternalData = true
                };
                options.RetrievalInfo = retr.RetrievalOverrides;
                stats = new DStats(options, Records, -1);
                needrefresh = false;
            }
            return stats;
        }

		protected override void cleanRecord()
		{
			//this method's purpose is to allow chart extensions (adddefect and event) build upon the same record without resetting anything else
			var curr = nextRecord;

			// Part, process, time, sample size and a copy of the trace carry over to the next row.
			// Defects, NCU, note and event do not, because a fresh `DMSRecord` is built.
			nextRecord = new DMSRecord()
			{
				PartNumber = curr.PartNumber,
				Process = curr.Process,
				DateTime = curr.DateTime,
				SampleSize = curr.SampleSize,
                Trace = curr.Trace.ToDictionary(x=>x.Key,y=>y.Value)
			};
            
            // Without this reset, the next row would repeat the previous event unless a new one
            // were set.
            @event = null; //important
		}

		protected override void validateRecord()
		{
			//AUTO-FIX
			if (string.IsNullOrEmpty(nextRecord.PartNumber))
			{
				nextRecord.PartNumber = "External Data";
			}

			//validate events in advance - events - match up to current entiries
			string eventShrt = null;
			if (!string.IsNullOrWhiteSpace(@event))
			{
				// An unknown description gets the first char from `AllEventShorts` that no entry
				// in `eventDict` uses yet.
				if (!eventDict.TryGetValue(@event, out eventShrt))
				{
					//get the list of every possible event first char
					var possibleChars = DMSEventManager.AllEventShorts;

					//if no more charachters are allowed, let them know
					if (possibleChars.Length < eventDict.Count + 1)
					{
						// For example, if five chars exist and five are already in use, the row is
						// stored with no event.
						WriteError("No more dms events are allowed for this dataset");
						eventShrt = null;
					}
					else
					{
						foreach (var eventShrtProspect in possibleChars)
						{
							//see if it is already used
							if (eventDict.Values.Contains(eventShrtProspect))
							{
								continue;
							}

							eventDict.Add(@event, eventShrtProspect);
							eventShrt = eventShrtProspect;
							break;
						}
					}
				}
			}
			// Null means the row has no event: none was set, none could be assigned, or the loop
			// found no free char.
			nextRecord.EventShort = eventShrt;

			//set sumdefects
			nextRecord.SumDefects = nextRecord.Defects.Sum(x => x.Count);

			//AUTO-FIX
			if (string.IsNullOrEmpty(nextRecord.Process))
			{
				nextRecord.Process = "External Data";
			}
		}
        
        protected override DMSPartProcKey GetDefaultStandard()
        {
            // Used by `addrow` when the record's own key is not valid.
            return new DMSPartProcKey("External Data", "External Data");
        }
    }
}
