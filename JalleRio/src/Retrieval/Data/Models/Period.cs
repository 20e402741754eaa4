/*
 * Describes a reporting period as one of four modes and converts it to and from a four-field
 * pipe-separated string: a numeric code, a modifier, and two fields that carry dates for fixed
 * ranges. ConvertFromPeriodStr parses the string through DRANERELStrings and picks Period,
 * FixedRangePeriod, UserSelectPeriod or SpecificUserSelectPeriod by code. ConvertToPeriodStr
 * reverses that by mode, then by type and length. ConvertToFixedRange resolves a period to
 * concrete dates by handing its string and a configuration to DRANERELPeriod. Unlisted codes
 * decode as DefaultLow, and combinations without a code encode as "0|0|0|0".
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;

namespace JalleRio.Retrieval.Data.Models
{
    public class Period
    {
        /// <summary>
        /// Set by the constructors of Period and its subclasses; ConvertToPeriodStr switches on it
        /// before it looks at the runtime type.
        /// </summary>
        public PeriodModes mode;

        public Period() { }
        public Period(PeriodModes mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// Works for any mode by encoding this period with PeriodStr and reading startdatetime and
        /// enddatetime from the DRANERELPeriod built from that string and cfg; the result is always
        /// a new FixedRangePeriod.
        /// </summary>
        public FixedRangePeriod ConvertToFixedRange(DRANERELCfg cfg)
        {
            DRANERELPeriod hsiperiod = new DRANERELPeriod(cfg, this.PeriodStr);
            return new FixedRangePeriod(hsiperiod.startdatetime, hsiperiod.enddatetime);
        }

        /// <summary>
        /// Recomputed from the current fields on every read; nothing is cached.
        /// </summary>
        public String PeriodStr
        {
            get { return ConvertToPeriodStr(this); }
        }

        public enum PeriodModes
        {
            DefaultLow,
            FixedRange,
            AllDates,
            UserSelect
        }

        /// <summary>
        /// The code picks the concrete class. The two dates matter only for code 12288, and the
        /// modifier only for codes 4352 to 4355, where it carries a packed index and year. Any code
        /// not listed returns DefaultLow.
        /// </summary>
        public static Period ConvertFromPeriodStr(String periodstr)
        {
            int period_code, modifier;
            DateTime datetime1, datetime2;
            DRANERELStrings.ParsePeriodStr(periodstr, out period_code, out modifier, out datetime1, out datetime2, DateTime.MinValue);

            switch (period_code)
            {
                case 0:
                    return new Period(PeriodModes.DefaultLow);

                case 12288:
                    return new FixedRangePeriod(datetime1, datetime2);

                case 8192:
                    // Built through the parameterless constructor with mode set afterwards, which
                    // gives the same result as new Period(PeriodModes.AllDates).
                    return new Period() { mode = PeriodModes.AllDates };

                case 4096:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Current, UserSelectPeriod.Lengths.Day);
                case 4097:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Current, UserSelectPeriod.Lengths.Week);
                case 4098:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Current, UserSelectPeriod.Lengths.Month);
                case 4099:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Current, UserSelectPeriod.Lengths.Quarter);
                case 4100:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Current, UserSelectPeriod.Lengths.Year);
                case 4160:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Previous, UserSelectPeriod.Lengths.Day);
                case 4161:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Previous, UserSelectPeriod.Lengths.Week);
                case 4162:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Previous, UserSelectPeriod.Lengths.Month);
                // Codes do not follow enum order here: ThreeMonths is 4164 and Quarter is 4163, so
                // a code cannot be computed from the Lengths value. ConvertToPeriodStr repeats the
                // same pairs.
                case 4164:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Previous, UserSelectPeriod.Lengths.ThreeMonths);
                case 4163:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Previous, UserSelectPeriod.Lengths.Quarter);
                case 4165:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Previous, UserSelectPeriod.Lengths.SixMonths);
                case 4166:
                    return new UserSelectPeriod(UserSelectPeriod.Types.Previous, UserSelectPeriod.Lengths.Year);
                case 4224:
                    return new UserSelectPeriod(UserSelectPeriod.Types.EndToday, UserSelectPeriod.Lengths.Week);
                case 4225:
                    return new UserSelectPeriod(UserSelectPeriod.Types.EndToday, UserSelectPeriod.Lengths.Month);
                case 4226:
                    return new UserSelectPeriod(UserSelectPeriod.Types.EndToday, UserSelectPeriod.Lengths.Quarter);
                case 4227:
                    return new UserSelectPeriod(UserSelectPeriod.Types.EndToday, UserSelectPeriod.Lengths.Year);
                case 4288:
                    return new UserSelectPeriod(UserSelectPeriod.Types.EndNow, UserSelectPeriod.Lengths.LastNHours);
                case 4289:
                    return new UserSelectPeriod(UserSelectPeriod.Types.EndNow, UserSelectPeriod.Lengths.Day);
                case 4352:
                case 4353:
                case 4354:
                case 4355:
                    // The modifier is unpacked by SpecificFromPeriodStrSegments, which switches on
                    // these same four codes again.
                    return SpecificUserSelectPeriod.SpecificFromPeriodStrSegments(period_code, modifier);
            }

            return new Period(PeriodModes.DefaultLow);
        }
        /// <summary>
        /// Encodes by mode, then by type and length. Each break leaves the switches for a
        /// combination with no code. Examples are EndToday with Day, a UserSelect mode on an object
        /// that is not a UserSelectPeriod, or a Specific type on one that is not a
        /// SpecificUserSelectPeriod. All of these fall through to "0|0|0|0", which decodes as
        /// DefaultLow.
        /// </summary>
        public static String ConvertToPeriodStr(Period period)
        {
            switch (period.mode)
            {
                case PeriodModes.DefaultLow:
                    return "0|0|0|0";
                case PeriodModes.FixedRange:
                    // Direct cast: mode FixedRange must only be carried by FixedRangePeriod
                    // objects, otherwise this throws InvalidCastException.
                    FixedRangePeriod frp = (FixedRangePeriod)period;
                    // The dates go in fields three and four through DRANERELStrings.DateToStr, and
                    // the modifier stays 0.
                    return "12288|0|" + DRANERELStrings.DateToStr(frp.start) + "|" + DRANERELStrings.DateToStr(frp.end);
                case PeriodModes.AllDates:
                    return "8192|0|0|0";
                case PeriodModes.UserSelect:
                    UserSelectPeriod usp;
                    if ((usp = period as UserSelectPeriod) != null)
                    {
                        switch (usp.type)
                        {
                            case UserSelectPeriod.Types.Current:
                                switch (usp.length)
                                {
                                    case UserSelectPeriod.Lengths.Day:
                                        return "4096|0|0|0";
                                    case UserSelectPeriod.Lengths.Week:
                                        return "4097|0|0|0";
                                    case UserSelectPeriod.Lengths.Month:
                                        return "4098|0|0|0";
                                    case UserSelectPeriod.Lengths.Quarter:
                                        return "4099|0|0|0";
                                    case UserSelectPeriod.Lengths.Year:
                                        return "4100|0|0|0";
                                }
                                break;

                            case UserSelectPeriod.Types.Previous:
                                switch (usp.length)
                                {
                                    case UserSelectPeriod.Lengths.Day:
                                        return "4160|0|0|0";
                                    case UserSelectPeriod.Lengths.Week:
                                        return "4161|0|0|0";
                                    case UserSelectPeriod.Lengths.Month:
                                        return "4162|0|0|0";
                                    case UserSelectPeriod.Lengths.ThreeMonths:
                                        return "4164|0|0|0";
                                    case UserSelectPeriod.Lengths.Quarter:
                                        return "4163|0|0|0";
                                    case UserSelectPeriod.Lengths.SixMonths:
                                        return "4165|0|0|0";
                                    case UserSelectPeriod.Lengths.Year:
                                        return "4166|0|0|0";
                                }
                                break;

                            case UserSelectPeriod.Types.EndToday:
                                switch (usp.length)
                                {
                                    case UserSelectPeriod.Lengths.Week:
                                        return "4224|0|0|0";
                                    case UserSelectPeriod.Lengths.Month:
                                        return "4225|0|0|0";
                                    case UserSelectPeriod.Lengths.Quarter:
                                        return "4226|0|0|0";
                                    case UserSelectPeriod.Lengths.Year:
                                        return "4227|0|0|0";
                                }
                                break;

                            case UserSelectPeriod.Types.EndNow:
                                switch (usp.length)
                                {
                                    case UserSelectPeriod.Lengths.LastNHours:
                                        return "4288|0|0|0";
                                    case UserSelectPeriod.Lengths.Day:
                                        return "4289|0|0|0";
                                }
                                break;

                            case UserSelectPeriod.Types.Specific:
                                SpecificUserSelectPeriod sup;
                                if ((sup = usp as SpecificUserSelectPeriod) != null)
                                {
                                    // Puts index above bit 23 and year in the low 23 bits,
                                    // matching the decode in SpecificFromPeriodStrSegments. For
                                    // index 3 and year 5: (3 << 23) | 5 = 25165824 + 5 = 25165829,
                                    // so a quarter gives "4354|25165829|0|0". A year of 8388608 or
                                    // more would spill into the index bits and would not
                                    // round-trip.
                                    int spec = sup.index << 23 | sup.year;
                                    // Only Week, Month, Quarter and Year have codes; any other
                                    // length breaks out to the default string.
                                    switch (usp.length)
                                    {
                                        case UserSelectPeriod.Lengths.Week:
                                            return "4352|" + spec + "|0|0";
                                        case UserSelectPeriod.Lengths.Month:
                                            return "4353|" + spec + "|0|0";
                                        case UserSelectPeriod.Lengths.Quarter:
                                            return "4354|" + spec + "|0|0";
                                        case UserSelectPeriod.Lengths.Year:
                                            return "4355|" + spec + "|0|0";
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }

            //Default
            return "0|0|0|0";
        }
    }
}
