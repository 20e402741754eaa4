/*
 * Holds one filter's SQL condition, name, sort, auxiliary flag and field list, and edits that SQL
 * in place. ReplaceBlankTrace rewrites placeholder comparisons of a UDL column against a single
 * space into equality with a supplied value. ContainsBlankTrace reports whether any such
 * placeholder is still present. Static helpers map a filter string's separator, "||" or "|", to
 * and from MultFilterMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio
{
  public class MultFilter
  {
    public string Sql = string.Empty;
    public string Name = string.Empty;
    public string Sort = string.Empty;
    public bool AuxFilter = false;
    public readonly List<string> Fields;

    public MultFilter(string sql, string name, string sort, bool aux, List<string> fields)
    {
      Sql = sql;
      Name = name;
      Sort = sort;
      AuxFilter = aux;
      // A null list becomes an empty one, so Fields.Count can be read without a null check.
      Fields = fields ?? new List<string>();
    }

    public MultFilter Copy()
    {
      // The copy receives the same Fields list instance, so changes to one copy's fields show in
      // the other.
      return new MultFilter(Sql, Name, Sort, AuxFilter, Fields);
    }

    public static MultFilterMode MultipleFilterMode(string filterString)
    {
      // Any "||" selects And. A string such as "a|b" selects Split.
      if (filterString.Contains("||")) { return MultFilterMode.And; }
      else return MultFilterMode.Split;
    }

    public static string Separator(MultFilterMode mode)
    {
      switch (mode)
      {
        case MultFilterMode.And:
          return "||";
        default:
          return "|";
      }
    }

    public void ReplaceBlankTrace(int traceIndex, string value)
    {
      if (string.IsNullOrEmpty(value)) return;

      // For trace 2 only the first character is kept, so "Xyz" becomes "X". Quotes are then
      // doubled, so "O'Neil" becomes "O''Neil".
      if (traceIndex == 2) { value = value[0].ToString(); }
      value = value.Replace("'", "''");
      // Example with trace 1 and value "abc": "UDL1 <> ' '" becomes "UDL1 = 'abc'". Each of the
      // eight forms becomes an equality, and the Like forms become "= '%abc%'".
      Sql = Sql.Replace("UDL" + traceIndex + " = ' '", "UDL" + traceIndex + " = '" + value + "'");
      Sql = Sql.Replace("UDL" + traceIndex + " <> ' '", "UDL" + traceIndex + " = '" + value + "'");
      Sql = Sql.Replace("UDL" + traceIndex + " Like '% %'", "UDL" + traceIndex + " = '%" + value + "%'");
      Sql = Sql.Replace("UDL" + traceIndex + " Not Like '% %'", "UDL" + traceIndex + " = '%" + value + "%'");
      Sql = Sql.Replace("UDL" + traceIndex + " > ' '", "UDL" + traceIndex + " = '" + value + "'");
      Sql = Sql.Replace("UDL" + traceIndex + " < ' '", "UDL" + traceIndex + " = '" + value + "'");
      Sql = Sql.Replace("UDL" + traceIndex + " >= ' '", "UDL" + traceIndex + " = '" + value + "'");
      Sql = Sql.Replace("UDL" + traceIndex + " <= ' '", "UDL" + traceIndex + " = '" + value + "'");
    }

    public bool ContainsBlankTrace(int traceIndex)
    {
      // Checks the same eight placeholder forms that ReplaceBlankTrace rewrites.
      return GetEmptyTraceStrings(traceIndex).Any(traceStr => Sql.Contains(traceStr));
    }

    private IEnumerable<string> GetEmptyTraceStrings(int traceIndex)
    {
      return new[]
      {
        string.Format("UDL{0} = ' '", traceIndex), string.Format("UDL{0} <> ' '", traceIndex),
        string.Format("UDL{0} Like '% %'", traceIndex), string.Format("UDL{0} Not Like '% %'", traceIndex),
        string.Format("UDL{0} > ' '", traceIndex), string.Format("UDL{0} < ' '", traceIndex),
        string.Format("UDL{0} >= ' '", traceIndex), string.Format("UDL{0} <= ' '", traceIndex)
      };
    }
  }
}
