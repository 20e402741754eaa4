using System;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// One row of the script table: a script of a ScriptType, identified by ID and Version.
    /// </summary>
    public class ScriptEntry
    {
        public ScriptType Type { get; set; }
        public string ID { get; set; }
        public int Version { get; set; }
        public string Label { get; set; }
        public string Format { get; set; }
        public int ReturnType { get; set; }
        public DateTime LastEdit { get; set; }
        public string LastEditor { get; set; }
        /// <summary>
        /// Null when the entry was read without its code.
        /// </summary>
        public string Script { get; set; }
    }
}
