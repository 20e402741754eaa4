/*
 * Holds a period with explicit start and end times and exposes them to Json.NET as JsonDate
 * objects of six integers under "clientstart" and "clientend". Each getter builds a fresh JsonDate
 * from the stored DateTime, and each setter rebuilds the DateTime from those fields. A round trip
 * therefore keeps whole seconds only: a value with 500 ms comes back with 0 ms, and DateTime.Kind
 * is lost.
 */
using Newtonsoft.Json;
using System;

namespace JalleRio.Retrieval.Data.Models
{
    public class FixedRangePeriod : Period
    {
        public DateTime start, end;
        /// <summary>
        /// Both constructors run this one, so any instance reports mode FixedRange, which
        /// Period.ConvertToPeriodStr needs to choose the 12288 form.
        /// </summary>
        public FixedRangePeriod()
        {
            this.mode = PeriodModes.FixedRange;
        }
        public FixedRangePeriod(DateTime start, DateTime end)
            : this()
        {
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// Replace makes Json.NET create a new JsonDate and pass it to the setter; if it reused the
        /// existing value instead, it would fill the throwaway object the getter returns and start
        /// would never change.
        /// </summary>
        [JsonProperty(PropertyName = "clientstart", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public JsonDate JsonStart
        {
            get
            {
                return JsonDate.FromDateTime(this.start);
            }
            set
            {
                try
                {
                    // Invalid parts such as month 13, or a null value, throw here and are rethrown
                    // as InvalidOperationException naming the start date.
                    this.start = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("The specified start date for fixed range period was incorrect: " + ex.Message);
                }
            }
        }
        [JsonProperty(PropertyName = "clientend", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public JsonDate JsonEnd
        {
            get
            {
                return JsonDate.FromDateTime(this.end);
            }
            set
            {
                try
                {
                    this.end = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("The specified end date for fixed range period was incorrect: " + ex.Message);
                }
            }
        }
    }

    public class JsonDate
    {
        public int Year, Month, Day, Hour, Minute, Second;

        public static JsonDate FromDateTime(DateTime dt)
        {
            return new JsonDate()
            {
                Year = dt.Year,
                Month = dt.Month,
                Day = dt.Day,
                Hour = dt.Hour,
                Minute = dt.Minute,
                Second = dt.Second
            };
        }
    }
}
