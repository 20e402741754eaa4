/*
 * Appends timestamped text lines to log files, opening, writing and closing the file on every call
 * so nothing stays open between calls. The target path is shared static state, defaulting to
 * spc.log in the temp folder. LogInit empties that file and writes a start line, while the
 * overload with a file name redirects later LogIt calls. The two-argument LogIt ignores that state
 * and writes to the path it is given.
 */
using System;

using System.IO;

namespace JalleRio
{
    //*************************************************
    public class ErrorLog
    {
        private static String logFile = Path.GetTempPath() + @"spc.log";

        //*************************************************
        public static String LogInit()
        {
            try
            {
                // Any failure here is ignored, so logging then appends to the old file.
                File.Delete(logFile);
            }
            catch (Exception)
            { }
            addToFile("Log Started " + DateTime.Now.ToString("g"));

            mlTimer = DateTime.Now.Ticks;
            return logFile;
        }
        public static String LogInit(String fileName, Boolean deleteExisting)
        {
            logFile = fileName;
            // Without deleteExisting only the path changes: no start line is written and mlTimer
            // keeps its old value.
            if (deleteExisting)
            {
                return LogInit();
            }
            else
                return logFile;
        }
        //*************************************************
        public static void LogIt(String sFileStr)
        {
            addToFile(DateTime.Now.ToString("g") + " - " + sFileStr);
        }
        private static void addToFile(String sFileStr)
        {
            StreamWriter sw = null;
            try
            {
                sw = File.AppendText(logFile);
            }
            catch (Exception ex)
            {
                // force a new file ...
                sw = new StreamWriter(logFile);
            }
            if (sw != null)
            {
                sw.WriteLine(sFileStr);
                sw.Flush();
                sw.Close();
            }
        }
        //----------------------------------
        public static void LogIt(string nameStub, String sFileStr)
        {
            // Writes to the path passed as nameStub rather than logFile, so it works without
            // LogInit.
            addToFile(nameStub, DateTime.Now.ToString("MM-dd hh:mm:ss.ff") + " - " + sFileStr);
        }
        private static void addToFile(string nameStub,String sFileStr)
        {
            string fileName = nameStub;
            StreamWriter sw = null;
            try
            {
                sw = File.AppendText(fileName);
            }
            catch (Exception ex)
            {
                // force a new file ...
                sw = new StreamWriter(fileName);
            }
            if (sw != null)
            {
                sw.WriteLine(sFileStr);
                sw.Flush();
                sw.Close();
            }
        }

        //*************************************************
        private static bool DEBUG = false;
        private static Int64 mlTimer = 0;
        public static void SetDebug(bool dbg)
        {
            DEBUG = dbg;
            if (DEBUG)
            {
                // Turning debug on restarts the current log file; turning it off leaves the file
                // in place.
                ErrorLog.LogInit();
            }
        }
        public static bool Debug
        {
            get { return DEBUG; }
        }

        public static String GetFileName() { return logFile; }

    } // end of Class ErrorLog
}
