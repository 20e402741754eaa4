/*
 * Exposes the current local date and time and conversions between script date strings, date
 * components and the long database date form produced by DRANERELStrings.DateToLong. Parsing
 * without a format follows the current culture, while the overloads that take a format parse
 * exactly under en-US rules.
 */
using System;
using System.Globalization;

namespace JalleRio.Scripting.Commands
{
    public class DRANERELDatetime : CommandBase
    {
        public DRANERELDatetime(DEState state) : base(state) { }

        /// <summary>
        /// Each property reads DateTime.Now on its own, so reading year and then minute takes two
        /// separate instants; near midnight the parts can come from different days.
        /// </summary>
        public int year
        {
            get { return DateTime.Now.Year; }
        }

        public int month
        {
            get { return DateTime.Now.Month; }
        }

        public int day
        {
            get { return DateTime.Now.Day; }
        }

        public int hour
        {
            get { return DateTime.Now.Hour;  }
        }

        public int minute
        {
            get { return DateTime.Now.Minute; }
        }

        public int second
        {
            get { return DateTime.Now.Second;  }
        }

        public int millisecond
        {
            get { return DateTime.Now.Millisecond; }
        }

        public string dispdatetime()
        {
            return DateTime.Now.ToString();
        }

        public string dispdate()
        {
            return DateTime.Now.ToShortDateString();
        }
        public string disptime()
        {
            return DateTime.Now.ToShortTimeString();
        }

        public long dbdatetime()
        {
            return DRANERELStrings.DateToLong(DateTime.Now);
        }

        public string dbdatetimestr()
        {
            return dbdatetime().ToString();
        }

        /// <summary>
        /// The DateTime constructor throws ArgumentOutOfRangeException for impossible parts, such
        /// as month 13 or day 31 in April.
        /// </summary>
        public long dbdatetime(int year, int month, int day, int hour, int minute, int second, int millisecond)
        {
            DateTime date = new DateTime(year, month, day, hour, minute, second, millisecond);
            return DRANERELStrings.DateToLong(date);
        }

        public string dbdatetimestr(int year, int month, int day, int hour, int minute, int second, int millisecond)
        {
            return dbdatetime(year, month, day, hour, minute, second, millisecond).ToString();
        }

        /// <summary>
        /// A null input is turned into an empty string before parsing; StrToDate returning
        /// DateTime.MaxValue is treated as a failed parse.
        /// </summary>
        public string formatdbdate(object input, bool includedate, bool includetime)
        {
            if (input == null)
                input = "";

            DateTime dt = DRANERELStrings.StrToDate(input.ToString());
            if (dt == DateTime.MaxValue)
            {
                // WriteError throws when the state halts on errors, so the null return is reached
                // only when halting is off.
                WriteError("Invalid input DB date value");
                return null;
            }
            // When includetime is false the date alone is returned, even if includedate is also
            // false.
            if (!includetime)
                return dt.ToShortDateString();
            if (!includedate)
                return dt.ToShortTimeString();
            return dt.ToString();
        }

        public bool validate(string dtstr)
        {
            DateTime res;
            return DateTime.TryParse(dtstr, out res);
        }

        public bool validate(string dtstr, string format)
        {
            DateTime res;
            var provider = new CultureInfo("en-US");
            return DateTime.TryParseExact(dtstr, format, provider, DateTimeStyles.None, out res);
        }

        /// <summary>
        /// A failed parse gives -1 rather than null, so callers test for -1.
        /// </summary>
        public Nullable<long> format_to_db(string dtstr)
        {
            DateTime date;
            if (DateTime.TryParse(dtstr, out date))
            {
                return DRANERELStrings.DateToLong(date);
            }
            return -1;
        }

        public Nullable<long> format_to_db(string dtstr, string format)
        {
            DateTime date;
            var provider = new CultureInfo("en-US");
            if (DateTime.TryParseExact(dtstr, format, provider, DateTimeStyles.None, out date))
            {
                return DRANERELStrings.DateToLong(date);
            }
            return -1;
        }


    }
}
