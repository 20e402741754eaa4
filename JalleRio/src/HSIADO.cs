/*
 * Runs text SQL through one ADO.NET provider factory and connection string, and adapts the SQL and
 * the results to whichever database family the factory and connection string point to (Oracle, SQL
 * Server, MySQL, Access or Pervasive). The main constructor loads the factory by provider name,
 * opens one test connection and checks MySQL's escape mode. After that, each query method opens
 * and disposes its own connection from GetConnection, so no connection is held between calls.
 * Query methods record the outcome of the latest call in the shared error and errorMessage fields,
 * which callers read through HasError and ErrorMessage. Oracle reads go through a separate fill
 * path that rebuilds provider-specific columns as string, int or double. The static members build
 * SQL fragments and convert, sort and inspect DataTables without touching the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Collections;
using System.Linq;
using NLog;
using System.Diagnostics;
using Microsoft.Win32;

namespace JalleRio
{
    /// <summary>
    /// Holds one factory and one connection string for its lifetime; every query method creates,
    /// opens and disposes its own connection, while the error fields and the cached flags are
    /// shared across all calls on the same instance.
    /// </summary>
    public class HSIADO :IHSIADO
    {
        /// <summary>
        /// Static cache shared by all instances; OracleSentinel fills it from HSIMath.Sentinel() on
        /// first use and reuses it after that.
        /// </summary>
        private static Nullable<OracleNumber> _oracleSentinel;
        /// <summary>
        /// Null when the provider name was empty or could not be resolved; GetConnection then
        /// returns null, and each query method handles that null in its own way.
        /// </summary>
        private readonly DbProviderFactory factory;
        /// <summary>
        /// Status of the latest database call. Many methods reset it to false at the start of a
        /// call, so read it right after the call of interest.
        /// </summary>
        private bool error = false;
        /// <summary>
        /// Not every method clears this on success (executeSQL, ExecuteScalarString and
        /// UpdatePsqlClob reset only error), so it can still hold an earlier failure's text while
        /// error is false.
        /// </summary>
        private string errorMessage = string.Empty;
        /// <summary>
        /// Overwritten by every DBType() call from the connection string, so a value passed in
        /// through HSIADOSettings lasts only until the first DBType() call.
        /// </summary>
        private bool pervasiveODBC = false;
        private static readonly Logger DBLog = LogManager.GetLogger("db");
        private static readonly Logger startupLog = LogManager.GetLogger("startup");
        /// <summary>
        /// Tri-state cache for CaseSensitive: null until the first probe, then fixed for the life
        /// of the instance.
        /// </summary>
        private bool? caseSensitive = null;
        /// <summary>
        /// When true, FixQuotes also doubles backslashes; it is set from settings or from the
        /// SQL_MODE probe in the main constructor.
        /// </summary>
        private readonly bool needBackSlashMySql = false;
        private readonly string currentConnectStr = string.Empty;
        /// <summary>
        /// Applied as DbCommand.CommandTimeout (seconds) by the fill, schema, executeSQL and
        /// UpdatePsqlClob paths; the scalar, count, max and data-reader methods leave the provider
        /// default.
        /// </summary>
        private readonly int queryTimeout = 120;
        /// <summary>
        /// Set only through SetCFG; PreviousDayWithData reads its period offset and falls back to 0
        /// minutes while it is null.
        /// </summary>
        private HSICfg cfg = null;

        /// <summary>
        /// Injection constructor: it takes the factory as given and does no validation, no
        /// connection test and no SQL_MODE probe, so error starts false and the backslash flag
        /// comes straight from settings.
        /// </summary>
        public HSIADO(DbProviderFactory factory, HSIADOSettings settings)
        {
            this.factory = factory;
            queryTimeout = settings.QueryTimeout;
            currentConnectStr = settings.ConnectString;
            needBackSlashMySql = settings.MySqlNeedBackSlash;
            pervasiveODBC = settings.PervasiveODBC;
        }

        /// <summary>
        /// Takes the connection string and provider name from the same settings object and passes
        /// them to the overload that also picks up its QueryTimeout.
        /// </summary>
        public HSIADO(IDBInformation settings)
            : this(settings, settings.ConnectionString, settings.ProviderName)
        {
        }

        /// <summary>
        /// Uses settings only for QueryTimeout; the explicit connection string and provider name
        /// override the ones it carries.
        /// </summary>
        public HSIADO(IDBInformation settings, string connectString, string providerName)
            : this(providerName, connectString, settings.QueryTimeout)
        {
        }

        /// <summary>
        /// Validates its inputs, resolves the factory, tests one connection and probes MySQL
        /// escaping, in that order. Failures never throw out of the constructor: they set error and
        /// errorMessage, so callers must check HasError() after construction.
        /// </summary>
        public HSIADO(string providerName, string connectString, int queryTimeout)
        {
            currentConnectStr = connectString;
            startupLog.Info("DB provider name: " + providerName);
            this.queryTimeout = queryTimeout;
            startupLog.Info("DB query timeout: " + queryTimeout);
            // With no provider name the factory is never loaded and stays null, so later calls get
            // a null connection from GetConnection.
            if (providerName.Length == 0)
            {
                startupLog.Error("Database provider missing");
                error = true;
                errorMessage = Properties.Resources.NoConnectInfo;
            }
            else
            {

                // An empty connection string is recorded as an error here.
                if (currentConnectStr.Length == 0)
                {
                    startupLog.Error("Connection string missing");
                    error = true;
                    errorMessage = Properties.Resources.NoConnectInfo;
                }
                else if (currentConnectStr.Contains("FIPS validated cryptographic"))
                {
                    // A connection string carrying this text is treated as an error report rather
                    // than a connection string: the whole string becomes the message and
                    // construction stops with no factory.
                    error = true;
                    errorMessage = currentConnectStr;
                    return;
                }

                try
                {

                    // Looks the name up in the registered provider table and falls back to the
                    // bundled MySQL or Pervasive factory by name; returns null when nothing
                    // matches.
                    factory = LoadDbProvider(providerName);
                    if (factory == null)
                    {
                        startupLog.Error("Database provider not found");
                        error = true;
                        errorMessage = HSIStrings.GetResourceString(Properties.Resources.CannotFindProvider, providerName);
                    }
                    else
                    {
                        startupLog.Info(string.Format("Using database provider '{0}'", factory.GetType().FullName));
                        // Called for its side effect: it sets pervasiveODBC from the connection
                        // string, which UpdatePsqlClob reads later. The return value is not needed
                        // here.
                        DBType();

                        DbConnection connection = factory.CreateConnection();
                        connection.ConnectionString = currentConnectStr;
                        // TestConnection has already set error and the message on failure;
                        // returning here leaves needBackSlashMySql false.
                        if (!TestConnection())
                        {
                            return;
                        }
                        else
                        {
                            // Runs only after a successful test connection, because the probe
                            // issues a real query.
                            needBackSlashMySql = CheckNeedBackSlashMySql();
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Catches exceptions from provider loading, such as DbProviderFactories
                    // failing to load an assembly named in the provider table, and turns them into
                    // the ConnectFailed message.
                    startupLog.Error(ex, "Error while loading DB connection");
                    error = true;
                    errorMessage = HSIStrings.GetResourceString(Properties.Resources.ConnectFailed, ex.Message);
                }

            }
        }

        /// <summary>
        /// Opens and closes one fresh connection and returns false on any exception. A null factory
        /// also lands in the catch, because GetConnection returns null and Open() then throws.
        /// Success does not reset an earlier error.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                startupLog.Info("Testing database connection...");
                using (DbConnection conn = GetConnection())
                {
                    conn.Open();
                    startupLog.Info("Connection opened successfully. Closing connection...");
                    conn.Close();
                    startupLog.Info("Connection closed successfully");
                }
                return true;
            }
            catch (Exception ex)
            {
                startupLog.Error(ex, "Error while opening DB connection");
                errorMessage = HSIStrings.GetResourceString(Properties.Resources.ConnectFailed, ex.Message);
                error = true;
                return false;
            }
        }

        /// <summary>
        /// Matches providerName exactly and case-sensitively against column 0 of the provider
        /// table, which is the display Name column of GetFactoryClasses, not the invariant name.
        /// The loop does not stop at the first hit, so the last row with that name wins.
        /// </summary>
        public static DbProviderFactory LoadDbProvider(string providerName)
        {
            DbProviderFactory provider = null;
            DataTable table = GetProviders();
            for (int n = 0; n < table.Rows.Count; ++n)
            {
                if (table.Rows[n].ItemArray[0].ToString() == providerName)
                {
                    // GetFactory(DataRow) loads the type named in the row's assembly-qualified
                    // name column, so the rows GetProviders appends need those exact assemblies to
                    // be loadable; otherwise it throws to the caller.
                    provider = DbProviderFactories.GetFactory(table.Rows[n]);
                    startupLog.Info("Provider loaded successfully");
                }
            }
            // Fallback for names not in the table: a case-insensitive substring test picks the
            // bundled factories. A name containing both words ends up with Pervasive because that
            // test runs second.
            if (provider == null)
            {
                if (providerName.ToUpper().Contains("MYSQL"))
                {
                    startupLog.Info("User Mysql provider");
                    provider = new MySql.Data.MySqlClient.MySqlClientFactory();
                }
                if (providerName.ToString().ToUpper().Contains("PERVASIVE"))
                {
                    startupLog.Info("User Pervasive provider");
                    provider = Pervasive.Data.SqlClient.PsqlFactory.Instance;
                }
            }
            return provider;
        }

        /// <summary>
        /// Only MySQL is probed. The substring test against the SQL_MODE text also matches the full
        /// NO_BACKSLASH_ESCAPES mode name. If the query fails, ExecuteScalarString returns an empty
        /// string, which lacks the token, so the result is true and FixQuotes will double
        /// backslashes.
        /// </summary>
        public bool CheckNeedBackSlashMySql()
        {
            if (DBType() == DatabaseProviders.MySQL)
            {
                startupLog.Info("Checking Mysql escape string mode");
                string mrec = ExecuteScalarString("Select @@SQL_MODE");
                if (!mrec.Contains("NO_BACKSLASH_ESCAPE"))
                {
                    startupLog.Info("Mysql escape string mode enabled");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The sentinel as an OracleNumber, so the double conversion in getDataTableNativeOracle
        /// can compare raw cells by Equals and map matches back to Sentinel().
        /// </summary>
        private OracleNumber OracleSentinel
        {
            get
            {
                if (!_oracleSentinel.HasValue)
                {
                    _oracleSentinel = new OracleNumber(HSIMath.Sentinel());
                }
                return _oracleSentinel.Value;
            }
        }

        public bool HasError()
        {
            return error;
        }

        /// <summary>
        /// Returns the message as it was before any clearing; with clear=true it also resets both
        /// fields, so the caller consumes the error once.
        /// </summary>
        public string ErrorMessage(bool clear = false)
        {
            string mrec = errorMessage;
            if (clear)
            {
                errorMessage = "";
                error = false;
            }
            return mrec;
        }

        /// <summary>
        /// Logs to the "db" logger with the caller-supplied location tag. In debug mode it also
        /// logs Environment.StackTrace, which is the stack at this call and not the exception's own
        /// trace.
        /// </summary>
        private void LogException(string location, Exception ex)
        {
            DBLog.Error(ex, string.Format("DB error at {0}", location));
            if (LogConfiguration.Debug)
            {
                DBLog.Info("Stacktrace:\r\n" + Environment.StackTrace);
            }
        }

        /// <summary>
        /// Returns an unbound command; every caller must set Connection, CommandText and, where
        /// wanted, CommandTimeout itself.
        /// </summary>
        private DbCommand getCommandBase()
        {
            return factory.CreateCommand();
        }

        /// <summary>
        /// Returns a new, unopened connection that the caller owns and must dispose. The result is
        /// null only when no factory was loaded, and callers that skip the null check hit an
        /// exception inside their own try block.
        /// </summary>
        public DbConnection GetConnection()
        {
            if (factory == null)
            { return null; }
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = currentConnectStr;
            return connection;
        }

        /// <summary>
        /// Gets a datatable built from the given select, table, where and order parts
        /// </summary>
        /// <param name="select"></param>
        /// <param name="table"></param>
        /// <param name="where"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public DataTable GetDataTable(string select, string table, string where, string order)

        {
            // The table argument also becomes the DataTable's TableName, because getDataTable
            // receives it as well as the assembled SQL.
            string sql = buildSQL(select, table, where, order);
            return (getDataTable(sql, table, 0));
        }

        public DataTable GetDataTable(string select, string table)
        {
            return GetDataTable(select, table, "", "");
        }

        /// <summary>
        /// No table name and no row cap: the whole result set is loaded.
        /// </summary>
        public DataTable GetDataTable(string sqlQuery)
        {
            return (getDataTable(sqlQuery, "", 0));
        }

        /// <summary>
        /// The cap is applied only by the adapter's Fill(start, max) overload; the SQL text is not
        /// changed. Use the three-argument overload to also limit rows on the server.
        /// </summary>
        public DataTable GetDataTable(string sqlQuery, int maxCount)
        {
            return (getDataTable(sqlQuery, "", maxCount));
        }

        /// <summary>
        /// Expands one query into a list of MultRetrieval entries, one per value in a key, date or
        /// filter list, and builds a cross product over repeated calls. Example: two keys then
        /// three dates gives six entries, each with the Key from the first call and the Period from
        /// the second. A multObj of any other type yields no entries, and if qry already had
        /// entries it is left empty.
        /// </summary>
        public static void AddSQL(string orgSql, Object multObj, ref List<MultRetrieval> qry)
        {
            string searchType = string.Empty;
            // The list's runtime type decides which dimension it fills; only exact List<string>,
            // List<MultDate> and List<MultFilter> types match.
            if (multObj.GetType() == typeof(List<string>))
            {
                searchType = "key";
            }
            else if (multObj.GetType() == typeof(List<MultDate>))
            {
                searchType = "date";
            }
            else if (multObj.GetType() == typeof(List<MultFilter>))
            {
                searchType = "filter";
            }

            // On later passes orgSql is ignored: each existing entry's Sql is expanded by
            // recursing with an empty list, which always takes the first-pass branch below.
            if (qry.Count > 0)
            {
                List<MultRetrieval> newQry = new List<MultRetrieval>();
                foreach (MultRetrieval mq in qry)
                {
                    List<MultRetrieval> addList = new List<MultRetrieval>();
                    AddSQL(mq.Sql, multObj, ref addList);
                    foreach (MultRetrieval ma in addList)
                    {
                        if (searchType == "key")
                        {
                            // The recursive call set only the dimension this list supplies; the
                            // other two are copied from the parent entry so earlier choices carry
                            // through.
                            ma.Period = mq.Period;
                            ma.Filter = mq.Filter;
                        }
                        else if (searchType == "date")
                        {
                            ma.Key = mq.Key;
                            ma.Filter = mq.Filter;
                        }
                        else if (searchType == "filter")
                        {
                            ma.Key = mq.Key;
                            ma.Period = mq.Period;
                        }
                        newQry.Add(ma);
                    }
                }
                // Replaces the contents in place, so the caller's list object now holds the
                // expanded set.
                qry.Clear();
                foreach (var q in newQry)
                {
                    qry.Add(q);
                }

            }
            else
            {
                // Positions are found once on an upper-cased copy and reused for every value,
                // since each insertion starts again from the unchanged orgSql.
                int wPos = orgSql.ToUpper().IndexOf(" WHERE ");
                int oPos = orgSql.ToUpper().IndexOf(" ORDER BY ");
                if (searchType == "key")
                {
                    foreach (string s in (List<string>)multObj)
                    {
                        string sqlWithMult = combinedSQL(orgSql, wPos, oPos, s);
                        qry.Add(new MultRetrieval(sqlWithMult, s, null, null));
                    }
                }
                else if (searchType == "date")
                {
                    foreach (MultDate m in (List<MultDate>)multObj)
                    {
                        string sqlWithMult = combinedSQL(orgSql, wPos, oPos, m.Sql);
                        qry.Add(new MultRetrieval(sqlWithMult, string.Empty, m, null));
                    }
                }
                else if (searchType == "filter")
                {
                    foreach (MultFilter m in (List<MultFilter>)multObj)
                    {
                        string sqlWithMult = combinedSQL(orgSql, wPos, oPos, m.Sql);
                        qry.Add(new MultRetrieval(sqlWithMult, string.Empty, null, m));
                    }
                }

            }

        }

        /// <summary>
        /// Adds one condition s to a query. With " WHERE " present, it inserts "s And " right after
        /// those seven characters, e.g. "Select * From T WHERE A=1" with "B=2" becomes "Select *
        /// From T WHERE B=2 And A=1". With no WHERE, it appends " Where s", or inserts it before "
        /// ORDER BY". An empty s returns the query unchanged.
        /// </summary>
        private static string combinedSQL(string orgSql, int wPos, int oPos, string s)
        {
            string mrec;
            if (s.Length == 0)
            {
                mrec = orgSql;
            }
            else
            {
                if (wPos > -1)
                {
                    mrec = orgSql.Insert(wPos + 7, s + " And ");
                }
                else if (oPos == -1)
                {
                    mrec = orgSql + " Where " + s;
                }
                else
                {
                    mrec = orgSql.Insert(oPos, " Where " + s);
                }
            }
            return mrec;
        }


        /// <summary>
        /// Limits rows on the server in each dialect's own way, then also caps the fill, and can
        /// spread subgroup readings over separate rows.
        /// </summary>
        public DataTable GetDataTable(string sqlQuery, int maxCount, bool split)
        {
            if (maxCount > 0)
            {
                switch (DBType())
                {
                    case DatabaseProviders.Oracle:
                        // Wraps the query as a subquery so ROWNUM counts final rows, e.g. maxCount
                        // 50 gives "... WHERE ROWNUM < 51".
                        sqlQuery = "SELECT * FROM (" + sqlQuery + ") WHERE ROWNUM < " + (maxCount + 1).ToString();
                        break;
                    case DatabaseProviders.SQLServer:
                        // Needs the text to start exactly with SELECT at index 0 (any case);
                        // Substring(6) keeps everything after the keyword, so "Select a From T"
                        // becomes "SELECT TOP 50 a From T". Anything else, including leading
                        // spaces, throws.
                        if (sqlQuery.ToUpper().IndexOf("SELECT") == 0)
                        {
                            sqlQuery = "SELECT TOP " + maxCount.ToString() + sqlQuery.Substring(6);
                        }
                        else
                        {
                            throw new Exception("Contact Robin about SQL Server Query.");
                        }
                        break;
                    case DatabaseProviders.MySQL:
                        // Offset 0 and a row count of maxCount appended at the end, so an existing
                        // trailing LIMIT would clash.
                        sqlQuery = sqlQuery + " limit 0, " + maxCount.ToString();
                        break;
                    case DatabaseProviders.Pervasive:
                        // Users have to provide "Number of Rows that Results Should Be Limited To" in ODBC Advanced Options
                        break;
                }
            }

            // maxCount is passed again so the adapter also stops at that many rows, which covers
            // the providers whose SQL was left unchanged above (Pervasive and Access).
            DataTable dt = getDataTable(sqlQuery, "", maxCount);
            if (split)
            {
                // The split happens after the limit, so each source row can become several rows;
                // getDataTableSplit trims the expanded table back to maxCount.
                return getDataTableSplit(dt, maxCount);
            }
            return dt;
        }

        /// <summary>
        /// Turns each row holding a subgroup in DATA1..DATAn into n rows with that reading moved to
        /// DATA1 and a new 1-based position column. Example: a row with SUBSIZE 3 and DATA1..3 = 5,
        /// 6, 7 becomes three rows whose DATA1 is 5, 6, 7 and whose position is 1, 2, 3, each with
        /// SUBSIZE set to 1.
        /// </summary>
        private DataTable getDataTableSplit(DataTable dtOrg, int maxCount)
        {
            bool hasSubSize = dtOrg.Columns.Contains(VDataColumn.SUBSIZE.ToString());
            int subsize = 1;
            // The default subgroup size is 1 plus the number of DATA2..DATA72 columns present in
            // the table.
            for (int n = 2; n <= 72; n++)
            {
                if (dtOrg.Columns.Contains("DATA" + n.ToString()))
                {
                    ++subsize;
                }
            }
            // Added to the source before Clone so that both tables share a schema and ItemArray
            // copies line up; the caller's table is changed by this.
            dtOrg.Columns.Add(VDataColumn.DataColumn.ToString(), typeof(int));
            DataTable dtNew = dtOrg.Clone();
            int subj = subsize;
            foreach (DataRow dr in dtOrg.Rows)
            {
                if (hasSubSize)
                {
                    // A per-row SUBSIZE wins when it parses; a blank or non-numeric value falls
                    // back to the column-count size.
                    if (!int.TryParse(dr[VDataColumn.SUBSIZE.ToString()].ToString(), out subj))
                    {
                        subj = subsize;
                    }
                    // Written on the source row before copying, so every expanded row reports a
                    // subgroup of 1.
                    dr[VDataColumn.SUBSIZE.ToString()] = 1;
                }
                DataRow ndr = dtNew.NewRow();
                ndr.ItemArray = dr.ItemArray;
                ndr[VDataColumn.DataColumn.ToString()] = 1;
                dtNew.Rows.Add(ndr);
                // Reads DATA2..DATA{subj}; a SUBSIZE larger than the DATA columns present makes
                // the column lookup throw.
                for (int n = 2; n <= subj; n++)
                {
                    ndr = dtNew.NewRow();
                    ndr.ItemArray = dr.ItemArray;
                    ndr["DATA1"] = ndr["DATA" + n.ToString()];
                    ndr[VDataColumn.DataColumn.ToString()] = n;
                    dtNew.Rows.Add(ndr);
                }
            }
            // Once every reading sits in DATA1, the other DATA columns are dropped so only one
            // value column remains.
            for (int n = 2; n <= subsize; n++)
            {
                dtNew.Columns.Remove("DATA" + n.ToString());
            }
            // Trims from the end, so the earliest expanded rows are kept when the cap is exceeded.
            while (maxCount > 0 && dtNew.Rows.Count > maxCount)
            {
                dtNew.Rows.Remove(dtNew.Rows[dtNew.Rows.Count - 1]);
            }
            return dtNew;
        }

        //Return SQL statement
        private string buildSQL(string select, string table, string where, string order)
        {
            // Example: ("A, B", "T", "A > 1", "B") gives "Select A, B FROM T WHERE A > 1 ORDER BY
            // B"; an empty where or order omits that clause, but a null one throws.
            StringBuilder qryStr = new StringBuilder("Select ");
            qryStr.Append(select + " FROM ");
            qryStr.Append(table);
            if (where.Length != 0)
            {
                qryStr.Append(" WHERE " + where);
            }
            if (order.Length != 0)
            {
                qryStr.Append(" ORDER BY " + order);
            }
            return (qryStr.ToString());
        }

        /// <summary>
        /// Main fill path. It returns an empty table without setting error when there is no
        /// factory, sends every Oracle query to the native path, and on failure keeps whatever rows
        /// were loaded before the exception.
        /// </summary>
        private DataTable getDataTable(string sqlQuery, string table, int count)
        {
            DataTable dt = null;
            using (DbConnection connection = GetConnection())
            {
                if (connection == null)
                {
                    return (new DataTable());
                }
                // Oracle is diverted before the adapter is created, so the settings below apply
                // only to the other providers.
                if (DBType() == DatabaseProviders.Oracle)
                {
                    return getDataTableNativeOracle(sqlQuery, table, count);
                }
                using (DbDataAdapter adapter = factory.CreateDataAdapter())
                {
                    dt = new DataTable();
                    try
                    {
                        DbCommand cmd = getCommandBase();
                        cmd.Connection = connection;
                        cmd.CommandText = sqlQuery;
                        DBLog.Debug(sqlQuery);
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandTimeout = queryTimeout;
                        adapter.SelectCommand = cmd;
                        // False gives standard .NET column types, which the rest of the code
                        // compares and converts directly.
                        adapter.ReturnProviderSpecificTypes = false;
                        if (table.Length > 0) { dt.TableName = table; }
                        if (count == 0)
                        {
                            adapter.Fill(dt);
                        }
                        else
                        {
                            // Fill(start, max) reads at most count records starting at record 0;
                            // the adapter opens and closes the closed connection itself.
                            adapter.Fill(0, count, new DataTable[] { dt });
                        }
                        // A successful fill resets both status fields, including a message left
                        // over from an earlier failure.
                        error = false;
                        errorMessage = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        error = true;
                        errorMessage = ex.Message;
                        LogException("getDataTable", ex);
                    }
                    // When the message text names an out-of-memory exception, the last fifth of
                    // the rows already loaded is dropped and a collection is forced; e.g. 1000
                    // rows become 800. error stays true.
                    if (errorMessage.Contains("System.OutOfMemoryException"))
                    {
                        int numRowsRemove = dt.Rows.Count / 5;
                        for (int n = 0; n < numRowsRemove; n++)
                        {
                            dt.Rows.RemoveAt(dt.Rows.Count - 1);
                        }
                        GC.Collect();
                    }
                    return (dt);
                }
            }

        }
        private DataTable getDataTableNativeOracle(string sqlQuery)
        {
            return getDataTableNativeOracle(sqlQuery, "", 0);
        }
        /// <summary>
        /// Fills with provider-specific types, then rebuilds each Oracle string, number and CLOB
        /// column as a plain .NET column. Errors in the fill set the status fields, but the
        /// conversion still runs on whatever columns and rows were loaded.
        /// </summary>
        private DataTable getDataTableNativeOracle(string sqlQuery, string table, int count)
        {
            DataTable ret = null;
            using (DbConnection connection = GetConnection())
            {
                using (DbDataAdapter adapter = factory.CreateDataAdapter())
                {
                    ret = new DataTable();
                    try
                    {
                        DbCommand cmd = getCommandBase();
                        cmd.Connection = connection;
                        cmd.CommandText = sqlQuery;
                        DBLog.Debug(sqlQuery);
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandTimeout = queryTimeout;
                        adapter.SelectCommand = cmd;
                        // True so number cells arrive as OracleNumber/OracleDecimal, which allows
                        // the null checks and the sentinel comparison below.
                        adapter.ReturnProviderSpecificTypes = true;
                        if (table.Length > 0) { ret.TableName = table; }
                        if (count == 0)
                        {
                            adapter.Fill(ret);
                        }
                        else
                        {
                            adapter.Fill(0, count, new DataTable[] { ret });
                        }
                        error = false;
                        errorMessage = string.Empty;
                    }
                    catch (Exception exc)
                    {
                        error = true;
                        errorMessage = exc.Message;
                        LogException("getDataTableNativeOracle", exc);
                    }

                    // Transform the oracle-specific columns into common .NET data types
                    List<string> stringColumns = new List<string>();
                    List<string> intColumns = new List<string>();
                    List<string> doubleColumns = new List<string>();
                    List<string> clobColumns = new List<string>();
                    // Matches both the System.Data.OracleClient types and the managed driver's
                    // type names by full name string, so no reference to the managed driver is
                    // needed.
                    foreach (DataColumn column in ret.Columns)
                    {
                        if (column.DataType == typeof(OracleString) || column.DataType.ToString() == "Oracle.ManagedDataAccess.Types.OracleString")
                        {
                            stringColumns.Add(column.ColumnName);
                        }
                        else if (column.DataType == typeof(OracleNumber) || column.DataType.ToString() == "Oracle.ManagedDataAccess.Types.OracleDecimal")
                        {
                            // Only these column names become int; every other Oracle number column
                            // becomes double, so a new integer-valued column must be added here or
                            // it comes back as double.
                            switch (column.ColumnName.ToUpper())
                            {
                                case "ACTIONTAKEN":
                                case "BYPASS":
                                case "CAUSE":
                                case "CODEM":
                                case "EVENT":
                                case "EXPO":
                                case "METRIC":
                                case "NUMDEC":
                                case "NUMOPP":
                                case "RCHART":
                                case "RTCHK":
                                case "RTF":
                                case "SUBSIZE":
                                case "USEEXP":
                                case "VFLAGS":
                                    intColumns.Add(column.ColumnName);
                                    break;
                                default:
                                    doubleColumns.Add(column.ColumnName);
                                    break;

                            }
                        }
                        else if (column.DataType == typeof(OracleLob) || column.DataType.ToString() == "Oracle.ManagedDataAccess.Types.OracleClob")
                        {
                            clobColumns.Add(column.ColumnName);
                        }
                    }
                    // String columns: the text "Null" is treated as a null cell and becomes an
                    // empty string; all other text is kept as is.
                    TransformColumns(ret, stringColumns, typeof(string), delegate (object input)
                    {
                        string mrec = input.ToString();
                        if (mrec == "Null")
                        {
                            return string.Empty;
                        }
                        return mrec;
                    });
                    // Int columns: a non-null OracleNumber converts through its decimal Value; a
                    // null one returns null, so the new cell stays DBNull. Other types go through
                    // decimal parsing, and Convert.ToInt32 rounds half to even, e.g. 2.5 becomes
                    // 2.
                    TransformColumns(ret, intColumns, typeof(int), delegate (object input)
                    {
                        if (input is OracleNumber)
                        {
                            OracleNumber mrec = (OracleNumber)input;
                            if (!mrec.IsNull)
                            {
                                return Convert.ToInt32(mrec.Value);
                            }
                            return null;
                        }
                        decimal dmrec;
                        if (decimal.TryParse(input.ToString(), out dmrec))
                        {
                            return Convert.ToInt32(dmrec);
                        }
                        return null;
                    });
                    // Double columns: a value equal to the Oracle sentinel maps to Sentinel(), and
                    // any other non-null number converts directly. A null number, or one whose
                    // conversion throws, falls through to a text parse.
                    TransformColumns(ret, doubleColumns, typeof(double), delegate (object input)
                    {
                        if (input is OracleNumber)
                        {
                            if (!((OracleNumber)input).IsNull)
                            {
                                if (input.Equals(OracleSentinel))
                                {
                                    return Sentinel();
                                }
                                try
                                {
                                    return Convert.ToDouble(((OracleNumber)input).Value);
                                }
                                catch { }
                            }
                        }
                        // Any text that does not parse as a double is stored as Sentinel(), so
                        // such cells end up holding the sentinel rather than DBNull.
                        double mrec = 0.0;
                        if (double.TryParse(input.ToString(), out mrec))
                        {
                            return mrec;
                        }
                        return Sentinel();
                    });

                    // Transform the clob columns separately since we need a data reader to convert that data
                    if (clobColumns.Count > 0)
                    {
                        // The adapter leaves CLOB cells as LOB objects, so the same query is run
                        // again through a reader to read their text. The values are matched to
                        // table rows by position only, which relies on the second run returning
                        // the same rows in the same order.
                        using (DbConnection conn = GetConnection())
                        {
                            try
                            {
                                DbCommand cmd = getCommandBase();
                                conn.Open();
                                cmd.Connection = conn;
                                cmd.CommandText = sqlQuery;
                                DBLog.Debug(sqlQuery);
                                cmd.CommandType = CommandType.Text;
                                cmd.CommandTimeout = queryTimeout;
                                using (DbDataReader reader = cmd.ExecuteReader())
                                {
                                    // Holds one dictionary of CLOB column text per reader row, in
                                    // reader order.
                                    List<Dictionary<string, string>> clobRows = new List<Dictionary<string, string>>();
                                    while (reader.Read())
                                    {
                                        Dictionary<string, string> clobValues = new Dictionary<string, string>();
                                        foreach (string clobColumn in clobColumns)
                                        {
                                            clobValues[clobColumn] = reader[clobColumn].ToString();
                                        }
                                        clobRows.Add(clobValues);
                                    }
                                    // A per-column counter: TransformColumn visits rows in order,
                                    // so each call reads the next buffered row. TryGetValue gives
                                    // 0 on the first call for a column.
                                    Dictionary<string, int> clobIndex = new Dictionary<string, int>();
                                    TransformColumns(ret, clobColumns, typeof(string), delegate (object input, string colname)
                                    {
                                        int idx;
                                        clobIndex.TryGetValue(colname, out idx);
                                        clobIndex[colname] = idx + 1;
                                        if (idx < clobRows.Count)
                                        {
                                            return clobRows[idx][colname];
                                        }
                                        return input;
                                    });
                                }
                            }
                            catch (Exception exc)
                            {
                                // A failure here is only logged; error is not set, and the CLOB
                                // columns may be left unconverted.
                                LogException("getDataTableNativeOracle", exc);
                            }
                        }
                    }
                    return ret;
                }
            }
        }
        /// <summary>
        /// Wraps a value-only converter into the two-argument form, which ignores the column name.
        /// </summary>
        private static void TransformColumns(DataTable dt, List<string> columns, Type newtype, Func<object, object> transform)
        {
            TransformColumns(dt, columns, newtype, delegate (object input, string colname)
            {
                return transform(input);
            });
        }
        private static void TransformColumns(DataTable dt, List<string> columns, Type newtype, Func<object, string, object> transform)
        {
            foreach (string column in columns)
            {
                TransformColumn(dt, column, newtype, transform);
            }
        }
        /// <summary>
        /// Replaces a column with a new typed column under the same name and at the same position.
        /// The old one is renamed CONVERT_&lt;name&gt;, the new one is added and moved to its
        /// ordinal, the values are converted row by row, and the old column is dropped. Each value
        /// must be assignable to newtype or the row setter throws.
        /// </summary>
        private static void TransformColumn(DataTable dt, string colname, Type newtype, Func<object, string, object> transform)
        {
            string oldname = "CONVERT_" + colname;
            dt.Columns[colname].ColumnName = oldname;
            dt.Columns.Add(colname, newtype);
            // SetOrdinal moves the new column into the old one's slot and pushes the old column
            // one place right until it is removed, so column order is kept.
            dt.Columns[colname].SetOrdinal(dt.Columns[oldname].Ordinal);
            foreach (DataRow row in dt.Rows)
            {
                object newvalue = transform(row[oldname], colname);
                // A null result leaves the new cell DBNull instead of copying anything.
                if (newvalue != null)
                {
                    row[colname] = newvalue;
                }
            }
            dt.Columns.Remove(oldname);
        }

        /// <summary>
        /// Only SqlClient and System.Data.OracleClient pools are cleared; the connection is never
        /// opened, because only its connection string identifies the pool. Other providers and a
        /// null factory do nothing.
        /// </summary>
        public void ClearPool()
        {
            DbConnection conn = GetConnection();
            if (conn is System.Data.SqlClient.SqlConnection)
            {
                System.Data.SqlClient.SqlConnection.ClearPool((System.Data.SqlClient.SqlConnection)conn);
            }
            else if (conn is OracleConnection)
            {
                OracleConnection.ClearPool((OracleConnection)conn);
            }
        }

        /// <summary>
        /// Runs sql with one unnamed parameter carrying text, so the statement must contain exactly
        /// one positional placeholder in the provider's syntax.
        /// </summary>
        public void UpdatePsqlClob(string sql, string text)
        {
            using (DbConnection conn = GetConnection())
            {
                try
                {
                    error = false;
                    DbCommand cmd = getCommandBase();
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sql;
                    DBLog.Debug(sql);
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = queryTimeout;
                    DbParameter p = cmd.CreateParameter();
                    // Pervasive through ODBC takes the string directly. Other providers get a
                    // StreamReader over the text's ASCII bytes, and ASCIIEncoding turns non-ASCII
                    // characters into '?'.
                    if (pervasiveODBC)
                    {
                        p.Value = text;
                    }
                    else
                    {
                        ASCIIEncoding enc = new ASCIIEncoding();
                        MemoryStream ms = new MemoryStream(enc.GetBytes(text));
                        StreamReader sr = new StreamReader(ms);
                        p.Value = sr;
                    }
                    cmd.Parameters.Add(p);
                    cmd.ExecuteNonQuery();
                }
                catch (System.Exception en)
                {
                    error = true;
                    errorMessage = HSIStrings.GetResourceString(Properties.Resources.SQLFailed, en.Message);
                    LogException("UpdatePsqlClob", en);
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text. A missing factory gives an empty
        /// string with no error. DBNull converts to an empty string, while no rows at all makes
        /// ToString throw on null, which sets error and also returns empty.
        /// </summary>
        public string ExecuteScalarString(string sql)
        {
            using (DbConnection conn = GetConnection())
            {
                if (conn == null) { return (string.Empty); }
                string b = string.Empty;
                try
                {
                    error = false;
                    DbCommand cmd = getCommandBase();
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sql;
                    DBLog.Debug(sql);
                    cmd.CommandType = CommandType.Text;
                    b = cmd.ExecuteScalar().ToString();
                }
                catch (System.Exception en)
                {
                    error = true;
                    errorMessage = HSIStrings.GetResourceString(Properties.Resources.SQLFailed, en.Message);
                    LogException("ExecuteScalarString", en);
                }
                return (b);
            }
        }

        /// <summary>
        /// The Where keyword is always appended, so callers must pass a condition (such as 1=1 to
        /// count everything). Any failure returns -1.
        /// </summary>
        public int ExecuteCount(string countColumn, string table, string where)
        {
            using (DbConnection conn = GetConnection())
            {
                int count = -1;
                try
                {
                    error = false;
                    DbCommand cmd = getCommandBase();
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = "Select Count(" + countColumn + ") From " + table + " Where " + where;
                    cmd.CommandType = CommandType.Text;
                    DBLog.Debug(cmd.CommandText);
                    count = Convert.ToInt32(cmd.ExecuteScalar());

                }
                catch (System.Exception en)
                {
                    error = true;
                    errorMessage = HSIStrings.GetResourceString(Properties.Resources.SQLFailed, en.Message);
                    LogException("ExecuteCount", en);
                }
                return (count);
            }
        }

        /// <summary>
        /// Returns -1 on failure. When no rows match, MAX yields DBNull, which is reported as an
        /// error with the same -1, so callers that need a size raise results below 1 to 1.
        /// </summary>
        public int ExecuteMaxInt(string intColumn, string table, string where)
        {
            using (DbConnection conn = GetConnection())
            {
                int count = -1;
                try
                {
                    error = false;
                    DbCommand cmd = getCommandBase();
                    conn.Open();
                    cmd.Connection = conn;
                    string sql = "Select MAX(" + intColumn + ") From " + table;
                    if (where.Length > 0)
                    {
                        sql += " Where " + where;
                    }
                    cmd.CommandText = sql;
                    DBLog.Debug(sql);
                    cmd.CommandType = CommandType.Text;
                    object mrec = cmd.ExecuteScalar();
                    if (mrec is System.DBNull)
                    {
                        error = true;
                        errorMessage = HSIStrings.GetResourceString(Properties.Resources.SQLFailed, "Cannot cast DBNull to int");
                    }
                    else
                    {
                        count = Convert.ToInt32(mrec);
                    }
                }
                catch (System.Exception en)
                {
                    error = true;
                    errorMessage = HSIStrings.GetResourceString(Properties.Resources.SQLFailed, en.Message);
                    LogException("ExecuteMaxInt", en);
                }
                return (count);
            }
        }

        public void SetCFG(HSICfg c)
        {
            cfg = c;
        }

        /// <summary>
        /// Looks back from yesterday, one day at a time for at most ten days, rewriting the date
        /// range inside sql until a query returns rows. It returns the last table tried, which may
        /// be empty. period.Sql must be the date condition text already embedded in sql.
        /// </summary>
        public DataTable PreviousDayWithData(string sql, MultDate period, int count, bool split)
        {
            DataTable dt = null;
            // The search starts from yesterday's full day, midnight to 23:59:59.999, before the
            // offset is applied.
            DateTime dateStart = DateTime.Now.AddDays(-1);
            DateTime start = new DateTime(dateStart.Year, dateStart.Month, dateStart.Day);
            DateTime dateEnd = new DateTime(dateStart.Year, dateStart.Month, dateStart.Day, 23, 59, 59, 999);
            int periodOffset = 0;
            if (cfg != null)
            {
                periodOffset = cfg.GetInt(CfgItem.periodoffset);
            }
            // The range is shifted by the configured minute offset. Example: at offset 360 it runs
            // from yesterday 06:00 to today 05:59:59.999.
            start = start.AddMinutes(periodOffset);
            dateEnd = dateEnd.AddMinutes(periodOffset);

            // At 720 minutes or more the shifted range moves back one extra day, e.g. offset 720
            // gives the day before yesterday 12:00 through yesterday 11:59:59.999.
            if (periodOffset >= 720)
            {
                start = start.AddDays(-1);
                dateEnd = dateEnd.AddDays(-1);
            }

            // The fragment and its bounds, cut to 16 characters, are the exact text searched for
            // and replaced in the loop.
            string origSql = period.Sql;
            string origStart = HSIStrings.DateToStr(start).Substring(0, 16);
            string origEnd = HSIStrings.DateToStr(dateEnd).Substring(0, 16);
            // When sql no longer contains the fragment verbatim, this tries to overwrite the 16
            // characters after "DATETIME >= '" (13 characters) that lie between WHERE and the
            // matching end bound. Any exception from that search is ignored and sql is used as it
            // is.
            if (!sql.Contains(origSql))
            {
                try
                {
                    int wPos = sql.ToUpper().IndexOf(" WHERE ");
                    int dPos = sql.ToUpper().IndexOf("DATETIME <= '" + origEnd + "'", wPos + 7);
                    int sPos = sql.ToUpper().IndexOf("DATETIME >= '", wPos + 7, dPos - wPos - 7) + 13;
                    sql = sql.Substring(0, sPos) + origStart + sql.Substring(sPos + 16);
                }
                catch (Exception) { }
            }
            // Each pass swaps the current range into the fragment and the fragment into sql. On an
            // empty result the swapped fragment becomes the new search text and the range moves
            // back a day.
            for (int n = 0; n < 10; n++)
            {

                string newperiod = origSql.Replace(origStart, HSIStrings.DateToStr(start).Substring(0, 16));
                newperiod = newperiod.Replace(origEnd, HSIStrings.DateToStr(dateEnd).Substring(0, 16));
                sql = sql.Replace(origSql, newperiod);
                dt = GetDataTable(sql, count, split);
                if (dt.Rows.Count > 0)
                {
                    // Records the range that returned data in period.Period as pipe-separated
                    // text, so the caller can see which day was used.
                    period.Period = "4174|0|" + HSIStrings.DateToStr(start).Substring(0, 16) + "|" + HSIStrings.DateToStr(dateEnd).Substring(0, 16);
                    break;
                }
                else
                {
                    origSql = newperiod;
                    origStart = HSIStrings.DateToStr(start).Substring(0, 16);
                    origEnd = HSIStrings.DateToStr(dateEnd).Substring(0, 16);
                    start = start.AddDays(-1);
                    dateEnd = dateEnd.AddDays(-1);
                }

            }
            return dt;
        }

        /// <summary>
        /// performs one query with a max for each of multiple columns
        /// </summary>
        /// <param name="intColumn"></param>
        /// <param name="table"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public List<KeyValuePair<string, int>> ExecuteMaxInt(List<string> intColumn, string table, string where)
        {
            // Runs one query with MAX() for every column and returns pairs in the result's column
            // order, keyed by the column names the provider gives the aggregates. Null or
            // non-integer maxima become 0; an empty input list or a failed query gives an empty
            // list.
            List<KeyValuePair<string, int>> mrec = new List<KeyValuePair<string, int>>();
            if (intColumn.Count > 0)
            {

                string sql = "Select ";
                foreach (string s in intColumn)
                {
                    // "Select " is 7 characters, so a separator is added before every column
                    // except the first.
                    if (sql.Length > 7)
                    {
                        sql += ", ";
                    }
                    sql = sql + "MAX(" + s + ")";
                }
                sql = sql + " From " + table;
                if (where.Length > 0)
                {
                    sql += " Where " + where;
                }
                // Uses the fill path, so a failure sets the status fields but still returns a
                // table, with no rows, which leads to the empty result.
                DataTable dt = getDataTable(sql, "", 0);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    foreach (DataColumn dc in dt.Columns)
                    {
                        string s = dc.ColumnName;
                        int n = 0;
                        int.TryParse(dr[s].ToString(), out n);
                        mrec.Add(new KeyValuePair<string, int>(s, n));
                    }
                }
            }
            return mrec;
        }

        /// <summary>
        /// Queries the catalog of the current database family for an index with this name, escaped
        /// by FixQuotes. A failed lookup and any exception both give false.
        /// </summary>
        internal bool IndexExists(string idxName)
        {
            using (DbConnection conn = GetConnection())
            {
                try
                {
                    conn.Open();
                    DataTable dt = new DataTable();
                    string sql = string.Empty;
                    string idx = FixQuotes(idxName);
                    switch (DBType())
                    {
                        case DatabaseProviders.Oracle:
                            sql = "SELECT index_name FROM user_indexes WHERE index_name = '" + idx + "'";
                            break;
                        case DatabaseProviders.SQLServer:
                            sql = "SELECT name FROM sys.indexes WHERE name = '" + idx + "'";
                            break;
                        case DatabaseProviders.MySQL:
                            sql = "SELECT INDEX_NAME FROM information_schema.STATISTICS  WHERE INDEX_NAME = '" + idx + "' AND TABLE_SCHEMA = DATABASE()";
                            break;
                        default:
                            // Every other type, including Access, queries the Pervasive data
                            // dictionary tables.
                            sql = "SELECT Xe$Name FROM X$Field WHERE Xe$Name = '" + idx + "'";
                            break;
                    }
                    if (DBType() == DatabaseProviders.Oracle)
                    {
                        dt = getDataTableNativeOracle(sql);
                    }
                    else
                    {
                        dt = GetDataTable(sql);
                    }
                    // True as soon as the catalog returns any row with that name.
                    return (dt.Rows.Count > 0);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Recomputed from the factory and connection string on every call rather than cached, and
        /// it overwrites the pervasiveODBC field each time.
        /// </summary>
        public DatabaseProviders DBType()
        {
            return DBType(factory, currentConnectStr, out pervasiveODBC);
        }

        /// <summary>
        /// Classifies by the factory's ToString(), which for a factory that does not override it is
        /// its full type name. Specific names are tested before the generic OleDb and Odbc bridges,
        /// which defer to the connection string, and anything unrecognised counts as SQL Server. A
        /// null factory throws.
        /// </summary>
        public static DatabaseProviders DBType(DbProviderFactory factory, string connStr, out bool pervasiveODBC)
        {
            pervasiveODBC = false;
            if (factory.ToString().ToUpper().Contains("ORACLE"))
            {
                return DatabaseProviders.Oracle;
            }
            else if (factory.ToString().ToUpper().Contains("MYSQL"))
            {
                return DatabaseProviders.MySQL;
            }
            else if (factory.ToString().ToUpper().Contains("ACCESS"))
            {
                return DatabaseProviders.MSAccess;
            }
            else if (factory.ToString().ToUpper().Contains("PERVASIVE"))
            {
                return DatabaseProviders.Pervasive;
            }
            else if (factory.ToString().ToUpper().Contains("OLEDB"))
            {
                // The generic OLE DB factory says nothing about the database, so the Provider=
                // keyword of the connection string decides.
                return oleDBType(connStr);
            }
            else if (factory.ToString().ToUpper().Contains("ODBC"))
            {
                return odbcType(connStr, out pervasiveODBC);
            }
            else
            {
                return DatabaseProviders.SQLServer;
            }
        }

        /// <summary>
        /// Maps the OLE DB Provider= value case-insensitively, e.g.
        /// "Provider=Microsoft.ACE.OLEDB.12.0;..." gives MSAccess. A missing or unknown provider
        /// gives SQLServer.
        /// </summary>
        private static DatabaseProviders oleDBType(string connstr)
        {

            string provider = HSIStrings.GetKeyValue(connstr, "Provider");
            switch (provider.ToUpper())
            {
                case "MSDAORA":
                    return DatabaseProviders.Oracle;
                case "ORAOLEDB.ORACLE":
                    return DatabaseProviders.Oracle;
                case "MYSQLPROV":
                    return DatabaseProviders.MySQL;
                case "PERVASIVEOLEDB":
                    return DatabaseProviders.Pervasive;
                case "MICROSOFT.JET.OLEDB.4.0":
                    return DatabaseProviders.MSAccess;
                case "MICROSOFT.ACE.OLEDB.12.0":
                    return DatabaseProviders.MSAccess;

            }
            return DatabaseProviders.SQLServer;

        }

        /// <summary>
        /// Resolves a DSN to its driver description through the registered ODBC data source names,
        /// machine-wide first and then per-user, and tests that text by substring. DSN-less strings
        /// and unknown drivers give SQLServer. Only the Pervasive match sets pervasiveODBC.
        /// </summary>
        private static DatabaseProviders odbcType(string connstr, out bool pervasiveODBC)
        {
            pervasiveODBC = false;
            // Only DSN= connection strings are resolved; a Driver= string skips the registry
            // lookup.
            string dsn = HSIStrings.GetKeyValue(connstr, "DSN");
            string dbtype = string.Empty;
            if (dsn.Length > 0)
            {
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBC.ini\\ODBC Data Sources");

                if (rkey != null)
                {
                    object lmd = rkey.GetValue(dsn);
                    if (lmd != null)
                    {
                        dbtype = lmd.ToString().ToLower();
                    }
                    rkey.Close();
                }
                // The per-user list is read only when the machine list had no entry for the DSN.
                if (dbtype.Length == 0)
                {
                    rkey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\ODBC\\ODBC.ini\\ODBC Data Sources");
                    if (rkey != null)
                    {
                        object lmd = rkey.GetValue(dsn);
                        if (lmd != null)
                        {
                            dbtype = lmd.ToString().ToLower();
                        }
                        rkey.Close();
                    }
                }
                if (dbtype.Length > 0)
                {
                    if (dbtype.Contains("oracle")) { return DatabaseProviders.Oracle; }
                    if (dbtype.Contains("access")) { return DatabaseProviders.MSAccess; }
                    if (dbtype.Contains("mysql")) { return DatabaseProviders.MySQL; }
                    if (dbtype.Contains("pervasive"))
                    {
                        pervasiveODBC = true;
                        return DatabaseProviders.Pervasive;
                    }
                }
            }

            return DatabaseProviders.SQLServer;
        }

        /// <summary>
        /// Uses the same factory-name tests as DBType but never reads the connection string, so the
        /// generic bridges report "OLEDB Unspecified" or "ODBC Unspecified". Other methods use that
        /// text to tell ODBC from OLE DB access to Pervasive.
        /// </summary>
        public string DBTypeString()
        {
            if (factory.ToString().ToUpper().Contains("ORACLE"))
            {
                return "Oracle";
            }
            else if (factory.ToString().ToUpper().Contains("MYSQL"))
            {
                return "MySQL";
            }
            else if (factory.ToString().ToUpper().Contains("ACCESS"))
            {
                return "Microsoft Access";
            }
            else if (factory.ToString().ToUpper().Contains("PERVASIVE"))
            {
                return "Pervasive/Btrieve";
            }
            else if (factory.ToString().ToUpper().Contains("OLEDB"))
            {
                return "OLEDB Unspecified";
            }
            else if (factory.ToString().ToUpper().Contains("ODBC"))
            {
                return "ODBC Unspecified";
            }
            else
            {
                return "Microsoft SQL Server";
            }
        }

        /// <summary>
        /// Builds the same statement text as buildSQL and runs it on the caller's connection and
        /// transaction.
        /// </summary>
        public IDataReader GetDataReader(DbConnection conn, string select, string table, string where, string order, DbTransaction transaction = null)
        {
            //Return SQL statement
            StringBuilder qryStr = new StringBuilder("Select ");
            qryStr.Append(select + " FROM ");
            qryStr.Append(table);
            if (where.Length != 0)
            {
                qryStr.Append(" WHERE " + where);
            }
            if (order.Length != 0)
            {
                qryStr.Append(" ORDER BY " + order);
            }
            return GetDataReader(conn, qryStr.ToString(), transaction);
        }

        public IDataReader GetDataReader(DbConnection conn, string select, string table, DbTransaction transaction = null)
        {
            return GetDataReader(conn, select, table, "", "", transaction);
        }


        /// <summary>
        /// Opens the caller's connection if it is closed. CommandBehavior.CloseConnection ties the
        /// connection to the reader, so the caller must close the reader to release it. Failures
        /// return null and set the status fields.
        /// </summary>
        public IDataReader GetDataReader(DbConnection conn, string sql, DbTransaction transaction = null)
        {
            using (var cmd = getCommandBase())
            {
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.Connection = conn;
                    cmd.CommandText = sql;
                    cmd.Transaction = transaction;
                    DBLog.Debug(sql);
                    cmd.CommandType = CommandType.Text;
                    error = false;
                    errorMessage = string.Empty;
                    return cmd.ExecuteReader(CommandBehavior.CloseConnection);
                }
                catch (System.Exception ex)
                {
                    error = true;
                    errorMessage = ex.Message;
                    LogException("GetDataReader", ex);
                    return null;
                }
            }
        } 

        /// <summary>
        /// Lazily yields the Name column of the provider table, including the two rows GetProviders
        /// may append.
        /// </summary>
        public static IEnumerable<string> GetProviderNames()
        {
            DataTable providerTable = HSIADO.GetProviders();
            foreach (DataRow row in providerTable.Rows)
            {
                yield return row[0].ToString();
            }
        }

        /// <summary>
        /// Returns the registered provider table, plus rows for the bundled MySQL and Pervasive
        /// providers when no row has their display name. Columns 0 to 3 are Name, Description,
        /// InvariantName and AssemblyQualifiedName. Any exception leaves the table as far as it was
        /// built.
        /// </summary>
        public static DataTable GetProviders()
        {
            DataTable dt = DbProviderFactories.GetFactoryClasses();
            try
            {
                bool addMySql = true;
                bool addPervasive = true;
                string mysql = "MySQL Data Provider";
                string pervasive = "Pervasive PSQL Provider";
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr[0].ToString() == mysql)
                    {
                        addMySql = false;
                    }
                    if (dr[0].ToString() == pervasive)
                    {
                        addPervasive = false;
                    }
                }
                if (addMySql)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = mysql;
                    dr[1] = ".NET Framework Data Provider for MySQL";
                    dr[2] = "MySql.Data.MySqlClient";
                    dr[3] = "MySql.Data.MySqlClient.MySqlClientFactory, MySql.Data, Version=5.0.8.1, Culture=neutral, PublicKeyToken=c5687fc88969c44d";
                    dt.Rows.Add(dr);
                }
                if (addPervasive)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = pervasive;
                    dr[1] = "Pervasive Provider, Release 3.0";
                    dr[2] = "Pervasive.Data.SqlClient";
                    dr[3] = "Pervasive.Data.SqlClient.PsqlFactory, Pervasive.Data.SqlClient, Version=3.0.0.0, Culture=neutral, PublicKeyToken=c84cd5c63851e072";
                    dt.Rows.Add(dr);
                }
            }
            catch (Exception) { }


            return (dt);
        }

        /// <summary>
        /// returns -1 with error
        /// </summary>
        /// <param name="field"></param>
        /// <param name="table"></param>
        /// <param name="cfg"></param>
        /// <returns></returns>
        public int FieldWidth(string field, string table, HSICfg cfg)
        {
            // Takes the configuration table name from cfg; it is only used when the schema probe
            // for field fails.
            return FieldWidth(field, table, cfg.ConfigTable);
        }

        /// <summary>
        /// Reads the column's schema without fetching rows and returns its DataColumn.MaxLength,
        /// which stays -1 for types without a length. A failed schema read returns a table with no
        /// columns, so the result is -1 as well.
        /// </summary>
        public int FieldWidth(string field, string table, string configTable)
        {
            try
            {
                DataTable dt = getEmptyDataTable("Select " + field + " From " + table, false, configTable);
                if (dt.Columns.Count > 0)
                {
                    return (dt.Columns[0].MaxLength);
                }
            }
            catch (System.Exception) { }
            return (-1);
        }

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal, e.g. "O’Brien" becomes "O''Brien".
        /// Typographic quotes are turned into straight ones first, so they are doubled too.
        /// Backslashes are also doubled when MySQL backslash escaping is on, e.g. "C:\x" becomes
        /// "C:\\x". Null is returned unchanged.
        /// </summary>
        public string FixQuotes(string item)
        {
            if (item != null)
            {
                item = item.Replace("’", "'");
                item = item.Replace("‘", "'");
                item = item.Replace("'", "''");
                if (needBackSlashMySql)
                { // If using MySQL, backslash is still used...
                    item = item.Replace("\\", "\\\\"); //... so backlash needs to be escaped with a second backslash
                }
            }
            return (item);
        }

        /// <summary>
        /// Int64 and UInt64 are not included here; IsNumericType accepts long separately. The
        /// object overloads throw on a null item.
        /// </summary>
        public static bool IsIntegerType(Type type)
        {
            return (type == typeof(Int32) || type == typeof(Int16) || type == typeof(Byte) || type == typeof(SByte) ||
                    type == typeof(Int16) || type == typeof(UInt16) || type == typeof(UInt32));
        }

        public static bool IsIntegerType(object item)
        {
            Type t = item.GetType();
            return (IsIntegerType(t));
        }

        /// <summary>
        /// Also accepts the nullable forms of float, decimal and double, so nullable column types
        /// still count as numeric.
        /// </summary>
        public static bool IsNumericType(Type type)
        {
            return (type == typeof(float) || type == typeof(Nullable<float>) || type == typeof(decimal) || type == typeof(Nullable<decimal>) ||
                type == typeof(double) || type == typeof(Nullable<double>) || type == typeof(long) || IsIntegerType(type));
        }

        public static bool IsNumericType(Object item)
        {
            Type t = item.GetType();
            return (IsNumericType(t));
        }

        /// <summary>
        /// Reads the table's schema with a query that returns no rows, then counts up from minimum
        /// while root plus the next number exists. Example: root "DATA", minimum 1, columns
        /// DATA1..DATA5 gives 5. It stops at the first gap, and a failed query returns minimum.
        /// </summary>
        public int MaxColumn(string table, string columnRoot, int minimum)
        {
            int n = minimum;
            DataTable dt = GetDataTable("Select * From " + table + " Where 0=1");
            if (dt.Columns.Count > 0)
            {
                while (dt.Columns.Contains(columnRoot + Convert.ToString(n + 1)))
                {
                    n += 1;
                }
            }
            return (n);
        }

        /// <summary>
        /// Checks views as well as tables.
        /// </summary>
        public bool TableExists(string table)
        {
            return TableExists(table, true);
        }

        /// <summary>
        /// returns true if the table exists, otherwise returns false
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool tableExists(string table)
        {
            // Opens a connection and asks the database family's own catalog. Exceptions propagate,
            // because there is no try block. Schema restriction arrays are positional, so the
            // index used for the name decides which restriction it fills.
            using (DbConnection connection = GetConnection())
            {

                connection.Open();
                DataTable dt = connection.GetSchema("Restrictions");
                switch (DBType())
                {
                    case DatabaseProviders.Oracle:
                        // An "owner.table" name checks that owner; a bare name uses USER, the
                        // current schema. The name is compared literally, so it must match the
                        // stored case.
                        string[] parts = table.Split('.');
                        string owner;
                        if (parts.Length == 1)
                        {
                            owner = "USER";
                        }
                        else
                        {
                            owner = string.Format("'{0}'", FixQuotes(parts[0]));
                            table = parts[1];
                        }
                        dt = getDataTableNativeOracle(string.Format("SELECT TABLE_NAME FROM ALL_TABLES WHERE OWNER = {0} AND TABLE_NAME = '{1}'", owner, FixQuotes(table)));
                        break;
                    case DatabaseProviders.MSAccess:  // OleDB
                        string[] keys = new string[3];
                        keys[2] = table;
                        dt = connection.GetSchema("Tables", keys);
                        break;
                    // ODBC puts the table name in restriction 2 and OLE DB in restriction 1, as
                    // the DBTypeString test distinguishes.
                    case DatabaseProviders.Pervasive: // ODBC
                        string[] pkeys = new string[3];
                        if (DBTypeString() == "ODBC Unspecified")
                        {
                            pkeys[2] = table;
                        }
                        else // OLE DB
                        {
                            pkeys[1] = table;
                        }
                        dt = connection.GetSchema("Tables", pkeys);
                        break;
                    // Four restrictions with the name in slot 2, leaving catalog, schema and table
                    // type open.
                    default:
                        string[] keys3 = new string[4];
                        keys3[2] = table;
                        dt = connection.GetSchema("Tables", keys3);
                        break;
                }
                // MySQL returns matching tables from every schema, so a match counts only when
                // TABLE_SCHEMA equals the Database= value of the connection string, ignoring case;
                // without that key the result is false.
                if (DBType() == DatabaseProviders.MySQL)
                {
                    // Splits on ';' and '=' and needs the key at the very start of a segment, e.g.
                    // "Server=h;Database=qa" gives "QA".
                    string[] p = currentConnectStr.Split(';');
                    string db = null;
                    for (int n = 0; n < p.Length; n++)
                    {
                        if (p[n].ToUpper().StartsWith("DATABASE="))
                        {
                            string[] w = p[n].Split('=');
                            if (w.Length > 1)
                            {
                                db = w[1].ToUpper();
                            }
                            break;
                        }
                    }
                    if (db != null)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            if (row["TABLE_SCHEMA"].ToString().ToUpper() == db)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                else
                {
                    return (dt.Rows.Count > 0);
                }
            }
        }

        /// <summary>
        /// Returns 99 for views and -1 on any exception; otherwise it counts the indexes on the
        /// table the way each database family supports.
        /// </summary>
        public int NumberOfIndexes(string table)
        {
            int mrec;
            if (IsAView(table))
            {
                mrec = 99;
            }
            else
            {
                using (DbConnection connection = GetConnection())
                {
                    try
                    {
                        connection.Open();
                        DataTable dt = connection.GetSchema("Restrictions");
                        string[] keys;
                        switch (DBType())
                        {
                            case DatabaseProviders.Oracle:
                                System.Data.SqlClient.SqlConnectionStringBuilder ocb = new System.Data.SqlClient.SqlConnectionStringBuilder(currentConnectStr);
                                // For Oracle the single array element holds a query, run below on
                                // the native path, that returns one row per index of the table.
                                keys = new string[] { "SELECT TABLE_NAME FROM USER_INDEXES WHERE TABLE_NAME = '" + FixQuotes(table) + "'" };
                                break;
                            case DatabaseProviders.MSAccess:  // OleDB
                                keys = new string[3];
                                keys[2] = table;
                                break;
                            case DatabaseProviders.Pervasive: // ODBC
                                if (DBTypeString() == "ODBC Unspecified")
                                {
                                    keys = new string[3];
                                    keys[2] = table;
                                }
                                else // OLE DB
                                {
                                    keys = new string[2];
                                    keys[1] = table;
                                }
                                break;
                            default:
                                keys = new string[4];
                                keys[2] = table;
                                break;
                        }
                        // Oracle and MySQL are counted through queries, and the other families
                        // through the connection's Indexes schema collection.
                        if (DBType() == DatabaseProviders.Oracle)
                        {
                            dt = getDataTableNativeOracle(keys[0]);
                        }
                        else if (DBType() == DatabaseProviders.MySQL)
                        {
                            // MySql.Data's "Indexes" collection throws on MariaDB; the same rows, one per index.
                            dt = this.Query("SELECT DISTINCT INDEX_SCHEMA, INDEX_NAME FROM information_schema.STATISTICS WHERE TABLE_NAME = {0}", table);
                        }
                        else
                        {
                            dt = connection.GetSchema("Indexes", keys);
                        }
                        // As in tableExists, only rows whose INDEX_SCHEMA equals the Database=
                        // value of the connection string are counted.
                        if (DBType() == DatabaseProviders.MySQL)
                        {
                            string[] p = currentConnectStr.Split(';');
                            string db = null;
                            for (int n = 0; n < p.Length; n++)
                            {
                                if (p[n].ToUpper().StartsWith("DATABASE="))
                                {
                                    string[] w = p[n].Split('=');
                                    if (w.Length > 1)
                                    {
                                        db = w[1].ToUpper();
                                    }
                                    break;
                                }
                            }
                            int count = 0;
                            if (db != null)
                            {
                                foreach (DataRow row in dt.Rows)
                                {
                                    if (row["INDEX_SCHEMA"].ToString().ToUpper() == db)
                                    {
                                        count++;
                                    }
                                }
                            }
                            mrec = count;
                        }
                        else if (DBType() == DatabaseProviders.Pervasive && DBTypeString() != "ODBC Unspecified")
                        {
                            // Pervasive over OLE DB: the count is the number of distinct values in
                            // the fifth result column, minus one.
                            mrec = dt.AsEnumerable().Select(x => x[4].ToString()).Distinct().Count() - 1;
                        }
                        else
                        {
                            // Every other family counts the rows returned by the Indexes
                            // collection.
                            mrec = dt.Rows.Count;
                        }
                    }
                    catch (System.Exception)
                    {
                        mrec = -1;
                    }
                }
            }
            return mrec;
        }

        /// <summary>
        /// tableExists runs first on its own connection. Only when it finds nothing and views are
        /// wanted is the Views collection asked for the name.
        /// </summary>
        public bool TableExists(string table, bool checkViews)
        {
            using (DbConnection connection = GetConnection())
            {
                bool mrec = tableExists(table);
                if (mrec || !checkViews) { return mrec; } //Only checking views and this is not a view
                connection.Open();
                DataTable dt = connection.GetSchema("Restrictions");

                string[] keys;
                // Oracle stores unquoted names in upper case, so a second, upper-cased view lookup
                // is prepared for when the name as given finds nothing.
                var keysOra = new string[2];
                switch (DBType())
                {
                    case DatabaseProviders.Oracle:
                        keys = new string[2];
                        keys[1] = table;
                        keysOra[1] = table.ToUpper();
                        break;
                    case DatabaseProviders.MSAccess:  // OleDB
                        keys = new string[3];
                        keys[2] = table;
                        break;
                    case DatabaseProviders.Pervasive: // ODBC
                        keys = new string[2];
                        keys[1] = table;
                        break;
                    default:
                        keys = new string[3];
                        keys[2] = table;
                        break;
                }
                // Restriction slots differ by family: Oracle and Pervasive use slot 1, the others
                // slot 2.
                dt = connection.GetSchema("Views", keys);
                if (dt.Rows.Count == 0 && DBType() == DatabaseProviders.Oracle)
                {
                    dt = connection.GetSchema("Views", keysOra);
                }
                return (dt.Rows.Count > 0);
            }
        }

        /// <summary>
        /// True when the name is found as a view in the catalog. Oracle uses only the Views
        /// collection, with the upper-case retry. Pervasive and the remaining families first check
        /// whether the first Tables row has type VIEW in its fourth column, then ask the Views
        /// collection. Exceptions propagate.
        /// </summary>
        public bool IsAView(string table)
        {
            using (DbConnection connection = GetConnection())
            {
                connection.Open();  
                string[] keys;
                DataTable dt = connection.GetSchema("Restrictions");
                switch (DBType())
                {
                    case DatabaseProviders.Oracle:
                        keys = new string[2];
                        var keysOra = new string[2];
                        keys[1] = table;
                        keysOra[1] = table.ToUpper();

                        dt = connection.GetSchema("Views", keys);
                        if (dt.Rows.Count == 0 && DBType() == DatabaseProviders.Oracle)
                        {
                            dt = connection.GetSchema("Views", keysOra);
                        }
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            return true;
                        }

                        break;
                    case DatabaseProviders.Pervasive:
                        keys = new string[3];
                        if (DBTypeString() == "ODBC Unspecified")
                        {
                            keys[2] = table;
                        }
                        else
                        {
                            keys[1] = table;
                        }
                        dt = connection.GetSchema("Tables", keys);
                        if (dt.Rows.Count > 0 && dt.Rows[0][3].ToString().ToUpper() == "VIEW")
                        {
                            return true;
                        }

                        keys = new string[2];
                        keys[1] = table;
                        dt = connection.GetSchema("Views", keys);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            return true;
                        }
                        break;

                    // Access, MySQL and SQL Server all take this path.
                    default:
                        keys = new string[4];
                        keys[2] = table;
                        dt = connection.GetSchema("Tables", keys);
                        if (dt.Rows.Count > 0 && dt.Rows[0][3].ToString().ToUpper() == "VIEW")
                        {
                            return true;
                        }
                        keys = new string[3];
                        keys[2] = table;
                        dt = connection.GetSchema("Views", keys);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts data in DataTable column to double number data type
        /// </summary>
        /// <param name="data">DataTable with raw formatted data</param>
        /// <param name="key">Column name for value to convert to double</param>
        /// <returns></returns>
        public static bool ConvertColToDouble(DataTable data, string key)
        {
            // Returns false for a missing column or an empty table; a column that is already
            // double is left untouched and returns true.
            if (!data.Columns.Contains(key) || data.Rows.Count == 0)
            {
                return false;
            }

            if (data.Columns[key].DataType != typeof(double))
            {
                bool notnumberType = false;
                double mrec;
                // A non-numeric column is converted only if its first row parses as a double;
                // later rows that do not parse become DBNull. Example: "1.5", "x", "2" gives 1.5,
                // DBNull, 2.0.
                if (!IsNumericType(data.Columns[key].DataType))
                {
                    if (!double.TryParse(data.Rows[0][key].ToString(), out mrec))
                    {
                        return (false);
                    }
                    notnumberType = true;
                }
                // The original is renamed so the new double column can take its name. The new
                // column is appended at the end, so its ordinal changes, unlike in
                // TransformColumn.
                string tmpCol = "TEMPORARY_" + key;
                data.Columns[key].ColumnName = tmpCol;
                data.Columns.Add(key, typeof(double));
                foreach (DataRow dr in data.Rows)
                {
                    if (dr[tmpCol] != System.DBNull.Value)
                    {
                        if (notnumberType)
                        {
                            if (double.TryParse(dr[tmpCol].ToString(), out mrec))
                            {
                                dr[key] = mrec;
                            }
                        }
                        else
                        {
                            dr[key] = Convert.ToDouble(dr[tmpCol]);
                        }
                    }
                }
                data.Columns.Remove(tmpCol);
            }
            return (true);
        }

        /// <summary>
        /// Converts data in DataTable column to integer data type
        /// </summary>
        /// <param name="data">DataTable with raw formatted data</param>
        /// <param name="key">Column name for value to convert to int</param>
        /// <returns></returns>
        public static bool ConvertColToInt(DataTable data, string key)
        {
            // Same rename-and-refill approach as ConvertColToDouble, but the target is int.
            if (!data.Columns.Contains(key) || data.Rows.Count == 0)
            {
                return false;
            }

            if (data.Columns[key].DataType != typeof(int))
            {
                bool notnumberType = false;
                int mrec;
                // A numeric column must have its whole Max..Min range inside Int32, or nothing is
                // changed and false is returned. Convert.ToInt32 then rounds half to even, e.g.
                // 3.5 becomes 4.
                if (IsNumericType(data.Columns[key].DataType))
                {
                    decimal max = Convert.ToDecimal(data.Compute("Max(" + key + ")", string.Empty));
                    decimal min = Convert.ToDecimal(data.Compute("Min(" + key + ")", string.Empty));
                    if ((max > Int32.MaxValue) || (min < Int32.MinValue))
                    {
                        return false;
                    }
                    notnumberType = false;

                }
                else
                {
                    // Text columns go through int.TryParse, so a first value like "2.5" rejects
                    // the column, and later values that fail to parse become DBNull.
                    if (!int.TryParse(data.Rows[0][key].ToString(), out mrec))
                    {
                        return (false);
                    }
                    notnumberType = true;
                }
                string tmpCol = "TEMPORARY_" + key;
                data.Columns[key].ColumnName = tmpCol;
                data.Columns.Add(key, typeof(int));
                foreach (DataRow dr in data.Rows)
                {
                    if (dr[tmpCol] != System.DBNull.Value)
                    {
                        if (notnumberType)
                        {
                            if (int.TryParse(dr[tmpCol].ToString(), out mrec))
                            {
                                dr[key] = mrec;
                            }
                        }
                        else
                        {
                            dr[key] = Convert.ToInt32(dr[tmpCol]);
                        }
                    }
                }
                data.Columns.Remove(tmpCol);
            }
            return (true);
        }

        /// <summary>
        /// True when every row has the same value as the first row in this column. A null or empty
        /// table gives false.
        /// </summary>
        public static bool OnlyOneColumnValue(DataTable data, string column)
        {
            if (data == null || data.Rows.Count == 0)
            {
                return false;
            }
            int count = 0;
            // COUNT ignores nulls, so any DBNull row makes the count fall short of the row total
            // and the result false. Example: values 3, 3, 3 give filter "COL = 3", count 3, true.
            object oc = data.Compute("COUNT(" + column + ")", column + " = " + data.Rows[0][column]);
            if(oc!=null) int.TryParse(oc.ToString(), out count);
            return count == data.Rows.Count;
        }

        /// <summary>
        /// Turns sentinel cells into DBNull in place and returns the same table.
        /// </summary>
        public static DataTable ReplaceSentinels(DataTable dt, bool spcData)
        {
            if (spcData)
            {
                int subsize = 0;
                // The subgroup columns are counted contiguously from DATA1 up to the first missing
                // number.
                while (dt.Columns.Contains("DATA" + (subsize + 1).ToString()))
                {
                    subsize++;
                }
                foreach (DataRow dr in dt.Rows)
                {
                    for (int n = 1; n <= subsize; n++)
                    {
                        string colname = "DATA" + n.ToString();
                        if (HSIMath.IsSentinel(dr[colname]))
                        {
                            dr[colname] = DBNull.Value;
                        }
                    }
                }
            }
            else
            {
                // For other data, every column accepted by chkSentinel is scanned.
                foreach (DataColumn dc in dt.Columns)
                {
                    string colname = dc.ColumnName;
                    if (chkSentinel(colname))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (HSIMath.IsSentinel(dr[colname]))
                            {
                                dr[colname] = DBNull.Value;
                            }
                        }
                    }
                }
            }
            return dt;
        }
        private static bool chkSentinel(string s)
        {
            bool mrec = false;
            if (s.StartsWith("DATA") && s.Length > 4)
            {
                int n = 0;
                // Accepts DATA1..DATA72 only: "DATA12" is true, while "DATA0", "DATA73" and
                // "DATAX" are false. The named limit, scale and target columns are matched
                // exactly, including case.
                mrec = int.TryParse(s.Substring(4), out n) && n > 0 && n <= 72;
            }
            else
            {
                switch (s)
                {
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
                        mrec = true;
                        break;

                }
            }
            return mrec;
        }

        /// <summary>
        /// Make sure that a report writer object has all required fields (allows for previous versions to run)
        /// </summary>
        /// <param name="fn">file name of report writer source</param>
        /// <returns>all fields present for this version</returns>
        public bool ReportWriterOK(string fn)
        {
            // Always reports success; the file name is not read.
            return (true);
        }

        /// <summary>
        /// Validate a query string to ensure that delete and update queries can't be performed on the database
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static bool DangerousQuery(string sql)
        {
            // Upper-cases the text and strips quoted literals so keywords inside strings do not
            // count. Example: "SELECT * FROM T WHERE NOTE = 'DELETE ME'" becomes "... NOTE = " and
            // is not flagged.
            string test = sql.Trim().ToUpper();
            while (test.Contains("'"))
            {
                //remove everything between single quotes
                int stpos = test.IndexOf("'");
                int endpos = test.IndexOf("'", stpos + 1);
                // An unmatched opening quote gives -1 here and stops the stripping, leaving the
                // rest of the text as is.
                if (endpos < stpos)
                {
                    break;
                }
                else
                {
                    // Replace removes every copy of this literal text, not just the one found.
                    test = test.Replace(test.Substring(stpos, endpos - stpos + 1), string.Empty);
                }
            }
            // Whole-word matches, as judged by HSIStrings.ContainsWord, on any data-changing or
            // DDL keyword mark the query.
            if (HSIStrings.ContainsWord(test, "DELETE") || HSIStrings.ContainsWord(test, "DROP") || HSIStrings.ContainsWord(test, "UPDATE") ||
                HSIStrings.ContainsWord(test, "INSERT") || HSIStrings.ContainsWord(test, "CREATE") || HSIStrings.ContainsWord(test, "ALTER") ||
                HSIStrings.ContainsWord(test, "TRUNCATE") || HSIStrings.ContainsWord(test, "EXEC") || HSIStrings.ContainsWord(test, "EXECUTE"))
            {
                return true;
            }
            return false;
        }

        public long DDFRecordLength(string tableName)
        {
            // Reads field offsets and sizes for the named file from the Pervasive dictionary
            // tables, largest offset first.
            DataTable dt = GetDataTable("select xe$offset as offset, xe$size as size from x$field where xe$file = (select xf$id from x$file where xf$name = '" + FixQuotes(tableName) + "') and xe$size > 0 order by xe$offset desc");
            foreach (DataRow dr in dt.Rows)
            {
                long offset = 0;
                long.TryParse(dr["offset"].ToString(), out offset);
                long size = 0;
                long.TryParse(dr["size"].ToString(), out size);
                // Only the first row is used: offset plus size of the last field is the record
                // length, e.g. offset 120 and size 8 give 128. No fields gives 0.
                return (offset + size);
            }
            return 0;
        }

        /// <summary>
        /// Reads the Oracle user_tables view and returns the first distinct tablespace name, or an
        /// empty string; with several tablespaces, which one comes first is not fixed.
        /// </summary>
        public string TableSpace()
        {
            DataTable dt = GetDataTable("select distinct tablespace_name from user_tables");
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets list of all tables in the database excluding any system tables
        /// </summary>
        /// <returns></returns>
        public List<string> UserTables()
        {
            // Oracle lists user_tables; the other families read the TABLE_NAME column (index 2) of
            // the Tables schema collection.
            List<string> mrec = new List<string>();
            DataTable dt;
            if (DBType() == DatabaseProviders.Oracle)
            {
                dt = GetDataTable("select table_name from user_tables");
                foreach (DataRow dr in dt.Rows)
                {
                    mrec.Add(dr[0].ToString());
                }
            }
            else
            {
                bool msAccess = DBType() == DatabaseProviders.MSAccess;
                using (DbConnection conn = GetConnection())
                {
                    conn.Open();
                    dt = conn.GetSchema("Tables");
                    conn.Close();
                }
                foreach (DataRow dr in dt.Rows)
                {
                    if (msAccess)
                    {
                        // For Access, names starting with MSYS are left out.
                        if (!dr[2].ToString().ToUpper().StartsWith("MSYS")) 
                        {
                            mrec.Add(dr[2].ToString());
                        }
                    }
                    else
                    {
                        mrec.Add(dr[2].ToString());
                    }
                }
            }
            return (mrec);
        }

        /// <summary>
        /// Gets list of all column names in given table
        /// </summary>
        /// <param name="tblName"></param>
        /// <returns></returns>
        public List<string> ColumnNames(string tblName)
        {
            List<string> mrec = new List<string>();
            // The condition 1=0 returns columns with no rows; a failed query yields an empty list.
            DataTable tc = GetDataTable("*", tblName, "1=0", "");
            foreach (DataColumn dc in tc.Columns)
            {
                mrec.Add(dc.ColumnName);
            }
            return (mrec);
        }

        /// <summary>
        /// Returns the Indexes schema collection restricted to this table name in slot 2;
        /// exceptions propagate.
        /// </summary>
        internal DataTable AccessIndexes(string tableName)
        {
            using (DbConnection connection = GetConnection())
            {
                string[] keys = new string[3];
                keys[2] = tableName;
                connection.Open();
                DataTable dt = connection.GetSchema("Indexes", keys);
                return (dt);
            }
        }

        public DataTable GetEmptyDataTable(string sqlQuery, IDBInformation db)
        {
            return getEmptyDataTable(sqlQuery, false, db);
        }

        /// <summary>
        /// Takes the configuration table name from the settings; it is used only by the fallback
        /// probe after a failure.
        /// </summary>
        private DataTable getEmptyDataTable(string sqlQuery, bool returnProviderSpecificTypes, IDBInformation db)
        {
            return getEmptyDataTable(sqlQuery, returnProviderSpecificTypes, db.ConfigTableName);
        }

        /// <summary>
        /// Returns a table with columns, types and lengths but no rows, via FillSchema. On failure
        /// it logs, runs the probe below, retries once for Oracle with provider-specific types, and
        /// otherwise returns an empty table with error set.
        /// </summary>
        private DataTable getEmptyDataTable(string sqlQuery, bool returnProviderSpecificTypes, string configTable)
        {
            // Oracle queries with a LEFT OUTER JOIN skip FillSchema and go through the native
            // fill, which actually runs the query and returns its rows as well.
            if (DBType() == DatabaseProviders.Oracle && sqlQuery.ToUpper().Contains("LEFT OUTER JOIN") )
            {
                return getDataTableNativeOracle(sqlQuery);
            }

            using (DbConnection connection = GetConnection())
            {
                using (DbDataAdapter adapter = factory.CreateDataAdapter())
                {
                    DataTable dt = new DataTable();
                    try
                    {
                        DbCommand cmd = getCommandBase();
                        cmd.Connection = connection;
                        cmd.CommandText = sqlQuery;
                        DBLog.Debug(sqlQuery);
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandTimeout = queryTimeout;
                        adapter.SelectCommand = cmd;
                        adapter.ReturnProviderSpecificTypes = returnProviderSpecificTypes;
                        // SchemaType.Source keeps the column names and types the data source
                        // reports, without applying adapter mappings.
                        adapter.FillSchema(dt, SchemaType.Source);
                        error = false;
                        errorMessage = string.Empty;
                    }
                    catch (System.Exception sqlex)
                    {
                        LogException("getEmptyDataTable", sqlex);
                        try
                        {// This is because of the certification DB initialization and never found out why it fails.
                            //This is why it takes two transactions to create the DB with appropriate information.
                            DbCommand cmd = getCommandBase();
                            cmd.Connection = connection;
                            cmd.CommandText = "select HSITYPE from " + configTable + " where 0=1";
                            DBLog.Debug(cmd.CommandText);
                            cmd.CommandType = CommandType.Text;
                            cmd.CommandTimeout = queryTimeout;
                            adapter.SelectCommand = cmd;
                            DataTable tmpdt = new DataTable();
                            adapter.FillSchema(tmpdt, SchemaType.Source);
                        }
                        catch (Exception ex2)
                        {
                            LogException("getEmptyDataTable [Inner]", ex2);
                        }
                        // The retry passes true, so a second failure cannot recurse again; that
                        // call sets the status fields itself.
                        if (DBType() == DatabaseProviders.Oracle && !returnProviderSpecificTypes)
                        {
                            return getEmptyDataTable(sqlQuery, true, configTable);
                        }
                        error = true;
                        errorMessage = sqlex.Message;
                    }
                    return (dt);
                }
            }
        }


        /// <summary>
        /// Probes once whether key comparisons in the configuration table distinguish case, and
        /// caches the answer. It makes sure rows keyed 'ABC' and 'abc' exist, then counts matches
        /// for 'ABC': a count of 1 means case-sensitive; 2 means it is not.
        /// </summary>
        public bool CaseSensitive(IDBInformation db)
        {
            if (!caseSensitive.HasValue)
            {
                caseSensitive = false;
                string vstr = ((ushort)ValueTypes.Configuration).ToString();
                DataTable dt = GetDataTable("Select Count(HSIVALUE) From " + db.ConfigTableName +
                    " Where HSITYPE = " + vstr + " And HSIKEY = 'ABC'");
                // The cached value was set to false above, so a count query that returns no single
                // row leaves the answer false.
                if (dt.Rows.Count == 1)
                {
                    if (dt.Rows[0][0].ToString() == "0")
                    {
                        // The two probe rows are inserted only when none exist yet and are left in
                        // the table, so later probes find them and skip the inserts.
                        ExecuteSQL("Insert into " + db.ConfigTableName + " Values(0," + vstr + ",'ABC','ABC')");
                        ExecuteSQL("Insert into " + db.ConfigTableName + " Values(0," + vstr + ",'abc','abc')");
                        dt = GetDataTable("Select Count(HSIVALUE) From " + db.ConfigTableName +
                            " Where HSITYPE = " + vstr + " And HSIKEY = 'ABC'");
                    }
                    caseSensitive = (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "1");
                }
            }
            return (caseSensitive ?? true);
        }


        /// <summary>
        /// Chosen by the factory's type name only, not by the connection string.
        /// </summary>
        public string UCase()
        {
            if (factory.ToString().ToUpper().Contains("ACCESS"))
            {
                return "UCASE";
            }
            return "UPPER";
        }

        /// <summary>
        /// Sorts the rows in place by one or two columns. A null or missing first column leaves the
        /// table as is, and a null or missing second column is ignored.
        /// </summary>
        public static void SortDataTable(ref DataTable dt, string sortCol, bool desc, string sortCol2,bool desc2)
        {

            if (sortCol != null && dt.Columns.Contains(sortCol))
            {
                bool caseSensitive = dt.CaseSensitive;
                DataTable dtNew = dt.Clone();
                int maxrows = dt.Rows.Count;
                string sort = sortCol;
                if(desc) sort += " DESC";
                if (sortCol2 != null && dt.Columns.Contains(sortCol2))
                {
                    sort += ", " + sortCol2;
                    if(desc2) sort+=" DESC";
                }
                // Comparisons are case-sensitive only while sorting; the original setting is
                // restored afterwards.
                dt.CaseSensitive = true;
                DataRow[] drs = dt.Select(null, sort);
                for (int n = 0; n < maxrows; n++)
                {
                    object[] objs = new object[dt.Columns.Count];
                    for (int m = 0; m < dt.Columns.Count; m++)
                    {
                          objs[m] = drs[n][m];
                    }
                    DataRow newdr = dtNew.NewRow();
                    newdr.ItemArray = objs;
                    dtNew.Rows.Add(newdr);
                }
                // The rows are replaced by new copies in sorted order, so DataRow references held
                // elsewhere no longer belong to the table, and the new rows are in the Added
                // state.
                dt.Rows.Clear();
                dt.CaseSensitive = caseSensitive;
                for (int n = 0; n < dtNew.Rows.Count; n++)
                {
                    object[] objs = new object[dt.Columns.Count];
                    for (int m = 0; m < dt.Columns.Count; m++)
                    {
                        objs[m] = dtNew.Rows[n][m];
                    }
                    DataRow newdr = dt.NewRow();
                    newdr.ItemArray = objs;
                    dt.Rows.Add(newdr);
                }
            }
        }

        /// <summary>
        /// Returns the text of the quoted literal after field and operator, e.g. "PARTNO = 'A''B'
        /// AND ..." with "=" gives "A''B", keeping the doubled quote. It returns empty when nothing
        /// matches. The match is case-sensitive.
        /// </summary>
        public static string SQLStringExpression(string sql, string field, string equality)
        {
            int pos;
            int pos2 = 0;
            int size = 0;
            field = field.Trim();
            // IndexOf plus 1 makes 0 mean not found. Four spacings around the operator are tried,
            // and size is the number of characters from there to just after the opening quote.
            pos = sql.IndexOf(field + " " + equality + " '") + 1;
            if (pos > 0) { size = field.Length + equality.Length + 2; }
            if (pos == 0)
            {
                pos = sql.IndexOf(field + equality + "'") + 1;
                if (pos > 0) { size = field.Length + equality.Length; }
            }
            if (pos == 0)
            {
                pos = sql.IndexOf(field + " " + equality + "'") + 1;
                if (pos > 0) { size = field.Length + equality.Length + 1; }
            }
            if (pos == 0)
            {
                pos = sql.IndexOf(field + equality + " '") + 1;
                if (pos > 0) { size = field.Length + equality.Length + 1; }
            }
            if (pos > 0)
            {
                pos += size;
                pos2 = sql.IndexOf("'", pos);
                // A quote followed by another quote is an escaped quote inside the literal, so the
                // search continues past the pair.
                while (pos2 > -1 && pos2 < sql.Length - 1 && sql.Substring(pos2 + 1, 1) == "'")
                {
                    pos2 = sql.IndexOf("'", pos2 + 2);
                }
                if (pos2 > pos)
                {
                    return sql.Substring(pos, pos2 - pos);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces EVENT codes in place with their descriptions from the event table; codes with
        /// no entry are kept. If the lookup returns no rows, the table is left unchanged.
        /// </summary>
        public DataTable ReplaceDMSEvent(string eventTbl, DataTable dt)
        {
            if (dt.Columns.Contains("EVENT"))
            { //find each event character and replace with descriptive text
                DataTable evt = GetDataTable("Select EVENTCHAR, EVENTDESCRIPTION from " + eventTbl, 0);
                if (evt.Rows.Count > 0)
                {
                    Dictionary<string, string> eventLookup = new Dictionary<string, string>();
                    foreach (DataRow dr in evt.Rows)
                    {
                        // Dictionary.Add throws if the event table has the same EVENTCHAR twice;
                        // AddDMSEventDescription skips repeats instead.
                        eventLookup.Add(dr["EVENTCHAR"].ToString(), dr["EVENTDESCRIPTION"].ToString());
                    }
                    foreach (DataRow dr in dt.Rows)
                    {
                        string eventType = dr["EVENT"].ToString();
                        if (eventLookup.ContainsKey(eventType))
                        {
                            dr["EVENT"] = eventLookup[eventType];
                        }
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Update datatable to add full event description
        /// </summary>
        /// <param name="dt">DataTable to reformat</param>
        /// <returns></returns>
        public DataTable AddDMSEventDescription(string eventTbl, DataTable dt)
        {
            // Reads the short event code column and writes the description into the EVENT column,
            // which is created when missing.
            string sEvent = DDataColumn.ShortEvent.ToString();
            string dEvent = DDataColumn.EVENT.ToString();
            if (dt.Columns.Contains(sEvent))
            {
                if (!dt.Columns.Contains(dEvent))
                {
                    dt.Columns.Add(dEvent, typeof(string));
                }
                DataTable dtEvents = GetDataTable("Select EVENTCHAR, EVENTDESCRIPTION from " + eventTbl, 0);
                if (dtEvents.Rows.Count > 0)
                {
                    Dictionary<string, string> eventLookup = new Dictionary<string, string>();
                    foreach (DataRow dr in dtEvents.Rows)
                    {
                        // The first description seen for a repeated code wins.
                        if (!eventLookup.ContainsKey(dr["EVENTCHAR"].ToString()))
                        {
                            eventLookup.Add(dr["EVENTCHAR"].ToString(), dr["EVENTDESCRIPTION"].ToString());
                        }
                    }
                    eventLookup.Add("*", Properties.Resources.Bypass); // for charts
                    foreach (DataRow dr in dt.Rows)
                    {
                        string eventType = dr[sEvent].ToString();
                        if (eventLookup.ContainsKey(eventType))
                        {
                            dr[dEvent] = eventLookup[eventType];
                        }
                    }
                }
            }
            return (dt);
        }

        /// <summary>
        /// Finds the highest-numbered DEFECTCNTn column with a non-zero maximum over the matching
        /// rows, using few grouped MAX queries. First it probes DEFECTCNT2..5 and 10, then 11..20
        /// or 6..9 as needed. The result is never below 1.
        /// </summary>
        public int MaxDefectColumn(string dataTbl, string auxTbl, bool auxFilter, string @where)
        {
            string t = dataTbl;
            if (auxFilter)
            {
                t += " LEFT OUTER JOIN " + auxTbl + " ON " + dataTbl + ".PARTNO = " +
                    auxTbl + ".PARTNOAUX AND " + dataTbl + ".PROCESS = " + auxTbl + ".PROCESSAUX AND " + dataTbl + ".DATETIME = " + auxTbl + ".DATETIMEAUX";
            }
            List<string> ddv = new List<string>();
            // nlist positions follow this order: 0 = DEFECTCNT2, 1 = 3, 2 = 4, 3 = 5, 4 = 10.
            for (int n = 2; n < 6; n++)
            {
                ddv.Add("DEFECTCNT" + n.ToString());
            }
            ddv.Add("DEFECTCNT10");
            // Accepts a condition with or without a leading WHERE; the keyword is cut off and the
            // leading space before the condition remains.
            if (where.ToUpper().TrimStart().StartsWith("WHERE "))
            {
                where = where.Substring(where.ToUpper().IndexOf("WHERE ") + 5);
            }
            List<KeyValuePair<string, int>> nlist = ExecuteMaxInt(ddv, t, where);

            int mrec = 0;
            // A zero DEFECTCNT2, or a failed query, means at most one defect column is in use.
            if (nlist.Count == 0 || nlist[0].Value == 0)
            {
                mrec = 1;
            }
            else if (nlist[4].Value > 0)
            {
                // DEFECTCNT10 is in use, so 11..20 are probed and the highest non-zero one is
                // chosen, or 10 if DEFECTCNT11 is zero.
                ddv.Clear();
                nlist.Clear();
                for (int n = 11; n < 21; n++)
                {
                    ddv.Add("DEFECTCNT" + n.ToString());
                }
                nlist = ExecuteMaxInt(ddv, t, where);
                if (nlist[0].Value == 0)
                {
                    mrec = 10;
                }
                else
                {
                    for (int n = 9; n >= 0; n--)
                    {
                        if (nlist[n].Value > 0)
                        {
                            mrec = n + 11;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Example: maxima 4, 2, 1, 0 for DEFECTCNT2..5 and 0 for DEFECTCNT10 give 4.
                if (nlist[3].Value == 0)
                {
                    if (nlist[2].Value > 0)
                    {
                        mrec = 4;
                    }
                    else if (nlist[1].Value > 0)
                    {
                        mrec = 3;
                    }
                    else { mrec = 2; }
                }
                else
                {
                    // DEFECTCNT5 is in use, so 6..9 are probed; the result is n + 6 for the
                    // highest non-zero one, or 5 if DEFECTCNT6 is zero.
                    ddv.Clear();
                    nlist.Clear();
                    for (int n = 6; n < 10; n++)
                    {
                        ddv.Add("DEFECTCNT" + n.ToString());
                    }
                    nlist = ExecuteMaxInt(ddv, t, where);
                    if (nlist[0].Value == 0)
                    {
                        mrec = 5;
                    }
                    else
                    {
                        for (int n = 3; n >= 0; n--)
                        {
                            if (nlist[n].Value > 0)
                            {
                                mrec = n + 6;
                                break;
                            }
                        }
                    }
                }
            }
            if (mrec < 1)
            {
                mrec = 1;
            }
            return mrec;
        }
        /// <summary>
        /// A positive column argument means one data column, so the result is 1; otherwise it is
        /// MAX(SUBSIZE) over the matching rows, raised to 1 when it is lower, which also covers the
        /// -1 failure result.
        /// </summary>
        public int MaxDataColumn(string dataTbl, string auxTbl, bool needAux, string @where, int column)
        {
            string t = dataTbl;
            if (needAux)
            {
                t += " LEFT OUTER JOIN " + auxTbl + " ON " + dataTbl + ".PARTNO = " +
                    auxTbl + ".PARTNOAUX AND " + dataTbl + ".DATETIME = " + auxTbl + ".DATETIMEAUX";
            }
            int mrec = 0;
            if (column > 0)
            {
                mrec = 1;
            }
            else
            {
                if (where.ToUpper().TrimStart().StartsWith("WHERE "))
                {
                    where = where.Substring(where.ToUpper().IndexOf("WHERE ") + 5);
                }
                mrec = ExecuteMaxInt("SUBSIZE", t, where);
            }
            if (mrec < 1)
            {
                mrec = 1;
            }
            return mrec;
        }

        /// <summary>
        /// Marked obsolete, so call sites get a compiler warning, but the double conversion in
        /// getDataTableNativeOracle still uses it.
        /// </summary>
        [Obsolete()]
        public double Sentinel()
        {
            return HSIMath.Sentinel();
        }

        /// <summary>
        /// Flips every sort direction, treating unmarked terms as ascending. Example: "PARTNO DESC,
        /// DATETIME" becomes "PARTNO Asc, DATETIME Desc". Only the DESC/Desc/desc and ASC/Asc/asc
        /// spellings are recognised.
        /// </summary>
        public static string ReverseSort(string order)
        {
            // The temporary markers A_ and D_ keep the two rounds of replacement from undoing each
            // other.
            order = order.Replace(" DESC", " A_").Replace(" Desc", " A_").Replace(" desc", " A_");
            order = order.Replace(" ASC", " D_").Replace(" Asc", " D_").Replace(" asc", " D_");
            if (!order.EndsWith(" A_") && !order.EndsWith(" D_"))
            {
                order += " D_";
            }
            // A comma with no marker before it ends an unmarked term, so " D_" is inserted there,
            // e.g. "A, B Desc" becomes "A Desc, B Asc".
            for (int n = order.IndexOf(','); n > 0; n = order.IndexOf(',', n + 1))
            {
                if (n < 4 || order[n - 1] != '_')
                {
                    order = order.Substring(0, n) + " D_" + order.Substring(n);
                    n += 3;
                }
            }
            order = order.Replace(" A_", " Asc");
            order = order.Replace(" D_", " Desc");
            return order;
        }
        /// <summary>
        /// Adds secondard sort fields to an order by string
        /// </summary>
        /// <param name="dataTbl">data table that has the fields, needed for prepending table name</param>
        /// <param name="order">order by string</param>
        /// <param name="reverse">if the original order should be reversed</param>
        /// <returns></returns>
        public static string AddSecondarySort(bool spc, string dataTbl, string order, bool reverse, bool shortRun)
        {
            // Appends tie-breaking columns, qualified with the table name, unless the order text
            // already contains them: DATETIME (plus PARTNO for short runs) for variable data, and
            // PROCESS, PARTNO, DATETIME otherwise. Example: "V.DATA1 Desc" gives "V.DATA1 Desc,
            // V.DATETIME Asc".
            if (spc)
            {
                order = checkSort(order, dataTbl + "." + VDataColumn.DATETIME.ToString(), reverse);
                if (shortRun)
                {
                    order = checkSort(order, dataTbl + "." + VDataColumn.PARTNO.ToString(), reverse);
                }
            }
            else
            {
                order = checkSort(order, dataTbl + "." + DDataColumn.PROCESS.ToString(), reverse);
                order = checkSort(order, dataTbl + "." + DDataColumn.PARTNO.ToString(), reverse);
                order = checkSort(order, dataTbl + "." + DDataColumn.DATETIME.ToString(), reverse);
            }
            return order;
        }

        /// <summary>
        /// Uses a plain substring test. order should be non-empty, because an appended field always
        /// starts with ", ".
        /// </summary>
        private static string checkSort(string order, string field, bool reverse)
        {
            if (!order.Contains(field))
            {
                order = order + ", " + field;
                if (reverse)
                {
                    order += " Desc";
                }
                else
                {
                    order += " Asc";
                }
            }
            return order;
        }

        /// <summary>
        /// returns the number of affected rows, 0 with error
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public long ExecuteSQL(string sql)
        {
            // Returns the rows affected, or 0 on failure, and discards the duplicate-key flag.
            bool duplicate = false;
            return executeSQL(sql, ref duplicate);
        }
        internal long ExecuteSQL(string sql, ref bool duplicate)
        {
            duplicate = false;
            return executeSQL(sql, ref duplicate);
        }
        /// <summary>
        /// Runs a statement and, on failure, works out whether it was a duplicate-key violation,
        /// first from typed provider errors, then from numeric codes, and last from the message
        /// text of INSERT statements.
        /// </summary>
        private long executeSQL(string sql, ref bool duplicate)
        {
            using (DbConnection conn = GetConnection())
            {
                long mrec = 0;
                try
                {
                    error = false;
                    DbCommand cmd = getCommandBase();
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.CommandText = sql;
                    DBLog.Debug(sql);
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = queryTimeout;
                    mrec = cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    LogException("executeSQL", ex);
                    error = true;
                    errorMessage = HSIStrings.GetResourceString(Properties.Resources.SQLFailed, ex.Message);

                    // Set when the exception type gives no codes to check, so the message text
                    // must decide.
                    bool needParse = false;
                    // SqlClient and OracleClient exceptions carry their own number, and only the
                    // code for each is treated as a duplicate key.
                    if (ex is System.Data.SqlClient.SqlException)
                    {
                        duplicate = ((System.Data.SqlClient.SqlException)ex).Number == 2601;
                    }
                    else if (ex is OracleException)
                    {
                        duplicate = ((OracleException)ex).Code == 1;
                    }
                    else if (ex is DbException)
                    {
                        // ODBC exceptions expose native codes per error; other DbException types
                        // are searched for any int values stored in Exception.Data.
                        List<int> errCodes = new List<int>();
                        if (ex is System.Data.Odbc.OdbcException)
                        {
                            foreach (System.Data.Odbc.OdbcError err in ((System.Data.Odbc.OdbcException)ex).Errors)
                            {
                                errCodes.Add(err.NativeError);
                            }
                        }
                        else
                        {
                            foreach (string k in ex.Data.Keys)
                            {
                                if (ex.Data[k] is int)
                                {
                                    errCodes.Add((int)ex.Data[k]);
                                }
                            }
                        }
                        if (errCodes.Count == 0)
                        {
                            needParse = true;
                        }
                        else
                        {
                            // The codes that count as duplicates depend on the database family,
                            // which DBType reads from the factory and connection string.
                            switch (DBType())
                            {
                                case DatabaseProviders.MySQL:
                                    duplicate = errCodes.Contains(1062);
                                    break;
                                case DatabaseProviders.Pervasive:
                                    duplicate = errCodes.Contains(-4994);
                                    break;
                                case DatabaseProviders.MSAccess:
                                    duplicate = errCodes.Contains(-1605);
                                    break;
                                case DatabaseProviders.SQLServer:
                                    duplicate = errCodes.Contains(2601);
                                    break;
                                case DatabaseProviders.Oracle:
                                    duplicate = errCodes.Contains(1);
                                    break;
                                default:
                                    needParse = true;
                                    break;
                            }
                        }
                    }
                    else { needParse = true; }
                    // The fallback checks the formatted error message in lower case, and only for
                    // statements starting with "insert into ".
                    if (needParse && sql.Trim().ToLower().StartsWith("insert into "))
                    {
                        duplicate = errorMessage.ToLower().Contains("duplicate") || errorMessage.ToLower().Contains("unique constraint");
                    }
                }
                return (mrec);
            }
        }

        /// <summary>
        /// Turns each empty SQL string literal '' into ' ', e.g. "VALUES('', 'a')" becomes
        /// "VALUES(' ', 'a')". A pair found inside a literal (an escaped quote, as in 'O''B') is
        /// left alone, as judged by HSIStrings.InsideSQLString.
        /// </summary>
        internal string SpaceForEmptyStrings(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            for (int n = sql.IndexOf("''"); n > -1; n = sql.IndexOf("''", n + 1))
            {
                // All three branches put one space between the two quotes; the first two only
                // handle a pair at the very start or end of the text.
                if (!HSIStrings.InsideSQLString(sql, n))
                {
                    if (n == 0)
                    {
                        sql = "' '" + sql.Substring(2);
                    }
                    else if (n == sql.Length - 2)
                    {
                        sql = sql.Substring(0, sql.Length - 2) + "' '";
                    }
                    else
                    {
                        sql = sql.Substring(0, n + 1) + " " + sql.Substring(n + 1);
                    }
                }
            }
            return (sql);
        }

        #region Statistics Functions

        /// <summary>
        /// True when the non-null values in the column are not all the same, found by comparing its
        /// Max and Min. Strings are trimmed before the comparison. An all-null or missing column
        /// gives false.
        /// </summary>
        public static bool ColumnContainsVariation(DataTable dt, string col)
        {
            if (dt.Columns.Contains(col))
            {
                string filter = col + " Is Not NULL";
                if (dt.Columns[col].DataType == typeof(string))
                {
                    return string.Compare(dt.Compute("Max(" + col + ")", filter).ToString().Trim(), dt.Compute("Min(" + col + ")", filter).ToString().Trim()) != 0;
                }
                else
                {
                    return !Equals(dt.Compute("Max(" + col + ")", filter), dt.Compute("Min(" + col + ")", filter));
                }
            }
            return false;
        }

        /// <summary>
        /// Distinct entries in DataTable
        /// </summary>
        /// <param name="dt">DataTable containing data</param>
        /// <param name="col">Column to get distinct entries from</param>
        /// <returns></returns>
        public static List<object> DistinctColumnEntries(DataTable dt, string col)
        {
            // Keeps the first-seen order and uses Equals, so a DBNull value is listed once like
            // any other value.
            List<object> filter = new List<object>();
            if (dt.Columns.Contains(col))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (!filter.Contains(dr[col]))
                    {
                        filter.Add(dr[col]);
                    }
                }
            }
            return filter;
        }
        #endregion

        /// <summary>
        /// Joins S1..S8 into one trimmed note. If the row already has S1 it must also carry S2..S8;
        /// otherwise the note table is read by PARTNO and DATETIME.
        /// </summary>
        public static string getSPCNote(DataRow dr, HSIADO ado, HSICfg cfg)
        {
            if(dr.Table.Columns.Contains("S1"))
            {
                return (dr["S1"].ToString() + dr["S2"].ToString() + dr["S3"].ToString() + dr["S4"].ToString() + dr["S5"].ToString() + dr["S6"].ToString() + dr["S7"].ToString() + dr["S8"].ToString()).Trim();
            }
            // DATETIME is matched on the cell's ToString() text, so that text must equal the
            // stored value.
            string sql = "SELECT S1,S2,S3,S4,S5,S6,S7,S8 FROM " + cfg.GetTable(TableName.Vnote) + " WHERE PARTNO = '" + ado.FixQuotes(dr["PARTNO"].ToString().Trim()) + "' AND DATETIME = '" + ado.FixQuotes(dr["DATETIME"].ToString()) + "'";
            DataTable dt = ado.GetDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                return (dt.Rows[0]["S1"].ToString() + dt.Rows[0]["S2"].ToString() + dt.Rows[0]["S3"].ToString() +
                        dt.Rows[0]["S4"].ToString() + dt.Rows[0]["S5"].ToString() + dt.Rows[0]["S6"].ToString() +
                        dt.Rows[0]["S7"].ToString() + dt.Rows[0]["S8"].ToString()).Trim();
            }
            return "";
        }

        /// <summary>
        /// Same as getSPCNote but with two segments, and the note is matched by PROCESS as well.
        /// </summary>
        public static string getDMSNote(DataRow dr, HSIADO ado, HSICfg cfg)
        {
            if(dr.Table.Columns.Contains("S1"))
            {
                return (dr["S1"].ToString() + dr["S2"].ToString()).Trim();
            }
            string sql = "SELECT S1,S2 FROM " + cfg.GetTable(TableName.Dnote) + " WHERE PARTNO = '" + ado.FixQuotes(dr["PARTNO"].ToString().Trim()) + "' AND PROCESS = '" + ado.FixQuotes(dr["PROCESS"].ToString().Trim()) + "' AND DATETIME = '" + ado.FixQuotes(dr["DATETIME"].ToString()) + "'";
            DataTable dt = ado.GetDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                return (dt.Rows[0]["S1"].ToString() + dt.Rows[0]["S2"].ToString()).Trim();
            }
            return "";
        }

        /// <summary>
        /// Builds one SELECT for a single record identified by part and date/time (plus process for
        /// defect data). It joins the data, auxiliary, note and code tables and sizes the column
        /// lists from configuration and from the record's own data.
        /// </summary>
        public static string buildSelectWithJoin(bool spc, string partno, string process, string dateTime, HSICfg cfg, HSIADO hSIADO)
        {
            string vdata = cfg.GetTable(TableName.Vdata);
            string vdat_aux = cfg.GetTable(TableName.Vdat_aux);
            string vnote = cfg.GetTable(TableName.Vnote);
            string evt = cfg.GetTable(TableName.Eventca);
            string cause = cfg.GetTable(TableName.Cause);
            string action = cfg.GetTable(TableName.Action);
            // For defect data the defect tables replace the variable ones; the cause and action
            // tables are only joined for variable data.
            if (!spc)
            {
                vdata = cfg.GetTable(TableName.Ddata);
                vdat_aux = cfg.GetTable(TableName.Ddat_aux);
                vnote = cfg.GetTable(TableName.Dnote);
                evt = cfg.GetTable(TableName.Event);
            }
            //Build sql statement
            string fullSQL = "SELECT " + vdata + ".PARTNO," + vdata + ".DATETIME,";

            // UDL1..MaxTrace are listed without table prefixes, so the joined tables must not
            // share those column names.
            int traces = cfg.MaxTrace(true);
            for (int n = 1; n <= traces; n++)
            {
                fullSQL = fullSQL + "UDL" + n.ToString() + ", ";
            }
            if (spc)
            {
                // DATA1..DATA{SUBSIZE} for this one record; a lookup failure (-1) is raised to 1.
                int subsize = getMaxDataColumn(partno, dateTime, cfg.GetTable(TableName.Vdata), hSIADO);
                if (subsize < 1)
                {
                    subsize = 1;
                }
                for (int n = 1; n <= subsize; n++)
                {
                    fullSQL = fullSQL + "DATA" + n.ToString() + ", ";
                }
                fullSQL = fullSQL + evt + ".LONGDESC as EVENT," + evt + ".SHORTDESC As " + VDataColumn.ShortEvent.ToString() +
                    ", " + cause + ".LONGDESC As CAUSE, " + cause + ".SHORTDESC As " + VDataColumn.ShortCause.ToString() +
                    ", " + action + ".LONGDESC As ACTIONTAKEN, " + action + ".SHORTDESC As " +
                    VDataColumn.ShortAction.ToString() + ", ";
                fullSQL = fullSQL + "SUBSIZE, " + vdata + ".RTF, " + vdata + ".VFLAGS, BYPASS, (S1 + S2 + S3 + S4 + S5 + S6 + S7 + S8) as Note FROM ";
                // The default + concatenation is swapped for Concat() on MySQL and || on Oracle.
                if (hSIADO.DBType() == DatabaseProviders.MySQL)
                {
                    fullSQL = fullSQL.Replace("(S1 + S2 + S3 + S4 + S5 + S6 + S7 + S8)", "Concat(S1,S2,S3,S4,S5,S6,S7,S8)");
                }
                else if (hSIADO.DBType() == DatabaseProviders.Oracle)
                {
                    fullSQL = fullSQL.Replace("(S1 + S2 + S3 + S4 + S5 + S6 + S7 + S8)", "(S1 || S2 || S3 || S4 || S5 || S6 || S7 || S8)");
                }
                // The auxiliary table is joined only when columns past UDL6 or DATA8 are needed,
                // which are the same limits ColumnFromAux uses.
                if (traces > 6 || subsize > 8)
                {
                    fullSQL = fullSQL + "(" + vdata + " LEFT OUTER JOIN " + vdat_aux + " ON " + vdata + ".PARTNO = " +
                        vdat_aux + ".PARTNOAUX AND " + vdata + ".DATETIME = " + vdat_aux + ".DATETIMEAUX)";
                }
                else
                {
                    fullSQL += vdata;
                }
                fullSQL = fullSQL + " LEFT OUTER JOIN " + vnote + " on " + vdata + ".PARTNO = " +
                    vnote + ".PARTNO AND " + vdata + ".DATETIME = " + vnote + ".DATETIME";
                fullSQL = fullSQL + " LEFT OUTER JOIN " + evt + " on " + vdata + ".EVENT = " +
                    evt + ".CODENUM";
                fullSQL = fullSQL + " LEFT OUTER JOIN " + cause + " on " + vdata + ".CAUSE = " +
                    cause + ".CODENUM";
                fullSQL = fullSQL + " LEFT OUTER JOIN " + action + " on " + vdata + ".ACTIONTAKEN = " +
                    action + ".CODENUM";
                fullSQL = fullSQL + " WHERE " + vdata + ".PARTNO = '" + hSIADO.FixQuotes(partno) +
                        "' AND " + vdata + ".DATETIME = '" + hSIADO.FixQuotes(dateTime) + "'";
            }
            else
            {
                fullSQL = fullSQL + vdata + ".PROCESS, " + vdata + ".SSIZE, " + vdata + ".SUMDEFECTS, " +
                      vdata + ".NCU, " + evt + ".EVENTDESCRIPTION as EVENT, " + vdata + ".EVENT As " + DDataColumn.ShortEvent.ToString();
                //if someone has a problem w/ their event codes make sure they are all saved as EVENTCHAR (not EVENT)
                fullSQL = fullSQL + ", (S1 + S2) as Note, ";
                if (hSIADO.DBType() == DatabaseProviders.MySQL)
                {
                    fullSQL = fullSQL.Replace("(S1 + S2)", "Concat(S1,S2)");
                }
                else if (hSIADO.DBType() == DatabaseProviders.Oracle)
                {
                    fullSQL = fullSQL.Replace("(S1 + S2)", "(S1 || S2)");
                }
                string dfct = cfg.GetTable(TableName.Dmdl);
                string where = " WHERE " + vdata + ".PARTNO = '" + hSIADO.FixQuotes(partno) +
                            "' AND " + vdata + ".PROCESS = '" + hSIADO.FixQuotes(process) + "' and " + vdata +
                            ".DATETIME = '" + hSIADO.FixQuotes(dateTime) + "'";
                // MaxDefectColumn returns at least 1, so the defect list always has one entry and
                // needs no trailing comma.
                int column = hSIADO.MaxDefectColumn(vdata, vdat_aux, false, where);
                for (int n = 1; n <= column; n++)
                {
                    fullSQL = fullSQL + dfct + n.ToString() + ".DESCRIPT As DEFECT" + n.ToString() + ", DEFECTCNT" + n.ToString();
                    if (n != column) { fullSQL = fullSQL + ", "; }
                }
                //FROM
                string fromSQL = " FROM ";
                if (traces > 6)
                {
                    fromSQL = fromSQL + "(" + vdata + " LEFT OUTER JOIN " + vdat_aux + " ON " + vdata + ".PARTNO = " +
                        vdat_aux + ".PARTNOAUX AND " + vdata + ".PROCESS = " + vdat_aux + ".PROCESSAUX AND " + vdata +
                        ".DATETIME = " + vdat_aux + ".DATETIMEAUX)";
                }
                else
                {
                    fromSQL += vdata;
                }
                // The defect description table is joined once per defect slot under the alias
                // table name plus n, so DEFECTIDn resolves to its own description.
                for (int n = 1; n <= column; n++)
                {
                    fromSQL = fromSQL + " LEFT OUTER JOIN " + dfct + " " + dfct + n.ToString();
                    fromSQL = fromSQL + " On DEFECTID" + n.ToString() + " = " + dfct + n.ToString() + ".DEFECTID";
                }
                // Defect events are joined on EVENTCHAR, while variable-data codes above are
                // joined on CODENUM.
                fromSQL = fromSQL + " LEFT OUTER JOIN " + evt + " on " + vdata + ".EVENT = " + evt + ".EVENTCHAR";
                fromSQL = fromSQL + " LEFT OUTER JOIN " + vnote + " on " + vdata + ".PARTNO = " + vnote +
                        ".PARTNO AND " + vdata + ".PROCESS = " + vnote + ".PROCESS AND " + vdata + ".DATETIME = " + vnote +
                        ".DATETIME";
                fullSQL += fromSQL;
                fullSQL += where;
            }
            return fullSQL;
        }

        /// <summary>
        /// MAX(SUBSIZE) for one record, or -1 when the lookup fails or finds no row.
        /// </summary>
        private static int getMaxDataColumn(string partno, string dateTime, string tbl, HSIADO hSIADO)
        {
            return hSIADO.ExecuteMaxInt("SUBSIZE", tbl, " PARTNO = '" + hSIADO.FixQuotes(partno) + "' AND DATETIME = '" + hSIADO.FixQuotes(dateTime) + "'");
        }

        /// <summary>
        /// Determine if column name indicates an auxiliary DATABASE -- column name has trailing 'AUX'
        /// </summary>
        /// <param name="c">Column heading</param>
        /// <returns></returns>
        public bool ColumnFromAux(string c)
        {
            // A trailing AUX always marks an auxiliary column, e.g. "PARTNOAUX".
            if (c.ToUpper().EndsWith("AUX")) { return (true); }
            int pos;
            // The number after UDL or DATA must be everything to the end of the name: "UDL7" and
            // "DATA9" are auxiliary, while "DATA8" is not.
            pos = c.ToUpper().IndexOf("UDL");
            if (pos > -1)
            {
                string cn = c.Substring(pos + 3);
                int n = 0;
                if (int.TryParse(cn, out n))
                {
                    if (n > 6)
                    {
                        return (true);
                    }
                }
            }
            pos = c.ToUpper().IndexOf("DATA");
            if (pos > -1)
            {
                string cn = c.Substring(pos + 4);
                int n = 0;
                if (int.TryParse(cn, out n))
                {
                    if (n > 8)
                    {
                        return (true);
                    }
                }
            }
            return false;
        }

        public int QueryTimeout
        {
            get
            {
                return (queryTimeout);
            }
        }

        /// <summary>
        /// Reflects the most recent DBType() call, not just construction.
        /// </summary>
        public bool PervasiveODBC
        {
            get
            {
                return (pervasiveODBC);
            }
        }

        /// <summary>
        /// Null when no provider could be loaded.
        /// </summary>
        public System.Data.Common.DbProviderFactory DBProvider
        {
            get { return (factory); }
        }
    }
}
