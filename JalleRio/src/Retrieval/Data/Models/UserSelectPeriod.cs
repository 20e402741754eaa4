/*
 * Describes user-selected periods as a Types value plus a Lengths value. Every constructor chains
 * to the parameterless one, so mode is always UserSelect. The specific subclass also carries an
 * index and a year, which it decodes from the packed modifier that Period.ConvertToPeriodStr
 * writes.
 */
using Newtonsoft.Json;
using System;

namespace JalleRio.Retrieval.Data.Models
{
    public class UserSelectPeriod : Period
    {
        public enum Types
        {
            Current,
            Previous,
            EndToday,
            EndNow,
            Specific
        }

        public enum Lengths
        {
            LastNHours,
            Day,
            Week,
            Month,
            ThreeMonths,
            Quarter,
            SixMonths,
            Year
        }

        public Types type;
        public Lengths length;

        public UserSelectPeriod(Types type, Lengths length)
            : this()
        {
            this.type = type;
            this.length = length;
        }

        public UserSelectPeriod()
        {
            this.mode = PeriodModes.UserSelect;
        }
    }


    public class SpecificUserSelectPeriod : UserSelectPeriod
    {
        public int index;
        public int year;

        /// <summary>
        /// Defaults to length Week, with index and year both 0.
        /// </summary>
        public SpecificUserSelectPeriod()
            : base(Types.Specific, Lengths.Week)
        { }
        public SpecificUserSelectPeriod(Lengths length, int index, int year)
            : base(Types.Specific, length)
        {
            this.index = index;
            this.year = year;
        }

        public bool currentyear { get { return year == 0; } }

        /// <summary>
        /// Reverses the packing in Period.ConvertToPeriodStr: index is spec &gt;&gt; 23 and year is
        /// the low 23 bits. For 25165829, index = 3 and year = 25165829 - 25165824 = 5. A spec
        /// below 8388608 gives index 0 and year = spec. Codes other than 4352 to 4355 return a
        /// DefaultLow Period, not a SpecificUserSelectPeriod.
        /// </summary>
        public static Period SpecificFromPeriodStrSegments(int period, int spec)
        {
            int index = 0;
            int year;

            //Get Index out of higher bits and year out of lower
            if (spec >> 23 > 0)
            {
                index = spec >> 23;
                year = spec - (index << 23);
            }
            else
            {
                year = spec;
            }

            switch (period)
            {
                case 4352:
                    return new SpecificUserSelectPeriod(Lengths.Week, index, year);
                case 4353:
                    return new SpecificUserSelectPeriod(Lengths.Month, index, year);
                case 4354:
                    return new SpecificUserSelectPeriod(Lengths.Quarter, index, year);
                case 4355:
                    return new SpecificUserSelectPeriod(Lengths.Year, index, year);
            }

            return new Period(PeriodModes.DefaultLow);
        }
    }
}
