/*
 * Shows the program's message boxes or, when Main.SilentMode() is true, writes the text to the
 * NLog "misc" logger and the event log and shows nothing. Every public method first calls
 * TryWriteToLog, then uses Application.ProductName as the caption, falling back to "GainSeeker"
 * when it is empty. The ShowOneButton, ShowTwoButton and ShowThreeButton methods relabel the
 * standard buttons. They store the wanted texts in static fields, install a CBT hook on the
 * current thread, and show the box; DialogHookProc writes the texts into the box when it
 * activates. The hook is then removed and the DialogResult is turned into a 1-based button number.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NLog;

using JalleRio;

namespace JalleRio
{
    public class DRANERELMsg
    {
        // variables for dialog hooks
        private static readonly Logger log = LogManager.GetLogger("misc");
        /// <summary>
        /// The hook picks which buttons to relabel from which of these is non-empty, testing
        /// btn3Text first, so each ShowXButton call clears the fields it does not use.
        /// </summary>
        private static string btn1Text = string.Empty;
        private static string btn2Text = string.Empty;
        private static string btn3Text = string.Empty;
        /// <summary>
        /// Handle returned by SetWindowsHookEx; DialogHookProc passes it to CallNextHookEx, and the
        /// caller passes it to UnhookWindowsHookEx once the box closes.
        /// </summary>
        private static int hook = 0;
        private delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Kept in a static field so the garbage collector cannot reclaim the delegate while native
        /// code still holds its function pointer.
        /// </summary>
        private static HookProc dlgHookProc;

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool UnhookWindowsHookEx(int idHook);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);
        [DllImport("user32.dll")]
        private static extern bool SetDlgItemText(IntPtr hWnd, int nIDDlgItem, string lpString);
       
        // constants
        private const Int64 hookID = 5;     // WH_CBT
        /// <summary>
        /// DialogHookProc compares the hook's nCode against this value to find the moment the
        /// message box window is activated.
        /// </summary>
        private const Int64 activate = 5;   // HCBT_ACTIVATE

        /// <summary>
        /// Control IDs that SetDlgItemText targets inside the message box; each one matches the
        /// standard button of the same result.
        /// </summary>
        private const int okID = 1;         // IDOK
        private const int abortID = 3;      // IDABORT
        private const int retryID = 4;      // IDRETRY
        private const int ignoreID = 5;     // IDIGNORE
        private const int yesID = 6;        // IDYES
        private const int noID = 7;         // IDNO

        /// <summary>
        /// Print a standard message.
        /// </summary>
        public static DialogResult Show(string msg)
            {
                // In silent mode the caller gets Cancel without any box being shown.
                if (TryWriteToLog(msg))
                    return DialogResult.Cancel;

                string name = System.Windows.Forms.Application.ProductName;

                if (name.Length == 0)
                    name = "GainSeeker";

            return MessageBox.Show(msg, name);
            }

        /// <summary>
        /// Print a standard message with custom buttons
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="btns"></param>
        /// <returns></returns>
        public static DialogResult Show(string msg, MessageBoxButtons btns)
            {
            return Show(msg, btns, false);
            }

        /// <summary>
        /// Print a standard message with custom buttons
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="btns"></param>
        /// <param name="large"></param>
        /// <returns></returns>
        public static DialogResult Show(string msg, MessageBoxButtons btns, bool large)
            {
                if (TryWriteToLog(msg))
                    return DialogResult.Cancel;

                string name = System.Windows.Forms.Application.ProductName;

                if (name.Length == 0)
                    name = "GainSeeker";

            // Only OK and the three two-button kinds have a large form; any other
            // MessageBoxButtons value throws NotImplementedException before anything is shown.
            if (large)
            {
                Form dlg;
                switch (btns)
                {
                    case MessageBoxButtons.OK:
                        dlg = new LargeMsgDlg(msg, name);
                        break;

                    case MessageBoxButtons.OKCancel:
                    case MessageBoxButtons.YesNo:
                    case MessageBoxButtons.RetryCancel:
                        // The chosen button set is passed on to the form so its result can match
                        // the standard box.
                        dlg = new LargeMsgDlgTwoButton(msg, name, btns);
                        break;

                    default:
                        throw new NotImplementedException("Button type not implemented");
                }

                // The modal result comes from whichever large form was built in the switch.
                return dlg.ShowDialog();
            }
            else
            {
                return MessageBox.Show(msg, name, btns);
            }
        }

        /// <summary>
        /// Print a standard message with custom buttons
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="btns"></param>
        /// <param name="icon"></param>
        /// <returns></returns>
        public static DialogResult Show(string msg, MessageBoxButtons btns, MessageBoxIcon icon)
        {
            if (TryWriteToLog(msg))
                return DialogResult.Cancel;

            string name = Application.ProductName;

            if (name.Length == 0)
                name = "GainSeeker";


            return MessageBox.Show(msg, name, btns, icon);
        }

        
        /// <summary>
        /// Print a standard message, optionally in the large dialog.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="big"></param>
        public static DialogResult Show(string msg, bool big)
        {
            if (TryWriteToLog(msg))
                return DialogResult.Cancel;

            string name = Application.ProductName;

            if (name.Length == 0)
                name = "GainSeeker";

            // With big false this behaves like Show(msg); with true it always uses the
            // single-button large form.
            if (!big)
            {
                return MessageBox.Show(msg, name);
            }
            else
            {
                LargeMsgDlg dlg = new LargeMsgDlg(msg, name);
                return dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Print a standard message with custom icon and default button.
        /// </summary>
        public static int ShowOneButton(string msg, string button1Text, MessageBoxIcon icon, MessageBoxDefaultButton defaultBtn)
        {
            // In silent mode this returns 1, the same value a press of the OK button produces
            // below.
            if (TryWriteToLog(msg))
                return 1;

            btn1Text = button1Text;
            btn2Text = string.Empty;
            btn3Text = string.Empty;

            // A fresh delegate is created on each call and stored in the static field before its
            // pointer is handed to native code.
            dlgHookProc = new HookProc(DialogHookProc);

            // A WH_CBT hook limited to this thread, so the module handle is zero; it must be in
            // place before MessageBox.Show creates the box.
            hook = SetWindowsHookEx((int)hookID, dlgHookProc, (IntPtr)0, (int)GetCurrentThreadId());

            int result = 0;

            string name = Application.ProductName;

            if (name.Length == 0)
                name = "GainSeeker";

            // The box is an OK box, so OK maps to 1 and any other result, such as closing it
            // another way, leaves 0.
            DialogResult dr = MessageBox.Show(msg, name, MessageBoxButtons.OK, icon, defaultBtn);

            switch (dr)
            {
                case DialogResult.OK: result = 1;
                    break;
            }

            // The hook is removed only after the modal box has returned, so it stays active for
            // the whole life of the box.
            UnhookWindowsHookEx(hook);

            return result;
        }

        /// <summary>
        /// Two custom buttons with the first one as the default.
        /// </summary>
        public static int ShowTwoButton(string msg, string button1Text, string button2Text, MessageBoxIcon icon)
        {
            return ShowTwoButton(msg, button1Text, button2Text, icon, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Print a standard message with custom icon buttons and default button.
        /// </summary>
        public static int ShowTwoButton(string msg, string button1Text, string button2Text, MessageBoxIcon icon, MessageBoxDefaultButton defaultBtn)
        {
            // Silent mode returns 0 here, the same value as when no recognised button was pressed.
            if (TryWriteToLog(msg))
                return 0;

            btn1Text = button1Text;
            btn2Text = button2Text;
            btn3Text = string.Empty;

            dlgHookProc = new HookProc(DialogHookProc);

            hook = SetWindowsHookEx((int)hookID, dlgHookProc, (IntPtr)0, (int)GetCurrentThreadId());

            int result = 0;

            string name = Application.ProductName;

            if (name.Length == 0)
                name = "GainSeeker";

            // A YesNo box is relabelled. For example, ShowTwoButton("Save?", "Keep", "Discard",
            // icon) shows Keep on IDYES and Discard on IDNO, and returns 1 for Keep and 2 for
            // Discard.
            DialogResult dr = MessageBox.Show(msg, name, MessageBoxButtons.YesNo, icon, defaultBtn);
            switch (dr)
            {
                case DialogResult.Yes: result = 1;
                    break;

                case DialogResult.No: result = 2;
                    break;
            }

            UnhookWindowsHookEx(hook);

            return result;
        }
        /// <summary>
        /// Print a standard message with custom icon buttons and default button.
        /// </summary>
        public static int ShowThreeButton(string msg, string button1Text, string button2Text, string button3Text, MessageBoxIcon icon, MessageBoxDefaultButton defaultBtn)
        {
            if (TryWriteToLog(msg))
                return 0;

            btn1Text = button1Text;
            btn2Text = button2Text;
            btn3Text = button3Text;

            dlgHookProc = new HookProc(DialogHookProc);

            hook = SetWindowsHookEx((int)hookID, dlgHookProc, (IntPtr)0, (int)GetCurrentThreadId());

            int result = 0;

            string name = Application.ProductName;

            if (name.Length == 0)
                name = "GainSeeker";

            // An AbortRetryIgnore box supplies three buttons; Abort, Retry and Ignore map to 1, 2
            // and 3 in the order of button1Text to button3Text.
            DialogResult dr = MessageBox.Show(msg, name, MessageBoxButtons.AbortRetryIgnore, icon, defaultBtn);
            switch (dr)
            {
                case DialogResult.Abort: result = 1;
                    break;

                case DialogResult.Retry: result = 2;
                    break;

                case DialogResult.Ignore: result = 3;
                    break;
            }

            UnhookWindowsHookEx(hook);

            return result;
        }

        /// <summary>
        /// Hook procedure that changes the button texts when the message box is activated
        /// </summary>
        /// <param name="nCode">Type of hook notification</param>
        /// <param name="wParam">Handle to window</param>
        /// <param name="lParam">Parameters dependent on hook code</param>
        /// <returns>result of call to default hook</returns>
        private static int DialogHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A negative code must be passed straight to the next hook without any processing, as
            // the Win32 hook rules require.
            if (nCode < 0)
            {
                return CallNextHookEx(hook, nCode, wParam, lParam);
            }
            
            // For HCBT_ACTIVATE, wParam is the handle of the window being activated, which here is
            // the message box dialog, so its button controls can be addressed by ID.
            if (nCode == activate)
            {
                // Testing from the third text down matches the button set each caller chose: three
                // texts mean AbortRetryIgnore, two mean YesNo, and one means OK.
                if (btn3Text.Length > 0)
                {
                    SetDlgItemText(wParam, abortID, btn1Text);
                    SetDlgItemText(wParam, retryID, btn2Text);
                    SetDlgItemText(wParam, ignoreID, btn3Text);
                }
                else if (btn2Text.Length > 0)
                {
                    SetDlgItemText(wParam, yesID, btn1Text);
                    SetDlgItemText(wParam, noID, btn2Text);
                }
                else if (btn1Text.Length > 0)
                {
                    SetDlgItemText(wParam, okID, btn1Text);
                }
            }

            // The next hook is always called, whether or not the texts were changed.
            return CallNextHookEx(hook, nCode, wParam, lParam);
        }

        /// <summary>
        /// Returns true only in silent mode, after logging the message at Warn and to the event
        /// log; otherwise it logs at Info and returns false so the caller goes on to show the box.
        /// </summary>
        private static bool TryWriteToLog(string message)
        {
            if (Main.SilentMode())
            {
                // log event
                log.Warn(message);  // track silent mode messages
                WinFunctions.WriteEventLog(message, WinFunctions.EventLogArea.Message);
                return true;
            }
            else
            {
                log.Info(message);
            }

            return false;
        }
    }
}
