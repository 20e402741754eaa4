using System;
using System.Windows.Forms;

namespace SelroVo {
    /// <summary>
    /// Acts as the main display function for pop-up error messages.
    /// </summary>
    class ChartMsg {
        /// <summary>
        /// Static, so setting it silences the messages of every chart in the process.
        /// </summary>
        private static bool silentMode = false;

        /// <summary>
        /// Displays a pop-up error message.
        /// </summary>
        /// <param name="msg">Text to be shown in the pop-up error message box..</param>
        public static DialogResult Show(String msg) {
            // Returns Cancel without showing anything, so callers treat a suppressed message as
            // dismissed.
            if (silentMode)
                return DialogResult.Cancel;
            else {
                String AppName = Application.ProductName;
                // Falls back to a fixed caption when the application reports no product name.
                if (AppName.Length == 0)
                    AppName = "GainSeeker";
                return MessageBox.Show(msg, AppName);
            }
        }
        /// <summary>
        /// Displays a pop-up error message and allows specification of the button combinations available to the user 
        /// </summary>
        /// <param name="msg">Text to be shown in the pop-up error message box..</param>
        /// <param name="btns">Defines the button combination to be displayed by the pop-up message box.</param>
        public static DialogResult Show(String msg, MessageBoxButtons btns) {
            // Same silent-mode rule as the single-argument overload; the requested buttons are
            // ignored while silent.
            if (silentMode)
                return DialogResult.Cancel;
            else {
                String AppName = Application.ProductName;
                if (AppName.Length == 0)
                    AppName = "GainSeeker";
                return MessageBox.Show(msg, AppName, btns);
            }
        }
        /// <summary>
        /// ChartMsg.SilentMode - Get or set the silent mode for the chart which disables the message box.
        /// </summary>
        public static bool SilentMode {
            get { return silentMode; }
            set { silentMode = value; }
        }
    }
}
