/*
 * Starts external programs and builds temporary file paths. Each process starter reports a launch
 * failure as a NoOpenLink resource message holding the exception text, plus the Win32 error code
 * when there is one. On success it returns an empty string, so callers test the returned text
 * instead of catching exceptions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace JalleRio
{
    public static class CommonUtil
    {
        //main use for report processor where we have to wait for the process to end in order to get exit code or else the error message will be lost
        public static string StartProcessAndWait(string fName, string cmdLine, int delay)
        {
            Process process = new Process();
            try {
                process.StartInfo.FileName = fName;
                process.StartInfo.Arguments = cmdLine;
                process.Start();
                // A delay of 0 waits without limit; any other value waits at most that many
                // milliseconds, and the method still returns empty if the process is still
                // running.
                if (delay == 0) {
                    process.WaitForExit();
                }
                else {
                    process.WaitForExit(delay);
                }
            }
            catch (Win32Exception w32e) {
                return HSIStrings.GetResourceString(Properties.Resources.NoOpenLink, w32e.Message + " (" + w32e.ErrorCode + ")");
            }
            catch (Exception ex) {
                return HSIStrings.GetResourceString(Properties.Resources.NoOpenLink, ex.Message);
            }
            return string.Empty;
        }

        public static string StartProcess(string fName)
        {
            return StartProcess(fName, "");
        }

        //wants its own message pump
        public static string StartProcess(string fName, string cmdLine)
        {
            try {
                // Returns as soon as the program is launched, without waiting for it.
                Process.Start(fName, cmdLine);
            }
            catch (Win32Exception w32e) {
                return HSIStrings.GetResourceString(Properties.Resources.NoOpenLink, w32e.Message + " (" + w32e.ErrorCode + ")");
            }
            catch (Exception ex) {
                return HSIStrings.GetResourceString(Properties.Resources.NoOpenLink, ex.Message);
            }
            return string.Empty;
        }

        public static string GetTempFileNameWithExtension(string extension)
        {
            // Combines the temp folder with a new GUID and the extension exactly as given, so the
            // extension should include its dot, as in ".pdf". No file is created.
            return Path.GetTempPath() + Guid.NewGuid().ToString() + extension;
        }

    }
}
