/*
 * Holds one SPC inspection event as a dictionary of values keyed by SPCDataField and writes it to
 * the live data, aux, note and monitor tables through SQL strings run by the HSIADO object. Typed
 * properties check and normalise values as they come in: dates are reformatted, event, cause and
 * action codes are checked against the ECAT caches, and note text is split into eight chunks. A
 * key that is absent reads back as a default value. StoreData inserts the main row, handles a
 * duplicate key according to DuplicateAction, then adds the aux row, the note and, depending on
 * the mode, the monitor copy. Update rewrites an existing row found by part number and original
 * date time. ToRecord and LoadRecord convert to and from SPCRecord.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;


namespace JalleRio
{
    /// <summary>
    /// Class used to represent one SPC inspection event.
    /// </summary>
    public class SPCData
    {
        /// <summary>
        /// Database connection object
        /// </summary>
        private readonly HSIADO ado;

        /// <summary>
        /// Holds configuration settings
        /// </summary>
        private readonly DRANERELCfg cfg;

        /// <summary>
        /// Cached data table name.
        /// </summary>
        private readonly string dataTbl;

        /// <summary>
        /// Cached aux table name.
        /// </summary>
        private readonly string auxTbl;

        /// <summary>
        /// Cached note table name.
        /// </summary>
        private readonly string noteTbl;

        /// <summary>
        /// Cached monitor table name.
        /// </summary>
        private readonly string monTbl;

        /// <summary>
        /// Cached monitor aux table name.
        /// </summary>
        private readonly string monAuxTbl;

        /// <summary>
        /// Cached event cache.
        /// </summary>
        readonly ECATCache eventCache;

        /// <summary>
        /// Cache cause cache.
        /// </summary>
        readonly ECATCache causeCache;

        /// <summary>
        /// Cached action cache.
        /// </summary>
        readonly ECATCache actionCache;

        /// <summary>
        /// Field values of the event.
        /// </summary>
        private Dictionary<SPCDataField, object> data = new Dictionary<SPCDataField, object>();

        #region Constructor

        /// <summary>
        /// ctor that pulls in required data.
        /// </summary>
        /// <param name="ado">HSIADO object - must not be null</param>
        /// <param name="cfg">DRANERELCfg library - must not be null.</param>
        public SPCData(HSIADO ado, DRANERELCfg cfg)
            : this(ado, cfg, new SPCEventManager(ado, cfg).GetCache(),
            new SPCCauseManager(ado, cfg).GetCache(), new SPCActionManager(ado, cfg).GetCache())
        {
        }

        /// <summary>
        /// Ctor requiring all pull-ins.
        /// </summary>
        /// <param name="ado">HSIADO instance.</param>
        /// <param name="cfg">DRANERELCfg instance.</param>
        /// <param name="eventCache">event cache - must not be null</param>
        /// <param name="causeCache">cause cache - must  not be null</param>
        /// <param name="actionCache">action cache - must not be null</param>
        public SPCData(HSIADO ado, DRANERELCfg cfg, ECATCache eventCache, ECATCache causeCache, ECATCache actionCache)
        {
            // cfg must not be null because it is used straight away to resolve table names; ado is
            // first used when SQL is built or run.
            this.ado = ado;
            this.cfg = cfg;
            // Table names are resolved once here and reused by BuildInsert, insertAuxSql,
            // insertNoteSql and StoreMonitor; Update and insertMonAuxSql call cfg.GetTable again
            // instead.
            dataTbl = cfg.GetTable(TableName.Vdata);
            auxTbl = cfg.GetTable(TableName.Vdat_aux);
            noteTbl = cfg.GetTable(TableName.Vnote);
            monTbl = cfg.GetTable(TableName.Vmon);
            monAuxTbl = cfg.GetTable(TableName.Vmon_aux);
            // The three caches map code numbers to ECATEntry and descriptions back to entries.
            // EventInt, CauseInt and ActionInt reject any code a cache does not contain, and
            // Event, Cause and Action read LongDesc from them.
            this.eventCache = eventCache;
            this.causeCache = causeCache;
            this.actionCache = actionCache;
        }
        #endregion
        #region Properties - standard

        /// <summary>
        /// Part number. Set to null to remove the field.
        /// </summary>
        public string PartNo
        {
            get
            {
                // Reads "" when the part number is unset or was set to null; StoreData treats that
                // as an error and inserts nothing.
                return getStrField(SPCDataField.PARTNO);
            }
            set
            {
                // Stored exactly as given, including null, with no trimming or case change;
                // StandardExists trims and upper-cases its own copy when it queries.
                data[SPCDataField.PARTNO] = value;
            }
        }

        /// <summary>
        /// Date and time in the format we store in the database.
        /// </summary>
        public string Datetime
        {
            get
            {
                // Returns the cleaned date string, or "" when unset or when the last value
                // assigned could not be parsed.
                return getStrField(SPCDataField.DATETIME);
            }
            set
            {
                // Every assignment passes through CleanDateString, so an unparseable value is
                // stored as "" instead of being rejected, and a valid one is normalised to the
                // first 16 characters of DateToStr.
                data[SPCDataField.DATETIME] = CleanDateString(value);
            }
        }

        /// <summary>
        /// Turns value into a long, and then into a date time,
        /// and then back again.  If the date time is improperly
        /// formatted, an empty string will be returned.
        /// </summary>
        public static string CleanDateString(string value)
        {
            // SafeDTStrParse accepts either the numeric database form or any text
            // DateTime.TryParse understands, so both kinds of input come back in the same
            // DateToStr layout.
            var check = SafeDTStrParse(value);
            if (check == null)
            {
                // Bad input gives an empty string, not an exception; the Datetime setter stores
                // that empty string as the field value.
                return "";
            }
            // Cutting to 16 characters fixes the stored precision, and anything finer in
            // DateToStr's output is dropped.
            return DRANERELStrings.DateToStr(check.Value).Substring(0, 16);
        }

        /// <summary>
        /// Handles all cases expecting a proper date time, and
        /// returns null if they pass us junk.
        /// </summary>
        public static DateTime? SafeDTStrParse(string value)
        {
            long fileTime;
            DateTime dt;
            // Null and empty are rejected first so neither reaches either parse call.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            // A string made only of digits is treated as the numeric form and never falls through
            // to DateTime.TryParse, even when one of the checks below rejects it.
            if (long.TryParse(value, out fileTime))
            {
                // Zero and negative numbers are rejected; for example "-5" returns null.
                if (fileTime <= 0)
                {
                    return null;
                }
                // Numeric strings shorter than eight characters are rejected as well, so "1234567"
                // returns null while an eight-digit string is handed to LongToDate.
                if (value.Length < 8)
                {
                    return null;
                }
                try
                {
                    // Any exception thrown by LongToDate is swallowed and reported as null, so
                    // callers only ever see null for bad numeric input.
                    return DRANERELStrings.LongToDate(fileTime);
                }
                catch
                {
                    return null;
                }
            }
            // Text that is not a number is parsed with the current culture's date rules, so the
            // same string can pass or fail depending on the machine's locale settings.
            if (DateTime.TryParse(value, out dt))
            {
                return dt;
            }
            return null;
        }

        /// <summary>
        /// DateTime property.  Return null if unset.
        /// </summary>
        public DateTime? DatetimeObj
        {
            get
            {
                // An unset or rejected date string reads as null rather than as a default date.
                if (string.IsNullOrEmpty(Datetime))
                {
                    return null;
                }
                // Turns the stored string back into a DateTime with StrToDate.
                return DRANERELStrings.StrToDate(Datetime);
            }
            set
            {
                // Null stores "" but leaves the DATETIME key in place, so StoreData later finds an
                // empty string and uses the current time.
                if (value == null)
                {
                    Datetime = "";
                    return;
                }
                // The full DateToStr output goes through the Datetime setter, which parses it
                // again and keeps the first 16 characters.
                Datetime = DRANERELStrings.DateToStr(value.Value);
            }
        }

        /// <summary>
        /// Sets UDL value with the given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetUDL(int index, string value)
        {
            // Null is treated as an empty string, so the UDL is stored as blank rather than
            // removed from the dictionary.
            if (value == null)
            {
                value = "";
            }
            // Values are upper-cased before storage; BuildInsert, the aux insert builders and the
            // update clauses upper-case again, so the database form stays upper case.
            value = value.ToUpper();
            // UDL 2 is limited to a single character; for example "abc" becomes "A".
            if (index == 2 && value.Length > 1)
            {
                value = value.Substring(0, 1);
            }
            else if (value.Length > cfg.GetInt(CfgItem.expanded_db_u))
            {
                // Every other index, and a UDL 2 value of one character or none, is cut to the
                // expanded_db_u configuration length.
                value = value.Substring(0, cfg.GetInt(CfgItem.expanded_db_u));
            }
            // The value is prepared before the range check, but an index below 1 or above
            // MaxTraceField is then dropped without notice, so from here GetUDLEnum only sees
            // indexes in that range.
            if (index >= 1 && index <= cfg.MaxTraceField())
            {
                data[GetUDLEnum(index)] = value;
            }
        }

        /// <summary>
        /// Returns string value for UDL with the given index, or null if
        /// no value is stored in that index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetUDL(int index)
        {
            // Indexes outside 1 to MaxTraceField return "" instead of throwing, and an unset UDL
            // also returns "" through getStrField, so a caller cannot tell unset from blank.
            if (index >= 1 && index <= cfg.MaxTraceField())
            {
                return getStrField(GetUDLEnum(index));
            }
            return "";
        }

        /// <summary>
        /// Maps an index to a UDL enum.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private SPCDataField GetUDLEnum(int index)
        {
            // Maps a trace index to its enum member; GetUDL and SetUDL check the index against
            // MaxTraceField before calling.
            switch (index)
            {
                case 1: return SPCDataField.UDL1;
                case 2: return SPCDataField.UDL2;
                case 3: return SPCDataField.UDL3;
                case 4: return SPCDataField.UDL4;
                case 5: return SPCDataField.UDL5;
                case 6: return SPCDataField.UDL6;
                default:
                    // Indexes 7 to 48 rely on UDL7 through UDL48 being consecutive enum values;
                    // for example index 10 gives UDL7 + 3.
                    if (index >= 7 && index <= 48)
                    {
                        return SPCDataField.UDL7 + (index - 7);
                    }
                    // Any other index, such as 0 or 49, throws.
                    throw new Exception("SPC data field index (" + index + ") out of range");
            }
        }

        /// <summary>
        /// Returns null if no value exists for the given data index.
        /// Otherwise returns the double value for the given index.
        /// </summary>
        public double? GetData(int index)
        {
            // Indexes outside 1 to MaxData return null without reaching GetDataEnum.
            if (index > 0 && index <= cfg.MaxData())
            {
                var field = GetDataEnum(index);
                if (data.ContainsKey(field))
                {
                    // Only a boxed double counts as a value; any other type stored under the key
                    // reads as null.
                    if (data[field] != null && data[field] is double)
                    {
                        return (double)data[field];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the data for that index if value is null, or sets the given index to the value otherwise.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void SetData(int index, double? value)
        {
            // An index outside 1 to MaxData is ignored, so neither a set nor a removal takes
            // place.
            if (index > 0 && index <= cfg.MaxData())
            {
                var field = GetDataEnum(index);
                // Null removes the key, so SubSize inference and the insert builders treat the
                // slot as empty; when the key is already absent nothing happens.
                if (value == null && data.ContainsKey(field))
                {
                    data.Remove(field);
                }
                else if (value != null)
                {
                    // Stored as a plain double, the type GetData checks for.
                    data[field] = value.Value;
                }
            }
        }

        /// <summary>
        /// Returns a list of nullable DoubleS of all the data.
        /// </summary>
        public List<double?> AllData
        {
            get
            {
                // Produces exactly SubSize entries, one per index starting at 1, with null for
                // each missing value; for example SubSize 5 with values only at 1 and 3 gives five
                // entries, three of them null.
                return Enumerable.Range(1, SubSize).Select(x => GetData(x)).ToList();
            }
        }

        /// <summary>
        /// Maps index to SPCDataField
        /// </summary>          
        /// <param name="index"></param>
        /// <returns></returns>
        public static SPCDataField GetDataEnum(int index)
        {
            // Indexes 1 to 8 map onto DATA1 through DATA8 and 9 to 72 onto DATA9 onward, so the
            // two blocks need not sit next to each other in the enum; for example index 12 gives
            // DATA9 + 3.
            if (index >= 1 && index <= 8)
            {
                return SPCDataField.DATA1 + (index - 1);
            }
            if (index >= 9 && index <= 72)
            {
                return SPCDataField.DATA9 + (index - 9);
            }
            // Out-of-range indexes throw; GetData and SetData stay clear of this only while
            // MaxData is at most 72.
            throw new Exception("SPC data field index (" + index + ") out of range");
        }
       
        /// <summary>
        /// Represents the bypass value.
        /// </summary>
        public int Bypass
        {
            get
            {
                // Reads 0 when unset or when the stored value is not an int.
                if (data.ContainsKey(SPCDataField.BYPASS) && data[SPCDataField.BYPASS] is int)
                {
                    return (int)data[SPCDataField.BYPASS];
                }
                return 0;
            }
            set
            {
                // Negative values are ignored and the previous value stays.
                if (value >= 0)
                {
                    data[SPCDataField.BYPASS] = value;
                }
            }
        }

        /// <summary>
        /// Event string. Will return empty string "" if no value is set.  Setting to null
        /// will remove the value.
        /// </summary>
        public string Event
        {
            get { 
                // Code 0 stands for no event, so an unset event reads as "" without a cache
                // lookup.
                if (this.EventInt == 0) 
                {
                    return "";
                }
                // EventInt only keeps codes that ContainsCodeNum finds, which is what this indexer
                // lookup depends on.
                return this.eventCache[this.EventInt].LongDesc; 
            }
            set { 
                // The description is trimmed before lookup; null is passed to the cache as null.
                ECATEntry entry = this.eventCache[value == null ? null : value.Trim()]; 
                if (entry == null) 
                {
                    // An unknown description or null clears the event rather than keeping the old
                    // code.
                    data.Remove(SPCDataField.EVENT);
                }
                else 
                {
                    // Going through EventInt applies the same code check as a direct numeric
                    // assignment.
                    this.EventInt = entry.Codenum;
                } 
            }
        }

        /// <summary>
        /// Underlying field holding the code number for the event - validated - will null
        /// out the value if it doesn't work.
        /// </summary>
        public int EventInt
        {
            get
            {
                if (data.ContainsKey(SPCDataField.EVENT))
                {
                    // Unboxed as int; the only writer of this key in this class is the EventInt
                    // setter.
                    return (int)data[SPCDataField.EVENT];
                }
                return 0;
            }
            set
            {
                // A code the event cache does not contain removes the field, so assigning a bad
                // code also discards a good earlier one.
                if (this.eventCache.ContainsCodeNum(value))
                {
                    data[SPCDataField.EVENT] = value;
                }
                else
                {
                    data.Remove(SPCDataField.EVENT);
                }
            }
        }

        /// <summary>
        /// Cause string. Will return empty string "" if no value is set.  Setting to null
        /// will remove the value.
        /// </summary>
        public string Cause
        {
            get
            {
                // As with Event, code 0 means no cause and reads as "" without touching the cache.
                if (this.CauseInt == 0)
                {
                    return "";
                }
                return this.causeCache[this.CauseInt].LongDesc;
            }
            set
            {
                // Null or an unknown trimmed description clears the cause; a match stores its code
                // through CauseInt.
                ECATEntry entry = this.causeCache[value == null ? null : value.Trim()];
                if (entry == null)
                {
                    data.Remove(SPCDataField.CAUSE);
                }
                else
                {
                    this.CauseInt = entry.Codenum;
                }
            }
        }

        /// <summary>
        /// Underlying field holding the code number for the cause - validated - will null
        /// out the value if it doesn't work.
        /// </summary>
        public int CauseInt
        {
            get
            {
                if (data.ContainsKey(SPCDataField.CAUSE))
                {
                    return (int)data[SPCDataField.CAUSE];
                }
                return 0;
            }
            set
            {
                // A code not in the cause cache removes the field instead of leaving the old one.
                if (this.causeCache.ContainsCodeNum(value))
                {
                    data[SPCDataField.CAUSE] = value;
                }
                else
                {
                    data.Remove(SPCDataField.CAUSE);
                }
            }
        }

        /// <summary>
        /// Action string. Will return empty string "" if no value is set.  Setting to null
        /// will remove the value.
        /// </summary>
        public string Action
        {
            get
            {
                // Code 0 means no action taken and reads as "".
                if (this.ActionInt == 0)
                {
                    return "";
                }
                return this.actionCache[this.ActionInt].LongDesc;
            }
            set
            {
                // Null or an unknown trimmed description clears the action; a match stores its
                // code through ActionInt.
                ECATEntry entry = this.actionCache[value == null ? null : value.Trim()];
                if (entry == null)
                {
                    data.Remove(SPCDataField.ACTIONTAKEN);
                }
                else
                {
                    this.ActionInt = entry.Codenum;
                }
            }
        }

        /// <summary>
        /// Underlying field holding the code number for the action - validated - will null
        /// out the value if it doesn't work.
        /// </summary>
        public int ActionInt
        {
            get
            {
                if (data.ContainsKey(SPCDataField.ACTIONTAKEN))
                {
                    return (int)data[SPCDataField.ACTIONTAKEN];
                }
                return 0;
            }
            set
            {
                // A code not in the action cache removes the field.
                if (this.actionCache.ContainsCodeNum(value))
                {
                    data[SPCDataField.ACTIONTAKEN] = value;
                }
                else
                {
                    data.Remove(SPCDataField.ACTIONTAKEN);
                }
            }
        }

        /// <summary>
        /// RTF field.
        /// </summary>
        public int RTF
        {
            get
            {
                // Reads 0 when unset or not an int; this value goes into the data insert, the note
                // insert and, through the note clauses, the note update, and StoreData compares it
                // with 0 to pick the monitor mode.
                if (data.ContainsKey(SPCDataField.RTF) && data[SPCDataField.RTF] is int)
                {
                    return (int)data[SPCDataField.RTF];
                }
                return 0;
            }
            set
            {
                // Negative values are ignored.
                if (value >= 0)
                {
                    data[SPCDataField.RTF] = value;
                }
            }
        }

        /// <summary>
        /// VFlags field.
        /// </summary>
        public int VFlags
        {
            get
            {
                int vFlags;
                // Starts from the stored flags, or 0 when none are stored.
                if (data.ContainsKey(SPCDataField.VFLAGS) && data[SPCDataField.VFLAGS] is int)
                {
                    vFlags = (int)data[SPCDataField.VFLAGS];
                }
                else
                {
                    vFlags = 0;
                }
                // Bit value 2 is added whenever the note has non-blank text, without being written
                // back; for example stored flags of 5 with a note read as 7. Update uses this bit
                // to decide whether the note row should be kept or deleted.
                if (Note != null && Note.Trim().Length > 0)
                {
                    vFlags |= 2;
                }
                return vFlags;
            }
            set
            {
                // Negative values are ignored; the stored value may lack the note bit, which the
                // getter adds as needed.
                if (value >= 0)
                {
                    data[SPCDataField.VFLAGS] = value;
                }
            }
        }

        /// <summary>
        /// Whether the event is an anchor point.
        /// </summary>
        public bool Anchor
        {
            get
            {
                // Reads through the VFlags getter, while the setter edits the stored flags through
                // setVFlagsBit.
                return DRANERELMath.BitIsSet(VFlags, 8);
            }
            set
            {
                setVFlagsBit(value, 8);
            }
        }

        /// <summary>
        /// Whether the event is using an exponent monitor.
        /// </summary>
        public bool UseExponentMonitor
        {
            get
            {
                // Uses flag value 4 in both the getter and setVFlagsBit.
                return DRANERELMath.BitIsSet(VFlags, 4);
            }
            set
            {
                setVFlagsBit(value, 4);
            }
        }

        /// <summary>
        /// Whether the event is an outlier.
        /// </summary>
        public bool Outlier
        {
            get
            {
                // Uses flag value 1 in both the getter and setVFlagsBit.
                return DRANERELMath.BitIsSet(VFlags, 1);
            }
            set
            {
                setVFlagsBit(value, 1);
            }
        }

        /// <summary>
        /// Sets the VFlags bit.
        /// </summary>
        private void setVFlagsBit(bool value, int num)
        {
            // Works on the stored VFLAGS value rather than the VFlags getter, so toggling another
            // flag never writes the computed note bit into storage.
            int vFlags;
            if (data.ContainsKey(SPCDataField.VFLAGS))
            {
                // The cast expects an int, which is the only type the VFlags setter and this
                // method store.
                vFlags = (int)data[SPCDataField.VFLAGS];
                // num is added or subtracted as a plain value, so it must be a single-bit value
                // such as 1, 4 or 8; checking BitIsSet first stops a bit from being added or
                // removed twice. For example stored 5 with num 4 and value false becomes 1.
                if (value == true)
                {
                    if (!DRANERELMath.BitIsSet(vFlags, num))
                    {
                        vFlags += num;
                    }
                }
                else
                {
                    if (DRANERELMath.BitIsSet(vFlags, num))
                    {
                        vFlags -= num;
                    }
                }
            }
            else
            {
                // With no stored flags, setting a bit stores just that value and clearing one
                // stores 0, so the key exists afterwards either way.
                if (value == true)
                {
                    vFlags = num;
                }
                else
                {
                    vFlags = 0;
                }
            }
            data[SPCDataField.VFLAGS] = vFlags;
        }

        /// <summary>
        /// Represents the subgroup size.
        /// </summary>
        public int SubSize
        {
            get
            {
                // Defaults to 1, so an event with no data values still has a subgroup size of one.
                var field = SPCDataField.SUBSIZE;
                var size = 1;
                if (data.ContainsKey(field))
                {
                    // A stored size wins even if data exists beyond it; a stored value that is not
                    // an int leaves the default of 1 and does not fall back to inference.
                    if (data[field] is int)
                    {
                        size = (int)data[field];
                    }
                }
                else
                {
                    // With no stored size, the highest index up to MaxData that holds a value
                    // becomes the size, gaps included; for example values at 1, 2 and 5 give 5.
                    for (var i = size + 1; i <= cfg.MaxData(); i++)
                    {
                        if (this.GetData(i) != null)
                        {
                            size = i;
                        }
                    }
                }
                return size;
            }
            set
            {
                // Sizes outside 1 to MaxData are ignored, and the previous value, stored or
                // inferred, stays.
                if (value > 0 && value <= cfg.MaxData())
                {
                    data[SPCDataField.SUBSIZE] = value;
                }
            }
        }

        /// <summary>
        /// Note field.
        /// </summary>
        public string Note
        {
            get
            {
                // Returns null until LASTFIELD holds an int, which tells a note that was never set
                // apart from an empty one.
                if (!data.ContainsKey(SPCDataField.LASTFIELD) ||
                    !(data[SPCDataField.LASTFIELD] as int?).HasValue)
                {
                    return null;
                }
                int lastField = (int)data[SPCDataField.LASTFIELD];
                string note = "";
                // Joins S1 up to S{LASTFIELD} in order; each of those chunks must be in the
                // dictionary, which the setter ensures by writing all eight.
                for (int i = 1; i <= lastField; i++)
                {
                    note += data[(SPCDataField)Enum.Parse(typeof(SPCDataField), "S" + i)].ToString();
                }
                return note;
            }
            set
            {
                // Null is stored as an empty note with LASTFIELD 0, which then reads back as ""
                // rather than null.
                string toPack = value;
                if (toPack == null)
                {
                    toPack = "";
                }
                // Text beyond 1894 characters is dropped.
                if (toPack.Length > 1894)
                {
                    toPack = toPack.Substring(0, 1894);
                }
                int lastField = 0;
                // Fills all eight chunk fields in order with up to 238 characters each and blanks
                // the rest, so chunks left from a longer earlier note are cleared. For example 500
                // characters give S1 and S2 of 238, S3 of 24, S4 to S8 empty and LASTFIELD 3.
                for (int i = 1; i <= 8; i++)
                {
                    if (toPack.Length == 0)
                    {
                        data[(SPCDataField)Enum.Parse(typeof(SPCDataField), "S" + i)] = string.Empty;
                    }
                    else
                    {
                        if (toPack.Length > 238)
                        {
                            data[(SPCDataField)Enum.Parse(typeof(SPCDataField), "S" + i)] =
                                toPack.Substring(0, 238);
                            toPack = toPack.Substring(238);
                        }
                        else
                        {
                            data[(SPCDataField)Enum.Parse(typeof(SPCDataField), "S" + i)] = toPack;
                            toPack = string.Empty;
                        }
                        // LASTFIELD records the last chunk that received text, which is where the
                        // getter stops joining.
                        lastField = i;
                    }
                }
                data[SPCDataField.LASTFIELD] = lastField;
            }
        }
        #endregion
        #region Properties - monitor

        /// <summary>
        /// Represents the monitor status.
        /// </summary>
        public string MonitorStatus
        {
            get
            {
                // Stored as given and written only into the monitor row by StoreMonitor.
                return getStrField(SPCDataField.STATUS);
            }
            set
            {
                data[SPCDataField.STATUS] = value;
            }
        }

        /// <summary>
        /// Represents the monitor last record.
        /// </summary>
        public string MonitorLastRecord
        {
            get
            {
                // Stored as given and written only into the monitor row by StoreMonitor.
                return getStrField(SPCDataField.LASTREC);
            }
            set
            {
                data[SPCDataField.LASTREC] = value;
            }
        }

        /// <summary>
        /// Represents the number of decimal places.
        /// </summary>
        public int NumDec
        {
            get
            {
                // The value is stored as an int but read back through its string form, so anything
                // unparseable reads as 0.
                string val = getStrField(SPCDataField.NUMDEC);
                int returnVal = 0;
                if (string.IsNullOrEmpty(val) || !int.TryParse(val, out returnVal))
                {
                    return 0;
                }
                return returnVal;
            }

            set
            {
                // Only 0 to 10 is accepted; when the field is unset StoreMonitor writes 3 instead.
                if (value >= 0 && value <= 10)
                {
                    data[SPCDataField.NUMDEC] = value;
                }
            }
        }

        /// <summary>
        /// Represents the exponent value.
        /// </summary>
        public int Exponent
        {
            get
            {
                string val = getStrField(SPCDataField.EXPO);
                int returnVal = 0;
                // Read back through its string form like NumDec, so anything unparseable reads as
                // 0.
                if (string.IsNullOrEmpty(val) || !int.TryParse(val, out returnVal))
                {
                    return 0;
                }
                return returnVal;
            }
            set
            {
                // Only -99 to 99 is accepted; an unset exponent is written to the monitor as 0.
                if (value > -100 && value < 100)
                {
                    data[SPCDataField.EXPO] = value;
                }
            }
        }
        #endregion
        #region Methods - memory

        /// <summary>
        /// Stores the data into the live tables.
        /// </summary>
        /// <param name="storeMonitor">
        /// 0 = None,
        /// 1 = Enforce piles,
        /// 2 = Enforce and regenerate piles,
        /// 3 = Always save.</param>
        /// <returns>true if successful</returns>
        /// <summary>
        /// Stores the data with the configured default monitor setting (stddefmon); a duplicate
        /// time is moved on as in StoreData(int).
        /// </summary>
        public bool StoreData()
        {
            // Uses the stddefmon configuration value as the monitor mode and moves past duplicate
            // times; only Success maps to true.
            return StoreData(cfg.GetInt(CfgItem.stddefmon), DuplicateAction.Increment) == StoreResult.Success;
        }

        [Obsolete("Use StoreData(int storeMonitor, " + 
            "DuplicateAction duplicateAction)", false)]
        public bool StoreData(int storeMonitor)
        {
            // Same as StoreData() but with an explicit monitor mode; Duplicate and Error both
            // become false.
            return StoreData(storeMonitor, DuplicateAction.Increment) == StoreResult.Success;
        }

        /// <summary>
        /// Stores the data into the live tables.
        /// </summary>
        /// <param name="storeMonitor">
        /// 0 = None,
        /// 1 = Enforce piles,
        /// 2 = Enforce and regenerate piles,
        /// 3 = Always save.</param>
        /// <param name="duplicateAction">controls what to do when there is a duplicate record</param>
        /// <returns>StoreResult</returns>
        public StoreResult StoreData(int storeMonitor, DuplicateAction duplicateAction)
        {
            // A part number is required; without one nothing is written.
            if (string.IsNullOrEmpty(PartNo))
            {
                return StoreResult.Error;
            }
            long fileTime = 0;
            string dateTime = string.Empty;
            // The stored date is read only when the key exists; it may hold "" after a null or
            // unparseable assignment.
            if (data.ContainsKey(SPCDataField.DATETIME))
            {
                dateTime = Datetime;
            }
            // An empty date, or one that is not purely numeric, is replaced by the current time,
            // using the first 16 digits of its numeric form.
            if (dateTime.Length > 0 && long.TryParse(dateTime, out fileTime))
            {
                // do nothing
            }
            else
            {
                fileTime = DRANERELStrings.DateToLong(DateTime.Now);
                dateTime = fileTime.ToString().Substring(0, 16);
            }

            // The date is truncated according to the showtime setting and written back, so the key
            // used by the aux row, the note and the duplicate search matches the inserted row.
            dateTime = DRANERELStrings.GetTruncatedDBDateTime(dateTime,
                cfg.GetInt(CfgItem.showtime));
            data[SPCDataField.DATETIME] = dateTime;
            // sql is kept because StoreMonitor later turns this insert into the monitor insert.
            string sql = BuildInsert(dateTime);
            StoreResult result;
            bool isDupe = false;
            // ExecuteSQL reports through isDupe whether a failure came from an existing key; any
            // other failure ends as Error.
            if (ado.ExecuteSQL(sql, ref isDupe) > 0)
            {
                result = StoreResult.Success;
            }
            else if (isDupe)
            {
                // Return writes nothing more and reports Duplicate so the caller can decide what
                // to do.
                if (duplicateAction == DuplicateAction.Return)
                {
                    return StoreResult.Duplicate;
                }
                // Skip reports Success and returns at once, so no aux, note or monitor rows are
                // written and the existing record is left as it is.
                if (duplicateAction == DuplicateAction.Skip)
                {
                    return StoreResult.Success;
                }
                else if (duplicateAction == DuplicateAction.Replace)
                {
                    // Replace rewrites the existing row through Update without touching the
                    // monitor; if that succeeds, the aux insert, note and monitor steps below
                    // still run.
                    result = Update(false);
                }
                else
                {
                    // Increment starts as Duplicate and changes only if a free time slot is found
                    // within 10000 steps.
                    result = StoreResult.Duplicate;
                    string pnEscaped = ado.FixQuotes(PartNo);
                    while (fileTime.ToString().Length < 17)
                    {
                        fileTime *= 10;
                    }
                    int iter = 0;
                    // Each step moves Datetime forward by the minimum record gap from the previous
                    // step, then counts rows with this part at that time; the first time with no
                    // row is used for the insert.
                    while (iter < 10000)
                    {
                        fileTime = DRANERELStrings.DateToLong(IncrementByMinimumDT());
                        string wherePiece = "PARTNO = '" + pnEscaped + "' And DATETIME = '" +
                            fileTime.ToString().Substring(0, 16) + "'";
                        if (ado.ExecuteCount(SPCDataField.DATETIME.ToString(), dataTbl, wherePiece) == 0)
                        {
                            // Sets both the property and the local, so the aux row and the note
                            // below use the shifted time.
                            Datetime = dateTime = fileTime.ToString().Substring(0, 16);
                            sql = BuildInsert(dateTime);
                            // This second insert is not retried; a failure here ends as Error.
                            if (ado.ExecuteSQL(sql) == 0)
                            {
                                result = StoreResult.Error;
                            }
                            else
                            {
                                result = StoreResult.Success;
                            }
                            break;
                        }
                        iter++;
                    }
                }
            }
            else
            {
                result = StoreResult.Error;
            }
            if (result == StoreResult.Success)
            {
                // An aux row is needed when the subgroup holds more than eight values or any UDL
                // from 7 up to MaxTraceField is non-blank.
                bool hasAux = SubSize > 8;
                if (!hasAux)
                {
                    for (int i = 7; i <= cfg.MaxTraceField(); i++)
                    {
                        // The enum member is found by name, so a UDL member must exist for each
                        // index up to MaxTraceField.
                        var field = (SPCDataField)Enum.Parse(typeof(SPCDataField), "UDL" + i);
                        if (data.ContainsKey(field) && data[field].ToString().Trim().Length > 0)
                        {
                            hasAux = true;
                            break;
                        }
                    }
                }
                string sqlAux = null;
                if (hasAux)
                {
                    string pnEscaped = ado.FixQuotes(PartNo);
                    sqlAux = insertAuxSql(pnEscaped, dateTime);
                    // The aux insert's outcome does not change the returned result.
                    ado.ExecuteSQL(sqlAux);
                }
                // StoreNote writes only when S1 holds text, so an event without a note adds no
                // note row.
                StoreNote();
                // Mode 3 always copies the event to the monitor tables, 2 only when RTF is
                // positive, 1 only when RTF is 0, and any other mode never.
                if (storeMonitor == 3
                    || (storeMonitor == 2 && RTF > 0)
                    || (storeMonitor == 1 && RTF == 0))
                {
                    StoreMonitor(sql, sqlAux, SubSize);
                }
            }
            return result;
        }

        /// <summary>
        /// Increments by the minimum record gap, and
        /// sets the object's Datetime property 
        /// as a side effect
        /// </summary>
        /// <returns></returns>
        public DateTime IncrementByMinimumDT()
        {
            // With no date set, DateTime.MaxValue is returned and Datetime is left unchanged.
            if (string.IsNullOrEmpty(Datetime))
            {
                return DateTime.MaxValue;
            }
            // The gap comes from configuration through MinimumRecordGap; the result is stored in
            // the same 16-character form the Datetime setter produces, so repeated calls keep
            // stepping from the last value.
            DateTime check = DRANERELStrings.StrToDate(Datetime) + DRANERELDate.MinimumRecordGap(cfg);
            Datetime = DRANERELStrings.DateToStr(check).Substring(0, 16);
            return check;
        }

        /// <summary>
        /// Buils the insert string.
        /// </summary>
        /// <param name="datetime">string to use as value for datetime field.</param>
        /// <returns>entire insert string</returns>
        private string BuildInsert(string datetime)
        {
            string pnEscaped = ado.FixQuotes(PartNo);
            // Values are positional, so their order must match the data table's columns: part,
            // date, UDL1, UDL2, bypass, UDL3 to UDL6, event, cause, action, RTF, flags, eight data
            // values and subgroup size.
            string sql = "Insert Into " + dataTbl + " Values('" + pnEscaped + "','" + datetime + "'";
            sql += ",'" + ado.FixQuotes(GetUDL(1)).ToUpper() + "'";
            sql += ",'" + ado.FixQuotes(GetUDL(2)).ToUpper() + "'";
            sql += "," + Bypass;
            sql += ",'" + ado.FixQuotes(GetUDL(3)).ToUpper() + "'";
            sql += ",'" + ado.FixQuotes(GetUDL(4)).ToUpper() + "'";
            sql += ",'" + ado.FixQuotes(GetUDL(5)).ToUpper() + "'";
            sql += ",'" + ado.FixQuotes(GetUDL(6)).ToUpper() + "'";
            // Unset event, cause and action are written as code 0.
            sql += "," + EventInt;
            sql += "," + CauseInt;
            sql += "," + ActionInt;
            sql += "," + RTF;
            // The flags come from the getter, so the note bit is included whenever note text
            // exists.
            sql += "," + VFlags;
            // Only the first eight values belong to this table; each missing one is written as the
            // Sentinel value, and all use the invariant culture so the decimal separator is a
            // point.
            for (int i = 1; i <= 8; i++)
            {
                double? data = GetData(i);
                if (data != null)
                {
                    sql += "," + data.Value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    sql += "," + DRANERELMath.Sentinel().ToString(CultureInfo.InvariantCulture);
                }
            }
            // Subgroup size must stay the last value, because StoreMonitor cuts the statement at
            // its last comma to replace it with the monitor columns.
            sql += "," + SubSize + ")";
            // On Oracle the finished statement is passed through SpaceForEmptyStrings before it is
            // returned.
            if (ado.DBType() == DatabaseProviders.Oracle)
            {
                sql = ado.SpaceForEmptyStrings(sql);
            }
            return sql;
        }

        /// <summary>
        /// Calls the two-arg version of update with the object's date time
        /// as the original date time.
        /// </summary>
        /// <param name="monitor">Whether to hit the monitor as well.</param>
        /// <returns>StoreResult</returns>
        public StoreResult Update(bool monitor)
        {
            // Uses the current DATETIME both as the key and as the new value, so the row is found
            // at its own time; the DATETIME key must already be present.
            return Update(monitor, ado.FixQuotes(data[SPCDataField.DATETIME].ToString()));
        }

        /// <summary>
        /// Does an update as opposed to the other store data method.
        /// </summary>
        /// <param name="monitor">Whether to hit the monitor as well.</param>
        /// <returns>StoreResult</returns>
        public StoreResult Update(bool monitor, string origDT)
        {
            var result = StoreResult.Success;
            string sql = string.Empty;
            string sqlAux = string.Empty;
            // Without both part number and date nothing is changed and Success is returned.
            if (data.ContainsKey(SPCDataField.PARTNO) && data.ContainsKey(SPCDataField.DATETIME))
            {
                string pnEscaped = ado.FixQuotes(data[SPCDataField.PARTNO].ToString());
                string dtEscaped = ado.FixQuotes(data[SPCDataField.DATETIME].ToString());
                // All three SET lists are built from the fields present now, before any statement
                // runs.
                StringBuilder standardSqlBuilder = updateDataValues(pnEscaped, dtEscaped);
                StringBuilder auxSqlBuilder = updateAuxValues();
                StringBuilder noteSqlBuilder = updateNoteValues();
                // Bypass, the three codes, subgroup size and flags are always added, so this list
                // is never empty here.
                if (standardSqlBuilder.Length > 0)
                {
                    // The WHERE uses origDT, so a new DATETIME in the SET list moves the record to
                    // a new time.
                    sql = "Update " + cfg.GetTable(TableName.Vdata) + " Set " +
                        standardSqlBuilder.ToString() + " Where " + SPCDataField.PARTNO.ToString() + " = '" +
                        pnEscaped + "' And " + SPCDataField.DATETIME.ToString() + " = '" + origDT + "'";
                    if (ado.ExecuteSQL(sql) == 0)
                    {
                        result = StoreResult.Error;
                    }
                    else if (monitor)
                    {
                        // The monitor copy is updated only after the main update affected a row,
                        // using the same SET list.
                        sql = "Update " + cfg.GetTable(TableName.Vmon) + " Set " +
                            standardSqlBuilder.ToString() + " Where " + SPCDataField.PARTNO.ToString() + " = '" +
                            pnEscaped + "' And " + SPCDataField.DATETIME.ToString() + " = '" + origDT + "'";
                        if (ado.ExecuteSQL(sql) == 0)
                        {
                            result = StoreResult.Error;
                        }
                    }
                }

                bool onlyDateTime = data.Count == 1 && data.ContainsKey(SPCDataField.DATETIME);

                // If the user added something to aux or unset something that should be added to aux,
                // update aux.
                if (auxSqlBuilder.Length > 0)
                {
                    string auxTableName = cfg.GetTable(TableName.Vdat_aux);
                    // The aux key columns carry an AUX suffix, so the WHERE clause uses PARTNOAUX
                    // and DATETIMEAUX.
                    sql = "Update " + auxTableName + " Set " +
                        auxSqlBuilder.ToString() + " Where " + SPCDataField.PARTNO.ToString() + "AUX = '" +
                        pnEscaped + "' And " + SPCDataField.DATETIME.ToString() + "AUX = '" + origDT + "'";
                    // When no aux row matched, one is inserted from the current values.
                    if (ado.ExecuteSQL(sql) == 0 && !onlyDateTime)
                    {
                        sql = insertAuxSql(pnEscaped, dtEscaped);
                        if (ado.ExecuteSQL(sql) == 0)
                        {
                            result = StoreResult.Error;
                        }
                        else if (monitor)
                        {
                            sql = sql.Replace("Update " + auxTableName + " Set ",
                                "Update " + cfg.GetTable(TableName.Vmon_aux) + " Set ");
                            if (ado.ExecuteSQL(sql) == 0)
                            {
                                // When the monitor statement affects no row, a monitor aux row is
                                // inserted from the current fields.
                                sql = insertMonAuxSql(pnEscaped, dtEscaped);
                                if (ado.ExecuteSQL(sql) == 0)
                                {
                                    result = StoreResult.Error;
                                }
                            }
                        }
                    }
                    else if (monitor)
                    {
                        // When the aux update found its row, the monitor aux row gets the same SET
                        // list and is inserted if it has no row to update.
                        sql = "Update " + cfg.GetTable(TableName.Vmon_aux) + " Set " +
                            auxSqlBuilder.ToString() + " Where " + SPCDataField.PARTNO.ToString() + "AUX = '" +
                            pnEscaped + "' And " + SPCDataField.DATETIME.ToString() + "AUX = '" + origDT + "'";
                        if (ado.ExecuteSQL(sql) == 0 && !onlyDateTime)
                        {
                            sql = insertMonAuxSql(pnEscaped, dtEscaped);
                            if (ado.ExecuteSQL(sql) == 0)
                            {
                                result = StoreResult.Error;
                            }
                        }
                    }
                }
                else
                {
                    // An empty aux SET list means nothing belongs in aux, so any aux row at the
                    // original time is deleted, along with its monitor copy when monitor is true;
                    // the outcome of these deletes is not checked.
                    sql = "Delete from " + cfg.GetTable(TableName.Vdat_aux) + " Where " +
                        SPCDataField.PARTNO.ToString() + "AUX  = '" + pnEscaped + "' And " +
                        SPCDataField.DATETIME.ToString() + "AUX  = '" + origDT + "'";
                    ado.ExecuteSQL(sql);
                    if (monitor)
                    {
                        sql = "Delete from " + cfg.GetTable(TableName.Vmon_aux) + " Where " +
                            SPCDataField.PARTNO.ToString() + "AUX  = '" + pnEscaped + "' And " +
                            SPCDataField.DATETIME.ToString() + "AUX  = '" + origDT + "'";
                        ado.ExecuteSQL(sql);
                    }
                }

                // If the note should exist update it if possible, or add it otherwise.
                if ((VFlags & (1 << 1)) == (1 << 1))
                {
                    // Bit value 2 of the computed flags, present whenever note text exists, means
                    // the note row should exist; it is updated in place and inserted when no row
                    // matched.
                    sql = "Update " + cfg.GetTable(TableName.Vnote) + " Set " +
                        noteSqlBuilder.ToString() + " Where " + SPCDataField.PARTNO.ToString() + " = '" +
                        pnEscaped + "' And " + SPCDataField.DATETIME.ToString() + " = '" + origDT + "'";
                    if (ado.ExecuteSQL(sql) == 0 && !onlyDateTime)
                    {
                        if (ado.ExecuteSQL(insertNoteSql(pnEscaped, dtEscaped)) == 0)
                        {
                            result = StoreResult.Error;
                        }
                    }
                }
                // Otherwise, delete any existing note.
                else if ((VFlags & (1 << 1)) == 0)
                {
                    // Without the note bit, any note row at the original time is deleted; notes
                    // are never written to the monitor.
                    sql = "Delete from " + cfg.GetTable(TableName.Vnote) + " Where " +
                        SPCDataField.PARTNO.ToString() + " = '" + pnEscaped + "' And " +
                        SPCDataField.DATETIME.ToString() + " = '" + origDT + "'";
                    ado.ExecuteSQL(sql);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds insert string for the aux.
        /// </summary>
        /// <param name="pn">Pn to add.</param>
        /// <param name="dt">DT to add.</param>
        /// <returns>SQL Insert statement for the aux table.</returns>
        private string insertAuxSql(string pn, string dt)
        {
            // Values are positional and their count depends on MaxTraceField and MaxData, so the
            // aux table needs matching columns: part, date, INT1, UDL7 onward, DATA9 onward, DBL1
            // to DBL9, LNG1, LNG2, STR1, STR2 and INT2.
            string sql = "Insert Into " + auxTbl + " Values('" + pn + "','" + dt + "'";

            // Numeric extras default to 0 and string extras to an empty string when absent.
            if (data.ContainsKey(SPCDataField.INT1))
            {
                sql += "," + data[SPCDataField.INT1].ToString();
            }
            else
            {
                sql += ",0";
            }

            // Trace values come through GetUDL, so unset ones are written as empty strings, and
            // all are upper-cased.
            for (int i = 7; i <= this.cfg.MaxTraceField(); i++)
            {
                sql += ",'" + this.ado.FixQuotes(this.GetUDL(i)).ToUpper() + "'";
            }

            int index = 0;
            // Data slots from 9 are reached by offset from DATA9 rather than through GetDataEnum;
            // each missing slot gets the Sentinel value, as in BuildInsert.
            for (int i = 9; i <= this.cfg.MaxData(); i++)
            {
                SPCDataField field = SPCDataField.DATA9 + index;
                if (data.ContainsKey(field))
                {
                    sql += "," + Convert.ToString(data[field], CultureInfo.InvariantCulture);
                }
                else
                {
                    sql += "," + DRANERELMath.Sentinel().ToString(CultureInfo.InvariantCulture);
                }
                index++;
            }

            if (data.ContainsKey(SPCDataField.DBL1))
            {
                sql += "," + data[SPCDataField.DBL1].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL2))
            {
                sql += "," + data[SPCDataField.DBL2].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL3))
            {
                sql += "," + data[SPCDataField.DBL3].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL4))
            {
                sql += "," + data[SPCDataField.DBL4].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL5))
            {
                sql += "," + data[SPCDataField.DBL5].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL6))
            {
                sql += "," + data[SPCDataField.DBL6].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL7))
            {
                sql += "," + data[SPCDataField.DBL7].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL8))
            {
                sql += "," + data[SPCDataField.DBL8].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL9))
            {
                sql += "," + data[SPCDataField.DBL9].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.LNG1))
            {
                sql += "," + data[SPCDataField.LNG1].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.LNG2))
            {
                sql += "," + data[SPCDataField.LNG2].ToString();
            }
            else
            {
                sql += ",0";
            }

            // String extras are quoted and passed through FixQuotes.
            if (data.ContainsKey(SPCDataField.STR1))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.STR1].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }

            if (data.ContainsKey(SPCDataField.STR2))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.STR2].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }

            if (data.ContainsKey(SPCDataField.INT2))
            {
                sql += "," + data[SPCDataField.INT2].ToString();
            }
            else
            {
                sql += ",0";
            }

            sql += ")";

            if (ado.DBType() == DatabaseProviders.Oracle)
            {
                sql = ado.SpaceForEmptyStrings(sql);
            }
            return sql;
        }

        /// <summary>
        /// Builds insert string for the monitor aux.
        /// </summary>
        /// <param name="pn">PN to add.</param>
        /// <param name="dt">DT to add.</param>
        /// <returns>SQL Insert statement for the mon_aux table.</returns>
        private string insertMonAuxSql(string pn, string dt)
        {
            // Builds the same positional layout as insertAuxSql but for the monitor aux table,
            // whose name is looked up on every call.
            string sql = "Insert Into " + cfg.GetTable(TableName.Vmon_aux) + " Values('" + pn + "','" + dt + "'";

            if (data.ContainsKey(SPCDataField.INT1))
            {
                sql += "," + data[SPCDataField.INT1].ToString();
            }
            else
            {
                sql += ",0";
            }

            for (int i = 7; i <= cfg.MaxTraceField(); i++)
            {
                sql += ",'" + ado.FixQuotes(GetUDL(i)).ToUpper() + "'";
            }

            int index = 0;
            for (int i = 9; i <= cfg.MaxData(); i++)
            {
                SPCDataField field = SPCDataField.DATA9 + index;
                if (data.ContainsKey(field))
                {
                    sql += "," + Convert.ToString(data[field], CultureInfo.InvariantCulture);
                }
                else
                {
                    sql += "," + DRANERELMath.Sentinel().ToString(CultureInfo.InvariantCulture);
                }
                index++;
            }

            if (data.ContainsKey(SPCDataField.DBL1))
            {
                sql += "," + data[SPCDataField.DBL1].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL2))
            {
                sql += "," + data[SPCDataField.DBL2].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL3))
            {
                sql += "," + data[SPCDataField.DBL3].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL4))
            {
                sql += "," + data[SPCDataField.DBL4].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL5))
            {
                sql += "," + data[SPCDataField.DBL5].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL6))
            {
                sql += "," + data[SPCDataField.DBL6].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL7))
            {
                sql += "," + data[SPCDataField.DBL7].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL8))
            {
                sql += "," + data[SPCDataField.DBL8].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.DBL9))
            {
                sql += "," + data[SPCDataField.DBL9].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.LNG1))
            {
                sql += "," + data[SPCDataField.LNG1].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.LNG2))
            {
                sql += "," + data[SPCDataField.LNG2].ToString();
            }
            else
            {
                sql += ",0";
            }

            if (data.ContainsKey(SPCDataField.STR1))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.STR1].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }

            if (data.ContainsKey(SPCDataField.STR2))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.STR2].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }

            if (data.ContainsKey(SPCDataField.INT2))
            {
                sql += "," + data[SPCDataField.INT2].ToString();
            }
            else
            {
                sql += ",0";
            }

            sql += ")";

            if (ado.DBType() == DatabaseProviders.Oracle)
            {
                sql = ado.SpaceForEmptyStrings(sql);
            }
            return sql;
        }

        /// <summary>
        /// Stores the note if it exists.
        /// </summary>
        /// <returns></returns>
        private bool StoreNote()
        {
            // A note is written only when part, date and a non-empty S1 exist; an empty note
            // leaves S1 blank and skips the insert.
            if (data.ContainsKey(SPCDataField.PARTNO) &&
                data.ContainsKey(SPCDataField.DATETIME) &&
                data.ContainsKey(SPCDataField.S1) &&
                data[SPCDataField.S1].ToString().Length > 0)
            {
                string pnEscaped = ado.FixQuotes(data[SPCDataField.PARTNO].ToString());
                string dtEscaped = ado.FixQuotes(data[SPCDataField.DATETIME].ToString());
                string sql = insertNoteSql(pnEscaped, dtEscaped);
                // When the insert affects no row, the note at that key is deleted and the insert
                // is tried once more.
                if (ado.ExecuteSQL(sql) > 0)
                {
                    return true;
                }
                else
                {
                    string delSQL = "Delete From " + noteTbl + " Where " +
                        SPCDataField.PARTNO.ToString() + " = '" + pnEscaped + "' And " +
                        SPCDataField.DATETIME.ToString() + " = '" + dtEscaped + "'";
                    // Because of short-circuiting, the second insert runs only when the delete
                    // removed at least one row.
                    bool secondTryWorks = (ado.ExecuteSQL(delSQL) > 0) && (ado.ExecuteSQL(sql) > 0);
                    return secondTryWorks;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates insert statement for the note.
        /// </summary>
        /// <param name="pn">PN to add.</param>
        /// <param name="dt">DT to add.</param>
        /// <returns></returns>
        private string insertNoteSql(string pn, string dt)
        {
            // Values are positional: part, date, S1 to S8, LASTFIELD and RTF; absent chunks become
            // empty strings and absent counts 0.
            string sql = "Insert Into " + noteTbl + " Values('" + pn + "','" + dt + "'";
            if (data.ContainsKey(SPCDataField.S1))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S1].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.S2))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S2].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.S3))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S3].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.S4))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S4].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.S5))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S5].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.S6))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S6].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.S7))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S7].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.S8))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.S8].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            // LASTFIELD and RTF are written unquoted as numbers.
            if (data.ContainsKey(SPCDataField.LASTFIELD))
            {
                sql += "," + data[SPCDataField.LASTFIELD].ToString();
            }
            else
            {
                sql += ",0";
            }
            if (data.ContainsKey(SPCDataField.RTF))
            {
                sql += "," + data[SPCDataField.RTF].ToString();
            }
            else
            {
                sql += ",0";
            }
            sql += ")";
            if (ado.DBType() == DatabaseProviders.Oracle)
            {
                sql = ado.SpaceForEmptyStrings(sql);
            }
            return sql;
        }

        /// <summary>
        /// Inserts the event into the monitor.
        /// </summary>
        /// <param name="sql">SQL string to insert into the live data.</param>
        /// <param name="sqlAux">SQL string to insert into live data aux.  Mat be blank if
        /// there is no need to adjust the aux table.</param>
        /// <param name="subSize">Subgroup size."/></param>
        /// <returns>true if successful</returns>
        private bool StoreMonitor(string sql, string sqlAux, int subSize)
        {
            // Turns the live-data insert into the monitor insert by swapping the table name in
            // front of Values.
            sql = sql.Replace(dataTbl + " Values('", monTbl + " Values('");
            // Everything from the last comma is the subgroup size and closing parenthesis added by
            // BuildInsert; it is cut off here and rebuilt below.
            int loc = sql.LastIndexOf(',');
            sql = sql.Substring(0, loc);
            // Monitor columns follow the shared ones: status, last record, decimal places (3 when
            // unset), subgroup size and exponent (0 when unset).
            if (data.ContainsKey(SPCDataField.STATUS))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.STATUS].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.LASTREC))
            {
                sql += ",'" + ado.FixQuotes(data[SPCDataField.LASTREC].ToString()) + "'";
            }
            else
            {
                sql += ",''";
            }
            if (data.ContainsKey(SPCDataField.NUMDEC))
            {
                sql += "," + data[SPCDataField.NUMDEC].ToString();
            }
            else
            {
                sql += ",3";
            }
            sql += "," + subSize.ToString();
            if (data.ContainsKey(SPCDataField.EXPO))
            {
                sql += "," + data[SPCDataField.EXPO].ToString();
            }
            else
            {
                sql += ",0";
            }
            sql += ")";
            // A given aux insert is pointed at the monitor aux table the same way.
            if (!string.IsNullOrEmpty(sqlAux))
            {
                sqlAux = sqlAux.Replace(auxTbl + " Values('", monAuxTbl + " Values('");
            }
            // The rebuilt main statement can again hold empty strings, so on Oracle it goes
            // through SpaceForEmptyStrings once more.
            if (ado.DBType() == DatabaseProviders.Oracle)
            {
                sql = ado.SpaceForEmptyStrings(sql);
                sqlAux = ado.SpaceForEmptyStrings(sqlAux);
            }
            // Succeeds only if the monitor insert affects a row and the aux insert, when present,
            // does too; the aux insert is skipped when the main one fails.
            if (ado.ExecuteSQL(sql) > 0 && (string.IsNullOrEmpty(sqlAux) || ado.ExecuteSQL(sqlAux) > 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the main part of the update request.
        /// </summary>
        /// <param name="pn">PN from the record to be updated.</param>
        /// <param name="dt">DT from the record to be updated.</param>
        /// <returns></returns>
        private StringBuilder updateDataValues(string pn, string dt)
        {
            StringBuilder sqlBuilder = new StringBuilder();
            // Each helper adds a clause only when its field is in the dictionary, so fields never
            // set keep their database values.
            addUpdateStr(ref sqlBuilder, SPCDataField.PARTNO);
            addUpdateStr(ref sqlBuilder, SPCDataField.DATETIME);
            // UDL values are upper-cased in the clause.
            addUpdateStr(ref sqlBuilder, SPCDataField.UDL1, "", true);
            addUpdateStr(ref sqlBuilder, SPCDataField.UDL2, "", true);
            addUpdateStr(ref sqlBuilder, SPCDataField.UDL3, "", true);
            addUpdateStr(ref sqlBuilder, SPCDataField.UDL4, "", true);
            addUpdateStr(ref sqlBuilder, SPCDataField.UDL5, "", true);
            addUpdateStr(ref sqlBuilder, SPCDataField.UDL6, "", true);
            // These pass computed property values instead of dictionary entries, so they are
            // always written, with 0 or the inferred size when unset.
            addUpdate(ref sqlBuilder, SPCDataField.BYPASS, Bypass, false);
            addUpdate(ref sqlBuilder, SPCDataField.EVENT, EventInt, false);
            addUpdate(ref sqlBuilder, SPCDataField.CAUSE, CauseInt, false);
            addUpdate(ref sqlBuilder, SPCDataField.ACTIONTAKEN, ActionInt, false);
            addUpdate(ref sqlBuilder, SPCDataField.SUBSIZE, SubSize, false);
            // Data values go unquoted and only when present; a value removed with SetData keeps
            // its old database value.
            addUpdate(ref sqlBuilder, SPCDataField.DATA1);
            addUpdate(ref sqlBuilder, SPCDataField.DATA2);
            addUpdate(ref sqlBuilder, SPCDataField.DATA3);
            addUpdate(ref sqlBuilder, SPCDataField.DATA4);
            addUpdate(ref sqlBuilder, SPCDataField.DATA5);
            addUpdate(ref sqlBuilder, SPCDataField.DATA6);
            addUpdate(ref sqlBuilder, SPCDataField.DATA7);
            addUpdate(ref sqlBuilder, SPCDataField.DATA8);
            // Flags come from the getter, so the note bit is included.
            addUpdate(ref sqlBuilder, SPCDataField.VFLAGS, VFlags, false);
            // On Oracle the whole list is rebuilt through SpaceForEmptyStrings.
            if (ado.DBType() == DatabaseProviders.Oracle)
            {
                string sql = sqlBuilder.ToString();
                sqlBuilder = new StringBuilder();
                sqlBuilder.Append(ado.SpaceForEmptyStrings(sql));
            }
            return sqlBuilder;
        }

        /// <summary>
        /// Puts together the update string for the aux table.
        /// </summary>
        /// <returns></returns>
        private StringBuilder updateAuxValues()
        {
            StringBuilder sqlBuilder = new StringBuilder();
            int test;
            int testIndex = 0;
            bool hasAux = false;
            // UDL7 up to MaxTraceField are found by offset from UDL7; each present one gets a
            // clause, blank or not, but only a non-blank one makes aux needed.
            for (int i = 7; i <= cfg.MaxTraceField(); i++)
            {
                test = (int)SPCDataField.UDL7 + testIndex;
                testIndex++;
                SPCDataField enumToTest = (SPCDataField)test;
                if (data.ContainsKey(enumToTest))
                {
                    if (data[enumToTest].ToString().Trim().Length > 0)
                    {
                        addUpdateStr(ref sqlBuilder, enumToTest, "", true);
                        hasAux = true;
                    }
                    else
                    {
                        addUpdateStr(ref sqlBuilder, enumToTest, "", true);
                    }
                }
            }
            testIndex = 0;
            // Any present data value from DATA9 up to MaxData makes aux needed and is written
            // quoted.
            for (int i = 9; i <= cfg.MaxData(); i++)
            {
                test = (int)SPCDataField.DATA9 + testIndex;
                testIndex++;
                SPCDataField enumToTest = (SPCDataField)test;
                if (data.ContainsKey(enumToTest))
                {
                    hasAux = true;
                    addUpdateStr(ref sqlBuilder, enumToTest);
                }
            }
            // Key columns and extra aux fields are added only when aux is needed; otherwise the
            // builder is emptied, which makes Update delete the aux rows.
            if (hasAux || this.SubSize > 8)
            {
                // Key columns take the AUX suffix, for example PARTNOAUX.
                addUpdateStr(ref sqlBuilder, SPCDataField.PARTNO, "AUX", false);
                addUpdateStr(ref sqlBuilder, SPCDataField.DATETIME, "AUX", false);
                addUpdate(ref sqlBuilder, SPCDataField.DBL1);
                addUpdate(ref sqlBuilder, SPCDataField.DBL2);
                addUpdate(ref sqlBuilder, SPCDataField.DBL3);
                addUpdate(ref sqlBuilder, SPCDataField.DBL4);
                addUpdate(ref sqlBuilder, SPCDataField.DBL5);
                addUpdate(ref sqlBuilder, SPCDataField.DBL6);
                addUpdate(ref sqlBuilder, SPCDataField.DBL7);
                addUpdate(ref sqlBuilder, SPCDataField.DBL8);
                addUpdate(ref sqlBuilder, SPCDataField.DBL9);
                addUpdate(ref sqlBuilder, SPCDataField.INT1);
                addUpdate(ref sqlBuilder, SPCDataField.INT2);
                addUpdate(ref sqlBuilder, SPCDataField.LNG1);
                addUpdate(ref sqlBuilder, SPCDataField.LNG2);
                addUpdateStr(ref sqlBuilder, SPCDataField.STR1);
                addUpdateStr(ref sqlBuilder, SPCDataField.STR2);
            }
            else
            {
                sqlBuilder = new StringBuilder();
            }
            return sqlBuilder;
        }

        /// <summary>
        /// Creates the update string for note fields.
        /// </summary>
        /// <returns></returns>
        private StringBuilder updateNoteValues()
        {
            // Every note clause, numeric or not, is quoted; fields absent from the dictionary are
            // left out.
            StringBuilder sqlBuilder = new StringBuilder();
            addUpdateStr(ref sqlBuilder, SPCDataField.PARTNO);
            addUpdateStr(ref sqlBuilder, SPCDataField.DATETIME);
            addUpdateStr(ref sqlBuilder, SPCDataField.S1);
            addUpdateStr(ref sqlBuilder, SPCDataField.S2);
            addUpdateStr(ref sqlBuilder, SPCDataField.S3);
            addUpdateStr(ref sqlBuilder, SPCDataField.S4);
            addUpdateStr(ref sqlBuilder, SPCDataField.S5);
            addUpdateStr(ref sqlBuilder, SPCDataField.S6);
            addUpdateStr(ref sqlBuilder, SPCDataField.S7);
            addUpdateStr(ref sqlBuilder, SPCDataField.S8);
            addUpdateStr(ref sqlBuilder, SPCDataField.LASTFIELD);
            addUpdateStr(ref sqlBuilder, SPCDataField.RTF);
            return sqlBuilder;
        }

        /// <summary>
        /// Generic helper method to update sql.  Accepts any value
        /// of object type - uses ToString to get the string value
        /// for the object.
        /// </summary>        
        private void addUpdate(ref StringBuilder sqlBuilder, SPCDataField dataField, string addToField = "",
            bool uppercase = false)
        {
            // Adds an unquoted clause only for a field present in the dictionary.
            if (data.ContainsKey(dataField))
            {
                addUpdate(ref sqlBuilder, dataField, data[dataField], false, addToField, uppercase);
            }
        }

        /// <summary>
        /// Private helper method.
        /// </summary>
        /// <param name="sqlBuilder"></param>
        /// <param name="field"></param>
        /// <param name="value"></param>
        private void addUpdate(ref StringBuilder sqlBuilder, SPCDataField field, object value, bool isStr, string addToField = "", bool uppercase = false)
        {
            // A null value adds no clause at all.
            if (value != null)
            {
                // Clauses are joined with a comma and a space; the first has no leading comma.
                if (sqlBuilder.Length > 0)
                {
                    sqlBuilder.Append(", ");
                }
                sqlBuilder.Append(field.ToString());
                sqlBuilder.Append(addToField);
                sqlBuilder.Append(" = ");
                if (isStr)
                {
                    sqlBuilder.Append("'");
                }
                // Values are formatted with the invariant culture, so doubles use a point, and
                // quotes are escaped through FixQuotes.
                string toPut = ado.FixQuotes(Convert.ToString(value, CultureInfo.InvariantCulture));
                // An empty value becomes a single space; for example a blank UDL3 gives UDL3 = '
                // '.
                if (toPut.Length == 0)
                {
                    toPut = " ";
                }
                // Upper-casing happens after escaping and after the empty-to-space step.
                if (uppercase)
                {
                    toPut = toPut.ToUpper();
                }
                sqlBuilder.Append(toPut);
                if (isStr)
                {
                    sqlBuilder.Append("'");
                }
            }
        }

        /// <summary>
        /// Convenience method for updating a field based on the SPCDataField.
        /// </summary>
        /// <param name="dataField">The field being updated.</param>
        private void addUpdateStr(ref StringBuilder sqlBuilder, SPCDataField dataField, string addToField = "",
            bool uppercase = false)
        {
            // Same as addUpdate but the value is placed inside single quotes.
            if (data.ContainsKey(dataField))
            {
                addUpdate(ref sqlBuilder, dataField, data[dataField], true, addToField, uppercase);
            }
        }
        #endregion

        /// <summary>
        /// Sets out the most recent error from the ADO
        /// object to the given string parameter.
        /// </summary>
        /// <param name="error">error - NULL if no error or false return value</param>
        /// <param name="clearerror">pass true to clear the errors</param>
        /// <returns>false if no error exists, true otherwise</returns>
        public bool TryGetAdoError(out string error, bool clearerror)
        {
            // error stays null when the ADO object reports no error.
            error = null;
            if (this.ado.HasError())
            {
                // clearerror is passed on to ErrorMessage along with the request for the message.
                error = ado.ErrorMessage(clearerror);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns whether the current part number exists.
        /// </summary>
        public bool StandardExists()
        {
            // Checks the current PartNo; an unset part number gives false.
            return this.StandardExists(this.PartNo);
        }

        /// <summary>
        /// Returns whether the given part number exists.
        /// </summary>
        public bool StandardExists(string partno)
        {
            return StandardExists(ado, cfg, partno);
        }

        /// <summary>
        /// Can be used to check for table existence.
        /// </summary>
        public static bool StandardExists(HSIADO ado, DRANERELCfg cfg, string partno)
        {
            // A null or empty part number never matches.
            if (string.IsNullOrEmpty(partno))
            {
                return false;
            }
            string vstds = cfg.GetTable(TableName.Vstds);
            // Matches case-insensitively on the trimmed part number and is true only for exactly
            // one row, so zero or several matches give false.
            return ado.ExecuteCount("PARTNO", vstds,
                "UPPER(PARTNO) = '" + ado.FixQuotes(partno.Trim()).ToUpper() + "'") == 1;
        }

        /// <summary>
        /// Clears all data.
        /// </summary>
        public void Clear()
        {
            // Only the field values are dropped; caches, configuration and table names stay, so
            // the object can be reused for another event.
            data = new Dictionary<SPCDataField, object>();
        }

        /// <summary>
        /// Return string value of the given field, or empty string if not found.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        private string getStrField(SPCDataField field)
        {
            // Missing and null both read as "", and any stored type is turned into text with
            // ToString.
            if (data.ContainsKey(field) && data[field] != null)
            {
                return data[field].ToString();
            }
            return "";
        }

        /// <summary>
        /// Converts this object to an SPC record.
        /// </summary>
        /// <returns>An SPC record containing the retrieved DATA information.</returns>
        public SPCRecord ToRecord()
        {
            // An unset date becomes DateTime.MinValue, NoteContents may be null when no note was
            // ever set, and Data holds SubSize entries.
            SPCRecord record = new SPCRecord
            {
                PartNumber = this.PartNo,
                DateTime = this.DatetimeObj ?? DateTime.MinValue,
                SubgroupSize = this.SubSize,
                Event = this.EventInt,
                Cause = this.CauseInt,
                ActionTaken = this.ActionInt,
                Bypass = this.Bypass,
                RTF = this.RTF,
                VFlags = this.VFlags,
                NoteContents = this.Note,
                Data = this.AllData,
            };
            return record;
        }

        /// <summary>
        /// Loads the values in the given SPC Record into the current data.
        /// </summary>
        /// <param name="record">An SPC record containing the retrieved DATA information,
        /// etc.</param>
        public void LoadRecord(SPCRecord record)
        {
            // Each value goes through its property setter, so the usual checks apply: an unknown
            // event, cause or action code is removed, and an out-of-range size or negative count
            // is ignored and leaves the earlier value.
            this.PartNo = record.PartNumber;
            this.DatetimeObj = record.DateTime;
            this.SubSize = record.SubgroupSize;
            this.EventInt = record.Event;
            this.CauseInt = record.Cause;
            this.ActionInt = record.ActionTaken;
            this.RTF = record.RTF;
            this.Bypass = record.Bypass;
            // VFlags is set before Note; the note bit is then reported by the getter whenever the
            // note has text.
            this.VFlags = record.VFlags;
            this.Note = record.NoteContents;
            // Trace entries are keyed by UDL index and go through SetUDL's upper-casing and
            // truncation.
            foreach (KeyValuePair<int, string> item in record.Trace)
            {
                this.SetUDL(item.Key, item.Value);
            }
            // record.Data is zero-based while data indexes start at 1, and null entries remove the
            // value. Nothing is cleared first, so data slots beyond the record's list and fields
            // it does not carry keep what was there.
            for (int i = 0; i < record.Data.Count; i++)
            {
                SetData(i + 1, record.Data[i]);
            }
        }
    }
}
