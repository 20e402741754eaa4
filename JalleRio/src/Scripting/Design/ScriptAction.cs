using JalleRio.Scripting.Generation;
using Newtonsoft.Json;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Represents an action for a script design
    /// </summary>
    public abstract class ScriptAction
    {
        /// <summary>
        /// Gets and sets the actions type (is builtin or custom)
        /// </summary>
        public ActionTypes ActionType { get; private set; }

        /// <summary>
        /// Gets and sets the user description
        /// </summary>
        public string UserDescription { get; set; }

        /// <summary>
        /// Gets the generic description
        /// </summary>
        [JsonIgnore]
        public abstract string ShortDescription { get; }

        /// <summary>
        /// Gets the long description
        /// </summary>
        [JsonIgnore]
        public abstract string LongDescription { get; }

        /// <summary>
        /// Creates a new instance with the specified type
        /// </summary>
        /// <param name="type"></param>
        protected ScriptAction(ActionTypes type) 
        {
            // The type is fixed at construction; the private setter means only subclasses decide
            // it through their constructor.
            ActionType = type;
        }

        /// <summary>
        /// Generates a snippet of code for this action
        /// </summary>
        /// <returns>python code in string format</returns>
        public string GenerateCode()
        {
            // The code comes from ActionGenerator for the action's type, so a new action type
            // needs matching generator support.
            return ActionGenerator.GenActionCode(this);
        }
    }
}
