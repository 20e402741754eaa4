/*
 * Converts license information to and from an encrypted JSON string, applies an imported license,
 * and builds the text shown to the user about a license. ImportLicense removes the HSIPOS 0 rows
 * from the given table and then inserts a row only for each feature the license enables, so a
 * feature turned off in the new license gets no row. It then hands the serial number and demo
 * settings to an ILicenseWriter.
 */
using JalleRio;
using JalleRio.Retrieval;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace JalleRio.Licensing
{
    /// <summary>
    /// This class supports serialization and deserialization of License Information from the Company. 
    /// </summary>
    public static class LicenseHelper
    {
        public static string SerializeAndEncrypt(LicenseInfo lic)
        {
            // Serialization writes type names and reference ids for all objects; deserialization
            // below keeps reference handling but turns type-name handling off and always targets
            // LicenseInfo.
            var serializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All, PreserveReferencesHandling = PreserveReferencesHandling.All };
            var form = Formatting.Indented;
            var serialized = HSIStrings.SerializeObject(lic, form, serializerSettings);
            var encrypted = HSIStrings.Encrypt(serialized);
            return encrypted;
        }
        public static LicenseInfo DecryptAndDeserialize(string jsonString)
        {
            // Null or empty input throws with the LicenseEmpty resource text before any
            // decryption.
            if (string.IsNullOrEmpty(jsonString))
            {
                throw new Exception(global::JalleRio.Properties.Resources.LicenseEmpty);
            }

            string decrypted = HSIStrings.Decrypt(jsonString);

            var deserializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None, PreserveReferencesHandling = PreserveReferencesHandling.All };

            return HSIStrings.DeserializeObject<LicenseInfo>(decrypted, deserializerSettings);
        }

        /// <summary>
        /// Imports a license into a PC Configuration table, and writes global settings.
        /// </summary>
        public static void ImportLicense(HSIADO ado, ILicenseWriter licenseWriter, string ucTableName, string gsUser, LicenseInfo lic)
        {
            // The old rows are deleted before the new ones are inserted.
            ado.ExecuteSQL("DELETE FROM " + ucTableName + " WHERE HSIPOS = 0");


            // A user-count row is written only for a positive count; its third value encrypts
            // "200" followed by the count, e.g. 5 users gives "2005", and its fourth is an
            // encrypted signature of the settings user, OS user, machine and current date and
            // time.
            if (lic.NumberUsers > 0)
            {
                string signature = string.Concat(gsUser, "|", Environment.UserName, "|",
                  Environment.MachineName, "|", DateTime.Now.ToShortDateString(),
                  " ", DateTime.Now.ToShortTimeString());

                string encrypted = HSIStrings.Encrypt(signature);

                ado.ExecuteSQL("INSERT into " + ucTableName + " Values (200, 0, '" + HSIStrings.Encrypt("200" + lic.NumberUsers.ToString()) + "','"
                             + encrypted + "'," + HSIStrings.DateToStr(lic.CreateDate) + ")");
            }
            // Server and offline modes each add a row with a fixed encrypted value, and only when
            // their flag is set.
            if (lic.ServerMode)
            {
                ado.ExecuteSQL("INSERT into " + ucTableName + " Values (400, 0, '" + HSIStrings.Encrypt("4006") + "',' ',0)");
            }

            if (lic.OffLineMode)
            {
                ado.ExecuteSQL("INSERT into " + ucTableName + " Values (600, 0, '" + HSIStrings.Encrypt("6008") + "',' ',0)");
            }

            // Settings are written after the table, so an exception from ExecuteSQL leaves them
            // unchanged.
            licenseWriter.WriteSerialNumber(lic.SerialNumber);
            licenseWriter.WriteDemoSettings(lic.DemoDays, lic.DemoDate);
        }

        /// <summary>
        /// Abstracts where the serial number and demo settings are saved, so ImportLicense can be
        /// given another target.
        /// </summary>
        public interface ILicenseWriter
        {
            void WriteSerialNumber(string serialnumber);
            void WriteDemoSettings(int demoDays, DateTime demoDate);
        }

        /// <summary>
        /// Stores the serial number and demo settings through HSISettings.
        /// </summary>
        public class LegacyLicenseWriterShim : ILicenseWriter
        {
            readonly HSISettings settings;
            public LegacyLicenseWriterShim(HSISettings settings)
            {
                this.settings = settings;
            }
            public void WriteDemoSettings(int demoDays, DateTime demoDate)
            {
                // For positive demo days, OpenCursor gets the days from a fixed base date to
                // demoDate, rounded to a whole number, then a dot, then demoDays plus a constant,
                // e.g. 30 days gives 13284.
                if (demoDays > 0)
                {
                    int nTemp = Convert.ToInt32((demoDate - new DateTime(2000, 1, 1)).TotalDays);

                    settings.SaveSetting(false, SettingsSections.DataBase, SettingsKeys.OpenCursor,
                          nTemp.ToString() + "." + (13254 + demoDays).ToString());
                    // SQLLevel gets "1." plus the current day of the month; the non-demo branch
                    // clears OpenCursor and writes "T" plus the day.
                    settings.SaveSetting(false, SettingsSections.DataBase, SettingsKeys.SQLLevel,
                         "1." + DateTime.Now.Day.ToString());
                }
                else
                {
                    settings.SaveSetting(false, SettingsSections.DataBase, SettingsKeys.OpenCursor, string.Empty);
                    settings.SaveSetting(false, SettingsSections.DataBase, SettingsKeys.SQLLevel,
                          "T" + DateTime.Now.Day.ToString());
                }
            }

            public void WriteSerialNumber(string serialnumber)
            {
                settings.SaveSetting(false, SettingsSections.SerialNumber,
                       SettingsKeys.SerialNumber, serialnumber);
            }
        }

        /// <summary>
        /// Builds a string to display notes to the user about their license information, given the license information and a filename.
        /// </summary>
        public static string BuildDisplayString(LicenseInfo lic, string fileName)
        {
            string sMsg = string.Empty;
            sMsg = "License file                '" + fileName + "'\r\n";
            sMsg += "Create Date               " + lic.CreateDate.ToShortDateString() + "\r\n\r\n";
            sMsg += "Serial Number           " + lic.SerialNumber + "\r\n";
            sMsg += "Total Users                " + lic.NumberUsers.ToString() + "\r\n";
            sMsg += "Server Mode             " + lic.ServerMode.ToString() + "\r\n";
            sMsg += "Allow Offline            " + lic.OffLineMode.ToString() + "\r\n";
            if (lic.DemoDays == 0)
                sMsg += "Demo Mode             False";
            else
            {
                sMsg += "Demo Mode             True\r\n";
                sMsg += "Demo Days               " + lic.DemoDays.ToString() + "\r\n";
                sMsg += "Demo Start Date      " + lic.DemoDate.ToShortDateString();
            }
            return sMsg;
        }

        /// <summary>
        /// Builds a message string to display to the user comparing the new license to their existing license info
        /// </summary>
        /// <param name="forAudit">Should return a message for auditing purposes if this is true</param>
        public static string BuildCompareString(LicenseInfo lic, HSIUC uc, ILicenseInformation settings, bool forAudit)
        {
            string sMsg = string.Empty;
            if (forAudit)
                sMsg = "Your license information was updated.\r\n\r\nPrevious License information:\r\n";
          else
                sMsg = "Do you wish to update your license information?\r\n\r\nExisting License information:\r\n";

            sMsg += "Create Date               " + uc.GetCreateDate().ToShortDateString() + "\r\n";
            sMsg += "Serial Number           " + settings.SerialNumber + "\r\n";
            sMsg += "Total Users                " + uc.TotalLicenses().ToString() + "\r\n";
            sMsg += "Server Mode             " + uc.ServerMode().ToString() + "\r\n";
            sMsg += "Allow Offline            " + uc.OfflineAllowed().ToString() + "\r\n";
            // Existing demo state comes from settings.IsDemoMode and its message rather than from
            // a day count.
            if (settings.IsDemoMode)
            {
                sMsg += "Demo Mode             True\r\n";
                sMsg += settings.DemoMessage() + "\r\n";
            }
            else
                sMsg += "Demo Mode             False";

            sMsg += "\r\n\r\nNew License information:\r\n";
            sMsg += "Create Date               " + lic.CreateDate.ToShortDateString() + "\r\n";
            sMsg += "Serial Number           " + lic.SerialNumber + "\r\n";
            sMsg += "Total Users                " + lic.NumberUsers.ToString() + "\r\n";
            sMsg += "Server Mode             " + lic.ServerMode.ToString() + "\r\n";
            sMsg += "Allow Offline            " + lic.OffLineMode.ToString() + "\r\n";
            if (lic.DemoDays == 0)
                sMsg += "Demo Mode             False";
            else
            {
                sMsg += "Demo Mode             True\r\n";
                sMsg += "Demo Days               " + lic.DemoDays.ToString() + "\r\n";
                sMsg += "Demo Start Date      " + lic.DemoDate.ToShortDateString();
            }
            return sMsg;
        }
    }
}
