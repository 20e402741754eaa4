using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NLog;

namespace JalleRio
{
    /// <summary>
    /// Reads the concurrent-user table (settings key HSIUC; columns HSITYPE, HSIPOS, two encrypted
    /// texts, a date). Rows with HSIPOS 0 are the licence as Licensing.LicenseHelper.ImportLicense
    /// writes it: type 200 holds "200" + the number of users and the signature of whoever applied
    /// the licence ("user|Windows user|machine|date"), type 400 "4006" for server mode, type 600
    /// "6008" when working offline is allowed. Rows with HSIPOS 1 and up are seats taken by a
    /// workstation for the product HSITYPE: the first text holds the workstation's physical ID,
    /// the second "user name|Windows user|reserved|active" (flags "1" or "0"), the date the last
    /// activity. This class counts, takes (ConsumeSeat) and releases seats; it never writes
    /// licence rows, and an unreadable row grants nothing.
    /// </summary>
    public class HSIUC
    {
        private static readonly Logger log = LogManager.GetLogger("db");

        private const int licencePos = 0;
        private const int usersType = 200;
        private const int serverModeType = 400;
        private const int offlineType = 600;

        private readonly HSIADO ado;
        private readonly string ucTable;
        private readonly int ucType;
        private readonly string physID;

        /// <param name="ucType">The product type this program's seats are stored under.</param>
        /// <param name="physID">This workstation's physical ID.</param>
        public HSIUC(HSIADO ado, string ucTable, int ucType, string physID)
        {
            this.ado = ado;
            this.ucTable = ucTable;
            this.ucType = ucType;
            this.physID = physID;
        }

        /// <summary>
        /// The licensed number of concurrent users; 0 without a readable licence row.
        /// </summary>
        public int TotalLicenses()
        {
            DataRow row = licenceRow(usersType);
            if (row == null)
            {
                return 0;
            }
            string text = decrypt(row[2]);
            int users;
            if (text.StartsWith(usersType.ToString()) && int.TryParse(text.Substring(3), out users))
            {
                return users;
            }
            return 0;
        }

        public bool ServerMode()
        {
            DataRow row = licenceRow(serverModeType);
            return row != null && decrypt(row[2]) == "4006";
        }

        public bool OfflineAllowed()
        {
            DataRow row = licenceRow(offlineType);
            return row != null && decrypt(row[2]) == "6008";
        }

        /// <summary>
        /// The licence's create date, or DateTime.MinValue without a licence row.
        /// </summary>
        public DateTime GetCreateDate()
        {
            DataRow row = licenceRow(usersType);
            if (row == null || row[4] == DBNull.Value || Convert.ToInt64(row[4]) == 0)
            {
                return DateTime.MinValue;
            }
            return HSIStrings.StrToDate(Convert.ToInt64(row[4]).ToString());
        }

        /// <summary>The user who applied the licence.</summary>
        public string LAGainSeekerName { get { return signaturePart(0); } }

        /// <summary>The machine the licence was applied on.</summary>
        public string LAMachineName { get { return signaturePart(2); } }

        /// <summary>When the licence was applied.</summary>
        public string LADate { get { return signaturePart(3); } }

        /// <summary>
        /// The licences not yet reserved for a user: the total less the reserved seats of this
        /// product, never below 0.
        /// </summary>
        public int RemainingReservedLicenses()
        {
            int reserved = seats().Count(x => x.Type == ucType && x.Reserved);
            return Math.Max(0, TotalLicenses() - reserved);
        }

        /// <summary>
        /// The seats of this product, or of every product when allModules is set, with the columns
        /// HSITYPE, HSINAME, RESERVED, PHYSID, WINNAME, HSIACTIVITY and ACTIVE.
        /// </summary>
        public DataTable GetActive(bool allModules)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("HSITYPE", typeof(int));
            dt.Columns.Add("HSINAME", typeof(string));
            dt.Columns.Add("RESERVED", typeof(bool));
            dt.Columns.Add("PHYSID", typeof(string));
            dt.Columns.Add("WINNAME", typeof(string));
            dt.Columns.Add("HSIACTIVITY", typeof(string));
            dt.Columns.Add("ACTIVE", typeof(bool));
            foreach (Seat seat in seats().Where(x => allModules || x.Type == ucType))
            {
                dt.Rows.Add(seat.Type, seat.UserName, seat.Reserved, seat.PhysID, seat.WindowsName,
                    seat.Activity == DateTime.MinValue ? string.Empty : seat.Activity.ToString(), seat.Active);
            }
            return dt;
        }

