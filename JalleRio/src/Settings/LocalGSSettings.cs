/*
 * Per-user settings stored in "usershared.settings": last-user fields, an external compare command
 * line with $script1 and $script2 placeholders plus default copies, and the last e-mail choices.
 * The initializers apply when the file lacks a value.
 */
using JalleRio.Scripting;
namespace JalleRio.Settings
{
    public class LocalGSSettings : GSSettingsSerializer
    {
        public string User_Last;
        public string User_Name;
        public string PhysID;
        
        public string PythonCompare_Path_Exe = "cmd";
        public string PythonCompare_Path_Exe_Default = "cmd";
        public string PythonCompare_Params = "/k fc $script1 $script2";
        public string PythonCompare_Params_Default = "/k fc $script1 $script2";

        public int EmailFormat_Last = 3;
        public bool IncludeAttachment_Last = true;

        protected override string SettingsFile { get => "usershared.settings"; }
    }
}
