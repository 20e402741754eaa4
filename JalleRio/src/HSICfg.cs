/*
 * Holds one configuration's settings in memory, with one dictionary per value type, and resolves
 * typed reads the same way each time: DataType maps a key to a type name by its first letter, the
 * matching dictionary is checked, and a type-specific default method supplies the value when the
 * key is absent. The main constructor reads the stored key/value rows for a configuration ID
 * through ConfigDBStorage and converts each string with SetValue and the conv methods. It then
 * builds the RTF check labels and the trace label map, whose labels come from the loaded
 * tracelabels setting. The Set methods change only the in-memory copy, while Update, Rename, Copy,
 * AddCfg and Delete write to the configuration table instead, and Update removes any row whose
 * value equals the computed default. Other helpers derive table names, data folders, trace labels
 * and display names for database columns from these settings, caching column and trace maxima on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using JalleRio.Properties;
using JalleRio.Retrieval;

namespace JalleRio
{
    public class HSICfg
    {
        #region Private Fields

        /// Required parameter for database access
        private readonly HSIADO ado;
        /// <summary>
        /// Folder returned by GetPath in place of any configured path whenever it is non-empty; it
        /// also wins inside the path0 default, which is built from GetPath(10).
        /// </summary>
        private readonly string overridePath;
        /// <summary>
        /// Base folder for relative settings: fullPath resolves .\ and ..\ against it, and GetPath
        /// and GetDefaultPath fall back to it. fullPath drops its last character before searching
        /// for the parent folder, so it is expected to end with a backslash.
        /// </summary>
        private readonly string configPath;
        /// <summary>
        /// Reads and writes single configuration rows; created in the main constructor over the
        /// same table as ConfigTable. Copy, Delete, AddCfg and ShortStatList bypass it and build
        /// SQL through ado directly.
        /// </summary>
        private readonly IConfigStorage configManager;
        /// <summary>
        /// A key is stored only in the dictionary named by DataType(key), so SetValue never puts
        /// one key into two of these. A missing entry means the setting is at its default, which
        /// the Get methods compute on every call without storing it, the plural part and process
        /// labels being the exception.
        /// </summary>
        private Dictionary<string, bool> dictBool = new Dictionary<string, bool>();
        private Dictionary<string, int> dictInt = new Dictionary<string, int>();
        private Dictionary<string, long> dictLong = new Dictionary<string, long>();
        private Dictionary<string, double> dictDbl = new Dictionary<string, double>();
        private Dictionary<string, string> dictStr = new Dictionary<string, string>();
        private Dictionary<string, DateTime> dictDate = new Dictionary<string, DateTime>();
        private Dictionary<string, Color> dictColor = new Dictionary<string, Color>();
        private Dictionary<string, Font> dictFont = new Dictionary<string, Font>();
        private Dictionary<string, DashStyle> dictDashStyle = new Dictionary<string, DashStyle>();
        private Dictionary<string, HatchStyle> dictHatchStyle = new Dictionary<string, HatchStyle>();
        /// <summary>
        /// Trace number to display label. initTrace fills numbers 1 to 6 from the tracelabels
        /// setting and higher numbers from the trace master table; resetTrace clears and refills
        /// it.
        /// </summary>
        private Dictionary<int, string> traceLabels = new Dictionary<int, string>();
        /// <summary>
        /// Check messages and the replacement words used inside them, both taken from
        /// RTFStrings.CreateRTFStringDictionary at the end of the main constructor and changed
        /// afterwards only through SetRTFLabel, SetRTFReplaceLabel and SetReplaceLabel.
        /// </summary>
        private Dictionary<RTFCheckEnum, string> rtfLabels = new Dictionary<RTFCheckEnum, string>();
        private Dictionary<ReplaceValues, string> replaceRTFLabels = new Dictionary<ReplaceValues, string>();
        /// <summary>
        /// HSITYPE value of configuration rows in the SQL that Copy, Delete and AddCfg build;
        /// ShortStatList reads other HSITYPE values, 5 and 6, from the same table.
        /// </summary>
        private string cfgType = "3";
        /// <summary>
        /// Decrypted password text as last seen by SetStr. An empty value counts as not set and
        /// makes BadPassword() return true; the constructor clears them again when it had to supply
        /// a password the table did not contain.
        /// </summary>
        private string rawPW1 = string.Empty;
        private string rawPW2 = string.Empty;
        //Cached 
        private int maxTrace = -1;
        private int maxData = -1;
        private int maxTraceField = -1;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// This constructor should only be used for changing the password.
        /// </summary>
        public HSICfg()
        {
        }

        /// <summary>
        /// Delegates with the ID as text, so 5 becomes "5" and goes through the string
        /// constructor's parse and row lookup.
        /// </summary>
        public HSICfg(HSIADO ado, int cfgID, IDBInformation dbInfo, IPathInformation pathInfo) : this(ado, cfgID.ToString(), dbInfo, pathInfo) { }

        /// <summary>
        /// Takes the configuration table name from dbInfo and the override and config folders from
        /// pathInfo, then runs the main constructor.
        /// </summary>
        public HSICfg(HSIADO ado, string cfgID, IDBInformation dbInfo, IPathInformation pathInfo) : this(ado, cfgID, dbInfo.ConfigTableName, pathInfo.OverridePath, pathInfo.ConfigPath) { }

        /// <summary>
        /// Same load as the constructor above, followed by one rule for callers that are not system
        /// administrators.
        /// </summary>
        public HSICfg(HSIADO ado, string cfgID, IDBInformation dbInfo, IPathInformation pathInfo, bool SysAdmin) : this(ado, cfgID, dbInfo.ConfigTableName, pathInfo.OverridePath, pathInfo.ConfigPath)
        {
            // GetInt returns 2 both when dmscost is stored as 2 and when it is absent, since
            // defaultInt gives 2, so for a non-admin either case becomes 0. The change goes
            // through SetInt and is made in memory only; any stored row stays as it was.
            if (!SysAdmin && GetInt(CfgItem.dmscost) == 2)
            {
                SetInt(CfgItem.dmscost.ToString(), 0);
            }
        }

        /// <summary>
        /// Loads one configuration in a fixed order: fields and storage, then the ID, then
        /// usernumber before any password, because SetStr reads usernumber from dictInt while
        /// decrypting a password and would throw KeyNotFoundException without it. Once the settings
        /// are in place the RTF labels are built, and initTrace runs last because it needs both the
        /// loaded tracelabels setting and a working ado.
        /// </summary>
        public HSICfg(HSIADO ado, string cfgID, string configTable, string overridePath, string configPath)
        {
            this.ado = ado;
            this.overridePath = overridePath;
            this.configPath = configPath;

            this.ConfigTable = configTable;

            // Built over ConfigTable, so ConfigTable has to be assigned on the line before.
            this.configManager = new ConfigDBStorage(ado, ConfigTable);
            int intCfg;
            // ID stays 0 when cfgID is not an integer, e.g. "" or "abc"; "-1" parses and gives ID
            // -1.
            if (int.TryParse(cfgID, out intCfg))
            {
                this.ID = intCfg;
            }
            // Default configuration, chosen by "-1" or an empty ID. No rows are read from the
            // table: only a name, usernumber -1 and the two passwords are set, and every other
            // setting comes from the default methods.
            if ((cfgID == "-1") || (cfgID.Length == 0))
            {
                //Default configuration.
                SetStr(CfgItem.name.ToString(), Resources.DefaultConfiguration);
                SetValue(CfgItem.usernumber.ToString(), "-1");
                rawPW1 = "-1 ";//for comparison and convenience reasons, the blank was added. The actual password is ''.
                rawPW2 = rawPW1;
                // SetStr decrypts this text again and stores the result in rawPW1 or rawPW2, so
                // after these calls the raw fields hold whatever HSIStrings.Decrypt returns for
                // it.
                string encryptedPW1 = HSIStrings.Encrypt(rawPW1);
                SetStr(CfgItem.password1.ToString(), encryptedPW1);
                SetStr(CfgItem.password2.ToString(), encryptedPW1);
            }
            else
            {
                //Not default -- all other configurations.
                SetValue(CfgItem.usernumber.ToString(), cfgID);   //in case someone defines "00013", this will turn that into just "13"
                // Each stored row goes through SetValue, which converts the text by the key's
                // DataType; rows whose key is not in the type tables get an empty type and are
                // dropped without error. A stored usernumber row replaces the value set just
                // above.
                foreach (ConfigEntry item in configManager.AllConfig(ID))
                {
                    SetValue(item.HSIKey, item.HSIValue);
                }
                // Checked after loading so a stored name always wins over the generated text. The
                // generated name uses cfgID exactly as passed, so "13" gives "Configuration 13"
                // and "00013" gives "Configuration 00013".
                if (!dictStr.ContainsKey(CfgItem.name.ToString()))
                {
                    SetStr(CfgItem.name.ToString(), "Configuration " + cfgID);//database does not contain a name setting
                }
                // Fallback for passwords the table lacks, built in the same "<id> <text>" layout
                // that Update encrypts when it stores a password, with the text from
                // HSIStrings.BackDoor().
                string encryptedPasswd = HSIStrings.Encrypt(cfgID + " " + HSIStrings.BackDoor());
                if (!dictStr.ContainsKey(CfgItem.password1.ToString()))
                {
                    SetStr(CfgItem.password1.ToString(), encryptedPasswd); //database does not contain this setting, put in the backdoor
                    // SetStr has just set rawPW1 from the decrypted fallback; clearing it makes
                    // BadPassword() return true for a configuration whose password came from this
                    // fallback.
                    rawPW1 = string.Empty;
                }
                if (!dictStr.ContainsKey(CfgItem.password2.ToString()))
                {
                    SetStr(CfgItem.password2.ToString(), encryptedPasswd); //database does not contain this setting, put in the backdoor
                    rawPW2 = string.Empty;
                }
            }
            // Runs after all settings are loaded and passes this object in. Item1 holds the check
            // messages and Item2 the replacement words that GetRTFStr uses.
            var labels = RTFStrings.CreateRTFStringDictionary(this);
            rtfLabels = labels.Item1;
            replaceRTFLabels = labels.Item2;
            // Must come last: it reads the loaded tracelabels setting, queries the trace table
            // through ado, and relies on traceLabels being empty, since it uses Add.
            initTrace();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Parsed from the cfgID string: 0 when that string is not an integer, -1 for the default
        /// configuration.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Goes through GetStr, so an absent name would give defaultStr's empty text, though both
        /// constructor branches set one.
        /// </summary>
        public string Name
        {
            get { return GetStr(CfgItem.name); }
        }

        public string ConfigTable { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Each typed getter pair checks its own dictionary and otherwise returns the computed
        /// default without storing it; the CfgItem overload uses the enum member's name as the key.
        /// A key held in another type's dictionary is not found here, e.g. GetBool on an int
        /// setting returns defaultBool, normally false.
        /// </summary>
        public bool GetBool(string key)
        {
            if (dictBool.ContainsKey(key)) return dictBool[key]; else return defaultBool(key);
        }

        public bool GetBool(CfgItem item)
        {
            string key = item.ToString();
            if (dictBool.ContainsKey(key)) return dictBool[key]; else return defaultBool(key);
        }

        public int GetInt(string key)
        {
            if (dictInt.ContainsKey(key)) return dictInt[key]; else return defaultInt(key);
        }

        public int GetInt(CfgItem item)
        {
            string key = item.ToString();
            if (dictInt.ContainsKey(key)) return dictInt[key]; else return defaultInt(key);
        }

        public long GetLong(string key)
        {
            if (dictLong.ContainsKey(key)) return dictLong[key]; else return defaultLong(key);
        }

        public long GetLong(CfgItem item)
        {
            string key = item.ToString();
            if (dictLong.ContainsKey(key)) return dictLong[key]; else return defaultLong(key);
        }

        public double GetDbl(string key)
        {
            if (dictDbl.ContainsKey(key)) return dictDbl[key]; else return defaultDbl(key);
        }

        public double GetDbl(CfgItem item)
        {
            string key = item.ToString();
            if (dictDbl.ContainsKey(key)) return dictDbl[key]; else return defaultDbl(key);
        }

        /// <summary>
        /// Unlike the other getters, this checks the key's type first: int settings are read from
        /// dictInt and returned as text, e.g. GetStr("usernumber") gives "-1" for the default
        /// configuration. Settings of other non-string types are never in dictStr, so they fall
        /// through to defaultStr.
        /// </summary>
        public string GetStr(string key)
        {
            // Only writes a debug message, which Debug.Print emits only in builds with DEBUG
            // defined. The lookup continues and, because DataType treats tbl keys as str, returns
            // the same name GetTable would.
            if (key.StartsWith("tbl"))
            {
                System.Diagnostics.Debug.Print("Don't call GetStr or GetCfgStr for " + key + ", use the TableName function!!!");
            }

            if (DataType(key) == "int")
            {
                if (dictInt.ContainsKey(key)) return dictInt[key].ToString(); else return defaultInt(key).ToString();
            }
            else if (dictStr.ContainsKey(key)) return dictStr[key]; else return defaultStr(key);
        }

        public string GetStr(CfgItem item)
        {
            return GetStr(item.ToString());
        }

        public DateTime GetDate(string key)
        {
            if (dictDate.ContainsKey(key)) return dictDate[key]; else return defaultDate(key);
        }

        public DateTime GetDate(CfgItem item)
        {
            string key = item.ToString();
            if (dictDate.ContainsKey(key)) return dictDate[key]; else return defaultDate(key);
        }

        public Color GetColor(string key)
        {
            if (dictColor.ContainsKey(key)) return dictColor[key]; else return defaultColor(key);
        }

        public Color GetColor(CfgItem item)
        {
            string key = item.ToString();
            if (dictColor.ContainsKey(key)) return dictColor[key]; else return defaultColor(key);
        }

        public Font GetFont(string key)
        {
            if (dictFont.ContainsKey(key)) return dictFont[key]; else return defaultFont(key);
        }

        public Font GetFont(CfgItem item)
        {
            string key = item.ToString();
            if (dictFont.ContainsKey(key)) return dictFont[key]; else return defaultFont(key);
        }

        public DashStyle GetDashStyle(string key)
        {
            if (dictDashStyle.ContainsKey(key)) return dictDashStyle[key]; else return defaultDashStyle(key);
        }

        public DashStyle GetDashStyle(CfgItem item)
        {
            string key = item.ToString();
            if (dictDashStyle.ContainsKey(key)) return dictDashStyle[key]; else return defaultDashStyle(key);
        }

        public HatchStyle GetHatchStyle(string key)
        {
            if (dictHatchStyle.ContainsKey(key)) return dictHatchStyle[key]; else return defaultHatchStyle(key);
        }

        public HatchStyle GetHatchStyle(CfgItem item)
        {
            string key = item.ToString();
            if (dictHatchStyle.ContainsKey(key)) return dictHatchStyle[key]; else return defaultHatchStyle(key);
        }

        /// <summary>
        /// Builds the message for one check. The stored text first gets its named replacements from
        /// RTFStrings.replaceStrings, then four placeholders are filled here: [R] and [r] with the
        /// range word for the chart type, [&amp;] with runsumlen, [$] with the formatted x value
        /// and [#] with the formatted check value. A key with no stored message gives an empty
        /// string.
        /// </summary>
        public string GetRTFStr(RTFCheckEnum key, SPCStandard std = null, double? xValue = null, double? checkValue = null)
        {
            if (rtfLabels.ContainsKey(key))
            {
                string msg = rtfLabels[key];
                msg = RTFStrings.replaceStrings(msg, replaceRTFLabels, this);

                // [R] keeps the word's case and [r] takes it lower-cased, so a Range word of
                // "Range" yields "Range" and "range".
                if (msg.Contains("[R]") || msg.Contains("[r]"))
                {
                    string R = string.Empty;

                    // With no standard the plain Range word is used.
                    if (std == null)
                    {
                        R = replaceRTFLabels[ReplaceValues.Range];
                    }
                    else
                    {
                        // Chooses the word by the standard's range chart type; a type not listed
                        // leaves R empty, so the placeholders are removed instead of filled.
                        switch (std.Rangechart)
                        {
                            case SPCStandard.RngeChtType.RangeChart:
                                R = replaceRTFLabels[ReplaceValues.Range];
                                break;

                            case SPCStandard.RngeChtType.MovingRange:
                                R = replaceRTFLabels[ReplaceValues.MovingRange];
                                break;

                            case SPCStandard.RngeChtType.SigmaChart:
                                R = replaceRTFLabels[ReplaceValues.Sigma];
                                break;
                        }
                    }

                    msg = msg.Replace("[R]", R);
                    msg = msg.Replace("[r]", R.ToLower());
                }
                // With runsumlen unset this inserts its default 7, e.g. "[&] points" becomes "7
                // points".
                if (msg.Contains("[&]")) //number of consecutive points
                {
                    msg = msg.Replace("[&]", GetInt(CfgItem.runsumlen).ToString().Trim());
                }
                // Needs both the value and a standard, because the standard supplies the number of
                // decimals; otherwise the literal text y.yy is inserted.
                if (msg.Contains("[$]"))
                {
                    if (xValue.HasValue && (std != null))
                    {
                        msg = msg.Replace("[$]", HSIStrings.FormatDouble(xValue.Value, std.NumDecimals, null, true));
                    }
                    else
                    {
                        msg = msg.Replace("[$]", "y.yy");
                    }
                }
                // Same rule as [$] for the check value, with the literal x.xx when it or the
                // standard is missing.
                if (msg.Contains("[#]"))
                {
                    if (checkValue.HasValue && (std != null))
                    {
                        msg = msg.Replace("[#]", HSIStrings.FormatDouble(checkValue.Value, std.NumDecimals, null, true));
                    }
                    else
                    {
                        msg = msg.Replace("[#]", "x.xx");
                    }
                }
                return msg;
            }
            return string.Empty;
        }

        /// <summary>
        /// If switching the order of the case statement, make sure to verify that the 
        /// key does not contain the other data[type] string as another part of a non-data[type] setting.
        /// </summary>
        public void SetValue(string key, string value)
        {
            // Converts stored text by the key's type; most conv methods map empty or unreadable
            // text to a fixed fallback. A key whose DataType is empty matches no case and is
            // ignored, so a new setting has to be added to the type tables before it can be
            // loaded.
            switch (DataType(key))

            {
                case "bool": SetBool(key, convBool(value)); break;

                case "int": SetInt(key, convInt(value)); break;

                case "long": SetLong(key, convLong(value)); break;

                case "dbl": SetDbl(key, convDbl(value)); break;

                case "str": SetStr(key, value); break;

                case "date": SetDate(key, convDate(value)); break;

                case "color": SetColor(key, convColor(value)); break;

                case "font": SetFont(key, convFont(value)); break;

                case "dashstyle": SetDashStyle(key, convDashStyle(value)); break;

                case "hatchstyle": SetHatchStyle(key, convHatchStyle(value)); break;
            }
        }

        /// <summary>
        /// Typed counterpart of the string overload. value is unboxed with a direct cast, so it
        /// must already be exactly the setting's type; passing a boxed int for a long setting
        /// throws InvalidCastException. Unknown keys are ignored.
        /// </summary>
        public void SetValue(string key, object value)
        {
            switch (DataType(key))

            {
                case "bool": SetBool(key, (bool)value); break;

                case "int": SetInt(key, (int)value); break;

                case "long": SetLong(key, (long)value); break;

                case "dbl": SetDbl(key, (double)value); break;

                case "str": SetStr(key, (string)value); break;

                case "date": SetDate(key, (DateTime)value); break;

                case "color": SetColor(key, (Color)value); break;

                case "font": SetFont(key, (Font)value); break;

                case "dashstyle": SetDashStyle(key, (DashStyle)value); break;

                case "hatchstyle": SetHatchStyle(key, (HatchStyle)value); break;
            }
        }

        /// <summary>
        /// Returns the boxed value through the typed getters, so an absent key yields its default.
        /// </summary>
        public object GetValue(string key)
        {
            switch (DataType(key))

            {
                case "bool": return GetBool(key);

                case "int": return GetInt(key);

                case "long": return GetLong(key);

                case "dbl": return GetDbl(key);

                case "str": return GetStr(key);

                case "date": return GetDate(key);

                case "color": return GetColor(key);

                case "font": return GetFont(key);

                case "dashstyle": return GetDashStyle(key);

                case "hatchstyle": return GetHatchStyle(key);

                // Keys with no type, including upper-case or misspelled ones, give null rather
                // than a default.
                default:
                    return null;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Lower-cases and trims, then tests only the first character for y or t and n or f, so
        /// "Yes", "TRUE" and "t" are true while "No" and "false" are false. Other text is true only
        /// when convInt parses it to a positive number: "5" is true, while "-1", "abc" and empty
        /// text are false.
        /// </summary>
        private bool convBool(string value)
        {
            string val = value.Trim().ToLower();
            if (val.Length > 0 && val != "0")
            {

                char c = val[0];
                //this roundabout way of determining how to convert allows a TRUE value of "3"
                //which is useful for certain configuration settings like ctrllimstripes.
                if (c == 'y' || c == 't')
                    return true; //special test cases
                if (c == 'n' || c == 'f')
                    return false;

                if (convInt(val) > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for empty text, "0", text that fails to parse and values outside the int
        /// range, since TryParse reports failure instead of throwing.
        /// </summary>
        private int convInt(string value)
        {
            string val = value.Trim();
            if (val.Length > 0 && val != "0")
            {
                int intVal;
                // NumberStyles.Any in the current culture accepts group separators, a currency
                // symbol and parentheses for negatives, so "(5)" gives -5. A decimal part is
                // accepted only when its digits are all zeros: with '.' as decimal point "3.0"
                // gives 3 and "3.5" gives 0.
                if (int.TryParse(val, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out intVal)) return intVal;
            }
            return 0;
        }

        private long convLong(string value)
        {
            string val = value.Trim();
            if (val.Length > 0 && val != "0")
            {
                long longVal;
                if (long.TryParse(val, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out longVal)) return longVal;
            }
            return 0;
        }

        private double convDbl(string value)
        {
            string val = value.Trim();
            if (val.Length > 0 && val != "0")
            {
                double dblVal;
                // Parsed in the current culture, so "1,5" gives 1.5 where a comma is the decimal
                // separator; failure yields 0.
                if (Double.TryParse(val, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out dblVal)) return dblVal;
            }
            return 0;
        }

        private DateTime convDate(string value)
        {
            string val = value.Trim();
            if (val.Length > 0 && val != "0")
            {
                //If DateTime is a long (ticks) converts to that, otherwise does a datetime conversion
                //if it's neither a valid ticks nor valid datetime, it goes to this point and returns DateTime.Now.
                long longVal;
                // Tested before DateTime.TryParse so all-digit text is always passed, unchanged,
                // to HSIStrings.StrToDate and never read as a culture date.
                if (long.TryParse(val, out longVal)) return HSIStrings.StrToDate(val);
                DateTime dt;
                if (DateTime.TryParse(val, out dt)) return dt;
            }
            // Empty text and "0" also end here, so the stored date becomes the moment of loading
            // rather than a fixed value.
            return DateTime.Now;
        }

        /// <summary>
        /// Tries three forms in order: text starting with # through ColorTranslator.FromHtml, a
        /// known color name, then an integer read as a packed ARGB value. Empty text and text
        /// matching none of these give Black.
        /// </summary>
        private Color convColor(string value)
        {
            string val = value.Trim();
            if (val.Length > 0)
            {
                //most of the old legacy values entered as names.
                if (val.StartsWith("#"))
                {
                    return ColorTranslator.FromHtml(val);
                }
                // Color.FromName returns a color for any text, so IsKnownColor is what separates a
                // real name from an unknown one.
                Color named = Color.FromName(val);
                if (named.IsKnownColor)
                {
                    return named;
                }

                int intVal;
                // Color.FromArgb(int) takes alpha from the top byte, so "255" gives blue with
                // alpha 0, while "-16776961" gives opaque blue.
                if (int.TryParse(val, out intVal))
                {
                    return Color.FromArgb(intVal);
                }
            }
            return Color.Black;
        }

        /// <summary>
        /// Parses "name|size|style", e.g. "Arial|10|1". Missing parts keep the starting values
        /// SansSerif, 8 and Regular.
        /// </summary>
        private Font convFont(string value)
        {
            string fontName = "SansSerif";
            float size = 8F;
            FontStyle style = FontStyle.Regular; //don't change what's already used...
            string[] parts = value.Split('|');
            if (parts.Length > 0) fontName = parts[0];
            if (parts.Length > 1)
            {
                // TryParse sets size to 0 when it fails, so unreadable text as well as zero or
                // negative sizes all end as 8 through the check below; the success flag itself is
                // not read.
                bool sizeWasOkay = float.TryParse(parts[1], out size);//default size is 8
                if (size < 1) size = 8; // in case a 0 or negative value slipped in there for some reason.
            }

            if (parts.Length > 2)
            {
                int enumVal;
                if (int.TryParse(parts[2], out enumVal))
                {
                    // The numbers 1, 2, 8 and 4 are each tested separately through
                    // HSIMath.AnyBitIsSet and ORed into style as Bold, Italic, Strikeout and
                    // Underline, so several styles can combine.
                    if (HSIMath.AnyBitIsSet(enumVal, 1)) //bold
                    {
                        style |= FontStyle.Bold;
                    }
                    if (HSIMath.AnyBitIsSet(enumVal, 2)) //italic
                    {
                        style |= FontStyle.Italic;
                    }

                    if (HSIMath.AnyBitIsSet(enumVal, 8)) //strikeout
                    {
                        style |= FontStyle.Strikeout;
                    }
                    if (HSIMath.AnyBitIsSet(enumVal, 4)) //underline
                    {
                        style |= FontStyle.Underline;
                    }
                }
                //but the possibility of a straight enum being parsed should also be acceptable...
                //if it's also defined, the straight enum will successfully override the bitwise evaluation:
                if (Enum.IsDefined(typeof(FontStyle), parts[2]))
                {
                    // Enum.IsDefined with a string matches member names only, case-sensitively, so
                    // "Bold" or "Italic" is accepted here, while numeric text such as "3" is
                    // handled only by the flag tests above.
                    style = (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]);
                }
            }
            // When the requested family is not available, the Font constructor substitutes another
            // family and Name no longer equals the requested text.
            Font ret = new Font(fontName, size, style);
            // Comparing names detects that substitution; the font is rebuilt as SansSerif with the
            // same size and style.
            if (ret.Name != fontName)
            {
                //if for some reason the font was unable to be created, set the font to
                //use sans serif.  A font will always be return to prevent errors.
                ret = new Font("SansSerif", size, style);
            }
            return ret;
        }

        /// <summary>
        /// Accepts only exact DashStyle member names such as "Dash" or "DashDot"; anything else,
        /// numbers included, gives Solid.
        /// </summary>
        private DashStyle convDashStyle(string value)
        {
            string val = value.Trim();
            if (val.Length > 0)
            {
                if (Enum.IsDefined(typeof(DashStyle), val))
                {
                    return (DashStyle)Enum.Parse(typeof(DashStyle), val);
                }
            }
            return DashStyle.Solid;
        }

        /// <summary>
        /// Same rule for HatchStyle names, with Percent90 as fallback, the same value
        /// defaultHatchStyle returns.
        /// </summary>
        private HatchStyle convHatchStyle(string value)
        {
            string val = value.Trim();
            if (val.Length > 0)
            {
                if (Enum.IsDefined(typeof(HatchStyle), val))
                {
                    return (HatchStyle)Enum.Parse(typeof(HatchStyle), val);
                }
            }
            return HatchStyle.Percent90;
        }

        /// <summary>
        /// Each setter inserts or overwrites an entry in memory only; nothing reaches the table
        /// until Update is called.
        /// </summary>
        public void SetBool(string key, bool value)
        {
            if (dictBool.ContainsKey(key)) dictBool[key] = value; else dictBool.Add(key, value);
        }

        public void SetInt(string key, int value)
        {
            if (dictInt.ContainsKey(key)) dictInt[key] = value; else dictInt.Add(key, value);
        }

        public void SetLong(string key, long value)
        {
            if (dictLong.ContainsKey(key)) dictLong[key] = value; else dictLong.Add(key, value);
        }

        public void SetDbl(string key, double value)
        {
            if (dictDbl.ContainsKey(key)) dictDbl[key] = value; else dictDbl.Add(key, value);
        }

        /// <summary>
        /// Password keys are handled on the way in: the value is decrypted, the decrypted text is
        /// kept in rawPW1 or rawPW2, and the dictionary holds that text, replaced by
        /// HSIStrings.BackDoor() when HSIStrings.BadPassword rejects it for the current usernumber.
        /// Callers therefore pass password values in encrypted form.
        /// </summary>
        public void SetStr(string key, string value)
        {
            if ((key == CfgItem.password1.ToString()) || (key == CfgItem.password2.ToString()))
            {
                value = HSIStrings.Decrypt(value);
                if (key == CfgItem.password1.ToString())
                {
                    rawPW1 = value;
                }
                else
                {
                    rawPW2 = value;
                }
                // Requires usernumber to be set already, or the indexer throws
                // KeyNotFoundException; the constructor sets it before any password for this
                // reason.
                int usernum = dictInt[CfgItem.usernumber.ToString()];
                // value goes by ref, so this call may rewrite it before it is stored, while the
                // raw field keeps the text from before the call.
                if (HSIStrings.BadPassword(usernum, ref value))
                {
                    value = HSIStrings.BackDoor();
                }
            }
            if (dictStr.ContainsKey(key)) dictStr[key] = value; else dictStr.Add(key, value);
        }

        public void SetDate(string key, DateTime value)
        {
            if (dictDate.ContainsKey(key)) dictDate[key] = value; else dictDate.Add(key, value);
        }

        public void SetColor(string key, Color value)
        {
            if (dictColor.ContainsKey(key)) dictColor[key] = value; else dictColor.Add(key, value);
        }

        public void SetFont(string key, Font value)
        {
            if (dictFont.ContainsKey(key)) dictFont[key] = value; else dictFont.Add(key, value);
        }

        public void SetDashStyle(string key, DashStyle value)
        {
            if (dictDashStyle.ContainsKey(key)) dictDashStyle[key] = value; else dictDashStyle.Add(key, value);
        }

        public void SetHatchStyle(string key, HatchStyle value)
        {
            if (dictHatchStyle.ContainsKey(key)) dictHatchStyle[key] = value; else dictHatchStyle.Add(key, value);
        }

        #region Defaults -- private methods that return default values for NEW settings
        //VERY IMPORTANT NOTE: Never add a default value for an existing setting.
        //older code will use GetBool etc, and those will start to return a new default value
        //  whereas the program previously did GetBool("key",false)
        //  and I've replaced several such lines.  So the defaults could fundamentally change the code.


        private bool defaultBool(string key)
        {
            // Applies only while a key is absent from dictBool; bool keys not listed here default
            // to false.
            switch (key)
            {
                case "allowdashimport": return true;

                case "anchorline": return true;

                case "appendnote": return true;

                case "auditdata": return true;

                case "auditlastused": return true;

                case "auditstd": return true;

                case "bar3d": return true;

                case "calcoeeifcan": return true;

                case "controldrawrangechart": return true;
                case "cusumc1c2": return true;
                case "dispdelims": return true;
                case "displayparetovalues": return true;
                case "dpucostbar": return true;
                case "fillstddms": return true;

                case "fillstdspc": return true;

                case "hideotherlistdms": return true;

                case "hideotherlistspc": return true;
                case "inspchartsrightclick": return true;

                case "mdtrow": return true;

                case "nnctrl": return true;
                case "nnlimitslices": return true;

                case "nnmedian": return true;
                case "oeequalmethod": return true;

                case "oeedispbars": return true;

                case "partline": return true;

                case "perfchtshowall": return true;

                case "showmarkers": return true;

                case "showstddms": return true;

                case "showstdspc": return true;
                //leave showevent default as false
                case "showevent": return false;

                case "paretocumulativelineon": return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Keys not listed default to 0. Because Update deletes rows equal to these values,
        /// changing a number here also changes the value of every configuration that had saved the
        /// old default.
        /// </summary>
        private int defaultInt(string key)
        {
            switch (key)
            {
                case "atrlimits": return 7;
                case "combinedchart": return 1;

                case "controlview": return 1;

                case "ctrllimr": return 7;

                case "ctrllimx": return 3;

                case "cusumlimr": return 24;

                case "cusumlimx": return 100;

                case "dcostnumdec": return 2;

                case "dispsegments": return 31;

                // The constructor that takes SysAdmin resets this to 0 in memory for non-admins
                // whenever GetInt gives 2, which includes this default.
                case "dmscost": return 2;

                case "dnumdec": return 2;

                case "dpudata": return 1;

                case "dpuview": return 1;

                case "ewmalim": return 7;

                case "expanded_db_psd": return 30;

                case "expanded_db_pd": return 14;

                case "expanded_db_u": return 30;

                case "fiscalfirstweek": return 7;
                case "fiscalstartmonth": return 1;

                case "histolim": return 48;

                case "lasthr": return 8;

                case "linewidthanchor": return 1;

                case "linewidthaxis": return 1;

                case "linewidthcontrol": return 1;

                case "linewidthdata": return 1;

                case "linewidthgate": return 1;

                case "linewidthgrid": return 1;

                case "linewidthhistocurve": return 1;

                case "linewidthindlim": return 1;

                case "linewidthoeeaccept": return 1;

                case "linewidthoeegoal": return 1;

                case "linewidthpart": return 1;

                case "linewidthspec": return 1;

                case "linewidthtenx": return 1;

                case "malimr": return 7;

                case "malimx": return 3;

                case "markerpri": return 14523;

                case "markertypebypass": return 13;

                case "markertypedata": return 13;

                case "markertypeevent": return 7;

                case "markertypefailure": return 5;

                case "markertypeinddata": return 12; //inddata ---> 12(silver circle)
                case "markertypeoee": return 7;

                case "markertypeoeea": return 13;

                case "markertypeoeep": return 9;

                case "markertypeoeeq": return 3;

                case "markertypeout": return 9;

                case "markertypepopup": return 3;

                case "markerwidthbypass": return 8;

                case "markerwidthdata": return 4;

                case "markerwidthevent": return 6;

                case "markerwidthfailure": return 8;

                case "markerwidthinddata": return 6;

                case "markerwidthoee": return 6;

                case "markerwidthoeea": return 6;

                case "markerwidthoeep": return 6;

                case "markerwidthoeeq": return 6;

                case "markerwidthout": return 8;

                case "markerwidthpopup": return 8;

                case "maspan": return 3;

                case "maxcats": return 40;

                case "maxcount": return 1000;

                case "mdtcolumns": return 1;
                case "mdtdatespan": return 10;

                case "multcapvalue": return 121;
                case "oeechartlimits": return 3;
                case "oeetopn": return 0;
                case "paretosubview": return 1;
                case "paretoview": return 1;
                case "paretoviewavailable": return 63; //checks for 'all'

                case "perfchtgraph": return 3; //3 is bar and line (see Perfchart.btnMulti_Click)

                case "perfchtlim": return 35;

                case "perfchtvalue": return 23; //23 is (15 + 4 + 4) which the "allowed" checkboxes as defined in PerfChart.  3, 7, 11, 15

                case "rtchk": return 3087;

                case "runsumlen": return 7;

                case "scrollquantity": return 10;

                case "showtime": return 1;
                case "singleviewspc": return 1;
                case "singlemultviewdms": return 1;
                case "stddefndec": return 3;

                case "stddefopp": return 1;
                case "stddefsubsize": return 5;
                case "storenote": return 1;

                case "subtrdateval": return 10000;

                case "tickstyle": return 1;

                case "tracelabel": return 1;

                case "tracelen": return 30;

                case "trendlim": return 51;

                // Used only when usernumber is absent; both constructor branches set it, so this
                // value is reached on instances made with the parameterless constructor.
                case "usernumber": return -1;

                case "deretrievalcount": return 25;

                case "pairedsamplelim": return 0;

                case "rtfbordermode": return 0;

                case "rtfborderrecordcount": return 1;

                case "rtfborderwidth": return 30;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Long defaults; keys not listed give 0.
        /// </summary>
        private long defaultLong(string key)
        {
            switch (key)
            {
                case "defaultsortby":
                    return 2;

                case "mdtmatch":
                    return 1;//matching traces in MDT Manager

                case "webcheckeditems": return 1729382256910270464L;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Double defaults; the two OEE scale bounds use HSIMath.Sentinel() rather than a number,
        /// and keys not listed give 0.
        /// </summary>
        private double defaultDbl(string key)
        {
            switch (key)
            {
                case "cusum_h": return 5;

                case "cusum_k": return (double).5;
                case "ewmaweight": return .15;

                case "oeeaccept": return 70;

                case "oeeaccepta": return 80;
                case "oeeacceptp": return 90;
                case "oeeacceptq": return 97;
                case "oeegoal": return 85;
                case "oeegoala": return 90;
                case "oeegoalp": return 95;
                case "oeegoalq": return (double)99.9;

                case "oeescalelower": return HSIMath.Sentinel();

                case "oeescaleupper": return HSIMath.Sentinel();

                case "tenxgoal": return 10;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Default text for a string key. Keys starting with tbl go to defaultTbl before the
        /// switch; that prefix test takes Substring(0, 3), so the key needs at least three
        /// characters. Some defaults are computed from other settings at call time, such as
        /// dateformat, path0 and the plural labels, so they change when those settings do.
        /// </summary>
        private string defaultStr(string key)
        {
            //needed because we want to be able to substring off the key.
            //this first case assumes that the last 3 characters of 'key' are what defaultTbl needs.
            if (key.Substring(0, 3) == "tbl") return defaultTbl(key);
            switch (key)
            {
                case "anchorlabel":
                    return CfgStr.anchorLabelDefault;

                case "chtskindefaultspc":
                    return CfgStr.chtskinnone;

                case "chtskindefaultdms":
                    return CfgStr.chtskinnone;
                case "chtbackgroundpic":
                    return CfgStr.chtskinnone;


                case "ctrllabel":
                    return CfgStr.controlLabelDefault;


                case "deanchors":
                    return "0|0|0";

                case "defaultgroupby":
                    return "1";

                case "dfctlabel":
                    return CfgStr.dfctLabelDefault;

                case "dfctlabel_p":
                    return CfgStr.dfctLabel_PDefault;

                case "dateformat":
                    // Built from the current dispsegments value, default 31. Provided
                    // HSIMath.BitIsSet reports flags 1 to 16 set and 32 clear for 31, the pieces
                    // are yy, M, d, HH and mm, e.g. "yy/M/d HH:mm" where the culture separators
                    // are / and :.
                    return buildDTFormatStr(GetInt("dispsegments"));

                case "gatelabel":
                    return CfgStr.gateLabelDefault;

                case "groupspc":
                    return "1";

                case "indlimlabel":
                    return CfgStr.indLimLabelDefault;

                case "lclabel":
                    return CfgStr.lcLabelDefault;

                case "lglabel":
                    return CfgStr.lgLabelDefault;

                case "lilabel":
                    return CfgStr.liLabelDefault;

                case "lslabel":
                    return CfgStr.lsLabelDefault;

                case "mclabel":
                    return CfgStr.mcLabelDefault;

                case "mglabel":
                    return CfgStr.mgLabelDefault;

                case "milabel":
                    return CfgStr.miLabelDefault;

                case "mslabel":
                    return CfgStr.msLabelDefault;

                case "nculabel":
                    return CfgStr.ncuLabelDefault;

                case "nculabel_abv":
                    return CfgStr.ncuLabel_AbvDefault;

                case "numgoodlabel":
                    return CfgStr.numGoodLabelDefault;

                case "oeedefaultgroupby":
                    return "1|-1";

                case "oeelabelaccept": return "A";

                case "oeelabelgoal": return "G";

                case "oeeshiftseq": return "312";

                case "partchars":
                    return "l| | | | ";

                case "partlabel":
                    return CfgStr.partLabelDefault;

                case "partlabel_p":
                    // Resolved through setDefaultPluralPartorProcLabel, which writes the computed
                    // plural to the table and caches it, so this read changes stored data.
                    return setDefaultPluralPartorProcLabel(true);

                case "path0":
                    // GetPath(10) skips the pathnumbers lookup, because only positions below 10
                    // index it, and returns overridePath if set or else configPath; e.g. C:\Cfg\
                    // gives C:\Cfg\Data001\.
                    return GetPath(10) + "Data001" + "\\";

                case "pathnumbers":
                    return "1|1|1|1|1|1|1|1|1|1";

                case "perioddespc":
                    return "0|0|0|0";

                case "perioddms":
                    return "0|0|0|0";

                case "periodspc":
                    return "0|0|0|0";

                case "proclabel":
                    return CfgStr.procLabelDefault;

                case "proclabel_p":
                    return setDefaultPluralPartorProcLabel(false);

                case "psacboxwhisker":
                    return Resources.Default;

                case "psaccontroldms":
                    return "Print Stats after Chart Control";

                case "psaccontrolspc":
                    return "Print Stats after Chart";

                case "psacdatadms":
                    return Resources.Default;

                case "psacdataspc":
                    return Resources.Default;

                case "psacdpu":
                    return "Print Stats after Chart DPU";

                case "psacpareto":
                    return "Print Stats after Chart Pareto";

                case "psacoee":
                    return "Print Stats after Chart OEE";
                case "psacperformance":
                    return Resources.Default;

                case "reportcontroldetail":
                    return Resources.Default;

                case "reportctldatagriddynamicdms":
                    return Resources.Default;

                case "reportctldatagriddynamicspc":
                    return Resources.Default;

                case "reportctldatagridstaticspc":
                    return Resources.Default;
                case "reportctldatagridstaticdms":
                    return Resources.Default;

                case "reportdatatabledms":
                    return Resources.Default;

                case "reportdatatablespc":
                    return Resources.Default;

                case "reportdpudetail":
                    return Resources.Default;

                case "reportoeedetail":
                    return Resources.Default;

                case "reportparetodetail":
                    return Resources.Default;
                case "reportmonitortable":
                    return Resources.Default;

                case "rtcolors":
                    return "00FF00|0|FF0000|1|FF0000|2|FF0000|3|FF0000|4|FF0000|5|FF0000|6|FF0000|7|FF0000|8|FF0000|9|FF0000|A|FF0000|B";

                case "speclabel":
                    return CfgStr.specLabelDefault;

                case "ssizelabel":
                    return CfgStr.ssizeLabelDefault;

                case "stddefunit":
                    return StdStr.Inch;

                case "tracelabels":
                    return CfgStr.tracelabelsDefault;
                case "tracekey":
                    return "0";
                case "uclabel":
                    return CfgStr.ucLabelDefault;

                case "uglabel":
                    return CfgStr.ugLabelDefault;

                case "uilabel":
                    return CfgStr.uiLabelDefault;

                case "unitlabel":
                    return CfgStr.unitLabelDefault;

                case "unitlabel_p":
                    return CfgStr.unitLabel_PDefault;

                case "uslabel":
                    return CfgStr.usLabelDefault;

                case "vss":
                    return "false|0|0|1|true";

                case "title2dms":
                    return HSIStrings.DefaultSubTitle(false);

                case "title2spc":
                    return HSIStrings.DefaultSubTitle(true);

                case "title3dms":
                    return "^^888";

                case "title3spc":
                    return "^^888";

                // null rather than empty text, so GetStr("hsiscripts") returns null while the key
                // is absent; defaultCfgValue treats a null default as no match.
                case "hsiscripts":
                    return null;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the plural label from the singular partlabel or proclabel in three steps: a
        /// simple suffix, s or es after a trailing s; then the culture's PluralizationService if it
        /// can be created; then the result is stored in the table under this ID and in dictStr, so
        /// later reads return the cached text.
        /// </summary>
        private string setDefaultPluralPartorProcLabel(bool partLabel)
        {
            // GetStr already checks dictStr before reaching defaultStr, so these checks matter for
            // callers such as defaultCfgValue, which calls defaultStr directly.
            if (partLabel && dictStr.Keys.Contains("partlabel_p"))
            {
                return dictStr["partlabel_p"];
            }
            if (!partLabel && dictStr.ContainsKey("proclabel_p"))
            {
                return dictStr["proclabel_p"];
            }
            string retVal = string.Empty;
            if (partLabel)
            {
                retVal = GetCfgStr(CfgItem.partlabel);
            }
            else
            {
                retVal = GetCfgStr(CfgItem.proclabel);
            }
            // Fallback kept when pluralization fails: "Part" gives "Parts", "Process" gives
            // "Processes".
            if (retVal.EndsWith("s"))
            {
                retVal += "es";
            }
            else
            {
                retVal += "s";
            }
            // Any exception, for example when no service can be created for the current culture,
            // is swallowed and the suffix result above remains.
            try
            {
                PluralizationService pService = PluralizationService.CreateService(CultureInfo.CurrentCulture);

                if (partLabel)
                {
                    retVal = pService.Pluralize(GetCfgStr(CfgItem.partlabel));
                }
                else
                {
                    retVal = pService.Pluralize(GetCfgStr(CfgItem.proclabel));
                }
            }
            catch
            {
            }
            // Written under this object's ID with CfgType.Cfg and then cached through SetStr; for
            // the default configuration that ID is -1.
            if (partLabel)
            {
                configManager.Upsert(ID, CfgType.Cfg, CfgItem.partlabel_p.ToString(), retVal);
                SetStr(CfgItem.partlabel_p.ToString(), retVal);
            }
            else
            {
                configManager.Upsert(ID, CfgType.Cfg, CfgItem.proclabel_p.ToString(), retVal);
                SetStr(CfgItem.proclabel_p.ToString(), retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Each chosen segment adds a format piece plus its separator, always in the order year,
        /// month, day, hour, minute, second, and one trailing separator is removed at the end. With
        /// only flags 8 and 16 chosen the text becomes "HH:mm:" and then "HH:mm" where the time
        /// separator is a colon.
        /// </summary>
        private string buildDTFormatStr(int dispSegments)
        {
            string dateSep = DateTimeFormatInfo.CurrentInfo.DateSeparator;
            string timeSep = DateTimeFormatInfo.CurrentInfo.TimeSeparator;
            string retVal = string.Empty;
            var separators = true;

            if (HSIMath.BitIsSet(dispSegments, 1))
            {
                retVal += "yy";
                if (separators) retVal += dateSep;
            }
            if (HSIMath.BitIsSet(dispSegments, 2))
            {
                retVal += "M";
                if (separators) retVal += dateSep;
            }
            if (HSIMath.BitIsSet(dispSegments, 4))
            {
                retVal += "d";
                if (separators) retVal += " ";
            }
            if (HSIMath.BitIsSet(dispSegments, 8))
            {
                retVal += "HH";
                if (separators) retVal += timeSep;
            }
            if (HSIMath.BitIsSet(dispSegments, 16))
            {
                retVal += "mm";
                if (separators) retVal += timeSep;
            }
            if (HSIMath.BitIsSet(dispSegments, 32))
            {
                retVal += "ss";
            }
            //if the last character is a dateSep or timeSep
            //remove it.
            if (retVal.EndsWith(timeSep) || retVal.EndsWith(dateSep) || retVal.EndsWith(" "))
            {

                // Removes one character, enough for a single-character separator or the space
                // after d; e.g. "yy/M/d " becomes "yy/M/d".
                retVal = retVal.Remove(retVal.Length - 1);
            }
            return retVal.Trim();
        }

        /// <summary>
        /// Keys not listed give Black, the same value convColor returns for unreadable text.
        /// </summary>
        private Color defaultColor(string key)
        {
            switch (key)
            {
                case "chartcolorplot":
                    return Color.White;

                case "chartcolorbackground":
                    return Color.White;

                case "chartcolorc1c2zone":
                    return Color.Cyan;

                case "chartcolorcusumbar":
                    return Color.DarkGreen;
                case "chartcolordata":
                    return Color.Blue;

                case "chartcolordatagrideven":
                    return Color.LightGray;

                case "chartcolordatagridodd":
                    return Color.White;

                case "chartcolorzone1":
                    return Color.FromArgb(168, 255, 168);

                case "chartcolorzone2":
                    return Color.FromArgb(255, 255, 155);

                case "chartcolorzone3":
                    return Color.FromArgb(255, 132, 132);

                case "linecolordata":
                    return Color.Blue;

                case "linecolorgrid":
                    return Color.LightGray;

                case "linecoloroeeaccept":
                    return Color.Red;

                case "linecoloroeegoal":
                    return Color.Green;

                case "linecolortenx":
                    return Color.Red;

                case "markercolorbypass":
                    return Color.Silver;

                case "markercolordata":
                    return Color.Blue;

                case "markercolorevent":
                    return Color.Blue;

                case "markercolorfailure":
                    return Color.Red;

                case "markercolorinddata":
                    return Color.Blue;

                case "markercoloroee":
                    return Color.Blue;

                case "markercoloroeea":
                    return Color.Blue;

                case "markercoloroeep":
                    return Color.Blue;

                case "markercoloroeeq":
                    return Color.Blue;

                case "markercolorout":
                    return Color.Blue;

                case "markercolorpopup":
                    return Color.Blue;

                case "oeecolorabove":
                    return Color.FromArgb(168, 255, 168);

                case "oeecolorbelow":
                    return Color.FromArgb(255, 132, 132);
                case "oeecolorbetween":
                    return Color.FromArgb(255, 255, 155);

                case "tablebackcolordata":
                    return Color.White;

                case "tablebackcolorstatlist":
                    return Color.White;

                case "tablebackcolorstattable":
                    return Color.White;

                default:
                    return Color.Black;
            }
        }

        /// <summary>
        /// Creates a new Font on each call for an absent key and caches nothing, so repeated
        /// GetFont calls return separate instances. Keys not listed get Verdana 8 bold.
        /// </summary>
        private Font defaultFont(string key)
        {
            switch (key)
            {
                case "chartfontnameaddtext":
                    return new Font("Verdana", 6, FontStyle.Bold);

                case "chartfontnamedatagrid":
                    return new Font("Verdana", 6, FontStyle.Bold);

                case "chartfontnamedatalabels":
                    return new Font("Verdana", 6, FontStyle.Bold);

                case "chartfontnamegrplabels":
                    return new Font("Verdana", 6, FontStyle.Bold);

                case "chartfontnametitle1":
                    return new Font("Verdana", 12, FontStyle.Bold);

                case "chartfontnametitle2":
                    return new Font("Verdana", 10, FontStyle.Bold);

                case "chartfontnametitle3":
                    return new Font("Verdana", 10, FontStyle.Bold);

                default:
                    return new Font("Verdana", 8, FontStyle.Bold);
            }
        }

        /// <summary>
        /// Keys not listed draw solid lines.
        /// </summary>
        private DashStyle defaultDashStyle(string key)
        {
            switch (key)
            {
                case "linetypecontrol":
                    return DashStyle.Dash;

                case "linetypegate":
                    return DashStyle.DashDot;

                case "linetypegrid":
                    return DashStyle.Dot;

                case "linetypepart":
                    return DashStyle.Dash;

                case "linetypespec":
                    return DashStyle.DashDot;

                default:
                    return DashStyle.Solid;
            }
        }

        /// <summary>
        /// Ignores the key: every hatch style setting defaults to Percent90.
        /// </summary>
        private HatchStyle defaultHatchStyle(string key)
        {
            string s = key;  //to satisfy InspectUI code analysis.
            return HatchStyle.Percent90;//not used right now...
        }

        /// <summary>
        /// Maps a tbl key to a physical table name. Most keys just drop the tbl prefix and
        /// upper-case the rest, e.g. "tbltracemst" gives "TRACEMST"; the listed cases differ,
        /// several by database provider. The "Hsict" and "Inspectionuid" cases never match keys
        /// built by GetTable, which are lower-case with the tbl prefix, so they apply only to
        /// direct calls.
        /// </summary>
        public string defaultTbl(string key)
        {
            switch (key)
            //special cases where not a substring of the key, for whatever reason
            {
                case "tblaction":
                    // Each call asks ado for the provider, so the name follows the connection in
                    // use.
                    if (ado.DBType() == DatabaseProviders.Pervasive)
                    {
                        return "ACTIONCA";//someone changed 'Actions' audit trace system so that it's named ACTIONCA for configuration.
                    }
                    else
                    {
                        return "ACTION";
                    }

                case "tbludl1":
                case "tbludl2":
                case "tbludl3":
                case "tbludl4":
                case "tbludl5":
                case "tbludl6":
                    if (ado.DBType() == DatabaseProviders.Pervasive)
                    {
                        // Substring(6) keeps the trailing digit: "tbludl3" gives UDL3 or TRACE3.
                        return "UDL" + key.Substring(6);
                    }
                    else
                    {
                        return "TRACE" + key.Substring(6);
                    }

                case "tblsession":
                    //SESSION is a keyword, and things break unless it's always sessionlist...
                    if (ado.DBType() == DatabaseProviders.Pervasive)
                    {
                        return "SESSION";
                    }
                    else
                    {
                        return "SESSIONLIST";
                    }

                case "tbltraceprimst":
                    return "TRPRIMST";

                // Names the design manager and the compare dialog use for the script table.
                case "tblscripts":
                // Both names go through GetTable(TableName.Hsiscripts), so a stored tblhsiscripts
                // value is honored here as well.
                case "tbldranerel_config_scripts":
                    return GetTable(TableName.Hsiscripts);

                case "Hsict":
                    return "HSICT";

                case "Inspectionuid":
                    return "INSPECTIONUID";

                default:
                    // Needs at least three characters; any tbl key qualifies.
                    return key.Substring(3).ToUpper();
            }
        }

        /// <summary>
        /// Computed from the clock at call time, so in any year Y an absent low date is 1 January
        /// of Y-1 and an absent fiscal start is 1 January of Y, and both move when the year
        /// changes.
        /// </summary>
        private DateTime defaultDate(string key)
        {
            switch (key)
            {
                case "defaultlowdate":
                    return new DateTime(DateTime.Now.Year - 1, 1, 1);
                case "fiscalstartdate":
                        return new DateTime(DateTime.Now.Year, 1, 1);
                default:
                    return DateTime.Now;
            }
        }

        #endregion Defaults -- private methods that return default values for NEW settings

        #endregion Private Methods

        #region Commit Items

        public string DataType(CfgItem item)
        {
            return DataType(item.ToString());
        }

        /// <summary>
        /// Finds a key's type from its first character: tbl keys are str, the rest go to one of
        /// eight tables by letter range, and unknown keys, including any starting with an
        /// upper-case letter or a digit, give empty text. Matching is exact and case-sensitive, and
        /// the prefix test needs at least three characters. A new key must go into the table for
        /// its first letter, or every setter will ignore it.
        /// </summary>
        public string DataType(string key)
        {
            //note that the ado.GetDataTable statement returns table names in this notation: 'tblWHATEVER'  
            if (key.Substring(0, 3) == "tbl") return "str";
            char firstLetter = key[0];
            switch (firstLetter)
            {
                default: return string.Empty;

                case 'a':
                case 'b':
                case 'c': return typeAC(key);

                case 'd':
                case 'e': return typeDE(key);

                case 'f':
                case 'g':
                case 'h':
                case 'i':
                case 'j':
                case 'k':
                case 'l': return typeFL(key);

                case 'm':
                case 'n':
                case 'o': return typeMO(key);

                case 'p':
                case 'q': return typePQ(key);

                case 'r': return typeR(key);

                case 's':
                case 't': return typeST(key);

                case 'u':
                case 'v':
                case 'w':
                case 'x':
                case 'y':
                case 'z': return typeUZ(key);
            }
        }

        /// <summary>
        /// Each type table returns a type name for known keys starting with its letters and empty
        /// text for all others; these names are the ones matched by the switches in SetValue,
        /// GetValue and defaultCfgValue.
        /// </summary>
        private string typeAC(string key)
        {
            switch (key)
            {
                case "allowdashimport": return "bool";

                case "anchorlabel": return "str";

                case "anchorline": return "bool";

                case "appendnote": return "bool";

                case "atrlimits":
                    return "int";

                case "auditdata":
                    return "bool";

                case "auditlastused":
                    return "bool";

                case "auditreason":
                    return "bool";

                case "auditstd":
                    return "bool";

                case "bar3d":
                    return "bool";

                case "calcoeeifcan":
                    return "bool";

                case "calendarmode":
                    return "int";
                case "chartcolorbackground":
                    return "color";

                case "chartcolorc1c2zone":
                    return "color";

                case "chartcolorcusumbar":
                    return "color";

                case "chartcolordata":
                    return "color";

                case "chartcolordatagrideven":
                    return "color";

                case "chartcolordatagridodd":
                    return "color";

                case "chartcolorplot":
                    return "color";

                case "chartcolorzone1":
                    return "color";

                case "chartcolorzone2":
                    return "color";

                case "chartcolorzone3":
                    return "color";

                case "chartfontcoloraddtext":
                    return "color";

                case "chartfontcoloraxistitle":
                    return "color";

                case "chartfontcolorcontrollabels":
                    return "color";

                case "chartfontcolordatagrid":
                    return "color";

                case "chartfontcolordatalabels":
                    return "color";

                case "chartfontcolorgatelabels":
                    return "color";

                case "chartfontcolorgrplabels":
                    return "color";

                case "chartfontcolorindlimlabels":
                    return "color";

                case "chartfontcolorspeclabels":
                    return "color";

                case "chartfontcolortitle1":
                    return "color";

                case "chartfontcolortitle2":
                    return "color";

                case "chartfontcolortitle3":
                    return "color";

                case "chartfontcolorxaxislabels":
                    return "color";

                case "chartfontcoloryaxislabels":
                    return "color";

                case "chartfontnameaddtext":
                    return "font";

                case "chartfontnameaxistitle":
                    return "font";

                case "chartfontnamecontrollabels":
                    return "font";

                case "chartfontnamedatagrid":
                    return "font";

                case "chartfontnamedatalabels":
                    return "font";

                case "chartfontnamegatelabels":
                    return "font";

                case "chartfontnamegrplabels":
                    return "font";

                case "chartfontnameindlimlabels":
                    return "font";

                case "chartfontnamespeclabels":
                    return "font";

                case "chartfontnametitle1":
                    return "font";

                case "chartfontnametitle2":
                    return "font";

                case "chartfontnametitle3":
                    return "font";

                case "chartfontnamexaxislabels":
                    return "font";

                case "chartfontnameyaxislabels":
                    return "font";

                case "chtskindefaultspc":
                    return "str";

                case "chtskindefaultdms":
                    return "str";
                case "chtbackgroundpic":
                    return "str";

                case "cleartrace":
                    return "bool";

                case "colordatawithrtf":
                    return "bool";

                case "combinedchart":
                    return "int";

                case "combinedmean":
                    return "bool";

                case "combinedr":
                    return "int";

                case "combinedx":
                    return "int";
                case "controldrawbarchart":
                    return "bool";

                case "controldrawinddata":
                    return "bool";

                case "controldrawrangechart":
                    return "bool";

                case "controlscrolldata":
                    return "bool";

                case "controlshowdatatable":
                    return "bool";

                case "controlview":
                    return "int";

                case "costtrace":
                    return "int";

                case "ctrldatatype":
                    return "int";

                case "ctrllabel":
                    return "str";

                case "ctrllimr":
                    return "int";

                case "ctrllimstripes":
                    return "bool";

                case "ctrllimx":
                    return "int";
                case "ctrlmethod":
                    return "int";
                case "cusum_h":
                    return "dbl";

                case "cusum_k":
                    return "dbl";

                case "cusum_l":
                    return "int";

                case "cusumc1c2":
                    return "bool";

                case "cusumlimr":
                    return "int";

                case "cusumlimstripes":
                    return "bool";

                case "cusumlimx":
                    return "int";

                case "cyclecolors":
                    return "str";

                default:
                    return string.Empty;
            }
        }

        private string typeDE(string key)
        {
            switch (key)
            {
                case "datapattern":
                    return "hatchstyle";

                case "dcostnumdec":
                    return "int";

                case "deanchors":
                    return "str";

                case "defaultgroupby":
                    return "str";
                case "defaultlowdate":
                    return "date";
                case "defaultouts":
                    return "int";

                case "defaultsortby":
                    return "long";

                case "denter":
                    return "int";

                case "deretrievalcount":
                    return "int";

                case "dfctlabel":
                    return "str";
                case "dfctlabel_p":
                    return "str";

                case "dgatert":
                    return "bool";

                case "displayparetovalues":
                    return "bool";

                case "dispsegments":
                    return "int";
                case "dateformat":
                    return "str";

                case "dmscost":
                    return "int";

                case "dmsinittrace":
                    return "int";

                case "dmsouts":
                    return "bool";

                case "dnumdec":
                    return "int";

                case "dpmacrossprocess":
                    return "int";
                case "dpmconservative":
                    return "bool";

                case "dpmmethod":
                    return "int";

                case "dpmnozero":
                    return "bool";

                case "dpubar":
                    return "bool";

                case "dpucostbar":
                    return "bool";

                case "dpudata":
                    return "int";
                case "dpudispvals":
                    return "bool";

                case "dpulimits":
                    return "int";
                case "dpuview":
                    return "int";

                case "ewmalim":
                    return "int";

                case "ewmastripes":
                    return "bool";
                case "ewmaweight":
                    return "dbl";
                case "expanded_db_psd":
                case "expanded_db_pd":
                case "expanded_db_u":
                    return "int";
                case "drequires":
                    return "str";
                case "drestricts":
                    return "str";

                default:
                    return string.Empty;
            }
        }

        private string typeFL(string key)
        {
            switch (key)
            {
                case "fillstddms":
                    return "bool";

                case "fillstdspc":
                    return "bool";

                case "firstoeetrace":
                    return "int";

                case "firstdayofweek":
                    return "int";
                case "fiscalcalendar":
                    return "bool";
                case "fiscalfirstweek":
                    return "int";

                case "fiscalstartdate":
                    return "date";

                case "fiscalstartmonth":
                    return "int";
                case "gatelabel":
                    return "str";

                case "groupspc":
                    return "str";

                case "hideotherlistdms":
                    return "bool";

                case "hideotherlistspc":
                    return "bool";

                case "histolim":
                    return "int";

                case "histoouts":
                    return "int";

                case "hsitable":
                    return "str";
                case "indlimlabel":
                    return "str";
                case "inspectclearinterval":
                    return "str";
                case "inspchartsrightclick":
                    return "bool";

                case "labelangle":
                    return "int";

                case "labelfrequency":
                    return "int";

                case "lasthr":
                    return "int";

                case "lclabel":
                    return "str";

                case "lglabel":
                    return "str";

                case "lilabel":
                    return "str";
                case "linecoloranchor":
                    return "color";

                case "linecoloraxis":
                    return "color";

                case "linecolorcontrol":
                    return "color";

                case "linecolordata":
                    return "color";

                case "linecolorgate":
                    return "color";

                case "linecolorgrid":
                    return "color";

                case "linecolorhistocurve":
                    return "color";

                case "linecolorindlim":
                    return "color";

                case "linecoloroeeaccept":
                    return "color";

                case "linecoloroeegoal":
                    return "color";

                case "linecolorpart":
                    return "color";

                case "linecolorspec":
                    return "color";

                case "linecolortenx":
                    return "color";

                case "linetypeanchor":
                    return "dashstyle";

                case "linetypeaxis":
                    return "dashstyle";

                case "linetypecontrol":
                    return "dashstyle";

                case "linetypedata":
                    return "dashstyle";

                case "linetypegate":
                    return "dashstyle";

                case "linetypegrid":
                    return "dashstyle";

                case "linetypehistocurve":
                    return "dashstyle";

                case "linetypeindlim":
                    return "dashstyle";

                case "linetypeoeeaccept":
                    return "dashstyle";
                case "linetypeoeegoal":
                    return "dashstyle";

                case "linetypepart":
                    return "dashstyle";

                case "linetypespec":
                    return "dashstyle";

                case "linetypetenx":
                    return "dashstyle";

                case "linewidthanchor":
                    return "int";

                case "linewidthaxis":
                    return "int";

                case "linewidthcontrol":
                    return "int";

                case "linewidthdata":
                    return "int";

                case "linewidthgate":
                    return "int";

                case "linewidthgrid":
                    return "int";

                case "linewidthhistocurve":
                    return "int";

                case "linewidthindlim":
                    return "int";

                case "linewidthoeeaccept":
                    return "int";

                case "linewidthoeegoal":
                    return "int";

                case "linewidthpart":
                    return "int";

                case "linewidthspec":
                    return "int";

                case "linewidthtenx":
                    return "int";

                case "logdpuaxis":
                    return "bool";

                case "lowdatemode":
                    return "int";

                case "lslabel":
                    return "str";

                default:
                    return string.Empty;
            }
        }

        private string typeMO(string key)
        {
            switch (key)
            {
                case "malimr":
                    return "int";

                case "malimstripes":
                    return "bool";

                case "malimx":
                    return "int";

                case "markercolorbypass":
                    return "color";

                case "markercolordata":
                    return "color";

                case "markercolorevent":
                    return "color";

                case "markercolorfailure":
                    return "color";

                case "markercolorinddata":
                    return "color";
                case "markercoloroee":
                    return "color";

                case "markercoloroeea":
                    return "color";

                case "markercoloroeep":
                    return "color";

                case "markercoloroeeq":
                    return "color";

                case "markercolorout":
                    return "color";

                case "markercolorpopup":
                    return "color";

                case "markerpri":
                    return "int";

                case "markertypebypass":
                    return "int";

                case "markertypedata":
                    return "int";

                case "markertypeevent":
                    return "int";
                case "markertypefailure":
                    return "int";

                case "markertypeinddata":
                    return "int";

                case "markertypeoee":
                    return "int";

                case "markertypeoeea":
                    return "int";

                case "markertypeoeep":
                    return "int";

                case "markertypeoeeq":
                    return "int";

                case "markertypeout":
                    return "int";

                case "markertypepopup":
                    return "int";
                case "markerwidthbypass":
                    return "int";

                case "markerwidthdata":
                    return "int";

                case "markerwidthevent":
                    return "int";

                case "markerwidthfailure":
                    return "int";

                case "markerwidthinddata":
                    return "int";

                case "markerwidthoee":
                    return "int";

                case "markerwidthoeea":
                    return "int";

                case "markerwidthoeep":
                    return "int";

                case "markerwidthoeeq":
                    return "int";

                case "markerwidthout":
                    return "int";

                case "markerwidthpopup":
                    return "int";
                case "maspan":
                    return "int";

                case "maxcats":
                    return "int";

                case "maxcount":
                    return "int";

                case "mclabel":
                    return "str";
                case "mdtcolumns":
                    return "int";
                case "mdtdatespan":
                    return "int";

                case "mdtmatch":
                    return "long";
                case "mdtrow":
                    return "bool";

                case "mglabel":
                    return "str";

                case "milabel":
                    return "str";
                case "monitormaxcountstd":
                    return "int";
                case "monitortablemode":
                    return "int";

                case "mslabel":
                    return "str";
                case "multcapboxvalues":
                    return "bool";
                case "multcapgraph":
                    return "int";

                case "multcapshowall":
                    return "bool";

                case "multcapvalue":
                    return "int";

                case "multchart":
                    return "int";
                case "multviewdms":
                    return "int";
                case "multviewspc":
                    return "int";

                case "name":
                    return "str";

                case "nculabel":
                    return "str";
                case "nculabel_abv":
                    return "str";

                case "notaiag":
                    return "bool";

                case "nnlimitslices":
                    return "bool";

                case "nn95":
                    return "bool";
                case "nnctrl":
                    return "bool";
                case "nnmedian":
                    return "bool";
                case "nnmethod":
                    return "int";

                case "numgoodlabel":
                    return "str";
                case "oeeaccept":
                    return "dbl";

                case "oeeaccepta":
                    return "dbl";

                case "oeeacceptp":
                    return "dbl";

                case "oeeacceptq":
                    return "dbl";

                case "oeechartlimits":
                    return "int";
                case "oeecolorabove":
                    return "color";

                case "oeecolorbelow":
                    return "color";

                case "oeecolorbetween":
                    return "color";
                case "oeecoloroptions":
                    return "int";
                case "oeedefaultgroupby":
                    return "str";
                case "oeedispbars":
                    return "bool";

                case "oeedispvals":
                    return "bool";
                case "oeegoal":
                    return "dbl";

                case "oeegoala":
                    return "dbl";

                case "oeegoalp":
                    return "dbl";

                case "oeegoalq":
                    return "dbl";

                case "oeelabelaccept":
                    return "str";

                case "oeelabelgoal":
                    return "str";

                case "oeequalmethod":
                    return "bool";

                case "oeescalelower":
                    return "dbl";

                case "oeescaleupper":
                    return "dbl";

                case "oeeshiftseq":
                    return "str";

                case "oeetopn":
                    return "int";

                case "olduaf":
                    return "int";
                case "onefbalert":
                    return "bool";

                case "onertalert":
                    return "bool";

                case "opportunities":
                    return "bool";

                default:
                    return string.Empty;
            }
        }

        private string typePQ(string key)
        {
            switch (key)
            {
                case "paretobarorientation":
                    return "int";

                case "paretohideother":
                    return "bool";

                case "paretocumulativelineon":
                    return "bool";

                case "paretosubview":
                    return "int";

                case "paretoview":
                    return "int";

                case "paretoviewavailable":
                    return "int";

                case "partlabel":
                    return "str";

                case "partlabel_p":
                    return "str";
                case "partline":
                    return "bool";

                case "password1":
                    return "str";

                case "password2":
                    return "str";

                case "perfchtboxvalues":
                    return "bool";

                case "perfchtdispspecvalues":
                    return "bool";

                case "perfchtgraph":
                    return "int";
                case "perfchtlim":
                    return "int";

                case "perfchtshowall":
                    return "bool";

                case "perfchtshowdata":
                    return "bool";

                case "perfchtvalue":
                    return "int";

                case "perioddespc":
                    return "str";

                case "perioddms":
                    return "str";

                case "periodoffset":
                    return "int";

                case "periodspc":
                    return "str";

                case "pickmultcol":
                    return "bool";

                case "printtitle":
                    return "str";

                case "proclabel":
                    return "str";

                case "proclabel_p":
                    return "str";

                case "psacboxwhisker":
                    return "str";
                case "psaccontroldms":
                    return "str";

                case "psaccontrolspc":
                    return "str";

                case "psacdatadms":
                    return "str";

                case "psacdataspc":
                    return "str";

                case "psacdpu":
                    return "str";

                case "psacpareto":
                    return "str";

                case "psacoee":
                    return "str";
                case "psacperformance":
                    return "str";

                case "pairedsamplelim":
                    return "int";

                case "pairedsampletrace":
                    return "long";
                case "partchars":
                    return "str";

                case "partlens":
                    return "str";

                case "pathnumbers":
                    return "str";

                case "path0":
                    return "str";

                case "path1":
                    return "str";

                case "path2":
                    return "str";

                case "path3":
                    return "str";

                case "path4":
                    return "str";

                case "path5":
                    return "str";

                default:
                    return string.Empty;
            }
        }

        private string typeR(string key)
        {
            switch (key)
            {
                case "reportcontroldetail":
                    return "str";

                case "reportctldatagriddynamicdms":
                    return "str";

                case "reportctldatagriddynamicspc":
                    return "str";

                case "reportctldatagridstaticspc":
                    return "str";
                case "reportctldatagridstaticdms":
                    return "str";

                case "reportdatatabledms":
                    return "str";

                case "reportdatatablespc":
                    return "str";

                case "reportdpudetail":
                    return "str";

                case "reportoeedetail":
                    return "str";

                case "reportparetodetail":
                    return "str";

                case "reportstatisticslistdms":
                    return "str";
                case "reportstatisticslistspc":
                    return "str";

                case "reportstatisticstabledms":
                    return "str";

                case "reportstatisticstablespc":
                    return "str";
                case "reportmonitortable":
                    return "str";
                case "rtchk":
                    return "int";

                case "rtcolors":
                    return "str";
                case "runsumlen":
                    return "int";

                case "runvalue":
                    return "int";
                case "rtfbordermode":
                    return "int";

                case "rtfborderrecordcount":
                    return "int";

                case "rtfborderwidth":
                    return "int";

                default:
                    return string.Empty;
            }
        }

        private string typeST(string key)
        {
            switch (key)
            {
                case "scaledmsctrldata":
                    return "int";

                case "scrollquantity":
                    return "int";

                case "sdmethod":
                    return "int";

                case "showemptybars":
                    return "bool";
                case "showmarkers":
                    return "bool";

                case "showmultcapdata":
                    return "bool";

                case "showstats":
                    return "bool";
                case "showstddms":
                    return "bool";

                case "showstdspc":
                    return "bool";

                case "showtime":
                    return "int";
                case "showevent":
                    return "bool";
                case "sigmastripesbasedon":
                    return "int";

                case "singlemultviewdms":
                    return "int";
                case "singleviewdms":
                    return "int";

                case "singleviewspc":
                    return "int";

                case "skipnodata":
                    return "bool";

                case "skipnodatamultcharts":
                    return "bool";

                case "smartlimits":
                    return "int";

                case "speclabel":
                    return "str";

                case "ssizelabel":
                    return "str";

                case "stddefmon":
                    return "int";
                case "stddefndec":
                    return "int";

                case "stddefopp":
                    return "int";
                case "stddefrchart":
                    return "int";

                case "stddefsamplesize":
                    return "str";
                case "stddefsubsize":
                    return "int";

                case "stddefunit":
                    return "str";

                case "stdadditionalunits":
                    return "str";

                case "storenote":
                    return "int";
                case "subtrdateval":
                    return "int";

                case "sumncu":
                    return "bool";

                case "tablebackcolordata":
                    return "color";

                case "tablebackcolorstatlist":
                    return "color";

                case "tablebackcolorstattable":
                    return "color";

                case "tablecoloraltdata":
                    return "bool";

                case "tablecoloraltstatlist":
                    return "bool";

                case "tablecoloraltstattable":
                    return "bool";

                case "tablefontdata":
                    return "font";

                case "tablefontstatlist":
                    return "font";

                case "tablefontstattable":
                    return "font";

                case "tableforecolordata":
                    return "color";

                case "tableforecolorstatlist":
                    return "color";

                case "tableforecolorstattable":
                    return "color";

                case "tenx":
                    return "bool";
                case "tenxgoal":
                    return "dbl";

                case "tickstyle":
                    return "int";

                case "title2dms":
                    return "str";
                case "title2spc":
                    return "str";

                case "title3dms":
                    return "str";
                case "title3spc":
                    return "str";

                case "tracelabel":
                    return "int";

                case "tracelen":
                    return "int";

                case "tracestyle":
                    return "int";
                case "trendlim":
                    return "int";
                case "tracekey":
                    return "str";
                case "tracelabels":
                    return "str";
                case "traceonoff":
                    return "str";

                default:
                    return string.Empty;
            }
        }

        private string typeUZ(string key)
        {
            switch (key)
            {
                case "uaf":
                    return "str";

                case "uclabel":
                    return "str";

                case "uglabel":
                    return "str";

                case "uilabel":
                    return "str";

                case "unitlabel":
                    return "str";
                case "unitlabel_p":
                    return "str";

                case "usernumber":
                    return "int";                

                case "uslabel":
                    return "str";

                case "webcheckeditems": //low 62 bits are for individual interpretation, 
                                        //high 6 bits (value= 0-63) show how many items are in this config.
                    return "long";

                case "webrequireentry":
                    return "long";

                case "webrestrictlist":
                    return "long";

                case "vss":
                    return "str";

                case "xgrid":
                    return "bool";

                case "xlab":
                    return "int";

                case "ygrid":
                    return "bool";

                case "ylab":
                    return "int";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Copies every row of configuration copyIDNumber under a new ID one above the highest
        /// configuration ID, replacing the name row's value with newName. Returns the new ID only
        /// when every insert reports exactly one affected row; otherwise 0, and rows inserted
        /// before a failing one stay in the table. A source with no rows or a non-numeric
        /// copyIDNumber gives 0 with nothing inserted.
        /// </summary>
        public int Copy(string newName, string copyIDNumber)
        {
            int ret = 0;
            // Computed before the source ID is checked; e.g. if the highest stored ID is 4, the
            // copy gets 5.
            int newIDnum = ado.ExecuteMaxInt("HSIID", ConfigTable, "HSITYPE = " + cfgType) + 1;

            int copyID;
            if (!int.TryParse(copyIDNumber, out copyID)) return 0;

            DataTable dt = ado.GetDataTable("*", ConfigTable, "HSITYPE = " + cfgType + " AND HSIID = " + copyID, "");
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string key = row["HSIKEY"].ToString();
                    string val = row["HSIVALUE"].ToString();

                    // Only the name row changes; every other row keeps the source's stored text.
                    if (key == CfgItem.name.ToString()) val = newName;

                    // The VALUES list is positional, so the table's columns must be in the order
                    // ID, type, key, value; key and value pass through FixQuotes first.
                    if (ado.ExecuteSQL("Insert Into " + ConfigTable + " Values(" + newIDnum.ToString() + "," + cfgType + ",'" + ado.FixQuotes(key) + "','" + ado.FixQuotes(val) + "')") == 1) ret++;
                }
                if (ret == dt.Rows.Count) return newIDnum;
            }
            return 0;
        }

        public bool Update(int id, CfgItem key, string value)
        {
            return Update(id, key.ToString(), value);
        }

        /// <summary>
        /// Writes one setting for configuration id straight to the table and leaves the in-memory
        /// dictionaries as they are. Passwords are encrypted together with the id. Other values
        /// equal to the key's computed default are deleted instead of stored, so only non-default
        /// values keep rows; e.g. Update(id, "runsumlen", "7") deletes the row because defaultInt
        /// gives 7.
        /// </summary>
        public bool Update(int id, string key, string value)
        {
            bool retVal = false;
            if (key == CfgItem.password1.ToString() || key == CfgItem.password2.ToString())
            {
                // Stored as Encrypt("<id> <value>"), the layout the constructor also uses for its
                // fallback password.
                retVal = configManager.Upsert(id, CfgType.Cfg, key, HSIStrings.Encrypt(id + " " + value));
            }
            else
            {

                // Compared as text, so a value must match the default's ToString form exactly: for
                // a bool that defaults to true, "True" deletes the row while "1" or "true" is
                // stored.
                if (defaultCfgValue(key, value))
                {
                    retVal = configManager.Delete(id, CfgType.Cfg, key);
                }
                else
                {
                    retVal = configManager.Upsert(id, CfgType.Cfg, key, value);
                }
            }
            return retVal;
        }

        /// <summary>
        /// int.Parse throws FormatException for a non-numeric id; only the name row is written.
        /// </summary>
        public bool Rename(string id, string name)
        {
            return configManager.Upsert(int.Parse(id), CfgType.Cfg, CfgItem.name.ToString(), name);
        }

        /// <summary>
        /// Removes every row for the ID under this configuration type; true when at least one row
        /// was deleted.
        /// </summary>
        public bool Delete(int id)
        {
            return ado.ExecuteSQL("Delete From " + ConfigTable + " Where HSITYPE = " + cfgType + " And HSIID = " + id) > 0;
        }

        /// <summary>
        /// Renders the key's default as text in the form values are stored in, then compares it
        /// with value. Dates use HSIStrings.DateToStr, colors and fonts the HSIStrings string forms
        /// with their flag true, and enums their member names. Keys with no type leave defVal null
        /// and never count as default.
        /// </summary>
        private bool defaultCfgValue(string key, string value)
        {
            object defVal = null;
            switch (DataType(key))
            {
                case "bool": defVal = defaultBool(key); break;

                case "int": defVal = defaultInt(key); break;

                case "long": defVal = defaultLong(key); break;

                case "str": defVal = defaultStr(key); break;

                case "dbl": defVal = defaultDbl(key); break;

                case "date":
                    defVal = HSIStrings.DateToStr(defaultDate(key));
                    if (key == CfgItem.fiscalstartdate.ToString())
                    {
                       // fiscalstartdate is compared on its first eight characters only, so
                       // DateToStr must return at least eight.
                       defVal = defVal.ToString().Substring(0, 8);
                    }
                    break;                   

                case "color": defVal = HSIStrings.ColorAsString(defaultColor(key), true); break;

                case "font": defVal = HSIStrings.FontAsString(defaultFont(key), true); break;

                case "dashstyle": defVal = defaultDashStyle(key); break;

                case "hatchstyle": defVal = defaultHatchStyle(key); break;
            }
            return defVal != null && defVal.ToString() == value;
        }

        /// <summary>
        /// Creates a configuration holding only a name row, so every other setting reads as its
        /// default; returns the new ID, or 0 when the insert does not affect exactly one row.
        /// </summary>
        public int AddCfg(string newName)
        {
            int newIDnum = ado.ExecuteMaxInt("HSIID", ConfigTable, "HSITYPE = " + cfgType) + 1;
            if (ado.ExecuteSQL("Insert Into " + ConfigTable + " Values(" + newIDnum.ToString() + "," + cfgType + ",'" + CfgItem.name.ToString() + "','" + ado.FixQuotes(newName) + "')") == 1) return newIDnum;
            else return 0;
        }

        #endregion Commit Items



        /// <summary>
        /// Returns any setting as text, formatted by its type through getAny.
        /// </summary>
        public string GetCfgStr(string key)
        {
            return getAny(key);
        }

        public string GetCfgStr(CfgItem item)
        {
            // ConfigID is no stored key: it names this configuration's own ID.
            return item == CfgItem.ConfigID ? ID.ToString() : getAny(item.ToString());
        }

        /// <summary>
        /// Formats by type: bools give "True" or "False", numbers and dates use current-culture
        /// ToString, and colors and fonts use the HSIStrings forms with flag false. Keys whose type
        /// matches no case give text built from Resources.UnknownPlus and the key instead of an
        /// empty string.
        /// </summary>
        private string getAny(string key)
        {
            switch (DataType(key))
            {
                case "bool": return GetBool(key).ToString();

                case "int": return GetInt(key).ToString();

                case "dbl": return GetDbl(key).ToString();

                case "str": return GetStr(key);

                case "date": return GetDate(key).ToString();

                case "color": return HSIStrings.ColorAsString(GetColor(key), false);

                case "font": return HSIStrings.FontAsString(GetFont(key), false);

                case "dashstyle": return GetDashStyle(key).ToString();

                case "hatchstyle": return GetHatchStyle(key).ToString();

                default:
                    return HSIStrings.GetResourceString(Resources.UnknownPlus, key);
            }
        }

        /// <summary>
        /// Checks only string settings; ContainsIntKey covers int keys, and no other types are
        /// checked.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return dictStr.ContainsKey(key);
        }

        public bool ContainsIntKey(string key)
        {
            return dictInt.ContainsKey(key);
        }

        /// <summary>
        /// True when either raw password is empty or usernumber is missing; otherwise true when
        /// HSIStrings.BadPassword rejects either value for that user number. The raw fields go by
        /// ref, so that call may rewrite them.
        /// </summary>
        public bool BadPassword()
        {
            if ((rawPW1.Length > 0) && (rawPW2.Length > 0) && dictInt.ContainsKey(CfgItem.usernumber.ToString()))
            {
                int usernum = dictInt[CfgItem.usernumber.ToString()];
                return HSIStrings.BadPassword(usernum, ref rawPW1) || HSIStrings.BadPassword(usernum, ref rawPW2);
            }
            else return true;
        }

        /// <summary>
        /// Checks one password: password1 tests rawPW1 and any other key tests rawPW2. An empty raw
        /// value or a missing usernumber gives true.
        /// </summary>
        public bool BadPassword(string key)
        {
            if (dictInt.ContainsKey(CfgItem.usernumber.ToString()))
            {
                int usernum = dictInt[CfgItem.usernumber.ToString()];
                if (key == CfgItem.password1.ToString())
                {
                    if (rawPW1.Length > 0)
                    {
                        return HSIStrings.BadPassword(usernum, ref rawPW1);
                    }
                }
                else
                {
                    if (rawPW2.Length > 0)
                    {
                        return HSIStrings.BadPassword(usernum, ref rawPW2);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the number at position pathN of the pipe-separated pathnumbers list; with the
        /// default "1|1|...|1" every position gives 1. Positions of 10 or more, or past the end of
        /// the list, give 0, and Convert.ToInt32 throws if an entry is not a number.
        /// </summary>
        public int GetPathNum(PathType pathN)
        {
            int path = (int)pathN;
            string defaultnumberpaths = string.Empty;
            if (path < 10)
            {
                string[] pathnumbers = GetStr(CfgItem.pathnumbers).Split('|');
                if (path < pathnumbers.Length)
                {
                    return Convert.ToInt32(pathnumbers[path]);
                }
            }
            return 0;
        }

        /// <summary>
        /// Resolves the folder for a position in pathnumbers. A non-empty overridePath always wins.
        /// Otherwise the entry selects the folder: 1 to 6 read settings path0 to path5 through
        /// fullPath, 7 to 9 give fixed drive roots, and any other entry, a position of 10 or more,
        /// or one past the list gives configPath.
        /// </summary>
        internal string GetPath(int pathNum)
        {
            if (!string.IsNullOrEmpty(overridePath))
            {
                return overridePath;
            }
            string num = string.Empty;
            if (pathNum < 10)
            {
                string[] pathnumbers = GetStr(CfgItem.pathnumbers).Split('|');
                if (pathNum < pathnumbers.Length)
                {
                    switch (pathnumbers[pathNum])
                    {
                        case "1":
                        case "2":
                        case "3":
                        case "4":
                        case "5":
                        case "6":
                            // Entry n maps to setting path(n-1), so entry "3" reads path2; an
                            // empty path setting resolves to configPath through fullPath.
                            int path = Convert.ToInt32(pathnumbers[pathNum]) - 1;
                            var p = "path" + path;
                            return fullPath(GetStr(p).Trim());

                        case "7":
                            return "A:";
                        case "8":
                            return "B:";
                        case "9":
                            return "C:";
                    }
                }
            }
            return configPath;
        }

        /// <summary>
        /// Same mapping as GetPath, but keyed by the selector number itself and without
        /// overridePath, e.g. 1 reads path0.
        /// </summary>
        public string GetDefaultPath(int path)
        {
            switch (path)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    string p = "path" + (path - 1).ToString();
                    return fullPath(GetStr(p).Trim());
                case 7:
                    return "A:";
                case 8:
                    return "B:";
                case 9:
                    return "C:";
                default:
                    return configPath;
            }
        }
        /// <summary>
        /// Expands a configured path against configPath: empty text gives configPath, a leading .\
        /// is replaced by configPath, and each leading ..\ climbs one folder. Other text, such as
        /// an absolute path, comes back unchanged.
        /// </summary>
        public string fullPath(string path)
        {
            if (path.Length == 0)
            {
                return configPath;
            }
            if (path.StartsWith(@".\"))
            {
                path = configPath + path.Substring(2);
            }
            else if (path.StartsWith(@"..\"))
            {
                string retVal = configPath;
                // Example: configPath C:\App\Cfg\ with ..\Data\ gives C:\App\ plus Data\, i.e.
                // C:\App\Data\. The loop stops at a root of three characters or fewer such as C:\,
                // leaving any remaining ..\ in the path.
                while (path.StartsWith(@"..\") && retVal.Length > 3)
                {
                    int pos = retVal.Substring(0, retVal.Length - 1).LastIndexOf(@"\");
                    retVal = retVal.Substring(0, pos + 1);
                    path = path.Substring(3);
                }
                path = retVal + path;
            }
            return path;
        }

        /// <summary>
        /// Turns a column name into display text. Prefix tests run before the exact-name switch,
        /// and DEFECTCNT is tested before DEFECT because DEFECT is its prefix. The number after a
        /// prefix is taken from the original name, so DATA12 gives "Data 12".
        /// </summary>
        public string NiceDataBaseColumnName(string name)
        {
            string uName = name.ToUpper();
            if (uName.StartsWith("DATA"))
            {
                return "Data " + name.Substring(4);
            }
            else if (uName.StartsWith("DEFECTCNT"))
            {
                return HSIStrings.GetResourceString(Resources.DefectCount, GetCfgStr(CfgItem.dfctlabel)) +
                    " " + name.Substring(9);
            }
            else if (uName.StartsWith("DEFECT"))
            {
                return GetCfgStr(CfgItem.dfctlabel) + " " + name.Substring(6);
            }
            else if (uName.StartsWith("UDL"))
            {
                // UDL columns use the trace label, e.g. UDL3 gives traceLabels[3]; an unknown or
                // non-numeric suffix gives the upper-cased name.
                int trace;
                if (int.TryParse(name.Substring(3), out trace) && traceLabels.ContainsKey(trace))
                {
                    return traceLabels[trace];
                }
                else
                {
                    return uName;
                }
            }
            else
            {

                // DATETIME reaches this switch because its fourth letter differs from DATA. Names
                // not listed are returned unchanged, in their original case.
                switch (uName)
                {
                    case "PARTNO":
                    case "PARTNOAUX":
                        return GetCfgStr(CfgItem.partlabel);

                    case "DATETIME":
                    case "DATETIMEAUX":
                        return Resources.DateTime;

                    case "BYPASS":
                        return Resources.Bypass;

                    case "EVENT":
                        return Resources.Event;

                    case "CAUSE":
                        return Resources.Cause;

                    case "ACTIONTAKEN":
                        return Resources.ActionTaken;

                    case "RTF":
                        return Resources.RTF;

                    case "VFLAGS":
                        return Resources.Flags;

                    case "SUBSIZE":
                        return Resources.SubSize;

                    case "XBAR":
                        return Resources.XBar;

                    case "MRANGE":
                        return Resources.MovingRange;

                    case "SSIZE":
                        return GetCfgStr(CfgItem.ssizelabel);

                    case "NCU":
                        return GetCfgStr(CfgItem.nculabel_abv);

                    case "PROCESS":
                    case "PROCESSAUX":
                        return GetCfgStr(CfgItem.proclabel);
                    case "SUMDEFECTS":
                        return HSIStrings.GetResourceString(Resources.SumP1, GetCfgStr(CfgItem.dfctlabel_p));
                    case "NCUCOST":
                        return HSIStrings.GetResourceString(Resources.NCUCost, GetCfgStr(CfgItem.nculabel_abv));
                    case "NUMOPP":
                        return Resources.Opportunities;
                    case "PCTOFALLDEFECTS":
                        return HSIStrings.GetResourceString(Resources.PctOfX, GetCfgStr(CfgItem.dfctlabel_p));
                    case "PCTOFALLUNITS":
                        return HSIStrings.GetResourceString(Resources.PctOfTotalX, GetCfgStr(CfgItem.unitlabel_p));
                    case "PCTOFTOTALDEFECTCOST":
                        return HSIStrings.GetResourceString(Resources.PctOfXCost, GetCfgStr(CfgItem.dfctlabel));
                    case "PCTOFTOTALCOST":
                        return Resources.PctOfTotalCost;
                    case "SIGMA":
                        return Resources.Sigma;
                    case "PCTOFTOTALNCU":
                        return HSIStrings.GetResourceString(Resources.PctOfTotalX, GetCfgStr(CfgItem.nculabel_abv));
                    case "YIELD":
                        return Resources.Yield;
                    case "OEEAVAIL":
                        return DStatStr.s075;
                    case "OEEQUAL":
                        return DStatStr.s076;
                    case "OEEPERF":
                        return DStatStr.s077;
                    case "OEE":
                        return DStatStr.s078;
                    case "OEESUMAT":
                        return DStatStr.s079;
                    case "OEESUMST":
                        return DStatStr.s080;
                    case "OEESUMGOODCT":
                        return DStatStr.s081;
                    case "OEESUMTOTALCT":
                        return DStatStr.s082;
                    default:
                        return name;
                }
            }
        }

        /// <summary>
        /// Falls back to the NotSetTrace resource with the number padded to two digits, e.g. 7 as
        /// "07".
        /// </summary>
        public string TraceLabel(int traceNum)
        {
            if (traceLabels.ContainsKey(traceNum))
            {
                return traceLabels[traceNum];
            }
            else
            {
                // This should never be called, but if it is we should get a meaninful traceLabel
                string s = HSIStrings.GetResourceString(Resources.NotSetTrace, traceNum.ToString("00"));
                return s;
            }
        }

        /// <summary>
        /// Fills traceLabels in two passes: numbers 1 to 6 from the tracelabels setting, then other
        /// trace numbers from trace master rows with UDLPOS 0. Add throws on a duplicate number, so
        /// the map must be empty on entry, as it is in the constructor and after resetTrace clears
        /// it.
        /// </summary>
        private void initTrace()
        {
            string ss = GetCfgStr(CfgItem.tracelabels);
            string[] labels = ss.Split('|');
            // Reads exactly six entries, so tracelabels needs at least six pipe-separated parts;
            // an empty part becomes Resources.NotSet followed by the number.
            for (int i = 0; i < 6; i++)
            {
                if (labels[i].Length > 0)
                {
                    traceLabels.Add(i + 1, labels[i].Trim());
                }
                else
                {
                    traceLabels.Add(i + 1, Resources.NotSet + (i + 1).ToString());
                }
            }

            // Ordered by UDL and guarded by ContainsKey below, so the first row for a number wins
            // if several exist.
            DataTable dt = ado.GetDataTable("Select UDL, UDLVALUE From " + GetTable(TableName.Tracemst) + " Where UDLPOS = 0 Order by UDL");
            foreach (DataRow row in dt.Rows)
            {
                string s = row["UDLVALUE"].ToString().Trim();
                int t = Convert.ToInt32(row["UDL"].ToString());
                if (s.Length > 0)
                {
                    // Numbers 1 to 6 are already present, so the table only adds higher trace
                    // numbers and never replaces the setting's labels.
                    if (!traceLabels.ContainsKey(t))
                    {
                        traceLabels.Add(t, s);
                    }
                }
                else
                {
                    if (!traceLabels.ContainsKey(t))
                    {
                        traceLabels.Add(t, Resources.NotSet + t.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the trace labels. A non-empty s replaces the tracelabels setting in memory
        /// only; an empty s keeps the current one. The cached maxTrace is not reset.
        /// </summary>
        public void resetTrace(string s)
        {
            traceLabels.Clear();
            if (s.Length > 0)
            {
                SetStr(CfgItem.tracelabels.ToString(), s);
            }
            initTrace();
        }

        /// <summary>
        /// Highest trace number, cached on first call. With includeHidden false it steps down from
        /// that number to the highest one TraceIsShown accepts, returning 0 when all are hidden.
        /// </summary>
        public int MaxTrace(bool includeHidden)
        {
            if (maxTrace == -1)
            {
                maxTrace = ado.ExecuteMaxInt("UDL", GetTable(TableName.Tracemst), "UDLPOS = 0");
                // A result of -1 from ExecuteMaxInt is replaced by 6, the count the tracelabels
                // setting supplies labels for.
                if (maxTrace == -1)
                {
                    maxTrace = 6;
                }
            }
            if (includeHidden)
            {
                return maxTrace;
            }
            else
            {
                int t = maxTrace;
                // Example: maxTrace 8 and traceonoff "      XX" hide 8 and 7, so 6 is returned.
                // Breaking at 0 keeps TraceIsShown from being called with 0.
                while (!TraceIsShown(t))
                {
                    t--;
                    if (t == 0)
                    {
                        break;
                    }
                }
                return t;
            }
        }

        /// <summary>
        /// Highest DATA&lt;n&gt; column number in the auxiliary data table, never below 8, cached
        /// after the first call. Only column names starting with upper-case DATA followed by a
        /// number count.
        /// </summary>
        public int MaxData()
        {
            if (maxData == -1)
            {
                maxData = 8;
                string tableName = GetTable(TableName.Vdat_aux);
                if (ado.TableExists(tableName))
                {
                    List<string> cols = ado.ColumnNames(tableName);
                    foreach (string s in cols)
                    {
                        if (s.StartsWith("DATA"))
                        {
                            int data;
                            if (int.TryParse(s.Substring(4), out data))
                            {
                                if (data > maxData)
                                {
                                    maxData = data;
                                }
                            }
                        }
                    }
                }
            }

            return maxData;
        }

        /// <summary>
        /// Same scan for UDL&lt;n&gt; columns, with a floor of 6.
        /// </summary>
        public int MaxTraceField()
        {
            if (maxTraceField == -1)
            {
                maxTraceField = 6;
                string tableName = GetTable(TableName.Vdat_aux);
                if (ado.TableExists(tableName))
                {
                    List<string> cols = ado.ColumnNames(tableName);
                    foreach (string s in cols)
                    {
                        if (s.StartsWith("UDL"))
                        {
                            int data;
                            if (int.TryParse(s.Substring(3), out data))
                            {
                                if (data > maxTraceField)
                                {
                                    maxTraceField = data;
                                }
                            }
                        }
                    }
                }
            }
            return maxTraceField;
        }

        public string GetPath(PathType pathType)
        {
            return GetPath((int)pathType);
        }

        /// <summary>
        /// Builds the key as tbl plus the lower-cased enum name, e.g. TableName.Tracemst gives
        /// tbltracemst, then returns a stored override or defaultTbl's name. Skips DataType and the
        /// debug message in GetStr.
        /// </summary>
        public string GetTable(TableName tbl)
        {
            string def;
            string key = "tbl" + tbl.ToString().ToLower();
            if (dictStr.ContainsKey(key)) def = dictStr[key]; else def = defaultStr(key);
            return def;
        }

        /// <summary>
        /// Fixed options 0 to 3 for process, part, defect and event, then each visible trace
        /// shifted up by 3, so trace 1 becomes option 4.
        /// </summary>
        public Dictionary<int, string> ParetoSortOptions()
        {
            Dictionary<int, string> ret = new Dictionary<int, string>();
            ret[0] = GetStr(CfgItem.proclabel.ToString());
            ret[1] = GetStr(CfgItem.partlabel.ToString());
            ret[2] = GetStr(CfgItem.dfctlabel.ToString());
            ret[3] = Resources.Event;
            foreach (KeyValuePair<int, string> kvp in GetTrace(true))
            {
                ret[kvp.Key + 3] = kvp.Value;
            }
            return ret;
        }

        /// <summary>
        /// Visible traces keyed by their number, with option 0 for a count.
        /// </summary>
        public Dictionary<int, string> PairedSampleGroupOptions()
        {
            Dictionary<int, string> ret = GetTrace(true);
            ret[0] = Resources.Count;

            return ret;
        }

        /// <summary>
        /// Returns a Dictionary of all the visible traces by number, with the name as the value
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, string> GetTrace(bool visibleOnly)
        {
            // Creates a fresh HSITrace on each call and copies its labels into a new dictionary,
            // so callers may add entries without affecting later calls.
            return new HSITrace(ado, this).TraceLabels(visibleOnly).ToDictionary(x => x.Key, y => y.Value);
        }

        /// <summary>
        /// Visible traces plus option 0 for date and time.
        /// </summary>
        public Dictionary<int, string> MultDataTraceOptions()
        {
            Dictionary<int, string> ret = GetTrace(true);
            ret[0] = Resources.DateTime;
            return ret;
        }

        /// <summary>
        /// Returns the stored indexes of the short statistics list, or a default list when none are stored.
        /// </summary>
        /// <param name="spc"></param>
        public List<int> ShortStatList(bool spc)
        {
            // Reads HSIKEY from rows with HSITYPE 5 for SPC or 6 otherwise, keeping only keys that
            // parse as integers. When none are stored, a fixed list for the chosen kind is
            // returned; nothing is written back.
            List<int> ret = new List<int>();
            string sql;
            if (spc) { sql = "5"; } else { sql = "6"; }

            DataTable dt = ado.GetDataTable("HSIKEY", ConfigTable, "HSITYPE = " + sql, "");
            foreach (DataRow row in dt.Rows)
            {
                string s = row[0].ToString();
                int n;
                if (int.TryParse(s, out n))
                {
                    ret.Add(n);
                }
            }
            if (ret.Count == 0)
            {
                if (spc)
                {
                    ret.Add(10);//XBAR
                    ret.Add(16);//MR
                    ret.Add(117);//u
                    ret.Add(121);//ncu
                    ret.Add(125);//ncupu
                    ret.Add(123);//p unit defects
                    ret.Add(100);
                    ret.Add(101);//min, max
                    ret.Add(23); //cpk
                    ret.Add(102); //avg
                    ret.Add(103); //sum
                    ret.Add(24);
                    ret.Add(13);
                }
                else
                {
                    ret.Add(13);
                    ret.Add(14);
                    ret.Add(18);
                    ret.Add(21);
                    ret.Add(22);
                    ret.Add(25);
                    ret.Add(28);
                    ret.Add(31);

                    ret.Add(33);
                    ret.Add(34);
                    //OEE(att, qual etc)
                    ret.Add(314);
                    ret.Add(317);
                    ret.Add(00);
                    ret.Add(23);
                    //def(file)
                    ret.Add(37);
                }
            }
            return ret;
        }

        /// <summary>
        /// Trace numbers that have labels, sorted ascending; hidden ones are left out unless
        /// showHidden is true.
        /// </summary>
        public List<int> DefinedTrace(bool showHidden)
        {
            List<int> ret = new List<int>();
            foreach (int i in traceLabels.Keys)
            {
                if (showHidden || TraceIsShown(i))
                {
                    ret.Add(i);
                }
            }
            ret.Sort();
            return ret;
        }

        /// <summary>
        /// Reads traceonoff one character per trace: a space at position num-1 shows the trace, any
        /// other character hides it, and numbers past the end of the text are shown. E.g. " X"
        /// shows 1 and 3 and hides 2. num must be at least 1.
        /// </summary>
        public bool TraceIsShown(int num)
        {
            string traceonoff = GetStr(CfgItem.traceonoff);
            if (traceonoff.Length < num)
            {
                return true;
            }
            return traceonoff[num - 1] == ' ';
        }

        /// <summary>
        /// Replaces one check message in memory for later GetRTFStr calls; nothing is stored.
        /// </summary>
        public void SetRTFLabel(RTFCheckEnum key, string value)
        {
            rtfLabels[key] = value;
        }

        public void SetRTFReplaceLabel(ReplaceValues key, string value)
        {
            replaceRTFLabels[key] = value;
        }

        /// <summary>
        /// Sets a replacement word and keeps M in step with it: with runvalue 0 a new X_Mean also
        /// becomes M, and with a non-zero runvalue a new X_Nominal does. Other keys only set
        /// themselves.
        /// </summary>
        public void SetReplaceLabel(ReplaceValues key, string value)
        {
            replaceRTFLabels[key] = value;
            if (key == ReplaceValues.X_Mean && GetInt("runvalue") == 0)
            {
                replaceRTFLabels[ReplaceValues.M] = value;
            }
            if (key == ReplaceValues.X_Nominal && GetInt("runvalue") != 0)
            {
                replaceRTFLabels[ReplaceValues.M] = value;
            }
        }
    }
}
