using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Enum for getpath(path)
    /// </summary>
    public enum HSIFILE_PATH
    {
        /// <summary>
        /// The location where the DRANEREL program is installed.
        /// </summary>
        PROGRAMS = -1,

        /// <summary>
        /// The current location that the program is 
        /// </summary>
        CURRENT = 11,

        /// <summary>
        /// The current location that the settings files are 
        /// </summary>
        SETTINGS = 12,

        /// <summary>
        /// the current location that the OS is in
        /// </summary>
        OPERATINGSYSTEM = 13,

        /// <summary>
        /// The system dependent temp folder that can be used by the user.
        /// </summary>
        TEMP = 14,

        /// <summary>
        /// The path to the directory that the GSD is installed in.
        /// </summary>
        GAINSEEKERDIRECTORY = 15
    }

    /// <summary>
    /// Command object for DRANEREL_PE.FileHandler class.
    /// </summary>
    public class FileHandler : CommandBase
    {
        //init the object
        /// <summary>
        /// Command for class DRANEREL_PE.FileHandler class.
        /// </summary>
        public FileHandler(DEState state) : base(state)
        {
            this.text = new TextFileHandler(this.State);
            this.xls = new SpreadSheetHandler(this.State);
        }

        /// <summary>
        /// Checks to see if the file exists or not
        /// </summary>
        /// <param name="filepath">A valid file path.</param>
        /// <returns>Returns True if the file exists.</returns>
        public bool exists(string filepath)
        {
            return File.Exists(filepath);
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="filepath"></param>
        public void delete(string filepath)
        {
            if ( File.Exists(filepath) ) {
                WriteConsole("Deleted file: " + filepath);
                File.Delete(filepath);
            } else {
                WriteConsole("File at '" + filepath + "' did not exist.");
            }
        }

        /// <summary>
        /// Gets the path for the given path type.
        /// </summary>
        /// <returns>Returns the path as <type>String</type>.</returns>
        /// <param name="path">See the <type>HSIFILE_PATH</type> for options.</param>
        public string getpath(int path)
        {
            // Values 0–10 are passed to Cfg.GetPath as PathType. Any other value not in the
            // switch, including PROGRAMS and GAINSEEKERDIRECTORY, returns None.
            if (path >= 0 && path <= 10) {
                return State.Cfg.GetPath((PathType) path);
            }
            
            switch ((HSIFILE_PATH) path) {
                case HSIFILE_PATH.CURRENT:   //Current Application Path
                    return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                case HSIFILE_PATH.SETTINGS:
                    return State.PathInfo.SettingsPath;
                case HSIFILE_PATH.OPERATINGSYSTEM:
                    return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                case HSIFILE_PATH.TEMP:
                    return Path.GetTempPath();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the current path that the user defined as the first save location.
        /// </summary>
        /// <returns>Returns a path as a <type>String</type>.</returns>
        public string getuserdoc1()
        {
            return State.Cfg.GetPath(PathType.UserDoc1);
        }

        /// <summary>
        /// Gets the current path that the user defined as the second save location.
        /// </summary>
        /// <returns>Returns a path as a <type>String</type>.</returns>
        public string getuserdoc2()
        {
            return State.Cfg.GetPath(PathType.UserDoc2);
        }

        /// <summary>
        /// Converts an HTML string or HTML file to a PDF file.
        /// </summary>
        /// <param name="html">Either an HTML 1-dimensional string, or a path to a valid HTML file.</param>
        /// <param name="pdfpath">The path to save the PDF file to..</param>
        /// <param name="settings">Reference to wkhtmltopdf.exe settings syntax. (Use the exe with -H parameters for reference). Default page size is letter.</param>
        public void htmltopdf(string html, string pdfpath, string settings) {
            if (string.IsNullOrEmpty(html)) {
                WriteError("'html' cannot be empty");
                return;
            }

            if (string.IsNullOrEmpty(pdfpath)) {
                WriteError("'pdfpath' cannot be empty");
                return;
            }

            if (Path.GetExtension(pdfpath) != ".pdf") {
                WriteError("'pdfpath' must have a pdf extension");
                return;
            }

            string htmlPath;
            // Text starting with "<" is treated as markup and written to a temporary .html file.
            // Anything else must be an existing .htm or .html path.
            if (html.StartsWith("<")) {
                htmlPath = Path.ChangeExtension(Path.GetTempFileName(), "html");
                File.WriteAllText(htmlPath, html);
            } else {
                bool isValidFile;
                try {
                    //String is a path, use the static path defined.
                    isValidFile = File.Exists(html) &&
                        (Path.GetExtension(html) == ".htm" || Path.GetExtension(html) == ".html");
                } catch (Exception) {
                    isValidFile = false;
                }
                if (!isValidFile) {
                    WriteError("'html' file must exist and have a .htm or .html file extension.");
                    return;
                }

                htmlPath = html;
            }

            // settings must not be None, because Trim would throw. A leading L or P is replaced
            // with the orientation option, so "L --zoom 2" becomes " -O Landscape --zoom 2".
            string wkCmds = settings.Trim();
            if (wkCmds.Length > 0) {
                //If quoted
                if (wkCmds.ToUpper().StartsWith("L")) {
                    wkCmds = " -O Landscape" + wkCmds.Substring(1);
                }
                if (wkCmds.ToUpper().StartsWith("P")) {
                    wkCmds = " -O Portrait" + wkCmds.Substring(1);
                }
            }
            //Silent mode:
            wkCmds += " -q";

            // Letter is added only when neither "-s " nor "--page-size " is already present.
            if (!wkCmds.Contains("-s ") && !wkCmds.Contains("--page-size ")) {
                wkCmds += " -s Letter";
            }

			//wkhtmltopdf [OPTIONS] <input file> <output file>
			try {
                string exePath = Path.GetDirectoryName(typeof(HSIADO).Assembly.Location);
                Process p = Process.Start(new ProcessStartInfo {
                    FileName = exePath + "\\wkhtmltopdf.exe",
                    Arguments = string.Format("{0} \"{1}\" \"{2}\"", wkCmds, htmlPath.Replace("\"", ""), pdfpath.Replace("\"", "")),
                    WindowStyle = ProcessWindowStyle.Hidden
                });
                // Waits until wkhtmltopdf exits, so the PDF is finished when the method returns.
                // The exit code is not checked.
                p.WaitForExit();
            } catch (Exception err) {
                WriteError(string.Format("unable to save as pdf: {0}", err.Message));
                return;
            }
        }

        /// <summary>
        /// Converts an MS Excel file to a PDF. MS Excel must be installed in order to use this method.
        /// </summary>
        /// <param name="excelfile">The path to the Excel file to convert to PDF.</param>
        /// <param name="pdfpath">The path to save the PDF file to.</param>
        /// <param name="settings">"P" for Portrait, "L" for Landscape, or "A" for automatic.</param>        
        public void exceltopdf(string excelfile, string pdfpath, string settings, bool allsheets)
        {
            //Check for Excel
            RegistryKey rkRoot = Registry.ClassesRoot;
            // Excel is detected by its COM registration. When it is missing, a PDF holding the
            // error text is written instead, so pdfpath still gets a file.
            RegistryKey rkExcel = rkRoot.OpenSubKey("Excel.Application");
            if (rkExcel == null) {
                WriteError("Excel must be installed for this command to execute successfully.");
                this.htmltopdf("<html><body>Excel must be installed for this command to execute successfully.</body></html>", pdfpath, "");
                return;
            }

            //Input validation
            if (string.IsNullOrEmpty(excelfile)) {
                WriteError("'excelfile' cannot be empty");
                return;
            }

            if (string.IsNullOrEmpty(pdfpath)) {
                WriteError("'pdfpath' cannot be empty");
                return;
            }

            if (Path.GetExtension(pdfpath) != ".pdf") {
                WriteError("'pdfpath' must have a pdf extension");
                return;
            }

            bool validFile;
            try {
                //String is a path, use the static path defined.
                validFile = File.Exists(excelfile) &&
                    (Path.GetExtension(excelfile) == ".xls" || Path.GetExtension(excelfile) == ".xlsx");
            } catch (Exception) {
                validFile = false;
            }
            if (!validFile) {
                WriteError("'excelfile' file must exist and have a .xls or .xlsx file extension.");
                this.htmltopdf(string.Format("<html><body>File: {0} must exist and have a .xls or .xlsx file extension.</body></html>", excelfile), pdfpath, "");
                return;
            }


            //Apply orientation.
            bool isPortrait = false;
            bool isLandscape = false;
            // Same None restriction as htmltopdf. Any value not starting with P or L, such as "A",
            // leaves both flags false.
            string pdfSettings = settings.Trim();
            if (pdfSettings.Length > 0) {
                //If quoted
                if (pdfSettings.ToUpper().StartsWith("P")) {
                    isPortrait = true;
                } else if (pdfSettings.ToUpper().StartsWith("L")) {
                    isLandscape = true;
                }
            }

            OfficeExcel objExcel = new OfficeExcel();
            objExcel.OpenDoc(excelfile);
            objExcel.SaveAdPDF(pdfpath, isPortrait, isLandscape, allsheets);
            // Errors are reported through ErrorMessage, not exceptions. A save failure returns
            // before CloseDoc and writes an error PDF over pdfpath.
            if (objExcel.ErrorMessage().Length > 0) {
                string errMsg = "Error saving PDF file: " + objExcel.ErrorMessage();
                WriteError(errMsg);
                this.htmltopdf("<html><body>" + errMsg + "</body></html>", pdfpath, "");
                return;
            }

            objExcel.CloseDoc();
            if (objExcel.ErrorMessage().Length > 0) {
                string errMsg = "Error closing Excel file: " + objExcel.ErrorMessage();
                WriteError(errMsg);
                this.htmltopdf("<html><body>" + errMsg + "</body></html>", pdfpath, "");
                return;
            }
        }

        /// <summary>
        /// Access all of the methods that the text file hander contains.
        /// </summary>
        public TextFileHandler text { get; private set; }

        /// <summary>
        /// Access all of the methods that the xls control handler contains.
        /// </summary>
        public SpreadSheetHandler xls { get; private set; }
    }
}
