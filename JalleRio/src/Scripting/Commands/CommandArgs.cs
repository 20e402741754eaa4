namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// This class provides Python with methods to access Command Arguments and the basic functions available
    /// </summary>
    public class CommandArgs : CommandBase
    {
        /// <summary>
        /// Constructor for creating a new instance of CommandArgs class
        /// </summary> 
        /// <param name="state">DEState object</param>
        public CommandArgs(DEState state) : base(state) 
        {
        }

        /// <summary>
        /// This method returns the string command argument specified
        /// </summary>
        /// <returns>String command argument</returns>
        public string getargstring()
        {
            return State.CommandArgs.GetArgString();
        }

        /// <summary>
        /// This method returns if the command argument specified exists or not
        /// </summary>
        /// <param name="argument">Command argument</param>
        /// <returns>true if argument exists, otherwise false</returns>
        public bool hasarg(string argument)
        {
            // Blank names count as absent, so the parser is never asked about them.
            if (string.IsNullOrWhiteSpace(argument))
            {
                return false;
            }
            return State.CommandArgs.CommandArgExists(argument);
        }

        /// <summary>
        /// This method returns the value associated with command argument specified
        /// </summary>
        /// <param name="argument">Command argument</param>
        /// <returns></returns>
        public string getargvalue(string argument)
        {
            if (string.IsNullOrWhiteSpace(argument))
            {
                return null;
            }
            // The existence check comes first, so a missing argument gives None and the parser is
            // not read for it.
            if (hasarg(argument))
            {
                return State.CommandArgs.CommandArg(argument);
            }
            return null;
        }
    }
}
