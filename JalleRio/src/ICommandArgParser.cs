namespace JalleRio
{
    /// <summary>
    /// Read access to the command-line arguments (CommandArgParser).
    /// </summary>
    public interface ICommandArgParser
    {
        string CommandArg(CmdLineArg arg);
        string CommandArg(string key);
        bool CommandArgExists(CmdLineArg arg);
        bool CommandArgExists(string key);
        string CommandArgStartsWith(string key);
        string GetArgString();
        bool SkipPassword(string user);
    }
}
