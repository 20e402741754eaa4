/*
 * Runs a kit installer: after JalleRio startup succeeds, it shows the frmGPLKit dialog and
 * installs the kit through GPLKit.InstallIt. It then either launches the data-generation program
 * or tells the user to run it by hand. Every exit path goes through shutDown, which closes
 * JalleRio, shows any message and ends the process.
 */
using System;
using System.Windows.Forms;

using System.Diagnostics;

using JalleRio;
using RaldaZo;
using System.IO;

namespace DraneRel
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string startUpMessage = String.Empty;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // A null result means startup succeeded and the install may go on. Any other value
                // skips the dialog and is shown by the finally block's shutDown call.
                startUpMessage = JalleRio.Main.StartUpErr(args, UCType.None, "Add Tour", HILType.None);
                if (startUpMessage == null)
                {
                    string str = String.Empty;
                    frmGPLKit prompt = new frmGPLKit();
                    DialogResult dResp = DialogResult.OK;
                    // The dialog only returns OK when its OK handler accepts the configuration
                    // choice, so the install path runs only after those checks.
                    dResp = prompt.ShowDialog();
                    if (dResp == DialogResult.OK)
                    {
                        // InstallIt reads the dialog's public controls, so the form must stay
                        // undisposed until this call returns; its returned text becomes the
                        // message shown at shutdown.
                        str = GPLKit.InstallIt(prompt);

                        //After installing, start PC Collect and run Generate Data script automatically for the user.
                        //This makes the data generation process a little simpler for the user.
                        // Where the variable is undefined (not Windows) the program is looked for at the root.
                        string dir = System.Environment.GetEnvironmentVariable("ProgramFiles(x86)") ?? string.Empty;
                        // The separator is added only when it is missing, so a value such as
                        // C:\Apps and a value such as C:\Apps\ both give the same joined path.
                        if (!dir.EndsWith("\\")) {
                            dir += "\\";
                        }
                        String appPath = dir + "Belsavel Systems\\GainSeeker\\PCCollect.Exe";
                        // The x86 program folder is tried first and the plain program folder
                        // second. If neither holds the executable, appPath is cleared to signal
                        // that the user must run the step by hand.
                        if (!File.Exists(appPath)) {
                            dir = System.Environment.GetEnvironmentVariable("ProgramFiles") ?? string.Empty;
                            if (!dir.EndsWith("\\")) {
                                dir += "\\";
                            }
                            appPath = dir + "Belsavel Systems\\GainSeeker\\PCCollect.Exe";
                            if (!File.Exists(appPath)) {
                                appPath = string.Empty;                                
                            }
                        }
                        if (appPath == string.Empty) {
                            str += "\r\nPlease load the PC Collect module and run the script 'Generate Data' to finish installing data for this kit.";                                  
                        }
                        else {
                            // The launched program gets the user name chosen in the dialog and a
                            // password made by DRANERELStrings.Encrypt from "-@" plus that name.
                            // Both are wrapped in quotes inside the argument string.
                            string username = prompt.cboUser.Text;
                            string passwd = DRANERELStrings.Encrypt("-@" + username);
                            ProcessStartInfo psi = new ProcessStartInfo(appPath);
                            psi.Arguments = "pythonscript=\"generate data\" close -@ username=\"" + username + "\" Password=\"" + passwd + "\"";                            
                            Process.Start(psi);                                                  
                        }                        
                    }
                    else
                    {
                        str = "Installation cancelled by user.";
                    }
                    // autoMode is true here, so an empty str produces the success message instead
                    // of silence.
                    shutDown(str, true);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including ones thrown by the dialog's constructor, ends up here.
                // Its message is shown, and the process still exits with code 0.
                shutDown(ex.Message, false);
            }
            finally
            {
                shutDown(startUpMessage, false);
            }            
        }

        /// <summary>
        /// Shuts JalleRio down before showing anything, then exits the process. The exit code is
        /// always 0, whether errorMessage holds an error or is empty.
        /// </summary>
        private static void shutDown(string errorMessage, bool autoMode)
        {
            JalleRio.Main.ShutDown();
            if (errorMessage != null && errorMessage.Length > 0)
            {
               DRANERELMsg.Show(errorMessage);             
            }
            else
            {
                if (autoMode)
                {
                    DRANERELMsg.Show("The GainSeeker Platform Library kit imported successfully.");
                }
            }

            Application.Exit();
            Environment.Exit(0);
        }

        /// <summary>
        /// A static instance created when Program's type is first initialized and reachable from
        /// any code through Program.ruTable.
        /// </summary>
        public static TourTableNames ruTable = new TourTableNames();        
    }
}
