using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Static helpers for password prompts and changes, list lookups, table descriptions and event
    /// logging.
    /// </summary>
    public class WinFunctions
    {
        #region Variables
        private static readonly NLog.Logger log = NLog.LogManager.GetLogger("misc");

        public enum EventLogArea
        {
            Unknown = 0,
            Message = 1,
            Dashboard = 2,
            SPCChart = 3,
            DMSChart = 4,
            Desktop = 5,
            User = 6,
            Role = 7,
            Configuration = 8,
            Reports = 9,
            WebViz = 10
        }
        #endregion

        /// <summary>
        /// Prompts at level -1 against a password obtained through the portal, using the
        /// EnterPasswordOTDay message.
        /// </summary>
        public static bool CheckBackDoor()
        {
            bool wantsToCancel = false;
            return chkPassword((string)(Portal.PortalMethod(PortalType.Misc, "46614", new object[1])), -1, ref wantsToCancel);
        }

        public static bool CheckPassword(string pwd)
        {
            bool wantsToCancel = false;
            return chkPassword(pwd, 0, ref wantsToCancel);
        }

        public static bool CheckPassword(int level)
        {
            bool wantsToCancel = false;
           return chkPassword(Main.Password(level), level, ref wantsToCancel);
        }

        public static bool CheckPassword(int level, ref bool cancelled)
        {
            return chkPassword(Main.Password(level), level, ref cancelled);
        }

        public static bool CheckPassword(string pwd, int level)
        {
            bool wantsToCancel = false;
            return chkPassword(pwd, level, ref wantsToCancel);
        }

        /// <summary>
        /// Returns true on a match. Returns false after three misses or a cancel, and only a cancel
        /// sets cancelled. pwd must not be null.
        /// </summary>
        private static bool chkPassword(string pwd, int level, ref bool cancelled)
        {
            // At level 4 with the alternate login allowed, pwd is ignored and the login dialog
            // decides. The user state is set to NotLoggedIn for that dialog and restored
            // afterwards, so the caller sees the state it had before.
            if(level == 4 && Main.SystemWide().GetBool(SysItem.AllowAltLoginPassword))
            {
                // Allow the password to be entered through the login interface
                LoginStatus status = Main.User().State();
                Main.User().State(LoginStatus.NotLoggedIn);
                bool ret = Main.TryLoginDlg(Main.User().Name, false, false, true);
                Main.User().State(status);
                return ret;
            }
            // No password implies no check required
            if (pwd.Length == 0)
                return true;

            // Create the password text
            string msg;
            // One dialog instance is reused for all three attempts.
            PasswordDlg pwdDlg = new PasswordDlg(level);
            switch (level)
            {
                case 1: msg = Properties.Resources.EnterPassword1; break;
                case 2: msg = Properties.Resources.EnterPassword2; break;
                case 4: msg = Properties.Resources.EnterPasswordLogin; break;
                case -1: msg = Properties.Resources.EnterPasswordOTDay; break;
                default: msg = Properties.Resources.EnterPassword; break;
            }

            for (int nAttempt = 0; nAttempt < 3; nAttempt++)
            {
                string entered = string.Empty;
                if (pwdDlg.Pass(msg, out entered))
                {
                    // Compare passwords
                    if (entered == pwd.Trim())
                    {
                        return true;
                    }

                    // Backdoor
                    if (entered == (string)(Portal.PortalMethod(PortalType.Misc, "66966", new object[1])))
                    {
                        HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.PasswordIs, pwd.Trim()));
                        return true;
                    }
                }
                else
                {
                    // wantsToCancel
                    cancelled = true;
                    // Cancelling ends the loop at once, without the incorrect-password message.
                    break;
                }

                // The first two misses show the ordinary message and the third shows the final
                // one.
                if (nAttempt < 2)
                {
                    HSIMsg.Show(Properties.Resources.IncorrectPassword);
                }
                else
                {
                    HSIMsg.Show(Properties.Resources.IncorrectPasswordFinal);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the user should be stopped: a forced change was not completed, or
        /// the password had expired and was not changed. Declining an optional change returns
        /// false.
        /// </summary>
        public static bool PasswordExpired(HSIUser user)
        {
            int iDays;
            bool bChange = false;
            bool bExpired = false;
            bool bRetVal = false;
            string[] sPrevious = new string[] { string.Empty, string.Empty, string.Empty };
            string sPwd = string.Empty;
            iDays = user.PasswordDaysRemaining();

            // Must change password on next logon?
            if (user.UserValue(UserItem.ChangePasswordOnLogin) == "True")
            {
                sPrevious[0] = user.UserValue(UserItem.PreviousPassword1);
                sPrevious[1] = user.UserValue(UserItem.PreviousPassword2);
                sPrevious[2] = user.UserValue(UserItem.PreviousPassword3);
                sPwd = user.UserValue(UserItem.Password);

                bRetVal = changePassword(false, ref sPrevious, ref sPwd, false);
                // Write back to database
                if (bRetVal)
                {
                    Portal.PortalMethod(PortalType.Security, "watup", new object[] { user, sPwd, sPrevious });
                    Portal.PortalMethod(PortalType.User, "watdn", new object[] { user, user.UserValue(UserItem.UserName), UserItem.ChangePasswordOnLogin.ToString(), bool.FalseString });
                }
                return !bRetVal;
            }

            // 0 days and 1..6 days ask first. 7 or more days ask nothing, and negative days force
            // the change dialog.
            if (iDays == 0)
            {
                // Ask if they want to change
                if (HSIMsg.Show(Properties.Resources.PasswordExpiresToday, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    bChange = true;
                }
            }
            if (iDays > 0 && iDays < 7)
            {
                // Ask if they want to change
                if (HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.PasswordExpiresSoon, iDays.ToString()), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    bChange = true;
                }
            }
            if (iDays < 0)
            {
                HSIMsg.Show(Properties.Resources.PasswordExpired);
                bChange = true;
                bExpired = true;
            }
            if (bChange)
            {
                sPrevious[0] = user.UserValue(UserItem.PreviousPassword1);
                sPrevious[1] = user.UserValue(UserItem.PreviousPassword2);
                sPrevious[2] = user.UserValue(UserItem.PreviousPassword3);
                sPwd = user.UserValue(UserItem.Password);

                bRetVal = changePassword(false, ref sPrevious, ref sPwd, false);
                // Write back to database
                if (bRetVal)
                {
                    Portal.PortalMethod(PortalType.Security, "notme", new object[] { user, sPwd, sPrevious });
                }
            }
            if (bExpired)
            {
                // For example, -3 days with the dialog cancelled returns true, while 3 days with
                // the offer declined returns false.
                return !bRetVal;                  // Expired but not changed
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Repeats until a valid new password is accepted or the dialog is cancelled. rsPrevious
        /// and rsPwd change only when it returns true.
        /// </summary>
        private static bool changePassword(bool rbNeedOld, ref string[] rsPrevious, ref string rsPwd, bool allowBlank)
        {
            bool retry = true;
            bool ret = false;
            ChangePasswordDlg dlg = new ChangePasswordDlg(rbNeedOld);
            do
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string sNewPass = dlg.NewPass();
                    // The new password must be non-blank unless allowBlank is set.
                    if (sNewPass.Length > 0 | allowBlank)
                    {
                        // The old password is compared only when rbNeedOld is set.
                        if (!rbNeedOld || dlg.OldPass() == rsPwd)
                        {
                            // A non-blank new password must differ from the current one and the
                            // three previous ones. A blank one skips that check.
                            if (sNewPass.Length == 0 || !(sNewPass == rsPrevious[0] | sNewPass == rsPrevious[1] | sNewPass == rsPrevious[2] | sNewPass == rsPwd))
                            {
                                //  Had to be different from all three previous passwords
                                if (sNewPass.Length > 0)
                                {
                                    // History shifts by one. With previous {A,B,C}, current P and
                                    // new N, it becomes previous {P,A,B} and current N, and C is
                                    // dropped.
                                    rsPrevious[2] = rsPrevious[1];
                                    rsPrevious[1] = rsPrevious[0];
                                    rsPrevious[0] = rsPwd;
                                }
                                // A blank new password replaces the current one without shifting
                                // history.
                                rsPwd = sNewPass;
                                retry = false;
                                ret = true;
                            }
                            else
                            {
                                HSIMsg.Show(Properties.Resources.CannotUsePreviousPassword);
                            }
                        }
                        else
                        {
                            HSIMsg.Show(Properties.Resources.OldPasswordIncorrect);
                        }
                    }
                    else
                    {
                        string sError = string.Empty;
                        // This branch is only reached with a blank password when blanks are not
                        // allowed, so the message always shows.
                        if (sNewPass.Length == 0) { sError = Properties.Resources.NewPasswordCannotBeBlank; }
                        if (sError.Length > 0) { HSIMsg.Show(sError); }
                    }
                }
                else
                {
                    // Cancel ends the loop and returns false, even after earlier rejected tries.
                    retry = false;
                }
            } while (retry);
            return ret;
        }

        /// <summary>
        /// Returns the first row whose text in the column matches exactly, case-sensitive. It
        /// returns -1 for an out-of-range column or no match, and rows with too few subitems are
        /// skipped.
        /// </summary>
        public static int FindStringExactCaseSensitive(ListView lv, int column, string text)
        {
            if (column >= 0 && column < lv.Columns.Count)
            {
                foreach (ListViewItem item in lv.Items)
                {
                    if (column < item.SubItems.Count)
                    {
                        if (item.SubItems[column].Text == text)
                        {
                            return item.Index;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same rule for HSIListView, with the index taken from the loop position.
        /// </summary>
        public static int FindStringExactCaseSensitive(HSIListView lv, int column, string text)
        {
            if (column >= 0 && column < lv.Columns.Count)
            {
                for (int i = 0; i < lv.Items.Count; i++)
                {
                    if (column < lv.Items[i].SubItems.Count)
                    {
                        if (lv.Items[i].SubItems[column].Text == text)
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Both columns must be in range, and both texts must match on the same row.
        /// </summary>
        internal static int FindStringExactCaseSensitive(ListView lv, int column1, string text1, int column2, string text2)
        {
            if (column1 >= 0 && column1 < lv.Columns.Count && column2 >= 0 && column2 < lv.Columns.Count)
            {
                foreach (ListViewItem item in lv.Items)
                {
                    if (column1 < item.SubItems.Count && column2 < item.SubItems.Count &&
                        item.SubItems[column1].Text == text1 && item.SubItems[column2].Text == text2)
                    {
                        return item.Index;
                    }
                }
            }
            return -1;
        }

        internal static int FindStringExactCaseSensitive(HSIListView lv, int column1, string text1, int column2, string text2)
        {
            if (column1 >= 0 && column1 < lv.Columns.Count && column2 >= 0 && column2 < lv.Columns.Count)
            {
                for (int i = 0; i < lv.Items.Count; i++)
                {
                    if (column1 < lv.Items[i].SubItems.Count && column2 < lv.Items[i].SubItems.Count &&
                        lv.Items[i].SubItems[column1].Text == text1 && lv.Items[i].SubItems[column2].Text == text2)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Case-insensitive by upper-casing both sides with the current culture. text1 and text2
        /// must not be null.
        /// </summary>
        internal static int FindStringCaseInsensitive(ListView lv, int column1, string text1, int column2, string text2)
        {
            if (column1 >= 0 && column1 < lv.Columns.Count && column2 >= 0 && column2 < lv.Columns.Count)
            {
                foreach (ListViewItem item in lv.Items)
                {
                    if (column1 < item.SubItems.Count && column2 < item.SubItems.Count &&
                        item.SubItems[column1].Text.ToUpper() == text1.ToUpper() && item.SubItems[column2].Text.ToUpper() == text2.ToUpper())
                    {
                        return item.Index;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same rule for HSIListView rows.
        /// </summary>
        internal static int FindStringCaseInsensitive(HSIListView lv, int column1, string text1, int column2, string text2)
        {
            if (column1 >= 0 && column1 < lv.Columns.Count && column2 >= 0 && column2 < lv.Columns.Count)
            {
                foreach (HSIItem item in lv.Items)
                {
                    if (column1 < item.SubItems.Count && column2 < item.SubItems.Count &&
                        item.SubItems[column1].Text.ToUpper() == text1.ToUpper() && item.SubItems[column2].Text.ToUpper() == text2.ToUpper())
                    {
                        return item.Index;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// FindStringExact ignores case, so this steps through case-insensitive matches until one
        /// matches exactly.
        /// </summary>
        public static int FindStringExactCaseSensitive(ComboBox cbo, string text)
        {
            int iFound = cbo.FindStringExact(text);
            int iFirstFound = iFound;
            int iAfterLast = cbo.Items.Count - 1;
            while (iFound > -1)
            {
                if (cbo.Items[iFound].ToString() == text)
                {
                    return iFound;
                }
                // A match on the last item ends the search, because searching after it wraps to
                // the start.
                if (iFound == iAfterLast)
                {
                    // searched to the end
                    break;
                }
                iFound = cbo.FindStringExact(text, iFound);
                // The search wraps around, so coming back to the first match means every candidate
                // has been checked, which prevents an endless loop.
                if(iFound == iFirstFound)
                {
                    // first and latest matches are the same; no more matches
                    break;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same stepping as the ComboBox version.
        /// </summary>
        public static int FindStringExactCaseSensitive(ListBox lst, string text)
        {
            int iFound = lst.FindStringExact(text);
            int iFirstFound = iFound;
            int iAfterLast = lst.Items.Count - 1;
            while (iFound > -1)
            {
                if (lst.Items[iFound].ToString() == text)
                {
                    return iFound;
                }
                if (iFound == iAfterLast)
                {
                    // searched to the end
                    break;
                }
                iFound = lst.FindStringExact(text, iFound);
                if (iFound == iFirstFound)
                {
                    // first and latest matches are the same; no more matches
                    break;
                }
            }
            return -1;
        }

        /// <summary>
        /// When cfgTable is set, key must be an exact, case-sensitive TableName member name,
        /// otherwise Enum.Parse throws. Unlisted tables and unknown other keys return the key
        /// itself.
        /// </summary>
        public static string TableDesc(string key, bool cfgTable, HSICfg cfg)
        {
            if (cfgTable)
            {
                switch((TableName)(Enum.Parse(typeof(TableName), key, false)))
                {
                    case TableName.T_ACAction: return SysAdmin.ActionDesc;
                    case TableName.T_ACCause: return SysAdmin.CauseDesc;
                    case TableName.T_DBDashSpec: return SysAdmin.DashDTDesc;
                    case TableName.T_DashRetrieve: return SysAdmin.DashRetrDesc;
                    case TableName.T_DashSwSpec: return SysAdmin.DashSWDesc;
                    case TableName.T_DBDailyAux: return SysAdmin.DDataAuxDesc;
                    // Tables that share a case share one description.
                    case TableName.T_DBDaily: 
                    case TableName.T_DailyDataRv: return SysAdmin.DDataDesc;
                    case TableName.T_DBData: return SysAdmin.DDTDesc;
                    case TableName.T_Desktop: return SysAdmin.DesktopDesc;
                    case TableName.T_DFilter: return SysAdmin.DFilterDesc;
                    case TableName.T_DMDL: 
                    case TableName.T_DailyMDLookup: return HSIStrings.GetResourceString(SysAdmin.DMDLDesc, cfg.GetStr(CfgItem.DLabel));
                    case TableName.T_DailyNote: return SysAdmin.DNoteDesc;
                    case TableName.T_DailyPri: return SysAdmin.DPriDesc;
                    case TableName.T_DailyPriRv: return SysAdmin.DPriDTDesc;
                    case TableName.T_DProc: return HSIStrings.GetResourceString(SysAdmin.DProcDesc, cfg.GetStr(CfgItem.AltName));
                    case TableName.T_DPLookup: return HSIStrings.GetResourceString(SysAdmin.DProcDLDesc, cfg.GetStr(CfgItem.AltName), cfg.GetStr(CfgItem.DLabel));
                    case TableName.T_DailyStat: return SysAdmin.DStatDesc;
                    case TableName.T_DStd: 
                    case TableName.T_DailyStdRv: return SysAdmin.DStdDesc;
                    case TableName.T_Event: return SysAdmin.EventDesc;
                    case TableName.T_EventQry: return SysAdmin.EventCADesc;
                    case TableName.T_Filter: return SysAdmin.FilterDesc;
                    case TableName.T_HSIReport: return SysAdmin.HSIReportDesc;
                    case TableName.T_MFilter: return SysAdmin.MFilterDesc;
                    case TableName.T_TraceAux: return SysAdmin.PlanAuxDesc;
                    case TableName.T_TraceVal: return SysAdmin.PlanValDesc;
                    case TableName.T_Report: return SysAdmin.ReportDesc;
                    case TableName.T_Schedule: 
                    case TableName.T_SchScheduleRv: return SysAdmin.SchfileDesc;
                    case TableName.T_Session: return SysAdmin.SessionDesc;
                    case TableName.T_SFilter: return SysAdmin.SFilterDesc;
                    case TableName.T_StatList: return SysAdmin.StatListDesc;
                    case TableName.T_Template: return SysAdmin.TemplateDesc;
                    case TableName.T_TraceHead: 
                    case TableName.T_TraceRv: return SysAdmin.TraceMstDesc;
                    case TableName.T_TracePri: return SysAdmin.TracePriDesc;
                    case TableName.T_UD1: return HSIStrings.GetResourceString(SysAdmin.Udl1Desc, cfg.TraceLabel(1));
                    case TableName.T_UD2: return HSIStrings.GetResourceString(SysAdmin.Udl2Desc, cfg.TraceLabel(2));
                    case TableName.T_UD3: return HSIStrings.GetResourceString(SysAdmin.Udl3Desc, cfg.TraceLabel(3));
                    case TableName.T_UD4: return HSIStrings.GetResourceString(SysAdmin.Udl4Desc, cfg.TraceLabel(4));
                    case TableName.T_UD5: return HSIStrings.GetResourceString(SysAdmin.Udl5Desc, cfg.TraceLabel(5));
                    case TableName.T_UD6: return HSIStrings.GetResourceString(SysAdmin.Udl6Desc, cfg.TraceLabel(6));
                    case TableName.T_VDlyAux: return SysAdmin.VDatAuxDesc;
                    case TableName.T_VDailyData: 
                    case TableName.T_VDataRv: return SysAdmin.VDataDesc;
                    case TableName.T_VMonthly: return SysAdmin.VMonDesc;
                    case TableName.T_VMonAux: return SysAdmin.VMonAuxDesc;
                    case TableName.T_VMonNote: return SysAdmin.VNoteDesc;
                    case TableName.T_VMonPri: return SysAdmin.VPriDesc;
                    case TableName.T_VMonPriRv: return SysAdmin.VPriDTDesc;
                    case TableName.T_VMonStd: 
                    case TableName.T_VStdRv: return SysAdmin.VStdDesc;
                    case TableName.T_HSICT: return SysAdmin.HSICTDesc;
                    case TableName.T_HSIScripts: return SysAdmin.HSIScriptsDesc;
                    case TableName.T_HSIInspectionUID: return SysAdmin.InspectionUIDDesc;
                }
            }
            else
            {
                switch (key)
                {
                    case "Cfg": return SysAdmin.CfgDesc;
                    case "Audit": return SysAdmin.AuditDesc;
                    case "UC": return SysAdmin.UCDesc;
                }
            }
            return key;
        }

        /// <summary>
        /// Change started by the user, which always requires the old password. A blank new password
        /// is allowed only when PasswordDaysRemaining returns exactly 100.
        /// </summary>
        public static bool ChangedPassword(HSIUser user)
        {
            bool bExpired = false;
            bool bRetVal = false;
            string[] sPrevious = new string[] { string.Empty, string.Empty, string.Empty };
            string sPwd = string.Empty;
            sPrevious[0] = user.UserValue(UserItem.PreviousPassword1);
            sPrevious[1] = user.UserValue(UserItem.PreviousPassword2);
            sPrevious[2] = user.UserValue(UserItem.PreviousPassword3);
            sPwd = user.UserValue(UserItem.Password);

            bExpired = user.PasswordDaysRemaining() == 100;
            bRetVal = changePassword(true, ref sPrevious, ref sPwd, bExpired);

            // Write back to database
            if (bRetVal)
            {
                Portal.PortalMethod(PortalType.Security, "satup", new object[] {user, sPwd, sPrevious});
                Portal.PortalMethod(PortalType.User, "satdn", new object[] { user, user.UserValue(UserItem.UserName), UserItem.ChangePasswordOnLogin.ToString(), bool.FalseString });
            }
            return bRetVal;

        }

        /// <summary>
        /// Logs with the Error entry type.
        /// </summary>
        public static void WriteEventLog(string sLog, EventLogArea ela)
        {
            WriteEventLog(sLog, ela, EventLogEntryType.Error);
        }

        /// <summary>
        /// Prefixes the area name unless it is Unknown, for example "SPCChart: text". The source is
        /// Application.ProductName.
        /// </summary>
        public static void WriteEventLog(string sLog, EventLogArea ela, EventLogEntryType entryType)
        {
            string sSource = Application.ProductName;
            try
            {
                if (ela != EventLogArea.Unknown)
                {
                    sLog = ela.ToString() + ": " + sLog;
                }

                // The NLog line is written before the event log call, so it appears even when
                // WriteEntry then fails.
                log.Info(String.Format("Wrote to windows event log with source: {0} with type: {1}. Message: {2}", sSource, entryType.ToString(), sLog));
                EventLog.WriteEntry(sSource, sLog, entryType);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
