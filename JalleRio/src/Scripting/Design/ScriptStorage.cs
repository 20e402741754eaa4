using JalleRio.Retrieval;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// For storing Retrieval scripts in the config database.
    /// </summary>
    public static class ScriptStorage
    {
        /// <summary>
        /// Serialize a ScriptDesign object
        /// </summary>
        /// <param name="design">The ScriptDesign</param>
        /// <param name="formatted">Json format with formatting?</param>
        /// <returns>Json script</returns>
        public static string Serialize(ScriptDesign design, bool formatted)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings();
            settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All;
            settings.PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.All;
            Newtonsoft.Json.Formatting formatting;
            if (formatted)
                formatting = Newtonsoft.Json.Formatting.Indented;
            else
                formatting = Newtonsoft.Json.Formatting.None;
            return DRANERELStrings.SerializeObject(design, formatting, settings);
        }

        /// <summary>
        /// Deserialize a Json script and return a ScriptDesign object
        /// </summary>
        /// <param name="jsonScript">The Json script</param>
        /// <returns>ScriptDesign</returns>
        public static ScriptDesign Deserialize(string jsonScript)
        {
            if (string.IsNullOrEmpty(jsonScript))
            {
                throw new Exception("Json string is empty");
            }
            Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings();
            settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All;
            settings.PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.All;
            settings.SerializationBinder = new ScriptDesignBinder();
            var obj = DRANERELStrings.DeserializeObject<ScriptDesign>(jsonScript, settings);
            return obj;
        }

        /// <summary>
        /// Resolves only the types a ScriptDesign is built from.
        /// </summary>
        private sealed class ScriptDesignBinder : Newtonsoft.Json.Serialization.DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                    throw new Newtonsoft.Json.JsonSerializationException($"Type '{typeName}' is not permitted in a script.");
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                    return IsAllowed(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsAllowed);
                if (type.Namespace != null && (type.Namespace == "JalleRio" || type.Namespace.StartsWith("JalleRio.")))
                    return true;
                if (type.Assembly != typeof(object).Assembly)
                    return false;
                return type == typeof(object) || type == typeof(string)
                    || (type.IsValueType && type.Namespace == "System")
                    || type.Namespace == "System.Collections.Generic";
            }
        }

        /// <summary>
        /// Get a list of ScriptDesign objects from the database of a specific type
        /// </summary>
        /// <param name="ado">HSIADO to the database containing the scripts</param>
        /// <param name="cfg">The DRANERELCfg</param>
        /// <param name="type">Type of script from DesignType namespace</param>
        /// <param name="fillCode">Whether or not to fill the python code property for each script</param>
        /// <param name="search">Optional search string to search for in the scripts</param>
        /// <returns>List of ScriptDesigns</returns>
        public static List<ScriptDesign> GetList(HSIADO ado, DRANERELCfg cfg, DesignType type, bool fillCode, string search = null)
        {
            var designs = new ScriptEntryManager(ado, cfg).GetEntries(ScriptStorage.GetScriptType(type), fillCode, search);
            return designs.Select(x => ScriptEntryToDesign(x)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Get a specific ScriptDesign object by name
        /// </summary>
        /// <param name="ado">HSIADO to the database containing the script</param>
        /// <param name="cfg">The DRANERELCfg</param>
        /// <param name="type">Type of script from DesignType namespace</param>
        /// <param name="scriptname">Name of script to retrieve</param>
        /// <returns>ScriptDesign object</returns>
        public static ScriptDesign Get(HSIADO ado, DRANERELCfg cfg, DesignType type, string scriptname)
        {
            var design = new ScriptEntryManager(ado, cfg).GetEntry(ScriptStorage.GetScriptType(type), scriptname, 0, true);
            return ScriptEntryToDesign(design);
        }

        /// <summary>
        /// Convert a ScriptEntry from the database to a ScriptDesign object
        /// </summary>
        /// <param name="entry">The ScriptEntry to convert</param>
        /// <returns>A ScriptDesign object</returns>
        private static ScriptDesign ScriptEntryToDesign(ScriptEntry entry)
        {
            // Entry is null if it did not exist in the database.
            if (entry == null)
                return null;

            try
            {
                ScriptDesign design;

                // If Script is null, that means we only requested the metadata (in the case of GetNames)
                if (entry.Script == null)
                {
                    design = new ScriptDesign();
                    design.MetaDataOnly = true;
                }
                else
                {
                    design = ScriptStorage.Deserialize(entry.Script);
                }

                design.Name = entry.Label;
                design.Metadata = new DesignMetadata();
                design.Metadata.LastEdit = entry.LastEdit;
                design.Metadata.LastEditor = entry.LastEditor;
                design.Metadata.Locked = entry.ReturnType == 1;

                return design;
            }
            catch (Exception ex)
            {
                ScriptDesign design = new ScriptDesign();
                design.Error = $"Error reading script '{entry.Label}': {ex.Message}";
                design.Name = entry.Label;
                return design;
            }
        }

        /// <summary>
        /// Get the ids of all designs of a specific type.
        /// </summary>
        /// <param name="ado">HSIADO</param>
        /// <param name="cfg">DRANERELCfg</param>
        /// <param name="type">DesignType</param>
        /// <returns>List of Script ids</returns>
        public static List<string> GetNames(HSIADO ado, DRANERELCfg cfg, DesignType type)
        {
            var designs = new ScriptEntryManager(ado, cfg).GetEntries(ScriptStorage.GetScriptType(type), false);
            return designs.Select(x => x.ID).ToList();
        }

        /// <summary>
        /// Check the lock status of a ScriptDesign
        /// </summary>
        /// <param name="ado">HSIADO to the database containing the script</param>
        /// <param name="cfg">The DRANERELCfg</param>
        /// <param name="name">Name of script</param>
        /// <param name="type"> Type of script from DesignType namespace</param>
        /// <returns>True if script exists and is locked.</returns>
        public static bool IsLocked(HSIADO ado, DRANERELCfg cfg, string name, DesignType type)
        {
            var entry = new ScriptEntryManager(ado, cfg).GetEntry(GetScriptType(type), name, 0, false);
            // Script doesn't exist, therefore it is not locked.
            if (entry == null)
                return false;

            return entry.ReturnType != 0;
        }

        /// <summary>
        /// Toggle the lock status of a ScriptDesign
        /// </summary>
        /// <param name="ado">HSIADO to the database containing the script</param>
        /// <param name="cfg">The DRANERELCfg</param>
        /// <param name="name">Name of script</param>
        /// <param name="type"> Type of script from DesignType namespace</param>
        /// <param name="isLocked">Is script locked?</param>
        public static void SetLock(HSIADO ado, DRANERELCfg cfg, string name, DesignType type, bool isLocked)
        {
            var entry = new ScriptEntryManager(ado, cfg).GetEntry(GetScriptType(type), name, 0, true);

            if (isLocked)
                entry.ReturnType = 1;
            else
                entry.ReturnType = 0;

            new ScriptEntryManager(ado, cfg).WriteEntry(entry.LastEditor, entry);
        }

        /// <summary>
        /// Delete a ScriptDesign
        /// </summary>
        /// <param name="ado">HSIADO to the database containing the script</param>
        /// <param name="cfg">The DRANERELCfg</param>
        /// <param name="type">Type of script from DesignType namespace</param>
        /// <param name="name">Name of script to remove</param>
        public static void Delete(HSIADO ado, DRANERELCfg cfg, DesignType type, string name)
        {
            new ScriptEntryManager(ado, cfg).Delete(GetScriptType(type), name);
        }

        /// <summary>
        /// Store a ScriptDesign object 
        /// </summary>
        /// <param name="ado">HSIADO to the database containing the script</param>
        /// <param name="cfg">The DRANERELCfg</param>
        /// <param name="username">Name of user saving the script</param>
        /// <param name="design">ScriptDesign object to store</param>
        /// <param name="type">Type of script from DesignType namespace</param>
        public static void Store(HSIADO ado, DRANERELCfg cfg, string username, ScriptDesign design, DesignType type)
        {
            var entry = new ScriptEntry();
            entry.Type = GetScriptType(type);

            entry.Version = 0;
            entry.ID = design.Name;
            entry.Label = design.Name;
            entry.LastEditor = username;
            entry.Format = "";
            if (design.Metadata.Locked)
                entry.ReturnType = 1;
            entry.LastEdit = DateTime.Now;
            entry.Script = ScriptStorage.Serialize(design, false);
            new ScriptEntryManager(ado, cfg).WriteEntry(username, entry);
        }

        /// <summary>
        /// Get the proper script type from the namespace DesignType
        /// </summary>
        /// <param name="type">DesignType</param>
        /// <returns></returns>
        public static ScriptType GetScriptType(DesignType type)
        {
            switch (type)
            {
                case DesignType.Dashboard:
                    return ScriptType.PyDashCntrl;
                case DesignType.Inspection:
                    return ScriptType.Inspection;
                case DesignType.RetrievalSPC:
                    return ScriptType.RetrievalSPC;
                case DesignType.RetrievalDMS:
                    return ScriptType.RetrievalDMS;
                default:
                    throw new NotImplementedException();
            }
        }


        public static string UsedBy(HSIADO ado, DRANERELCfg cfg, DesignType type, string scriptName)
        {
            // Get the HSIRPTs dictionary (ID, NAME)
            var rptTableDict = new ConfigDBStorage(ado, cfg.ConfigTable).EveryConfig(TableName.Hsirpt).ToDictionary(x => x.HSIID, y => y.DRANERELValue);

            // Get the Tables that point to the scripts table
            var configsToCheckInspectionScript = GetConfigsThatPointAtCurrentScriptTable(ado, cfg);
            var selectTables = configsToCheckInspectionScript.Select(cfgEntry => 
            { 
                string tableName;
                if (rptTableDict.TryGetValue(cfgEntry.HSIID, out tableName))
                    return tableName;
                else
                    // Default to HSIRPT since HSIRPT2 can possibly be missing
                    return "HSIRPT";
            }).Distinct().ToList();

            string resultString;
            if (type == DesignType.Dashboard)
            {
                var dashNameHash = new HashSet<string>();
                foreach (string tableName in selectTables)
                {
                    string dashSQL = $@"select HSINAME from {tableName} where HSITYPE = {18} and HSIFILE like '%type=""pyscript""%' AND HSIFILE like '%<scriptname>{ado.FixQuotes(scriptName)}</scriptname>%'";
                    foreach(DataRow dashRow in ado.GetDataTable(dashSQL).Rows)
                    {
                        dashNameHash.Add(dashRow[0].ToString().Trim());
                    }
                }
                if (dashNameHash.Count == 0)
                    resultString = ChartStr.UsedByDashNone;
                else
                    resultString = DRANERELStrings.GetResourceString(ChartStr.UsedByDashList, scriptName, jt(dashNameHash));
            }
            else if (type == DesignType.Inspection)
            {
                var inspForms = new HashSet<string>();
                // Step 1. ID the inspections that use the script as a collect formula
                // SELECT HSIHSIFORM.HSINAME FROM HSIHSIFORM WHERE HSIHSIFORM.HSITYPE = 21 AND HSIHSIFORM.HSIFILE LIKE %PCcode="scripttest1" type="CollectFormula"%
                foreach (string tableName in selectTables)
                {
                    string sqlInspCollect = $@"select HSINAME from {tableName} where HSITYPE = {21} AND HSIFILE like '%PCcode=""" + ado.FixQuotes(scriptName) + @""" type=""CollectFormula""%'";
                    foreach (DataRow form in ado.GetDataTable(sqlInspCollect).Rows)
                    {
                        inspForms.Add(form[0].ToString().Trim());
                    }
                }

                // Step 2. ID inspections containing buttons and clocks in which the action type = Python and the function call = this name.
                // Ex. Way 1: SELECT HSIHSIFORM.HSILABEL FROM HSIHSICFG WHERE HSIHSICFG.HSISCRIPT LIKE '%misc.executescript("python script 3")%'...
                // or
                // Ex. Way 2: SELECT HSIHSIFORM.HSILABEL FROM HSIHSICFG WHERE HSIHSICFG.HSISCRIPT LIKE '%misc.executescript(''python script 3'')%'...
                var scriptButtonSet = new HashSet<string>();
                string insertString;
                if (ado.DBType() == DatabaseProviders.MySQL)
                    insertString = @"%misc.executescript(\\\\\""" + ado.FixQuotes(scriptName) + @"\\\\\"")%";
                else
                    insertString =  $@"%misc.executescript(\""{ado.FixQuotes(scriptName)}\"")%";

                string sqlScriptCommands = $@"select HSILABEL from {cfg.GetTable(TableName.Hsiscripts)} where HSISCRIPT like '{insertString}' or HSISCRIPT like '%misc.executescript(''{ado.FixQuotes(scriptName)}'')%'";
                DataRowCollection scriptCommandsTable = ado.GetDataTable(sqlScriptCommands).Rows;
                foreach (DataRow form in scriptCommandsTable)
                {
                    scriptButtonSet.Add(form[0].ToString().Trim());
                }

                // Step 3. Go through and manually find all the charts in the database raw XML that mention the script.
                var inspectionsutiliizingChartPythonLabelDescription = new HashSet<string>();
                foreach (string tableName in selectTables)
                {
                    DRANERELReport report = new DRANERELReport(ado, tableName);
                    foreach (string chartReportXMLName in report.GetNames(DRANERELReportType.Dashboard))
                    {
                        // Get the XML string for the current report #
                        var doc = new System.Xml.XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(report.GetText(chartReportXMLName, DRANERELReportType.Dashboard, false));

                        // Loop through the main XMLNode, which contains all of the various dashitems
                        var allDashItemNodes = doc.SelectSingleNode("dashboard").SelectSingleNode("dashitems").ChildNodes;
                        foreach (System.Xml.XmlNode item in allDashItemNodes)
                        {
                            // Attribute value for "type"
                            // This is only applicable to Chart reports and Button Reports
                            string itemXMLType = item.Attributes["type"]?.Value;

                            if (item.Name != "dashitem" || (itemXMLType != "datetime" && itemXMLType != "button"))
                                continue;

                            // Check the ActionTypeInnerText of the action tag. We are looking for Python
                            var actionTypeNode = item.SelectSingleNode("actiontype");
                            string actionTypeInnerText = actionTypeNode != null ? actionTypeNode.InnerText : null;

                            // Check the ActionNameInnerText of the action tag. We want the script name as the inner text.
                            var actionNameNode = item.SelectSingleNode("actionname");
                            string actionNameInnerText = actionNameNode != null ? actionNameNode.InnerText : null;

                            // We found the script referenced of interest and it is has an action type of python
                            if (actionTypeInnerText == "Python" && actionNameInnerText == scriptName)
                            {
                                inspectionsutiliizingChartPythonLabelDescription.Add(chartReportXMLName);
                            }
                        }
                    }
                }


                resultString = DRANERELStrings.GetResourceString(ChartStr.UsedByInspList, scriptName, jt(inspForms), jt(scriptButtonSet), jt(inspectionsutiliizingChartPythonLabelDescription));
            }
            else
            {
                throw new NotImplementedException();
            }


            return resultString;
        }

        private static IEnumerable<ConfigEntry> GetConfigsThatPointAtCurrentScriptTable(HSIADO ado, DRANERELCfg cfg)
        {
            string currentConfigScriptTable = cfg.GetTable(TableName.Hsiscripts);
            var configDBStorage = new ConfigDBStorage(ado, cfg.ConfigTable);
            // Search each config, but only follow the ones that already point at the script table.
            // Why? Some users reference another SQL Server or MySQL as a system data source, but we need to stick with
            // the actual system's HSISCRIPTS table to denote used items.
            var cfgScriptTableDict = configDBStorage.EveryConfig(TableName.Hsiscripts).ToDictionary(x => x.HSIID, y => y.DRANERELValue);

            return configDBStorage.EveryConfig(CfgItem.name).Where(cfgEntry =>
            {
                string configScriptTable;
                // This check answers the question if the config exists in HSIPRGM and if it points at the current HSISCRIPT Table.
                // This may be moot since configs normally point at the current HSISCRIPTS table,
                // but the check is kept to be safe.
                if(cfgScriptTableDict.TryGetValue(cfgEntry.HSIID, out configScriptTable) && currentConfigScriptTable == configScriptTable.ToUpper())
                    return true;
                else if(currentConfigScriptTable == "HSISCRIPTS" && !cfgScriptTableDict.ContainsKey(cfgEntry.HSIID))
                {
                    // This is to check for a config connected to the CURRENT system, as there will never be
                    // a config in the local system's HSIPRGM pointing to the local HSISCRIPTS.
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Joins all the items with a new line between each join.
        /// </summary>
        /// <param name="items">Items that you want to be output as a string</param>
        /// <returns>String containing each and every item with a new line separating every item.</returns>
        internal static string jt(System.Collections.Generic.HashSet<string> items)
        {
            if (items.Count == 0)
                return ChartStr.UsedByInspNoReferences;

            return items.Aggregate("", (x, y) => {
                if (x.Length == 0)
                    return y;
                return $"{x}\r\n{y}";

            });
        }
    }
}
