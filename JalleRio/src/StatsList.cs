using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace JalleRio
{
    /// <summary>
    /// Persists and retrieves statistic lists to/from .st files
    /// </summary>
    public class StatsList
    {
        private DRANERELCfg cfg;
        private HSIADO ado;
        private bool spc = true;

        /// <summary>
        /// Creates a new Stats List
        /// </summary>
        /// <param name="dranerelCfg">A valid DRANERELCfg Object</param>
        /// <param name="dranerelAdo">A valid DRANERELAdo Object</param>
        public StatsList(DRANERELCfg dranerelCfg, HSIADO dranerelAdo, bool spcStats)
        {
            cfg = dranerelCfg;
            ado = dranerelAdo;
            spc = spcStats;
        }


        /// <summary>
        /// Returns the statlist for the name supplied.
        /// </summary>
        /// <param name="name">A valid Test Name.  Use the static methods in EventItem to create test names.</param>
        /// <param name="listFound">Output parameter.  True if list is found.</param>
        public List<int> Statistics(string name, ref bool listFound)
        {
            List<int> list = new List<int>();
            listFound = false;
            string df_file;
            string table;
            if (spc == true)
            {
                table = cfg.GetTable(TableName.Statlist);
                df_file = cfg.GetPath(PathType.SPCData);
            }
            else
            {
                table = cfg.GetTable(TableName.Dstats);
                df_file = cfg.GetPath(PathType.DMSData);
            }

            DataTable dt = ado.GetDataTable("Select FILENAME From " + table + " Where NAME = '" +
                ado.FixQuotes(name) + "'");
            // Exactly one matching row is required; zero or several rows give an empty list with
            // listFound false.
            if (dt.Rows.Count == 1)
            {
                string file = df_file + dt.Rows[0][0].ToString().Trim() + ".st";
                if (File.Exists(file))
                {
                    try
                    {
                        using (StreamReader sr = new StreamReader(file))
                        {
                            string line;
                            bool first = true;
                            while ((line = sr.ReadLine()) != null)
                            {
                                // The first line holds the item count written by SetStatistics,
                                // not a statistic, so it is skipped rather than trusted; the
                                // actual number of lines read decides the list.
                                if (first == true) { first = false; continue; }
                                // Each value is written wrapped in double quotes, for example
                                // "12", which are stripped before parsing; lines that still fail
                                // to parse are ignored.
                                if (line.StartsWith("\"")) line = line.Substring(1);
                                if (line.EndsWith("\"")) line = line.Substring(0, line.Length - 1);
                                int numeric;
                                if (int.TryParse(line, out numeric))
                                {
                                    list.Add(numeric);
                                }
                            }
                            // Only reached when the whole file was read; a read failure leaves
                            // listFound false and returns whatever was gathered before the error.
                            listFound = true;
                        }// using
                    }
                    catch (Exception)
                    {
                        // Just return empty list to calling method
                    }
                }// file exists
            }// list exists

            if (list != null && spc == true)
            {
                // When the table is for statistical process control, stored numbers pass through
                // VStats.StatIDNumber and any that map to int.MaxValue are dropped, so the list
                // returned can be shorter than the file's contents.
                list = list.Select(x => VStats.StatIDNumber(x)).ToList();
                list = list.Where(x => x != int.MaxValue).ToList();
            }
            return list;
        }// Statistics


        /// <summary>
        /// Sets the Statistics List for the .st file based on test name.
        /// </summary>
        /// <param name="name">Name of the Test / Event</param>
        /// <param name="list">A unique list of integers that identify calculations.</param>
        /// <param name="newStatList">When true, this will create a new file.  When false, this will 
        /// overwrite what is in the file currently (if a file exists).  If no list exists, false
        /// is returned.</param>
        public bool SetStatistics(string name, List<int> list, bool newStatList)
        {
            string table;
            string df_file;
            if (spc == true)
            {
                table = cfg.GetTable(TableName.Statlist);
                df_file = cfg.GetPath(PathType.SPCData);
            }
            else
            {
                table = cfg.GetTable(TableName.Dstats);
                df_file = cfg.GetPath(PathType.DMSData);
            }
            string fileName;

            DataTable dt = ado.GetDataTable("Select FILENAME From " + table + " Where NAME = '" +
                ado.FixQuotes(name) + "'");
            bool hasEvent = (dt.Rows.Count == 1);
            // Writing proceeds only when the request matches the table: a new list for a name with
            // no row, or an overwrite for a name that has exactly one row.
            if ((newStatList == true && hasEvent == false) || (hasEvent == true && newStatList == false))
            {
                if (newStatList == true)
                {
                    // The new file name is built from up to six characters of the name, and
                    // GetNewFileName picks a name within the data folder.
                    string fileRoot = DRANERELStrings.FileNameRoot(name, 6);
                    fileName = DRANERELStrings.GetNewFileName(df_file, fileRoot, "st");
                }
                else
                {
                    fileName = df_file + dt.Rows[0][0].ToString().Trim() + ".st";
                }

                try
                {
                    using (StreamWriter sw = new StreamWriter(fileName, false))
                    {
                        sw.AutoFlush = true;
                        // The count is written first in quotes, followed by one quoted line per
                        // value, the layout Statistics expects when it reads the file back.
                        sw.WriteLine("\"" + list.Count.ToString() + "\"");
                        foreach (int i in list)
                        {
                            sw.WriteLine("\"" + i.ToString() + "\"");
                        }
                    }
                    // If new file, update tblstatlist or tblDstats
                    if (newStatList == true)
                    {
                        object[] parms = new object[] { ado, "Insert into " + table + " Values('" + ado.FixQuotes(name)
                            + "','" + ado.FixQuotes(Path.GetFileNameWithoutExtension(fileName)) + "')" };
                        // The file is written before its row is inserted, so the table never
                        // points to a file that was never created.
                        object output = Portal.PortalMethod(PortalType.ADO_ES, "drkst", parms);
                        // An insert result of 0 means no row was added, so the new file is deleted
                        // so that no list file stays without a table entry.
                        if (Convert.ToInt64(output) == 0)
                        {
                            try { File.Delete(fileName); } catch (Exception) { }
                            return false;
                        }
                    }// Add the file to the statlist table

                    return true;
                }
                catch (Exception)
                {
                }// Trying to write to the file

                return false;
            }// has event to save it to
            return false;
        }// SetStatistics
    }// class StatsList
}// Namespace JalleRio
