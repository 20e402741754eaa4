/*
 * Stores and reads per-user priority lists in three places: part and process lists in one of two
 * tables chosen by the spc flag, trace lists in a table keyed by name and trace index, and desktop
 * lists as an XML report. Every setter first deletes what the user has stored and then writes the
 * whole list again. AddItem and DeleteItem therefore read the list with GetList, edit it in memory
 * and hand it back to SetList. Part and process rows are packed into two text columns, S1 and S2,
 * either as fixed 30+14 character slots or as delimited entries, and SplitPriVals reads both
 * layouts back into tab-joined keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using System.Diagnostics;


namespace JalleRio
{
  public class HSIPriority {

    // Добавить значение в список приоритетов
    //--------------------------------
    public static void AddItem(HSIADO ado, HSICfg cfg, string username, string part, string proc, bool spc) {

      // The delimited layout is used unless the configured part and process lengths are exactly 30
      // and 14. In that fixed layout values keep their padding so they line up with the stored
      // slots; in the delimited layout they are trimmed.
      int partLen = cfg.GetInt(CfgItem.expanded_db_psd);
      int procLen = cfg.GetInt(CfgItem.expanded_db_pd);
      bool shortFmt = partLen != 30 || procLen != 14;

      // A part longer than the configured length is cut, so a 35-character part with partLen 30
      // keeps its first 30 characters.
      if(part.Length > partLen) { 
        part = part.Remove(partLen);
      }
      if(shortFmt){ 
        part = part.Trim();
      }else{ 
        part = part.PadRight(partLen);
      }
      // A missing process is treated as an empty one, so a part can sit in the list with no
      // process.
      if(proc == null) { 
        proc = "";
      }
      if(proc.Length > procLen) { 
        proc = proc.Remove(procLen);
      }
      if(shortFmt){ 
        proc = proc.Trim();
      }else{ 
        proc = proc.PadRight(procLen);
      }

      // Entries are held in memory as part, tab, process, the same shape GetList returns when
      // addDesc is set.
      string priItem = part + '\t' + proc;

      //New code to avoid creating multiple entries that are the same
      List<string> oldPriL = new List<string>(GetList(ado, cfg, username, spc, true));
      // The duplicate test is a substring match on the trimmed values, so the item is skipped when
      // any stored entry contains both the part text and the process text.
      int count = oldPriL.Where(x => x.Contains(part.Trim())).Where(x => x.Contains(proc.Trim())).Count();
      if (count == 0)
      {
          oldPriL.Add(priItem);
      }
      // The list is written back even when nothing was added, because SetList replaces all of this
      // user's rows.
      SetList(ado, cfg, username, spc, oldPriL.ToArray());
    }

    // Удалить значение из списка приоритетов
    //--------------------------------
    public static void DeleteItem(HSIADO ado, HSICfg cfg, string part, string proc, bool spc) {

      // Part and process are normalized exactly as AddItem does, so the search below looks for the
      // same text that was stored.
      int partLen = cfg.GetInt(CfgItem.expanded_db_psd);
      int procLen = cfg.GetInt(CfgItem.expanded_db_pd);       
      bool shortFmt = partLen != 30 || procLen != 14;
      
      if(part.Length > partLen){ 
        part = part.Remove(partLen);
      }
      if(shortFmt){ 
        part = part.Trim();
      }else{ 
        part = part.PadRight(partLen);
      }
      if(proc == null){ 
        proc = "";
      }
      if(proc.Length > procLen){ 
        proc = proc.Remove(procLen);
      }
      if(shortFmt){ 
        proc = proc.Trim();
      }else{ 
        proc = proc.PadRight(procLen);
      }

      // Builds the text as it sits inside S1 or S2. In the delimited layout the part is followed
      // by the 0x1E separator and, for non-spc lists, by the process and the 0x1D terminator. In
      // the fixed layout the padded 30-character part is followed directly by the padded
      // 14-character process. For spc lists only the part is searched for.
      string finalPart = part;
      if (shortFmt)
      {
          finalPart += '\x1E';
      }
      if (!spc)
      {
          finalPart += proc;
          if (shortFmt) 
          {
              finalPart += '\x1D';
          }
      }

      /****** TO avoid creating new tables every time a priority list changes we will instead query for which datatables contain part numbers*/
      string likeVal = ado.FixQuotes(finalPart);
      string findStator = spc ? "S1 LIKE '%" + likeVal + "%' OR S2 LIKE '%" + likeVal + "%'" : "S1 LIKE '%" + likeVal + "%' OR S2 LIKE '%" + likeVal + "%'";

      string tableName = spc ? cfg.GetTable(TableName.Vpri) : cfg.GetTable(TableName.Dpri);

      // Finds every user whose stored S1 or S2 contains the text, so the item is removed from all
      // users' lists, not from a single user's.
      string select1 = "Select DISTINCT USERNAME From " + tableName + " Where " + findStator;

      System.Data.DataTable dtable = null;
      dtable = ado.GetDataTable(select1);


      // Перебираем записи
      List<string> usernameLst = new List<string>();
      foreach (System.Data.DataRow dr in dtable.Rows)
      {
          usernameLst.Add(dr["USERNAME"].ToString());
      }

      // Each matching user's list is rebuilt in full: read with descriptions, filtered in memory,
      // then rewritten by SetList.
      foreach (var username in usernameLst)
      {
          string[] priL = GetList(ado, cfg, username, spc, true);
          // For spc lists any entry whose text contains the part is dropped; otherwise only
          // entries containing the exact part, tab, process pair are dropped.
          if (spc)
          {
              //Remove any that contain part number
              priL = priL.Where(x => !x.Contains(part.Trim())).ToArray();
          }
          else
          {
              priL = priL.Where(x => !x.Contains(part.Trim() + '\t' + proc.Trim())).ToArray();
          }
          SetList(ado, cfg, username, spc, priL);
      }
    }

    // Возвращает массив строк - список значений приоритета для данного пользователя
    //----------------------------------------
    public static string[] GetList(HSIADO ado, HSICfg cfg, string userName, bool spc, bool addDesc = false) {
      int partLen = cfg.GetInt( CfgItem.expanded_db_psd );
      int procLen = cfg.GetInt( CfgItem.expanded_db_pd );

      // The spc flag selects the table: Vpri when true and Dpri when false. Every list method here
      // makes the same choice.
      string tableName = cfg.GetTable( TableName.Vpri );
      if(!spc) {
        tableName = cfg.GetTable( TableName.Dpri );
      }

      List<string> keys = new List<string>();

      string select = "SELECT S1,S2 FROM " + tableName + " WHERE USERNAME = '" + ado.FixQuotes( fixUserName( userName ) ) + "'";
      DataTable dt = ado.GetDataTable( select );
      // A user may have several rows, each carrying up to two packed fields, and all of them are
      // unpacked into one key list.
      foreach (DataRow dr in dt.Rows)
      {
        string sPri1 = dr["S1"].ToString();
        string sPri2 = dr["S2"].ToString();
        SplitPriVals( partLen, procLen, sPri1, spc, ref keys, addDesc, null);
        SplitPriVals( partLen, procLen, sPri2, spc, ref keys, addDesc, null);
      }
      // Keys come back sorted, so the order in which entries were stored is not kept.
      keys.Sort();
      return keys.ToArray();
    }

    // Возвращает список значений приоритета, отобранных по искомой строке
    //------------------------
    public static List<StdInfoSPCDMS> GetList(HSIADO ado, HSICfg cfg, string userName, bool spc, bool addDesc, string searchStr) {
      int partLen = cfg.GetInt(CfgItem.expanded_db_psd);
      int procLen = cfg.GetInt(CfgItem.expanded_db_pd);

      string tableName = cfg.GetTable( TableName.Vpri );
      if(!spc) {
        tableName = cfg.GetTable( TableName.Dpri );
      }

      List<string> keys = new List<string>();

      string select = "SELECT S1,S2 FROM " + tableName + " WHERE USERNAME = '" + ado.FixQuotes( fixUserName( userName ) ) + "'";
      DataTable dt = ado.GetDataTable( select );
      foreach (DataRow dr in dt.Rows)
      {
        string sPri1 = dr["S1"].ToString();
        string sPri2 = dr["S2"].ToString();

        string searchVal = null;
        // An empty search string is treated like null, so no filtering happens. Otherwise only
        // entries whose part contains the search text are kept.
        if (searchStr != null && searchStr.Length > 0)
        {
            searchVal = searchStr;
        }

        SplitPriVals( partLen, procLen, sPri1, spc, ref keys, addDesc, searchVal);
        SplitPriVals( partLen, procLen, sPri2, spc, ref keys, addDesc, searchVal);          
      }

      List<StdInfoSPCDMS> itemInL = new List<StdInfoSPCDMS>();
      foreach (string key in keys)
      {
        var item = new StdInfoSPCDMS();
        // Keys are split at the first tab into part and second item. A key without a tab, which
        // SplitPriVals produces for spc lists read without addDesc, gets an empty second item.
        int pos = key.IndexOf("\t");
        if (pos > -1) 
        {
          item.Partnumber = key.Substring(0, pos);
          item.Item2 = key.Substring(pos + 1);
        }
        else 
        {
          item.Partnumber = key;
          item.Item2 = string.Empty;
        }
        itemInL.Add(item);
      }
      // Items are sorted by StdInfoSPCDMS's own default ordering.
      itemInL.Sort();
      return itemInL;
    }

    // Установить список значений приоритета для данного пользователя
    //---------------------------------------
    public static bool SetList( HSIADO ado, HSICfg cfg, string userName, bool spc, string[] priL)
    {
      int partLen = cfg.GetInt( CfgItem.expanded_db_psd );
      int procLen = cfg.GetInt( CfgItem.expanded_db_pd );

      string tableName = cfg.GetTable( TableName.Vpri );
      if (!spc) {
        tableName = cfg.GetTable( TableName.Dpri );
      }

      bool retVal = true;

      // Сначала удаляем все существующие значения для данного пользователя
      DeleteList( ado, cfg, fixUserName( userName ), spc );

      // The user's rows are already gone at this point, so an empty list simply clears the user
      // and counts as success.
      if (priL.Length == 0) {
        return true;
      }
      // In the delimited layout each entry costs part + 1 + process + 1 characters and must fit in
      // one 220-character field. Part and process lengths may therefore add up to at most 218 (for
      // example 200 + 18 + 2 = 220). Above that the call returns false after the old rows were
      // deleted.
      if (partLen != 30 || procLen != 14) {
        if (partLen + procLen > 218) {
          writeEventLog( "GainSeeker does not support Priority Lists where the length of the Part Number and Process/Description is greater than 218 characters." );
          return false;
        }
        return setListNew( ado, tableName, userName, priL );
      }

      // Each field holds 5 values of 30+14 characters = 220
      int pass = 1;
      while (true) {
        int startAt = (pass - 1) * 10;
        int finField = priL.Length - startAt;
        if (finField > 5) {
          finField = 5;
        }
        string s1 = string.Empty;
        string s2 = string.Empty;
        for (int i = startAt; i < startAt + finField; i++) {
          string partVal = string.Empty;
          string procVal = string.Empty;
          int pos = priL[i].IndexOf( '\t' );           
          if (pos >= 0) {
            // Each entry becomes a fixed 44-character slot: the part padded or cut to partLen,
            // then the process padded or cut to procLen. An entry without a tab gets an all-space
            // process.
            partVal = priL[i].Substring(0, pos).PadRight(partLen, ' ').Substring(0, partLen);
            procVal = priL[i].Substring(pos + 1).PadRight(procLen, ' ').Substring(0, procLen);
          }
          else {
            partVal = priL[i].PadRight(partLen, ' ').Substring(0, partLen);
            procVal = "".PadRight(procLen, ' ');
          }
          s1 = s1 + partVal + procVal;
        }
        // S2 is filled only when S1 took a full five entries; otherwise this row is the last one.
        if (finField == 5) {
          startAt = (pass - 1) * 10 + 5;
          finField = priL.Length - startAt;
          if (finField > 5) {
            finField = 5;
          }
          for (int i = startAt; i < startAt + finField; i++) {
            string s3 = string.Empty;
            string s4 = string.Empty;
            int pos = priL[i].IndexOf( '\t' );
            if (pos >= 0) {
              s3 = priL[i].Substring(0, pos).PadRight(partLen, ' ').Substring(0, partLen);
              s4 = priL[i].Substring(pos + 1).PadRight(procLen, ' ').Substring(0, procLen);
            }
            else {
              s3 = priL[i].PadRight(partLen, ' ').Substring(0, partLen);
              s4 = "".PadRight(procLen, ' ');
            }
            s2 = s2 + s3 + s4;
          }
        }
        // Both fields are padded to 220 characters, so a short final row still has full-width
        // fields.
        string insert = "INSERT INTO " + tableName + " VALUES('" + ado.FixQuotes( fixUserName( userName ) ) + "','" + ado.FixQuotes( s1.PadRight( 220, ' ' ) ) + "','" + ado.FixQuotes( s2.PadRight( 220, ' ' ) ) + "')";
        object result = Portal.PortalMethod( PortalType.ADO_ES, "iswtr", new object[] { ado, insert } );
        // A result that is an Int64 equal to zero marks the whole call as failed, but the
        // remaining rows are still written. Any other result leaves the flag unchanged.
        if (result is Int64 && (Int64)result == 0) {
          retVal = false;
        }

        // The loop ends once the passes so far cover every entry, so exactly 10 entries end after
        // pass 1.
        if (priL.Length <= 10 * (pass)) {
          break;
        }

        pass++;
      }

      return retVal;
    }
    //--------------------------------
    static bool setListNew(HSIADO ado, string msTable, string userName, string[] priL) {
      // Writes the delimited layout and is reached from SetList only with a non-empty list. count
      // is the index of the next entry not yet placed, and it carries across rows.
      bool retVal = true;
      int count = 0;
      int limit = 220;
      while (true) {

        string s1 = string.Empty;
        string s2 = string.Empty;
        while (true) {
          string partVal = string.Empty;
          string procVal = string.Empty;
          int pos = priL[count].IndexOf( '\t' );     
          if (pos >= 0) {
            partVal = (priL[count].Substring(0, pos)).Trim();
            procVal = (priL[count].Substring(pos + 1)).Trim();
          }
          else {
            partVal = priL[count].Trim();
            procVal = string.Empty;
          }
          // Each entry is stored as trimmed part, 0x1E, trimmed process, 0x1D, which is the form
          // SplitPriVals reads back and DeleteItem searches for.
          string combo = partVal + '\x1E' + procVal + '\x1D';
          // An entry goes into S1 if it still fits within 220 characters, or else into S2. When it
          // fits in neither, the row is closed and the same entry starts the next row. With
          // 50-character entries, S1 takes four (200), S2 takes four, and the ninth opens a second
          // row. A later, shorter entry may still land in S1 after an earlier one went to S2.
          if (s1.Length + combo.Length <= limit) {
            s1 += combo;
          }
          else {
            if (s2.Length + combo.Length <= limit) {
              s2 += combo;
            }
            else {
              break;
            }
          }
          count++;
          if (count == priL.Length) {
            break;
          }
        }
        // Fields are not padded in this layout. The user name is cut to 20 characters here because
        // setListNew receives it uncut.
        string insert = "INSERT INTO " + msTable + " VALUES('" + ado.FixQuotes( fixUserName( userName ) ) + "','" + ado.FixQuotes( s1 ) + "','" + ado.FixQuotes( s2 ) + "')";
        object result = Portal.PortalMethod( PortalType.ADO_ES, "iswtr", new object[] { ado, insert } );
        // Same result rule as the fixed layout: an Int64 zero clears the flag without stopping the
        // loop.
        if (result is Int64 && (Int64)result == 0) {
          retVal = false;
        }
        if (count == priL.Length) {
          break;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Writes an error entry to the Windows event log. Any exception is swallowed, so logging never
    /// changes the caller's result.
    /// </summary>
    static void writeEventLog(string sLog) {
      try {
        EventLog.WriteEntry( "GainSeeker", sLog, EventLogEntryType.Error );
      }
      catch (Exception) { }
    }

    // Удалить значения для данного пользователя
    //---------------------------------
    public static bool DeleteList(HSIADO ado, HSICfg cfg, string userName, bool spc) {
      string tableName = cfg.GetTable( TableName.Vpri );
      if (!spc) {
        tableName = cfg.GetTable( TableName.Dpri );
      }
      string del = "DELETE FROM " + tableName + " WHERE USERNAME = '" + ado.FixQuotes( fixUserName( userName ) ) + "'";
      object result = Portal.PortalMethod( PortalType.ADO_ES, "iswtr", new object[] { ado, del } );
      // Returns true only when the call yields an Int64 greater than zero; SetList ignores this
      // result.
      if (result is Int64 && (Int64)result > 0) {
        return true;
      }
      return false;
    }

    // Делим полученную строку на подстроки
    //--------------------------------
    public static void SplitPriVals(int partLen, int procLen, string priVals, bool spc, ref List<string> keys, bool addDesc, string searchStr) {

      // Appends the keys from one S1 or S2 value to the caller's list. While the remaining text
      // contains 0x1E it is read as delimited entries; otherwise it is read as fixed 30+14 slots.
      priVals = priVals.Trim();

      while (priVals.Length > 0) {
        if (priVals.Contains( '\x1E' )) {
          int idx = priVals.IndexOf( '\x1E' );
          if (idx > -1) {
            // The part is the text before 0x1E, trimmed and cut to partLen, and the process runs
            // up to the next 0x1D.
            string part = priVals.Substring( 0, idx ).Trim();
            if (part.Length > partLen) {
              part = part.Remove( partLen );
            }
            priVals = priVals.Substring( idx + 1 );
            idx = priVals.IndexOf( '\x1D' );
            string proc;
            if (idx > -1) {
              proc = priVals.Substring( 0, idx ).Trim();
              priVals = priVals.Substring( idx + 1 );
            }
            else {
                //Avoids a crash when the terminating character is missing
                proc = priVals;
                priVals = string.Empty;
            }
            if (proc.Length > procLen) {
              proc = proc.Remove(procLen);
            }
            // Entries with an empty part are dropped, and a search string keeps only parts that
            // contain it. Keys are part, tab, process, except for spc lists read without addDesc,
            // where only the part is kept.
            if (part.Length > 0 && (searchStr == null || part.Contains(searchStr))) {
              if (!spc | addDesc) {
                keys.Add(part + '\t' + proc);
              }
              else {
                keys.Add(part);
              }
            }
          } 
          else
          {
            priVals = string.Empty;
          }
        }
        else if ((spc && priVals.Length > 0) || priVals.Length > 30) {
          // The fixed layout always uses 30 and 14 here, whatever partLen and procLen are. For
          // non-spc lists, a remainder of 30 or fewer characters is discarded by the final else.
          // Example: "PART-A" padded to 30 plus "PROC" padded to 14 arrives, after the outer Trim,
          // as 34 characters; the first 30 trim to "PART-A" and the remaining 4 give "PROC".
          int len = 30;
          if (priVals.Length < len) {
            len = priVals.Length;
          }
          string part = priVals.Substring(0, len).Trim();
          string proc = string.Empty;
          priVals = priVals.Substring(len);
          len = 14;
          if (priVals.Length < len) {
            len = priVals.Length;
          }
          // A last slot shorter than 44 characters, which happens once trailing spaces are
          // trimmed, gets whatever process text remains, possibly none.
          if (priVals.Length > 0) {
            proc = priVals.Substring(0, len).Trim();
            priVals = priVals.Substring(len);
          }
          if (part.Length > 0 && (searchStr == null || part.Contains(searchStr))) {
            if (!spc | addDesc) {
              keys.Add(part + '\t' + proc);
            }
            else {
              keys.Add(part);
            }
          }
        }
        else {
          priVals = string.Empty;
        }
      }
    }

    // Возвращает массив строк - список значений приоритета для данного пользователя
    //----------------------------------------
    public static string[] GetTracePriList(HSIADO ado, HSICfg cfg, string userName, int traceIdx) {
      string tableName = cfg.GetTable( TableName.Traceprimst );

      List<string> list = new List<string>();

      // Rows are matched on the user name and the trace index. Each row becomes four tab-joined
      // fields in the order SetTracePriList parses them.
      string select = "SELECT UDLVALUE, LONGINT, STRING30, STRING150 FROM " + tableName + " WHERE NAME = '" + ado.FixQuotes( fixUserName( userName ) ) + "' AND UDL = " + traceIdx;
      DataTable dt = ado.GetDataTable( select );
      foreach (DataRow dr in dt.Rows) {
        list.Add( dr["UDLVALUE"].ToString() + "\t" + dr["LONGINT"].ToString() + "\t" + dr["STRING30"].ToString() + "\t" + dr["STRING150"].ToString() );
      }
      list.Sort();
      return list.ToArray();
    }

    // Установить список значений приоритета трассировки
    //---------------------------------------
    public static bool SetTracePriList(HSIADO ado, HSICfg cfg, string userName, int traceIdx, string[] priL) {
      bool retVal = true;

      string tblTPL = cfg.GetTable( TableName.Traceprimst );

      // Сначала удаляем все существующие значения для данного пользователя
      DeleteTracePriList( ado, cfg, fixUserName( userName ), traceIdx );

      // Old entries for this user and trace index are already deleted, so an empty list clears
      // them.
      if (priL.Length == 0) {
        return true;
      }

      for (int i = 0; i < priL.Length; i++) {
        string val = priL[i];
        string desc = string.Empty;
        // Defaults are an empty description, number 0, a category of spaces at the configured
        // width and a 150-space custom field.
        string category = "".PadRight(cfg.GetInt( CfgItem.expanded_db_u ), ' ');
        string cust = "".PadRight(150, ' ');
        int num = 0;

        int pos = val.IndexOf( '\t' );
        if (pos < 0) {
          desc = val;
          val = string.Empty;
        }
        else {
          desc = val.Substring(0, pos);
          val = val.Substring(pos + 1);
        }

        pos = val.IndexOf( '\t' );
        if (pos >= 0) {
          string snum = val.Substring(0, pos);
          // Convert.ToInt32 throws on text that is not an integer, which leaves the earlier
          // entries inserted and the later ones not.
          num = Convert.ToInt32( snum );
          val = val.Substring(pos + 1);
        }
        pos = val.IndexOf( '\t' );
        if (pos >= 0) {
          category = val.Substring( 0, pos );
          val = val.Substring( pos + 1 );
        }
        if (val.Length > 0) {
          cust = val;
        }

        // Category and custom text are padded and cut to their fixed widths. The trace index and
        // the constant 0 go first in the positional VALUES list.
        string insert = "INSERT INTO " + tblTPL + " VALUES(" + traceIdx + ",0,'" + ado.FixQuotes( desc ) + "','" + ado.FixQuotes( fixUserName( userName ) ) + "'," + num + ",'" + ado.FixQuotes( category.PadRight(cfg.GetInt(CfgItem.expanded_db_u), ' ').Substring(0,cfg.GetInt(CfgItem.expanded_db_u)) ) + "','" + ado.FixQuotes( cust.PadRight( 150, ' ' ).Substring( 0, 150 ) ) + "')";
        object result = Portal.PortalMethod( PortalType.ADO_ES, "iswtr", new object[] { ado, insert } );
        if (result is Int64 && (Int64)result == 0) {
          retVal = false;
        }
      }

      return retVal;
    }

    // Удалить значения для данного пользователя
    //---------------------------------
    public static bool DeleteTracePriList(HSIADO ado, HSICfg cfg, string userName, int traceIdx) {
      string tableName = cfg.GetTable( TableName.Traceprimst );
      string del = "DELETE FROM " + tableName + " WHERE NAME = '" + ado.FixQuotes( fixUserName( userName ) ) + "' AND UDL = " + traceIdx;
      object result = Portal.PortalMethod( PortalType.ADO_ES, "iswtr", new object[] { ado, del } );
      // Same result rule as DeleteList.
      if (result is Int64 && (Int64)result > 0) {
        return true;
      }
      return false;
    }

    // Возвращает массив строк - список приоритетных рабочих столов для данного пользователя
    //----------------------------------------
    public static string[] GetDesktopPriList(HSIADO ado, HSICfg cfg, string userName) {
      string username = fixUserName(userName);
      Retrieval.HSIReport report = new Retrieval.HSIReport( ado, cfg.GetTable( TableName.Hsirpt ), username);
      // The desktop list is kept as XML text in a per-user report rather than in a table. An empty
      // text means there is no list.
      string xmlStr = report.GetText( username, Retrieval.HSIReportType.PriorityDesktop, true);
      List<string> list = new List<string>();
      if (xmlStr.Length > 0) {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xmlStr);
        XmlNodeList nodeList = doc.ChildNodes;
        // Takes the children of the document's first node, which is the root that
        // SetDesktopPriList writes, and keeps their inner text. Element names are ignored, and the
        // result is sorted.
        XmlNodeList desktopNodeList = nodeList[0].ChildNodes;
        foreach (XmlNode dsktpNode in desktopNodeList) {
          list.Add(dsktpNode.InnerText);
        }
      }
      list.Sort();
      return list.ToArray();
    }

    // Установить список приоритетных рабочих столов
    //---------------------------------------
    public static bool SetDesktopPriList(HSIADO ado, HSICfg cfg, string userName, string[] priL) {
      bool retVal = true;
      // The stored report is removed first, so an empty list leaves no report and returns true.
      DeleteDesktopPriList( ado, cfg, fixUserName( userName ) );

      if (priL.Length == 0) {
        return true;
      }

      Retrieval.HSIReport report = new Retrieval.HSIReport(ado, cfg.GetTable( TableName.Hsirpt ), fixUserName( userName ));
      XmlDocument priDesktop = new XmlDocument();
      XmlElement root = priDesktop.CreateElement("Desktops");
      priDesktop.AppendChild(root);
      // Builds a Desktops root with one child per entry, named Priority plus the entry's index,
      // for example Priority0, Priority1.
      for (int i = 0; i < priL.Length; i++) {
        XmlElement elem = priDesktop.CreateElement("Priority" + i.ToString()); 
        elem.InnerText = priL[i];
        root.AppendChild(elem);
      }
      report.Upsert(fixUserName ( userName ), Retrieval.HSIReportType.PriorityDesktop, priDesktop.OuterXml );

      return retVal;
    }

    // Удалить значения для данного пользователя
    //---------------------------------
    public static bool DeleteDesktopPriList(HSIADO ado, HSICfg cfg, string userName) {
      Retrieval.HSIReport report = new Retrieval.HSIReport( ado, cfg.GetTable( TableName.Hsirpt ), fixUserName( userName ) );
      return report.Delete( fixUserName ( userName ), Retrieval.HSIReportType.PriorityDesktop );
    }

    // Функция усечения имени пользователя
    //---------------------------------------
    static string fixUserName(string username) {
      // Example: a 25-character name keeps its first 20 characters. Every query and write here
      // passes the name through this, so stored names and searched names match.
      if (username.Length > 20) {             // обрезаем слишком длинное имя пользователя
        return username.Substring(0, 20);
      }
      else {
        return username;
      }
    }
  }
}
