/*
 * Holds one data point as a map of field values and writes it to the data, auxiliary and note
 * tables using SQL built as strings. The constructor resolves table names, builds a
 * description-to-character event map and loads the defect description-to-ID map, and those two
 * maps decide which event and defect values the setters accept. Callers fill fields through the
 * properties, SetUDL and SetDefectID/SetDefectCount, or through LoadRecord, then call StoreData to
 * insert a row or Update to rewrite one. StoreData handles key collisions according to its
 * DuplicateAction, and after a successful insert it writes trace fields from 7 upward and the
 * note. Update, and StoreData on every path that does not return early, finish by zeroing the
 * defect counts so the same object can be reused.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace JalleRio
{
    public class DMSData
    {
        /// <summary>
        /// Every query goes through ado. cfg supplies table names and settings such as the trace
        /// field limit, field width and time precision.
        /// </summary>
        private HSIADO ado;
        private HSICfg cfg;
        /// <summary>
        /// Holds each field value set so far, with mixed boxed types: strings, int defect IDs,
        /// double counts and sizes, and a char for EVENT when it is set through EventChar. A
        /// missing key means the field is unset, and the update builders only write keys that are
        /// present.
        /// </summary>
        private Dictionary<DMSDataField, object> data = new Dictionary<DMSDataField, object>();
        /// <summary>
        /// Table names are resolved once in the constructor and reused for every insert, update and
        /// delete.
        /// </summary>
        private string dataTbl;
        private string auxTbl;
        private string noteTbl;

        /// <summary>
        /// Maps a display description to the event character stored in the EVENT column. The
        /// constructor makes every key unique.
        /// </summary>
        private Dictionary<string, string> events = new Dictionary<string, string>();
        /// <summary>
        /// Maps a defect description to its ID. Keys ignore case, so "Scratch" and "SCRATCH" name
        /// the same defect.
        /// </summary>
        private Dictionary<string, int> dmdl = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public DMSData(HSIADO ado, HSICfg cfg)
        {
            this.ado = ado;
            this.cfg = cfg;
            dataTbl = cfg.GetTable(TableName.Ddata);
            auxTbl = cfg.GetTable(TableName.Ddat_aux);
            noteTbl = cfg.GetTable(TableName.Dnote);

            // This only sets the starting value. Callers may toggle AutoSumNCU afterwards to
            // change how NCU is read.
            this.AutoSumNCU = cfg.GetBool(CfgItem.sumncu);

            DataTable et = ado.GetDataTable("Select EVENTCHAR, EVENTDESCRIPTION From " + this.cfg.GetTable(TableName.Event));
            foreach (DataRow row in et.Rows)
            {
                // Rows where either the character or the description is null are skipped.
                if (row["EVENTDESCRIPTION"] != DBNull.Value && row["EVENTCHAR"] != DBNull.Value)
                {
                    string eventDesc = row["EVENTDESCRIPTION"].ToString().Trim();
                    // A blank description is replaced by the bracketed character. For example,
                    // character A with a blank description becomes the key "[A]".
                    if (eventDesc.Length == 0)
                    {
                        eventDesc = "[" + row["EVENTCHAR"].ToString().Trim() + "]";
                    }
                    // Repeated descriptions get numbered suffixes. The second "Setup" becomes
                    // "Setup (2)" and the third becomes "Setup (3)".
                    if (events.ContainsKey(eventDesc))
                    {
                        int i = 2;
                        while (events.ContainsKey(eventDesc + " (" + i.ToString() + ")"))
                        {
                            i++;
                        }
                        eventDesc = eventDesc + " (" + i.ToString() + ")";
                    }
                    // A database event whose description equals the Bypass text is wrapped in
                    // parentheses, which leaves the plain Bypass key free for the "*" entry added
                    // after the loop.
                    if (eventDesc == Properties.Resources.Bypass)
                    {
                        eventDesc = "(" + eventDesc + ")";
                    }
                    events.Add(eventDesc, row["EVENTCHAR"].ToString());
                }
            }
            events.Add(Properties.Resources.Bypass, "*");

            // Fills dmdl so the defect setters can validate descriptions and IDs from the start.
            RefreshDefects();
        }

        /// <summary>
        /// Reloads the list of valid defects from the database.
        /// </summary>
        public void RefreshDefects()
        {
            // The indexer assignment adds new descriptions and overwrites the IDs of existing
            // ones. Entries that the manager no longer returns are not removed from dmdl.
            DMDLManager manager = new DMDLManager(ado, cfg);
            foreach (DMDLEntry entry in manager.GetAll(true))
            {
                this.dmdl[entry.Description] = entry.ID;
            }
        }

        /// <summary>
        /// The PartNo string of this SPC data point.
        /// </summary>
        public string PartNo
        {
            // Returns an empty string when no part number has been set.
            get { return GetStrField(DMSDataField.PARTNO); }
            set { data[DMSDataField.PARTNO] = value; }
        }

        /// <summary>
        /// The Process string of this SPC data point.
        /// </summary>
        public string Process
        {
            get { return GetStrField(DMSDataField.PROCESS); }
            set { data[DMSDataField.PROCESS] = value; }
        }

        /// <summary>
        /// The DateTime string of this SPC data point.
        /// </summary>
        public string Datetime
        {
            get { return GetStrField(DMSDataField.DATETIME); }
            // Stores the cleaned form of the date string. StoreData and IncrementByMinimumDT read
            // that cleaned form back.
            set { data[DMSDataField.DATETIME] = SPCData.CleanDateString(value); }
        }

        /// <summary>
        /// Populated when the DMS record is loaded. May be null
        /// if the SPC data point does not exist yet.
        /// </summary>
        public DateTime? DatetimeObj
        {
            get
            {
                // An empty Datetime reads as null. Setting null stores "", which leaves the
                // DATETIME key present but empty, so StoreData replaces it with the current time.
                if (String.IsNullOrEmpty(this.Datetime))
                    return null;
                else
                    return this.Datetime.StrToDate();
            }
            set
            {
                if (!value.HasValue)
                    this.Datetime = "";
                else
                    this.Datetime = (value.Value.DateToStr());
            }
        }

        /// <summary>
        /// Sets the specified trace field to the given value.
        /// DMSData supports up to twelve trace fields.
        /// </summary>
        /// <param name="index">Index of the trace field. Indicies 1 through 6 are used for auxillary information. Indicies 7 through 12 are used to store up to six additional trace fields.</param>
        /// <param name="value"></param>
        public void SetUDL(int index, string value)
        {
            // A null value becomes empty and every value is uppercased before it is stored.
            if (String.IsNullOrEmpty(value))
                value = String.Empty;
            value = value.ToUpper();
            string fld = "UDL" + index.ToString();
            // An index above the configured maximum, or one with no matching UDL member, is
            // ignored without any error.
            if (index <= this.cfg.MaxTraceField() && Enum.IsDefined(typeof(DMSDataField), fld))
            {
                DMSDataField field = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld, true);
                // UDL2 keeps only its first character, so "AB" is stored as "A". This check runs
                // before the width limit that applies to the other fields.
                if (field == DMSDataField.UDL2 && value.Length > 1) // H012381: some customers were haveing issues with this.
                {
                    data[field] = value.Substring(0, 1);
                }
                else
                {
                    // Other trace values are cut to the expanded_db_u width. With a width of 20, a
                    // 25-character value keeps its first 20 characters.
                    if (value.Length > this.cfg.GetInt(CfgItem.expanded_db_u))
                    {
                        this.data[field] = value.Substring(0, this.cfg.GetInt(CfgItem.expanded_db_u));
                    }
                    else
                    {
                        this.data[field] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the trace information with the specified trace index.
        /// Indicies 1 through 6 are used for auxillary fields. Indicies 7 through 12 are used for additional trace.
        /// </summary>
        /// <returns></returns>
        public string GetUDL(int index)
        {
            // Uses the same index rules as SetUDL. It returns an empty string for an index out of
            // range or a field that was never set.
            string fld = "UDL" + index.ToString();
            if (index <= this.cfg.MaxTraceField() && Enum.IsDefined(typeof(DMSDataField), fld))
            {
                DMSDataField field = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld, true);
                return GetStrField(field);
            }
            return String.Empty;
        }

        /// <summary>
        /// Fetches the Defect Description using the db column ID number.
        /// </summary>
        /// <returns></returns>
        public string GetDefectDesc(int defectID)
        {
            // The argument is passed to GetDefectID as a slot number from 1 to 20, so it throws
            // outside that range. The ID found in that slot is looked up back to its description,
            // and the result is null when dmdl does not hold that ID.
            int dfctID = this.GetDefectID(defectID);
            if (this.dmdl.ContainsValue(dfctID))
                return this.dmdl.Where(x => x.Value == dfctID).ToList()[0].Key;
            else
                return null;
        }

        /// <summary>
        /// Slots 1 to 20 map to DEFECTID1 through DEFECTID20. An unset slot reads as 0 and any
        /// other index throws.
        /// </summary>
        public int GetDefectID(int index)
        {
            string fld = "DEFECTID" + index.ToString();
            if (index >= 1 && index <= 20)
            {
                DMSDataField field = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld, true);
                if (data.ContainsKey(field))
                    return (int)data[field];
                else
                    return 0;
            }
            else
                throw new Exception("Attempted to access a defect field that doesn't exist.");
        }

        /// <summary>
        /// A count is returned only when its slot also holds an ID. Calling SetDefectCount(3, 5)
        /// without a valid ID in slot 3 still reads as 0, and SumDefects then skips it.
        /// </summary>
        public double GetDefectCount(int index)
        {
            string fld = "DEFECTCNT" + index.ToString();
            string fld2 = "DEFECTID" + index.ToString();
            if (index >= 1 && index <= 20)
            {
                DMSDataField field = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld, true);
                DMSDataField field2 = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld2, true);
                if (data.ContainsKey(field) && data.ContainsKey(field2))
                    return (double)data[field];
                else
                    return 0;
            }
            else
                throw new Exception("Attempted to access a defect field that doesn't exist.");
        }

        /// <summary>
        /// Looks up the trimmed description, ignoring case. A blank description, or an unknown one
        /// when createDefects is false, leaves the slot unchanged.
        /// </summary>
        public void SetDefectID(int index, string description, bool createDefects = false)
        {
            if (index >= 1 && index <= 20)
            {
                int id = -1;
                description = description == null ? "" : description.Trim();
                if (description == "")
                    return;
                if (this.dmdl.ContainsKey(description))
                {
                    id = dmdl[description];
                }
                else if (createDefects)
                {
                    id = AddDefect(description);
                }
                else
                {
                    return; // defect code does not exist. Returning without setting.
                }
                SetDefectID(index, id);
            }
            else
                throw new Exception("Attempted to access a defect field that doesn't exist.");
        }

        public void SetDefectID(int index, int dfctID)
        {
            if (index >= 1 && index <= 20)
            {
                string fld = "DEFECTID" + index.ToString();
                // An ID missing from dmdl is ignored and the slot keeps its previous ID. Only the
                // outer range check throws.
                if (index >= 1 && index <= 20 && this.dmdl.ContainsValue(dfctID))
                {
                    DMSDataField field = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld, true);
                    data[field] = (int)dfctID;
                }
            }
            else
                throw new Exception("Attempted to access a defect field that doesn't exist.");
        }

        public void SetDefectCount(int index, double dfctCnt)
        {
            if (index >= 1 && index <= 20)
            {
                string fld = "DEFECTCNT" + index.ToString();
                // A negative count is ignored and the slot keeps its previous count.
                if (index >= 1 && index <= 20 && dfctCnt >= 0)
                {
                    DMSDataField field = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld, true);
                    data[field] = (double)dfctCnt;
                }
            }
            else
                throw new Exception("Attempted to access a defect field that doesn't exist.");
        }

        public string Event
        {
            get
            {
                // Maps the stored character back to its description through a linear search. It
                // returns "" when EVENT is unset or the character has no description.
                string evChr = GetStrField(DMSDataField.EVENT);
                foreach (string s in this.events.Keys)
                {
                    if (this.events[s] == evChr)
                        return s;
                }
                return "";
            }
            set
            {
                DMSDataField field = DMSDataField.EVENT;
                // A blank value clears EVENT. An unknown description leaves the current event
                // unchanged.
                if (value.IsNullOrWhiteSpace() && data.ContainsKey(field))
                    data.Remove(field);
                if (!value.IsNullOrWhiteSpace() && events.ContainsKey(value.Trim()))
                {
                    data[field] = events[value.Trim()];
                }
            }
        }

        /// <summary>
        /// A char representing the Event in the Database.
        /// Causes a string overflow if is not in DBEvent.
        /// </summary>
        public char EventChar
        {
            get
            {
                DMSDataField field = DMSDataField.EVENT;
                if (data.ContainsKey(field))
                    return (data[field].ToString())[0];
                else
                    return ' ';
            }
            set
            {
                DMSDataField field = DMSDataField.EVENT;
                // Only characters that appear in the event map, or a space, are accepted. A space
                // is stored as a char and written out as " " by BuildInsert.
                if (events.ContainsValue(value.ToString()) || value == ' ')
                {
                    data[field] = value;
                }
            }
        }

        public double SampleSize
        {
            get
            {
                DMSDataField field = DMSDataField.SSIZE;
                double s = 0;
                if (data.ContainsKey(field))
                {
                    // Only a boxed double counts. A value of any other stored type reads as 0.
                    if (data[field] is double)
                        s = (double)data[field];
                }
                return s;
            }
            set
            {
                if (value >= 0)
                    data[DMSDataField.SSIZE] = value;
            }
        }

        public double NCU
        {
            get
            {
                double retVal = 0;
                // With AutoSumNCU on, NCU is the sum of the defect counts and the stored NCU value
                // is ignored.
                if (this.AutoSumNCU)
                {
                    retVal = this.SumDefects;
                }
                else
                {
                    DMSDataField field = DMSDataField.NCU;
                    if (data.ContainsKey(field))
                    {
                        if (data[field] is double)
                            retVal = (double)data[field];
                    }
                }
                // No need to make this configurable.
                if (retVal > this.SampleSize)
                    return this.SampleSize;
                return retVal;
            }
            set
            {
                if (value >= 0)
                    data[DMSDataField.NCU] = value;
            }
        }

        public double SumDefects
        {
            get
            {
                double retVal = 0.0;
                // Adds all twenty slots through GetDefectCount, so slots without an ID add
                // nothing. Two slots with the same ID both count.
                for (int i = 1; i <= 20; i++)
                {
                    retVal += this.GetDefectCount(i);
                }
                return retVal;
            }
        }

        public string Note
        {
            get
            {
                string value = "";
                DMSDataField field = DMSDataField.S1;
                // The note is the concatenation of S1 and S2.
                if (data.ContainsKey(field) && data[field] is string)
                    value += (string)data[field];
                field = DMSDataField.S2;
                if (data.ContainsKey(field) && data[field] is string)
                    value += (string)data[field];

                return value;
            }
            set
            {
                string fld;
                string valueStr = value;
                // Splits the text into two chunks of at most 240 characters. A 300-character note
                // stores 240 characters in S1 and 60 in S2, and anything past 480 characters is
                // dropped. Both keys are always written, even with empty strings, so Update then
                // includes them.
                for (int i = 1; i <= 2; i++)
                {
                    fld = "S" + i.ToString();
                    DMSDataField field = (DMSDataField)Enum.Parse(typeof(DMSDataField), fld);
                    if (String.IsNullOrEmpty(valueStr))
                        data[field] = "";
                    else
                    {
                        if (valueStr.Length > 240)
                        {
							data[field] = valueStr.Substring(0, 240);
							valueStr = valueStr.Substring(240);
						}
						else
						{
							data[field] = valueStr;
							valueStr = "";
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a flag integer indicating the status of the Note and any gate failures.
		/// </summary>
		public int NoteInt
		{
			get
			{
				int value = 0;
				// Bit value 1 marks a non-blank note and 4 marks gate failures, so both together
				// give 5. This value fills the last column of the inserted row.
				if (Note.Trim().Length > 0)
					value += 1;
				if (HadGateFailures)
					value += 4;
				return value;
			}
		}

		/// <summary>
		/// Returns true if the specified defect exists, false otherwise.
		/// </summary>
		/// <param name="defect"></param>
		/// <returns></returns>
		public bool DefectExists(string defect)
		{
			// The match ignores case because of the comparer on dmdl.
			return this.dmdl.ContainsKey(defect);
		}

		/// <summary>
		/// Returns the defect's ID value if it exists, null otherwise.
		/// </summary>
		/// <param name="defect"></param>
		/// <returns></returns>
		public int? GetDefectID(string defect)
		{
			// The match ignores case. It returns null when the description is unknown.
			if (this.dmdl.ContainsKey(defect))
				return this.dmdl[defect];
			else
				return null;
		}

        /// <summary>
        /// True if SPC Gate trace fields or transfer trace fields failed. Used to populate Gate Failures column in SPC.
        /// </summary>
        public bool HadGateFailures
        {
            get;
            set;
        }

        /// <summary>
        /// Lets SPC toggle the use of the sampleSize/NCU calculation.
        /// </summary>
        public bool AutoSumNCU
        {
            get;
            set;
	    }

        /// <summary>
        /// Returns the defect description given the defect ID.
        /// </summary>
        /// <param name="defectID"></param>
        /// <returns></returns>
        public object DefectDescription(string defectID)
        {
            int id;
            // Parses the text as an ID and searches dmdl for it. Text that is not a number, or an
            // unknown ID, gives an empty string rather than null.
            if (Int32.TryParse(defectID, out id))
            {
                foreach (string s in this.dmdl.Keys)
                {
                    if (this.dmdl[s] == id)
                        return s;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Extra DBL1 fields for GuageWedge.
        /// </summary>
        public double AuxDbl1
        {
            set
            {
                // The property is write-only. insertAuxSql and updateAuxValues are the only
                // readers of the stored value.
                data[DMSDataField.DBL1] = value;
            }
        }

        /// <summary>
        /// Extra LNG1 fields for GuageWedge.
        /// </summary>
        public long AuxLng1
        {
            set
            {
                data[DMSDataField.LNG1] = value;
            }
        }

        /// <summary>
        /// Extra STR1 fields for GuageWedge.
        /// </summary>
        public long AuxStr1
        {
            set
            {
                data[DMSDataField.STR1] = value;
            }
        }

		/// <summary>
		/// Checks if the part number and process are both empty.
		/// If those values are valid it checks the part number
		/// and process against the Dstds table for a valid standard
		/// and returns true if the standard is found.
		/// </summary>
		/// <returns></returns>
		public bool StandardExists()
		{
			// Returns false only when both values are empty. If just one is empty, the query still
			// runs with that empty value.
			if (String.IsNullOrEmpty(this.PartNo) && String.IsNullOrEmpty(this.Process))
			{
				return false;
			}

			string tableName = cfg.GetTable(TableName.Dstds);
			string whereClause = "PROCESS = '" + this.ado.FixQuotes(this.Process) + "' and PARTNO = '" + this.ado.FixQuotes(this.PartNo) + "'";

			// True only when exactly one matching row exists. Zero or several matches give false.
			return( this.ado.ExecuteCount("PROCESS", tableName, whereClause) == 1);
		}

		/// <summary>
		/// Returns the ID of the added defect or 0 if an error occured.
		/// The default value of the cost parameter is 0.
		/// </summary>
		public int AddDefect(string defect, double cost = 0)
		{
			// Only add the defect if it doesn't exist already.
			defect = defect == null ? "" : defect.Trim();
			// A blank description, or one already known regardless of case, returns 0 without
			// touching the database.
			if (defect.Length == 0 || this.dmdl.ContainsKey(defect))
				return 0;

			DMDLManager manager = new DMDLManager(ado, cfg);

			// The new ID is one above the current maximum, so a maximum of 41 gives 42.
			int id = manager.GetMaxDefectID() + 1;
			if (manager.AddDefect(id, defect, cost))
			{
				// Adds the defect to the local map only after the manager reports success, so
				// SetDefectID can use the new ID immediately.
				this.dmdl.Add(defect, id);
				return id;
			}
			return 0;
		}

		public bool StoreData()
		{
			// Uses Increment for collisions. True is returned only for Success.
			return StoreData(DuplicateAction.Increment) == StoreResult.Success;
		}

		public StoreResult StoreData(DuplicateAction duplicateAction)
		{
			// Without a process, Error is returned before any SQL runs and the defects are left
			// untouched.
			if (String.IsNullOrEmpty(this.Process))
				return StoreResult.Error;
			long x = 0;
			string dtStr = String.Empty;
			if (data.ContainsKey(DMSDataField.DATETIME))
			{
				dtStr = data[DMSDataField.DATETIME].ToString();
			}
			// A stored DATETIME that parses as a whole number is kept as it is. Otherwise the
			// current time in long form is used, cut to its first 16 digits.
			if (dtStr.Length > 0 && Int64.TryParse(dtStr, out x))
			{
				// Do nothing
			}
			else
			{
				x = DateTime.Now.DateToLong();
				dtStr = x.ToString().Substring(0, 16);
			}
			// Cuts the stamp to the precision set by showtime and writes it back, so the note and
			// auxiliary rows are keyed on the same value as the data row.
			dtStr = HSIStrings.GetTruncatedDBDateTime(dtStr,this.cfg.GetInt(CfgItem.showtime));
			data[DMSDataField.DATETIME] = dtStr;
			string sql = BuildInsert(dtStr);
			string proc = this.ado.FixQuotes(this.Process);
			string pn = this.ado.FixQuotes(this.PartNo);
			StoreResult retVal;
			bool dup = false;
			// When the insert changes no rows, the dup flag decides between the duplicate handling
			// below and Error.
			if (this.ado.ExecuteSQL(sql, ref dup) > 0)
			{
				retVal = StoreResult.Success;
			}
			else if (dup)
			{
				// Return and Skip exit at once. No auxiliary row or note is written and the
				// defects are not cleared.
				if (duplicateAction == DuplicateAction.Return)
				{
					return StoreResult.Duplicate;
				}
				else if (duplicateAction == DuplicateAction.Skip)
				{
					return StoreResult.Success;
				}
				else if (duplicateAction == DuplicateAction.Replace)
				{
					// Replace rewrites the existing row that has the current DATETIME as its key.
					retVal = Update();
				}
				else
				{
					retVal = StoreResult.Duplicate;
					while (x.ToString().Length < 17)
						x *= 10;
					// Makes up to 10000 attempts. IncrementByMinimumDT moves Datetime forward one
					// step each time, so the steps add up, and the first stamp with no matching
					// row is inserted. If every attempt is taken, the result stays Duplicate. For
					// example, with showtime 1 and 12:00:00 taken, the next stamps tried are
					// 12:00:01, then 12:00:02.
					for (int i = 0; i < 10000; i++)
					{
						x = IncrementByMinimumDT().DateToLong();
						string whereClause = "PARTNO = '" + pn + "' And PROCESS = '" + proc + "' And DATETIME = '" + x.ToString().Substring(0, 16) + "'";
						if (this.ado.ExecuteCount("DATETIME", dataTbl, whereClause) == 0)
						{
							dtStr = x.ToString().Substring(0, 16);
							// Stores the chosen stamp again so the auxiliary and note writes below
							// use the new key.
							Datetime = dtStr;

							sql = BuildInsert(dtStr);

							if (this.ado.ExecuteSQL(sql) == 0)
							{
								retVal = StoreResult.Error;
							}
							else
							{
								retVal = StoreResult.Success;
							}
							break;
						}
					}
				}
			}
			else
			{
				retVal = StoreResult.Error;
			}

			if (retVal == StoreResult.Success)
			{
				// Checks for auxillary information in the expanded trace fields (7-11) and stores that info in a seperate table.
				bool aux = false;

				// An auxiliary row is written only if at least one trace field from 7 to the
				// configured maximum is non-blank.
				for (int i = 7; i <= this.cfg.MaxTraceField(); i++)
				{
					string tf = "UDL" + i.ToString();
					DMSDataField f = (DMSDataField)Enum.Parse(typeof(DMSDataField), tf);
					if (data.ContainsKey(f) && data[f].ToString().Trim().Length > 0)
					{
						aux = true;
						break;
					}
				}
				// Extra trace fields.
				if (aux)
				{
					string aux_sql = insertAuxSql(pn, proc, dtStr);
					// The result of the auxiliary insert does not change retVal. The same is true
					// of StoreNote below.
					this.ado.ExecuteSQL(aux_sql);
				}
				// Store note.
				StoreNote();
			}

			// Zeroes the defect counts even after Error, while part, process, trace and note stay
			// set for the next record.
			ClearAllDefects();
			return retVal;
		}

		private string BuildInsert(string datetime)
		{
			// Values are positional: part, process, datetime, UDL1, UDL2, event character, UDL3 to
			// UDL6, sample size, NCU, sum, 20 IDs, 20 counts and the note flag. The table's column
			// order must match this. Numbers use the invariant culture, so the decimal separator
			// is always a period.
			string sql = "Insert Into " + dataTbl + " Values('" + ado.FixQuotes(PartNo) + "','" + ado.FixQuotes(Process) + "','" + datetime + "','" + ado.FixQuotes(GetUDL(1)) + "','" + ado.FixQuotes(GetUDL(2)) + "','" + ado.FixQuotes(EventChar.ToString()) + "','" + ado.FixQuotes(GetUDL(3)) + "','" + ado.FixQuotes(GetUDL(4)) +
				"','" + ado.FixQuotes(GetUDL(5)) + "','" + ado.FixQuotes(GetUDL(6)) + "'," + SampleSize.ToString(CultureInfo.InvariantCulture);
			// Defects.
			List<DMSData.DefectPair> defects = this.SortedDefects();
			sql += "," + NCU.ToString(CultureInfo.InvariantCulture);
			sql += "," + SumDefects.ToString(CultureInfo.InvariantCulture);
			// Writes the merged, sorted defects rather than the slots as set, and fills unused
			// positions with 0. Slots (7,2), (9,5) and (7,4) become DEFECTID1=7 with a count of 6,
			// then DEFECTID2=9 with a count of 5.
			for (int i = 0; i <= 19; i++)
			{
				if (defects.Count > i)
					sql += "," + defects[i].DefectID;
				else
					sql += ",0";
			}
			for (int i = 0; i <= 19; i++)
			{
				if (defects.Count > i)
					sql += "," + defects[i].DefectCount.ToString(CultureInfo.InvariantCulture);
				else
					sql += ",0";
			}
			// Note.
			sql += "," + NoteInt + ")";

			// Oracle reads an empty string literal as NULL, so empty strings are passed through
			// SpaceForEmptyStrings on that provider.
			if (this.ado.DBType() == DatabaseProviders.Oracle)
				sql = ado.SpaceForEmptyStrings(sql);
			return sql;
		}

		public DateTime IncrementByMinimumDT()
		{
			// With no Datetime set, this returns DateTime.MaxValue and changes nothing.
			if (String.IsNullOrEmpty(this.Datetime))
				return DateTime.MaxValue;
			DateTime d;
			// The step is one minute for showtime 0, one second for 1, and 10 milliseconds for any
			// other value.
			switch (cfg.GetInt(CfgItem.showtime))
			{
				case 0:
					d = (Datetime.StrToDate()).AddMinutes(1);
					break;
				case 1:
					d = (Datetime.StrToDate()).AddSeconds(1);
					break;
				case 2:
				default:
					d = (Datetime.StrToDate()).AddMilliseconds(10);
					break;
			}
			// Writing the first 16 characters back into Datetime is what makes repeated calls move
			// forward step by step.
			this.Datetime = (d.DateToStr()).Substring(0, 16);
			return d;
		}
		public StoreResult Update()
		{
			// Uses the current DATETIME as the key of the row to rewrite. It throws
			// KeyNotFoundException if DATETIME was never set.
			return this.Update(ado.FixQuotes(this.data[DMSDataField.DATETIME].ToString()));
		}

		/// <summary>
		/// origDT locates the existing rows, while the SET lists may write new part, process and
		/// datetime values. Passing the old stamp therefore moves a record to a new time.
		/// </summary>
		public StoreResult Update(string origDT)
		{
			StoreResult retVal = StoreResult.Success;
			string updateSQL = string.Empty;
			string updateValues = string.Empty;
			// If part, process or datetime is missing, no SQL runs, but the result is still
			// Success and the defects are still cleared.
			if (data.ContainsKey(DMSDataField.PARTNO) && data.ContainsKey(DMSDataField.PROCESS) &&
				data.ContainsKey(DMSDataField.DATETIME))
			{
				// Adds SUMDEFECTS and NCU to data so that addUpdate, which skips absent keys,
				// includes them.
				if (!data.ContainsKey(DMSDataField.SUMDEFECTS))
					data.Add(DMSDataField.SUMDEFECTS, this.SumDefects);
				if (!data.ContainsKey(DMSDataField.NCU))
					data.Add(DMSDataField.NCU, this.NCU);

				string pn = ado.FixQuotes(data[DMSDataField.PARTNO].ToString());
				string proc = ado.FixQuotes(data[DMSDataField.PROCESS].ToString());
				string dt = ado.FixQuotes(data[DMSDataField.DATETIME].ToString());

				updateValues = updateDataValues(pn, proc, dt);
				string updateAuxValues = this.updateAuxValues();

				if (updateValues.Length > 0)
				{
					updateSQL = "Update " + cfg.GetTable(TableName.Ddata) +
						" Set " + updateValues +
						" Where " + DMSDataField.PARTNO.ToString() + " = '" + pn + "' And " + DMSDataField.PROCESS.ToString() + " = '" + proc + "' And " + DMSDataField.DATETIME.ToString() + " = '" + origDT + "'";

					if (ado.ExecuteSQL(updateSQL) == 0)
						retVal = StoreResult.Error;
				}
				// noteOnly turns off the insert fallbacks below when DATETIME is the only stored
				// key.
				bool noteOnly = data.Count == 1 && data.ContainsKey(DMSDataField.DATETIME);
				if (updateAuxValues.Length > 0)
				{
					updateSQL = "Update " + cfg.GetTable(TableName.Ddat_aux) + " Set " + updateAuxValues + " Where " +
							  DMSDataField.PARTNO.ToString() + "AUX = '" + pn + "' And " + DMSDataField.PROCESS.ToString() + "AUX = '" + proc + "' And " + DMSDataField.DATETIME.ToString() + "AUX = '" + origDT + "'";
					// If the update changes no auxiliary row, an insert is tried instead. Only a
					// failed insert turns the result into Error.
					if (ado.ExecuteSQL(updateSQL) == 0 && !noteOnly)
					{
						string insert = insertAuxSql(pn, proc, dt);
						if (ado.ExecuteSQL(insert) == 0)
							retVal = StoreResult.Error;
					}
				}
				else
				{
					// When no expanded trace remains, any auxiliary row for the original key is
					// deleted.
					updateSQL = "Delete from " + cfg.GetTable(TableName.Ddat_aux) + " Where " + DMSDataField.PARTNO.ToString() + "AUX = '" + pn + "' And " + DMSDataField.DATETIME.ToString() + "AUX = '" + origDT + "' And " + DMSDataField.PROCESS.ToString() + "AUX = '" + proc + "'";
					ado.ExecuteSQL(updateSQL);
				}
				string updateNoteValues = this.updateNoteValues();
				// A blank note deletes the note row. Otherwise the row is updated, and an insert
				// is tried if the update changes nothing.
				if (this.Note.Trim().Length == 0)
				{
					updateSQL = "Delete from " + cfg.GetTable(TableName.Dnote) +
						" Where " + DMSDataField.PARTNO.ToString() + " = '" + pn + "' And " + DMSDataField.DATETIME.ToString() + " = '" + origDT + "' And " + DMSDataField.PROCESS.ToString() + " = '" + proc + "'";
					ado.ExecuteSQL(updateSQL);
				}
				else if (updateNoteValues.Length > 0)
				{
					updateSQL = "Update " + cfg.GetTable(TableName.Dnote) + " Set " + updateNoteValues +
						" Where " + DMSDataField.PARTNO.ToString() + " = '" + pn + "' And " + DMSDataField.PROCESS.ToString() + " = '" + proc + "' And " + DMSDataField.DATETIME.ToString() + " = '" + origDT + "'";
					if (ado.ExecuteSQL(updateSQL) == 0 && !noteOnly)
					{
						string insert = insertNoteSql(pn, proc, dt);
						if (ado.ExecuteSQL(insert) == 0)
							retVal = StoreResult.Error;
					}
				}
			}
			// Zeroes the defect counts on every path, including when the required keys are
			// missing.
			ClearAllDefects();
			return retVal;
		}


		/// <summary>
		/// Inserts the Note into the Dnote table. Returns true if the insert succeeds, otherwise returns false.
		/// </summary>
		/// <returns></returns>
		private bool StoreNote()
		{
			// Needs the three key fields and a non-empty S1. The Note setter fills S1 first, so
			// text held only in S2 never occurs through it.
			if (data.ContainsKey(DMSDataField.PARTNO) && data.ContainsKey(DMSDataField.PROCESS) && data.ContainsKey(DMSDataField.DATETIME) && data.ContainsKey(DMSDataField.S1)
				&& data[DMSDataField.S1].ToString().Length > 0)
			{
				string pn = ado.FixQuotes(data[DMSDataField.PARTNO].ToString());
				string proc = ado.FixQuotes(data[DMSDataField.PROCESS].ToString());
				string dt = ado.FixQuotes(data[DMSDataField.DATETIME].ToString());
				string sql = insertNoteSql(pn, proc, dt);
				// If the insert fails, the existing note row is deleted and the insert is
				// repeated. True is returned only if both steps succeed.
				if (ado.ExecuteSQL(sql) > 0)
				{
					return true;
				}
				else // Update note instead.
				{
					string sql2 = "Delete From " + noteTbl + " Where " + DMSDataField.PARTNO.ToString() + " = '" + pn + "' And " + DMSDataField.PROCESS.ToString() + " = '" + proc +
						"' And " + DMSDataField.DATETIME.ToString() + " = '" + dt + "'";
					return (ado.ExecuteSQL(sql2) > 0 && ado.ExecuteSQL(sql) > 0);
				}
			}
			else
				return false;
		}

		/// <summary>
		/// pn, proc and date arrive already escaped. Only S1 and S2 are escaped here, and the
		/// columns are part, process, datetime, S1 and S2.
		/// </summary>
		private string insertNoteSql(string pn, string proc, string date)
		{
			string s1 = string.Empty;
			if (data.ContainsKey(DMSDataField.S1))
				s1 = ado.FixQuotes(data[DMSDataField.S1].ToString());
			string s2 = string.Empty;
			if (data.ContainsKey(DMSDataField.S2))
				s2 = ado.FixQuotes(data[DMSDataField.S2].ToString());
			string sql = "Insert Into " + noteTbl + " Values('" + pn + "','" + proc + "','" + date + "','" + s1 + "','" + s2 + "')";
			if (ado.DBType() == DatabaseProviders.Oracle)
				sql = ado.SpaceForEmptyStrings(sql);
			return sql;
		}

		private string insertAuxSql(string pn, string proc, string date)
		{
			string retVal = "Insert Into " + auxTbl + " Values('" + pn + "','" + proc + "','" + date + "'";
			// Adds one column for each trace field from 7 to MaxTraceField, so the auxiliary
			// table's width must follow that setting. Unset fields are written as ''.
			for (int i = 7; i <= cfg.MaxTraceField(); i++)
			{
				string tf = "UDL" + i.ToString();
				DMSDataField f = (DMSDataField)Enum.Parse(typeof(DMSDataField), tf);
				if (data.ContainsKey(f))
					retVal += ",'" + ado.FixQuotes(data[f].ToString()) + "'";
				else
					retVal += ",''";
			}
			// DBL1 and LNG1 default to 0 and STR1 defaults to '' when they were never set.
			if (data.ContainsKey(DMSDataField.DBL1))
				retVal += "," + data[DMSDataField.DBL1];
			else
				retVal += ",0";
			if (data.ContainsKey(DMSDataField.LNG1))
				retVal += "," + data[DMSDataField.LNG1];
			else
				retVal += ",0";
			if (data.ContainsKey(DMSDataField.STR1))
				retVal += ",'" + ado.FixQuotes(data[DMSDataField.STR1].ToString()) + "'";
			else
				retVal += ",''";
			retVal += ")";
			if (ado.DBType() == DatabaseProviders.Oracle)
				retVal = ado.SpaceForEmptyStrings(retVal);
			return retVal;
		}

		private string updateDataValues(string pn, string proc, string date)
		{
			// Builds a comma-separated SET list that contains only the fields present in data.
			string updateSQL = string.Empty;
			// Add strings first.
			addUpdateStr(ref updateSQL, DMSDataField.PARTNO, "", this.PartNo);
			addUpdateStr(ref updateSQL, DMSDataField.PROCESS, "", this.Process);
			addUpdateStr(ref updateSQL, DMSDataField.DATETIME, "", this.Datetime);
			// Add additional trace fields
			addUpdateStr(ref updateSQL, DMSDataField.UDL1, "", this.GetUDL(1));
			addUpdateStr(ref updateSQL, DMSDataField.UDL2, "", this.GetUDL(2));
			addUpdateStr(ref updateSQL, DMSDataField.UDL3, "", this.GetUDL(3));
			addUpdateStr(ref updateSQL, DMSDataField.UDL4, "", this.GetUDL(4));
			addUpdateStr(ref updateSQL, DMSDataField.UDL5, "", this.GetUDL(5));
			addUpdateStr(ref updateSQL, DMSDataField.UDL6, "", this.GetUDL(6));
			// The event Char.
			addUpdateStr(ref updateSQL, DMSDataField.EVENT, "", EventChar.ToString());
			// Sample size.
			addUpdate(ref updateSQL, DMSDataField.SSIZE, this.SampleSize);

			// Defects.
			List<DMSData.DefectPair> defects = this.SortedDefects();
			// NCU.
			addUpdate(ref updateSQL, DMSDataField.NCU, this.NCU);
			// Sum
			addUpdate(ref updateSQL, DMSDataField.SUMDEFECTS, this.SumDefects);

			// All 20 ID and count pairs are always written, with zeros past the end of the merged
			// list, so any old slot values are overwritten.
			for (int i = 1; i <= 20; i++)
			{
				if (updateSQL.Length > 0)
					updateSQL += ", ";
				if (defects.Count > i - 1) // Sorted defects are 0 index based
					updateSQL += "DEFECTID" + i.ToString() + " = " + defects[i - 1].DefectID + ", DEFECTCNT" + i.ToString() + " = " + defects[i - 1].DefectCount.ToString(CultureInfo.InvariantCulture);
				else
					updateSQL += "DEFECTID" + i.ToString() + " = 0, DEFECTCNT" + i.ToString() + " = 0";
			}
			// Note flags.
			if (data.ContainsKey(DMSDataField.S1))
			{
				switch (this.ado.ExecuteScalarString("Select NOTE From " + this.cfg.GetTable(TableName.Ddata) + " Where " + DMSDataField.PARTNO.ToString() + " = '" + pn + "' And " + DMSDataField.PROCESS.ToString() + " = '" + proc + "' And " + DMSDataField.DATETIME.ToString() + " = '" + date + "'"))
				{
					case "0":
						if (data[DMSDataField.S1].ToString().Trim().Length > 0)
						{
							if (updateSQL.Length > 0)
								updateSQL += ", ";
							updateSQL += "NOTE = 1";
						}
						break;
					case "1":
						if (data[DMSDataField.S1].ToString().Trim().Length == 0)
						{
							if (updateSQL.Length > 0)
								updateSQL += ", ";
							updateSQL += "NOTE = 0"; // Remove the note flag since it's gone.
						}
						break;
					default:
						// Do nothing, we have a gate failure and so the internal value needs to stay the same.
						break;
				}
			}
			if (ado.DBType() == DatabaseProviders.Oracle)
				updateSQL = ado.SpaceForEmptyStrings(updateSQL);
			return updateSQL;
		}

		/// <summary>
		/// Updates the auxillary information in the Aux. table.
		/// Returns an empty string if there is no auxillary information to store.
		/// </summary>
		/// <returns></returns>
		private string updateAuxValues()
		{
			// The flag named empty is set when any expanded trace field is non-blank. Fields that
			// are present but blank are written as a single space.
			string updateSQL = string.Empty;
			// Extra trace fields
			string udln;
			bool empty = false;
			for (int i = 7; i <= cfg.MaxTraceField(); i++)
			{
				udln = "UDL" + i.ToString();
				DMSDataField f = (DMSDataField)Enum.Parse(typeof(DMSDataField), udln, true);
				if (data.ContainsKey(f))
				{
					if (data[f].ToString().Trim().Length > 0)
					{
						addUpdateStr(ref updateSQL, f, "", this.GetUDL(i));
						empty = true;
					}
					else
					{
						addUpdateStr(ref updateSQL, f, "", " ");
					}
				}
			}

			// If there isn't any expanded trace, we should remove the record if it exists
			if (empty)
			{
				// The key columns carry the AUX suffix, for example PARTNOAUX. DBL1, LNG1 and STR1
				// are written only if they were set.
				addUpdateStr(ref updateSQL, DMSDataField.PARTNO, "AUX", this.PartNo);
				addUpdateStr(ref updateSQL, DMSDataField.PROCESS, "AUX", this.Process);
				addUpdateStr(ref updateSQL, DMSDataField.DATETIME, "AUX", this.Datetime);
				addUpdate(ref updateSQL, DMSDataField.DBL1);
				addUpdate(ref updateSQL, DMSDataField.LNG1);
				addUpdateStr(ref updateSQL, DMSDataField.STR1, "");
			}
			else
			{
				// Discards any blank-field assignments so that Update sees an empty string and
				// deletes the auxiliary row.
				updateSQL = string.Empty;
			}
			return updateSQL;
		}

		private string updateNoteValues()
		{
			// Includes the key columns and S1/S2 only when each is present in data.
			string updateSQL = string.Empty;
			addUpdateStr(ref updateSQL, DMSDataField.PARTNO, "", this.PartNo);
			addUpdateStr(ref updateSQL, DMSDataField.PROCESS, "", this.Process);
			addUpdateStr(ref updateSQL, DMSDataField.DATETIME, "", this.Datetime);
			addUpdateStr(ref updateSQL, DMSDataField.S1, "");
			addUpdateStr(ref updateSQL, DMSDataField.S2, "");
			return updateSQL;
		}

		private void addUpdate(ref string sql, DMSDataField field)
		{
			if (data.ContainsKey(field))
				addUpdate(ref sql, field, data[field]);
		}

		/// <summary>
		/// The assignment is emitted only when the field is in data, even if a value is passed. An
		/// unset SSIZE is therefore skipped although SampleSize reads as 0.
		/// </summary>
		private void addUpdate(ref string sql, DMSDataField field, object value)
		{
			if (data.ContainsKey(field))
			{
				if (sql.Length > 0)
					sql += ", ";
				sql += field.ToString() + " = " + Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		private void addUpdateStr(ref string sql, DMSDataField field)
		{
			addUpdateStr(ref sql, field, "");
		}

		private void addUpdateStr(ref string sql, DMSDataField field, string addToField)
		{
			if (data.ContainsKey(field))
				addUpdateStr(ref sql, field, addToField, data[field].ToString());
		}
		private void addUpdateStr(ref string sql, DMSDataField field, string addToField, string value)
		{
			if (data.ContainsKey(field))
			{
				if (sql.Length > 0)
					sql += ", ";
				// The column name is the enum member name plus the suffix, and the value is
				// escaped and wrapped in single quotes.
				sql += field.ToString() + addToField + " = '" + ado.FixQuotes(value) + "'";
			}
		}

		private string GetStrField(DMSDataField field)
		{
			// A missing key or a null value both give an empty string.
			if (data.ContainsKey(field) && data[field] != null)
				return data[field].ToString();
			else
				return "";
		}

		public void Clear()
		{
			// Replacing the dictionary drops every field. Setting Note then puts S1 and S2 back as
			// empty strings, while the event and defect maps and AutoSumNCU are kept.
			data = new Dictionary<DMSDataField, object>();
			this.Note = "";
			this.HadGateFailures = false;
		}

		/// <summary>
		/// Returns true if the ado object had an error (and clears the error if requested).
		/// </summary>
		/// <returns></returns>
		public bool TryGetAdoError(out string error, bool clearerror)
		{
			// error stays null when ado reports no error.
			error = null;
			if (ado.HasError())
			{
				error = ado.ErrorMessage(clearerror);
				return true;
			}
			return false;
		}

		public void ClearAllDefects()
		{
			// Sets every count to zero. An ID is reset only if 0 is a known defect ID, but a zero
			// count already keeps the slot out of SortedDefects.
			for (int i = 1; i <= 20; i++)
			{
				this.SetDefectID(i, 0);
				this.SetDefectCount(i, 0);
			}
		}

		/// <summary>
		/// Summarizes only defects with counts larger than zero. Defects having the same
		/// ID are grouped together.
		/// This function does not zero fill, which is SPC's job to do.
		/// </summary>
		/// <returns></returns>
		public List<DMSData.DefectPair> SortedDefects()
		{
			List<DefectPair> list = new List<DefectPair>();
			// Slots whose ID is 0 are skipped, and each description is looked up by slot number.
			for (int i = 1; i <= 20; i++)
			{
				int id = this.GetDefectID(i);
				if (id != 0)
				{
					double cnt = this.GetDefectCount(i);
					string desc = this.GetDefectDesc(i);
					// The list holds at most one entry per ID. A repeat ID replaces that entry
					// with a new immutable pair holding the summed count, and the new pair moves
					// to the end of the list.
					var matches = list.Where(x => x.DefectID == id);
					if (matches.Count() == 1)
					{
						DefectPair p = matches.ToList()[0];
						DefectPair toAdd = new DefectPair(id, cnt + p.DefectCount, desc);
						list.Remove(p);
						list.Add(toAdd);
					}
					else
					{
						DefectPair toAdd = new DefectPair(id, cnt, desc);
						list.Add(toAdd);
					}
				}
			}
			// Drops zero counts and sorts by count, highest first. The LINQ sort is stable, so
			// equal counts keep their list order.
			return list.Where(x => x.DefectCount > 0).OrderByDescending(x => x.DefectCount).ToList();
		}

		/// <summary>
		/// An immutable value holding an ID, its total count and its description, as returned by
		/// SortedDefects.
		/// </summary>
		public struct DefectPair
		{
			public readonly int DefectID;
			public readonly double DefectCount;
			public readonly string DefectDescription;

			public DefectPair(int id, double count, string desc)
			{
				this.DefectID = id;
				this.DefectCount = count;
				this.DefectDescription = desc;
			}
		}

        /// <summary>
        /// Copies all the possible fields from a DMSRecord to a DMSData object.
        /// </summary>
        /// <param name="record"></param>
        public void LoadRecord(DMSRecord record)
        {
            // Every value goes through the setters, so the same rules apply here. Unknown defect
            // IDs, negative counts and unknown event characters are ignored, and trace indices not
            // in the record keep their old values.
            this.PartNo = record.PartNumber;
            this.Process = record.Process;
            // A null DateTime stores an empty Datetime, so StoreData later uses the current time.
            this.DatetimeObj = record.DateTime;

            this.SampleSize = record.SampleSize;
            this.NCU = record.NCU;
            this.Note = record.NoteContents;

            // Only the first character of EventShort is used, and it must be a known event
            // character to be stored.
            if (!String.IsNullOrEmpty(record.EventShort))
                this.EventChar = record.EventShort[0];

            foreach (KeyValuePair<int, string> kvp in record.Trace)
            {
                this.SetUDL(kvp.Key, kvp.Value);
            }

            // Defects fill slots in list order. A record with more than 20 defects throws at slot
            // 21.
            for (int i = 0; i < record.Defects.Count; i++)
            {
                this.SetDefectID(i + 1, record.Defects[i].Id);
                this.SetDefectCount(i + 1, record.Defects[i].Count);
            }
        }
    }
}
