/*
 * Imports a dashboard package into the report store and the legacy data folders. ImportDBZ opens a
 * zip archive, or wraps a single .dbx file as a one-entry archive, reads each entry as text and
 * dispatches on its extension. Retrievals, data columns, legacy filters and stats lists, and
 * Python scripts each have an importer. Each importer first backs up an existing item of the same
 * name to exportPath under a timestamped name, then stores the new text and returns the backup's
 * name. ImportDBZ collects those names in DashImportResult, whose CreateMessage groups them by
 * kind. GetExtension, GetPath and GetTable map each legacy key to a file extension, a folder and a
 * table for importLegacy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Ionic.Zip;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Scripting.Design;

namespace DraneRel
{
    public static class DashImport
    {
        /// <summary>
        /// Returns a result rather than throwing: an exception from opening the archive or from any
        /// importer ends the loop and its message goes into error. Entries handled before that stay
        /// imported and listed. The input's extension is compared after ToUpper, so ".dbx" in any
        /// case takes the single-file path.
        /// </summary>
        public static DashImportResult ImportDBZ(DRANERELCfg cfg, string filePath, string dashName, string exportPath, DRANERELReport rpt, string userName)
        {
            DashImportResult res = new DashImportResult();
            // Set for a bare dashboard file, so the entry's bytes are read from filePath itself
            // instead of being extracted from a zip.
            bool isDBX = false;
            ZipFile zip = null;
            try
            {
                // An unsaved ZipFile holding just this one file lets the same foreach loop below
                // handle a bare .dbx like an archive entry.
                if (filePath.ToUpper().EndsWith(".DBX"))
                {
                    zip = new ZipFile();
                    zip.AddFile(filePath);
                    isDBX = true;
                }
                else
                    zip = ZipFile.Read(filePath);

                // Taken once before the loop, so every backup written by this import carries the
                // same timestamp suffix.
                string curDT = DRANERELStrings.DateToStr(DateTime.Now);

                foreach (ZipEntry entry in zip)
                {
                    // Name is the decoded entry file name without its extension and is the key
                    // each importer looks up and replaces; Ext has its dot removed, so "x.vfoo"
                    // gives "vfoo".
                    string Name = FileNameUtility.Decode(Path.GetFileNameWithoutExtension(entry.FileName));
                    string Ext = Path.GetExtension(entry.FileName).Replace(".", "");

                    MemoryStream memStm = new MemoryStream();

                    // DBX is a single file, not a zip, so read it directly
                    if (isDBX)
                        memStm = new MemoryStream(File.ReadAllBytes(filePath));
                    else
                        entry.Extract(memStm);
                    
                    // Extract leaves the stream positioned at its end; without rewinding,
                    // ReadToEnd would return an empty string.
                    memStm.Position = 0;
                    StreamReader reader = new StreamReader(memStm);
                    string text = reader.ReadToEnd();
                    string filename = string.Empty;
                    // Only a default; every branch that reaches the Add below sets its own type.
                    DashImportType type = DashImportType.Retrieval;
                    
                    // The plain, "v"-prefixed and "d"-prefixed retrieval extensions all go to
                    // importRetrieval, which chooses SPC or DMS from the text itself, while for
                    // data columns and stats lists the prefix letter picks the SPC ("v") or DMS
                    // ("d") importer.
                    if (Ext == FileExtensions.DashRetrievalDefault)
                    {
                        type = DashImportType.Retrieval;
                        filename = importRetrieval(Name, text, exportPath, curDT, rpt);
                    }
                            
                    else if (Ext == "v" + FileExtensions.DashRetrievalDefault)
                    {
                        type = DashImportType.Retrieval;
                        filename = importRetrieval(Name, text, exportPath, curDT, rpt);
                    }
                    
                    else if (Ext == "d" + FileExtensions.DashRetrievalDefault)
                    {
                        type = DashImportType.Retrieval;
                        filename = importRetrieval(Name, text, exportPath, curDT, rpt);
                    }
                    
                    else if (Ext == "v" + FileExtensions.TextDefault)
                    {
                        type = DashImportType.SPCDataColumn;
                        filename = importSPCDataColumn(Name, text, exportPath, curDT, rpt);
                    }
                            
                    else if (Ext == "d" + FileExtensions.TextDefault)
                    {
                        type = DashImportType.DMSDataColumn;
                        filename = importDMSDataColumn(Name, text, exportPath, curDT, rpt);
                    }
                            
                    else if (Ext == FileExtensions.SPCStatsFilterDefault)
                    {
                        type = DashImportType.SPCStatsFilter;
                        filename = importSPCStatsFilter(cfg, Name, text, exportPath, curDT);
                    }
                            
                    else if (Ext == FileExtensions.DMSStatsFilterDefault)
                    {
                        type = DashImportType.DMSStatsFilter;
                        filename = importDMSStatsFilter(cfg, Name, text, exportPath, curDT);
                    }
                            
                    else if (Ext == FileExtensions.SPCFilterDefault)
                    {
                        type = DashImportType.SPCFilter;
                        filename = importSPCFilter(cfg, Name, text, exportPath, curDT);
                    }
                            
                    else if (Ext == FileExtensions.DMSFilterDefault)
                    {
                        type = DashImportType.DMSFilter;
                        filename = importDMSFilter(cfg, Name, text, exportPath, curDT);
                    }
                            
                    else if (Ext == "v" + FileExtensions.StatsListDefault)
                    {
                        type = DashImportType.SPCStatsList;
                        filename = importSPCStatsList(cfg, Name, text, exportPath, curDT);
                    }
                            
                    else if (Ext == "d" + FileExtensions.StatsListDefault)
                    {
                        type = DashImportType.DMSStatsList;
                        filename = importDMSStatsList(cfg, Name, text, exportPath, curDT);
                    }

                    else if (Ext == FileExtensions.PythonScript)
                    {
                        // The three Python extensions share one importer; the DesignType passed
                        // decides which script store receives the design.
                        type = DashImportType.PythonScript;
                        filename = importPythonScript(cfg, Name, text, exportPath, curDT, DesignType.Dashboard, userName);
                    }

                    else if (Ext == FileExtensions.PythonRetrievalSPC)
                    {
                        type = DashImportType.PythonScript;
                        filename = importPythonScript(cfg, Name, text, exportPath, curDT, DesignType.RetrievalSPC, userName);
                    }

                    else if (Ext == FileExtensions.PythonRetrievalDMS)
                    {
                        type = DashImportType.PythonScript;
                        filename = importPythonScript(cfg, Name, text, exportPath, curDT, DesignType.RetrievalDMS, userName);
                    }

                    // Dashboard Design
                    else if (Ext == "dbx")
                    {
                        // The name attribute of the dashboard element is overwritten with
                        // dashName, so the name stored inside the archive is ignored.
                        string newText = DRANERELStrings.SetAttr(text, "dashboard", "name", dashName);
                        string msg = rpt.Upsert(dashName, DRANERELReportType.DashBoard, newText);
                        // A non-empty Upsert message is recorded and breaks the loop, so entries
                        // after the dashboard design are not imported; this branch leaves filename
                        // empty, so nothing is listed for it.
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            res.error = msg;
                            break;
                        }
                    }
                    else
                        continue;
                        
                    // Only an importer that backed up an existing item returns a file name, so the
                    // result lists replaced items, not every imported one.
                    if (!string.IsNullOrWhiteSpace(filename))
                        res.exportedFileMessages.Add(Tuple.Create(type, filename));
                }
            }
            catch (Exception ex)
            {
                res.error = ex.Message;
            }
            finally
            {
                // Runs whether or not an entry failed, releasing the archive in every case.
                if (zip != null)
                    zip.Dispose();
            }

            return res;
        }

        /// <summary>
        /// Returns the name attribute of the first entry whose name ends in ".dbx"
        /// (case-sensitive), or null when the file cannot be read as a zip, no such entry exists,
        /// or the entry is not well-formed XML.
        /// </summary>
        public static string DashboardNameFromDBZ(string dbzFilePath)
        {
            try
            {
                ZipFile zip = ZipFile.Read(dbzFilePath);
                foreach (ZipEntry entry in zip)
                {
                    string fullName = entry.FileName;
                    
                    if (fullName.EndsWith(".dbx"))
                    {
                        string pathInfo = DRANERELStrings.GetTempFileName(fullName, ".dbx");

                        MemoryStream memStm = new MemoryStream();

                        entry.Extract(memStm);

                        memStm.Position = 0;

                        StreamReader reader = new StreamReader(memStm);

                        string text = reader.ReadToEnd();
                        XmlDocument xmlDoc = new XmlDocument();

                        try
                        {
                            // The XmlDocument only rejects malformed text; the name itself is read
                            // from the raw string.
                            xmlDoc.LoadXml(text);
                        }
                        catch
                        {
                            return null;
                        }
                        
                        return DRANERELStrings.GetAttribute(text, "dashboard", "name");
                    }
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Stores a retrieval, choosing its report type from the retrieval element's spc attribute:
        /// only text that bool.TryParse reads as false, such as "False", makes it DMS, while a
        /// missing, empty or unparseable value keeps SPC. An existing retrieval of that type and
        /// name is first saved to filePath, and its file name without the timestamp is returned;
        /// otherwise the result is empty. An Upsert failure throws, which ImportDBZ records as its
        /// error.
        /// </summary>
        private static string importRetrieval(string name, string text, string filePath, string dt, DRANERELReport rpt)
        {
            string filename = string.Empty;

            DRANERELReport report = rpt;
            DRANERELReportType reportType = DRANERELReportType.SPCRetrieval;

            string attribute = DRANERELStrings.GetAttribute(text, "retrieval", "spc");
            if (attribute.Length > 0)
            {
                bool spcRetrieval = false;
                if (bool.TryParse(attribute, out spcRetrieval))
                {
                    if (!spcRetrieval)
                        reportType = DRANERELReportType.DMSRetrieval;
                }
            }

            // A null name list counts as no existing items, so no backup is written.
            string[] names = report.GetNames(reportType);
            if (names != null)
            {
                foreach (string rname in names)
                {
                    if (rname == name)
                    {
                        string oldText = report.GetText(rname, reportType);
                        // The backup's extension is ".v" or ".d" followed by the retrieval
                        // extension, matching the prefixed extensions ImportDBZ accepts on import.
                        string extString = reportType == DRANERELReportType.SPCRetrieval ? ".v" : ".d";
                        extString += JalleRio.FileExtensions.DashRetrievalDefault;
                        // Only the name and timestamp pass through MakeValidFileName, so invalid
                        // characters become underscores while the extension stays intact; filePath
                        // is joined by plain concatenation and so must end with a directory
                        // separator.
                        string filenamePath = MakeValidFileName(rname + "_" + dt ) + extString;

                        System.IO.File.WriteAllText(filePath + filenamePath, oldText);

                        filename = MakeValidFileName(rname) + extString;
                    }
                }
            }

            // The upsert comes after the backup, so the old text is on disk before it is replaced.
            string msg = report.Upsert(name, reportType, text);
            if (!string.IsNullOrWhiteSpace(msg))
                throw new Exception(msg);

            return filename;
        }

        /// <summary>
        /// Follows importRetrieval's backup-then-upsert steps for SPC data columns; an existing
        /// column is saved as name_dt with the text extension, and the returned name drops the
        /// timestamp.
        /// </summary>
        private static string importSPCDataColumn(string name, string text, string filePath, string dt, DRANERELReport rpt)
        {
            string filename = string.Empty;

            DRANERELReport report = rpt;
            DRANERELReportType reportType = DRANERELReportType.SPCDataColumn;
            string[] names = report.GetNames(reportType);
            if (names != null)
            {
                foreach (string rname in names)
                {
                    if (rname == name)
                    {
                        string oldText = report.GetText(rname, reportType);
                        // Here the extension passes through MakeValidFileName too; it is left
                        // unchanged because only invalid characters and trailing dots are
                        // replaced.
                        string filenamePath = rname + "_" + dt + "." + FileExtensions.TextDefault;

                        System.IO.File.WriteAllText(filePath +
                            MakeValidFileName(filenamePath), oldText);

                        filename = MakeValidFileName(rname + "." + FileExtensions.TextDefault);
                    }
                }
            }

            string msg = report.Upsert(name, reportType, text);
            if (!string.IsNullOrWhiteSpace(msg))
                throw new Exception(msg);

            return filename;
        }

        /// <summary>
        /// Matches importSPCDataColumn step for step, but reads and writes DMS data columns.
        /// </summary>
        private static string importDMSDataColumn(string name, string text, string filePath, string dt, DRANERELReport rpt)
        {
            string filename = string.Empty;

            DRANERELReport report = rpt;
            DRANERELReportType reportType = DRANERELReportType.DMSDataColumn;
            string[] names = report.GetNames(reportType);
            if (names != null)
            {
                foreach (string rname in names)
                {
                    if (rname == name)
                    {
                        string oldText = report.GetText(rname, reportType);
                        string filenamePath = rname + "_" + dt + "." + FileExtensions.TextDefault;
                        System.IO.File.WriteAllText(filePath +
                            MakeValidFileName(filenamePath), oldText);

                        filename = MakeValidFileName(rname + "." + FileExtensions.TextDefault);
                    }
                }
            }

            string msg = report.Upsert(name, reportType, text);
            if (!string.IsNullOrWhiteSpace(msg))
                throw new Exception(msg);

            return filename;
        }

        private static string importSPCFilter(DRANERELCfg cfg, string name, string text, string filePath, string dt)
        {
            // Each legacy wrapper only chooses the key that importLegacy maps to an extension,
            // folder and table.
            return importLegacy(cfg, name, text, filePath, dt, DRANERELKeys.SSF);
        }

        private static string importDMSFilter(DRANERELCfg cfg, string name, string text, string filePath, string dt)
        {
            return importLegacy(cfg, name, text, filePath, dt, DRANERELKeys.MSF);
        }

        private static string importSPCStatsList(DRANERELCfg cfg, string name, string text, string filePath, string dt)
        {
            return importLegacy(cfg, name, text, filePath, dt, DRANERELKeys.SVSL);
        }

        private static string importDMSStatsList(DRANERELCfg cfg, string name, string text, string filePath, string dt)
        {
            return importLegacy(cfg, name, text, filePath, dt, DRANERELKeys.DVSL);
        }

        private static string importSPCStatsFilter(DRANERELCfg cfg, string name, string text, string filePath, string dt)
        {
            return importLegacy(cfg, name, text, filePath, dt, DRANERELKeys.SVF);
        }

        private static string importDMSStatsFilter(DRANERELCfg cfg, string name, string text, string filePath, string dt)
        {
            return importLegacy(cfg, name, text, filePath, dt, DRANERELKeys.MVF);
        }

        /// <summary>
        /// Backs up an existing script of this design type and name to filePath as name_dt.pydash,
        /// then deserializes the imported text and stores it under userName. Returns the backup
        /// name without the timestamp, or empty when no script had that name.
        /// </summary>
        private static string importPythonScript(DRANERELCfg cfg, string name, string text, string filePath, string dt, DesignType type, string userName)
        {
            string filename = string.Empty;

            List<string> names = ScriptStorage.GetNames(Main.ADO(), cfg, type);
            // List.Contains compares exactly and case-sensitively, so a name differing only in
            // case is stored without a backup.
            if (names.Contains(name))
            {
                ScriptEntry entry = new ScriptEntryManager(Main.ADO(), cfg).GetEntry(ScriptStorage.GetScriptType(type), name, 0, true);
                string pythonScript = entry != null ? entry.Script : null;
                string filenamePath = MakeValidFileName(name + "_" + dt + ".pydash");

                // If GetEntry finds no entry, pythonScript is null and the backup is written with
                // no script text.
                File.WriteAllText(filePath + filenamePath, pythonScript);

                filename = MakeValidFileName(name + ".pydash");
            }

            ScriptDesign design = new ScriptDesign();
            design = ScriptStorage.Deserialize(text);
            ScriptStorage.Store(Main.ADO(), cfg, userName, design, type);

            return filename;
        }

        /// <summary>
        /// Stores a legacy filter or stats-list text as a file in the folder for rt, with a table
        /// row mapping name to a short file name. An existing row whose file is present is reused:
        /// the file is copied to filePath as a timestamped backup and then overwritten. Otherwise a
        /// new numbered name is chosen, the row is replaced and the file is written. Returns the
        /// backup's name without the timestamp, empty when nothing was backed up, or null when no
        /// free number remains.
        /// </summary>
        private static string importLegacy(DRANERELCfg cfg, string name, string text, string filePath, string dt, int rt)
        {
            string filename = string.Empty;

            string ext = GetExtension(rt);
            PathType path = GetPath(rt);
            string table = GetTable(cfg, rt);

            string foldersFilename = null;
            string filenameWithoutExt = null;

            // For MVF every select, delete and insert is limited to TYPE 99, so only rows of that
            // type are matched or created.
            DataTable dt1 = Main.ADO().GetDataTable("Select NAME, FILENAME from " + table + " Where NAME = '" + Main.ADO().FixQuotes(name) + "'" + (rt == DRANERELKeys.MVF ? " And TYPE = 99" : ""));
            // Only the first matching row is used; a row whose file is missing from the folder
            // counts as absent, and a new name and row are made.
            if (dt1.Rows.Count > 0 && dt1.Rows[0]["FILENAME"] != null)
            {
                string hardFilename = dt1.Rows[0]["FILENAME"].ToString().Trim() + "." + ext;
                if (File.Exists(cfg.GetPath(path) + hardFilename))
                {
                    string filenamePath = MakeValidFileName(dt1.Rows[0]["FILENAME"].ToString().Trim() + "_" + dt + "." + ext);

                    // Example: FILENAME "Furna000", extension "ext" and timestamp T copy the file
                    // to filePath + "Furna000_T.ext", replacing any file already there.
                    File.Copy(cfg.GetPath(path) + hardFilename, filePath + filenamePath, true);

                    filename = MakeValidFileName(dt1.Rows[0]["FILENAME"].ToString().Trim() + "." + ext);
                    
                    foldersFilename = dt1.Rows[0]["FILENAME"].ToString().Trim() + "." + ext;
                    filenameWithoutExt = dt1.Rows[0]["FILENAME"].ToString().Trim();
                }
            }

            // A new name is the first five characters of name plus a three-digit counter;
            // "Furnace" tries "Furna000.ext", then "Furna001.ext" if that file exists, and so on.
            if (string.IsNullOrWhiteSpace(foldersFilename) || string.IsNullOrWhiteSpace(filenameWithoutExt))
            {
                filenameWithoutExt = name;
                if (filenameWithoutExt.Length > 8)
                {
                    foldersFilename = filenameWithoutExt.Substring(0, 8) + "." + ext;
                }
                int count = 0;
                if (filenameWithoutExt.Length > 5)
                    filenameWithoutExt = filenameWithoutExt.Substring(0, 5);

                foldersFilename = filenameWithoutExt + count.ToString("000") + "." + ext;

                while (File.Exists(cfg.GetPath(path) + foldersFilename))
                {
                    count++;
                    foldersFilename = filenameWithoutExt + count.ToString("000") + "." + ext;
                    
                    // Counters 000 to 999 are tried; once 999 is taken, count reaches 1000 and
                    // null is returned, with nothing written and the table unchanged.
                    if (count > 999)
                        return null;
                }

                // filenameWithoutExt now holds the free name without its extension, e.g.
                // "Furna001", which is the value stored in the row.
                filenameWithoutExt += count.ToString("000");

                // Deleting before inserting keeps one row per name and replaces a row whose file
                // was missing; the insert gives values by position: name, file name, then 99 for
                // MVF.
                Main.ADO().ExecuteSQL("DELETE FROM " + table + " WHERE NAME = '" + Main.ADO().FixQuotes(name) + "'" + (rt == DRANERELKeys.MVF ? " And TYPE = 99" : ""));
                Main.ADO().ExecuteSQL("INSERT INTO " + table + " VALUES ('" + Main.ADO().FixQuotes(name)
                    + "', '" + Main.ADO().FixQuotes(
                        MakeValidFileName(filenameWithoutExt))
                    + "'" + (rt == DRANERELKeys.MVF ? ", 99" : "") + ")");

                // The row is read back so the file written matches the stored name, including any
                // change MakeValidFileName made to it.
                dt1 = Main.ADO().GetDataTable("Select NAME, FILENAME from " + table + " Where NAME = '" + Main.ADO().FixQuotes(name) + "'" + (rt == DRANERELKeys.MVF ? " And TYPE = 99" : ""));
                if (dt1.Rows.Count > 0 && dt1.Rows[0]["FILENAME"] != null)
                {
                    foldersFilename = dt1.Rows[0]["FILENAME"].ToString().Trim() + "." + ext;
                }
            }

            // A failed write throws, so the import reports it.
            File.WriteAllText(cfg.GetPath(path) + foldersFilename, text);
            
            // filename is set only when an existing file was backed up, so a newly named item
            // returns empty and ImportDBZ lists nothing for it.
            return filename;
        }
 
        /// <summary>
        /// Maps a legacy key to its storage folder: the DMS kinds to the DMS data folder, the others
        /// to the SPC data folder, where LegacyFilterManager and StatsList read them.
        /// </summary>
        private static PathType GetPath(int type)
        {
            switch (type)
            {
                case DRANERELKeys.MSF:
                case DRANERELKeys.MVF:
                case DRANERELKeys.DVSL: return PathType.DMSData;
                default: return PathType.SPCData;
            }
        }

        /// <summary>
        /// SVSL and DVSL share the stats-list extension and differ only in folder and table; any
        /// other key falls back to the text extension.
        /// </summary>
        private static string GetExtension(int type)
        {
            switch (type)
            {
                case DRANERELKeys.SSF: return JalleRio.FileExtensions.SPCFilterDefault;
                case DRANERELKeys.SVF: return JalleRio.FileExtensions.SPCStatsFilterDefault;
                case DRANERELKeys.SVSL: return JalleRio.FileExtensions.StatsListDefault;
                case DRANERELKeys.MSF: return JalleRio.FileExtensions.DMSFilterDefault;
                case DRANERELKeys.MVF: return JalleRio.FileExtensions.DMSStatsFilterDefault;
                case DRANERELKeys.DVSL: return JalleRio.FileExtensions.StatsListDefault;
                default: return JalleRio.FileExtensions.TextDefault;
            }
        }

        /// <summary>
        /// DYNAMIC and VRS_NV are mapped here, though no importer in this class passes them; any
        /// other key yields an empty string.
        /// </summary>
        private static string GetTable(DRANERELCfg cfg, int type)
        {
            switch (type)
            {
                case DRANERELKeys.DYNAMIC: return cfg.GetTable(TableName.HSIX);
                case DRANERELKeys.VRS_NV: return cfg.GetTable(TableName.VNV);
                case DRANERELKeys.SSF: return cfg.GetTable(TableName.Filter);
                case DRANERELKeys.SVF: return cfg.GetTable(TableName.Sfilter);
                case DRANERELKeys.SVSL: return cfg.GetTable(TableName.Statlist);
                case DRANERELKeys.MSF: return cfg.GetTable(TableName.Dfilter);
                case DRANERELKeys.MVF: return cfg.GetTable(TableName.Dashsw);
                case DRANERELKeys.DVSL: return cfg.GetTable(TableName.Dstats);
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Replaces each run of characters invalid in file names with one underscore, and likewise
        /// a trailing run of dots together with any invalid characters just before it. Examples:
        /// "a:b?.txt" gives "a_b_.txt" and "name.." gives "name_".
        /// </summary>
        private static string MakeValidFileName(string name)
        {
            string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            string invalidPattern = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
            return Regex.Replace(name, invalidPattern, "_");
        }
    }

    /// <summary>
    /// Holds the kind and backup file name of each imported entry that replaced an existing item,
    /// plus an error message that stays empty unless the import failed.
    /// </summary>
    public class DashImportResult
    {
        public List<Tuple<DashImportType, string>> exportedFileMessages;
        public string error;

        public DashImportResult()
        {
            exportedFileMessages = new List<Tuple<DashImportType, string>>();
            error = string.Empty;
        }

        /// <summary>
        /// Builds one block per import kind that has entries, in the order Enum.GetValues returns
        /// the kinds. Each block holds the kind's description, one file name per line and a blank
        /// line, all ending in CRLF. For example, two SPC filter backups A.ext and B.ext give
        /// "desc\r\nA.ext\r\nB.ext\r\n\r\n". All Python kinds share the PythonScript heading, and
        /// with no entries the result is empty.
        /// </summary>
        public string CreateMessage()
        {
            string message = string.Empty;

            foreach (DashImportType importType in Enum.GetValues(typeof(DashImportType)))
            {
                IEnumerable<Tuple<DashImportType, string>> items = exportedFileMessages.Where(x => x.Item1 == importType);

                List<Tuple<DashImportType, string>> list = new List<Tuple<DashImportType, string>>();

                if (items != null)
                    list = items.ToList();

                if (list.Count > 0)
                {
                    string s = importType.GetDescription<DashImportType>() + "\r\n";

                    foreach (Tuple<DashImportType, string> item in list)
                        s += item.Item2 + "\r\n";

                    s += "\r\n";

                    message += s;
                }
            }

            return message;
        }
    }

    public static class DashImportTypeExtensions
    {
        /// <summary>
        /// Returns the DescriptionAttribute text on the enum member, or ToString when the member
        /// has none; a struct that is not an enum throws ArgumentException. A value matching no
        /// single named member, such as a number or a combination, finds no member and also falls
        /// back to ToString.
        /// </summary>
        public static string GetDescription<T>(this T enumerationValue)
            where T : struct
        {
            Type type = enumerationValue.GetType();

            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            System.Reflection.MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString());

            if (memberInfo != null && memberInfo.Length > 0)
            {
                object[] attrs = memberInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    //Pull out the description value
                    return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();
        }
    }
}
