using System;
using System.Collections.Generic;
using System.Data;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// A generic control table entry. This is a base class for other control table entry types. Use this class to define ControlTableEntry properties
    /// for control table entries that don't fit neatly into classifications (where the operation of the control table entry changes based on the 
    /// classification) and just need to pass (string) values for updating the control table. 
    /// </summary>
    public class GenericCntrlEntry
    {
        /// <summary>
        /// Shared by every instance and every query below, so changing it at run time moves all
        /// reads and writes to a different LEVEL_1 key.
        /// </summary>
        public static string ControlTableType = "GSCOLLECT";

        public GenericCntrlEntry()
        {
            // New entries default to this type, so GetSingleEntry's not-found result still carries
            // it.
            Level1 = ControlTableType;
        }

        public virtual string Level1 { get; set; }
        public virtual string Level2 { get; set; }
        public virtual string Level3 { get; set; }
        public virtual string Level4 { get; set; }
        public virtual string Level5 { get; set; }
        public virtual string Level6 { get; set; }
        public virtual string Value { get; set; }


        /// <summary>
        /// Only Level1 to Level6 decide equality; Value is ignored, so two entries with different
        /// values for the same key are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj as GenericCntrlEntry == null) return false;

            if (this == obj) return true;

            GenericCntrlEntry obj1 = (GenericCntrlEntry)obj;

            if (obj1.Level1 == Level1 &&
                obj1.Level2 == Level2 &&
                obj1.Level3 == Level3 &&
                obj1.Level4 == Level4 &&
                obj1.Level5 == Level5 &&
                obj1.Level6 == Level6)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This must be overridden because we've also overrided Equals()
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Null levels concatenate as empty, so equal entries always give equal hashes. Store
            // replaces blanks with " ", which changes the hash of an entry already held in a hash
            // set.
            String strEntry = Level1 + Level2 + Level3 + Level4 + Level5 + Level6;
            return strEntry.GetHashCode();
        }

        /// <summary>
        /// Escapes single quotes so a value can be placed inside a quoted SQL literal.
        /// </summary>
        private static string SqlText(string value)
        {
            // A null value passes through, and concatenating null into a quoted literal yields ''.
            // Example: O'Brien becomes O''Brien.
            if (value == null) return value;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Gets all the control table entries for the given inspection and UID.
        /// </summary>
        public static List<GenericCntrlEntry> GetEntries(HSICfg cfg, HSIADO ado, string inspectionName, string UID)
        {
            string strSQL = "SELECT * FROM " + cfg.GetTable(TableName.Hsict) + " WHERE "
                          + "LEVEL_1 = " + "'" + ControlTableType + "'" + " AND "
                          + "LEVEL_2 = " + "'" + SqlText(inspectionName) + "'" + " AND "
                          + "LEVEL_3 = " + "'" + SqlText(UID) + "'";
            DataTable dt = ado.GetDataTable(strSQL);
            List<GenericCntrlEntry> creOut = new List<GenericCntrlEntry>();

            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    GenericCntrlEntry row = new GenericCntrlEntry();
                    // Trim turns the " " placeholder written by Store back into an empty string,
                    // and a DBNull column reads as empty as well.
                    row.Level1 = dt.Rows[i]["LEVEL_1"].ToString().Trim();
                    row.Level2 = dt.Rows[i]["LEVEL_2"].ToString().Trim();
                    row.Level3 = dt.Rows[i]["LEVEL_3"].ToString().Trim();
                    row.Level4 = dt.Rows[i]["LEVEL_4"].ToString().Trim();
                    row.Level5 = dt.Rows[i]["LEVEL_5"].ToString().Trim();
                    row.Level6 = dt.Rows[i]["LEVEL_6"].ToString().Trim();
                    row.Value = dt.Rows[i]["GP_VALUE"].ToString().Trim();
                    creOut.Add(row);
                }
            }

            // The list is empty, never null, when no row matches.
            return creOut;
        }

        /// <summary>
        /// Gets ONE control table entry for the given inspection, UID and read index
        /// </summary>
        public static GenericCntrlEntry GetSingleEntry(HSICfg cfg, HSIADO ado, string inspectionName, string UID, string readIndex)
        {
            string strSQL = "SELECT * FROM " + cfg.GetTable(TableName.Hsict) + " WHERE "
                          + "LEVEL_1 = " + "'" + ControlTableType + "'" + " AND "
                          + "LEVEL_2 = " + "'" + SqlText(inspectionName) + "'" + " AND "
                          + "LEVEL_3 = " + "'" + SqlText(UID) + "'" + " AND "
                          + "LEVEL_4 = " + "'" + SqlText(readIndex) + "'";
            DataTable dt = ado.GetDataTable(strSQL);
            if (dt.Rows.Count > 0)
            {
                GenericCntrlEntry row = new GenericCntrlEntry();
                // Only the first row is used when several match.
                row.Level1 = dt.Rows[0]["LEVEL_1"].ToString().Trim();
                row.Level2 = dt.Rows[0]["LEVEL_2"].ToString().Trim();
                row.Level3 = dt.Rows[0]["LEVEL_3"].ToString().Trim();
                row.Level4 = dt.Rows[0]["LEVEL_4"].ToString().Trim();
                row.Level5 = dt.Rows[0]["LEVEL_5"].ToString().Trim();
                row.Level6 = dt.Rows[0]["LEVEL_6"].ToString().Trim();
                row.Value = dt.Rows[0]["GP_VALUE"].ToString().Trim();
                return row;
            }
            // Returns an empty entry, never null, with only Level1 set.
            return new GenericCntrlEntry();
        }

        public virtual void Store(HSICfg cfg, HSIADO ado)
        {
            // If the Control Table entry's properties are blank, replace the blank with spaces, ' '.
            // Control Table fields that are empty causes the save command to fail.
            if (String.IsNullOrEmpty(Level1)) Level1 = " ";
            // These assignments change the entry itself, not just the SQL that is sent.
            if (String.IsNullOrEmpty(Level2)) Level2 = " ";
            if (String.IsNullOrEmpty(Level3)) Level3 = " ";
            if (String.IsNullOrEmpty(Level4)) Level4 = " ";
            if (String.IsNullOrEmpty(Level5)) Level5 = " ";
            if (String.IsNullOrEmpty(Level6)) Level6 = " ";

            // The existing row is found by Levels 2 to 4 under the fixed type. Level5, Level6 and
            // the instance's own Level1 play no part in the lookup.
            string strSQL = "SELECT * FROM " + cfg.GetTable(TableName.Hsict) + " WHERE "
                          + "LEVEL_1 = " + "'" + ControlTableType + "'" + " AND "
                          + "LEVEL_2 = " + "'" + SqlText(Level2) + "'" + " AND "
                          + "LEVEL_3 = " + "'" + SqlText(Level3) + "'" + " AND "
                          + "LEVEL_4 = " + "'" + SqlText(Level4) + "'";
            DataTable dt = ado.GetDataTable(strSQL);
            string strCmd = string.Empty;

            if (dt.Rows.Count > 0)
            {
                // On update only GP_VALUE changes; LEVEL_5 and LEVEL_6 keep their stored values.
                string strUpd = " SET "
                              + "GP_VALUE=" + "'" + SqlText(Value) + "'";

                string strWhere = " WHERE LEVEL_1=" + "'" + SqlText(Level1) + "'" + " AND "
                                  + "LEVEL_2=" + "'" + SqlText(Level2) + "'" + " AND "
                                  + "LEVEL_3=" + "'" + SqlText(Level3) + "'" + " AND "
                                  + "LEVEL_4=" + "'" + SqlText(Level4) + "'";

                strCmd = "UPDATE " + cfg.GetTable(TableName.Hsict) + strUpd + strWhere;
            }
            else
            {
                string strCol = " (LEVEL_1, LEVEL_2, LEVEL_3, LEVEL_4, LEVEL_5, LEVEL_6, GP_VALUE) ";

                string strVal = " VALUES ("
                                + "'" + SqlText(Level1) + "',"
                                + "'" + SqlText(Level2) + "',"
                                + "'" + SqlText(Level3) + "',"
                                + "'" + SqlText(Level4) + "',"
                                + "'" + SqlText(Level5) + "',"
                                + "'" + SqlText(Level6) + "',"
                                + "'" + SqlText(Value) + "')";

                strCmd = "INSERT INTO " + cfg.GetTable(TableName.Hsict) + strCol + strVal;
            }

            ado.ExecuteSQL(strCmd);
        }


    }
}
