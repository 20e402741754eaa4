/*
 * Loads script library entries from FTP folders and exposes them as a sorted list.
 * ScriptLibraryBase.Reload lists the folder's .remote files, downloads each one as text, and turns
 * it into a LibraryEntry through its JSON reader, skipping any file that fails to download or
 * parse. StatLibrary and PyDashLibrary choose the folder under the configured script library URL
 * and supply a display label and a preview mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.RemoteLib
{
    public class LibraryEntry
    {
        /// <summary>
        /// Key in Attributes that GetVersion reads.
        /// </summary>
        public static readonly string VersionName = "Version";

        public LibraryEntry(string label, DateTime lastedit, string description, string code )
        {
            this.Label = label;
            this.LastEdit = lastedit;
            this.Description = description;
            Attributes = new Dictionary<string, string>();
            Code = code;
        }

        public string Label { get; set; }
        public DateTime LastEdit { get; set; }
        public string Description { get; set; }
        public Dictionary<string, string> Attributes { get; private set; }
        public string Code { get; set; }
        
        /// <summary>
        /// Parses the Version attribute as dot-separated integers, so "2.10.1" gives [2, 10, 1]. A
        /// missing attribute or any non-numeric part returns [9999, 9999, 9999] instead; parsed
        /// versions keep however many parts they have.
        /// </summary>
        public List<int> GetVersion()
        {
            if (Attributes.ContainsKey(VersionName))
            {
                try
                {
                    return Attributes[VersionName].Split('.').Select(x => Convert.ToInt32(x)).ToList();
                }
                catch (Exception)
                { }
            }
            return new List<int>(new[] { 9999, 9999, 9999 });
        }

        public override string ToString()
        {
            return string.Format("Entry: {0}", Label);
        }

        public static class ReadWrite
        {
            /// <summary>
            /// Returns null instead of throwing when the text is not a valid entry, so Reload can
            /// skip bad files.
            /// </summary>
            public static LibraryEntry Read(string input)
            {
                try
                {
                    return DRANERELStrings.DeserializeObject<LibraryEntry>(input);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            public static string Write(LibraryEntry item)
            {
                return DRANERELStrings.SerializeObject(item, Newtonsoft.Json.Formatting.Indented);
            }
        }
    }

    public abstract class ScriptLibraryBase
    {
        private readonly string address;

        public ScriptLibraryBase(string address)
        {
            this.address = address;
            Items = new List<LibraryEntry>();
        }


        /// <summary>
        /// Clears Items first, so a failed listing leaves the library empty rather than stale.
        /// Items is then replaced by a new list sorted by Label in descending order; a reference
        /// taken before Reload keeps the unsorted entries.
        /// </summary>
        public void Reload()
        {
            Items.Clear();
            // GetDirListing strips each entry to its part after a slash, and that name is then
            // appended to the folder address to form the download path.
            var remoteFiles = FTPHandler.GetDirListing(this.address + @"\" + "*.remote");
            foreach (var file in remoteFiles)
            {
                string content;
                if (FTPHandler.TryDownloadText(this.address + "/" + file, out content))
                {
                    var entry = LibraryEntry.ReadWrite.Read(content);
                    if (entry != null)
                    {
                        Items.Add(entry);
                    }
                }
            }
            Items = Items.OrderByDescending(x => x.Label).ToList();
        }

        public List<LibraryEntry> Items { get; private set; }

        public enum PreviewType
        {
            CodeEditor,
            ScriptDesigner,
            None
        }

        public abstract PreviewType PreviewMode { get; }

        public abstract string Label { get; }
    }

    public class StatLibrary : ScriptLibraryBase
    {
        private static string AddressSPC => Properties.Settings.Default.ScriptLibraryUrl + "/python/stats/spc";
        private static string AddressDMS => Properties.Settings.Default.ScriptLibraryUrl + "/python/stats/dms";
        private bool spc;

        /// <summary>
        /// The flag picks the SPC or DMS folder and also the label prefix.
        /// </summary>
        public StatLibrary(bool spc) : base(spc ? AddressSPC : AddressDMS)
        {
            this.spc = spc;
        }

        public override PreviewType PreviewMode
        {
            get { return PreviewType.CodeEditor; }
        }

        public override string Label
        {
            get
            {
                // Gives "SPC Custom Statistics" or "DMS Custom Statistics".
                var prefix = spc ? "SPC" : "DMS";
                var suffix = " Custom Statistics";
                var total = prefix + suffix;
                return total;
            }
        }
    }

    public class PyDashLibrary : ScriptLibraryBase
    {
        private static string DashAddress => Properties.Settings.Default.ScriptLibraryUrl + "/python/dashboard";
        private static string InspectionAddress => Properties.Settings.Default.ScriptLibraryUrl + "/python/inspection";
        private static string DMSRetrAddress => Properties.Settings.Default.ScriptLibraryUrl + "/python/dmsretr";
        private static string SPCRetrAddress => Properties.Settings.Default.ScriptLibraryUrl + "/python/spcretr";

        /// <summary>
        /// The design type picks one of four folders; any other type throws NotImplementedException
        /// while evaluating the base-call argument, before an instance exists.
        /// </summary>
        public PyDashLibrary(Scripting.Design.DesignType type) : base(getAddress(type))
        {
        }

        private static string getAddress(Scripting.Design.DesignType type)
        {
            switch(type)
            {
                case Scripting.Design.DesignType.Dashboard:
                    return DashAddress;
                case Scripting.Design.DesignType.Inspection:
                    return InspectionAddress;
                case Scripting.Design.DesignType.RetrievalDMS:
                    return DMSRetrAddress;
                case Scripting.Design.DesignType.RetrievalSPC:
                    return SPCRetrAddress;
                default:
                    throw new NotImplementedException();
            }
        }

        public override PreviewType PreviewMode
        {
            get { return PreviewType.None; }
        }

        public override string Label
        {
            get
            {
                return "Python Script";
            }
        }
    }
}
