using System;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Holds meta data for a script design
    /// </summary>
    public class DesignMetadata
    {
        /// <summary>
        /// Internal so that only this assembly, such as ScriptDesign, creates metadata.
        /// </summary>
        internal DesignMetadata() { }

        /// <summary>
        /// Gets and sets the user who last edited this
        /// </summary>
        public string LastEditor { get; set; }

        /// <summary>
        /// Gets and sets the date and time this was last edited
        /// </summary>
        public DateTime LastEdit { get; set; }

        /// <summary>
        /// Gets and sets if this design is locked
        /// </summary>
        public bool Locked { get; set; }
    }
}
