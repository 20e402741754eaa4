/*
 * Holds the settings of one SPC standard, keyed by part number and index UDL, in a dictionary
 * indexed by VStdItem. Each property getter falls back to a configuration default, an empty string
 * or the HSIMath sentinel when its key is absent, and each setter quietly drops values outside its
 * allowed range. Load fills the dictionary from one database row and keeps a copy as Original,
 * while LoadOverride(s) parse loosely typed key/value pairs into the same setters. StoreStandard
 * runs Validate first, then inserts or updates the row, and may pass an audit text built by
 * comparing against Original. Static helpers count, test, delete and list stored standards and
 * round chart scale bounds to tidy intervals.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace JalleRio
{
    
    /// <summary>
    /// A class to hold all of the settings for a SPC standard
    /// 
    /// As a general setter/getter dictionary has been used, when a setting is not provided the value
    /// returned will be chosen from the defaults defined in the cfgsys.
    /// </summary>
    public class SPCStandard
    {
        #region Enums
        /// <summary>
        /// Stored as the integer RangeChart, whose setter accepts 0 to 2, so the three distinct
        /// values here are RangeChart = 0, MovingRange = 1 and SigmaChart = 2; Range and Sigma are
        /// aliases that compare equal to their partners.
        /// </summary>
        public enum RngeChtType
        {
            RangeChart,
            Range = RangeChart,
            MovingRange,
            SigmaChart,
            Sigma = SigmaChart,
        }

        /// <summary>
        /// The values 0 to 3 match the lowest two bits of VFlags as decoded by MonitorSetting; All
        /// is an alias with the same value as AllData (3).
        /// </summary>
        public enum MonType
        {
            Never,
            WithoutFailures,
            WithFailures,
            AllData,
            All = AllData,
        }


        /// <summary>
        /// Short run code method.
        /// </summary>
        public enum CodeMType
        {
            /// <summary>
            /// Implicit numbering gives None = 0, TargetNom = 1 (Target is the same value),
            /// RangeShortRun = 2, Standardized = 3, Uncoded = 4 and Range = 5, so Range lies
            /// outside the 0 to 4 span that SRMethod stores and SRmethod decodes.
            /// </summary>
            None,
            TargetNom,
            Target = TargetNom,
            RangeShortRun,
            Standardized,
            Uncoded,
            /// <summary>
            /// Older stored method that the standard dialog (JalleRio.UI) treats as Target.
            /// </summary>
            Range
        }
        #endregion

        #region Structs
        /// <summary>
        /// A light part number and description pair produced by List and PriorityList; the
        /// JsonProperty attributes give the lowercase names used when it is serialized with
        /// Json.NET.
        /// </summary>
        public struct StdInfo
        {
            [JsonProperty(PropertyName = "partnumber")]
            public string Partnumber;
            [JsonProperty(PropertyName = "description")]
            public string Description;
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Callback type for StoreStandard's audit step; it receives the part number and a
        /// newline-joined list of changed fields.
        /// </summary>
        public delegate void DoAuditDel(string key, string data);
        #endregion

        #region Fields
        /// <summary>
        /// Name of the standards table, resolved from configuration once in the constructor and
        /// reused by Load and StoreStandard when building SQL.
        /// </summary>
        private string stdTbl;

        /// <summary>
        /// Database access object; Copy hands the same instance to the new standard rather than
        /// creating another.
        /// </summary>
        private HSIADO ado;

        /// <summary>
        /// Configuration source for defaults, length limits and table names; also shared with
        /// copies made by Copy.
        /// </summary>
        private HSICfg cfg;

        /// <summary>
        /// Values of the standard currently being used
        /// </summary>
        private Dictionary<VStdItem, Object> data = new Dictionary<VStdItem, Object>();

        /// <summary>
        /// Stays null until StoreStandard runs Validate, which replaces it with that run's report;
        /// TryGetError reads it. In each tuple, Item1 is the field, Item2 the message, and Item3 is
        /// true when the entry was auto-corrected or is only advisory.
        /// </summary>
        private List<Tuple<VStdItem, string, bool>> validationRpt = null;
        #endregion

        #region Building and Populating
        /// <summary>
        /// Constructor
        /// </summary>
        public SPCStandard(HSIADO ado, HSICfg cfg, bool isShortRun)
        {
            // The data dictionary starts empty here, so until Load or a setter runs, every
            // property returns its fallback value.
            this.ado = ado;
            this.cfg = cfg;
            // ShortRun cannot change after construction; it picks the SRMethod default and
            // switches some Validate rules on or off.
            this.ShortRun = isShortRun;

            stdTbl = cfg.GetTable(TableName.Vstds);

            
        }

        /// <summary>
        /// Any index UDL other than "0" marks the standard as short run, for example "2" gives
        /// ShortRun = true. Load's result is discarded, so a part that is not found leaves a
        /// standard holding defaults plus the requested PartNo and IndexUDL.
        /// </summary>
        public SPCStandard(HSIADO ado, HSICfg cfg, string partNo, string indexUdl = "0") : this(ado, cfg, indexUdl != "0")
        {
            Load(partNo, indexUdl);
        }

        /// <summary>
        /// Copy passes this value to the new instance, so copies keep the same short-run mode.
        /// </summary>
        public bool ShortRun { get; private set; }

        /// <summary>
        /// Convenience overload that converts the index to text; the IndexUDL setter then accepts
        /// only a single digit from 0 to 6.
        /// </summary>
        public bool Load(string partno, int indexUDL)
        {
            return Load(partno, indexUDL.ToString());
        }

        /// <summary>
        /// Returns true only when exactly one matching row was found and copied in. On failure the
        /// dictionary is not cleared, so values from an earlier load or edit stay in place.
        /// </summary>
        public bool Load(string partno, string indexUDL)
        {
            // Store these values
            this.IndexUDL = indexUDL;
            // The key is stored before the lookup, so PartNo reflects the request even when
            // loading fails; null becomes "" because the PartNo setter calls Trim.
            this.PartNo = (partno == null) ? "" : partno;

            // An empty part number returns false without querying the database.
            if (string.IsNullOrEmpty(partno))
            {
                return false;
            }

            // The part number is matched case-insensitively by upper-casing both sides, while the
            // index UDL must match exactly; FixQuotes is applied to both literals before they are
            // embedded in the statement.
            string sql = "Select * from " + stdTbl + " Where UPPER(" + VStdItem.PARTNO.ToString() + ") = "
                    + "'" + ado.FixQuotes(partno).ToUpper() + "' And " + VStdItem.INDEXUDL.ToString()
                    + " = '" + ado.FixQuotes(indexUDL) + "'";

            DataTable stds = ado.GetDataTable(sql);

            // No match or duplicate matches both give false, leaving earlier field values
            // untouched.
            if (stds.Rows.Count != 1)
            {
                return false;
            }

            // Every column below passes through its property setter, so a stored value outside the
            // setter's range is dropped and the earlier or default value remains. A DBNull in a
            // numeric column makes Convert throw.
            DataRow dr = stds.Rows[0];

            // PartNo is overwritten with the spelling stored in the row, which can differ in case
            // from the requested part number.
            this.PartNo = dr[VStdItem.PARTNO.ToString()].ToString().Trim();
            this.Description = dr[VStdItem.DESCRIPT.ToString()].ToString().Trim();
            this.NumDecimals = Convert.ToInt32(dr[VStdItem.NUMDEC.ToString()]);
            this.RangeChart = Convert.ToInt32(dr[VStdItem.RCHART.ToString()]);
            this.SubGroupSize = Convert.ToInt32(dr[VStdItem.SUBSIZE.ToString()]);
            this.MeasUnit = dr[VStdItem.MEASUNIT.ToString()].ToString().Trim();
            this.DEConstant = dr[VStdItem.DECONST.ToString()].ToString().Trim();
            this.RTChk = Convert.ToInt32(dr[VStdItem.RTCHK.ToString()]);
            this.LowerSpec = Convert.ToDouble(dr[VStdItem.INDLS.ToString()]);
            this.UpperSpec = Convert.ToDouble(dr[VStdItem.INDUS.ToString()]);
            this.LowerGate = Convert.ToDouble(dr[VStdItem.SUBLG.ToString()]);
            this.UpperGate = Convert.ToDouble(dr[VStdItem.SUBUG.ToString()]);
            this.LowerRangeGate = Convert.ToDouble(dr[VStdItem.RNGLG.ToString()]);
            this.UpperRangeGate = Convert.ToDouble(dr[VStdItem.RNGUG.ToString()]);
            this.LowerIndLim = Convert.ToDouble(dr[VStdItem.INDLG.ToString()]);
            this.UpperIndLim = Convert.ToDouble(dr[VStdItem.INDUG.ToString()]);
            this.LowerReasLim = Convert.ToDouble(dr[VStdItem.REASLO.ToString()]);
            this.UpperReasLim = Convert.ToDouble(dr[VStdItem.REASHI.ToString()]);
            this.ScaleLow = Convert.ToDouble(dr[VStdItem.SCALELO.ToString()]);
            this.ScaleHigh = Convert.ToDouble(dr[VStdItem.SCALEHI.ToString()]);
            this.ScaleRange = Convert.ToDouble(dr[VStdItem.SCALER.ToString()]);
            this.TargetX = Convert.ToDouble(dr[VStdItem.TARGETX.ToString()]);
            this.TargetR = Convert.ToDouble(dr[VStdItem.TARGETR.ToString()]);
            this.VFlags = Convert.ToInt32(dr[VStdItem.VFLAGS.ToString()]);
            this.SRMethod = Convert.ToInt32(dr[VStdItem.CODEM.ToString()]);
            this.Metric = Convert.ToInt32(dr[VStdItem.METRIC.ToString()]);
            this.UseExponent = Convert.ToInt32(dr[VStdItem.USEEXP.ToString()]);
            this.Exponent = Convert.ToInt32(dr[VStdItem.EXPO.ToString()]);
            this.DMSPart = dr[VStdItem.DMSPN.ToString()].ToString().Trim();
            this.DMSProc = dr[VStdItem.DMSPROC.ToString()].ToString().Trim();
            this.StdVar1 = dr[VStdItem.STDVAR1.ToString()].ToString().Trim();
            this.StdVar2 = dr[VStdItem.STDVAR2.ToString()].ToString().Trim();
            this.StdVar3 = dr[VStdItem.STDVAR3.ToString()].ToString().Trim();
            this.StdVar4 = dr[VStdItem.STDVAR4.ToString()].ToString().Trim();

            // The snapshot is taken after all fields are set, so GenerateAuditData later compares
            // edits against the values as loaded. Copy carries the previous Original into the
            // snapshot, and it is null on a first load.
            this.Original = Copy();

            return true;
        }



        /// <summary>
        /// Loads the value from a dictionary of key-value pairs
        /// </summary>
        /// <param name="overrideDict"></param>
        public void LoadOverrides(Dictionary<string, object> overrideDict)
        {
            // Entries go through LoadOverride one by one in dictionary order; a key that does not
            // name a VStdItem member is skipped.
            foreach (var i in overrideDict)
            {
                LoadOverride(i.Key, i.Value);
            }
        }

        /// <summary>
        /// Loads a single value from a key-value pair
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void LoadOverride(string key, object value)
        {
            // Enum.IsDefined with a string checks exact, case-sensitive member names, so "partno"
            // or a numeric string such as "3" is ignored rather than parsed.
            if (!Enum.IsDefined(typeof(VStdItem), key))
                return;

            LoadOverride((VStdItem)Enum.Parse(typeof(VStdItem), key), value);
        }

        /// <summary>
        /// Loads a single value from a key-value pair
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void LoadOverride(VStdItem key, object value)
        {
            // Each case parses the value loosely. Unparseable input falls back to a fixed value
            // (0, 1 or the sentinel) rather than the configuration default, and the result then
            // meets the setter's range check. Example: SUBSIZE "abc" becomes 1, which the setter
            // accepts.
            switch (key)
            {
                case VStdItem.PARTNO:
                    this.PartNo = value_str(value);
                    break;
                case VStdItem.DESCRIPT:
                    this.Description = value_str(value);
                    break;

                case VStdItem.NUMDEC:
                    this.NumDecimals = value_int(value, 0);
                    break;

                // The fallback of 1 selects MovingRange when the text is not an integer.
                case VStdItem.RCHART:
                    this.RangeChart = value_int(value, 1);
                    break;

                case VStdItem.SUBSIZE:
                    // The fallback of 1 gives a subgroup of single readings; values above
                    // cfg.MaxData() are dropped by the setter.
                    this.SubGroupSize = value_int(value, 1);
                    break;

                case VStdItem.MEASUNIT:
                    this.MeasUnit = value_str(value);
                    break;
                case VStdItem.DECONST:
                    this.DEConstant = value_str(value);
                    break;

                case VStdItem.RTCHK:
                    this.RTChk = value_int(value, 0);
                    break;

                // Text that double.TryParse cannot read with the current culture becomes the
                // sentinel, which the getters and Validate treat as "not set".
                case VStdItem.INDLS:
                    this.LowerSpec = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.INDUS:
                    this.UpperSpec = value_double(value, HSIMath.Sentinel());
                    break;

                case VStdItem.SUBLG:
                    this.LowerGate = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.SUBUG:
                    this.UpperGate = value_double(value, HSIMath.Sentinel());
                    break;

                case VStdItem.RNGLG:
                    this.LowerRangeGate = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.RNGUG:
                    this.UpperRangeGate = value_double(value, HSIMath.Sentinel());
                    break;

                case VStdItem.INDLG:
                    this.LowerIndLim = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.INDUG:
                    this.UpperIndLim = value_double(value, HSIMath.Sentinel());
                    break;

                case VStdItem.REASLO:
                    this.LowerReasLim = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.REASHI:
                    this.UpperReasLim = value_double(value, HSIMath.Sentinel());
                    break;

                case VStdItem.SCALELO:
                    this.ScaleLow = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.SCALEHI:
                    this.ScaleHigh = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.SCALER:
                    this.ScaleRange = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.TARGETX:
                    this.TargetX = value_double(value, HSIMath.Sentinel());
                    break;
                case VStdItem.TARGETR:
                    this.TargetR = value_double(value, HSIMath.Sentinel());
                    break;

                case VStdItem.VFLAGS:
                    this.VFlags = value_int(value, 0);
                    break;

                // The value passes through an integer and back to text, so "03" is stored as "3",
                // while "7" or "-1" fail the single-digit check in the setter and are ignored.
                case VStdItem.INDEXUDL:
                    this.IndexUDL = value_int(value, 0).ToString();
                    break;

                case VStdItem.CODEM:
                    // Values outside 0 to 4 are dropped by the SRMethod setter, leaving the
                    // earlier method in place.
                    this.SRMethod = value_int(value, 0);
                    break;

                case VStdItem.METRIC:
                    this.Metric = value_int(value, 0);
                    break;
                case VStdItem.USEEXP:
                    this.UseExponent = value_int(value, 0);
                    break;

                case VStdItem.EXPO:
                    this.Exponent = value_int(value, 0);
                    break;

                case VStdItem.DMSPN:
                    this.DMSPart = value_str(value);
                    break;
                case VStdItem.DMSPROC:
                    this.DMSProc = value_str(value);
                    break;

                case VStdItem.STDVAR1:
                    this.StdVar1 = value_str(value);
                    break;
                case VStdItem.STDVAR2:
                    this.StdVar2 = value_str(value);
                    break;
                case VStdItem.STDVAR3:
                    this.StdVar3 = value_str(value);
                    break;
                case VStdItem.STDVAR4:
                    this.StdVar4 = value_str(value);
                    break;
            }
        }

        /// <summary>
        /// Creates a shallow copy of the standards
        /// </summary>
        /// <returns></returns>
        public SPCStandard Copy()
        {
            // The new instance is built through the constructor and filled through getters and
            // setters. Values that were only defaults here become explicit dictionary entries in
            // the copy, so later configuration changes do not alter it, and any setter check, such
            // as the PartNo length limit, applies again.
            SPCStandard stdCpy = new SPCStandard(ado, cfg, this.ShortRun);
            stdCpy.PartNo = this.PartNo;
            stdCpy.IndexUDL = this.IndexUDL;
            stdCpy.Description = this.Description;
            stdCpy.NumDecimals = this.NumDecimals;
            stdCpy.RangeChart = this.RangeChart;
            stdCpy.SubGroupSize = this.SubGroupSize;
            stdCpy.MeasUnit = this.MeasUnit;
            stdCpy.DEConstant = this.DEConstant;
            stdCpy.RTChk = this.RTChk;
            stdCpy.LowerSpec = this.LowerSpec;
            stdCpy.UpperSpec = this.UpperSpec;
            stdCpy.LowerGate = this.LowerGate;
            stdCpy.UpperGate = this.UpperGate;
            stdCpy.LowerRangeGate = this.LowerRangeGate;
            stdCpy.UpperRangeGate = this.UpperRangeGate;
            stdCpy.LowerIndLim = this.LowerIndLim;
            stdCpy.UpperIndLim = this.UpperIndLim;
            stdCpy.LowerReasLim = this.LowerReasLim;
            stdCpy.UpperReasLim = this.UpperReasLim;
            stdCpy.ScaleLow = this.ScaleLow;
            stdCpy.ScaleHigh = this.ScaleHigh;
            stdCpy.ScaleRange = this.ScaleRange;
            stdCpy.TargetX = this.TargetX;
            stdCpy.TargetR = this.TargetR;
            stdCpy.VFlags = this.VFlags;
            stdCpy.SRMethod = this.SRMethod;
            stdCpy.Metric = this.Metric;
            stdCpy.UseExponent = this.UseExponent;
            stdCpy.Exponent = this.Exponent;
            stdCpy.DMSPart = this.DMSPart;
            stdCpy.DMSProc = this.DMSProc;
            stdCpy.StdVar1 = this.StdVar1;
            stdCpy.StdVar2 = this.StdVar2;
            stdCpy.StdVar3 = this.StdVar3;
            stdCpy.StdVar4 = this.StdVar4;
            // The copy refers to the same Original object rather than a further copy of it.
            stdCpy.Original = Original;

            return stdCpy;
        }

        /// <summary>
        /// Runs only when both scale bounds are set; each bound is replaced by its rounded value
        /// from CalcInterval.
        /// </summary>
        public void SetInterval()
        {
            if (!(HSIMath.IsSentinel(ScaleHigh) || HSIMath.IsSentinel(ScaleLow)))
            {
                double[] rVal = SPCStandard.CalcInterval(ScaleHigh, ScaleLow);
                ScaleHigh = rVal[0];
                ScaleLow = rVal[1];
            }
        }

        /// <summary>
        /// Makes a nice interval based on the given limits
        /// </summary>
        /// <param name="upper"></param>
        /// <param name="lower"></param>
        /// <returns></returns>
        public static double[] CalcInterval(double upper, double lower)
        {
            // Chooses a step from the span, then rounds each bound to the nearest multiple of that
            // step, with halves rounding up. Example: upper 10.37 and lower 9.62 give a span of
            // 0.75, a step of 0.05 and the result [10.35, 9.60], with the upper bound first.
            double[] rVal = new double[2];
            double delta = upper - lower;
            double interval = SPCStandard.CalcInterval(delta);
            // Floor lands at or below the target, and the loop steps up to the first multiple not
            // below bound minus half a step. For 10.37 the loop starts at 10.30 and stops at
            // 10.35.
            double d = Math.Floor((upper - interval / 2) / interval) * interval;
            while (d < upper - interval / 2)
                d += interval;
            rVal[0] = d;
            d = Math.Floor((lower - interval / 2) / interval) * interval;
            while (d < lower - interval / 2)
                d += interval;
            rVal[1] = d;
            return rVal;

        }

        /// <summary>
        /// Reads a comma-separated configuration list and trims each entry; a blank setting gives
        /// an empty array, and empty items between commas stay as "" entries, for example "mm,
        /// in,,ft" gives four units.
        /// </summary>
        public string[] AdditionalMeasUnits()
        {
            string unitList = cfg.GetStr(CfgItem.stdadditionalunits);
            unitList = unitList.Trim();
            if (string.IsNullOrEmpty(unitList))
            {
                return new string[0];
            }

            return unitList.Split(',').Select(unit => unit.Trim()).ToArray();
        }

        #endregion

        // ******************* Getters & Setters ************************
        #region Attribute Getters and Setters
        public string PartNo
        {
            // The setter trims the value and stores it only if the trimmed length is within the
            // configured expanded_db_psd limit; a longer value is ignored and the old one kept. A
            // null value throws on Trim.
            get { return (data.ContainsKey(VStdItem.PARTNO)) ? (string)data[VStdItem.PARTNO] : ""; }
            set { if (value.Trim().Length <= (cfg.GetInt(CfgItem.expanded_db_psd))) data[VStdItem.PARTNO] = value.Trim(); }
        }

        public string Description
        {
            get { return (data.ContainsKey(VStdItem.DESCRIPT)) ? (string)data[VStdItem.DESCRIPT] : ""; }
            // Same rule as PartNo, but the limit comes from expanded_db_pd; the stored text is
            // trimmed.
            set { if (value.Trim().Length <= (cfg.GetInt(CfgItem.expanded_db_pd))) data[VStdItem.DESCRIPT] = value.Trim(); }
        }

        public int NumDecimals
        {
            get { return (data.ContainsKey(VStdItem.NUMDEC)) ? (int)data[VStdItem.NUMDEC] : cfg.GetInt(CfgItem.stddefndec); }
            // Accepts 0 to 10 decimals inclusive; anything else is ignored.
            set { if (value >= 0 && value <= 10) data[VStdItem.NUMDEC] = value; }
        }

        /// <summary>
        /// Returns whether the x-bar should show an additional decimal
        /// </summary>
        public bool XBarShowAdditionalDecimal
        {
            get
            {
                // Derived from SubGroupSize alone: subgroups of two or more readings show an extra
                // decimal on the x-bar.
                return SubGroupSize > 1;
            }
        }

        public RngeChtType Rangechart
        {
            // An unchecked cast over the stored integer; the RangeChart setter keeps that integer
            // between 0 and 2, all of which are defined members.
            get { return (RngeChtType)RangeChart; }
            set { RangeChart = (int)value; }
        }

        public bool DisableRange
        {
            // A subgroup of one reading has no within-subgroup range, which Validate also enforces
            // for the range chart.
            get { return (SubGroupSize == 1); }
        }

        public bool DisableMovRange
        {
            // True for the same two short-run methods for which Validate switches a moving range
            // chart back to a range chart.
            get { return (SRmethod == CodeMType.RangeShortRun || SRmethod == CodeMType.Standardized); }
        }

        public int RangeChart
        {
            get { return (data.ContainsKey(VStdItem.RCHART)) ? (int)data[VStdItem.RCHART] : cfg.GetInt(CfgItem.stddefrchart); }
            // Accepts only 0, 1 or 2, matching the three distinct RngeChtType values.
            set { if (value >= 0 && value <= 2) data[VStdItem.RCHART] = value; }
        }

        public int SubGroupSize
        {
            get { return (data.ContainsKey(VStdItem.SUBSIZE)) ? (int)data[VStdItem.SUBSIZE] : cfg.GetInt(CfgItem.stddefsubsize); }
            // Accepts 1 up to cfg.MaxData() inclusive; zero, negatives and larger sizes are
            // ignored.
            set { if (value > 0 && value <= cfg.MaxData()) data[VStdItem.SUBSIZE] = value; }
        }

        public string MeasUnit
        {
            get { return (data.ContainsKey(VStdItem.MEASUNIT)) ? (string)data[VStdItem.MEASUNIT] : cfg.GetStr(CfgItem.stddefunit); }
            // The length check uses the trimmed text, but the value is stored exactly as given,
            // surrounding spaces included.
            set { if (value.Trim().Length <= 10) data[VStdItem.MEASUNIT] = value; }
        }

        public string DEConstant
        {
            get { return (data.ContainsKey(VStdItem.DECONST)) ? (string)data[VStdItem.DECONST] : ""; }
            // The setter discards SetDEConstant's message; callers who need it should call
            // SetDEConstant directly.
            set { SetDEConstant(value); }
        }

        /// <summary>
        /// Returns "" when the value was accepted, or the StdStr.DEConst message when it was not.
        /// Unlike most setters, a rejected value clears the field to "" instead of keeping the old
        /// one. Example: "1.5e3" is stored, while "abc" or "" store "" and return the message.
        /// </summary>
        public string SetDEConstant(string value)
        {
            // The deconstant field is just a double stored in a varchar... yah i know, i didn't choose
            //   this data type design, just following it.
            string trimmedValue = value.Trim();
            double marker;

            if (trimmedValue.Length <= 10 && double.TryParse(trimmedValue, out marker))
            {
                data[VStdItem.DECONST] = trimmedValue;
                return "";
            }
            else
            {
                data[VStdItem.DECONST] = "";
                return StdStr.DEConst;
            }
        }

        public int RTChk
        {
            get { return (data.ContainsKey(VStdItem.RTCHK)) ? (int)data[VStdItem.RTCHK] : cfg.GetInt(CfgItem.rtchk); }
            // Any non-negative bit mask is accepted; RTChkList decodes it.
            set { if (value >= 0) data[VStdItem.RTCHK] = value; }
        }

        public List<RTFCheckEnum> RTChkList
        {
            get
            {
                List<RTFCheckEnum> rVal = new List<RTFCheckEnum>();
                // Tests bits 0 to 25 and adds one entry per set bit, cast from its mask value.
                // Example: RTChk = 5 yields the members for masks 1 and 4, and bits 26 and above
                // are never reported.
                for(int i = 0; i < 26; ++i)
                {
                    int mask = (int)Math.Pow(2, i);
                    if((RTChk & mask) == mask)
                    {
                        rVal.Add((RTFCheckEnum)mask);
                    }
                }
                return rVal;
            }
        }

        public double LowerSpec
        {
            // The double properties below use the sentinel to mean "not set"; their setters accept
            // any value, which is how Validate's corrections write the sentinel back.
            get { return (data.ContainsKey(VStdItem.INDLS)) ? (double)data[VStdItem.INDLS] : HSIMath.Sentinel(); }
            set { data[VStdItem.INDLS] = value; }
        }

        public double UpperSpec
        {
            get { return (data.ContainsKey(VStdItem.INDUS)) ? (double)data[VStdItem.INDUS] : HSIMath.Sentinel(); }
            set { data[VStdItem.INDUS] = value; }
        }

        public double CenterSpec
        {
            // The midpoint is computed only when both limits are set, otherwise the result is the
            // sentinel. Example: 2 and 6 give 2 + (6 - 2) / 2 = 4.
            get { return (HSIMath.IsSentinel(LowerSpec) || HSIMath.IsSentinel(UpperSpec)) ? HSIMath.Sentinel() : (LowerSpec + ((UpperSpec - LowerSpec) / 2.0)); }
        }

        public double LowerGate
        {
            get { return (data.ContainsKey(VStdItem.SUBLG)) ? (double)data[VStdItem.SUBLG] : HSIMath.Sentinel(); }
            set { data[VStdItem.SUBLG] = value; }
        }

        public double UpperGate
        {
            get { return (data.ContainsKey(VStdItem.SUBUG)) ? (double)data[VStdItem.SUBUG] : HSIMath.Sentinel(); }
            set { data[VStdItem.SUBUG] = value; }
        }

        public double CenterGate
        {
            // Same midpoint rule as CenterSpec, applied to the subgroup gates.
            get { return (HSIMath.IsSentinel(LowerGate) || HSIMath.IsSentinel(UpperGate)) ? HSIMath.Sentinel() : (LowerGate + ((UpperGate - LowerGate) / 2.0)); }
        }

        public double LowerRangeGate
        {
            get { return (data.ContainsKey(VStdItem.RNGLG)) ? (double)data[VStdItem.RNGLG] : HSIMath.Sentinel(); }
            set { data[VStdItem.RNGLG] = value; }
        }

        public double UpperRangeGate
        {
            get { return (data.ContainsKey(VStdItem.RNGUG)) ? (double)data[VStdItem.RNGUG] : HSIMath.Sentinel(); }
            set { data[VStdItem.RNGUG] = value; }
        }

        public double LowerIndLim
        {
            get { return (data.ContainsKey(VStdItem.INDLG)) ? (double)data[VStdItem.INDLG] : HSIMath.Sentinel(); }
            set { data[VStdItem.INDLG] = value; }
        }

        public double UpperIndLim
        {
            get { return (data.ContainsKey(VStdItem.INDUG)) ? (double)data[VStdItem.INDUG] : HSIMath.Sentinel(); }
            set { data[VStdItem.INDUG] = value; }
        }

        public double CenterIndLim
        {
            // Same midpoint rule, applied to the individual limits.
            get { return (HSIMath.IsSentinel(LowerIndLim) || HSIMath.IsSentinel(UpperIndLim)) ? HSIMath.Sentinel() : (LowerIndLim + ((UpperIndLim - LowerIndLim) / 2.0)); }
        }

        public double LowerReasLim
        {
            get { return (data.ContainsKey(VStdItem.REASLO)) ? (double)data[VStdItem.REASLO] : HSIMath.Sentinel(); }
            set { data[VStdItem.REASLO] = value; }
        }

        public double UpperReasLim
        {
            get { return (data.ContainsKey(VStdItem.REASHI)) ? (double)data[VStdItem.REASHI] : HSIMath.Sentinel(); }
            set { data[VStdItem.REASHI] = value; }
        }

        public double ScaleLow
        {
            get { return (data.ContainsKey(VStdItem.SCALELO)) ? (double)data[VStdItem.SCALELO] : HSIMath.Sentinel(); }
            set { data[VStdItem.SCALELO] = value; }
        }

        public double ScaleHigh
        {
            get { return (data.ContainsKey(VStdItem.SCALEHI)) ? (double)data[VStdItem.SCALEHI] : HSIMath.Sentinel(); }
            set { data[VStdItem.SCALEHI] = value; }
        }

        public double ScaleRange
        {
            get { return (data.ContainsKey(VStdItem.SCALER)) ? (double)data[VStdItem.SCALER] : HSIMath.Sentinel(); }
            set { data[VStdItem.SCALER] = value; }
        }

        public double TargetX
        {
            get { return (data.ContainsKey(VStdItem.TARGETX)) ? (double)data[VStdItem.TARGETX] : HSIMath.Sentinel(); }
            set { data[VStdItem.TARGETX] = value; }
        }

        public double TargetR
        {
            get { return (data.ContainsKey(VStdItem.TARGETR)) ? (double)data[VStdItem.TARGETR] : HSIMath.Sentinel(); }
            set { data[VStdItem.TARGETR] = value; }
        }

        public bool CntrlLimCnntBLtZero
        {
            // Bit 4 of VFlags holds this flag; the monitor setting lives in the lower two bits.
            get { return (VFlags & 4) == 4; }
            set
            {
                if(value)
                {
                    VFlags |= 4;
                }
                else
                {
                    // The bit is cleared with XOR only after confirming it is set, because XOR on
                    // a clear bit would turn it on.
                    if ((VFlags & 4) == 4)
                    {
                        VFlags ^= 4;
                    }
                }
            }
        }

        public MonType MonitorSetting
        {
            get
            {
                // The combined value 3 must be tested before bits 2 and 1 alone, since it contains
                // both. Example: VFlags 7 reads as AllData and 5 as WithoutFailures.
                if ((VFlags & 3) == 3)
                {
                    return MonType.AllData;
                }
                else if ((VFlags & 2) == 2)
                {
                    return MonType.WithFailures;
                }
                else if ((VFlags & 1) == 1)
                {
                    return MonType.WithoutFailures;
                }
                else
                {
                    return MonType.Never;
                }
            }
            set
            {
                // VFlags is rebuilt from the enum value, and bit 4 is re-added if it was set, so
                // the control-limit flag survives. Example: VFlags 5 set to WithFailures becomes 2
                // + 4 = 6.
                int setVal = (int)value;
                if (this.CntrlLimCnntBLtZero)
                {
                    setVal += 4;
                }
                VFlags = setVal;
            }
        }

        /// <summary>
        /// Variation flags, the lowest two bits hold the monitor setting,
        /// the bit with value 4 marks that the control limits cannot be less than zero.
        /// </summary>
        public int VFlags
        {
            // The default comes from the stddefmon setting; the setter accepts only 0 to 7, the
            // three defined bits.
            get { return (data.ContainsKey(VStdItem.VFLAGS)) ? (int)data[VStdItem.VFLAGS] : cfg.GetInt(CfgItem.stddefmon); }
            set { if (value >= 0 && value <= 7) data[VStdItem.VFLAGS] = value; }
        }

        public string IndexUDL
        {
            get { return (data.ContainsKey(VStdItem.INDEXUDL)) ? (string)data[VStdItem.INDEXUDL] : "0"; }
            // Only a single character from '0' to '6' is stored; "7", "10" or "" are ignored and
            // the old value stays.
            set { if (value.Length == 1 && value[0] >= '0' && value[0] <= '6') data[VStdItem.INDEXUDL] = value; }
        }

        public CodeMType SRmethod
        {
            get
            {
                // Stored values 1 to 4 map straight onto the enum; 0 or any other integer reads as
                // None.
                if(SRMethod >= 1 && SRMethod <=4)
                {
                    return (CodeMType)SRMethod;
                }
                return CodeMType.None;
            }
            // Casting to int then goes through the SRMethod range check, so assigning
            // CodeMType.Range (5) leaves the stored method unchanged.
            set { SRMethod = (int)value; }
        }

        public int SRMethod
        {
            get
            {
                // When nothing has been stored, a short-run standard defaults to 1 (TargetNom) and
                // any other standard to 0 (None).
                if (ShortRun)
                {
                    return (data.ContainsKey(VStdItem.CODEM)) ? (int)data[VStdItem.CODEM] : 1;
                }
                else
                {
                    return (data.ContainsKey(VStdItem.CODEM)) ? (int)data[VStdItem.CODEM] : 0;
                }

            }
            // Only 0 to 4 are accepted, matching None through Uncoded.
            set { if (value >= 0 && value <= 4) data[VStdItem.CODEM] = value; }
        }

        public int Metric
        {
            get { return (data.ContainsKey(VStdItem.METRIC)) ? (int)data[VStdItem.METRIC] : 0; }
            // Stores only 0 or 1; other values are ignored.
            set { if (value == 0 || value == 1) data[VStdItem.METRIC] = value;  }
        }

        public int UseExponent
        {
            get { return (data.ContainsKey(VStdItem.USEEXP)) ? (int)data[VStdItem.USEEXP] : 0; }
            // Stores only 0 or 1; Validate checks Exponent only when this is 1.
            set { if (value == 0 || value == 1) data[VStdItem.USEEXP] = value; }
        }

        public int Exponent
        {
            get { return (data.ContainsKey(VStdItem.EXPO)) ? (int)data[VStdItem.EXPO] : 0; }
            // Both bounds are exclusive, so the accepted range is -99 to 99.
            set { if (value > -100 && value < 100) data[VStdItem.EXPO] = value; }
        }

        public string DMSPart
        {
            get { return (data.ContainsKey(VStdItem.DMSPN)) ? (string)data[VStdItem.DMSPN] : ""; }
            // These text setters store values unchecked and untrimmed; Load trims them on the way
            // in.
            set { data[VStdItem.DMSPN] = value; }
        }

        public string DMSProc
        {
            get { return (data.ContainsKey(VStdItem.DMSPROC)) ? (string)data[VStdItem.DMSPROC] : ""; }
            set { data[VStdItem.DMSPROC] = value; }
        }

        public string StdVar1
        {
            get { return (data.ContainsKey(VStdItem.STDVAR1)) ? (string)data[VStdItem.STDVAR1] : ""; }
            set { data[VStdItem.STDVAR1] = value; }
        }

        public string StdVar2
        {
            get { return (data.ContainsKey(VStdItem.STDVAR2)) ? (string)data[VStdItem.STDVAR2] : ""; }
            set { data[VStdItem.STDVAR2] = value; }
        }

        public string StdVar3
        {
            get { return (data.ContainsKey(VStdItem.STDVAR3)) ? (string)data[VStdItem.STDVAR3] : ""; }
            set { data[VStdItem.STDVAR3] = value; }
        }

        public string StdVar4
        {
            get { return (data.ContainsKey(VStdItem.STDVAR4)) ? (string)data[VStdItem.STDVAR4] : ""; }
            set { data[VStdItem.STDVAR4] = value; }
        }
        #endregion

        #region Utilities

        public override String ToString()
        {
            // Returns the part number, so lists and combo boxes display the standard by part.
            return PartNo;
        }

        #endregion

        #region Database
        /// <summary>
        /// Checks to see if the standard exists within the database
        /// </summary>
        /// <returns></returns>
        public bool Exists()
        {
            // Delegates to the static overload with this standard's PartNo and IndexUDL.
            return Exists(ado, cfg, this);
        }

        /// <summary>
        /// adds or updates the standard
        /// </summary>
        /// <param name="trybypass"></param>
        /// <returns></returns>
        /// <remarks>
        /// If an audit action is provided it will be called if the standard edits are valid and 
        /// the operation succedes and the standard already existed (not when adding a new standard.)  If audit is on.
        /// </remarks>
        public bool StoreStandard(bool trybypass = false, DoAuditDel auditAction = null)
        {            
            // Validation runs before any database work, and its report goes into the field read by
            // TryGetError. With trybypass, the store goes ahead only if every report entry is
            // auto-corrected or advisory.
            if(!Validate(trybypass, false, out validationRpt))
            {
                return false;
            }
            
            string cmd;
            // Whether a row for the current part and index already exists decides between INSERT
            // and UPDATE, and whether the audit step can run afterward.
            bool isNew = !(Exists(ado, cfg, PartNo, IndexUDL));
            if (isNew)
            {
                // Values are positional with no column list, so their order must follow the
                // table's column order.
                cmd = "Insert Into " + stdTbl + " Values(";                

                cmd += "'" + ado.FixQuotes(PartNo) + "'";
                cmd += ",'" + ado.FixQuotes(Description) + "'";
                cmd += "," + NumDecimals;
                cmd += "," + RangeChart;
                cmd += "," + SubGroupSize;
                cmd += ",'" + ado.FixQuotes(MeasUnit) + "'";
                cmd += ",'" + ado.FixQuotes(DEConstant) + "'";
                cmd += "," + RTChk;
                // Doubles use the invariant culture so the decimal separator is '.' in every
                // locale; unset values are written as the sentinel number itself.
                cmd += "," + LowerSpec.ToString(CultureInfo.InvariantCulture);
                cmd += ", " + UpperSpec.ToString(CultureInfo.InvariantCulture);
                cmd += "," + LowerGate.ToString(CultureInfo.InvariantCulture);
                cmd += ", " + UpperGate.ToString(CultureInfo.InvariantCulture);
                cmd += ", " + LowerRangeGate.ToString(CultureInfo.InvariantCulture);
                cmd += "," + UpperRangeGate.ToString(CultureInfo.InvariantCulture);
                cmd += "," + LowerIndLim.ToString(CultureInfo.InvariantCulture);
                cmd += "," + UpperIndLim.ToString(CultureInfo.InvariantCulture);
                cmd += "," + LowerReasLim.ToString(CultureInfo.InvariantCulture);
                cmd += "," + UpperReasLim.ToString(CultureInfo.InvariantCulture);
                cmd += "," + ScaleLow.ToString(CultureInfo.InvariantCulture);
                cmd += "," + ScaleHigh.ToString(CultureInfo.InvariantCulture);
                cmd += "," + ScaleRange.ToString(CultureInfo.InvariantCulture);
                cmd += "," + TargetX.ToString(CultureInfo.InvariantCulture);
                cmd += "," + TargetR.ToString(CultureInfo.InvariantCulture);
                cmd += "," + VFlags;
                // IndexUDL is written without FixQuotes; its setter admits only a single digit
                // from 0 to 6.
                cmd += ",'" + IndexUDL + "'";
                cmd += "," + SRMethod;
                cmd += "," + Metric;
                cmd += "," + UseExponent;
                cmd += "," + Exponent;
                cmd += ",'" + ado.FixQuotes(DMSPart) + "'";
                cmd += ",'" + ado.FixQuotes(DMSProc) + "'";
                cmd += ",'" + ado.FixQuotes(StdVar1) + "'";
                cmd += ",'" + ado.FixQuotes(StdVar2) + "'";
                cmd += ",'" + ado.FixQuotes(StdVar3) + "'";
                cmd += ",'" + ado.FixQuotes(StdVar4) + "'";
                cmd += ")";
            }
            else
            {
                // Every column is rewritten, including the key columns, and the row is located by
                // the current PartNo and IndexUDL.
                cmd = "Update " + stdTbl + " Set ";
                cmd += VStdItem.PARTNO.ToString() + " = '" + ado.FixQuotes(PartNo) + "', ";
                cmd += VStdItem.DESCRIPT.ToString() + " = '" + ado.FixQuotes(Description) + "', ";
                cmd += VStdItem.NUMDEC.ToString() + " = " + NumDecimals + ", ";
                cmd += VStdItem.RCHART.ToString() + " = " + RangeChart + ", ";
                cmd += VStdItem.SUBSIZE.ToString() + " = " + SubGroupSize + ", ";
                cmd += VStdItem.MEASUNIT.ToString() + " = '" + ado.FixQuotes(MeasUnit) + "', ";
                cmd += VStdItem.DECONST.ToString() + " = '" + ado.FixQuotes(DEConstant) + "', ";
                cmd += VStdItem.RTCHK.ToString() + " = " + RTChk + ", ";                
                cmd += VStdItem.INDLS.ToString() + " = " + LowerSpec.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.INDUS.ToString() + " = " + UpperSpec.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.SUBLG.ToString() + " = " + LowerGate.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.SUBUG.ToString() + " = " + UpperGate.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.RNGLG.ToString() + " = " + LowerRangeGate.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.RNGUG.ToString() + " = " + UpperRangeGate.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.INDLG.ToString() + " = " + LowerIndLim.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.INDUG.ToString() + " = " + UpperIndLim.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.REASLO.ToString() + " = " + LowerReasLim.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.REASHI.ToString() + " = " + UpperReasLim.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.SCALELO.ToString() + " = " + ScaleLow.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.SCALEHI.ToString() + " = " + ScaleHigh.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.SCALER.ToString() + " = " + ScaleRange.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.TARGETX.ToString() + " = " + TargetX.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.TARGETR.ToString() + " = " + TargetR.ToString(CultureInfo.InvariantCulture) + ", ";
                cmd += VStdItem.VFLAGS.ToString() + " = " + VFlags + ", ";
                cmd += VStdItem.INDEXUDL.ToString() + " = '" + IndexUDL + "', ";
                cmd += VStdItem.CODEM.ToString() + " = " + SRMethod + ", ";
                cmd += VStdItem.METRIC.ToString() + " = " + Metric + ", ";
                cmd += VStdItem.USEEXP.ToString() + " = " + UseExponent + ", ";
                cmd += VStdItem.EXPO.ToString() + " = " + Exponent + ", ";
                cmd += VStdItem.DMSPN.ToString() + " = '" + ado.FixQuotes(DMSPart) + "', ";
                cmd += VStdItem.DMSPROC.ToString() + " = '" + ado.FixQuotes(DMSProc) + "', ";
                cmd += VStdItem.STDVAR1.ToString() + " = '" + ado.FixQuotes(StdVar1) + "', ";
                cmd += VStdItem.STDVAR2.ToString() + " = '" + ado.FixQuotes(StdVar2) + "', ";
                cmd += VStdItem.STDVAR3.ToString() + " = '" + ado.FixQuotes(StdVar3) + "', ";
                cmd += VStdItem.STDVAR4.ToString() + " = '" + ado.FixQuotes(StdVar4) + "' ";
                cmd += "Where " + VStdItem.PARTNO.ToString() + " = '" + ado.FixQuotes(PartNo) + "' And "
                    + VStdItem.INDEXUDL.ToString() + " = '" + IndexUDL + "'";
            }

            // Oracle treats an empty string as NULL, so for that provider the finished command
            // passes through SpaceForEmptyStrings.
            if(ado.DBType() == DatabaseProviders.Oracle)
            {
                cmd = ado.SpaceForEmptyStrings(cmd);
            }

            // Success means at least one row was affected.
            bool success = (ado.ExecuteSQL(cmd) > 0);

            // Auditing runs only for updates of a standard that has an Original snapshot, given a
            // callback, and with auditstd enabled. Original is not refreshed here, so a later
            // store compares against the state at load time again.
            if (success && !isNew && auditAction != null && Original != null && cfg.GetBool(CfgItem.auditstd))
            {
                string delta = GenerateAuditData();
                // A null delta means no audited field changed, so the callback is skipped.
                if (delta != null)
                    auditAction(PartNo, delta);
            }

            return success;
        }

        public bool TryGetError(out string error, bool clearerror)
        {
            error = null;
            // Validation messages from the last StoreStandard take precedence over a database
            // error, and auto-corrected or advisory entries are included too. Each message is
            // followed by CRLF.
            if (validationRpt != null && validationRpt.Count > 0)
            {
                error = "";
                foreach (string errorMessage in validationRpt.Select(x => x.Item2))
                {
                    error += errorMessage + "\r\n";
                }

                return true;
            }
            else if (ado.HasError())
            {
                // clearerror is passed on so the caller decides whether reading the database error
                // also clears it.
                error = ado.ErrorMessage(clearerror);
                return true;
            }
            return false;
        }

        public void Reset()
        {
            // Every property falls back to its default after this; ShortRun, Original and the last
            // validation report are left as they were.
            data = new Dictionary<VStdItem, Object>();
        }

        public bool Validate(bool trybypass, bool autoCorrect, out List<Tuple<VStdItem, string, bool>> validationRpt)
        {
            // The out parameter hides the field of the same name; StoreStandard passes the field
            // itself, so its report is replaced on each store.
            validationRpt = new List<Tuple<VStdItem, string, bool>>();            

            if (string.IsNullOrEmpty(PartNo))
            {
                validationRpt.Add(Tuple.Create(VStdItem.PARTNO, StdStr.PartnoEmpty, false));
            }

            // A subgroup of one reading cannot form a subgroup range. With autoCorrect the chart
            // becomes a moving range and the entry is flagged as fixed.
            if (SubGroupSize == 1 && Rangechart == RngeChtType.RangeChart)
            {
                if (autoCorrect)
                {
                    Rangechart = RngeChtType.MovingRange;
                    validationRpt.Add(Tuple.Create(VStdItem.RCHART, StdStr.SubSizeRange + " " + StdStr.SubSizeRangeFix, true));
                }
                else
                {
                    validationRpt.Add(Tuple.Create(VStdItem.RCHART, StdStr.SubSizeRange, false));
                }
            }

            // Target range and lower range gate are checked except for short-run standards using
            // the Standardized method.
            if (!ShortRun || SRmethod != CodeMType.Standardized)
            {
                if (!HSIMath.IsSentinel(TargetR) && TargetR <= 0)
                {
                    validationRpt.Add(Tuple.Create(VStdItem.TARGETR, StdStr.TargetRGTZero, false));
                }
                if (!HSIMath.IsSentinel(LowerRangeGate) && LowerRangeGate < 0)
                {
                    validationRpt.Add(Tuple.Create(VStdItem.RNGLG, StdStr.LowRGateGTOEqZero, false));
                }
            }

            // A scale range must be positive when set; the correction clears it to the sentinel
            // instead of guessing a value.
            if (!HSIMath.IsSentinel(ScaleRange) && ScaleRange <= 0)
            {
                if (autoCorrect)
                {
                    ScaleRange = HSIMath.Sentinel();
                    validationRpt.Add(Tuple.Create(VStdItem.SCALER, StdStr.RangeScalingGTZero + " " + StdStr.RangeScalingGTZeroFix, true));

                }
                else
                {
                    validationRpt.Add(Tuple.Create(VStdItem.SCALER, StdStr.RangeScalingGTZero, false));
                }
            }

            // For non-short-run standards, a target range needs a target mean; the correction
            // clears TargetR.
            if (!ShortRun && HSIMath.IsSentinel(TargetX) && !HSIMath.IsSentinel(TargetR))
            {
                if (autoCorrect)
                {
                    TargetR = HSIMath.Sentinel();
                    validationRpt.Add(Tuple.Create(VStdItem.TARGETR, StdStr.TargetRnTargetX + " " + StdStr.TargetRnTargetXFix, true));
                }
                else
                {
                    validationRpt.Add(Tuple.Create(VStdItem.TARGETR, StdStr.TargetRnTargetX, false));
                }
            }

            // Scale bounds must be both set or both unset; the correction clears both. Example:
            // ScaleLow 5 with no ScaleHigh gives one SCALELO entry.
            if ((HSIMath.IsSentinel(ScaleLow) && !HSIMath.IsSentinel(ScaleHigh))
                || (!HSIMath.IsSentinel(ScaleLow) && HSIMath.IsSentinel(ScaleHigh)))
            {
                if (autoCorrect)
                {
                    ScaleLow = HSIMath.Sentinel();
                    ScaleHigh = HSIMath.Sentinel();
                    validationRpt.Add(Tuple.Create(VStdItem.SCALELO, StdStr.ScaleLownHigh + " " + StdStr.ScaleLownHighFix, true));
                }
                else
                {
                    validationRpt.Add(Tuple.Create(VStdItem.SCALELO, StdStr.ScaleLownHigh, false));
                }
            }

            if (UseExponent == 1)
            {
                // An exponent of 0 while exponents are turned on is reported, and the correction
                // turns exponent use off.
                if (Exponent == 0)
                {
                    if (autoCorrect)
                    {
                        UseExponent = 0;
                        validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.ExponentZero + " " + StdStr.ExponentZeroFix, true));
                    }
                    else
                    {
                        validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.ExponentZero, false));
                    }
               }
               else if (Exponent > 100)
               {
                    if (autoCorrect)
                    {
                        UseExponent = 100;
                        validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.ExponentLimits + " " + StdStr.ExponentLimitsFix, true));
                    }
                    else
                    {
                        validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.ExponentLimits, false));
                    }
                }
                else if (Exponent < -100)
                {
                    if (autoCorrect)
                    {
                        UseExponent = -100;
                        validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.ExponentLimits + " " + StdStr.ExponentLimitsFix, true));
                    }
                    else
                    {
                        validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.ExponentLimits, false));
                    }
                }
            }

            if (!ShortRun && SubGroupSize > cfg.MaxData())
            {
                // The correction clamps the subgroup size to cfg.MaxData() and formats the fix
                // message with the new size and the limit.
                if (autoCorrect)
                {
                    SubGroupSize = cfg.MaxData();
                    validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.SubSizeLim + " " + HSIStrings.GetResourceString(StdStr.SubSizeLimFix, SubGroupSize.ToString(), cfg.MaxData().ToString()), true));
                }
                else
                {
                    validationRpt.Add(Tuple.Create(VStdItem.EXPO, StdStr.SubSizeLim, false));
                }
            }

            // A moving range is switched to a range chart for these two methods even without
            // autoCorrect, and the entry is flagged true so it does not block a bypassed store.
            if ((SRmethod == CodeMType.Standardized || SRmethod == CodeMType.RangeShortRun) && Rangechart == RngeChtType.MovingRange)
            {
                Rangechart = RngeChtType.RangeChart;
                validationRpt.Add(Tuple.Create(VStdItem.RCHART, StdStr.MovingRangeSR, true));
            }

            // Each lower/upper pair is compared only when both are set; equal values pass here,
            // while the reasonable limits below must be strictly ordered.
            if(!HSIMath.IsSentinel(UpperSpec) && !HSIMath.IsSentinel(LowerSpec) && LowerSpec > UpperSpec)
            {
                validationRpt.Add(Tuple.Create(VStdItem.INDLS, HSIStrings.GetResourceString(StdStr.UppergreaterthanLower, StdStr.Upper + " " + StdStr.Spec, StdStr.Lower + " " + StdStr.Spec), false));
            }

            if (!HSIMath.IsSentinel(UpperIndLim) && !HSIMath.IsSentinel(LowerIndLim) && LowerIndLim > UpperIndLim)
            {
                validationRpt.Add(Tuple.Create(VStdItem.INDLG, HSIStrings.GetResourceString(StdStr.UppergreaterthanLower, StdStr.Upper + " " + StdStr.IntLim, StdStr.Lower + " " + StdStr.IntLim), false));
            }

            if (!HSIMath.IsSentinel(UpperGate) && !HSIMath.IsSentinel(LowerGate) && LowerGate > UpperGate)
            {
                validationRpt.Add(Tuple.Create(VStdItem.SUBLG, HSIStrings.GetResourceString(StdStr.UppergreaterthanLower, StdStr.Upper + " " + StdStr.Gate, StdStr.Lower + " " + StdStr.Gate), false));
            }

            if (!HSIMath.IsSentinel(UpperRangeGate) && !HSIMath.IsSentinel(LowerRangeGate) && LowerRangeGate > UpperRangeGate)
            {
                validationRpt.Add(Tuple.Create(VStdItem.RNGLG, HSIStrings.GetResourceString(StdStr.UppergreaterthanLower, StdStr.Upper + " " + StdStr.RangeGate, StdStr.Lower + " " + StdStr.RangeGate), false));
            }

            if (!HSIMath.IsSentinel(ScaleHigh) && !HSIMath.IsSentinel(ScaleLow) && ScaleLow > ScaleHigh)
            {
                validationRpt.Add(Tuple.Create(VStdItem.SCALEHI, HSIStrings.GetResourceString(StdStr.UppergreaterthanLower, StdStr.ScaleHigh, StdStr.ScaleLow), false));
            }

            // Unlike the other pairs, equal reasonable limits also fail, since the test is >=
            // rather than >.
            if (!HSIMath.IsSentinel(UpperReasLim) && !HSIMath.IsSentinel(LowerReasLim) && LowerReasLim >= UpperReasLim)
            {
                validationRpt.Add(Tuple.Create(VStdItem.SCALEHI, HSIStrings.GetResourceString(StdStr.UppergreaterthanLower, StdStr.Upper + " " + StdStr.ReasLim, StdStr.Lower + " " + StdStr.ReasLim), false));
            }

            // The upper reasonable limit should be no lower than any set upper spec, individual
            // limit or gate; the entry is flagged true, so it warns without blocking a bypassed
            // store. Example: UpperReasLim 10 with UpperSpec 12 adds an entry. The range gate
            // appears only in the message.
            if(!HSIMath.IsSentinel(UpperReasLim) && 
                ((!HSIMath.IsSentinel(UpperSpec) && UpperReasLim < UpperSpec) 
                || (!HSIMath.IsSentinel(UpperIndLim) && UpperReasLim < UpperIndLim) 
                || (!HSIMath.IsSentinel(UpperGate) && UpperReasLim < UpperGate) ))
            {
                validationRpt.Add(Tuple.Create(VStdItem.REASHI, HSIStrings.GetResourceString(StdStr.HighReasLimit, FormatNum(UpperReasLim), FormatNum(UpperSpec), FormatNum(UpperIndLim), FormatNum(UpperGate), FormatNum(UpperRangeGate)), true));
            }

            // Mirror of the upper check: the lower reasonable limit should be no higher than any
            // set lower spec, individual limit or gate, and it too only warns.
            if (!HSIMath.IsSentinel(LowerReasLim) &&
                ((!HSIMath.IsSentinel(LowerSpec) && LowerReasLim > LowerSpec)
                || (!HSIMath.IsSentinel(LowerIndLim) && LowerReasLim > LowerIndLim)
                || (!HSIMath.IsSentinel(LowerGate) && LowerReasLim > LowerGate)))
            {
                validationRpt.Add(Tuple.Create(VStdItem.REASLO, HSIStrings.GetResourceString(StdStr.LowReasLimit, FormatNum(LowerReasLim), FormatNum(LowerSpec), FormatNum(LowerIndLim), FormatNum(LowerGate), FormatNum(LowerRangeGate)), true));
            }

            if (validationRpt.Count > 0)
            {
                // With entries present, the result is true only when trybypass is set and no entry
                // has Item3 false; without entries it is true.
                return (trybypass && validationRpt.Where(x => !x.Item3).ToList().Count == 0);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Builds three parallel lists of label, current value and Original value in the same
        /// order, which AuditCommon.GetChanges pairs by position. Enumerated settings are turned
        /// into display text first, so changes read as names. Original must be non-null, as
        /// StoreStandard checks before calling.
        /// </summary>
        private string GenerateAuditData()
        {
            List<string> fields = new List<string>();
            List<object> curVals = new List<object>();
            List<object> prevVals = new List<object>();
            fields.Add(StdStr.Description);
            curVals.Add(Description);
            prevVals.Add(Original.Description);

            fields.Add(StdStr.NumDecs);
            curVals.Add(NumDecimals);
            prevVals.Add(Original.NumDecimals);

            fields.Add(StdStr.RangeCht);
            curVals.Add(RangeChtStr(Rangechart));
            prevVals.Add(RangeChtStr(Original.Rangechart));

            fields.Add(StdStr.SubgroupSize);
            curVals.Add(SubGroupSize);
            prevVals.Add(Original.SubGroupSize);

            fields.Add(StdStr.DataEntryHeader);
            curVals.Add(MeasUnit);
            prevVals.Add(Original.MeasUnit);

            fields.Add(StdStr.DEConstant);
            curVals.Add(DEConstant);
            prevVals.Add(Original.DEConstant);

            fields.Add(StdStr.RealTimeChecks);
            curVals.Add(RTChk);
            prevVals.Add(Original.RTChk);

            fields.Add(StdStr.Lower + " " + StdStr.Spec);
            curVals.Add(LowerSpec);
            prevVals.Add(Original.LowerSpec);

            fields.Add(StdStr.Upper + " " + StdStr.Spec);
            curVals.Add(UpperSpec);
            prevVals.Add(Original.UpperSpec);

            fields.Add(StdStr.Lower + " " + StdStr.Gate);
            curVals.Add(LowerGate);
            prevVals.Add(Original.LowerGate);

            fields.Add(StdStr.Upper + " " + StdStr.Gate);
            curVals.Add(UpperGate);
            prevVals.Add(Original.UpperGate);

            fields.Add(StdStr.Lower + " " + StdStr.RangeGate);
            curVals.Add(LowerRangeGate);
            prevVals.Add(Original.LowerRangeGate);

            fields.Add(StdStr.Upper + " " + StdStr.RangeGate);
            curVals.Add(UpperRangeGate);
            prevVals.Add(Original.UpperRangeGate);

            fields.Add(StdStr.Lower + " " + StdStr.IntLim);
            curVals.Add(LowerIndLim);
            prevVals.Add(Original.LowerIndLim);

            fields.Add(StdStr.Upper + " " + StdStr.IntLim);
            curVals.Add(UpperIndLim);
            prevVals.Add(Original.UpperIndLim);

            fields.Add(StdStr.Lower + " " + StdStr.ReasLim);
            curVals.Add(LowerReasLim);
            prevVals.Add(Original.LowerReasLim);

            fields.Add(StdStr.Upper + " " + StdStr.ReasLim);
            curVals.Add(UpperReasLim);
            prevVals.Add(Original.UpperReasLim);

            fields.Add(StdStr.ScaleLow);
            curVals.Add(ScaleLow);
            prevVals.Add(Original.ScaleLow);

            fields.Add(StdStr.ScaleHigh);
            curVals.Add(ScaleHigh);
            prevVals.Add(Original.ScaleHigh);

            fields.Add(StdStr.ScaleRange);
            curVals.Add(ScaleRange);
            prevVals.Add(Original.ScaleRange);

            fields.Add(StdStr.TargetX);
            curVals.Add(TargetX);
            prevVals.Add(Original.TargetX);

            fields.Add(StdStr.TargetR);
            curVals.Add(TargetR);
            prevVals.Add(Original.TargetR);

            fields.Add(StdStr.ControlLimCnnotBLess);
            curVals.Add(CntrlLimCnntBLtZero);
            prevVals.Add(Original.CntrlLimCnntBLtZero);

            fields.Add(StdStr.MonitorAction);
            curVals.Add(MonitorActionStr(MonitorSetting));
            prevVals.Add(MonitorActionStr(Original.MonitorSetting));

            fields.Add(StdStr.Shortrunmethod);
            curVals.Add(SRmethod);
            prevVals.Add(Original.SRmethod);

            fields.Add(StdStr.UseMetric);
            curVals.Add(Metric);
            prevVals.Add(Original.Metric);

            fields.Add(StdStr.UseExpo);
            curVals.Add(UseExponent);
            prevVals.Add(Original.UseExponent);

            fields.Add(StdStr.Exponent);
            curVals.Add(Exponent);
            prevVals.Add(Original.Exponent);

            fields.Add(StdStr.DMSPartno);
            // Both sides are trimmed so a change only in surrounding whitespace is not audited.
            curVals.Add(DMSPart.Trim());
            prevVals.Add(Original.DMSPart.Trim());

            fields.Add(StdStr.DMSProc);
            curVals.Add(DMSProc.Trim());
            prevVals.Add(Original.DMSProc.Trim());

            fields.Add(StdStr.StandardVar + " 1");
            curVals.Add(StdVar1);
            prevVals.Add(Original.StdVar1);

            fields.Add(StdStr.StandardVar + " 2");
            curVals.Add(StdVar2);
            prevVals.Add(Original.StdVar2);
    
            fields.Add(StdStr.StandardVar + " 3");
            curVals.Add(StdVar3);
            prevVals.Add(Original.StdVar3);
   
            fields.Add(StdStr.StandardVar + " 4");
            curVals.Add(StdVar4);
            prevVals.Add(Original.StdVar4);
            
            // The change lines are joined with CRLF; null signals that nothing changed, which
            // StoreStandard uses to skip the callback.
            List<string> changes = AuditCommon.GetChanges(fields, prevVals, curVals);
            if (changes.Count > 0)
            {
                return changes.Aggregate((i, j) => i + "\r\n" + j);
            }
            return null;
        }

        private string RangeChtStr(RngeChtType type)
        {
            // Aliases such as Range or Sigma share values with their partners, so they get the
            // same labels; any undefined value gives "".
            switch (type)
            {
                case RngeChtType.RangeChart:
                    return StdStr.RangeChart;
                case RngeChtType.MovingRange:
                    return StdStr.MovingRange;
                case RngeChtType.SigmaChart:
                    return StdStr.SigmaChart;
                default:
                    return "";
            }
        }

        private string MonitorActionStr(MonType type)
        {
            // All is an alias of AllData and so prints MonitorAll; any undefined value gives "".
            switch (type)
            {
                case MonType.Never:
                    return StdStr.MonitorNever;
                case MonType.WithoutFailures:
                    return StdStr.MonitorWithout;
                case MonType.WithFailures:
                    return StdStr.MonitorWith;
                case MonType.AllData:
                    return StdStr.MonitorAll;
                default:
                    return "";
            }
        }

        private string FormatNum(double val)
        {
            // Unset limits show as the None label in validation messages; other values use
            // current-culture formatting.
            if (HSIMath.IsSentinel(val))
                return StdStr.None;

            return val.ToString();
        }

        /// <summary>
        /// Set by Load and passed along by Copy; null for a standard that was never loaded from the
        /// database.
        /// </summary>
        private SPCStandard Original { get; set; }

        #endregion

        #region Statics
        private static double CalcInterval(double delta)
        {
            // Picks a rounded step from the span: above 200 gives 20, above 100 gives 10, and so
            // on down to 0.1 for spans from 1 to 2. Smaller spans are scaled by 100, solved again,
            // and scaled back. Example: 0.003 becomes 0.3, then 30, which gives 2, then 0.02 and
            // finally 0.0002.
            double i = 1.0;
            if (delta > 200.0)
                i = 20.0;
            else if (delta > 100.0)
                i = 10.0;
            else if (delta > 50.0)
                i = 5.0;
            else if (delta > 20.0)
                i = 2.0;
            else if (delta > 10.0)
                i = 1.0;
            else if (delta > 5.0)
                i = 0.5;
            else if (delta > 2.0)
                i = 0.2;
            else if (delta >= 1.0)
                i = 0.1;
            else
            {
                delta *= 100.0;
                // A NaN or non-positive span, such as upper below lower, ends the recursion with a
                // step of 1.0.
                if (double.IsNaN(delta) || delta <= 0.0)
                    i = 1.0;
                else
                    i = CalcInterval(delta) / 100.0;
            }

            return i;
        }
        
        public static int StdCount(HSIADO ado, HSICfg cfg, string partno, string indexUdl)
        {
            // An empty part number counts as zero without a query.
            if (string.IsNullOrEmpty(partno))
                return 0;

            string pn = VStdItem.PARTNO.ToString();
                        
            // Counts matching rows with the same rules as Load: case-insensitive part number,
            // exact index UDL, and a null index treated as ''.
            return ado.ExecuteCount(pn, cfg.GetTable(TableName.Vstds),
                "UPPER(" + pn + ") = '" + ado.FixQuotes(partno).ToUpper() + "' And " +
                VStdItem.INDEXUDL.ToString() + " = '" + ado.FixQuotes(indexUdl ?? "") + "'");
        }

        public static bool Exists(HSIADO ado, HSICfg cfg, SPCStandard standard)
        {
            // Uses the standard's current PartNo and IndexUDL, not those it was loaded with.
            return Exists(ado, cfg, standard.PartNo, standard.IndexUDL);
        }

        public static bool Exists(HSIADO ado, HSICfg cfg, string partno, string indexUdl)
        {
            // True for one or more matches, so duplicate rows also count as existing.
            return StdCount(ado, cfg, partno, indexUdl) != 0;
        }

        public static bool Exists(HSIADO ado, HSICfg cfg, string partno, int indexUdl)
        {
            return Exists(ado, cfg, partno, indexUdl.ToString());
        }

        public static bool Delete(HSIADO ado, HSICfg cfg, string partno, int indexUdl)
        {
            // An empty part number returns false without touching the database.
            if (string.IsNullOrEmpty(partno))
                return false;            

            string pn = VStdItem.PARTNO.ToString();

            string cmd = "Delete from " + cfg.GetTable(TableName.Vstds) + " where UPPER(" + pn + ") = '" + ado.FixQuotes(partno).ToUpper()
                + "' And " + VStdItem.INDEXUDL.ToString() + " = '" + indexUdl + "'";

            // True only when exactly one row was deleted; zero or several deleted rows both report
            // false.
            return ado.ExecuteSQL(cmd) == 1;
        }


        public static IEnumerable<StdInfo> List(HSIADO ado, HSICfg cfg, int indexUdl)
        {
            // Passes a null search, which lists every standard for the index.
            return List(ado, cfg.GetTable(TableName.Vstds), indexUdl, null);
        }

        public static IEnumerable<StdInfo> List(HSIADO ado, HSICfg cfg, int indexUdl, string searchStr)
        {
            return List(ado, cfg.GetTable(TableName.Vstds), indexUdl, searchStr);
        }
        
        public static IEnumerable<StdInfo> List(HSIADO ado, string stdTable, int indexUdl, string searchStr)
        {
            // The index UDL must be between 0 and 48 inclusive, otherwise an exception is thrown
            // before any query.
            if (indexUdl < 0 || indexUdl > 48)
                throw new Exception("Invalid index UDL requested");

            string where = "INDEXUDL = '" + indexUdl + "'";
            // The search text is trimmed, upper-cased and matched anywhere in the part number with
            // LIKE.
            if (!string.IsNullOrEmpty(searchStr))
            {
                where += " And UPPER(PARTNO) like '%" + ado.FixQuotes(searchStr.Trim().ToUpper()) + "%'";
            }

            // As an iterator, the method opens nothing until enumeration starts; the connection
            // and reader then stay open until the enumeration finishes or the enumerator is
            // disposed.
            using (DbConnection conn = ado.GetConnection())
            {
                using (IDataReader reader = ado.GetDataReader(conn, "PARTNO, DESCRIPT", stdTable, where, "", null))
                {
                    while (reader.Read())
                    {
                        // Columns are read by position, in the order "PARTNO, DESCRIPT" requested
                        // above.
                        string name = reader[0].ToString().Trim();
                        string desc = reader[1].ToString().Trim();
                        yield return new StdInfo()
                        {
                            Partnumber = name,
                            Description = desc,
                        };
                    }
                }
            }
        }

        public static List<StdInfo> PriorityList(HSIADO ado, HSICfg cfg, string username, string search)
        {
            // Returns entries from HSIPriority.GetList for the user and search, copying Partnumber
            // and using Item2 as the description.
            var list = HSIPriority.GetList(ado, cfg, username, true, true, search);

            List<StdInfo> returnList = new List<StdInfo>();
            foreach (var item in list)
            {
                // Both struct fields are assigned before the value is added, which satisfies
                // definite assignment without calling a constructor.
                StdInfo temp;
                temp.Partnumber = item.Partnumber;
                temp.Description = item.Item2;
                returnList.Add(temp);
            }
            return returnList;
        }
        #endregion

        #region Parsing
        private static string value_str(object value)
        {
            // Null becomes "", so the parsers below never see null.
            return value?.ToString() ?? "";
        }

        private static int value_int(object value, int defaultVal)
        {
            int rVal;
            // int.TryParse rejects decimals, so "3.0" or "3.5" fall back to defaultVal rather than
            // being truncated.
            if (int.TryParse(value_str(value), out rVal))
            {
                return rVal;
            }
            return defaultVal;
        }

        private static double value_double(object value, double defaultVal)
        {
            double rVal;
            // Parsing follows the current culture, so "1,5" can read as 1.5 or fail, depending on
            // the locale.
            if (double.TryParse(value_str(value), out rVal))
            {
                return rVal;
            }
            return defaultVal;
        }

        #endregion

    }
}