        /// <summary>
        /// Takes a seat of this product for this workstation and userName: LicenseError without a
        /// readable licence row, LicenseAlreadyConsumed when this workstation holds one already,
        /// AllLicensesInUse when the active seats reach the licensed number; otherwise writes the
        /// active seat row at the product's next position (Success).
        /// </summary>
        public ConsumeSeatResult ConsumeSeat(string userName)
        {
            int total = TotalLicenses();
            if (total == 0)
            {
                return ConsumeSeatResult.LicenseError;
            }
            List<Seat> taken = seats().Where(x => x.Type == ucType).ToList();
            if (taken.Any(x => x.PhysID == physID))
            {
                return ConsumeSeatResult.LicenseAlreadyConsumed;
            }
            if (taken.Count(x => x.Active) >= total)
            {
                return ConsumeSeatResult.AllLicensesInUse;
            }
            int pos = readTable().Rows.Cast<DataRow>().Where(x => Convert.ToInt32(x[0]) == ucType)
                .Select(x => Convert.ToInt32(x[1])).DefaultIfEmpty(licencePos).Max() + 1;
            ado.Execute("INSERT INTO " + ucTable + " VALUES ({0}, {1}, {2}, {3}, {4})", ucType, pos, HSIStrings.Encrypt(physID),
                HSIStrings.Encrypt(string.Join("|", userName, Environment.UserName, "0", "1")), HSIStrings.DateToLong(DateTime.Now));
            return ConsumeSeatResult.Success;
        }

        /// <summary>
        /// Releases this workstation's seat of this product.
        /// </summary>
        public void Clear(bool removeReserved)
        {
            Clear(ucType, physID, removeReserved);
        }

        /// <summary>
        /// Releases the seats that the workstation physID holds for the product type. A seat
        /// reserved for its user stays unless removeReserved is set.
        /// </summary>
        public void Clear(int type, string physID, bool removeReserved)
        {
            foreach (Seat seat in seats().Where(x => x.Type == type && x.PhysID == physID && (removeReserved || !x.Reserved)))
            {
                try
                {
                    ado.Execute("DELETE FROM " + ucTable + " WHERE HSITYPE = {0} AND HSIPOS = {1}", seat.Type, seat.Pos);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Releasing a seat failed");
                }
            }
        }

        private class Seat
        {
            public int Type;
            public int Pos;
            public string PhysID;
            public string UserName;
            public string WindowsName;
            public bool Reserved;
            public bool Active;
            public DateTime Activity;
        }

        private DataTable readTable()
        {
            return ado.Query("SELECT * FROM " + ucTable + " ORDER BY HSITYPE, HSIPOS");
        }

        private DataRow licenceRow(int type)
        {
            return readTable().Rows.Cast<DataRow>().FirstOrDefault(x => Convert.ToInt32(x[0]) == type && Convert.ToInt32(x[1]) == licencePos);
        }

        private List<Seat> seats()
        {
            List<Seat> list = new List<Seat>();
            foreach (DataRow row in readTable().Rows)
            {
                int pos = Convert.ToInt32(row[1]);
                if (pos <= licencePos)
                {
                    continue;
                }
                string id = decrypt(row[2]);
                string[] parts = decrypt(row[3]).Split('|');
                if (id.Length == 0 || parts.Length < 4)
                {
                    continue;
                }
                list.Add(new Seat
                {
                    Type = Convert.ToInt32(row[0]),
                    Pos = pos,
                    PhysID = id,
                    UserName = parts[0],
                    WindowsName = parts[1],
                    Reserved = parts[2] == "1",
                    Active = parts[3] == "1",
                    Activity = row[4] == DBNull.Value || Convert.ToInt64(row[4]) == 0
                        ? DateTime.MinValue : HSIStrings.StrToDate(Convert.ToInt64(row[4]).ToString())
                });
            }
            return list;
        }

        private string signaturePart(int index)
        {
            DataRow row = licenceRow(usersType);
            if (row == null)
            {
                return string.Empty;
            }
            string[] parts = decrypt(row[3]).Split('|');
            return index < parts.Length ? parts[index] : string.Empty;
        }

        private static string decrypt(object value)
        {
            string text = Convert.ToString(value).Trim();
            if (text.Length == 0)
            {
                return string.Empty;
            }
            try
            {
                return HSIStrings.Decrypt(text) ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
