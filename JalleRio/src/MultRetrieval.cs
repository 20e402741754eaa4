/*
 * Describes one retrieval as a key condition, an optional date period, an optional filter and
 * custom SQL. It is read from and written to XML, with table names translated by
 * XML.DecodeTableNames and EncodeTableNames. BuildWhereClause ORs each list of keys, dates and
 * filters into a group and ANDs the groups together with an exclusion term. GetWhereFromFilter
 * builds the filter group and that term. SetRetrievals turns each retrieval into a MultQueries
 * with the data table substituted, the exclusion appended and an Order By added. The spc flag
 * chooses the BYPASS column or the EVENT column for the exclusion.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace JalleRio
{
  public class MultRetrieval
  {
    public string Sql = string.Empty;
    public string Key = string.Empty;
    public MultDate Period = null;
    public MultFilter Filter = null;

    public MultRetrieval(string sql, string key, MultDate period, MultFilter filter)
    {
      Sql = sql;
      Key = key;
      Period = period;
      Filter = filter;
    }

    /// <summary>
    /// Each child element is read only if present. A missing child leaves the field at its default:
    /// empty strings for Key and Sql, and null for Period and Filter.
    /// </summary>
    public MultRetrieval(XmlNode rNode, DRANERELCfg cfg, bool spc)
    {
      XmlNode node = rNode.SelectSingleNode("key");
      if (node != null)
      { 
        Key = XML.DecodeTableNames(node.InnerText, cfg, spc);
      }

      node = rNode.SelectSingleNode("sql");
      if (node != null)
      { 
        Sql = XML.DecodeTableNames(node.InnerText, cfg, spc);
      }

      node = rNode.SelectSingleNode("period");
      if (node != null)
      {
        string periodSql = string.Empty;
        XmlNode periodNode = node.SelectSingleNode("sql");
        if (periodNode != null)
        {
          periodSql = XML.DecodeTableNames(periodNode.InnerText, cfg, spc);
        }
        string periodStr = null;
        periodNode = node.SelectSingleNode("periodstr");
        if (periodNode != null)
        { 
          periodStr = periodNode.InnerText;
        }
        // The 'periodSql' value can be empty - the periodSql property in the 'MultDate' class gets interpreted as blank,
        //   indicating not to filter by date
        // The 'periodStr' data is important - if it's missing, this Period object can't be created
        if (periodStr != null)
        {
          // A period is created only when periodstr exists, and its sql may be empty.
          Period = new MultDate(periodSql, periodStr);
        }
      }

      node = rNode.SelectSingleNode("filter");
      if (node != null)
      {
        string filterSql = null;
        XmlNode filterNode = node.SelectSingleNode("sql");
        if (filterNode != null)
        { 
          // filterSql stays null when there is no sql child, which prevents Filter from being
          // created.
          filterSql = XML.DecodeTableNames(filterNode.InnerText, cfg, spc);
        }

        string name = string.Empty;
        filterNode = node.SelectSingleNode("name");
        if (filterNode != null) 
        {
          name = filterNode.InnerText;
        }

        string sort = string.Empty;
        filterNode = node.SelectSingleNode("sort");
        if (filterNode != null)
        {
          sort = XML.DecodeTableNames(filterNode.InnerText, cfg, spc);
        }

        bool aux = false, good = true;
        filterNode = node.SelectSingleNode("aux");
        if (filterNode != null)
        { 
          // bool.TryParse ignores case, so "TRUE" parses. Unparsable text sets good to false and
          // drops the whole filter.
          good = bool.TryParse(filterNode.InnerText, out aux);
        }

        List<string> fields = new List<string>();
        filterNode = node.SelectSingleNode("fields");
        if (filterNode != null)
        {
          XmlNodeList fieldNodes = filterNode.SelectNodes("field");
          foreach (XmlNode fieldNode in fieldNodes)
          {
            fields.Add(fieldNode.InnerText);
          }
        }

        // Like the periodstr xml element, the sql attribute for the filter is important.
        // The other attributes can be blank or missing, however.
        if (filterSql != null && name != null && good)
        {
          // name starts as an empty string, so whether the filter is created depends on filterSql
          // and good.
          Filter = new MultFilter(filterSql, name, sort, aux, fields);
        }
      }
    }

    /// <summary>
    /// Example keys ["K = 'A'", "K = 'B' And J = 'C'"] give "(K = 'A' Or (K = 'B' And J = 'C'))".
    /// Only keys containing "' And " get their own parentheses.
    /// </summary>
    public static string BuildWhereClause(bool spc, List<string> keys, List<MultDate> dates, List<MultFilter> filters, string dataTable)
    {
      string whereClause = string.Empty,
             keysClause = string.Empty, datesClause = string.Empty, filtersClause = string.Empty;

      if (keys != null && keys.Count > 0)
      {
        foreach (string key in keys)
        {
          if (keysClause.Length > 0)
          {
            keysClause += " Or ";
          }

          if (key.Contains("' And "))
          {
            keysClause = keysClause + "(" + key + ")";
          }
          else keysClause += key;
        }
 
        if (keys.Count > 0)
        {
          keysClause = "(" + keysClause + ")";
        }
      }

      datesClause = string.Empty;
      if (dates != null && dates.Count > 0)
      {
        foreach (MultDate date in dates)
        {
          // A date with empty SQL means no date restriction, so the whole date group is cleared.
          // Two dates d1 and d2 give "((d1) Or (d2))", and one date gives "(d1)".
          if (date.Sql.Length == 0)
          {
            datesClause = string.Empty;
            break;
          }

          if (datesClause.Length > 0)
          {
            datesClause += " Or ";
          }

          datesClause = datesClause + "(" + date.Sql + ")";
        }

        if (datesClause.Contains(" Or "))
        { 
          datesClause = "(" + datesClause + ")";
        }
      }

      // filtersClause.Length > 0 if there were valid filters in Power Desktop (triggers)
      string bypass = string.Empty;
      filtersClause = GetWhereFromFilter(spc, filters, out bypass);

      // Groups are joined in the order keys, dates, exclusion, filters, after a leading " Where ".
      // With no keys, dates or filters and spc false, the result is " Where EVENT <> '*'".
      if (keysClause.Length > 0 || datesClause.Length > 0 || filtersClause.Length > 0 || bypass.Length > 0)
      {
        bool needAndConjunction = false;
        whereClause = " Where ";

        if (keysClause.Length > 0)
        {
          if (needAndConjunction) { whereClause += " And "; }
          else { needAndConjunction = true; }
          whereClause += keysClause;
        }

        if (datesClause.Length > 0)
        {
          if (needAndConjunction) { whereClause += " And "; }
          else { needAndConjunction = true; }
          whereClause += datesClause;
        }

        if (bypass.Length > 0)
        {
          if (needAndConjunction) { whereClause += " And "; }
          else { needAndConjunction = true; }
          whereClause += bypass;
        }

        if (filtersClause.Length > 0)
        {
          if (needAndConjunction) { whereClause = whereClause + " And " + filtersClause; }
          else { whereClause += filtersClause; }
        }
      }

      return whereClause;
    }

    public static string GetWhereFromFilter(bool spc, List<MultFilter> filters, out string bypass)
    {
      bool skipFilter = false;
      string whereClause = string.Empty;

      // The filters field can be null
      if (filters != null && filters.Count > 0)
      {
        foreach (MultFilter filter in filters)
        {
          // One filter with empty SQL clears the whole filter group, but only after the loop, so
          // the rest are still visited.
          if (filter.Sql.Length == 0)
          {
            skipFilter = true;
          }
          else
          {
            if (whereClause.Length > 0)
            {
              whereClause += " Or ";
            }
            whereClause = whereClause + "(" + filter.Sql + ")";
          }
        }
        if (skipFilter) { whereClause = string.Empty; }
        else if (whereClause.Contains(" Or "))
        {
          whereClause = "(" + whereClause + ")";
        }
      }

      bypass = string.Empty;
      // The exclusion term is dropped when the filter SQL already tests that column with "= " or
      // "<> ", using the exact spacing shown.
      if (spc)
      {
        bypass = "BYPASS = 0";
        if (whereClause.Contains("BYPASS = ") || whereClause.Contains("BYPASS <> "))
        {
          bypass = string.Empty;
        }
      }
      else
      {
        bypass = "EVENT <> '*'";
        if (whereClause.Contains("EVENT = ") || whereClause.Contains("EVENT <> "))
        {
          bypass = string.Empty;
        }
      }

      return whereClause;
    }

    public static void SetRetrievals(HSIADO ado, string dataTbl, string order, bool reverse, ref List<MultQueries> retrievals,
                                     List<MultRetrieval> qry, int count, bool split, string eventTable, bool spc, bool shortRun)
    {
      foreach (MultRetrieval retrieval in qry)
      {
        string bypass = string.Empty;
        if (spc)
        {
          // The term is appended straight after the retrieval's own SQL, which is why it starts
          // with " And ". It is dropped if this retrieval's filter already tests the column.
          bypass = " And BYPASS = 0";
          if (retrieval.Filter != null && (retrieval.Filter.Sql.Contains("BYPASS = ") || retrieval.Filter.Sql.Contains("BYPASS <> ")))
          {
            bypass = string.Empty;
          }
        }
        else
        {
          bypass = " And EVENT <> '*'";
          if (retrieval.Filter != null && (retrieval.Filter.Sql.Contains("EVENT = ") || retrieval.Filter.Sql.Contains("EVENT <> ")))
          {
            bypass = string.Empty;
          }
        }

        string sql;
        if (retrieval.Filter != null && retrieval.Filter.Sort.Length > 0)
        {
          string sort = retrieval.Filter.Sort;
          // Strips a leading "ORDER BY " of 9 characters regardless of case, so "Order By NAME"
          // becomes "NAME".
          if (sort.ToUpper().StartsWith("ORDER BY"))
          {
            sort = sort.Substring(9);
          }
          if (reverse) { sort = HSIADO.ReverseSort(sort); }
          order = HSIADO.AddSecondarySort(spc, dataTbl, sort, reverse, shortRun);
          // The "_DATA." prefix is replaced with the data table name, so "_DATA.X" with table "T1"
          // becomes "T1.X".
          sql = retrieval.Sql.Replace("_DATA.", dataTbl + ".") + bypass + " Order By " + sort;
        }
        else
        {
          sql = retrieval.Sql.Replace("_DATA.", dataTbl + ".") + bypass + " Order By " + order;
        }

        // retrievals gains one MultQueries per entry of qry, in qry order.
        retrievals.Add(new MultQueries(ado, sql, count, split, retrieval, eventTable, reverse));
      }
    }

    /// <summary>
    /// Writes the same elements the XML constructor reads, skipping empty values, so a saved
    /// retrieval reloads with the same key, period, filter and SQL.
    /// </summary>
    public void DesktopXml(XmlElement elem, string fixedPeriod, DRANERELCfg cfg, bool spc)
    {
      if (Key.Length > 0)
      {
        XML.AppendChild(elem, "key", XML.EncodeTableNames(Key, cfg, spc));
      }

      // Saving the period is really optional, but if the properties are entered, save them
      if ((fixedPeriod != null && fixedPeriod.Length > 0) || (Period != null && Period.Period.Length > 0))
      {
        // A non-empty fixedPeriod replaces Period.Period as the periodstr. The sql child comes
        // only from Period, so with Period null only periodstr is written.
        XmlElement periodElem = elem.OwnerDocument.CreateElement("period");
        if (fixedPeriod == null || fixedPeriod.Length == 0)
        {
          XML.AppendChild(periodElem, "periodstr", Period.Period);
        }
        else
        {
          XML.AppendChild(periodElem, "periodstr", fixedPeriod);
        }
        if (Period != null && Period.Sql.Length > 0)
        {
          XML.AppendChild(periodElem, "sql", XML.EncodeTableNames(Period.Sql, cfg, spc));
        }
        elem.AppendChild(periodElem);
      }

      // Saving the filter is really optional, but if the SQL is entered, save what we can
      if (Filter != null && Filter.Sql.Length > 0)
      {
        // The filter is written only when its SQL is non-empty, since the constructor drops a
        // filter without sql.
        XmlElement filterElem = elem.OwnerDocument.CreateElement("filter");
        if (Filter.Name.Length > 0)
        {
          XML.AppendChild(filterElem, "name", Filter.Name);
        }
        XML.AppendChild(filterElem, "sql", XML.EncodeTableNames(Filter.Sql, cfg, spc));
        if (Filter.Sort.Length > 0)
        {
          XML.AppendChild(filterElem, "sort", XML.EncodeTableNames(Filter.Sort, cfg, spc));
        }
        if (Filter.AuxFilter)
        {
          // aux is written only when true, and reading a missing aux yields false.
          XML.AppendChild(filterElem, "aux", true.ToString());
        }
        if (Filter.Fields.Count > 0)
        {
          XmlElement fieldsElem = elem.OwnerDocument.CreateElement("fields");
          foreach (string field in Filter.Fields)
          {
            XML.AppendChild(fieldsElem, "field", field);
          }
          filterElem.AppendChild(fieldsElem);
        }
        elem.AppendChild(filterElem);
      }

      // Saving the custom sql is really optional
      if (Sql.Length > 0)
      {
        XML.AppendChild(elem, "sql", XML.EncodeTableNames(Sql, cfg, spc));
      } 
    }
  }
}
