using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using NLog;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Filters kept the legacy way: a table row maps the filter name (NAME) to a file name
    /// (FILENAME), and the filter lines are in that file in the SPC or DMS data folder, each line
    /// in double quotes with its own double quotes written as 'ú'. SPC filters use table Filter,
    /// DMS filters Dfilter, SPC statistics filters Sfilter, and DMS statistics filters the rows of
    /// Dashsw with TYPE 99.
    /// </summary>
    public class LegacyFilterManager : IFilterManager
    {
        private static readonly Logger log = LogManager.GetLogger("db");
        private const int dmsStatsType = 99;

        private readonly HSIADO ado;
        private readonly DRANERELCfg cfg;

        public LegacyFilterManager(HSIADO ado, DRANERELCfg cfg)
        {
            this.ado = ado;
            this.cfg = cfg;
        }

        public IEnumerable<string> AllNames(FilterType filterType)
        {
            DataTable dt = ado.Query("SELECT NAME FROM " + table(filterType) + typeCondition(filterType, " WHERE ") + " ORDER BY NAME");
            return dt.Rows.Cast<DataRow>().Select(x => Convert.ToString(x[0]).Trim()).Where(x => x.Length > 0).ToList();
        }

        /// <summary>
        /// The filter file's text, or an empty string when the filter or its file does not exist.
        /// </summary>
        public string GetText(string filterName, FilterType filterType)
        {
            string file = filePath(filterType, fileName(filterName, filterType));
            if (file == null || !File.Exists(file))
            {
                return string.Empty;
            }
            return File.ReadAllText(file, Encoding.Default);
        }

        /// <summary>
        /// Writes the filter's file, giving a new filter a new file and table row.
        /// </summary>
        public void Upsert(string filterName, FilterType filterType, string filterText)
        {
            string content = string.Join(Environment.NewLine,
                (filterText ?? string.Empty).Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(line => "\"" + line.Replace('"', 'ú') + "\"")) + Environment.NewLine;

            string existing = fileName(filterName, filterType);
            if (existing != null)
            {
                File.WriteAllText(filePath(filterType, existing), content, Encoding.Default);
                return;
            }

            string folder = cfg.GetPath(folderType(filterType));
            string newFile = DRANERELStrings.GetNewFileName(folder, DRANERELStrings.FileNameRoot(filterName, 6), extension(filterType));
            File.WriteAllText(newFile, content, Encoding.Default);
            try
            {
                string name = Path.GetFileNameWithoutExtension(newFile);
                if (filterType == FilterType.DMSStatistics)
                {
                    ado.Execute("INSERT INTO " + table(filterType) + " (NAME, FILENAME, TYPE) VALUES ({0}, {1}, {2})", filterName, name, dmsStatsType);
                }
                else
                {
                    ado.Execute("INSERT INTO " + table(filterType) + " (NAME, FILENAME) VALUES ({0}, {1})", filterName, name);
                }
            }
            catch (Exception)
            {
                // No row points at the file, so it is removed again.
                try { File.Delete(newFile); } catch (Exception) { }
                throw;
            }
        }

        /// <summary>
        /// Removes the filter's row and file; false when no row was removed.
        /// </summary>
        public bool Delete(string filterName, FilterType filterType)
        {
            string file = filePath(filterType, fileName(filterName, filterType));
            try
            {
                int rows = ado.Execute("DELETE FROM " + table(filterType) + " WHERE NAME = {0}" + typeCondition(filterType, " AND "), filterName);
                if (file != null && File.Exists(file))
                {
                    File.Delete(file);
                }
                return rows > 0;
            }
            catch (Exception ex)
            {
                log.Error(ex, "Deleting filter failed");
                return false;
            }
        }

        /// <summary>
        /// The filter's file name without folder and extension, or null.
        /// </summary>
        private string fileName(string filterName, FilterType filterType)
        {
            object value = ado.Scalar("SELECT FILENAME FROM " + table(filterType) + " WHERE NAME = {0}" + typeCondition(filterType, " AND "), filterName);
            string name = value == null ? string.Empty : Convert.ToString(value).Trim();
            return name.Length == 0 ? null : name;
        }

        private string filePath(FilterType filterType, string fileName)
        {
            if (fileName == null)
            {
                return null;
            }
            return cfg.GetPath(folderType(filterType)) + fileName + "." + extension(filterType);
        }

        private string table(FilterType filterType)
        {
            switch (filterType)
            {
                case FilterType.DMS: return cfg.GetTable(TableName.Dfilter);
                case FilterType.SPCStatistics: return cfg.GetTable(TableName.Sfilter);
                case FilterType.DMSStatistics: return cfg.GetTable(TableName.Dashsw);
                default: return cfg.GetTable(TableName.Filter);
            }
        }

        private static string typeCondition(FilterType filterType, string join)
        {
            return filterType == FilterType.DMSStatistics ? join + "TYPE = " + dmsStatsType : string.Empty;
        }

        private static PathType folderType(FilterType filterType)
        {
            return filterType == FilterType.DMS || filterType == FilterType.DMSStatistics ? PathType.DMSData : PathType.SPCData;
        }

        private static string extension(FilterType filterType)
        {
            switch (filterType)
            {
                case FilterType.DMS: return FileExtensions.DMSFilterDefault;
                case FilterType.SPCStatistics: return FileExtensions.SPCStatsFilterDefault;
                case FilterType.DMSStatistics: return FileExtensions.DMSStatsFilterDefault;
                default: return FileExtensions.SPCFilterDefault;
            }
        }
    }
}
