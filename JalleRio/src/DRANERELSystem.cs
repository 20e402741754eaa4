/*
 * Holds system-wide configuration as string key/value pairs. The constructor loads them from a
 * database config table, and typed getters fall back to built-in defaults for keys that were never
 * loaded. Update writes only to storage. It sends four keys to DRANERELSettings. For other keys it
 * deletes the row when the value equals its default, or upserts it otherwise, storing the email
 * password encrypted behind a "~~" marker. SetValue strips that marker on load, and it is the only
 * way the in-memory dictionary changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JalleRio.Retrieval;

namespace JalleRio
{
  public class DRANERELSystem
  {
    /// <summary>
    /// Cache of loaded values. It uses the default comparer, so key lookups are case-sensitive and
    /// must match the exact spelling used in defaultStr.
    /// </summary>
    private Dictionary<string, string> dictStr = new Dictionary<string, string>();
    private readonly IConfigStorage cfgManager;

    public DRANERELSystem(HSIADO ado, string configTable)
    {
      cfgManager = new ConfigDBStorage(ado, configTable);

      // Every system entry is passed through SetValue, so a key that appears twice keeps the value
      // read last.
      foreach (ConfigEntry cfgEntry in cfgManager.AllSystem())
      {
        SetValue(cfgEntry.DRANERELKey, cfgEntry.DRANERELValue);
      }
    }

    public void SetValue(string key, string value)
    {
      // Only the email password is stored encrypted. Update marks it with a "~~" prefix, which is
      // stripped before decrypting, so the cache always holds the plain text.
      if (key == SysItem.emailpw.ToString() && value.StartsWith("~~"))
      {
        value = DRANERELStrings.Decrypt(value.Substring(2));
      }

      // Adds the key or replaces its value, so calling this again for the same key overwrites it
      // rather than throwing.
      if (dictStr.ContainsKey(key))
      {
        dictStr[key] = value;
      }
      else
      {
        dictStr.Add(key, value);
      }
    }


    public string GetStr(SysItem item) { return GetStr(item.ToString()); }

    /// <summary>
    /// A key that is neither loaded nor listed in defaultStr returns an empty string.
    /// </summary>
    public string GetStr(string key)
    {
      if (dictStr.ContainsKey(key))
      {
        return dictStr[key];
      }
      else
      {
        return defaultStr(key);
      }
    }

    public int GetInt(SysItem item) { return GetInt(item.ToString()); }

    /// <summary>
    /// With "emailport" unloaded this returns 25 from the default. A key with no default yields "",
    /// which Convert.ToInt32 rejects with a FormatException.
    /// </summary>
    public int GetInt(string key)
    {
      if (dictStr.ContainsKey(key))
      {
        return Convert.ToInt32(dictStr[key]);
      }
      else
      {
        return Convert.ToInt32(defaultStr(key));
      }
    }

    public long GetLong(string key)
    {
      if (dictStr.ContainsKey(key))
      {
        return Convert.ToInt64(dictStr[key]);
      }
      else
      {
        return Convert.ToInt64(defaultStr(key));
      }
    }

    public bool GetBool(SysItem item) { return GetBool(item.ToString()); }

    /// <summary>
    /// Convert.ToBoolean accepts "True"/"False" in any case. Any other text, including the empty
    /// default for an unlisted key, throws a FormatException.
    /// </summary>
    public bool GetBool(string key)
    {
      if (dictStr.ContainsKey(key))
      {
        return Convert.ToBoolean(dictStr[key]);
      }
      else
      {
        return Convert.ToBoolean(defaultStr(key));
      }
    }

    /// <summary>
    /// These defaults also drive Update. Writing a value equal to its default removes the stored
    /// row, so the returned strings must match exactly what callers pass.
    /// </summary>
    private string defaultStr(string key)
    {
      switch (key)
      {
        case "installsharedkey": return "";
        case "notifydate": return "0";
        case "notifylicense": return "0";
        case "notifyupdate": return "0";
        case "auditcfg": return "True";
        case "auditreasoncfg": return "False";
        case "crstartbuttons": return "127";
        case "emailport": return "25";
        case "webimageonly": return "False";
        case "webmanualdates": return "False";
        case "webcharts": return "0";
        case "webpurge": return "3";
        case "tblhsiscripts": return "HSISCRIPTS";
        case "oldscriptversioncount": return "0";
        case "enableactivedir": return "False";
        case "activedirwinauth": return "False";
        case "sendusageinfo": return "False";
        case "asksendusage": return "0";
        case "enablessl": return "False";
        case "usegen2scripts": return "True";
        case "email_override": return "2";
        case "PREVERSION142": return "False";
        case "AllowAltLoginPassword": return "False";
        default: return string.Empty;
      }
    }

    public bool Update(SysItem key, string value)
    {
      return Update(key.ToString(), value);
    }

    public bool Update(string key, string value)
    {
      bool rslt = false;
      // These four keys go through DRANERELSettings instead of the config table. It is built with
      // a null database, as the existing comment allows.
      if (SettingsKey(key))
      {
        DRANERELSettings dranerelSettings = new DRANERELSettings(null); // IDB null is acceptable when we don't need a database to save some settings
        rslt = dranerelSettings.SaveSetting(true, SettingsSections.System, key, value);
      }
      else
      {
        // Example: Update("emailport", "25") deletes the row, so later reads fall back to the
        // default. An unlisted key set to "" is also deleted. The comparison uses the plain text,
        // before any encryption.
        if (defaultStr(key) == value)
        {
          rslt = cfgManager.Delete(0, CfgType.System, key);
        }
        else
        {
          if (key == SysItem.emailpw.ToString())
          {
            // The "~~" prefix is what SetValue looks for when this row is loaded again.
            value = "~~" + DRANERELStrings.Encrypt(value);
          }
          rslt = cfgManager.Upsert(0, CfgType.System, key, value);
        }
      }
      return rslt;
    }

    public bool SettingsKey(string key)
    {
      return key == SettingsKeys.ComputerName.ToString() ||
        key == SettingsKeys.QueryTimeout.ToString() ||
        key == SettingsKeys.RequireNetworkID.ToString() ||
        key == SettingsKeys.RowSetSize.ToString();
    }

    /// <summary>
    /// Reads the cache directly, not the defaults. It returns true only when notifyupdate is "1",
    /// "2" or "3" and notifydate is missing, shorter than 8 characters, or earlier than now. A
    /// missing notifyupdate returns false.
    /// </summary>
    public bool CheckForUpdate()
    {
      string key = SysItem.notifyupdate.ToString();
      if (dictStr.ContainsKey(key))
      {
        switch (dictStr[key])
        {
          default: return false; // False
          case "1": break;
          case "2": break;
          case "3": break;
        }
        key = SysItem.notifydate.ToString();
        if (dictStr.ContainsKey(key))
        {
          string sNotifyDate = dictStr[key];
          // A short value such as "0" counts as never notified, so a check is due.
          if (sNotifyDate.Length < 8)
          {
            return true;
          }
          else
          {
            DateTime dateNotify = DRANERELStrings.StrToDate(sNotifyDate);
            // A negative comparison means the stored notify date is before the current time.
            return DateTime.Compare(dateNotify, DateTime.Now) < 0;
          }
        }
        else return true;
      }
      return false;
    }

    public bool ActiveDirectoryEnabled
    {
      get { return GetBool(SysItem.enableactivedir); }
    }
  }
}
