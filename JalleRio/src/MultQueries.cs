/*
 * Holds one query's settings and produces its result table lazily, either from a database through
 * HSIADO or from rows embedded in desktop XML. One of three constructors supplies the settings.
 * The XML constructor also builds the MultRetrieval and, when its SQL is an empty string, loads
 * the embedded rows. Data runs the SQL once, applies drill filters, event descriptions and
 * optional re-sorting, then caches the table. DesktopXml writes the settings back and, with noQry,
 * embeds a trimmed copy of the cached rows that readDesktopData later rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace JalleRio
{
	public class MultQueries
	{
		/// <summary>
		/// Cached result table. Null means not yet loaded, and Data fills it on the first read.
		/// </summary>
		private DataTable data = null;
		public MultRetrieval RetrInfo = null;
		public int Count = 0; // data from count most recent in reverse date order, or count from first measurement forward for CountToSpec or CountFromCL
		/// <summary>
		/// True selects the VDataColumn layout and false the DDataColumn layout, for sorting,
		/// trimming and typing columns.
		/// </summary>
		private bool spc = true;
		private bool split = false;
		/// <summary>
		/// When true, Data re-sorts the retrieved rows on the column named in the query's ORDER BY.
		/// </summary>
		private bool reverseDT = false;
		private string eventTbl = string.Empty;
		private HSIADO ado = null;
		/// <summary>
		/// Pipe-separated column=value entries that Data applies as drill steps.
		/// </summary>
		private string drillExpr = string.Empty;

		/// <summary>
		/// Wraps a table that is already loaded, so Data returns it without querying. Count, split
		/// and reverse keep their defaults.
		/// </summary>
		public MultQueries(HSIADO dranerelAdo, DataTable dt, MultRetrieval multRetr, string drillExpression, bool spcData)
		{
			this.ado = dranerelAdo;
			this.data = dt;
			this.drillExpr = drillExpression;
			this.RetrInfo = multRetr;
			this.spc = spcData;
		}

		public MultQueries(HSIADO dranerelAdo, string querySQL, int limitCount, bool splitSubgroup, MultRetrieval multRetr, string eventTable, bool reverse)
		{
			this.ado = dranerelAdo;
			Count = limitCount;
			this.split = splitSubgroup;
			this.RetrInfo = multRetr;
			if (this.RetrInfo != null)
				this.RetrInfo.Sql = querySQL;
			this.eventTbl = eventTable;
			// An empty event table means the SPC layout. eventTable must not be null, because its
			// Length is read.
			spc = (eventTbl.Length == 0);
			this.reverseDT = reverse;
		}	

		public MultQueries(HSIADO dranerelAdo, XmlNode qNode, DRANERELCfg cfg, bool spcData)
		{
			ado = dranerelAdo;
			// spc is set first because the MultRetrieval built below is given it.
			spc = spcData;

            XmlNode node = qNode.SelectSingleNode("split");
			bool boolVar;
			if (node != null && bool.TryParse(node.InnerText, out boolVar))
				split = boolVar;

			node = qNode.SelectSingleNode("reverse");
			if (node != null && bool.TryParse(node.InnerText, out boolVar))
				reverseDT = boolVar;

			node = qNode.SelectSingleNode("count");
			int intVar;
			if (node != null && int.TryParse(node.InnerText, out intVar))
				Count = intVar;

			node = qNode.SelectSingleNode("drill");
			if (node != null)
				this.drillExpr = node.InnerText;

			node = qNode.SelectSingleNode("retrieval");
			if (node != null)
				RetrInfo = new MultRetrieval(node, cfg, spc);
			// Only an empty, not null, SQL string marks a query saved with its rows embedded, as
			// DesktopXml does with noQry.
			if (RetrInfo != null && RetrInfo.Sql != null && RetrInfo.Sql.Length == 0)
			{ // data from desktop XML
				node = qNode.SelectSingleNode("retrieval/data");				
				if (node != null)
					data = readDesktopData(node);
			}

			// eventTbl is still empty at this point, so the event table is looked up from cfg
			// whenever spcData is false.
			if (eventTbl.Length == 0 && !spcData)
				this.eventTbl = cfg.GetTable(TableName.Event);
		}

		public string DrillExpr { get { return drillExpr; } }

		public bool IsDataLoaded { get { return data != null; } }

		// I gotta leave this Data property for the sake of compatability but the constructors above should pass the data or a DataView
		public DataTable Data
		{
			get
			{
				// Loads once. Later reads return the cached table until the setter replaces it.
				if (data == null)
				{
					string sql = string.Empty;
					if (RetrInfo != null && RetrInfo.Sql != null)
						sql = RetrInfo.Sql;
					// Without a connection or SQL, a fresh empty table is returned and nothing is
					// cached, so a later read tries again.
					if (ado != null && sql.Length > 0)
					{
						string sortby = VDataColumn.DATETIME.ToString();
						if (!spc)
							sortby = DDataColumn.DATETIME.ToString();

                        DataTable dt = null;

                        // Periods whose string begins with this prefix go through
                        // PreviousDayWithData with the period passed in. All others use the plain
                        // count-limited query.
                        if (RetrInfo.Period.Period.StartsWith("4174|"))
                        {
                            dt = ado.PreviousDayWithData(sql, RetrInfo.Period, Count, split);
                        }
                        else
                        {
                            dt = ado.GetDataTable(sql, Count, split);
                        }

                        if (drillExpr.Length > 0)
                        {
                            // Each entry has the form column=value. For example, "3=ABC|5=X" gives
                            // two drill steps, applied in order. Entries without exactly one '='
                            // or with a non-integer column are skipped.
                            string[] expressions = drillExpr.Split(new char[] { '|' });
                            foreach (string express in expressions)
                            {
                                string[] kv = express.Split(new char[] { '=' });
                                int colNo;
                                if (kv.Length == 2 && int.TryParse(kv[0], out colNo))
                                {
                                    if (spc)
                                        dt = Charts.DrillDmsData(dt, colNo, kv[1], ado);
                                    else
                                        dt = Charts.DrillDmsData(dt, colNo, kv[1], ado);
                                }
                            }
                        }

                        // Adding event descriptions switches the default sort column to the
                        // DDataColumn date field.
                        if (eventTbl.Length > 0)
                        {
                            dt = ado.AddDMSEventDescription(eventTbl, dt);
                            sortby = DDataColumn.DATETIME.ToString();
                        }
                        string sort = sortby;
						string order = "Asc";
						if (reverseDT)
						{ // mod 3.5.1 changed this to sort by the field specified in the query
							// The column after the last " order by " (10 characters) becomes the
							// sort key, and its direction is flipped. For "... order by t.DATETIME
							// desc", the space after t.DATETIME is found and the next character is
							// 'd', so order stays Asc; the table prefix is then cut to leave
							// DATETIME. An "asc" query gives Desc. With no following space, the
							// rest of the SQL is the column and Asc is kept.
							int idx = sql.ToLower().LastIndexOf(" order by ");
							if (idx > -1)
							{
								int comma = sql.IndexOf(' ', idx + 10);
								if (comma > -1)
								{
									sort = sql.Substring(idx + 10, comma - (idx + 10));
									if (sql.Length > comma + 1 && sql.ToLower()[comma + 1] == 'a')
										order = "Desc";
								}
								else
									sort = sql.Substring(idx + 10);
								if (sort.Contains("."))
									sort = sort.Substring(sort.IndexOf('.') + 1);
							}
						}

						// Re-sorting happens only when the sort name matches a column of the
						// table. Otherwise the rows keep the order the query returned.
						if (reverseDT && dt.Columns.Contains(sort))
						{
                            DataView dv = new DataView(dt, string.Empty, sort + " " + order, DataViewRowState.CurrentRows);
                            data = dv.ToTable();
						}
						else
							data = dt;
						return data;
					}
					else
						return new System.Data.DataTable();
				}
				else
					return data;
			}
			set { data = value; }
		}
			

		/// <summary>
		/// False for null or empty SQL, including after DesktopXml with noQry has blanked it.
		/// </summary>
		public bool HasSQL() 
		{ 
			return RetrInfo != null && RetrInfo.Sql != null && RetrInfo.Sql.Length > 0;
		}
		/// <summary>
		/// Writes only the settings that differ from their defaults. With noQry, the SQL on
		/// RetrInfo itself is blanked, so HasSQL turns false on this instance too. The cached rows,
		/// if loaded, are embedded under retrieval so the XML constructor can rebuild them.
		/// </summary>
		public void DesktopXml(XmlElement elem, string fixedPeriod, DRANERELCfg cfg, bool noQry)
		{
			if (Count > 0)
				XML.AppendChild(elem, "count", Count.ToString());
			if (split)
				XML.AppendChild(elem, "split", split.ToString());
			if (reverseDT)
				XML.AppendChild(elem, "reverse", reverseDT.ToString());
			if (drillExpr != null && drillExpr.Length > 0)
				XML.AppendChild(elem, "drill", drillExpr);
			if (RetrInfo != null)
			{
				XmlElement retr = elem.OwnerDocument.CreateElement("retrieval");
				elem.AppendChild(retr);
				if (noQry && RetrInfo.Sql != null && RetrInfo.Sql.Length > 0)
					RetrInfo.Sql = string.Empty;
				RetrInfo.DesktopXml(retr, fixedPeriod, cfg, spc);
				if (noQry && data != null)
					writeDesktopData(retr);
			}
		}

		private void writeDesktopData(XmlElement xRet)
		{
			// Columns are removed from a copy, so the cached table keeps all of its columns.
			DataTable dt = data.Copy();
			List<string> retain = new List<string>();
			List<string> rm = new List<string>();
			
			if (spc)
			{
				foreach (VDataColumn dmsCol in Enum.GetValues(typeof(VDataColumn)))
				{
					switch (dmsCol)
					{
						case VDataColumn.PARTNO:
						case VDataColumn.DATETIME:
						case VDataColumn.BYPASS:
						case VDataColumn.EVENT:
						case VDataColumn.CAUSE:
						case VDataColumn.ACTIONTAKEN:
						case VDataColumn.RTF:
						case VDataColumn.VFLAGS:
						case VDataColumn.SUBSIZE:
						case VDataColumn.Note:
						case VDataColumn.DataColumn:
							retain.Add(dmsCol.ToString());
							break;
					}
				}
				// Besides the listed columns, any UDL or DATA column is kept. Every other name
				// goes into rm once.
				foreach (DataColumn dc in data.Columns)
					if (!dc.ColumnName.StartsWith("UDL") && !dc.ColumnName.StartsWith("DATA"))
						if (!retain.Contains(dc.ColumnName) && !rm.Contains(dc.ColumnName))
							rm.Add(dc.ColumnName);
			}
			else
			{
				foreach (DDataColumn dmsCol in Enum.GetValues(typeof(DDataColumn)))
				{
					switch (dmsCol)
					{
						case DDataColumn.PARTNO:
						case DDataColumn.PROCESS:
						case DDataColumn.DATETIME:
						case DDataColumn.EVENT:
						case DDataColumn.SSIZE:
						case DDataColumn.NCU:
						case DDataColumn.SUMDEFECTS:
						case DDataColumn.Note:
						case DDataColumn.RTF:
						case DDataColumn.NUMOPP:
						case DDataColumn.NCUCOST:
							retain.Add(dmsCol.ToString());
							break;
					}
				}
				// Same trimming for the other layout, keeping UDL and DEFECT columns besides the
				// listed ones.
				foreach (DataColumn dc in data.Columns)
					if (!dc.ColumnName.StartsWith("UDL") && !dc.ColumnName.StartsWith("DEFECT"))
						if (!retain.Contains(dc.ColumnName) && !rm.Contains(dc.ColumnName))
							rm.Add(dc.ColumnName);
			}

			foreach (string s in rm)
				dt.Columns.Remove(s);
			
			// Rows are written as "dr" elements, the name that readDesktopData selects.
			dt.TableName = "dr";
			var writer = new System.IO.StringWriter();
			var writeSettings = new System.Xml.XmlWriterSettings();
			writeSettings.Indent = false;
			writeSettings.OmitXmlDeclaration = true;
			var xwriter = System.Xml.XmlWriter.Create(writer, writeSettings);
			
			dt.WriteXml(xwriter, true);

			XmlElement xdata = xRet.OwnerDocument.CreateElement("data");
			string val = writer.ToString();
            // WriteXml wraps the rows in a DocumentElement root. 17 is the length of the opening
            // tag, and 35 adds the 18-character closing tag, so only the row elements remain.
            if (val.StartsWith("<DocumentElement>") && val.Length > 35)
				val = val.Substring(17, val.Length - 35);
			xdata.InnerXml = val;
			xRet.AppendChild(xdata);
		}

		/// <summary>
		/// Columns are created as their names are first met in any row and are typed by
		/// columnDataType. A row that lacks a column leaves it DBNull.
		/// </summary>
		private DataTable readDesktopData(XmlNode node)
		{
			DataTable dt = new DataTable();

			// need to add datacolumns
			foreach (XmlNode row in node.SelectNodes("dr"))
			{
				DataRow dr = dt.NewRow();
				foreach (XmlNode cNode in row.ChildNodes) 
				{
					// Values for a column that could not be added are skipped.
					if (columnOK(dt, ref dr, cNode.Name))
						dr[cNode.Name] = desktopDataValue(dt, cNode);
				}
				dt.Rows.Add(dr);
			}
			
			return dt;
		}

		/// <summary>
		/// Doubles parse with the invariant culture and allow thousands separators, so "1,234.5"
		/// gives 1234.5. Ints parse with the current culture. Unparsable numbers become DBNull, and
		/// other column types keep the raw text.
		/// </summary>
		private object desktopDataValue(DataTable dt, XmlNode cNode)
		{
			if (dt.Columns.Contains(cNode.Name))
			{
				DataColumn dc = dt.Columns[cNode.Name];
				if (dc.DataType == typeof(double))
				{
					double dbl;
					if (double.TryParse(cNode.InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out dbl))
						return dbl;
					return DBNull.Value;
				}
				if (dc.DataType == typeof(int))
				{
					int i;
					if (int.TryParse(cNode.InnerText, out i))
						return i;
					return DBNull.Value;
				}
			}
			return cNode.InnerText;
		}

		/// <summary>
		/// Any exception while adding the column makes the caller skip this value instead of
		/// failing the whole load.
		/// </summary>
		private bool columnOK(DataTable dt, ref DataRow dr, string colName)
		{
			try
			{
				if (dt.Columns.Contains(colName))
					return true;
	            DataColumn dc = new DataColumn(colName);
                dc.DataType = columnDataType(colName);	
                dt.Columns.Add(dc);
                return true;
			}
			catch(Exception) 
			{ }
			return false;
		}
        
		/// <summary>
		/// The prefix tests come first and in this order. DEFECTCNT names are checked before the
		/// general DEFECT rule, so DEFECTCNT1 is double while DEFECT1 is string. Names that match
		/// neither a prefix nor a known enum member fall back to string.
		/// </summary>
		private Type columnDataType(string colName)
		{
			if (colName.StartsWith("UDL"))
				return typeof(string);
			if (colName.StartsWith("DATA") || colName.StartsWith("DEFECTCNT"))
				return typeof(double);
			if (colName.StartsWith("DEFECT"))
				return typeof(string);
			if (spc)
			{
				if (Enum.IsDefined(typeof(VDataColumn), colName))
					switch ((VDataColumn)Enum.Parse(typeof(VDataColumn), colName))
					{
						case VDataColumn.PARTNO:
						case VDataColumn.DATETIME:						
						case VDataColumn.EVENT:
						case VDataColumn.CAUSE:
						case VDataColumn.ACTIONTAKEN:
						case VDataColumn.Note:
							return typeof(string);
						case VDataColumn.BYPASS:
						case VDataColumn.RTF:
						case VDataColumn.VFLAGS:
						case VDataColumn.SUBSIZE:
						case VDataColumn.DataColumn:
							return typeof(int);
					}
			}
			else
			{
				if (Enum.IsDefined(typeof(DDataColumn), colName))
					switch ((DDataColumn)Enum.Parse(typeof(DDataColumn), colName))
					{
						case DDataColumn.PARTNO:
						case DDataColumn.PROCESS:
						case DDataColumn.DATETIME:						
						case DDataColumn.EVENT:
						case DDataColumn.Note:
							return typeof(string);
						case DDataColumn.SSIZE:
						case DDataColumn.NCU:
						case DDataColumn.SUMDEFECTS:
						case DDataColumn.RTF:
						case DDataColumn.NUMOPP:
						case DDataColumn.NCUCOST:
							return typeof(double);
					}
			}
			return typeof(string);
		}
	}
}
