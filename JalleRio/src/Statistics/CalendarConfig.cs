/*
 * Holds calendar, shift and time-window settings as public fields with built-in defaults, and
 * builds a filled instance from a DRANERELCfg store. LoadDefaults assigns every field from
 * configuration, so the initializer values matter only for instances created directly with new.
 */
using System;
using System.Linq;

namespace JalleRio.Statistics
{
    public class CalendarConfig
    {
        public int DefaultLowSubtract = 0;
        public int LastNHours = 8;
        public LowDateMode LowDateMode = LowDateMode.Fixed;
        public TimeResolution TimeResolution = TimeResolution.Hundredth;
        public CalendarMode Mode = CalendarMode.Gregorian;
        public DateTime FiscalStartDate = new DateTime(DateTime.Now.Year, 1, 1);
        public DateTime DefaultLow = DateTime.MinValue;
        public int DaysInFirstWeek = 7;
        public string[] Shifts = { "3", "1", "2" };
        public TimeSpan PeriodOffset = TimeSpan.Zero;
        public int FirstDayOfWeek = 0; //Sunday is common, Saturday could also be used

        /// <summary>
        /// Integer division of a 24-hour day by the shift count: three shifts give 8, and five give
        /// 4 with the remainder dropped. Shifts must not be empty.
        /// </summary>
        public int ShiftDuration { get { return 24 / Shifts.Length; } }

        public static CalendarConfig LoadDefaults(DRANERELCfg cfg)
        {
            return new CalendarConfig
            {
                Mode = (CalendarMode)cfg.GetInt(CfgItem.calendarmode),
                FiscalStartDate = cfg.GetDate(CfgItem.fiscalstartdate),
                DaysInFirstWeek = cfg.GetInt(CfgItem.fiscalfirstweek),
                Shifts = cfg.GetStr(CfgItem.oeeshiftseq).Select(x=> x.ToString()).ToArray(),
    
                //old Helper Methods
                PeriodOffset = TimeSpan.FromMinutes(cfg.GetInt(CfgItem.periodoffset)),
                TimeResolution = (TimeResolution)cfg.GetInt(CfgItem.showtime),
                DefaultLow = cfg.GetDate(CfgItem.defaultlowdate),
                LowDateMode = (LowDateMode)cfg.GetInt(CfgItem.lowdatemode),
                LastNHours = cfg.GetInt(CfgItem.lasthr),
                DefaultLowSubtract = cfg.GetInt(CfgItem.subtrdateval),
                FirstDayOfWeek = cfg.GetInt(CfgItem.firstdayofweek)
                
            };
        }
        
    }
}
