/*
 * Base for settings objects kept as indented JSON in a per-user local application data folder. A
 * subclass names the file. The constructor fills the object's own members from that file unless
 * told not to, and Save writes it back, creating the folder first.
 */
using NLog;
using Newtonsoft.Json;
using System;
using System.IO;
namespace JalleRio.Settings
{
    public abstract class GSSettingsSerializer
    {
        protected abstract string SettingsFile { get; }
        
        public GSSettingsSerializer() : this(true) {}
        /// <summary>
        /// Load runs inside the base constructor. C# runs a subclass's field initializers before
        /// this point, so values in the file overwrite those defaults, and the subclass constructor
        /// body runs afterward.
        /// </summary>
        public GSSettingsSerializer(bool loadFromFile)
        {
            if (loadFromFile)
            {
                this.Load();
            }
        }

        protected virtual string SettingsFolder { get => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Belsavel_Systems"); }

        [JsonIgnore]
        public string FullSettingsPath { get => Path.Combine(this.SettingsFolder, this.SettingsFile); }

        private static readonly Logger logger = LogManager.GetLogger("startup");


        /// <summary>
        /// Used by both Load and Save; the resolver writes member names in lower case.
        /// </summary>
        private static JsonSerializerSettings _settings = new JsonSerializerSettings()
        {
            Formatting = Formatting.Indented,
            ContractResolver = new LowercaseContractResolver()
        };


        private class LowercaseContractResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override string ResolvePropertyName(string propertyName)
            {
                return propertyName.ToLower();
            }
        }

        public bool Load()
        {
            if (this.FileExists)
            {
                try
                {
                    string json = File.ReadAllText(this.FullSettingsPath);
                    // Fills this existing instance, so members missing from the file keep their
                    // current values. A read or parse error is logged and Load returns false.
                    JsonConvert.PopulateObject(json, this, _settings);

                    return true;
                }
                catch (Exception ex)
                {
                    logger.Warn(ex, string.Format("Error reading settings file {0}", FullSettingsPath));
                }
            }
            return false;
        }

        public void Save()
        {
            try
            {
                // Any error while serializing, creating the folder or writing is caught and
                // dropped, so the caller gets no sign that the save did not happen.
                string json = DRANERELStrings.SerializeObject(this, _settings);
                if (!Directory.Exists(this.SettingsFolder))
                {
                    Directory.CreateDirectory(this.SettingsFolder);
                }
                File.WriteAllText(this.FullSettingsPath, json);
            }
            catch (Exception)
            {
            }
        }



        [JsonIgnore]
        public bool FileExists { get => File.Exists(this.FullSettingsPath); }
    }
}
