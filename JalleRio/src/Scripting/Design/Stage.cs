using System.Collections.Generic;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Holds a stage in a script design
    /// </summary>
    public class Stage
    {
        public Stage() 
        {
            // Actions is never null; the setter is private, so callers add to this list instead of
            // replacing it.
            Actions = new List<ScriptAction>();
        }

        /// <summary>
        /// Gets all the actions in this stage
        /// </summary>
        public List<ScriptAction> Actions { get; private set; }

        /// <summary>
        /// Gets and sets the description for the user
        /// </summary>
        public string Description { get; set; }
    }
}
