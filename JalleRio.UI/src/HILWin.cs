using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Windows specific HIL check class
    /// </summary>
    public static class HILWin
    {
        public static bool SkipLevelPass = false;

        /// <summary>
        /// Simple wrapper.
        /// </summary>
        /// <param name="hilNum"></param>
        /// <returns></returns>
        public static bool Passed(JalleRio.HILType hilNum)
        {
            // These wrappers pass an empty prompt, so chkHIL shows no explanatory message before
            // asking for a password.
            bool cancelled = false;
            return chkHIL(hilNum, "", false, ref cancelled);
        }

        /// <summary>
        /// Simple wrapper.
        /// </summary>
        /// <param name="hilNum"></param>
        /// <param name="cancelled"></param>
        /// <returns></returns>
        public static bool Passed(JalleRio.HILType hilNum, ref bool cancelled)
        {
            return chkHIL(hilNum, "", false, ref cancelled);
        }

        /// <summary>
        /// Simple wrapper.
        /// </summary>
        /// <param name="hilNum"></param>
        /// <param name="showFailedMsg"></param>
        /// <returns></returns>
        public static bool Passed(JalleRio.HILType hilNum, bool showFailedMsg)
        {
            bool cancelled = false;
            return chkHIL(hilNum, "", showFailedMsg, ref cancelled);
        }

        /// <summary>
        /// Simple wrapper.
        /// </summary>
        /// <param name="hilNum"></param>
        /// <param name="promptMsg"></param>
        /// <returns></returns>
        public static bool Passed(JalleRio.HILType hilNum, string promptMsg)
        {
            // Giving a prompt message also turns on the failure message.
            bool cancelled = false;
            return chkHIL(hilNum, promptMsg, true, ref cancelled);
        }

        /// <summary>
        /// Simple wrapper.
        /// </summary>
        /// <param name="hilNum"></param>
        /// <param name="promptMsg"></param>
        /// <param name="cancelled"></param>
        /// <returns></returns>
        public static bool Passed(JalleRio.HILType hilNum, string promptMsg, ref bool cancelled)
        {
            return chkHIL(hilNum, promptMsg, true, ref cancelled);
        }

        /// <summary>
        /// Simple wrapper.
        /// </summary>
        /// <param name="hilNum"></param>
        /// <param name="promptMsg"></param>
        /// <param name="showFailedMsg"></param>
        /// <returns></returns>
        public static bool Passed(JalleRio.HILType hilNum, string promptMsg, bool showFailedMsg)
        {
            bool cancelled = false;
            return chkHIL(hilNum, promptMsg, showFailedMsg, ref cancelled);
        }

        /// <summary>
        /// A prompt to Key in the Password if the hil rights are Blocked.
        /// If the operator puts in a password that matches to set the
        /// user as Admin this will return true.
        /// </summary>
        /// <param name="hilNum">Which HIL Item to check for rights</param>
        /// <param name="promptMsg">Message to display when prompting for password</param>
        /// <param name="showFailedMsg">Show a message box if the rights check fails</param>
        /// <param name="cancelled"></param>
        /// <returns>True if the password was entered OK to gain access</returns>
        private static bool chkHIL(JalleRio.HILType hilNum, string promptMsg, bool showFailedMsg, ref bool cancelled)
        {
            // Maps the item to its access level; the switch below decides between prompting,
            // granting outright or refusing.
            int hil = Main.HIL().HILLevel(hilNum);
            switch (hil)
            {
                case HILAccess.LEVEL1:
                case HILAccess.LEVEL2:
                case HILAccess.BLOCK:
                    // BLOCK shares this case but is never skipped, so it always goes on to the
                    // password check.
                    if (SkipLevelPass && (hil == HILAccess.LEVEL1 || hil == HILAccess.LEVEL2))
                    {
                        // The flag is cleared before returning, so it grants exactly one LEVEL1 or
                        // LEVEL2 check and the next call prompts again.
                        HILWin.SkipLevelPass = false;
                        return true;  // only skip once
                    }

                    // if a prompt message is passed in, display it along with the proper HIL password request.
                    if (promptMsg.Length > 0)
                    {
                        // determine if a password exists
                        // if there is no password, don't request one
                        string pwd = Main.Password(hil);
                        // With no password stored for this level the explanatory message is not
                        // shown, but CheckPassword below still runs.
                        if (pwd.Length > 0)
                        {
                            string temp;
                            // Picks the wording for which password is wanted; any level other than
                            // LEVEL1 or LEVEL2 here can only be BLOCK.
                            switch (hil)
                            {
                                case HILAccess.LEVEL1:
                                    temp = "level 1 password";
                                    break;
                                case HILAccess.LEVEL2:
                                    temp = "level 2 password";
                                    break;
                                default:
                                    temp = "login password";
                                    break;
                            }

                            DRANERELMsg.Show(DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.EnterPasswordPrompt, temp, promptMsg));
                        }
			        }

                    // If the rights are blocked present them with a Password entry box.
                    return WinFunctions.CheckPassword(hil, ref cancelled);
                // Admin access never prompts and never sets cancelled.
                case HILAccess.ADMIN:
                    return true;
                default:
                    // eodSensorCal is the one item that passes at the PLC level; every other level
                    // that reaches the default case fails.
                    if (hilNum == JalleRio.HILType.eodSensorCal && hil == HILAccess.PLC)
                    {
                        return true;
                    }

                    // The failure message is shown only when asked for, and uses the caller's
                    // prompt text when one was given.
                    if (showFailedMsg)
                        if (promptMsg.Length > 0)
                            DRANERELMsg.Show(DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.NoRightsPrompt, promptMsg), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else DRANERELMsg.Show(JalleRio.Properties.Resources.NoRights, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return false;
            }
        }

        /// <summary>
        /// Return true if both pass and false otherwise.
        /// </summary>
        /// <param name="hilNum1"></param>
        /// <param name="hilNum2"></param>
        /// <param name="prompt"></param>
        /// <returns></returns>
        public static bool BothPassed(JalleRio.HILType hilNum1, JalleRio.HILType hilNum2, bool prompt = false)
        {
            // Fails without prompting when either item is not visible, before any password is
            // asked for.
            if (!Main.HIL().Visible(hilNum1) || !Main.HIL().Visible(hilNum2))
            {
                if (prompt)
                {
                    DRANERELMsg.Show(JalleRio.Properties.Resources.NoRights, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }

            // if the HIL differences are the same then one password will suffice
            if (Main.HIL().RightLevel(hilNum1) == Main.HIL().RightLevel(hilNum2))
                return Passed(hilNum1);            

            // They are different so need both passwords
            return (Passed(hilNum1) && Passed(hilNum2));
        }

        /// <summary>
        /// Return if both pass and false otherwise.  Use the strictest level for passwords.
        /// </summary>
        /// <param name="hil1"></param>
        /// <param name="hil2"></param>
        /// <returns></returns>
        public static bool PassedStrictest(JalleRio.HILType hil1, JalleRio.HILType hil2)
        {
            // if the HIL differences are the same then one password will suffice
            if (Main.HIL().RightLevel(hil1) == Main.HIL().RightLevel(hil2))
                return Passed(hil1);

            // Use the strictest password
            // if one is visible and the other is not then there is 
            // no right at all or the category does not exist, fail
            if (!Main.HIL().Visible(hil1) || !Main.HIL().Visible(hil2))
                return false;

            string hil1Level = Main.HIL().RightLevel(hil1);
            string hil2Level = Main.HIL().RightLevel(hil2);

            // check all differences
            if (hil1Level == JalleRio.Properties.Resources.FullAccess)
                return Passed(hil2);

            if (hil2Level == JalleRio.Properties.Resources.FullAccess)
                return Passed(hil1);

            if (hil1Level == JalleRio.Properties.Resources.Level2Password)
                return Passed(hil1);

            if (hil2Level == JalleRio.Properties.Resources.Level2Password)
                return Passed(hil2);

            if (hil1Level == JalleRio.Properties.Resources.Level1Password)
                return Passed(hil1);

            // Reached when neither level matched a known resource string, so the second item
            // decides.
            return Passed(hil2);
        }
    }
}
