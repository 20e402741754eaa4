/*
 * Installs a kit into the database and imports its items. InstallIt creates or updates a
 * configuration and its user, and names the configuration's tables from a suffix. It then starts
 * an external utility, copies the DATA folder, loads table rows from .sql files in the SCRIPTS
 * folder, and imports packages, desktops, dashboards and scripts from the Import folder.
 * Program.ruTable is the shared state: FillTables sets its table names, and ImportScripts and
 * ImportGPL read them afterwards, so both must run after CreateOrUpdateCFGandUser. Most steps
 * report a failure as returned text, which InstallIt joins into one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Data.SqlTypes;

using JalleRio;
using JalleRio.Retrieval;
using JalleRio.ImportExport;

namespace DraneRel
{
    public static class GPLKit
    {
        /// <summary>
        /// Folder holding the .sql files, ending in a backslash. ImportScripts sets it before any
        /// RunScript method reads it, so those methods depend on that call coming first.
        /// </summary>
        private static string ScriptPath = string.Empty;
        /// <summary>
        /// Progress form created and shown by InstallIt. The RunScript methods update it, so they
        /// only work once InstallIt has set it.
        /// </summary>
        private static frmProgress frmP;

        /// <summary>
        /// Imports the kit items in the Import folder into configuration intCFG, in this order:
        /// .CPZ packages from the top level, .CPX files from the 20 and 23 subfolders through their
        /// own importers, .DTX files as desktop reports, .DBZ dashboards, and .pydash scripts. Each
        /// failed item adds one line naming its file. The result is empty when every item succeeds.
        /// </summary>
        public static string ImportGPL(string userName, int intCFG)
        {
            string strError = string.Empty; 
            // The report table name comes from Program.ruTable, so FillTables must already have
            // run for this configuration's suffix; InstallIt does this through UpdateTables.
            string tkDst = Program.ruTable.HSIRPT;
            HSIReport rpt = new HSIReport(Main.ADO(), tkDst, userName);
            // cfg supplies the Path5 folder used by the inspection imports and the UserDoc1 folder
            // used by the dashboard import below.
            HSICfg cfg = new HSICfg(Main.ADO(), intCFG.ToString(), Main.Settings(), Main.Settings(), false);

            // The kit's folders are in the folder DraneRel starts in, beside configuration.xml.
            string importPath = Environment.CurrentDirectory + @"\Import\";
            // Without the Import folder or its 20 and 23 subfolders nothing is imported, and this
            // message is the whole result.
            if(!Directory.Exists(importPath) || !Directory.Exists(importPath + @"20\") || !Directory.Exists(importPath + @"23\")){ return "Unable to find the kit folders."; }
            // getfiles searches only the folder it is given, so the top-level searches do not see
            // files in the 20 and 23 subfolders. Likewise, the subfolder searches do not see
            // top-level files.
            List<string> cpzs = getfiles(importPath, "CPZ");
            List<string> cpx20 = getfiles(importPath + @"20\", "CPX");
            List<string> cpx23 = getfiles(importPath + @"23\", "CPX");
            List<string> dtxs = getfiles(importPath, "DTX");
            List<string> dbzs = getfiles(importPath, "DBZ");
            List<string> pys = getfiles(importPath, "pydash");

            foreach (string file in cpzs)
            {
                // A package that is no zip, or whose tables are missing, throws; that item fails
                // and the other items are still imported.
                try
                {
                    InspImportResult iir = ImportExportInspection.Import(file, getName(file), cfg.GetPath(PathType.Path5), Main.ADO(), cfg, userName);
                    if (iir.HasError) { strError += Path.GetFileName(file) + ": " + iir.error + "\r\n"; }
                }
                catch (Exception ex)
                {
                    strError += Path.GetFileName(file) + ": " + ex.Message + "\r\n";
                }
            }

            // These loops have no try, unlike the package loop above. An exception from Import20
            // or Import23 therefore leaves ImportGPL, and the remaining lists are not imported.
            foreach (string file in cpx20)
            {
                InspImportResult iir = ImportExportInspection.Import20(file, getName(file), cfg.GetPath(PathType.Path5), Main.ADO(), cfg, userName);
                if (iir.HasError) { strError += Path.GetFileName(file) + ": " + iir.error + "\r\n"; }
            }

            foreach (string file in cpx23)
            {
                InspImportResult iir = ImportExportInspection.Import23(file, getName(file), cfg.GetPath(PathType.Path5), Main.ADO(), cfg, userName);
                if (iir.HasError) { strError += Path.GetFileName(file) + ": " + iir.error + "\r\n"; }
            }

            foreach (string file in dtxs)
            {
                // importItem first saves any desktop of the same name to a user document file,
                // then overwrites it. It returns an empty string on success.
                strError += importItem(rpt, HSIReportType.Desktop, getName(file), file, DateTime.Now, cfg);
            }
            foreach (string file in dbzs)
            {
                // A dashboard counts as failed only when its error text is non-empty. An exception
                // here is not caught in this method.
                DashImportResult dir = DashImport.ImportDBZ(cfg, file, getName(file), cfg.GetPath(PathType.UserDoc1), rpt, userName);
                if (dir.error.Length > 0) { strError += Path.GetFileName(file) + ": " + dir.error + "\r\n"; }
            }
            foreach(string file in pys)
            {
                // The .pydash file path is passed as the script's name argument. importScript
                // reads that file and catches its own exceptions, returning one message line.
                strError += importScript(file, JalleRio.Scripting.Design.DesignType.Desktop, cfg.ID);
            }
            // Clearing the locals has no effect beyond this method, because neither object is used
            // after this point.
            rpt = null;
            cfg = null;
            // The heading is added only when at least one line was collected. For example, one bad
            // package "a.cpz" with error "x" gives "The following errors occurred:\r\n\r\na.cpz:
            // x\r\n".
            if (strError.Length > 0) { strError = "The following errors occurred:\r\n\r\n" + strError; }
            return strError;
        }

        /// <summary>
        /// Gives the name an item is imported under: the file name without its extension. A file
        /// named just ".dtx" has an empty or blank name, so it gets a new random name instead. Each
        /// call draws a different random name, so two such files do not collide.
        /// </summary>
        private static string getName(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (name.Trim().Length > 0) { return name; }
            return Path.GetRandomFileName();
        }

        /// <summary>
        /// Saves one report's text from filePath under reportName. If a report of that name and
        /// type already exists, its current text is exported first, so the old version survives as
        /// a file. The result is an empty string on success, or one message line.
        /// </summary>
        private static string importItem(HSIReport rpt, HSIReportType reportType, string reportName, string filePath, DateTime dt, HSICfg cfg)
        {
            if(rpt.Exists(reportName, reportType))
            {
                // The backup file path is built from the configuration, the report name, the
                // default extension for the type, and the time dt. For a desktop, that extension
                // is FileExtensions.DesktopDefault.
                exportItem(rpt, reportType, reportName, HSIStrings.GetUserDocFilePath(cfg, reportName, GetExtensionDefault((int)reportType), dt));
            }
            string text = File.ReadAllText(filePath);
            // Upsert returns an empty string when the save worked; any other text is treated as
            // its error and appended to the message.
            string retVal = rpt.Upsert(reportName, reportType, text);
            
            if (retVal.Length > 0)
            {
                return HSIStrings.GetResourceString(JalleRio.Properties.Resources.UnableToSave, reportName) + " " + retVal + "\r\n"; 
            }

           return string.Empty; 
        }

        /// <summary>
        /// Writes the stored text of one report to fileName, creating the file or replacing an
        /// existing one. WriteLine adds a line break after the text.
        /// </summary>
        private static void exportItem(HSIReport rpt, HSIReportType reportType, string reportName, string fileName)
        {
            string text = rpt.GetText(reportName, reportType, false);

            StreamWriter sw = File.CreateText(fileName);
            sw.WriteLine(text);

            sw.Close();
        }

        /// <summary>
        /// Maps a numeric item kind to a default file extension. Negative numbers stand for stored
        /// kinds outside HSIReportType: -5 and -8 share the stats list extension, and any other
        /// negative value, such as -9, gets the text extension. Non-negative values are read as
        /// HSIReportType, so (int)HSIReportType.Desktop gives FileExtensions.DesktopDefault.
        /// </summary>
        private static string GetExtensionDefault(int type)
        {
            if (type < 0)
            {
                switch (type)
                {
                    case-1: return FileExtensions.TemplateDefault;
                    case -2: return FileExtensions.StoredSessionDefault;
                    case -3: return FileExtensions.SPCFilterDefault;
                    case -4: return FileExtensions.SPCStatsFilterDefault;
                    case -5:
                    case -8:
                        return FileExtensions.StatsListDefault;
                    case -6: return FileExtensions.DMSFilterDefault;
                    case -7: return FileExtensions.DMSStatsFilterDefault;
                    default: return FileExtensions.TextDefault;
                }
            }
            switch ((HSIReportType)type)
            {
                case HSIReportType.Inspection:
                case HSIReportType.Dashboard:
                case HSIReportType.dDashboard:
                case HSIReportType.Launchpad:
                    return FileExtensions.DynamicReportDefault;
                case HSIReportType.Dotlaunch: return FileExtensions.DotLaunchDefault;
                case HSIReportType.Desktop: return FileExtensions.DesktopDefault;
                case HSIReportType.Connection:
                case HSIReportType.CommDataTable:
                case HSIReportType.DynGroup:
                case HSIReportType.Dictionary:
                case HSIReportType.DynVariable:
                case HSIReportType.DynKeyValue:
                case HSIReportType.Annotation:
                case HSIReportType.CommMap:
                case HSIReportType.Cookie:
                case HSIReportType.Store: return FileExtensions.TextDefault;
                case HSIReportType.DashRetrieval:
                case HSIReportType.DashRetrievalGroup: return FileExtensions.DashRetrievalDefault;
                case HSIReportType.DesktopRP: return FileExtensions.DashboardDefault;
                // These two kinds return literal extensions rather than FileExtensions constants.
                case HSIReportType.MWK: return "xml";
                case HSIReportType.MoneyBag: return "cpz";
                default:
                    return FileExtensions.TextDefault;
            }
        }

        /// <summary>
        /// Files whose extension matches in any case, as on Windows (for example "CPZ" also finds
        /// a.cpz). The search covers only the top level of the folder, and Directory.GetFiles
        /// throws if the folder is missing.
        /// </summary>
        private static List<string> getfiles(string basepath, string extension)
        {
            List<string> files = new List<string>();
            // The dot is prepended before comparing, so "pydash" matches "a.pydash" but not a file
            // named "apydash" with no dot.
            string[] cpzs = Directory.GetFiles(basepath).Where(f => f.EndsWith("." + extension, StringComparison.OrdinalIgnoreCase)).ToArray();
            foreach(string file in cpzs)
            {
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// Selects, in cboC and cboR, the entries stored for the user chosen in cbo. It reads the
        /// user's 'cfg' value into cboC and its 'hil' value into cboR. Nothing changes if no user
        /// is chosen.
        /// </summary>
        internal static void SetOtherInfo(ComboBox cbo, ComboBox cboR, ComboBox cboC)
        {
            ComboListItem clI = (ComboListItem)cbo.SelectedItem;
            if (clI == null) { return; }
            string intCFG = clI.ID.ToString();
            // HSITYPE 1 rows hold user settings keyed by the user's HSIID.
            // CreateOrUpdateCFGandUser and GetUsedByCFG read the same rows.
            string sql = "Select HSIVALUE from " + Main.DB.ConfigTableName + " where HSITYPE = 1 and HSIID = " + intCFG;
            string s1 = Main.ADO().ExecuteScalarString(sql + " AND HSIKEY = 'cfg'");
            string s2 = Main.ADO().ExecuteScalarString(sql + " AND HSIKEY = 'hil'");
            int I = 0; 
            // If s1 is "4", the cboC item with ID 4 becomes selected. An empty or non-numeric
            // value, or an ID with no matching item, leaves cboC's selection as it was.
            if(s1 != null && s1.Trim().Length > 0 && int.TryParse(s1, out I))
            {
                foreach (ComboListItem I1 in cboC.Items)
                {
                    if (I1.ID == I)
                    {
                        cboC.SelectedItem = I1;
                        break;
                    }
                }
            }
            int I2 = 0;
            // The 'hil' value follows the same rule against cboR's items.
            if (s2 != null && s2.Trim().Length > 0 && int.TryParse(s2, out I2))
            {
                foreach (ComboListItem I1 in cboR.Items)
                {
                    if (I1.ID == I2)
                    {
                        cboR.SelectedItem = I1;
                        break;
                    }
                }
            }
              
        }

        /// <summary>
        /// Sets every table name in Program.ruTable to its base name plus suffix, so suffix "_K"
        /// gives "ACTION_K", "VDATA_K" and so on. An empty suffix leaves the base names. Later
        /// steps read these values, so this must run before ImportScripts and ImportGPL.
        /// </summary>
        internal static void FillTables(string suffix)
        {
            Program.ruTable.Action = "ACTION" + suffix;
            Program.ruTable.Cause = "CAUSE" + suffix;
            Program.ruTable.DashDT = "DASHDT" + suffix;
            Program.ruTable.DashRet = "DASHRET" + suffix;
            Program.ruTable.DashSW = "DASHSW" + suffix;
            Program.ruTable.DData = "DDATA" + suffix;
            Program.ruTable.DDat_Aux = "DDAT_AUX" + suffix;
            Program.ruTable.DDT = "DDT" + suffix;
            Program.ruTable.Desktop = "DESKTOP" + suffix;
            Program.ruTable.DFilter = "DFILTER" + suffix;
            Program.ruTable.DMDL = "DMDL" + suffix;
            Program.ruTable.DNote = "DNOTE" + suffix;
            Program.ruTable.DPri = "DPRI" + suffix;
            Program.ruTable.DPri_DT = "DPRI_DT" + suffix;
            Program.ruTable.DProc = "DPROC" + suffix;
            Program.ruTable.DProcDL = "DPROCDL" + suffix;
            Program.ruTable.DStats = "DSTATS" + suffix;
            Program.ruTable.DStds = "DSTDS" + suffix;
            Program.ruTable.Event = "EVENT" + suffix;
            Program.ruTable.EventCA = "EVENTCA" + suffix;
            Program.ruTable.Filter = "FILTER" + suffix;
            Program.ruTable.HSICT = "HSICT" + suffix;
            Program.ruTable.HSIRPT = "HSIRPT" + suffix;
            Program.ruTable.HSISCRIPTS = "HSISCRIPTS" + suffix;
            // Several base names differ from their property names; here InspectionUID becomes
            // INSPECTUID.
            Program.ruTable.InspectionUID = "INSPECTUID" + suffix;
            Program.ruTable.MFilter = "MFILTER" + suffix;
            Program.ruTable.Plan_Aux = "PLAN_AUX" + suffix;
            Program.ruTable.Plan_Val = "PLAN_VAL" + suffix;
            Program.ruTable.Report = "REPORT" + suffix;
            Program.ruTable.Schfile = "SCHFILE" + suffix;
            // The session table is named SESSIONLIST, while its script file is SESSION.sql and its
            // configuration key is tblsession.
            Program.ruTable.Session = "SESSIONLIST" + suffix;
            Program.ruTable.SFilter = "SFILTER" + suffix;
            Program.ruTable.StatList = "STATLIST" + suffix;
            Program.ruTable.Template = "TEMPLATE" + suffix;
            Program.ruTable.TraceMst = "TRACEMST" + suffix;
            Program.ruTable.TracePriMst = "TRPRIMST" + suffix;
            Program.ruTable.UDL1 = "TRACE1" + suffix;
            Program.ruTable.UDL2 = "TRACE2" + suffix;
            Program.ruTable.UDL3 = "TRACE3" + suffix;
            Program.ruTable.UDL4 = "TRACE4" + suffix;
            Program.ruTable.UDL5 = "TRACE5" + suffix;
            Program.ruTable.UDL6 = "TRACE6" + suffix;
            Program.ruTable.VData = "VDATA" + suffix;
            Program.ruTable.VDat_Aux = "VDAT_AUX" + suffix;
            Program.ruTable.VMon = "VMON" + suffix;
            Program.ruTable.VMon_Aux = "VMON_AUX" + suffix;
            Program.ruTable.VNote = "VNOTE" + suffix;
            Program.ruTable.VPri = "VPRI" + suffix;
            Program.ruTable.VPri_DT = "VPRI_DT" + suffix;
            Program.ruTable.VStds = "VSTDS" + suffix;
        }

        /// <summary>
        /// Reads basepath + additionalPath + fileName and saves the text as report rptName of type
        /// rt through Portal.PortalMethod. The result is the portal's returned string. Any
        /// exception, including a missing file or a non-string result, becomes one message line
        /// naming the path.
        /// </summary>
        private static string importFile(HSIReport rpt, string basepath, string additionalPath, string rptName, string fileName, HSIReportType rt, bool addPWD)
        {
            try
            {
                string text = System.IO.File.ReadAllText(basepath  + additionalPath +  fileName); 
                if(addPWD)
                {
                    string password = string.Empty;
                    string uid = string.Empty;
                    string[] c2Retrieve = new string[] {"User id", "Password" };
                    // Pulls the "User id" and "Password" values out of the current connection
                    // string. A key that is not found stays an empty string.
                    Dictionary<string, string> d = HSIStrings.GetAllKeys(c2Retrieve, Main.DB.ConnectionString);
                    if(d.ContainsKey("User id"))
                    {
                        uid = d["User id"];
                    }
                    if(d.ContainsKey("Password"))
                    {
                        password = d["Password"];
                    }
                    // Every occurrence of the token in the text gets the UID and PWD pair appended
                    // right after it.
                    text = text.Replace("GainSeeker71_O", "GainSeeker71_O;UID=" + uid + ";PWD=" + password); 
                }
                object[] ob1 = new object[] {rpt, rptName, rt, text };
                string ret = (string)Portal.PortalMethod(PortalType.Upsert, "fykoz", ob1);
                return ret;
            }
            catch(Exception)
            {
                return "Unable to import file: " + basepath + additionalPath + fileName + "\r\n";
            }
        }

        /// <summary>
        /// Loads one saved script file and stores it for configuration intCFG as design type dt.
        /// Any failure, whether reading, deserializing or storing, is turned into one message line
        /// naming the file.
        /// </summary>
        private static string importScript(string rptName, JalleRio.Scripting.Design.DesignType dt, int intCFG)
        {
            try
            {
                // This configuration object is built from the ID with Main.DB and Main.Paths,
                // separately from the one ImportGPL holds.
                HSICfg cfg = new HSICfg(Main.ADO(), intCFG, Main.DB, Main.Paths);
                string fillText;
                using (StreamReader sr = new StreamReader(rptName))
                {
                    fillText = sr.ReadToEnd();
                }

                var sd = JalleRio.Scripting.Design.ScriptStorage.Deserialize(fillText);
                // The script is stored under the signed-in user's name from Main.User(), not the
                // userName that ImportGPL received.
                JalleRio.Scripting.Design.ScriptStorage.Store(Main.ADO(), cfg, Main.User().Name, sd, dt);
                return string.Empty;
            }
            catch(Exception)
            {
                return "Unable to import script: " + rptName + "\r\n";
            }
        }


        /// <summary>
        /// Returns the names of all users whose 'cfg' setting is this configuration ID. The
        /// subquery picks the HSITYPE 1 rows whose 'cfg' value equals the ID as text, for example
        /// '3' for ID 3. The outer query returns those rows' 'name' values, and the list is empty
        /// when no user has that ID.
        /// </summary>
        public static List<string> GetUsedByCFG(int ID)
        {
            List<string> uids = new List<string>();
            string getUser = "Select HSIVALUE from " + Main.DB.ConfigTableName + " WHERE HSIKEY = 'name' AND HSITYPE = 1 AND HSIID IN (SELECT HSIID from " + Main.DB.ConfigTableName + " WHERE HSITYPE = 1 and HSIKEY = 'cfg' and HSIVALUE = '" + ID.ToString() + "')"; 
            System.Data.DataTable dtU = Main.ADO().GetDataTable(getUser);
            foreach(System.Data.DataRow row in dtU.Rows)
            {
                uids.Add(row["HSIVALUE"].ToString());
            }
            return uids;
        }
        /// <summary>
        /// Copies the kit's DATA folder (beside Import and SCRIPTS) into the configuration's
        /// folder, the path the data tables' file names are relative to. A kit without one has
        /// no data files.
        /// </summary>
        private static void CopyFiles(string suffix)
        {
            DirectoryInfo source = new DirectoryInfo(Path.Combine(Environment.CurrentDirectory, "DATA"));
            if (source.Exists)
            {
                CopyAllFiles(source, new DirectoryInfo(Main.Config().fullPath(suffix)));
            }
        }

        /// <summary>
        /// Copies the folder tree, replacing files of the same name.
        /// </summary>
        private static void CopyAllFiles(DirectoryInfo source, DirectoryInfo destination)
        {
            // Create does nothing when the folder already exists, so repeated installs copy into
            // the same tree.
            destination.Create();
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(destination.FullName, file.Name), true);
            }
            foreach (DirectoryInfo folder in source.GetDirectories())
            {
                // CreateSubdirectory also accepts an existing folder, so each level merges into
                // what is already there.
                CopyAllFiles(folder, destination.CreateSubdirectory(folder.Name));
            }
        }

        /// <summary>
        /// Makes sure a configuration and a user exist and links them, then writes the table names
        /// and paths for that configuration. cfgID -1 means a new configuration is created. The
        /// user is found by name, or added if none exists. The result is the configuration ID in
        /// use.
        /// </summary>
        private static int CreateOrUpdateCFGandUser(int cfgID, string CfgName, string UserName, int RoleID, string Suffix, string PathAppend)
        {
            if(cfgID == -1)
            {
                // The new ID is one more than the highest HSIID among configuration rows (HSITYPE
                // 3), so a highest ID of 7 gives 8.
                cfgID = Main.ADO().ExecuteMaxInt("HSIID", Main.Settings().ConfigTableName, "HSITYPE = 3") + 1;
                Main.Config().Update(cfgID, "name", CfgName);
                Main.Config().Update(cfgID, "password1", "");
                Main.Config().Update(cfgID, "password2", "");
            }
            int userID = 0;
            // Doubling single quotes keeps the name inside its SQL literal, so O'Neil is searched
            // as 'O''Neil'. A null name is searched as an empty string.
            string safeUserName = (UserName ?? string.Empty).Replace("'", "''");
            System.Data.DataTable dt = Main.ADO().GetDataTable("SELECT * from " + Main.Settings().ConfigTableName + " WHERE HSITYPE = 1 and HSIKEY = 'name' and HSIVALUE = '" + safeUserName + "'"); 
            if(dt.Rows.Count > 0)
            {
                // If several user rows have this name, the first row returned is used.
                userID = Convert.ToInt32(dt.Rows[0]["HSIID"].ToString());
            }
            else
            {
                userID = Main.User().AddUser(UserName);
            }
            // The password is set to empty, role and configuration are set again, for new and
            // existing users alike.
            Main.User().Update(userID, UserItem.Password, ""); 
            Main.User().Update(userID, UserItem.Role, RoleID.ToString());
            Main.User().Update(userID, UserItem.Config, cfgID.ToString());

            // Table names and paths are written only after the user is linked, and UpdateTables
            // also refreshes Program.ruTable for the later install steps.
            UpdateTables(cfgID, Suffix, PathAppend); 
            return cfgID; 
        }

        /// <summary>
        /// Fills Program.ruTable for Suffix, then stores each table name under its 'tbl' key for
        /// configuration intCFG. It also stores Path under all six path keys, from path0 to path5.
        /// </summary>
        private static void UpdateTables(int intCFG, string Suffix, string Path)
        {
            FillTables(Suffix);

            Main.Config().Update(intCFG, "tblaction", Program.ruTable.Action);
            Main.Config().Update(intCFG, "tblhsict", Program.ruTable.HSICT);
            Main.Config().Update(intCFG, "tblinspectionuid", Program.ruTable.InspectionUID);
            Main.Config().Update(intCFG, "tblvpri_dt", Program.ruTable.VPri_DT);
            Main.Config().Update(intCFG, "tblvpri", Program.ruTable.VPri);
            Main.Config().Update(intCFG, "tblhsirpt", Program.ruTable.HSIRPT);
            Main.Config().Update(intCFG, "tblhsiscripts", Program.ruTable.HSISCRIPTS);
            Main.Config().Update(intCFG, "tbldpri_dt", Program.ruTable.DPri_DT);
            Main.Config().Update(intCFG, "tbldpri", Program.ruTable.DPri);
            Main.Config().Update(intCFG, "tblvstds", Program.ruTable.VStds);
            Main.Config().Update(intCFG, "tblvnote", Program.ruTable.VNote);
            Main.Config().Update(intCFG, "tblvmon", Program.ruTable.VMon);
            Main.Config().Update(intCFG, "tbludl1", Program.ruTable.UDL1);
            Main.Config().Update(intCFG, "tbludl2", Program.ruTable.UDL2);
            Main.Config().Update(intCFG, "tbludl3", Program.ruTable.UDL3);
            Main.Config().Update(intCFG, "tbludl4", Program.ruTable.UDL4);
            Main.Config().Update(intCFG, "tbludl5", Program.ruTable.UDL5);
            Main.Config().Update(intCFG, "tbludl6", Program.ruTable.UDL6);
            Main.Config().Update(intCFG, "tblvdat_aux", Program.ruTable.VDat_Aux);
            Main.Config().Update(intCFG, "tblvdata", Program.ruTable.VData);
            Main.Config().Update(intCFG, "tblvmon_aux", Program.ruTable.VMon_Aux);
            Main.Config().Update(intCFG, "tblplan_aux", Program.ruTable.Plan_Aux);
            Main.Config().Update(intCFG, "tblreport", Program.ruTable.Report);
            Main.Config().Update(intCFG, "tblschfile", Program.ruTable.Schfile);
            Main.Config().Update(intCFG, "tblsession", Program.ruTable.Session);
            Main.Config().Update(intCFG, "tblsfilter", Program.ruTable.SFilter);
            Main.Config().Update(intCFG, "tblstatlist", Program.ruTable.StatList);
            Main.Config().Update(intCFG, "tbltemplate", Program.ruTable.Template);
            Main.Config().Update(intCFG, "tbltracemst", Program.ruTable.TraceMst);
            Main.Config().Update(intCFG, "tbltraceprimst", Program.ruTable.TracePriMst);
            Main.Config().Update(intCFG, "tblplan_val", Program.ruTable.Plan_Val);
            Main.Config().Update(intCFG, "tblmfilter", Program.ruTable.MFilter);
            Main.Config().Update(intCFG, "tblfilter", Program.ruTable.Filter);
            Main.Config().Update(intCFG, "tbleventca", Program.ruTable.EventCA);
            Main.Config().Update(intCFG, "tblevent", Program.ruTable.Event);
            Main.Config().Update(intCFG, "tbldstds", Program.ruTable.DStds);
            Main.Config().Update(intCFG, "tbldstats", Program.ruTable.DStats);
            Main.Config().Update(intCFG, "tbldprocdl", Program.ruTable.DProcDL);
            Main.Config().Update(intCFG, "tbldproc", Program.ruTable.DProc);
            Main.Config().Update(intCFG, "tbldnote", Program.ruTable.DNote);
            Main.Config().Update(intCFG, "tbldmdl", Program.ruTable.DMDL);
            Main.Config().Update(intCFG, "tbldfilter", Program.ruTable.DFilter);
            Main.Config().Update(intCFG, "tbldesktop", Program.ruTable.Desktop);
            Main.Config().Update(intCFG, "tblddt", Program.ruTable.DDT);
            Main.Config().Update(intCFG, "tblddata", Program.ruTable.DData);
            Main.Config().Update(intCFG, "tblddat_aux", Program.ruTable.DDat_Aux);
            Main.Config().Update(intCFG, "tbldashsw", Program.ruTable.DashSW);
            Main.Config().Update(intCFG, "tbldashret", Program.ruTable.DashRet);
            Main.Config().Update(intCFG, "tbldashdt", Program.ruTable.DashDT);
            Main.Config().Update(intCFG, "tblcause", Program.ruTable.Cause);

            Main.Config().Update(intCFG, "path0", Path);
            Main.Config().Update(intCFG, "path1", Path);
            Main.Config().Update(intCFG, "path2", Path);
            Main.Config().Update(intCFG, "path3", Path);
            Main.Config().Update(intCFG, "path4", Path);
            Main.Config().Update(intCFG, "path5", Path);
            // The same fixed value is written for every configuration this method updates.
            Main.Config().Update(intCFG, "pathnumbers", "1|1|1|1|1|1|1|1|1|1");
        }

        /// <summary>
        /// Runs the whole install from the choices on frmM and returns the collected error text.
        /// The order matters: the configuration and user come first, then the utility, the file
        /// copy, the SQL scripts, and finally the item import. The progress form is shown for the
        /// duration and is closed only when every step returns.
        /// </summary>
        internal static string InstallIt(frmGPLKit frmM)
        {
            string strReturn = string.Empty;

            ConfigType newConfig = ConfigType.NewConfig;
            frmP = new frmProgress();
            frmP.Show();
            frmP.Cursor = Cursors.WaitCursor;

            frmP.UpdateStatus("Updating users and configurations...", 1);
            // Both combo boxes need a selected item, because reading ID from a missing selection
            // throws before anything is written.
            int CfgID = ((ComboListItem)frmM.cboCfg.SelectedItem).ID; 
            int rolID = ((ComboListItem)frmM.cboRole.SelectedItem).ID;

            // The -1 ID marks a new configuration. Otherwise the form decides between the two
            // existing-configuration modes, and only Existing keeps current table rows and
            // settings in the steps below.
            if (CfgID != -1)
            {
                if (frmM.UsingExistingConfig())
                {
                    newConfig = ConfigType.Existing;
                }
                else
                {
                    newConfig = ConfigType.OEEExisting;
                }
            }
            // cboCfg.Text is used as the name only when a new configuration is created. The
            // returned ID replaces -1 for all later steps.
            CfgID = CreateOrUpdateCFGandUser(CfgID, frmM.cboCfg.Text, frmM.cboUser.Text, rolID, frmM.txtSuffix.Text, frmM.txtPath.Text);

            frmP.UpdateStatus("Updating tables and indexes...", 5);
            // The folder for the configured path is created if missing, before files are copied
            // into it.
            if (!Directory.Exists(Main.Config().fullPath(frmM.txtPath.Text)))
            {
                Directory.CreateDirectory(Main.Config().fullPath(frmM.txtPath.Text));
            }
            // TCUtil.exe is taken from the application's base folder, not from the current folder
            // that holds the kit. WaitForExit holds the install until it ends, so the script
            // inserts start after it; its exit code is not read.
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TCUtil.exe");
            p.StartInfo.Arguments = "UserName=\"SPC MANAGER\" -@ Password=\"" + DRANERELStrings.Encrypt("-@SPC MANAGER") + "\" ConfigID=" + CfgID.ToString() + " Close";
            p.Start();
            p.WaitForExit();
           
            frmP.UpdateStatus("Copying files...", 9);
            // The same path text was stored as path0 to path5, so the DATA files land in the
            // configuration's folder.
            CopyFiles(frmM.txtPath.Text);

            // ImportScripts moves progress through about 12 to 90, and the item import below shows
            // 98.
            strReturn += ImportScripts(newConfig, CfgID);
            frmP.UpdateStatus("Importing Inspections, Dashboards and Desktops...", 98);
            strReturn += ImportGPL(frmM.cboUser.Text, CfgID); 

            frmP.UpdateStatus("Add tour data complete...", 100);
            frmP.Cursor = Cursors.Default;
            frmP.Close();
            return strReturn;
        }

        /// <summary>
        /// Runs the .sql file for each table in a fixed order and joins their error texts. A
        /// failing table does not stop the next ones. Unless the mode is Existing, each plain
        /// script clears its table first, and afterwards the configuration settings file is
        /// applied.
        /// </summary>
        private static string ImportScripts(ConfigType newConfig, int cfgID)
        {
            string strRetVal = string.Empty;
            // ScriptPath must be set before any RunScript method builds its file paths.
            ScriptPath = Environment.CurrentDirectory + "\\SCRIPTS\\";

            strRetVal = RunScript("ACTION", Program.ruTable.Action, 12, newConfig);
            strRetVal += RunScript("CAUSE", Program.ruTable.Cause, 13, newConfig);
            strRetVal += RunScript("DASHDT", Program.ruTable.DashDT, 14, newConfig);
            strRetVal += RunScript("DASHRET", Program.ruTable.DashRet, 15, newConfig);
            strRetVal += RunScript("DASHSW", Program.ruTable.DashSW, 16, newConfig);
            strRetVal += RunScript("DDATA", Program.ruTable.DData, 17, newConfig);
            // The date variant runs right after the base file for the same table and does not
            // delete rows, so its rows are added to the ones just loaded.
            strRetVal += RunScript_Date("DDATA_DATE", Program.ruTable.DData, 21, newConfig);
            strRetVal += RunScript("DDAT_AUX", Program.ruTable.DDat_Aux, 22, newConfig);
            strRetVal += RunScript_Date("DDAT_AUX_DATE", Program.ruTable.DDat_Aux, 23, newConfig);
            strRetVal += RunScript("DDT", Program.ruTable.DDT, 23, newConfig);
            strRetVal += RunScript("DESKTOP", Program.ruTable.Desktop, 24, newConfig);
            strRetVal += RunScript("DFILTER", Program.ruTable.DFilter, 25, newConfig);
            strRetVal += RunScript("DMDL", Program.ruTable.DMDL, 26, newConfig);
            strRetVal += RunScript("DNOTE", Program.ruTable.DNote, 29, newConfig);
            strRetVal += RunScript_Date("DNOTE_DATE", Program.ruTable.DNote, 29, newConfig);
            strRetVal += RunScript("DPRI", Program.ruTable.DPri, 30, newConfig);
            strRetVal += RunScript("DPROC", Program.ruTable.DProc, 31, newConfig);
            strRetVal += RunScript("DPROCDL", Program.ruTable.DProcDL, 32, newConfig);
            strRetVal += RunScript("DSTATS", Program.ruTable.DStats, 33, newConfig);
            strRetVal += RunScript("DSTDS", Program.ruTable.DStds, 34, newConfig);
            strRetVal += RunScript("EVENTCA", Program.ruTable.EventCA, 35, newConfig);
            // The EVENT table goes through RunScript2, which also adapts lines for MS Access but
            // does not advance the progress bar while inserting.
            strRetVal += RunScript2("EVENT", Program.ruTable.Event, 37, newConfig);
            strRetVal += RunScript("FILTER", Program.ruTable.Filter, 38, newConfig);
            strRetVal += RunScript("MFILTER", Program.ruTable.MFilter, 39, newConfig);
            strRetVal += RunScript("PLAN_AUX", Program.ruTable.Plan_Aux, 40, newConfig);
            strRetVal += RunScript("PLAN_VAL", Program.ruTable.Plan_Val, 41, newConfig);
            strRetVal += RunScript("REPORT", Program.ruTable.Report, 42, newConfig);
            strRetVal += RunScript("SCHFILE", Program.ruTable.Schfile, 43, newConfig);
            strRetVal += RunScript("SESSION", Program.ruTable.Session, 44, newConfig);
            strRetVal += RunScript("SFILTER", Program.ruTable.SFilter, 45, newConfig);
            strRetVal += RunScript("STATLIST", Program.ruTable.StatList, 46, newConfig);
            strRetVal += RunScript("TEMPLATE", Program.ruTable.Template, 50, newConfig);
            strRetVal += RunScript("TRACEMST", Program.ruTable.TraceMst, 51, newConfig);
            strRetVal += RunScript("TRPRIMST", Program.ruTable.TracePriMst, 52, newConfig);
            strRetVal += RunScript("TRACE1", Program.ruTable.UDL1, 53, newConfig);
            strRetVal += RunScript("TRACE2", Program.ruTable.UDL2, 54, newConfig);
            strRetVal += RunScript("TRACE3", Program.ruTable.UDL3, 55, newConfig);
            strRetVal += RunScript("TRACE4", Program.ruTable.UDL4, 56, newConfig);
            strRetVal += RunScript("TRACE5", Program.ruTable.UDL5, 57, newConfig);
            strRetVal += RunScript("TRACE6", Program.ruTable.UDL6, 58, newConfig);
            strRetVal += RunScript("VDAT_AUX", Program.ruTable.VDat_Aux, 65, newConfig);
            strRetVal += RunScript("VDATA", Program.ruTable.VData, 75, newConfig);
            strRetVal += RunScript("VMON", Program.ruTable.VMon, 78, newConfig);
            strRetVal += RunScript("VMON_AUX", Program.ruTable.VMon_Aux, 80, newConfig);
            strRetVal += RunScript("VNOTE", Program.ruTable.VNote, 85, newConfig);
            strRetVal += RunScript("VSTDS", Program.ruTable.VStds, 88, newConfig);
            strRetVal += RunScript("VPRI", Program.ruTable.VPri, 89, newConfig);
            // Settings from HSICFG.sql are applied to new configurations and to the non-Existing
            // mode, but not to an Existing one.
            if (newConfig != ConfigType.Existing)
            {
                strRetVal += RunScriptCFG(cfgID, 90);
            }

            return strRetVal;
        }

        /// <summary>
        /// Applies configuration settings from HSICFG.sql in ScriptPath. The file holds one
        /// key~value pair per line. A missing file counts as success. A read error returns its
        /// message, and any settings already applied stay in place.
        /// </summary>
        private static string RunScriptCFG(int cfgID, int progress)
        {
            frmP.UpdateStatus("Updating configuration...", progress);
            Application.DoEvents();
            if(!File.Exists(ScriptPath + "HSICFG.sql"))
            {
                return string.Empty; 
            }
            else
            {
                try 
	            {
                    string[] strAr = File.ReadAllLines(ScriptPath + "HSICFG.sql");
                    foreach(string str in strAr)
                    {
                        // "name~Demo" splits into two parts and is applied as key "name" with
                        // value "Demo". A line with no tilde or with two tildes has a different
                        // part count and is skipped.
                        string[] data = str.Split('~');
                        if(data.Length == 2)
                        {
                            Main.Config().Update(cfgID, data[0], data[1]);
                        }
                    }
                }
	            catch (Exception ex)
	            {
		            return ex.Message; 
	            }
                return string.Empty; 
             }
        }

        /// <summary>
        /// Loads table rows from ScriptPath + file + ".sql" the same way as RunScript, except that
        /// it adapts each line for MS Access. It does not move the progress bar per batch of lines.
        /// A missing file returns an empty string.
        /// </summary>
        private static string RunScript2(string file, string table, int progress, ConfigType newConfig)
        {
            frmP.UpdateStatus("Inserting records into table " + table + "...", progress);
            Application.DoEvents();
            if (!File.Exists(ScriptPath + file + ".sql"))
            {
                return string.Empty;
            }
            else
            {
                string[] fileArray = File.ReadAllLines(ScriptPath + file + ".sql");

                // Existing rows are deleted only when the configuration is not an existing one
                // kept as is, so a kept configuration gets the rows added on top.
                if (newConfig != ConfigType.Existing)
                {
                    Main.ADO().ExecuteSQL("DELETE FROM " + table);
                }
                string strSQL = "INSERT INTO " + table + " Values ";
                try
                {
                    for (int i = 0; i < fileArray.Length; i++)
                    {
                        string sqlI = fileArray[i];
                        if (Main.ADO().DBType() == JalleRio.DatabaseProviders.MSAccess)
                        {
                            // This is a plain substring replacement across the whole line, done
                            // only when the connected database is MS Access.
                            sqlI = sqlI.Replace("char", " chr");
                        }
                        Main.ADO().ExecuteSQL(strSQL + sqlI);
                        // Loading stops at the first failing line and returns that error. Rows
                        // inserted before it stay in the table.
                        if (Main.ADO().HasError()) { return Main.ADO().ErrorMessage(false) + "\r\n"; }
                    }
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Loads one table's rows from ScriptPath + file + ".sql". Each line is the part after
        /// "INSERT INTO table Values " and runs as its own statement. A missing file counts as
        /// success. The first database error or exception ends that table and is returned as text.
        /// </summary>
        private static string RunScript(string file, string table, int progress, ConfigType newConfig)
        {
            frmP.UpdateStatus("Inserting records into table " + table + "...", progress);
            Application.DoEvents();
            if (!File.Exists(ScriptPath + file + ".sql"))
            {
                return string.Empty;
            }
            else
            {
                string[] fileArray = File.ReadAllLines(ScriptPath + file + ".sql");

                if (newConfig != ConfigType.Existing)
                {
                    Main.ADO().ExecuteSQL("DELETE FROM " + table);
                }
                string strSQL = "INSERT INTO " + table + " Values ";
                try
                {
                    for (int i = 0; i < fileArray.Length; i++)
                    {
                        Main.ADO().ExecuteSQL(strSQL + fileArray[i]);
                        if (Main.ADO().HasError()) { return Main.ADO().ErrorMessage(false) + "\r\n"; }
                        // The progress bar advances once per 750 lines after the first, at i =
                        // 750, 1500 and so on. DoEvents keeps the form repainting during long
                        // loads.
                        if (i > 0 && i % 750 == 0)
                        {
                            frmP.IncrementStatus();
                            Application.DoEvents();
                        }
                    }
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Loads extra rows whose dates follow the current month. Each line's placeholders are
        /// replaced by year-month text before the insert. Unlike RunScript, it never deletes rows
        /// first.
        /// </summary>
        private static string RunScript_Date(string file, string table, int progress, ConfigType newConfig)
        {
            frmP.UpdateStatus("Inserting records into table " + table + "...", progress);
            Application.DoEvents();
            if (!File.Exists(ScriptPath + file + ".sql"))
            {
                return string.Empty;
            }
            else
            {
                string[] fileArray = File.ReadAllLines(ScriptPath + file + ".sql");
                // ^@@CM^ becomes this month, ^@@PM^ last month and ^@@2M^ the month before, all as
                // yyyyMM. In January, AddMonths moves into the prior year, so ^@@PM^ ends in 12
                // and ^@@2M^ in 11.
                string d2 = DateTime.Now.AddMonths(-2).ToString("yyyyMM");
                string d1 = DateTime.Now.AddMonths(-1).ToString("yyyyMM");
                string d0 = DateTime.Now.ToString("yyyyMM");

                string strSQL = "INSERT INTO " + table + " Values ";
                try
                {
                    for (int i = 0; i < fileArray.Length; i++)
                    {
                        string strSQLrep = fileArray[i].Replace("^@@PM^", d1);
                        strSQLrep = strSQLrep.Replace("^@@CM^", d0);
                        strSQLrep = strSQLrep.Replace("^@@2M^", d2);
                        
                        Main.ADO().ExecuteSQL(strSQL + strSQLrep);
                        if (Main.ADO().HasError()) { return Main.ADO().ErrorMessage(false) + "\r\n"; }
                        if (i > 0 && i % 750 == 0)
                        {
                            frmP.IncrementStatus();
                            Application.DoEvents();
                        }
                    }
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return string.Empty;
        }
    }
}
