namespace JalleRio
{
    //specialized setup for the command lines that are passed into the applications so that we handle the EncryptPwd consistently
    public class CommandLineBuilder
    {
        public static string initializeCmdLineVB(HSIUser user)
        {
            // Legacy applications get the name in single quotes and the config ID with no
            // password.
            string cmd = "-@";
            cmd = cmd + " -N:'" + user.UserValue(UserItem.name) + "'";
            cmd = cmd + " -U:" + user.UserValue(UserItem.cfg);
            return cmd;
        }

        public static string initializeCmdLineNET(HSIUser user)
        { 
            // The password field holds the value Portal returns for the user name with a "-~"
            // prefix, and it is quoted together with the name.
            string encryptPwd = (string)Portal.PortalMethod(PortalType.STR_E, "sjrvo", new object[] { null, "-~" + user.UserValue(UserItem.name) });
            string cmd = "Password=\"" + encryptPwd + "\""; 
            cmd = cmd + " UserName=\"" + user.UserValue(UserItem.name) + "\"";
            cmd = cmd + " ConfigID=" + user.UserValue(UserItem.cfg);
            return cmd;
        }
    }
}
