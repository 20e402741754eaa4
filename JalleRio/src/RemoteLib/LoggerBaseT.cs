/*
 * Keeps each application's usage counters in a JSON file under the local application data folder
 * and uploads them to the telemetry service when at least a week has passed. UpdateLocalLog reads
 * the stored log or a new one, lets the subclass add the new counts through CombineLocalLog, and
 * writes the result back. UpdateFTPLog posts the stored log over HTTP on a separate task and, on
 * success, replaces the file with an empty log stamped with the upload time. DRANERELAppLog is the
 * common base holding user id, last upload time, database type, install key and environment
 * versions.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace JalleRio.RemoteLib
{
    public abstract class LoggerBase<T, V> : LoggerBase where T : DRANERELAppLog, new() where V : DRANERELAppLog, new()
    {
        private static string LoggingEndpoint => Properties.Settings.Default.TelemetryUrl;

        private bool allowLogging;
        protected abstract string ApplicationName { get; }



        protected LoggerBase(HSIADO ado, DRANERELSystem sys) : base(ado, sys)
        {
            // The send-usage-info setting is read once here; changing it later does not affect
            // this instance.
            this.allowLogging = sys.GetBool(SysItem.sendusageinfo);
        }

        protected abstract T CombineLocalLog(T oldLog, T newLog);
        /// <summary>
        /// Read, merge, write, with all errors swallowed: CombineLocalLog builds a fresh object, so
        /// UserID and LastUpload are copied back from the stored log to keep its identity and
        /// upload schedule, and DBType is refreshed from the current connection.
        /// </summary>
        public void UpdateLocalLog(T newLog)
        {
            try
            {
                var oldLog = GetLocalLog(ApplicationName, true);

                var log = CombineLocalLog(oldLog, newLog);
                log.UserID = oldLog.UserID;
                log.LastUpload = oldLog.LastUpload;
                log.DBType = GetDBProvider();
                WriteLocalLog(log);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns at once; the work runs on a task started with Task.Factory.StartNew, so the
        /// caller gets no result and exceptions are caught inside the task.
        /// </summary>
        public void UpdateFTPLog()
        {
            if (!allowLogging)
                return;

            Action action = () =>
            {
                try
                {
                    var log = GetLocalLog(ApplicationName, false);
                    if (log == null)
                        return;

                    // Uploads only when at least 7 whole days have passed since LastUpload; 6 days
                    // 23 hours gives Days = 6 and skips.
                    if ((DateTime.UtcNow - log.LastUpload).Days < 7)
                        return;

                    // Set only on the copy being sent; the file written after success is a new log
                    // without it.
                    log.InstallKey = GetInstallSharedKey();

                    var json = DRANERELStrings.SerializeObject(log, Formatting.Indented);

                    if (TryWriteLogToService(json, log.UserID))
                    {
                        // A successful upload resets all counters by saving a new T that keeps
                        // only the user id and the new upload time; a failed upload leaves the
                        // file untouched so counts carry over to the next attempt.
                        var newLog = new T();
                        newLog.LastUpload = DateTime.UtcNow;
                        newLog.UserID = log.UserID;
                        WriteLocalLog(newLog);
                    }
                }
                catch (Exception)
                {
                }
            };
            Task.Factory.StartNew(action);
        }

        private bool TryWriteLogToService(string log, int uid)
        {
            var uri = LoggingEndpoint;
            if (Environment.UserDomainName == "DRANEREL")
            {
                uri += $"/usage/internal";
            }
            else
            {
                uri += $"/usage";
            }
            uri += "?userid=" + uid + "&version=" + JalleRio.RemoteLib.LoggerBase.GetGSVersion() + "&type=" + ApplicationName;
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(uri));
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";

            var encoder = new System.Text.UTF8Encoding();

            var bytes = encoder.GetBytes(log);
            var newStream = httpWebRequest.GetRequestStream();
            newStream.Write(bytes, 0, bytes.Length);
            newStream.Close();

            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            if (httpResponse.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Overwrites the whole ApplicationName.log file, creating the folder first if needed; a
        /// null log and I/O errors are ignored.
        /// </summary>
        private void WriteLocalLog(T log)
        {
            if (log == null)
                return;
            try
            {
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Belsavel_Systems\\logging";
                var file = dir + "\\" + ApplicationName + ".log";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                var json = DRANERELStrings.SerializeObject(log, Formatting.Indented);

                File.WriteAllText(file, json);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the deserialized log when the file holds non-empty, parseable content; otherwise
        /// a new T when createNew is true, else null. Errors reading the file are not caught here,
        /// so both callers rely on their own catch.
        /// </summary>
        private static T GetLocalLog(string filename, bool createNew)
        {
            var dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Belsavel_Systems\\logging";
            var file = dir + "\\" + filename + ".log";

            string result = null;
            if (File.Exists(file))
            {
                result = File.ReadAllText(file);
            }

            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    return DRANERELStrings.DeserializeObject<T>(result);
                }
                catch (Exception)
                {
                }
            }
            if (createNew)
            {
                return new T();
            }
            return null;
        }

        /// <summary>
        /// Keys found on one side only keep their count and keys on both sides are summed; e.g.
        /// {x:2,y:1} and {y:3,z:4} give {x:2,y:4,z:4}. Neither input is changed, and both must be
        /// non-null.
        /// </summary>
        protected static Dictionary<B, int> CombineDicts<B>(Dictionary<B, int> a, Dictionary<B, int> b)
        {
            var dict = new Dictionary<B, int>();

            dict = a.Concat(b.Where(kvp => !a.ContainsKey(kvp.Key))).ToDictionary(x => x.Key, y => y.Value);

            foreach (var kvp in a)
            {
                if (b.ContainsKey(kvp.Key))
                {
                    dict[kvp.Key] = a[kvp.Key] + b[kvp.Key];
                }
            }

            return dict;
        }
    }

    public abstract class DRANERELAppLog
    {
        public DatabaseProviders DBType;
        public int UserID;
        public DateTime LastUpload;
        public string InstallKey;

        protected DRANERELAppLog()
        {
            // Each new log gets a random non-negative user id and the current UTC time as
            // LastUpload, so a freshly created file waits 7 days before its first upload.
            UserID = new Random().Next();
            LastUpload = DateTime.UtcNow;
        }
        public string OSVersion => Environment.OSVersion.ToString();

        /// <summary>
        /// Joins the registry-derived framework version and the runtime version with a slash, e.g.
        /// "4.6/" plus the runtime version; if the registry read throws, the first part falls back
        /// to "4.0".
        /// </summary>
        public string DotNetVersion
        {
            get
            {
                try
                {
                    return GetDotNetVersion() + "/" + Environment.Version.ToString();
                }
                catch (Exception)
                {
                    return "4.0/" + Environment.Version.ToString();
                }
            }
        }

        protected static void IncrementDict<T>(Dictionary<T, int> dict, T key)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] += 1;
            }
            else
            {
                dict[key] = 1;
            }
        }

        /// <summary>
        /// Checks thresholds from highest down and returns the first version whose minimum the key
        /// meets; a key below every threshold gives "4.0".
        /// </summary>
        private static string CheckFor45DotVersion(int releaseKey)
        {
            if (releaseKey >= 393295)
                return "4.6";
            if ((releaseKey >= 379893))
                return "4.5.2";
            if ((releaseKey >= 378675))
                return "4.5.1";
            if ((releaseKey >= 378389))
                return "4.5";
            return "4.0";
        }

        /// <summary>
        /// Reads the Release value from the 32-bit registry view of the v4 Full setup key; a
        /// missing key or value gives "4.0".
        /// </summary>
        private static string GetDotNetVersion()
        {
            using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    return CheckFor45DotVersion((int)ndpKey.GetValue("Release"));
                }
                return "4.0";
            }
        }
    }
}
