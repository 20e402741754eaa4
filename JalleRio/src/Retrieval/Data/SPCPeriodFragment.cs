/*
 * Builds where fragments on the DATETIME column of either the SPC data table or the DMS data
 * table, chosen by the spc flag. PeriodFragment turns a period string or a multi-date into SQL
 * once, at construction, and qualifies the bare column with the table name. ExactDateTimeFragment
 * builds an equality test on one date and time each time Emit is called.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Linq;

namespace JalleRio.Retrieval.Data
{
    public class PeriodFragment : IDataWhereFragment
    {
        private readonly DRANERELCfg cfg;

        private readonly string sql;

        public PeriodFragment(DRANERELCfg cfg, bool spc, MultDate date)
        {
            this.cfg = cfg;

            // The multi-date supplies its own SQL; only the column name is qualified here.
            this.sql = FormatDTField(cfg, spc, date.Sql);
        }
        public PeriodFragment(DRANERELCfg cfg, bool spc, Period period, DateTime? now=null) : this(cfg, spc, period?.PeriodStr, now)
        {
            // this constructor allows for null period
        }
        public PeriodFragment(DRANERELCfg cfg, bool spc, string periodstr, DateTime? now=null)
        {
            if (string.IsNullOrEmpty(periodstr))
            {
                throw new ArgumentNullException(nameof(periodstr));
            }

            // A colon marks a multi-date string, which only the MultDate constructor handles.
            if (periodstr.Contains(":"))
            {
                throw new ArgumentException("This period is for a multi-date, which cannot be represented by a single period fragment");
            }

            this.cfg = cfg;

            // Relative periods are resolved against now at construction, so the SQL does not
            // change when the fragment is emitted later; passing now pins the result.
            if (!now.HasValue)
            {
                now = DateTime.Now;
            }

            var parsed = new DRANERELPeriod(cfg, periodstr, now.Value);

            this.sql = FormatDTField(cfg, spc, parsed.PeriodSQL());
        }

        private static string FormatDTField(DRANERELCfg cfg, bool spc, string sql)
        {
            if (!string.IsNullOrEmpty(sql))
            {
                TableName tn = spc ? TableName.Data : TableName.Dmsdata;
                string dtField = string.Format("{0}.DATETIME", cfg.GetTable(tn));
                // Every bare DATETIME is prefixed with the table, so for table T "DATETIME >= 'x'"
                // becomes "T.DATETIME >= 'x'"; text that already contains the qualified name is
                // left as it is, so it is not prefixed twice.
                if (!sql.Contains(dtField))
                {
                    sql = sql.Replace("DATETIME", dtField);
                }
            }
            return sql;
        }

        public bool NeedAux => false;

        public string Emit()
        {
            return this.sql;
        }
    }

    public class ExactDateTimeFragment : IDataWhereFragment
    {
        private readonly DRANERELCfg cfg;

        private readonly bool spc;

        private readonly DateTime datetime;

        public ExactDateTimeFragment(DRANERELCfg cfg, bool spc, DateTime datetime)
        {
            this.cfg = cfg;

            this.spc = spc;

            this.datetime = datetime;
        }

        public bool NeedAux => false;

        public string Emit()
        {
            TableName tn = spc ? TableName.Data : TableName.Dmsdata;
            // The date is formatted with DateToStr and truncated according to the showtime setting
            // before it is compared for equality.
            string sql = string.Format("{0}.DATETIME = '{1}'", cfg.GetTable(tn), DRANERELStrings.GetTruncatedDBDateTime(DRANERELStrings.DateToStr(datetime), cfg.GetInt(CfgItem.showtime)));
            return sql;
        }
    }
}
