/*
 * Starts the Windows Forms app, lets HC.Main.StartUpErr initialize with the arguments, and runs
 * frmMain only when that call returns null; shutDown then calls HC.Main.ShutDown, shows any
 * non-empty message and ends the process.
 */
using System;
using System.Windows.Forms;
using HC = JalleRio;

namespace TCUtil
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // must use JalleRio program/module methods
            string ErrorMessage = string.Empty;
            try
            {
                ErrorMessage = HC.Main.StartUpErr(args, HC.UCType.Console, Application.ProductName, HC.HILType.Client);
                // An empty string from StartUpErr also skips the form, but shutDown shows nothing
                // for it.
                if (ErrorMessage == null)
                    Application.Run(new frmMain());
            }
            catch (Exception exc)
            {
                shutDown(exc.Message);
            }
            finally
            {
                shutDown(ErrorMessage);
            }
        }
        private static void shutDown(string errorMessage)
        {
            HC.Main.ShutDown();
            if ((errorMessage != null) && (errorMessage.Length > 0))
            {
                HC.DRANERELMsg.Show(errorMessage);
            }
            Application.Exit();
            // Exit code is 0 even after an error message.
            Environment.Exit(0);
        }
    }
}
