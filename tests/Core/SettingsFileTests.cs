using System;
using System.IO;
using JalleRio;
using JalleRio.Settings;
using NLog;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// INI files through the Windows API replacement, the local JSON settings and the
    /// log set-up. Local application data is pointed at a temporary folder for the test.
    /// </summary>
    public class SettingsFileTests
    {
        private static string NewFolder(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "spc_test_" + name);
            // Leftovers from an earlier run are removed, since the tests compare whole file
            // contents.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void IniFilesAreReadAndWrittenWithCaseInsensitiveNames()
        {
            string folder = NewFolder("la_ini");
            // A backslash path, read back below at the platform path, so INIFile accepts either
            // separator.
            var ini = new INIFile(folder + "\\a.ini");
            Assert.True(ini.Write("Sec", "Key", "v1"));
            ini.Write("Sec", "Count", 5);
            ini.Write("Two", "Flag", true);
            // Section and key names match without regard to case. This overwrites Key in Sec and
            // keeps the first spelling of both names.
            ini.Write("SEC", "KEY", "v2");

            // Lines end with \n, booleans are written in lower case, and there are no blank lines
            // between sections.
            Assert.Equal("[Sec]\nKey=v2\nCount=5\n[Two]\nFlag=true\n", File.ReadAllText(Path.Combine(folder, "a.ini")));
            Assert.Equal("v2", ini.ReadString("sec", "key"));
            Assert.Equal(5, ini.ReadInt("Sec", "count"));
            Assert.True(ini.ReadBool("two", "FLAG"));
            Assert.True(ini.HasSection("two"));
            string[] section;
            Assert.True(ini.GetSection("SEC", out section));
            Assert.Equal(new[] { "Key=v2", "Count=5" }, section);

            // An empty value keeps the key and reads back as "".
            ini.Write("Sec", "Key", "");
            Assert.Equal("", ini.ReadString("Sec", "Key"));
            Assert.False(ini.GetSection("None", out section));
            // A missing file gives "" instead of throwing.
            Assert.Equal("", INIFile.ReadValue("Sec", "Key", folder + "\\missing.ini"));

            string current = Environment.CurrentDirectory;
            try
            {
                // CMSFile works on cms.ini in the current directory. That directory is
                // process-wide, which is why it is restored in finally.
                Environment.CurrentDirectory = folder;
                CMSFile.WriteValue("config_path", "/data/cfg");
                Assert.Equal("/data/cfg", CMSFile.ReadValue("CONFIG_PATH"));
                Assert.True(File.Exists(Path.Combine(folder, "cms.ini")));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void LocalSettingsAndTheLogLiveUnderLocalApplicationData()
        {
            string folder = NewFolder("la_local");
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // XDG_DATA_HOME moves local application data into the test folder. It is process-wide,
            // so it is restored in finally.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            try
            {
                var saved = new LocalGSSettings { User_Name = "BOB", EmailFormat_Last = 1 };
                saved.Save();
                Assert.Equal(Path.Combine(folder, "Belsavel_Systems", "usershared.settings"), saved.FullSettingsPath);
                // Keys are written in lower case.
                Assert.Contains("\"user_name\": \"BOB\"", File.ReadAllText(saved.FullSettingsPath));
                var loaded = new LocalGSSettings();
                Assert.Equal("BOB", loaded.User_Name);
                Assert.Equal(1, loaded.EmailFormat_Last);
                // A setting that was never saved keeps its default, true.
                Assert.True(loaded.IncludeAttachment_Last);
                File.WriteAllText(saved.FullSettingsPath, "{ not json");
                // JSON that cannot be read makes Load return false and leaves the loaded values as
                // they were.
                Assert.False(loaded.Load());
                Assert.Equal("BOB", loaded.User_Name);

                string log = Path.Combine(folder, "Belsavel_Systems", "logging", "diagnostics.log");
                // Only the db logger is written, and only at Info and above.
                LogConfiguration.Init(new[] { "--LogLevel=Info", "-logfilter=db" });
                Assert.False(LogConfiguration.Debug);
                LogManager.GetLogger("db").Info("db line");
                LogManager.GetLogger("startup").Info("startup line");
                LogManager.GetLogger("db").Debug("db debug");
                LogManager.Flush();
                string text = File.ReadAllText(log);
                Assert.Contains("|Info|db|db line", text);
                Assert.DoesNotContain("startup line", text);
                Assert.DoesNotContain("db debug", text);

                // logdbqueries logs every statement, and a failed one with its stack trace.
                LogConfiguration.Init(new[] { "logdbqueries" });
                Assert.True(LogConfiguration.Debug);
                // The failing statement does not throw here; it only goes to the log.
                new TestDb("la_log").Ado.ExecuteSQL("select nope");
                LogManager.Flush();
                text = File.ReadAllText(log);
                Assert.Contains("|Debug|db|select nope", text);
                Assert.Contains("Stacktrace:", text);
            }
            finally
            {
                // Clearing the NLog configuration keeps later tests from writing into this folder.
                LogManager.Configuration = null;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }
        }
    }
}
