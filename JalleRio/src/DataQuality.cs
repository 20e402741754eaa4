using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace JalleRio {
  /// <summary>
  /// Formulate database queries to test quality of data in various places
  /// </summary>
  public class DataQuality {

    /// <summary>
    /// Get data pointing to Indexes in this table
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="dt">Index informatrion</param>
    /// <param name="error">Error Message</param>
    /// <param name="sql">SQL used for query</param>
    public static void Indexes(HSIADO ado, string tableName, ref DataTable dt, ref string error, ref string sql) {
      string query = string.Empty;
      error = string.Empty;
      switch (ado.DBType()) {
        case DatabaseProviders.MySQL:
          query = "SHOW INDEX FROM " + tableName;
          break;
        case DatabaseProviders.Oracle:
          query = "SELECT * FROM dba_indexes Where table_name = '" + tableName.Replace("'", "''") + "'";
          break;
        case DatabaseProviders.Pervasive:
          query = "SELECT * FROM x$Index WHERE xi$File IN (SELECT Xf$Id FROM x$File WHERE xf$Name = '" + tableName.Replace("'", "''") + "')";
          break;
        case DatabaseProviders.MSAccess:
          dt = ado.AccessIndexes(tableName);
          sql = string.Empty;
          if (ado.HasError()) {
            error = DRANERELStrings.GetResourceString(SysAdmin.AccessIndexes, tableName);
          }
          return;
        default:
          query = "sp_helpindex " + tableName;
          break;
      }
      dt = ado.GetDataTable(query);
      sql = query;
    }

    /// <summary>
    /// Q#5 Create query statement with Count(*) function to find out how many rows are in this table.
    /// Availble to every database platform
    /// This is SYSTEM status type info
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="where">Where Clause as SQL Where body.  Leaveout "Where" as keyword.  This is optional. </param>
    /// <param name="result">Results as text.  Error Message</param>
    /// <param name="sql">SQL used for query</param>
    public static void TableRows(HSIADO ado, string tableName, string where, ref string result, ref string sql) {
      string query = "Select Count(*) From " + tableName;
      where = where.Trim();
      if (where.Length > 0) {
        if (!HSIADO.DangerousQuery(where)) {
          query = query + " Where (" + where.Trim() + ")";
        }
      }
      DataTable dt = ado.GetDataTable(query);
      sql = query;
      if (ado.HasError()) {
        result = ado.ErrorMessage();
      } else {
        result = DRANERELStrings.GetResourceString(SysAdmin.RowsInTable, tableName, dt.Rows[0][0].ToString());
      }
    } //* Q#5 End

    /// <summary>
    /// Identifies invalid dates in column 
    /// The column must be of type Pervasive DATE (smallDateTime).
    /// Algorithim converts date to YYYYMMDDHHSSmm notation, then uses 
    /// native .NET conversion to identify invalid dates.  This is the best
    /// way to ensure that we are not creating false negatives.
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="dateTimeColumn">DateTime column</param>
    /// <param name="where">Optional Where statement</param>
    /// <param name="dt">Bad DateTimes. Table structure matching query Select *</param>
    /// <param name="error">Error Text.  Empty if no errors had occurred</param>
    /// <param name="sql">SQL used for query</param>
    public static void BadDates(HSIADO ado, string tableName, string dateTimeColumn, string where, ref DataTable dt, ref string error, ref string sql) {

      //Build the query
      string query = "Select * From " + tableName;
      where = where.Trim();
      if (where.Length > 0) {
        if (!HSIADO.DangerousQuery(where)) {
          query = query + " Where (" + where + ")";
        }
      }
      sql = query;

      if (dateTimeColumn.Length == 0) {
        error = DRANERELStrings.GetResourceString(SysAdmin.NoDTColumn, tableName);
        return;
      }
      //Get the data
      dt = ado.GetDataTable(query);
      if (ado.HasError()) {
        error = ado.ErrorMessage();
      } else {
        //Analyze the data
        sql = DRANERELStrings.GetResourceString(Properties.Resources.AnalyzedResults, query);

        DataTable dtBadDates = dt.Clone();
        foreach (DataRow dr in dt.Rows) {
          if (badDateTime(dr[dateTimeColumn].ToString())) {
            dtBadDates.Rows.Add(dr.ItemArray);
          }
        }
        if (dtBadDates.Rows.Count == 0) {
          error = DRANERELStrings.GetResourceString(SysAdmin.NoInvalidDT, tableName);
        } else {
          error = string.Empty;
          dt = dtBadDates;
        }
      }
    }

    /// <summary>
    /// Determines whether bad date or not
    /// </summary>
    /// <param name="dt">The dt.</param>
    /// <returns>true or false</returns>
    private static bool badDateTime(string dt) {
      while (dt.Length < 14) {
        dt = dt + "0";
      }
      try {
        DateTime d = new DateTime(
                      Convert.ToInt32(dt.Substring(0, 4)),    // YYYY
                      Convert.ToInt32(dt.Substring(4, 2)),    // MM
                      Convert.ToInt32(dt.Substring(6, 2)),    // DD
                      Convert.ToInt32(dt.Substring(8, 2)),    // HH
                      Convert.ToInt32(dt.Substring(10, 2)),    // MM
                      Convert.ToInt32(dt.Substring(12, 2)));    // SS
        return false;
      } catch (Exception) {
        return true;
      }
    }

    /// <summary>
    /// Returns all rows in Dataset with dates in the future
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="dateTimeColumn">DateTime column</param>
    /// <param name="where">Optional Where statement</param>
    /// <param name="dt">Future DateTimes. Table structure matching query Select *</param>
    /// <param name="error">Error Text.  Empty if no errors had occurred</param>
    /// <param name="addHours">Number of hours in the future to start from </param>
    /// <param name="sql">SQL used for query</param>
    public static void FutureDates(
            HSIADO ado,
            string tableName,
            string dateTimeColumn,
            string where,
            ref DataTable dt,
            ref string error,
            double addHours,
            ref string sql) {

      //Build the query
      string query = "Select * From " + tableName;
      where = where.Trim();
      // Stored date-times have 16 digits (to hundredths), so the bound is cut to 16 as well.
      if (where.Length > 0 && !HSIADO.DangerousQuery(where)) {
        query = query + " Where (" + where + ") And (" + dateTimeColumn + " > " + DRANERELStrings.DateToStr(DateTime.Now.AddHours(addHours)).Substring(0, 16) + ")";
      } else {
        query = query + " Where " + dateTimeColumn + " > " + DRANERELStrings.DateToStr(DateTime.Now.AddHours(addHours)).Substring(0, 16);
      }
      sql = query;
      if (dateTimeColumn.Length == 0) {
        error = DRANERELStrings.GetResourceString(SysAdmin.NoDTColumn, tableName);
        return;
      }
      //Get the data
      dt = ado.GetDataTable(query);
      if (ado.HasError()) {
        error = ado.ErrorMessage();
      } else {
        //Analyze the data
        if (dt.Rows.Count == 0) {
          error = DRANERELStrings.GetResourceString(SysAdmin.NoFutureDT, addHours.ToString(), tableName);
        } else {
          error = string.Empty;
        }
      }
    }

    /// <summary>
    /// Q2 - Create query statement with Distinct and Count functions 
    /// to find all unique instances of records in a column.  If column has
    /// SENTINEL (no data... -1.6E98) - return the results of the general DistinctCount function.
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="columnName">Comma Delimited list of Colums need to set Distinct over</param>
    /// <param name="where">Where Clause as SQL Where body.  Leaveout "Where" as keyword.  This is optional. </param>
    /// <param name="dt">Requested Values from Values column name Count with count 1</param>
    /// <param name="error">Error Message</param>
    /// <param name="sql">SQL used for query</param>
    public static void DistinctValues(HSIADO ado, string tableName, string columnName, string where, ref DataTable dt, ref string error, ref string sql) {
      sql = "Select " + columnName + " As " + SysAdmin.Value + ", Count(" + columnName + ") As " + SysAdmin.Count + " From " + tableName;
      where = where.Trim();
      if (where.Length > 0) {
        if (!HSIADO.DangerousQuery(where)) {
          sql = sql + " Where (" + where + ")";
        }
      }
      sql = sql + " Group by " + columnName + " Order by " + SysAdmin.Count + " Desc, " + SysAdmin.Value;
      dt = ado.GetDataTable(sql);
      if (ado.HasError()) {
        error = ado.ErrorMessage();
        return;
      } 
      if (sentinelColumn(columnName) && (dt.Columns[0].DataType == typeof(double) || dt.Columns[0].DataType == typeof(decimal))) {
        sql = DRANERELStrings.GetResourceString(Properties.Resources.AnalyzedResults, sql);

        DataRow drSentinel = null;
        List<DataRow> keepers = new List<DataRow>();
        int sentinelCount = (int)dt.Compute("Count(" + SysAdmin.Value + ")", SysAdmin.Value + " > -1.60001E+98 And " + SysAdmin.Value + " < -1.59999E+98");

        foreach (DataRow dr in dt.Rows) {
          if (dr.IsNull(0)) {
            continue;
          }
          double val = Convert.ToDouble(dr[0]);
          if (val > -1.60001E+98 && val < -1.59999E+98) {
            if (drSentinel == null) {
              dr[0] = DBNull.Value;
              if (sentinelCount < 2) {
                break;
              } else {
                drSentinel = dr;
              }
            } else {
              keepers.Add(dr);
              drSentinel[1] = Convert.ToDouble(drSentinel[1]) + Convert.ToDouble(dr[1]);
              if ((keepers.Count + 1) >= sentinelCount) {
                break;
              }
            }
          }
        }
        if (keepers.Count > 0) {
          foreach (DataRow dr in keepers) {
            dt.Rows.Remove(dr);
          }
        }
      }
      error = string.Empty;
    } //*Q2 end

    /// <summary>
    /// Q6 - Create query statement with Distinct and Count functions 
    /// to find out how many unique instances of records are in column
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="columnName">Comma Delimited list of Colums need to set Distinct over</param>
    /// <param name="where">Where Clause as SQL Where body.  Leaveout "Where" as keyword.  This is optional. </param>
    /// <param name="result">Results as text.</param>
    /// <param name="sql">SQL used for query</param>
    public static void DistinctCount(HSIADO ado, string tableName, string columnName, string where, ref string result, ref string sql) {
      if (sentinelColumn(columnName)) {
        DataTable dt = new DataTable();
        DistinctValues(ado, tableName, columnName, where, ref dt, ref result, ref sql);
        if (result.Length == 0) {
          result = DRANERELStrings.GetResourceString(SysAdmin.DistinctItems,tableName, dt.Rows.Count.ToString(), columnName);
          return;
        }
      }
      string query = "Select Count(DISTINCT " + columnName + ") From " + tableName;
      where = where.Trim();
      if (where.Length > 0) {
        if (!HSIADO.DangerousQuery(where)) {
          query = query + " Where (" + where.Trim() + ")";
        }
      }
      DataTable dtCount = ado.GetDataTable(query);
      sql = query;
      if (ado.HasError()) {
        result = ado.ErrorMessage();
      } else {
        result = DRANERELStrings.GetResourceString(SysAdmin.DistinctItems,tableName, dtCount.Rows[0][0].ToString(), columnName);
      }
    } //*Q6 End

    /// <summary>
    /// Q3 - Query for Max and Min values in a column
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="columnName">Comma Delimited list of Colums need to get Max and Min values</param>
    /// <param name="where">Where Clause as SQL Where body.  Leaveout "Where" as keyword.  This is optional. </param>
    /// <param name="result">Results as text.</param>
    /// <param name="sql">SQL used for query</param>
    public static void MaxMinValues(HSIADO ado, string tableName, string columnName, string where, ref string result, ref string sql) {
      string query = "Select Max(" + columnName + "), Min(" + columnName + ") FROM " + tableName;
      where = where.Trim();
      if (where.Length > 0) {
        if (!HSIADO.DangerousQuery(where)) {
          query = query + " Where (" + where + ")";
        }
      }
      query = sentinelCheck(query, columnName);
      DataTable dtMaxMin = ado.GetDataTable(query);
      sql = query;
      if (ado.HasError()) {
        result = ado.ErrorMessage();
      } else {
        result = DRANERELStrings.GetResourceString(SysAdmin.MaxMinColumnValues, columnName, dtMaxMin.Rows[0][1].ToString(), dtMaxMin.Rows[0][0].ToString());
      }
    } //*Q3 End

    /// <summary>
    /// Q3 - Query for Max value in a column
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="columnName">Comma Delimited list of Colums need to get Max and Min values</param>
    /// <param name="where">Where Clause as SQL Where body.  Leaveout "Where" as keyword.  This is optional. </param>
    /// <param name="result">Results as text.</param>
    /// <param name="sql">SQL used for query</param>
    public static void MaximumValue(HSIADO ado, string tableName, string columnName, string where, ref string result, ref string sql) {
      string query = "Select Max(" + columnName + ") FROM " + tableName;
      where = where.Trim();
      if (where.Length > 0) {
        if (!HSIADO.DangerousQuery(where)) {
          query = query + " Where (" + where + ")";
        }
      }
      query = sentinelCheck(query, columnName);
      DataTable dt = ado.GetDataTable(query);
      sql = query;
      if (ado.HasError()) {
        result = ado.ErrorMessage();
      } else {
        result = DRANERELStrings.GetResourceString(SysAdmin.MaxColumnValue, columnName, dt.Rows[0][0].ToString());
      }
    } //*Q3 End

    /// <summary>
    /// Q3 - Query for Min value in a column
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="columnName">Comma Delimited list of Colums need to get Max and Min values</param>
    /// <param name="where">Where Clause as SQL Where body.  Leaveout "Where" as keyword.  This is optional. </param>
    /// <param name="result">Results as text.</param>
    /// <param name="sql">SQL used for query</param>
    public static void MinimumValue(HSIADO ado, string tableName, string columnName, string where, ref string result, ref string sql) {
      string query = "Select Min(" + columnName + ") FROM " + tableName;
      where = where.Trim();
      if (where.Length > 0) {
        if (!HSIADO.DangerousQuery(where)) {
          query = query + " Where (" + where + ")";
        }
      }
      query = sentinelCheck(query, columnName);
      DataTable dt = ado.GetDataTable(query);
      sql = query;
      if (ado.HasError()) {
        result = ado.ErrorMessage();
      } else {
        result = DRANERELStrings.GetResourceString(SysAdmin.MinColumnValue, columnName, dt.Rows[0][0].ToString());
      }
    } //*Q3 End

    /// <summary>
    /// Adds Sentinel data to query if column is numeric and in "sentinel" list
    /// </summary>
    /// <param name="query">SQL Query</param>
    /// <param name="col">Column Name</param>
    private static string sentinelCheck(string query, string col) {
      bool sentinel = sentinelColumn(col);
      if (sentinel) {
        if (query.ToUpper().Contains(" WHERE ")) {
          query = query + " And (" + col + " < -1.60001E+98 Or " + col + " > -1.59999E+98)";
        } else {
          query = query + " Where " + col + " < -1.60001E+98 Or " + col + " > -1.59999E+98";
        }
      }
      return query;
    }

    /// <summary>
    /// Check for numeric sentinel column exclusion list
    /// </summary>
    /// <param name="col">Column Name</param>
    private static bool sentinelColumn(string col) {
      bool sentinel = false;
      int colNum = 0;
      if (col.StartsWith("DATA") && col.Length > 4 && int.TryParse(col.Substring(4), out colNum)) {
        sentinel = colNum > 0 && colNum < 73;
      }
      if (!sentinel) {
        switch (col) {
          case "DPUVAL":
          case "LGATE":
          case "UGATE":
          case "INDLS":
          case "INDUS":
          case "SUBLG":
          case "SUBUG":
          case "RNGLG":
          case "RNGUG":
          case "INDLG":
          case "INDUG":
          case "REASLO":
          case "REASHI":
          case "SCALELO":
          case "SCALEHI":
          case "SCALER":
          case "TARGETX":
          case "TARGETR":
            sentinel = true;
            break;
        }
      }
      return sentinel;
    }

    /// <summary>
    /// Q#11
    /// </summary>
    /// <param name="ado">HSIADO</param>
    /// <param name="tableName">Table Name</param>
    /// <param name="fn">File Name.  Full path or just the filename... your definition</param>
    public static string PervasiveCheck(HSIADO ado, string tableName, string fn) {
      string result = string.Empty;
      //Get DDFRecLen
      short status;
      long btrRecLen = BtrVers.GetBTRRecordLength(fn, out status);
      //Get ODBCRecLen
      long odbcrecLen = ado.DDFRecordLength(tableName);
      if (status == 0 && btrRecLen == odbcrecLen)
        result = SysAdmin.PervasivePassed;
      else
        result = SysAdmin.PervasiveFailed + (status != 0 ? " (status " + status + ")" : "");
      return DRANERELStrings.GetResourceString(SysAdmin.PervasiveCheck, btrRecLen.ToString(),odbcrecLen.ToString(), result);
    } // Q#11

    private static class BtrVers {
      [DllImport("w3btrv7.dll", CharSet = CharSet.Ansi)]
      public static extern short BTRCALL(ushort operation,
      [MarshalAs(UnmanagedType.LPArray, SizeConst = 128)]
                byte[] posBlk,
              ref BTR_VERSION dataBuffer,
              ref uint dataLength,
      [MarshalAs(UnmanagedType.LPArray, SizeConst = 255)]
                byte[] keyBffer,
              byte keyLength,
              char keyNum);

      [DllImport("w3btrv7.dll", CharSet = CharSet.Ansi)]
      public static extern short BTRCALL(ushort operation,
      [MarshalAs(UnmanagedType.LPArray, SizeConst = 128)]
                byte[] posBlk,
              ref BTR_FileSpec dataBuffer,
              ref uint dataLength,
      [MarshalAs(UnmanagedType.LPArray, SizeConst = 255)]
                byte[] keyBffer,
              byte keyLength,
              char keyNum);

      public static double GetBTRVersion(string fn) {
        short retCode = 0;
        BTR_VERSION pData = new BTR_VERSION();

        if (fn == string.Empty || fn.Length == 0) return 0.0;

        uint dataLen = 18;
        byte[] posBlk = new byte[128];
        posBlk.Initialize();
        byte[] keyBuf = new byte[128];
        keyBuf.Initialize();
        for (int i = 0; i < fn.Length; i++)
          keyBuf[i] = (byte)fn[i];
        byte keyLen = (byte)fn.Length;
        char keyNum = '\0';
        try {
          retCode = BTRCALL(26, posBlk, ref pData, ref dataLen, keyBuf, keyLen, keyNum);
        }
        catch (Exception) {
          return 0.0;
        }

        if (retCode != 0)
          return 0.0;
        else
          return pData.LocalClntVersion + (pData.LocalClntRevision / 100.0);
      }

      public static short GetBTRRecordLength(string fn, out short retCode) {
        short retSpecs = 0;
        bool success = false;
        retCode = 0;

        if (fn == string.Empty || fn.Length == 0) return 0;

        byte[] posBlk = new byte[128];
        posBlk.Initialize();
        byte[] keyBuf = new byte[128];
        keyBuf.Initialize();
        for (int i = 0; i < fn.Length; i++)
          keyBuf[i] = (byte)fn[i];
        byte keyLen = (byte)fn.Length;
        char keyNum = '\0';

        BTR_VERSION pDatax = new BTR_VERSION();
        uint dataLen = 18;
        try {
          retCode = BTRCALL(0, posBlk, ref pDatax, ref dataLen, keyBuf, keyLen, keyNum);
          if (retCode == 0)
            success = true;
        }
        catch (Exception) {
          success = false;
        }

        if (success) {
          keyNum = '\0';
          keyLen = 255;
          keyBuf.Initialize();
          BTR_FileSpec pData = new BTR_FileSpec();
          dataLen = 144;
          retCode = BTRCALL(15, posBlk, ref pData, ref dataLen, keyBuf, keyLen, keyNum);
          if (retCode == 0)
            retSpecs = pData.RecLen;
          BTRCALL(1, posBlk, ref pDatax, ref dataLen, keyBuf, keyLen, keyNum);
        }
        return retSpecs;
      }

      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct BTR_VERSION {
        public short LocalClntVersion;
        public short LocalClntRevision;
        public char LocalClntID;
        public short LocalSvrVersion;
        public short LocalSvrRevision;
        public char LocalSvrID;
        public short RemoteSvrVersion;
        public short RemoteSvrRevision;
        public char RemoteSvrID;
      };

      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct BTR_byte4 {
        public byte fld1;
        public byte fld2;
        public byte fld3;
        public byte fld4;
      };

      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct BTR_KeySpec {
        public short KeyPos;
        public short KeyLen;
        public short KeyFlags;
        public BTR_byte4 KeyTot;
        public char KeyType;
        public char KeyNull;
        public char Reserved1;
        public char Reserved2;
        public char KeyNum;
        public char KeyACS;
      };

      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct BTR_FileSpec {
        public short RecLen;
        public short PageSize;
        public char IdxCnt;
        public char FileVer;
        public BTR_byte4 NumRecs;
        public short FileFlags;
        public char Reserved1;
        public char Reserved2;
        public short UnusedPages;
        public BTR_KeySpec KeyBuf0;
        public BTR_KeySpec KeyBuf1;
        public BTR_KeySpec KeyBuf2;
        public BTR_KeySpec KeyBuf3;
        public BTR_KeySpec KeyBuf4;
        public BTR_KeySpec KeyBuf5;
        public BTR_KeySpec KeyBuf6;
        public BTR_KeySpec KeyBuf7;
      };
    }
  }
}
