/*
 * Serial device profile settings, stored as JSON text in the report table under a name and a
 * profile report type. Reader lists the stored names, loads the JSON for a name and deserializes
 * it, then sets the name on the profile, because ProfileName is never written to JSON. Writer
 * serializes with type names and references preserved, saves under the current user, and deletes
 * by name. New saves a default profile straight away.
 */
using JalleRio.Scripting.Design;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval
{
    public class RS232DeviceProfile : SerialSetup
    {
        /// <summary>
        /// The default values set here are what New saves for a fresh profile.
        /// </summary>
        public RS232DeviceProfile()
        {
            Defaults();
            CustomCode = "";
        }

        /// <summary>
        /// The name is not kept in the JSON; it is the storage key, and FromJson sets it again
        /// after loading.
        /// </summary>
        [JsonIgnore]
        public string ProfileName { get; set; }
        public int ColIndex { get; set; }
        public string SplitOn { get; set; }
        public string WriteTo { get; set; }
        public bool UseCustomCode { get; set; }
        public string CustomCode { get; set; }
        public string Message { get; set; }
        public bool AllowKeyboardInput { get; set; }
        public bool ClearBuffer { get; set; }

        private void Defaults()
        {
            ColIndex = 0;
            SplitOn = " ";
            Message = @"Take reading {{{subgroup}}}";
            ClearBuffer = false;
        }

        public static class Reader
        {
            public static List<string> AllNames(HSIADO ado, DRANERELCfg cfg)
            {
                // Reads pass a null user; only Save passes a user name.
                DRANERELReport rpt = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), null);
                return rpt.GetNames(DRANERELReportType.RS232DeviceProfile).ToList();
            }

            public static RS232DeviceProfile Get(HSIADO ado, DRANERELCfg cfg, string name)
            {
                string json = GetJson(ado, cfg, name);
                return FromJson(name, json);
            }

            public static string GetJson(HSIADO ado, DRANERELCfg cfg, string name)
            {
                // An empty name returns null without a query, and FromJson then turns null JSON
                // into a null profile.
                if(string.IsNullOrEmpty(name)) return null;
                DRANERELReport rpt = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), null);
                return rpt.GetText(name, DRANERELReportType.RS232DeviceProfile);
            }

            public static RS232DeviceProfile FromJson(string name, string profileJson)
            {
                RS232DeviceProfile deviceProfile = null;
                if(!string.IsNullOrEmpty(profileJson))
                {
                    // Reading does not ask for type-name handling, even though writing stores type
                    // names, so the object is read as RS232DeviceProfile.
                    var settings = new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None,
                        PreserveReferencesHandling = PreserveReferencesHandling.All
                    };
                    deviceProfile = DRANERELStrings.DeserializeObject<RS232DeviceProfile>(profileJson, settings);
                    // The name is set only when deserialization gave an object.
                    if(deviceProfile != null) deviceProfile.ProfileName = name;
                }
                
                return deviceProfile;
            }
        }

        public static class Writer
        {
            public static RS232DeviceProfile New(HSIADO ado, DRANERELCfg cfg, DRANERELUser user, string name)
            {
                RS232DeviceProfile profile = new RS232DeviceProfile();
                profile.ProfileName        = name;
                
                // The new profile is written to storage before it is returned, under the same name
                // it was given.
                Save(ado, cfg, user, name, profile);
                return profile;
            }

            public static void Save(HSIADO ado, DRANERELCfg cfg, DRANERELUser user, string name, RS232DeviceProfile profile)
            {
                string profileJson = ToJson(profile);
                DRANERELReport rpt = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                rpt.Upsert(name, DRANERELReportType.RS232DeviceProfile, profileJson);
            }

            public static string ToJson(RS232DeviceProfile profile)
            {
                // Type names and reference ids are written into the JSON, so the stored text
                // carries extra metadata beyond the property values.
                var settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    PreserveReferencesHandling = PreserveReferencesHandling.All
                };
                return DRANERELStrings.SerializeObject(profile, Newtonsoft.Json.Formatting.None, settings);
            }

            public static void Delete(HSIADO ado, DRANERELCfg cfg, string name)
            {
                DRANERELReport rpt = new DRANERELReport(ado, cfg.GetTable(TableName.Hsirpt), null);
                rpt.Delete(name, DRANERELReportType.RS232DeviceProfile);
            }
        }
    }
}
