/*
 * Maps export format names and file extensions to ExportType values, builds numbered temporary
 * file paths for an export, and renames the files an export wrote. Email recipients come from a
 * single address, a semicolon-separated string or a file with one address per line. TempFile
 * probes the file system for a free numbered name and may delete old ones. RenameFiles depends on
 * the caller taking a time stamp before the export writes anything.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace JalleRio
{
    public class Export
    {
        private static class FileHelper
        {
            /// <summary>
            /// Returns null rather than an empty array when the file does not exist.
            /// </summary>
            public static string[] ReadLines(string path)
            {
                if (!File.Exists(path)) return null;

                List<string> fileLines = new List<string>();
                using (StreamReader reader = new StreamReader(path))
                {
                    while (!reader.EndOfStream)
                        fileLines.Add(reader.ReadLine());
                }

                return fileLines.ToArray();
            }
        }

        /// <summary>
        /// Matching ignores case and surrounding whitespace, so " PDF " gives PDF; "wmf" gives EMF,
        /// and any unmatched name, including the empty string, gives None. expType must not be
        /// null, since ToLower is called on it.
        /// </summary>
        public static ExportType Type(String expType)
        {
            switch (expType.ToLower().Trim())
            {
                case "bmp":
                case "bitmap":

                    return ExportType.BMP;

                case "emf":
                case "wmf":

                    return ExportType.EMF;

                case "excel":
                case "xls":
                    return ExportType.XLS;
                    
                case "gif":

                    return ExportType.GIF;

                case "htm":
                case "html":

                    return ExportType.HTML;

                case "jpg":
                case "jpeg":

                    return ExportType.JPG;

                case "pdf":

                    return ExportType.PDF;

                case "png":

                    return ExportType.PNG;

                case "prn":
                case "print":
                case "printer":

                    return ExportType.Printer;

                case "rtf":

                    return ExportType.RTF;

                case "txt":
                case "text":

                    return ExportType.TXT;

                case "txm":

                    return ExportType.TXM;

                case "txj":

                    return ExportType.TXJ;

                case "tif":
                case "tiff":

                    return ExportType.TIF;

                case "doc":
                case "word":
                    return ExportType.DOC;

                case "xml":
                    return ExportType.XML;

                case "email":
                    return ExportType.Email;

                case "emailhtml":
                    return ExportType.EmailHTML;

                default:

                    return ExportType.None;
            }
        }

        /// <summary>
        /// Returns an empty string for types with no extension listed below, such as EMF, Printer,
        /// Email and EmailHTML. The path is joined to the name directly, so a supplied path needs a
        /// trailing separator, as GetTempPath's result has.
        /// </summary>
        public static string TempFile(ExportType type, String path = null)
        {
            string fn = "exp";
            string fileExt = String.Empty;

            if (path == null || path.Length == 0)
                path = System.IO.Path.GetTempPath();

            switch (type)
            {
                case ExportType.BMP:
                case ExportType.WMF:
                case ExportType.GIF:
                case ExportType.HTML:
                case ExportType.JPG:
                case ExportType.PDF:
                case ExportType.PNG:
                case ExportType.RTF:
                case ExportType.TXT:
                case ExportType.TIF:
                case ExportType.TXM:
                case ExportType.TXJ:
                case ExportType.XLS:
                case ExportType.DOC:
                case ExportType.XML:

                    // The extension is the enum name in lower case, so TIF gives "tif".
                    fileExt = type.ToString().ToLower();
                    break;
            }

            if (fileExt.Length == 0)
                return String.Empty;

            int fileCount = 0;
            // The counter is written as four hex digits, so the first candidate is exp0000.pdf,
            // then exp0001.pdf. The search stops at 65535 (FFFF) even if that name is taken, and
            // then the returned path already exists.
            while (File.Exists(path + fn + fileCount.ToString("X4") + "." + fileExt))
            {
                fileCount++;

                if (fileCount == 65535)
                    break;
            }

            // Once more than 100 numbered names are in use, matching files last written over two
            // days ago are deleted, and failures to delete are ignored. The counter was fixed
            // before this step, so the returned name does not change.
            if (fileCount > 100)
            {
                string[] files = Directory.GetFiles(path, fn + "*." + fileExt);

                foreach (string s in files)
                {
                    FileInfo fi = new FileInfo(s);

                    if (fi.LastWriteTime < DateTime.Now.AddDays(-2))
                    {
                        try
                        {
                            fi.Delete();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            return path + fn + fileCount.ToString("X4") + "." + fileExt;
        }

        /// <summary>
        /// An email address is tested first only when checkForEmail is set. Otherwise the extension
        /// without its dot picks the type, and a name with no extension yields None.
        /// </summary>
        public static ExportType Type(string file, bool checkForEmail)
        {
            if (checkForEmail && DRANERELStrings.ValidEmailAddress(file, true))
                return ExportType.Email;

            string ext = Path.GetExtension(file);
            return Type(ext.Length > 0 ? ext.Substring(1) : ext);
        }

        /// <summary>
        /// With no semicolon, the input is returned as one untrimmed entry, even if it is blank.
        /// With semicolons, blank parts are dropped and the rest are trimmed, so "a; ;b" gives a
        /// and b.
        /// </summary>
        public static List<string> ParseAddresses(string address)
        {
            List<string> addys = new List<string>();

            if (address.Contains(";"))
            {
                string[] ads = address.Split(';');

                foreach (string a in ads)
                {
                    if (a.Trim().Length > 0)
                        addys.Add(a.Trim());
                }
            }
            else
            {
                addys.Add(address);
            }

            return addys;
        }

        public static void RenameFiles(FileInfo exportFile, DateTime date)
        {
            FileInfo f1;
            string fn = exportFile.Name;

            List<FileInfo> files = new List<FileInfo>();

            FileInfo[] tempFiles = exportFile.Directory.GetFiles();

            foreach (FileInfo f in tempFiles)
            {
                // Only files whose names begin with the export name and were written after the
                // given time are collected, so the caller must take that time before the export
                // writes its pages.
                if (f.Name.StartsWith(fn) && f.LastWriteTime > date)
                    files.Add(f);
            }

            // The first collected file, in the order GetFiles returned them, takes exportFile's
            // full name. Each later one gets the base name plus _01, _02 and so on, keeping its
            // own extension.
            int counter = 0;

            if (files.Count > 0 && exportFile.Extension.Length > 0)
                fn = exportFile.Name.Substring(0, exportFile.Name.Length - exportFile.Extension.Length);

            while (counter < files.Count)
            {
                f1 = files[counter];

                string fnn;

                if (counter != 0)
                    fnn = f1.Directory.ToString() + "\\" + fn + "_" + counter.ToString("00") + f1.Extension;
                else
                    fnn = exportFile.FullName;

                if (fnn != f1.FullName)
                {
                    // A file already at the target name is deleted so MoveTo can replace it.
                    if (File.Exists(fnn))
                        File.Delete(fnn);

                    f1.MoveTo(fnn);
                }
                ++counter;
            }
        }

        /// <summary>
        /// HTML needs a rename only when the name lacks a .htm or .html ending, the listed types
        /// always need one, and every other type returns false.
        /// </summary>
        public static bool NeedRename(ExportType type, string file)
        {
            switch (type)
            {
                case ExportType.HTML:
                    return !file.ToLower().EndsWith(".htm") && !file.ToLower().EndsWith(".html");

                case ExportType.TIF:
                case ExportType.TXM:
                case ExportType.TXJ:
                case ExportType.XLS:
                case ExportType.DOC:
                case ExportType.XML:

                    return true;
            }

            return false;
        }

        /// <summary>
        /// The single address and each line of the file are added only if they validate and are not
        /// blank, and they are added untrimmed. File.Exists is checked first, so ReadLines does not
        /// return null here.
        /// </summary>
        public static List<string> GetAddressList(string emailAddress, string addressFile)
        {
            List<string> addys = new List<string>();

            if (DRANERELStrings.ValidEmailAddress(emailAddress, true) && emailAddress.Trim().Length > 0)
                addys.Add(emailAddress);

            if (!String.IsNullOrEmpty(addressFile) && File.Exists(addressFile))
            {
                foreach (string s in FileHelper.ReadLines(addressFile))
                {
                    if (DRANERELStrings.ValidEmailAddress(s, true) && s.Trim().Length > 0)
                        addys.Add(s);
                }
            }
            return addys;
        }
    }
}
