/*
 * Loads and saves import settings kept in an INI file with a "general" section, a "fshared"
 * section and numbered "featureN" sections. The constructor first resets the fields through
 * Defaults, then either reads the file or, when it does not exist, starts Features with one empty
 * FeatureDataSPC. ReadFromFile fills the public fields and the Features list; WriteToFile writes
 * them back through the same INIFile instance. It turns a tab delimiter into a two-character
 * escape and clears trace keys and feature sections that are no longer used. Callers edit the
 * public fields between those two calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio;

namespace JalleRio.Scripting.Design {
    public class FileImportConfig {

        private readonly INIFile inifile;

        /// <summary>
        /// Throws on a null or empty path. Defaults runs before the existence check, so a missing
        /// file still leaves known starting values, and an existing file replaces them in
        /// ReadFromFile.
        /// </summary>
        public FileImportConfig(string path) {
            if (String.IsNullOrEmpty(path)) {
                throw new Exception("INI File Reader: file path cannot be empty.");
            }
            Defaults();
            inifile = new INIFile(path);
            // With no file yet, the feature list starts with a single empty FeatureDataSPC instead
            // of staying empty.
            if (System.IO.File.Exists(path)) {
                ReadFromFile();
            } else
                Features.Add(new FeatureDataSPC());
        }

        /// <summary>
        /// Lists every *.fiw file directly in the configured design folder; EnumerateFiles searches
        /// only the top directory and throws if the folder does not exist.
        /// </summary>
        public static List<String> GetImportFiles(DRANERELCfg cfg) {
            return System.IO.Directory.EnumerateFiles(cfg.GetPath(PathType.design), "*.fiw").ToList();
        }

        /// <summary>
        /// Section names; "feature" gets a 1-based number appended, as in feature1.
        /// </summary>
        static readonly String GENERAL = "general";
        static readonly String FSHARED = "fshared";
        static readonly String FEATURE = "feature";

        //configuration file
        public String Path {
            get { return inifile.path; }
        }

        public string FileLocation;
        public string SampleLocation;
        public string Delimiter;
        public bool IsContinuous;

        public enum ColumnModeType {
            index,
            name
        }
        public ColumnModeType ColumnMode;
        /// <summary>
        /// Defaults sets 0, while ReadFromFile passes -1 as the third argument to ReadInt for this
        /// key.
        /// </summary>
        public int IgnoreSize;
        /// <summary>
        /// Defaults sets -1, while ReadFromFile passes 0 to ReadInt for this key.
        /// </summary>
        public int HeaderRow;
        public String DateFormat;

        public string StartRow;

        public enum FileOperationType {
            none,
            delete,
            rename,
            move
        }
        public FileOperationType FileOperation;
        /// <summary>
        /// Defaults sets ".old". ReadFromFile reads RenameAppend only when FileOperation is rename,
        /// and MoveFileLocation only when it is move; otherwise they keep their earlier values.
        /// </summary>
        public string RenameAppend;
        public string MoveFileLocation;
        /// <summary>
        /// Defaults sets MaxSubgroup and MaxDefect to 1, while ReadFromFile passes 0 to ReadInt for
        /// both keys.
        /// </summary>
        public int MaxSubgroup;
        public int MaxDefect;
        public bool StoreNoDefects;

        //these are the features extracted from the import file
        public string PartnoSPC;
        public string SubgroupSizeSPC;
        public string NumDecimals;
        public string RTChecks;
        public string MeasUnit; 
        public string PartnoDMS;
        public string Process;
        public string SampleSizeDMS;
        public string Datetime;
        /// <summary>
        /// Keyed by slot number 1 to 48, matching the keys trace1 to trace48 in the fshared
        /// section.
        /// </summary>
        public readonly Dictionary<int, String> Trace = new Dictionary<int, String>();


        /* FEATURES */

        public readonly List<Feature> Features = new List<Feature>();

        /// <summary>
        /// Resets every setting except SampleLocation, MoveFileLocation and StoreNoDefects. It also
        /// empties Trace and Features. The default delimiter here is a tab, while ReadFromFile
        /// falls back to a comma when the stored value is empty.
        /// </summary>
        public void Defaults() {
            FileLocation = "";
            Delimiter = "\t";
            IsContinuous = false;
            ColumnMode = ColumnModeType.index;
            IgnoreSize = 0;
            HeaderRow = -1;
            DateFormat = "";
            StartRow = "";
            MaxSubgroup = 1;
            MaxDefect = 1;
            FileOperation = FileOperationType.none;
            RenameAppend = ".old";
            //REPORT
            PartnoSPC = "";
            SubgroupSizeSPC = "";
            NumDecimals = "";
            RTChecks = "";
            MeasUnit = "";
            PartnoDMS = "";
            Process = "";
            SampleSizeDMS = "";
            Datetime = "";
            //REPORT
            Trace.Clear();
            Features.Clear();
        }

        /// <summary>
        /// Features is not cleared here, so each call appends the features found in the file to
        /// whatever the list already holds; the constructor calls Defaults first to start from an
        /// empty list.
        /// </summary>
        public void ReadFromFile() {
            this.FileLocation = inifile.ReadString(GENERAL, "filelocation");
            this.SampleLocation = inifile.ReadString(GENERAL, "samplelocation");
            this.Delimiter = inifile.ReadString(GENERAL, "delimiter");
            // The file stores a tab as the two characters backslash and t, and WriteToFile writes
            // it that way, so a round trip keeps a real tab. An empty value becomes a comma.
            if (this.Delimiter == "\\t") {
                this.Delimiter = "\t";
            }
            if (this.Delimiter == "") {
                this.Delimiter = ",";
            }
            this.IsContinuous = inifile.ReadBool(GENERAL, "iscontinuous");
            this.ColumnMode = inifile.ReadEnum<FileImportConfig.ColumnModeType>(GENERAL, "columnmode");
            this.IgnoreSize = inifile.ReadInt(GENERAL, "ignoresize",-1);
            this.HeaderRow = inifile.ReadInt(GENERAL, "headerrow", 0);
            this.DateFormat = inifile.ReadString(GENERAL, "dateformat");
            this.StartRow = inifile.ReadString(GENERAL, "startrow");
            this.FileOperation = inifile.ReadEnum<FileImportConfig.FileOperationType>(GENERAL, "fileopt");
            // Only the option matching the chosen operation is read. For example, fileopt=delete
            // leaves RenameAppend at ".old" from Defaults.
            switch (FileOperation) {
                case FileOperationType.rename:
                    this.RenameAppend = inifile.ReadString(GENERAL, "renameappend");
                    break;
                case FileOperationType.move:
                    this.MoveFileLocation = inifile.ReadString(GENERAL, "movefilelocation");
                    break;
            }

            this.MaxSubgroup = inifile.ReadInt(GENERAL, "maxsubgroupsize", 0);
            this.MaxDefect = inifile.ReadInt(GENERAL, "maxdefect", 0);
            this.StoreNoDefects = inifile.ReadBool(GENERAL, "storenodefects");

            this.PartnoSPC = inifile.ReadString(FSHARED, "partnospc");
            this.SubgroupSizeSPC = inifile.ReadString(FSHARED, "subgroupsize");
            this.NumDecimals = inifile.ReadString(FSHARED, "numdecs");
            this.RTChecks = inifile.ReadString(FSHARED, "rtchecks");
            this.MeasUnit = inifile.ReadString(FSHARED, "measunit");
            this.PartnoDMS = inifile.ReadString(FSHARED, "partnodms");
            this.Process = inifile.ReadString(FSHARED, "process");
            this.SampleSizeDMS = inifile.ReadString(FSHARED, "samplesize");
            this.Datetime = inifile.ReadString(FSHARED, "datetime");

            // Scans trace1 to trace48 and skips empty values. The ContainsKey check overwrites a
            // slot instead of letting Add throw when Trace already holds that key.
            for (int i = 1; i < (48 + 1); i++) {
                String value = inifile.ReadString(FSHARED, "trace" + i);
                if (!String.IsNullOrEmpty(value)) {
                    if (Trace.ContainsKey(i)){
                        Trace[i] = value;
                    }else
                        Trace.Add(i, value);
                }
            }

            //*** FEATURES ***
            for (int i = 1; i < 1000; i++) {
                // Scans feature1 to feature999 and loads any section whose isspc and isdata keys
                // are both non-empty, so gaps are allowed. For example, if only feature1 and
                // feature3 exist, Features gets two entries, and WriteToFile later stores them as
                // feature1 and feature2.
                String section = FEATURE + i;
                if (!String.IsNullOrEmpty(inifile.ReadString(section, "isspc")) &&
                !String.IsNullOrEmpty(inifile.ReadString(section, "isdata"))
                ) {
                    // isdata picks a data or standard feature, and isspc picks SPC or DMS, giving
                    // the four concrete types.
                    if (inifile.ReadBool(section, "isdata")) {
                        FeatureData fd;
                        if (inifile.ReadBool(section, "isspc")) {
                            fd = new FeatureDataSPC();
                            fd.Label = inifile.ReadString(section, "label");
                            // Reads data1 to data72 and skips empty ones, so the list closes any
                            // gaps; data1 and data5 become Data[0] and Data[1].
                            for (int d = 1; d < 73; d++) {
                                String data = inifile.ReadString(section, "data" + d);
                                if (!String.IsNullOrEmpty(data)) {
                                    ((FeatureDataSPC)fd).Data.Add(data);
                                }
                            }
                        } else {
                            fd = new FeatureDataDMS();
                            fd.Label = inifile.ReadString(section, "label");
                            ((FeatureDataDMS)fd).Process = inifile.ReadString(section, "process");
                            // Reads up to 20 defects; a defect is kept only when both its name and
                            // its count are non-empty.
                            for (int d = 1; d < 21; d++) {
                                String name = inifile.ReadString(section, "defect" + d);
                                String count = inifile.ReadString(section, "defectcount" + d);
                                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(count)) {
                                    ((FeatureDataDMS)fd).Defects.Add(new FeatureDataDMS.Defect(name, count));
                                }
                            }
                        }

                        fd.Partno = inifile.ReadString(section, "partno");
                        fd.Datetime = inifile.ReadString(section, "datetime");

                        // fd is a fresh object, so each slot from 1 to 48 is added at most once.
                        for (int d = 1; d < 49; d++) {
                            String trace = inifile.ReadString(section, "trace" + d);
                            if (!String.IsNullOrEmpty(trace)) {
                                fd.Trace.Add(d, trace);
                            }
                        }
                        Features.Add(fd);
                    } else {
                        if (inifile.ReadBool(section, "isspc")) {
                            FeatureStdSPC fs = new FeatureStdSPC();
                            fs.Label = inifile.ReadString(section, "label");
                            fs.Partno = inifile.ReadString(section, "partno");
                            fs.Description = inifile.ReadString(section, "description");
                            fs.SubgroupSize = inifile.ReadString(section, "subgroupsize");
                            fs.NumDecs = inifile.ReadString(section, "numdecs");
                            fs.Measunit = inifile.ReadString(section, "measunit");

                            // Exponent is read only when useexponent is true and otherwise stays
                            // null; WriteToFile derives useexponent from whether Exponent is
                            // non-empty.
                            if (inifile.ReadBool(section, "useexponent")) {
                                fs.Exponent = inifile.ReadString(section, "exponent");
                            }
                            fs.RTChecks = inifile.ReadString(section, "rtchecks");

                            fs.UpperReasLimit = inifile.ReadString(section, "upperreaslimit");
                            fs.LowerReasLimit = inifile.ReadString(section, "lowerreaslimit");
                            fs.TargetX = inifile.ReadString(section, "targetx");
                            fs.UpperSpec = inifile.ReadString(section, "upperspec");
                            fs.LowerSpec = inifile.ReadString(section, "lowerspec");
                            fs.UpperIndLimit = inifile.ReadString(section, "upperindlimit");
                            fs.LowerIndLimit = inifile.ReadString(section, "lowerindlimit");
                            fs.UpperGate = inifile.ReadString(section, "uppergate");
                            fs.LowerGate = inifile.ReadString(section, "lowergate");

                            fs.TargetR = inifile.ReadString(section, "targetr");
                            fs.UpperRangeGate = inifile.ReadString(section, "upperrangegate");
                            fs.LowerRangeGate = inifile.ReadString(section, "lowerrangegate");

                            Features.Add(fs);
                        } else {
                            FeatureStdDMS fs = new FeatureStdDMS();
                            fs.Label = inifile.ReadString(section, "label");
                            fs.Partno = inifile.ReadString(section, "partno");
                            fs.Process = inifile.ReadString(section, "process");
                            fs.SampleSize = inifile.ReadString(section, "samplesize");
                            // The key is "opperunit", and WriteToFile uses the same key.
                            fs.OpperPerUnit = inifile.ReadString(section, "opperunit");
                            fs.CostPerUnit = inifile.ReadString(section, "costperunit");
                            fs.UpperGate = inifile.ReadString(section, "uppergate");
                            fs.LowerGate = inifile.ReadString(section, "lowergate");
                            Features.Add(fs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes every field back through the same INIFile. Unlike ReadFromFile, it writes
        /// renameappend and movefilelocation whatever FileOperation is.
        /// </summary>
        public void WriteToFile() {
            this.inifile.Write(GENERAL, "filelocation", FileLocation);
            this.inifile.Write(GENERAL, "samplelocation", SampleLocation);
            String delimiter = this.Delimiter;
            if (delimiter == "\t") {
                delimiter = "\\t";
            }
            this.inifile.Write(GENERAL, "delimiter", delimiter);
            this.inifile.Write(GENERAL, "iscontinuous", IsContinuous);
            this.inifile.Write<FileImportConfig.ColumnModeType>(GENERAL, "columnmode", ColumnMode);
            this.inifile.Write(GENERAL, "ignoresize", IgnoreSize);
            this.inifile.Write(GENERAL, "headerrow", this.HeaderRow);
            this.inifile.Write(GENERAL, "dateformat", DateFormat);
            this.inifile.Write(GENERAL, "startrow", this.StartRow);
            this.inifile.Write<FileImportConfig.FileOperationType>(GENERAL, "fileopt", this.FileOperation);
            this.inifile.Write(GENERAL, "renameappend", this.RenameAppend);
            this.inifile.Write(GENERAL, "movefilelocation", this.MoveFileLocation);
            this.inifile.Write(GENERAL, "maxsubgroupsize", this.MaxSubgroup);
            this.inifile.Write(GENERAL, "maxdefect", this.MaxDefect);
            this.inifile.Write(GENERAL, "storenodefects", this.StoreNoDefects);

            this.inifile.Write(FSHARED, "partnospc", this.PartnoSPC);
            this.inifile.Write(FSHARED, "subgroupsize", this.SubgroupSizeSPC);
            this.inifile.Write(FSHARED, "numdecs", this.NumDecimals);
            this.inifile.Write(FSHARED, "rtchecks", this.RTChecks);
            this.inifile.Write(FSHARED, "measunit", this.MeasUnit);
            this.inifile.Write(FSHARED, "partnodms", this.PartnoDMS);
            this.inifile.Write(FSHARED, "process", this.Process);
            this.inifile.Write(FSHARED, "samplesize", this.SampleSizeDMS);
            this.inifile.Write(FSHARED, "datetime", this.Datetime);

            // Only slots present in Trace are written with a value. Slots 1 to 48 that are not in
            // the dictionary are written as null so they are removed from the file.
            for (int i = 1; i < (48 + 1); i++) {
                if (!this.Trace.ContainsKey(i)) {
                    this.inifile.Write(FSHARED, "trace" + i, null);
                }
            }
            // Every entry is written, including keys outside 1 to 48, although ReadFromFile reads
            // back only slots 1 to 48.
            foreach(KeyValuePair<int, String> pair in this.Trace) {
                this.inifile.Write(FSHARED, "trace" + pair.Key, pair.Value);
            }

            //*** FEATURES ***
            for (int i = 1, f = 0; f < 1000; i++, f++) {
                // i is the 1-based section number and f the 0-based list index, so i = f + 1.
                // Every section up to feature1000 first gets a Write with null key and value. With
                // two features, feature1 and feature2 then get their keys, and feature3 to
                // feature1000 get only that call.
                String section = FEATURE + i;
                if (f >= Features.Count) {
                    inifile.Write(section, null, null);
                } else {
                    Feature feat = Features[f];
                    inifile.Write(section, null, null);
                    inifile.Write(section, "isspc", feat.IsSPC);
                    inifile.Write(section, "isdata", feat.IsData);
                    inifile.Write(section, "partno", feat.Partno);
                    inifile.Write(section, "label", feat.Label);
                    // The casts below rely on IsData and IsSPC matching the concrete type, which
                    // the Feature constructors fix.
                    if (feat.IsData) {
                        inifile.Write(section, "datetime", ((FeatureData)feat).Datetime);
                        foreach(KeyValuePair<int, String> pair in ((FeatureData)feat).Trace) {
                            inifile.Write(section, "trace" + pair.Key, pair.Value);
                        }
                        if (feat.IsSPC) {
                            int d = 1;
                            // Data values are numbered from 1 in list order, so data1 always holds
                            // Data[0].
                            foreach (string data in ((FeatureDataSPC)feat).Data) {
                                inifile.Write(section, "data" + d, data);
                                d++;
                            }
                        } else {
                            inifile.Write(section, "process", ((FeatureDataDMS)feat).Process);
                            int d = 1;
                            foreach (FeatureDataDMS.Defect defect in ((FeatureDataDMS)feat).Defects) {
                                inifile.Write(section, "defect"+d, defect.Name);
                                inifile.Write(section, "defectcount"+d, defect.Count);
                                d++;
                            }
                        }
                    } else {
                        if (feat.IsSPC) {
                            inifile.Write(section, "description", ((FeatureStdSPC)feat).Description);
                            inifile.Write(section, "subgroupsize", ((FeatureStdSPC)feat).SubgroupSize);
                            inifile.Write(section, "numdecs", ((FeatureStdSPC)feat).NumDecs);
                            inifile.Write(section, "measunit", ((FeatureStdSPC)feat).Measunit);
                            // useexponent is stored as true only when Exponent is non-empty;
                            // otherwise exponent is written as null. This pairs with the read in
                            // ReadFromFile.
                            if (!String.IsNullOrEmpty(((FeatureStdSPC)feat).Exponent)) {
                                inifile.Write(section, "exponent", ((FeatureStdSPC)feat).Exponent);
                                inifile.Write(section, "useexponent", true);
                            } else {
                                inifile.Write(section, "exponent", null);
                                inifile.Write(section, "useexponent", false);
                            }
                            inifile.Write(section, "rtchecks", ((FeatureStdSPC)feat).RTChecks);
                            inifile.Write(section, "upperreaslimit", ((FeatureStdSPC)feat).UpperReasLimit);
                            inifile.Write(section, "lowerreaslimit", ((FeatureStdSPC)feat).LowerReasLimit);
                            inifile.Write(section, "targetx", ((FeatureStdSPC)feat).TargetX);
                            inifile.Write(section, "upperspec", ((FeatureStdSPC)feat).UpperSpec);
                            inifile.Write(section, "lowerspec", ((FeatureStdSPC)feat).LowerSpec);
                            inifile.Write(section, "upperindlimit", ((FeatureStdSPC)feat).UpperIndLimit);
                            inifile.Write(section, "lowerindlimit", ((FeatureStdSPC)feat).LowerIndLimit);
                            inifile.Write(section, "uppergate", ((FeatureStdSPC)feat).UpperGate);
                            inifile.Write(section, "lowergate", ((FeatureStdSPC)feat).LowerGate);
                            inifile.Write(section, "targetr", ((FeatureStdSPC)feat).TargetR);
                            inifile.Write(section, "upperrangegate", ((FeatureStdSPC)feat).UpperRangeGate);
                            inifile.Write(section, "lowerrangegate", ((FeatureStdSPC)feat).LowerRangeGate);
                        } else {
                            inifile.Write(section, "process", ((FeatureStdDMS)feat).Process);
                            inifile.Write(section, "samplesize", ((FeatureStdDMS)feat).SampleSize);
                            inifile.Write(section, "opperunit", ((FeatureStdDMS)feat).OpperPerUnit);
                            inifile.Write(section, "costperunit", ((FeatureStdDMS)feat).CostPerUnit);
                            inifile.Write(section, "uppergate", ((FeatureStdDMS)feat).UpperGate);
                            inifile.Write(section, "lowergate", ((FeatureStdDMS)feat).LowerGate);
                        }
                    }
                }
            }
        }
    }
}
