/*
 * Locates and reads the program's INI-style settings, built on the command-line parser so that
 * arguments can override file values. The constructor picks a shared folder: the Redirect
 * argument, else the folder named in redirect.dranerel, else a common application-data folder. It
 * also picks an optional per-user subfolder named after the Windows user, and records any error
 * instead of throwing. Most values come from settings.dranerel, read from the user folder first,
 * then the shared folder, then a built-in default, and several are cached on first use. Connection
 * entries are decrypted into parallel name and provider lists, and the user name and machine ID
 * are mirrored into local user settings.
 */
using JalleRio.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace JalleRio
{
   public class DRANERELSettings : CommandArgParser, ISettingsProvider
   {
      const string settingsFileName = "settings.dranerel";
      const string redirectName = "redirect.dranerel";

      /// <summary>
      /// Set only by the constructor and read through HasError, with the text kept in errorMessage.
      /// </summary>
      bool error;
      /// <summary>
      /// Set only when ConnectionName is first computed, so it stays false until then.
      /// </summary>
      bool selectConnectionAtRuntime = false;
      string sharedPath;
      string userPath;
      bool userPathExists;
      /// <summary>
      /// A null value in this field or the cache fields below means not loaded yet; the matching
      /// property fills the field on first use and keeps it.
      /// </summary>
      string currentConnStrName;
      string currentConnStr;
      string dranerelCFGName = null;
      string dranerelUCName = null;
      string dranerelAuditName = null;
      string configPath = null;
      string redirectPath = null;

      string errorMessage = string.Empty;


      /// <summary>
      /// A null args array is replaced by an empty one so the base parser can loop over it.
      /// </summary>
      public DRANERELSettings(string[] args = null) : base(args ?? new string[] { })
      {
         // Must be set before RedirectPath is read below, because that property reads
         // redirect.dranerel from this folder.
         redirectPath = commonAppPath();

         log.Info("Redirect.dranerel path: " + redirectPath);

         string fallbackPath = "";
         sharedPath = CommandArg(CmdLineArg.Redirect);

         // Strips one trailing backslash only from paths longer than three characters, so C:\cfg\
         // becomes C:\cfg while C:\ is left alone here.
         if (sharedPath.Length > 3 && sharedPath.EndsWith("\\"))
         {
            sharedPath = sharedPath.Substring(0, sharedPath.Length - 1);
         }

         // A Redirect argument that names a missing folder is ignored. fallbackPath remembers the
         // folder chosen from the redirect file so the error message can mention it.
         if (sharedPath.Length == 0 || !Directory.Exists(sharedPath))
         {
            sharedPath = RedirectPath; // Check redirect.dranerel
            fallbackPath = sharedPath;
         }

         if (sharedPath.Length == 0)
         {
            sharedPath = redirectPath; // Use default redirect path
         }

         // Removes any remaining trailing backslash so that the path + "\\" + name joins used
         // throughout never produce a double backslash.
         if (sharedPath.Length > 0 && sharedPath.Substring(sharedPath.Length - 1, 1) == "\\")
         {
            sharedPath = sharedPath.Substring(0, sharedPath.Length - 1);
         }

         log.Info("Shared config path: " + sharedPath);

         // Whether the per-user folder exists is checked once here, so a folder created later is
         // not seen by this instance.
         userPath = sharedPath + "\\" + System.Environment.UserName;
         log.Info("User config path: " + userPath);
         userPathExists = Directory.Exists(userPath);

         // Errors are checked in order: a missing folder, then a missing settings file, then an
         // empty serial number. Only the first failure is reported.
         error = !Directory.Exists(sharedPath);
         if (error)
         {
            errorMessage = DRANERELStrings.GetResourceString(Properties.Resources.DirectoryNotFound, sharedPath);
         }
         else
         {
            error = !File.Exists(sharedPath + "\\" + settingsFileName);
            if (error)
            {
               errorMessage = DRANERELStrings.GetResourceString(Properties.Resources.FileNotFound, sharedPath + "\\" + settingsFileName);

               if (fallbackPath.Length > 0 && fallbackPath != sharedPath)
               {
                  errorMessage += "\r\n\r\nThe system automatically switched to the default settings folder because the original redirect folder does not exist: " + fallbackPath + "\r\nHint: check the VirtualStore folder.";
               }
            }   
         }

         if (!error)
         {
            log.Info("Serial number: " + SerialNumber);
            if (SerialNumber.Length == 0)
            {
               error = true;
               errorMessage = Properties.Resources.SerialNumberFailed;
            }
         }
      }

      /// <summary>
      /// On Windows NT-family systems of major version 5 or later, this is the common application
      /// data folder plus a fixed subfolder. Otherwise it is the windir variable, or an empty
      /// string when that variable is unset.
      /// </summary>
      private string commonAppPath()
      {
         var OS = Environment.OSVersion;
         return (OS.Platform == PlatformID.Win32NT && OS.Version.Major >= 5)
            ? System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Belsavel Systems"
            : Environment.GetEnvironmentVariable("windir") ?? string.Empty;
      }

      /// <summary>
      /// True when OpenCursor has any value at all or when SQLLevel parses as a number. Both are
      /// read from the shared settings file only.
      /// </summary>
      public bool IsDemoMode
      {
         get {
            string openValue = iniReadValue(SettingsSections.DataBase, SettingsKeys.OpenCursor, sharedPath);
            string level = iniReadValue(SettingsSections.DataBase, SettingsKeys.SQLLevel, sharedPath);
            double test;
            if (openValue.Length == 0 && !double.TryParse(level, out test)) {
               return false;
            } else {
               return true;
            }
         }
      }

      /// <summary>
      /// OpenCursor must be numeric and have a '.' with at least four characters before it and at
      /// least five after it. Example: 1000.13284 gives 13284 + 1000 - 13254 = 1030, minus the days
      /// elapsed since the code's base date. That equals DemoStart plus DemoDayCount, counted from
      /// today. Returns null when the value does not fit this format.
      /// </summary>
      public int? DemoDaysLeft
      {
         get
         {
            string openValue = iniReadValue(SettingsSections.DataBase, SettingsKeys.OpenCursor, sharedPath);
            double test;
            if (double.TryParse(openValue, out test))
            {
               long pos = openValue.IndexOf('.');
               if (pos > 3 && pos < openValue.Length-5)
               {
                  long days1;
                  long.TryParse(openValue.Substring(0, (int)pos), out days1);
                  long days2;
                  long.TryParse(openValue.Substring((int)pos + 1), out days2);
                  days2 += days1 - 13254;
                  TimeSpan now = DateTime.Now - new DateTime(2000, 1, 1);
                  return (int)(days2 - now.Days);
               }
            }
            return null;
         }
      }

      /// <summary>
      /// Returns the folder only when it exists, so a stale entry in redirect.dranerel falls
      /// through to the default path in the constructor.
      /// </summary>
      public string RedirectPath
      {
         get
         {
            string path = iniReadValue(SettingsSections.Redirect, SettingsKeys.Redirect, redirectPath, redirectName);
            if (path.Length > 0 && Directory.Exists(path))
            {
               return path;
            }
            return string.Empty;
         }
      }

      public string SerialNumber
      {
         get
         {
            return iniReadValue(SettingsSections.SerialNumber, SettingsKeys.SerialNumber, sharedPath);
         }
      }

      public bool UseSystemUsername
      {
         get
         {
            // Only the text true, ignoring case, turns this on.
            return iniReadValue(SettingsSections.System, SettingsKeys.RequireNetworkID, sharedPath).ToLower() == "true";
         }
      }

      public string OverridePath { get; set; }

      /// <summary>
      /// Depends on ConnectStrings and ProviderStrings having the same length and order. The first
      /// entry starting with the name and '=' (ignoring case) decides, so a user entry hides a
      /// shared entry of the same name.
      /// </summary>
      public string ProviderName
      {
         get
         {
            string name = ConnectionName;
            string[] connList = ConnectStrings();
            string[] providerList = ProviderStrings();
            for (int i = 0; i<connList.Length; i++)
            {
               int stringPos = connList[i].ToLower().IndexOf(name.ToLower() + "=");
               if (stringPos == 0)
               {
                  return providerList[i];
               }
            }
            return string.Empty;
         }
      }

      public string ConnectionString
      {
         get
         {
            // Cached until SetCurrentName clears it or SetCurrentConnStr replaces it. Example: the
            // entry Main=Data Source=x with the name main yields Data Source=x, because only the
            // name and the first '=' are cut off.
            if (currentConnStr == null)
            {
               currentConnStr = string.Empty;
               string name = ConnectionName;
               string[] connList = ConnectStrings();
               foreach (string nameStr in connList)
               {
                  int stringPos = nameStr.ToLower().IndexOf(name.ToLower() + "=");
                  if (stringPos == 0)
                  {
                     currentConnStr = nameStr.Substring(name.Length + 1);
                     break;
                  }
               }
            }
            return currentConnStr;
         }
      }

      /// <summary>
      /// The name is checked, ignoring case, before both lookups. Both out values are null when the
      /// name is empty or unknown.
      /// </summary>
      public bool TryGetConnection(string connectionName, out string connectionStr, out string providerName)
      {
         List<string> list = this.ConnectionNameList();

         if (!string.IsNullOrEmpty(connectionName) && list.Contains(connectionName, StringComparer.OrdinalIgnoreCase))
         {
            providerName = this.SelectedDataProvider(connectionName);
            connectionStr = this.SelectedConnectString(connectionName);
            return true;
         }

         connectionStr = null;
         providerName = null;
         return false;
      }

      /// <summary>
      /// Local user settings win; otherwise the name comes from the remote-session file or from
      /// redirect.dranerel.
      /// </summary>
      public string Username
      {
         get
         {
            if (!string.IsNullOrEmpty(UserLocalSettings.User_Name))
               return UserLocalSettings.User_Name;

            string userName;
            if (DRANERELStrings.IsRemoteSession()) {
               userName = CMSFile.ReadValue("user_name"); // For RDP users without a redirect.dranerel on their machine
            } else {
               userName = iniReadValue(SettingsSections.Redirect, SettingsKeys.User_Name, redirectPath, redirectName);
            }

            // Going through the setter copies the name into local settings and writes it back to
            // its source as well.
            if (!string.IsNullOrEmpty(userName))
               Username = userName; // Save it locally in UserLocalSettings

            return userName;
         }
         // Updates local settings first, then writes the same value to the remote-session file or
         // to redirect.dranerel.
         set
         {
            UserLocalSettings.User_Name = value;
            UserLocalSettings.Save();

            if (DRANERELStrings.IsRemoteSession()) {
               CMSFile.WriteValue("user_name", value);
            } else {
               // Save it to allow others to use the last logged in username (don't stress if this fails - its only for convenience)
               iniWriteValue(SettingsSections.Redirect, SettingsKeys.User_Name, value, redirectPath, redirectName);
            }
         }
      }

      public string LastUser
      {
         get {

            if (!string.IsNullOrEmpty(UserLocalSettings.User_Last))
               return UserLocalSettings.User_Last;

            if (DRANERELStrings.IsRemoteSession()) {
               return CMSFile.ReadValue("user_last"); // For RDP users without a redirect.dranerel on their machine
            } else {
               return iniReadValue(SettingsSections.Redirect, SettingsKeys.User_Last, redirectPath, redirectName);
            }
         }
         // Unlike Username, this setter only updates local settings.
         set
         {
            UserLocalSettings.User_Last = value;
            UserLocalSettings.Save();
         }
      }

      public string ConfigTableName
      {
         get
         {
            // Lookup order is the user settings file, then the shared file, then the built-in
            // HSICFG. The result is cached for the life of the object.
            if (dranerelCFGName == null)
            {
               dranerelCFGName = string.Empty;
               if (userPathExists)
               {
                  dranerelCFGName = iniReadValue(SettingsSections.TableNames, SettingsKeys.HSICFG, userPath);
               }
               if (dranerelCFGName.Length == 0)
               {
                  dranerelCFGName = iniReadValue(SettingsSections.TableNames, SettingsKeys.HSICFG, sharedPath);
               }
               if (dranerelCFGName.Length == 0)
               {
                  dranerelCFGName = "HSICFG";
               }
            }
            return dranerelCFGName;
         }
      }

      public string UCTableName
      {
         get
         {
            // Unlike the other table names, this one is read from the shared file only, with HSIUC
            // as the default.
            if (dranerelUCName == null)
            {
               dranerelUCName = iniReadValue(SettingsSections.TableNames, SettingsKeys.HSIUC, sharedPath);
               if (dranerelUCName.Length == 0)
               {
                  dranerelUCName = "HSIUC";
               }
            }
            return dranerelUCName;
         }
      }

      public string AuditTableName
      {
         get
         {
            // Uses the same user-then-shared-then-default order as ConfigTableName.
            if (dranerelAuditName == null)
            {
               dranerelAuditName = string.Empty;
               if (userPathExists)
               {
                  dranerelAuditName = iniReadValue(SettingsSections.TableNames, SettingsKeys.AUDITTRL, userPath);
               }
               if (dranerelAuditName.Length == 0)
               {
                  dranerelAuditName = iniReadValue(SettingsSections.TableNames, SettingsKeys.AUDITTRL, sharedPath);
               }
               if (dranerelAuditName.Length == 0)
               {
                  dranerelAuditName = "AUDITTRL";
               }
            }
            return dranerelAuditName;
         }
      }

      /// <summary>
      /// The ID depends on GetPhysIDMode, and every mode except PhysID gets RemoteSessionID
      /// appended. PhysID mode has no case label of its own, so it goes through the MAC address
      /// branch.
      /// </summary>
      public string PhysID
      {
		    get
		    {
			   string physID = string.Empty;

            var mode = this.GetPhysIDMode();
            switch (mode)
            {
               case PhysIDMode.WorkStationID:
               case PhysIDMode.PhysIDAndSessionID:
               {
                  // An ID already stored locally or in a settings file is reused. Otherwise
                  // PhysIDAndSessionID uses the machine name and WorkStationID generates an ID.
                  // The result is saved, so later calls return the same ID.
                  physID = PhysIDFromIni();
                  if (physID.Length == 0)
                  {
                     if (mode == PhysIDMode.PhysIDAndSessionID)
                     {
                        physID = System.Environment.MachineName;
                     }
                     else
                     {
                        physID = string.Empty;
                     }

                     if (physID.Length == 0)
                     {
                        // The mode number, a T and the first ten hex digits of the current tick
                        // count are cut into six two-character groups joined by colons. Example:
                        // 1T08DC12AB34 becomes 1T:08:DC:12:AB:34.
                        string tstr = ((int)mode).ToString() + "T" + DateTime.Now.Ticks.ToString("X10").Substring(0, 10).PadLeft(10, '0');
                        for (int i = 0; i < 6; i++)
                        {
                           if (i > 0)
                           {
                              physID += ":";
                           }
                           physID += tstr.Substring(i * 2, 2);
                        }
                     }

                     PhysIDToIni(physID);
                  }
                  break;
               }

               case PhysIDMode.MACAddress:
               default:
               {
				          // Without a MAC address, a stored ID is reused only if it is 17
				          // characters long and starts with TC, which is the shape of the IDs
				          // generated below.
				          physID = DRANERELStrings.GetMACAddress();
                  if (physID == "") {
                     physID = PhysIDFromIni();
                     if (physID.Length == 17) {
                        if (!physID.StartsWith("TC")) {
                           physID = "";
                        }
                     } else {
                        physID = "";
                     }
                  }

                  if (physID == "") {
                     // Same grouping as above with a TC prefix, for example TC:08:DC:12:AB:34. Six
                     // pairs and five colons give the 17 characters checked above.
                     string tstr = "TC" + DateTime.Now.Ticks.ToString("X10").Substring(0, 10).PadLeft(10, '0');
                     for (int i = 0; i < 6; i++) {
                        if (i > 0) {
                           physID += ":";
                        }
                        physID += tstr.Substring(i * 2, 2);
                     }
                     PhysIDToIni(physID);
                  }
                  break;
               }
            }
            if (mode != PhysIDMode.PhysID)
            {
               physID += DRANERELStrings.RemoteSessionID();
            }
  			return physID;
		    }
      }

      /// <summary>
      /// The default is 30. A non-numeric or negative value falls back to 30, while 0 is accepted
      /// as given.
      /// </summary>
      public int QueryTimeout
      {
         get
         {
            int timeout = 30;
            string test = iniReadValue(SettingsSections.System, SettingsKeys.QueryTimeout, sharedPath);

            if (test.Length > 0)
            {
               int dflt = timeout;
               if (int.TryParse(test, out timeout))
               {
                  if (timeout < 0)
                  {
                     timeout = 30;
                  }
               }
               else
               {
                  timeout = dflt;
               }
            }
            return timeout;
        }
      }

      /// <summary>
      /// OverridePath, when set, is returned trimmed and is never cached. Otherwise config_path is
      /// read once from the remote-session file, and a backslash is appended when it is longer than
      /// two characters, so C:\cfg becomes C:\cfg\.
      /// </summary>
      public string ConfigPath
      {
         get
         {
            if (!string.IsNullOrEmpty(OverridePath))
               return OverridePath.Trim();

            if (configPath == null)
            {
               configPath = CMSFile.ReadValue("config_path").Trim();

               if (configPath.Length > 2 && !configPath.EndsWith("\\"))
               {
                  configPath += "\\";
               }
            }

            return configPath;
         }
      }

      /// <summary>
      /// Returns the user folder when it existed at construction, else the shared folder.
      /// </summary>
      public string SettingsPath
      {
         get
         {
            if (userPathExists)
            {
               return userPath;
            }
            else
            {
               return sharedPath;
            }
         }
      }

      /// <summary>
      /// Looked up once, in this order: the ConnectString argument, then the user file, then the
      /// shared file. The value [iList] turns on runtime selection and leaves the name empty.
      /// </summary>
      public string ConnectionName
      {
         get
         {
            if (currentConnStrName == null)
            {
               string nameStr = CommandArg(CmdLineArg.ConnectString);
               if (nameStr.Length == 0 && userPathExists)
               {
                  nameStr = iniReadValue(SettingsSections.CurrentConnection, SettingsKeys.CurrentConnectString, userPath);
               }
               if (nameStr.Length == 0)
               {
                  nameStr = iniReadValue(SettingsSections.CurrentConnection, SettingsKeys.CurrentConnectString, sharedPath);
               }
           
               selectConnectionAtRuntime = nameStr == "[iList]";
               if (selectConnectionAtRuntime)
               {
                  currentConnStrName = string.Empty;
               }
               else
               {
                  currentConnStrName = nameStr;
               }
            }
            return currentConnStrName;
         }
      }

      /// <summary>
      /// Names come in user-then-shared order and are not de-duplicated, so a name defined in both
      /// files appears twice.
      /// </summary>
      public List<string> ConnectionNameList()
      {
         List<string> nameList = new List<string>();
         string[] connList = ConnectStrings();
         int equalPos;
         string name;
         foreach (string nameStr in connList)
         {
            equalPos = nameStr.IndexOf('=');
            if (equalPos > -1)
            {
               name = nameStr.Substring(0, equalPos);
               nameList.Add(name);
            }
         }
         return nameList;
      }

      public bool HasError()
      {
         return error;
      }

      public string ErrorMessage()
      {
         return errorMessage;
      }

      /// <summary>
      /// Returns the base date plus the number before the '.', or DateTime.MaxValue when OpenCursor
      /// does not fit the format described at DemoDaysLeft. Example: 1000.13284 gives the base date
      /// plus 1000 days.
      /// </summary>
      public DateTime DemoStart
      {
         get
         {
            string openValue = iniReadValue(SettingsSections.DataBase, SettingsKeys.OpenCursor, sharedPath);
            double test;
            if (double.TryParse(openValue, out test))
            {
               long pos = openValue.IndexOf('.');
               if (pos > 3 && pos < openValue.Length - 5)
               {
                  long days;
                  long.TryParse(openValue.Substring(0, (int)pos), out days);
                  return new DateTime(2000, 1, 1) + TimeSpan.FromDays(days);
               }
            }
            return DateTime.MaxValue;
         }
      }

      /// <summary>
      /// Returns the number after the '.' minus 13254, or -1 when the format does not fit;
      /// 1000.13284 gives 30.
      /// </summary>
      public int DemoDayCount
      {
         get
         {
            string openValue = iniReadValue(SettingsSections.DataBase, SettingsKeys.OpenCursor, sharedPath);
            double test;
            if (double.TryParse(openValue, out test))
            {
               long pos = openValue.IndexOf('.');
               if (pos > 3 && pos < openValue.Length - 5)
               {
                  long days1;
                  long.TryParse(openValue.Substring((int)pos + 1), out days1);
                  return (int)(days1 - 13254);
               }
            }
            return -1;
         }
      }

      /// <summary>
      /// Always updates the in-memory name and drops the cached connection string. The name is
      /// written to settings unless runtime selection is on and overrideRuntimeSelection is false;
      /// in that case true is returned without writing.
      /// </summary>
      public bool SetCurrentName(bool storeForUser, string name, bool overrideRuntimeSelection)
      {
         currentConnStrName = name;
         currentConnStr = null;
         if (!selectConnectionAtRuntime || overrideRuntimeSelection )
         {
            return SaveSetting(storeForUser, SettingsSections.CurrentConnection, SettingsKeys.CurrentConnectString, name);
         }
         else
         {
            return true; // do nothing!
         }
      }

      /// <summary>
      /// Meaningful only after ConnectionName has been read, since that is where the flag gets set.
      /// </summary>
      public bool SelectConnectAtRuntime()
      {
         return selectConnectionAtRuntime;
      }

      /// <summary>
      /// Replaces the cached value returned by ConnectionString until the next call to
      /// SetCurrentName.
      /// </summary>
      public void SetCurrentConnStr(string connStr)
      {
         currentConnStr = connStr;
      }

		/// <summary>
		/// Local settings are checked first. A remote session in PhysID mode then reads the
		/// remote-session file, and every other case reads redirect.dranerel. A non-empty result is
		/// copied into local settings, so later calls stop at the first check.
		/// </summary>
		public string PhysIDFromIni()
		{
         if (!string.IsNullOrEmpty(UserLocalSettings.PhysID))
            return UserLocalSettings.PhysID;

         string physID = string.Empty;

         if (DRANERELStrings.IsRemoteSession() && this.GetPhysIDMode() == PhysIDMode.PhysID) // Local PhysID mode
         {
            physID = CMSFile.ReadValue("physid"); // For RDP users without a redirect.dranerel on their machine
         }
         else
         {
            physID = iniReadValue(SettingsSections.Redirect, SettingsKeys.PhysID, redirectPath, redirectName); // Shared PhysID
         }

         if (!string.IsNullOrEmpty(physID))
            this.PhysIDToIni(physID); // Save it locally in UserLocalSettings

         return physID;
		}

      public void PhysIDToIni(string physid)
		{
         UserLocalSettings.PhysID = physid;
         UserLocalSettings.Save();
		}

      /// <summary>
      /// Reads ComputerName from the user file, then the shared file, defaulting to 0. Any integer
      /// is cast to PhysIDMode even if it names no member; such a value then takes the default
      /// branch in PhysID. Non-numeric text gives MACAddress.
      /// </summary>
      public PhysIDMode GetPhysIDMode()
		{
			string test = string.Empty;
			if (userPathExists)
			{
				test = iniReadValue(SettingsSections.System, SettingsKeys.ComputerName, userPath);
			}
			if (test.Length == 0)
			{
				test = iniReadValue(SettingsSections.System, SettingsKeys.ComputerName, sharedPath);
			}
         if (test.Length == 0)
         {
            test = "0";
         }
         try
         {
            return (PhysIDMode)Convert.ToInt32(test);
         }
         catch (Exception)
         {
            return PhysIDMode.MACAddress;
         }
		}
	
		/// <summary>
		/// num is both the default and the result. It stays unchanged when the setting is missing
		/// or not an integer, and any value below 1 becomes 1.
		/// </summary>
		public void RowSetSize(ref int num)
		{
			string test = iniReadValue(SettingsSections.System, SettingsKeys.RowSetSize, sharedPath);
			if (test.Length > 0)
			{
				int dflt = num;
				if (int.TryParse(test, out num))
				{
					if (num < 1)
					{
						num = 1;
					}
				}
				else
				{
					num = dflt;
				}
			}
		}


      /// <summary>
      /// Writes the folder into redirect.dranerel only when the folder exists, and returns false
      /// otherwise.
      /// </summary>
      public bool SaveRedirectPath(string path)
      {
         bool success = false;
         if (Directory.Exists(path))
         {
            success = iniWriteValue(SettingsSections.Redirect, SettingsKeys.Redirect, path, redirectPath, redirectName);
         }
         return success;
      }

      /// <summary>
      /// Reads the user file, then the shared file, then falls back to SPC; IndexTablespace follows
      /// the same order.
      /// </summary>
      public string DataTablespace()
      {
         string tablespace = string.Empty;
         if (userPathExists)
         {
            tablespace = iniReadValue(SettingsSections.Oracle, SettingsKeys.Data_Tablespace, userPath);
         }
         if (tablespace.Length == 0)
         {
            tablespace = iniReadValue(SettingsSections.Oracle, SettingsKeys.Data_Tablespace, sharedPath);
         }
         if (tablespace.Length == 0)
         {
            tablespace = "SPC";
         }
         return tablespace;
      }

      public string IndexTablespace()
      {
         string tablespace = string.Empty;
         if (userPathExists)
         {
            tablespace = iniReadValue(SettingsSections.Oracle, SettingsKeys.Index_Tablespace, userPath);
         }
         if (tablespace.Length == 0)
         {
            tablespace = iniReadValue(SettingsSections.Oracle, SettingsKeys.Index_Tablespace, sharedPath);
         }
         if (tablespace.Length == 0)
         {
            tablespace = "SPC";
         }
         return tablespace;
      }


      /// <summary>
      /// Writes to the user folder only when asked to and when that folder existed at construction;
      /// otherwise the shared settings file is changed.
      /// </summary>
      public bool SaveSetting(bool storeForUser, SettingsSections section, SettingsKeys key, string value)
      {
         string path;
         if (storeForUser && userPathExists)
         {
            path = userPath;
         }
         else
         {
            path = sharedPath;
         }

         return iniWriteValue(section, key, value, path, settingsFileName);

      }
      /// <summary>
      /// Uses the same folder choice as the overload above, for keys that are not in SettingsKeys.
      /// </summary>
      public bool SaveSetting(bool storeForUser, SettingsSections section, string key, string value)
      {
         string path;
         if (storeForUser && userPathExists)
         {
            path = userPath;
         }
         else
         {
            path = sharedPath;
         }

         return iniWriteValue(section, key, value, path, settingsFileName);
      }

      /// <summary>
      /// Fills exactly the same slots as ConnectStrings, with user entries first and shared entries
      /// after them. An index found in one list therefore picks the matching entry in the other.
      /// </summary>
      private string[] ProviderStrings()
      {
         string[] userList = new string[0];

         if (userPathExists)
         {
            userList = iniReadSection(SettingsSections.ConnectStrings, userPath);
         }

         string[] sharedList = iniReadSection(SettingsSections.ConnectStrings, sharedPath);

         if (sharedList == null && (userList == null || userList.Length == 0))
         {
            return new string[] { };
         }
         else
         {
            string[] returnlist = new string[sharedList.Length + userList.Length];
            string decoded;
            for (int pos = 0; pos < userList.Length; pos++)
            {
               int equalPos = userList[pos].IndexOf('=');
               if (equalPos > -1)
               {
                  try
                  {
                     // Only the text after the first '=' is decrypted. A value that fails to
                     // decrypt becomes ? so the rest of the list is still built.
                     decoded = DRANERELStrings.Decrypt(userList[pos].Substring(equalPos + 1));
                  }
                  catch (Exception) { decoded = "?"; }
                  returnlist[pos] = ConnectionStringParser.ParseDRANERELProvider(userList[pos].Substring(0, equalPos + 1) +  decoded);
               }
            }

            for (int pos = 0; pos < sharedList.Length; pos++)
            {
               int equalPos = sharedList[pos].IndexOf('=');
               if (equalPos > -1)
               {
                  try
                  {
                     decoded = DRANERELStrings.Decrypt(sharedList[pos].Substring(equalPos + 1));
                  }
                  catch (Exception) { decoded = "?"; }
                  returnlist[userList.Length + pos] = ConnectionStringParser.ParseDRANERELProvider(sharedList[pos].Substring(0, equalPos + 1) + decoded);
               }
            }
            return returnlist;
         }
      }

      /// <summary>
      /// Each entry has the form name=encrypted value; the decrypted value is rejoined with its
      /// name and then parsed. Entries without '=' leave their slot unset.
      /// </summary>
      private string[] ConnectStrings()
      {
         string[] userList = new string[0];

         if (userPathExists)
         {
            userList = iniReadSection(SettingsSections.ConnectStrings, userPath);
         }

         string[] sharedList = iniReadSection(SettingsSections.ConnectStrings, sharedPath);
         
         if (sharedList == null && (userList == null || userList.Length == 0))
         {
            return new string[] { };
         }
         else
         {
            string decoded;
            string[] returnList = new string[sharedList.Length + userList.Length];
            
               for (int pos = 0; pos < userList.Length; pos++)
               {
                  int equalPos = userList[pos].IndexOf('=');
                  if (equalPos > -1)
                  {
                     try
                     {
                        decoded = DRANERELStrings.Decrypt(userList[pos].Substring(equalPos + 1));
                     }
                     catch (Exception) { decoded = "?"; }
                     returnList[pos] = ConnectionStringParser.ParseConnectString(userList[pos].Substring(0, equalPos + 1) + decoded);
                  }
               }

            
               for (int pos=0; pos < sharedList.Length; pos++)
               {
                  int equalPos = sharedList[pos].IndexOf('=');
                  if (equalPos > -1)
                  {
                     try
                     {
                        decoded = DRANERELStrings.Decrypt(sharedList[pos].Substring(equalPos + 1));
                     }
                     catch (Exception) { decoded = "?"; }
                     returnList[userList.Length + pos] = ConnectionStringParser.ParseConnectString(sharedList[pos].Substring(0, equalPos + 1) + decoded);
                  }
               }
            return returnList;
         }
      }

      private string SelectedConnectString(string nameStr)
      {
         string[] connList = ConnectStrings();

         foreach (string nameStr1 in connList)
         {
            int stringPos = nameStr1.ToLower().IndexOf(nameStr.ToLower() + "=");
            if (stringPos == 0)
            {
               return nameStr1.Substring(nameStr.Length + 1);
            }
         }
         return string.Empty;
      }

      private string SelectedDataProvider(string nameStr)
      {
         string[] connList = ConnectStrings();
         string[] providerList = ProviderStrings();

         for (int pos = 0; pos < connList.Length; pos++)
         {
            int stringPos = connList[pos].ToLower().IndexOf(nameStr.ToLower() + "=");
            if (stringPos == 0)
            {
               return providerList[pos];
            }
         }
         return string.Empty;
      }



      /// <summary>
      /// All writes go through INIFile, with the folder and file name joined by one backslash; this
      /// is why stored folder paths have their trailing backslash removed.
      /// </summary>
      private static bool iniWriteValue(SettingsSections section, string key, string value, string path, string file)
      {
         return INIFile.WriteValue(section.ToString(), key, value, path + "\\" + file);
      }

      private static bool iniWriteValue(SettingsSections section, SettingsKeys key, string value, string path, string file)
      {
         return iniWriteValue(section, key.ToString(), value, path, file);
      }


      /// <summary>
      /// This overload always reads settings.dranerel; the four-argument overload takes the file
      /// name and is used for redirect.dranerel.
      /// </summary>
      private string iniReadValue(SettingsSections section, SettingsKeys key, string path)
      {
         return INIFile.ReadValue(section.ToString(), key.ToString(), path + "\\" + settingsFileName);
      }

      private static string iniReadValue(SettingsSections section, SettingsKeys key, string path, string file)
      {
         return INIFile.ReadValue(section.ToString(), key.ToString(), path+"\\"+file);
      }

      /// <summary>
      /// Reads every line of the named section from settings.dranerel in the given folder.
      /// </summary>
      private string[] iniReadSection(SettingsSections section, string path)
      {
         string[] ret = new string[0];
         INIFile ini1 = new INIFile(path + "\\" + settingsFileName);
         ini1.GetSection(section.ToString(), out ret);
         return ret;
      }

        

    }
}
