/*
 * Reads and writes rows of a defect table (ID, description, cost) and keeps an in-memory lookup of
 * them. DMDLManager builds SQL text against the table name it was given, streams the result rows
 * as DMDLEntry objects, and reports insert and update errors from the ado object's error state.
 * DefectCache holds a fixed array of entries plus two dictionaries that map ID and
 * case-insensitive description to an array index, so both keys lead to the same entry object.
 * GetCache and the ToCache extension both turn a sequence of entries into such a cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace JalleRio.Retrieval
{
  public class DefectCache : IEnumerable<DMDLEntry>
  {
    /// <summary>
    /// The caller's array is kept as given; Count and enumeration come from it, not from the
    /// dictionaries.
    /// </summary>
    private readonly DMDLEntry[] defects;

    /// <summary>
    /// Each read builds a new empty instance.
    /// </summary>
    public static DefectCache Empty { get { return new DefectCache(new DMDLEntry[0]); } }

    /// <summary>
    /// Both maps store positions in defects rather than entries, so a hit is resolved with an array
    /// read.
    /// </summary>
    private readonly Dictionary<int, int> idLookup                 = new Dictionary<int, int>();
    private readonly Dictionary<string, int> descriptionLookup     = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// If IDs or descriptions repeat, the later index overwrites the earlier one. For example,
    /// entries at positions 0 and 1 that both have ID 5 leave idLookup[5] = 1, but Count still
    /// reports 2. A null Description makes the dictionary indexer throw.
    /// </summary>
    public DefectCache(params DMDLEntry[] entries)
    {
      defects = entries;
      for (int i = 0; i < entries.Length; i++)
      {
        idLookup[entries[i].ID] = i;
        descriptionLookup[entries[i].Description] = i;
      }
    }

    public IEnumerable<int> IDs { get { return defects.Select(x => x.ID); } }
    public IEnumerable<string> Descriptions { get { return defects.Select(x => x.Description); } }

  
    public int Count { get { return defects.Length; } }

    
    public bool ContainsId(int id) { return idLookup.ContainsKey(id); }
    public bool ContainsDescription(string description) { return descriptionLookup.ContainsKey(description); }

    /// <summary>
    /// Unlike a dictionary indexer, these return null for an unknown key instead of throwing.
    /// </summary>
    public DMDLEntry this[int id]           { get { DMDLEntry result; return TryGet(id, out result) ? result : null; } }
    public DMDLEntry this[string description]{ get { DMDLEntry result; return TryGet(description, out result) ? result : null; } }

  
    public bool TryGet(int id, out DMDLEntry entry)
    {
      int index;
      if (idLookup.TryGetValue(id, out index))
      {
        entry = defects[index];
        return true;
      }

      entry = null;
      return false;
    }

    public bool TryGet(string description, out DMDLEntry entry)
    {
      int index;
      if (descriptionLookup.TryGetValue(description, out index))
      {
        entry = defects[index];
        return true;
      }

      entry = null;
      return false;
    }

    public IEnumerator<DMDLEntry> GetEnumerator() { return ((IEnumerable<DMDLEntry>)defects).GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return defects.GetEnumerator(); }
  }

  /// <summary>
  /// Equality and the hash code use ID only, so two entries with different descriptions or costs
  /// but the same ID compare equal.
  /// </summary>
  public class DMDLEntry : IEquatable<DMDLEntry>
  {
    /// <summary>
    /// Starts at -1 so that IsNew is true until a real ID is assigned.
    /// </summary>
    public int ID           = -1;
    public string Description;
    public double Cost;

    public override int GetHashCode() { return  ID; }

    public override bool Equals(object obj)
    {
      if(obj is DMDLEntry) return Equals((DMDLEntry)obj);
      return false;
    }

    public bool Equals(DMDLEntry other) { return other.ID == ID; }

    public bool IsNew { get { return ID < 0; } }
  }

  public class DMDLManager
  {
    private readonly IHSIADO ado;
    private readonly string dmdlTable;

    public DMDLManager(IHSIADO ado, DRANERELCfg cfg) : this(ado, cfg.GetTable(TableName.Dmdl))
    {}

    public DMDLManager(IHSIADO ado, string dmdlTable)
    {
      this.ado       = ado;
      this.dmdlTable = dmdlTable;
    }


    /// <summary>
    /// A null where clause means no filter, so every row is returned, sorted by DESCRIPT unless the
    /// caller asks otherwise.
    /// </summary>
    public IEnumerable<DMDLEntry> GetAll(bool descriptionOrder = true) { return Get(null, descriptionOrder); }

    /// <summary>
    /// The single lookups skip ordering and keep only the first row, or null if nothing matched.
    /// </summary>
    public DMDLEntry GetDefect(string defectdescription) { return Get(string.Format("DESCRIPT = '{0}'", ado.FixQuotes(defectdescription)), false).FirstOrDefault(); }
    public DMDLEntry GetDefect(int defectid) { return Get(string.Format("DEFECTID = {0}", defectid), false).FirstOrDefault(); }

    /// <summary>
    /// This is an iterator, so no connection opens until it is enumerated. The connection and
    /// reader are disposed when enumeration ends or stops early, and each new enumeration runs the
    /// query again.
    /// </summary>
    private IEnumerable<DMDLEntry> Get(string where, bool descriptionOrder)
    {
      string sql = string.Format("Select DEFECTID, DESCRIPT, COST From {0}", dmdlTable);
      if (!string.IsNullOrEmpty(where)) sql += string.Format(" Where {0}", where);
      if (descriptionOrder) sql += " Order By DESCRIPT";

      using (var conn = ado.GetConnection())
      using (var reader = ado.GetDataReader(conn, sql, null))
          while (reader.Read())
          {
            DMDLEntry entry =
              new DMDLEntry
              {
                ID          = reader.GetInt32(0),
                Description = reader.GetString(1).Trim(),
                Cost        = reader.GetDouble(2)
              };
            
            yield return entry;
          }
    }

    public bool AddDefect(int id, string description, double cost) 
    {
      string error;
      return AddDefect(id, description, cost, out error);
    }
    public bool AddDefect(int id, string description, double cost, out string error)
    {
      // The invariant culture keeps the decimal point as '.', so a cost of 12.5 is written as 12.5
      // and not 12,5. VALUES has no column list, so the table's column order must be ID,
      // description, cost.
      string sql = string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} VALUES ({1}, '{2}', {3})", dmdlTable, id, ado.FixQuotes(description), cost);
      // Failure is reported only when no row was affected and ado also flags an error; zero rows
      // with no error counts as success.
      if (ado.ExecuteSQL(sql) == 0 && ado.HasError())
      {
        error = ado.ErrorMessage(false);
        return false;
      }

      error = null;
      return true;
    }

    public bool UpdateDefect(int id, string description, double cost) 
    {
      string error;
      return UpdateDefect(id, description, cost, out error);
    }
    public bool UpdateDefect(int id, string description, double cost, out string error)
    {
      string sql = string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET DESCRIPT = '{1}', COST = {2} WHERE DEFECTID = {3}", dmdlTable, ado.FixQuotes(description), cost, id);
      // An ID that matches no row affects zero rows, and without an ado error this still returns
      // true.
      if (ado.ExecuteSQL(sql) == 0 && ado.HasError())
      {
        error = ado.ErrorMessage(false);
        return false;        
      }

      error = null;
      return true;
    }

    public int GetMaxDefectID() { return ado.ExecuteMaxInt("DEFECTID", dmdlTable, ""); }

    /// <summary>
    /// Reads every row in description order and fixes them into an array.
    /// </summary>
    public DefectCache GetCache() { return new DefectCache(GetAll().ToArray()); }
  }

  public static class DMDLEntryEnumerationExtension
  {
    public static DefectCache ToCache(this IEnumerable<DMDLEntry> entries) { return new DefectCache(entries.ToArray()); }
  }
}
