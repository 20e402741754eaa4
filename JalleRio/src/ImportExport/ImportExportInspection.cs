/*
 * Moves inspections between the database and files. Export zips an inspection's combined XML with
 * the Python scripts named by its formula PCcode attributes and the RS232 device profiles named by
 * its ni DeviceProfile attributes. Import reads either a bare CPX file or such a zip. For each
 * item it first writes any stored item of the same name to a user document file built from the
 * name, extension and import time, then upserts the new one. What was backed up and any error go
 * into an InspImportResult. Import20 and Import23 accept only CPX files whose root element is
 * inspection, and store them as other report types.
 */
using JalleRio.Retrieval;
using JalleRio.Scripting.Design;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace JalleRio.ImportExport {
	//Defines the import and export on inspections and associated entities
	public static class ImportExportInspection {
		/// <summary>
		/// Both extension properties include the leading dot, so they work directly with EndsWith
		/// and can be stripped by length.
		/// </summary>
		public static String CPXExt {
			get {
				return "." + FileExtensions.InspectionStandalone;
			}
		}
        public static String PythonExtension {
            get { return "." + FileExtensions.PythonScript; }
        }

        public const string deviceProfExtension = ".dev232";

        //Device Profile Import
        static void importDeviceProfile(ZipEntry zipfile, HSIReport report, HSICfg cfg, DateTime dt, InspImportResult result) {
            var fileName = zipfile.FileName;
            // Strips the extension by its length, so the caller must already have matched the
            // entry name against deviceProfExtension; Decode then reverses the Encode applied when
            // exporting.
            fileName = fileName.Substring(0, fileName.Length - deviceProfExtension.Length);
            fileName = FileNameUtility.Decode(fileName);
            // A stored profile with the same name is saved to a user document file before being
            // replaced, and its name is recorded for the result message.
            if (report.Exists(fileName, HSIReportType.RS232DeviceProfile)) {
                var devProf = report.GetText(fileName, HSIReportType.RS232DeviceProfile);
                var path = HSIStrings.GetUserDocFilePath(cfg, fileName, deviceProfExtension, dt);
                File.WriteAllText(path, devProf);
                result.exportedDeviceProfiles.Add(fileName);
            }
            using (var stream = new MemoryStream()) {
                zipfile.Extract(stream);
                stream.Position = 0;
                var profText = new StreamReader(stream, Encoding.Default).ReadToEnd();
                // The new profile text is stored whether or not one already existed.
                report.Upsert(fileName, HSIReportType.RS232DeviceProfile, profText);
            }
        }
        //Python Script Import
        static void importPythonScript(ZipEntry zipfile, List<string> pyScripts, HSIADO ado, HSICfg cfg, DateTime dt, InspImportResult result, string username) {
            var fileName = zipfile.FileName;
            fileName = fileName.Substring(0, fileName.Length - PythonExtension.Length);
            fileName = FileNameUtility.Decode(fileName);

            // pyScripts holds the stored script names, read once by Import before its loop; only
            // those names get a backup file, and an empty file is written if the entry lookup
            // returns nothing.
            if (pyScripts.Contains(fileName)) {
                var script = new ScriptEntryManager(ado, cfg).GetEntry(ScriptType.Inspection, fileName, 0, true);
                var path = HSIStrings.GetUserDocFilePath(cfg, fileName, PythonExtension, dt);
                File.WriteAllText(path, script?.Script ?? "");
                result.exportedPyFiles.Add(fileName);
            }
            using (var stream = new MemoryStream()) {
                zipfile.Extract(stream);
                stream.Position = 0;
                var scriptText = new StreamReader(stream, Encoding.Default).ReadToEnd();
                // Store receives only the deserialized design; the decoded file name is used just
                // for the backup check.
                var design = ScriptStorage.Deserialize(scriptText);
                ScriptStorage.Store(ado, cfg, username, design, DesignType.Inspection);
            }
        }

        /// <summary>
        /// The three file helpers read the whole file and differ only in which text importer they
        /// call.
        /// </summary>
        static void importInspectionCpxFile(string fileName, string inspName, HSIReport report, InspImportResult result, HSICfg cfg, DateTime dt) {
            var inspXML = File.ReadAllText(fileName);
            importInspectionText(inspXML, inspName, report, result, cfg, dt);
        }
        static void importInspectionCpxFile20(string fileName, string inspName, HSIReport report, InspImportResult result, HSICfg cfg, DateTime dt) {
            var inspXML = File.ReadAllText(fileName);
            importInspectionText20(inspXML, inspName, report, result, cfg, dt);
        }
        static void importInspectionCpxFile23(string fileName, string inspName, HSIReport report, InspImportResult result, HSICfg cfg, DateTime dt) {
            var inspXML = File.ReadAllText(fileName);
            importInspectionText23(inspXML, inspName, report, result, cfg, dt);
        }

        /// <summary>
        /// Zipped CPX entries take the same path as standalone files and are stored as
        /// InspectionCombinedXML.
        /// </summary>
        static void importInspectionZipped(ZipEntry zipfile, string inspName, HSIReport report, InspImportResult result, HSICfg cfg, DateTime dt) {
            using (MemoryStream stream = new MemoryStream()) {
                zipfile.Extract(stream);
                stream.Position = 0;
                var inspXML = new StreamReader(stream, Encoding.Default).ReadToEnd();

                importInspectionText(inspXML, inspName, report, result, cfg, dt);
            }
        }
        static void importInspectionText(string inspXML, string inspName, HSIReport report, InspImportResult result, HSICfg cfg, DateTime dt) {
            // The inspection element's name attribute is overwritten with inspName, so the stored
            // XML names itself the same as the key it is stored under.
            inspXML = HSIStrings.SetAttr(inspXML, "inspection", "name", inspName);
            string backup;
            if (report.Exists(inspName, HSIReportType.InspectionCombinedXML)) {
                var existingInsp = report.GetText(inspName, HSIReportType.InspectionCombinedXML);
                var path = HSIStrings.GetUserDocFilePath(cfg, inspName, "." + FileExtensions.InspectionStandalone, dt);
                File.WriteAllText(path, existingInsp);
                result.ExportedInspection = inspName;
            }
            // A non-blank string returned by Upsert becomes the import error; HasError then stops
            // Import's zip loop.
            backup = report.Upsert(inspName, HSIReportType.InspectionCombinedXML, inspXML);
            if (!string.IsNullOrWhiteSpace(backup)) {
                result.error = backup;
            }
        }
        /// <summary>
        /// Same steps as importInspectionText, but the backup and upsert use PCPublishedXML.
        /// </summary>
        static void importInspectionText20(string inspXML, string inspName, HSIReport report, InspImportResult result, HSICfg cfg, DateTime dt) {
            inspXML = HSIStrings.SetAttr(inspXML, "inspection", "name", inspName);
            string backup;
            if (report.Exists(inspName, HSIReportType.PCPublishedXML)) {
                var existingInsp = report.GetText(inspName, HSIReportType.PCPublishedXML);
                var path = HSIStrings.GetUserDocFilePath(cfg, inspName, "." + FileExtensions.InspectionStandalone, dt);
                File.WriteAllText(path, existingInsp);
                result.ExportedInspection = inspName;
            }
            backup = report.Upsert(inspName, HSIReportType.PCPublishedXML, inspXML);
            if (!string.IsNullOrWhiteSpace(backup)) {
                result.error = backup;
            }
        }
        /// <summary>
        /// Same steps again, using PCSavedXML.
        /// </summary>
        static void importInspectionText23(string inspXML, string inspName, HSIReport report, InspImportResult result, HSICfg cfg, DateTime dt) {
            inspXML = HSIStrings.SetAttr(inspXML, "inspection", "name", inspName);
            string backup;
            if (report.Exists(inspName, HSIReportType.PCSavedXML)) {
                var existingInsp = report.GetText(inspName, HSIReportType.PCSavedXML);
                var path = HSIStrings.GetUserDocFilePath(cfg, inspName, "." + FileExtensions.InspectionStandalone, dt);
                File.WriteAllText(path, existingInsp);
                result.ExportedInspection = inspName;
            }
            backup = report.Upsert(inspName, HSIReportType.PCSavedXML, inspXML);
            if (!string.IsNullOrWhiteSpace(backup)) {
                result.error = backup;
            }
        }

        public static string Export(String inspName, String filePath, HSIADO ado, HSICfg cfg, String username) {
            var report = new HSIReport(ado, cfg, username);

            using (var z = new ZipFile()) {
                // The inspection text is parsed as XML; if it fails to parse, LoadXml throws
                // before anything is saved.
                var inspText = report.GetText(inspName, HSIReportType.InspectionCombinedXML);
				z.AddEntry(FileNameUtility.Encode(inspName) + ".cpx", inspText);
                var xDoc = new XmlDocument();
                xDoc.LoadXml(inspText);

                //Grab Python Scripts from measurments
                foreach (XmlNode node in xDoc.SelectNodes("//formula")) {
                    if (node.Attributes["PCcode"] != null) {
                        var pycode = node.Attributes["PCcode"].InnerText;
						//unescapes these characters
						pycode = pycode.Replace("&gt;", ">").Replace("&lt;", "<");
                        // The script is looked up by its unescaped name; the encoded form is used
                        // only for the zip entry name.
                        var script = new ScriptEntryManager(ado, cfg).GetEntry(ScriptType.Inspection, pycode, 0, true);
                        pycode = FileNameUtility.Encode(pycode);
                        var pyname = pycode + PythonExtension;
                        // A script used by several formulas is added once, and formulas whose
                        // script is not found are skipped.
                        if (script != null && !z.ContainsEntry(pyname)) {
                            z.AddEntry(pyname, script.Script);
                        }
                    }
                }

                //Grab DeviceProfiles
                foreach (XmlNode node in xDoc.SelectNodes("//ni")) {
                    // Blank DeviceProfile attributes are skipped, and a profile whose stored text
                    // is blank is not added.
                    if (node.Attributes["DeviceProfile"] != null && !String.IsNullOrWhiteSpace(node.Attributes["DeviceProfile"].Value.ToString())) {
                        var profile = node.Attributes["DeviceProfile"].Value.ToString();
                        var name = FileNameUtility.Encode(profile) + deviceProfExtension;
                        var profText = report.GetText(profile, HSIReportType.RS232DeviceProfile);
                        if (!String.IsNullOrWhiteSpace(profText) && !z.ContainsEntry(name)) {
                            z.AddEntry(name, profText);
                        }
                    }
                }

                z.Save(filePath);
            }
            // Returns an empty string on success; failures surface as exceptions, since nothing
            // here catches them.
            return string.Empty;
        }

		///Finds the name of an inspection within a CPZ file or null if it doesn't find one
		public static string InspNameFromCPZ(string filePath) {
			// Any failure opening or reading the zip returns null.
			try {
				using (var zip = ZipFile.Read(filePath)) {
					foreach (ZipEntry entry in zip) {
						string zipname = entry.FileName;
						// Only the first entry ending with the CPX extension is examined; if it
						// does not parse, null is returned even if a later entry would.
						if (zipname.EndsWith(CPXExt)) {
							var cpxname = HSIStrings.GetTempFileName(zipname, ".cpx");
							MemoryStream stream = new MemoryStream();
							entry.Extract(stream);
							stream.Position = 0;
							var reader = new StreamReader(stream, Encoding.Default);
							var cpx = reader.ReadToEnd();
							XmlDocument doc = new XmlDocument();
							try {
								// This parse only checks the XML; the name is read from the raw
								// text by GetAttribute.
								doc.LoadXml(cpx);
							} catch {
								return null;
							}
							return HSIStrings.GetAttribute(cpx, "inspection", "name");
						}
					}
				}
			} catch {
				return null;
			}
			// No CPX entry in the archive also gives null.
			return null;
		}
		/// <param name="filePath">Path to the file being imported.</param>
		/// <param name="inspName">Name to overwrite imported inspection name with. Set to null to use be overwritten name.</param>
		public static InspImportResult Import(String filePath, String inspName, String userDocs1Path, HSIADO ado, HSICfg cfg, String username) {
			var report = new HSIReport(ado, cfg, username);
            var result = new InspImportResult(userDocs1Path, inspName);
            // One time value is passed to every backup made during this import.
            DateTime time = DateTime.Now;
            // Only the outer path is lowercased before the test; zip entry names are compared as
            // they are.
            if (filePath.ToLower().EndsWith(CPXExt)) {
                importInspectionCpxFile(filePath, inspName, report, result, cfg, time);
            } else {
                // Stored script names are read once, before any entry is imported.
                var existingScripts = ScriptStorage.GetNames(ado, cfg, DesignType.Inspection);
                using (ZipFile zip = ZipFile.Read(filePath)) {
                    foreach (var file in zip) {
                        string zipname = file.FileName;
                        if (zipname.EndsWith(CPXExt)) {
                            importInspectionZipped(file, inspName, report, result, cfg, time);
                            // Stops at the first CPX entry whose upsert reports an error, so later
                            // entries are not processed while earlier ones stay stored; script and
                            // profile imports never stop the loop, and other extensions are
                            // ignored.
                            if (result.HasError)
                                break;
                        } else if (zipname.EndsWith(PythonExtension)) {
                            importPythonScript(file, existingScripts, ado, cfg, time, result, username);
                        } else if (zipname.EndsWith(deviceProfExtension)) {
                            importDeviceProfile(file, report, cfg, time, result);
                        }
                    }
                }
            }
            return result;
        }
        // A CPX file holds one inspection: XML whose root element is <inspection>.
        static bool isInspectionXml(string filePath) {
            try {
                XmlDocument doc = new XmlDocument();
                // Malformed XML returns false, but other exceptions, such as a missing file,
                // propagate to the caller.
                doc.Load(filePath);
                return doc.DocumentElement.Name == "inspection";
            } catch (XmlException) {
                return false;
            }
        }
        public static InspImportResult Import20(String filePath, String inspName, String userDocs1Path, HSIADO ado, HSICfg cfg, String username) {
            var report = new HSIReport(ado, cfg, username);
            var result = new InspImportResult(userDocs1Path, inspName);
            DateTime time = DateTime.Now;
            // Anything but a CPX file whose root is inspection, including a zipped archive, gets
            // the "Not a valid CPX file" error and stores nothing.
            if (filePath.ToLower().EndsWith(CPXExt) && isInspectionXml(filePath)) {
                importInspectionCpxFile20(filePath, inspName, report, result, cfg, time);
            } else {
                result.error = "Not a valid CPX file";
            }
            return result;
        }
        public static InspImportResult Import23(String filePath, String inspName, String userDocs1Path, HSIADO ado, HSICfg cfg, String username) {
            var report = new HSIReport(ado, cfg, username);
            var result = new InspImportResult(userDocs1Path, inspName);
            DateTime time = DateTime.Now;
            if (filePath.ToLower().EndsWith(CPXExt) && isInspectionXml(filePath)) {
                importInspectionCpxFile23(filePath, inspName, report, result, cfg, time);
            } else {
                result.error = "Not a valid CPX file";
            }
            return result;
        }
    }

    //Results from an inspection import
    public class InspImportResult {
        /// <summary>
        /// Decoded names whose previous versions were written to user documents; an empty error
        /// string means success.
        /// </summary>
        public List<string> exportedPyFiles;
        public List<string> exportedDeviceProfiles;
        public string error;
        public string ExportedInspection;
        private readonly string userDocs1;
        private readonly string inspName;

        public InspImportResult(string userDocs1, string inspName) {
            this.inspName = inspName;
            this.userDocs1 = userDocs1;
            exportedPyFiles = new List<string>();
            exportedDeviceProfiles = new List<string>();
            error = "";
            ExportedInspection = "";
        }

        /// <summary>
        /// Returns the name unchanged when Encode leaves it unchanged; otherwise appends a note
        /// showing the encoded form.
        /// </summary>
        private string getCorrectedFN(string fileName) {
            var cleanFileName = FileNameUtility.Encode(fileName);
            if (cleanFileName != fileName)
            {
                cleanFileName = fileName + " (exported file renamed due to invalid characters: " + cleanFileName +")";
            }
            return cleanFileName;
        }

        /// <summary>
        /// On error only the error is returned; otherwise the success text is followed by a
        /// paragraph each for the replaced inspection, scripts and profiles, only when present,
        /// with one name per line.
        /// </summary>
        public string GetResultString() {
            if (HasError)
                return error;
            string result = HSIStrings.GetResourceString(PropertyStr.ImportSuccess, inspName);
            if (!string.IsNullOrEmpty(ExportedInspection)) {
                result += "\r\n\r\n" + HSIStrings.GetResourceString(PropertyStr.ImportSuccessReplacedInspection, getCorrectedFN(ExportedInspection), userDocs1);
            }
            if (exportedPyFiles.Count > 0) {
                result += "\r\n\r\n" + HSIStrings.GetResourceString(PropertyStr.ImportSuccessPy, userDocs1, exportedPyFiles.Aggregate("", (accumulated, next) => { return accumulated + getCorrectedFN(next) + "\r\n"; }));
            }
            if (exportedDeviceProfiles.Count > 0) {
                result += "\r\n\r\n" + HSIStrings.GetResourceString(PropertyStr.ImportSuccessDeviceProfile, userDocs1, exportedDeviceProfiles.Aggregate("", (accumulated, next) => { return accumulated + getCorrectedFN(next) + "\r\n"; }));
            }
            return result;
        }
        public bool HasError {
            get {
                return !string.IsNullOrEmpty(error);
            }
        }
    }
}
