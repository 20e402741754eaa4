using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Writes the entries of the audit trail (Main.Audit()) through AuditCommon. When the
    /// configuration requires a reason (auditreason, or the system-wide auditreasoncfg for
    /// configuration changes) the user is asked for one, and it is kept for the following entries
    /// until ClearReason, so one reason covers the entries of one save.
    /// </summary>
    public class AuditWriter
    {
        private string reason = null;
        private string previousReason = string.Empty;

        /// <summary>
        /// Forgets the reason kept for the following entries; the next one that needs a reason asks.
        /// </summary>
        public void ClearReason()
        {
            reason = null;
        }

        /// <summary>The last reason the user gave.</summary>
        public string GetPreviousReason()
        {
            return previousReason;
        }

        /// <summary>Keeps the last reason given for the following entries.</summary>
        public void ReusePreviousReason()
        {
            reason = previousReason;
        }

        /// <summary>An entry for a change, with its description in data.</summary>
        public void WriteChange(AuditType type, string user, string cfgID, string table, string key, string data)
        {
            WriteAudit(type, user, cfgID, table, "Change", key, data);
        }

        /// <summary>An entry for a change of the value named label from oldValue to newValue.</summary>
        public void WriteChange(AuditType type, string user, string cfgID, string table, string key, string label, string oldValue, string newValue)
        {
            WriteAudit(type, user, cfgID, table, "Change", key,
                DRANERELStrings.GetResourceString(Properties.Resources.AuditChanged, label, oldValue, newValue));
        }

        /// <summary>An entry for a deletion, with what was deleted in data.</summary>
        public void WriteDelete(AuditType type, string user, string cfgID, string table, string key, string data)
        {
            WriteAudit(type, user, cfgID, table, "Delete", key, data);
        }

        /// <summary>
        /// Writes one entry (AuditCommon.Prep and Write); a failure is shown to the user.
        /// </summary>
        public void WriteAudit(AuditType type, string user, string cfgID, string table, string action, string key, string data)
        {
            AuditCommon writer = new AuditCommon(Main.ADO(), Main.DB);
            writer.Prep(type, user, cfgID, table, action, key, data);
            if (!writer.Write(reasonFor(type, key)))
            {
                DRANERELMsg.Show(writer.ErrorMessage());
            }
        }

        private string reasonFor(AuditType type, string key)
        {
            if (reason != null)
            {
                return reason;
            }
            if (!reasonRequired(type) || Main.SilentMode())
            {
                return string.Empty;
            }
            using (InputBoxDlg dlg = new InputBoxDlg(Properties.Resources.ReasonRequired, key, previousReason, true))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    // The change is made already, so it is recorded without a reason.
                    return string.Empty;
                }
                reason = dlg.NewValue();
                previousReason = reason;
                return reason;
            }
        }

        private static bool reasonRequired(AuditType type)
        {
            switch (type)
            {
                case AuditType.Configuration:
                case AuditType.HIL:
                case AuditType.User:
                    return Main.SystemWide().GetBool("auditreasoncfg");
                default:
                    return Main.Config().GetBool(CfgItem.auditreason);
            }
        }
    }
}
