/*
 * Carries one control-limit alarm to event handlers. It holds the limit record that fired, the
 * calculated-value record it tested, and a channel index into the per-sample history arrays. The
 * timestamp, sample-value and limit-value getters read the indexed history entry when the channel
 * is inside that array. Otherwise they fall back to the record's current single value, so a
 * channel of -1 always means the latest value.
 */
using System;

namespace SelroVo
{
	public class SPCControlLimitAlarmArgs : EventArgs
	{
		#region Private/Protected Members

		internal SPCControlLimitRecord eventAlarm = null;
		internal SPCCalculatedValueRecord spcSource = null;
		internal int alarmChannel = -1;

		#endregion Private/Protected Members
		#region Private/Protected Services


		private void InitDefaults()
		{
		}
	


		/// <summary>
		/// Only checks the fields when the incoming nerror is 0; a nonzero code is returned
		/// unchanged. A null record or a negative channel yields code 2020.
		/// </summary>
		public int ErrorCheck(int nerror)
		{
			int IAns = 0;

			if (nerror == 0)
			{
				if (eventAlarm == null)
					nerror = 2020;
				else
					if (spcSource == null)
						nerror = 2020;
					else
						if(alarmChannel < 0)
							nerror = 2020;
			}
			IAns = nerror;

			return IAns;

		}


		/// <summary>
		/// Copies references, so both objects then share the same records; a null source leaves
		/// this object unchanged.
		/// </summary>
		public void Copy(SPCControlLimitAlarmArgs source)
		{
			if (source != null)
			{
				eventAlarm = source.eventAlarm;
				spcSource = source.spcSource;
				alarmChannel = source.alarmChannel;
			}

		}


		#endregion Private/Protected Services
		#region Public Methods and Constructors

		public SPCControlLimitAlarmArgs()
		{
		}

	
		public SPCControlLimitAlarmArgs(SPCCalculatedValueRecord pv, SPCControlLimitRecord alarm, int channel)
			:base()
		{
			eventAlarm = alarm;
			spcSource = pv;
			alarmChannel = channel;
		}
		#endregion Public Methods and Constructors
		#region Public Properties
		
		public SPCCalculatedValueRecord SPCSource
		{
			get
			{
				return spcSource; 
			}
			set
			{
				spcSource = value; 
			}
		}

		public SPCControlLimitRecord EventAlarm
		{
			get
			{
				return eventAlarm; 
			}
			set
			{
				eventAlarm = value; 
			}
		}

		public int AlarmChannel
		{
			get
			{
				return alarmChannel; 
			}
			set
			{
				alarmChannel = value; 
			}
		}

		/// <summary>
		/// Same field as AlarmChannel, so writing either property changes both.
		/// </summary>
		public int AlarmTimeIndex
		{
			get
			{
				return alarmChannel; 
			}
			set
			{
				alarmChannel = value; 
			}
		}

		public String AlarmMessage
		{
			get
			{
				return eventAlarm.AlarmMessage;
			}
		}
		public DateTime AlarmTimeStamp
		{
			get
			{
				ChartCalendar IAns;
				
				// Example: channel 3 with ten stored timestamps returns timeStampValues[3], while
				// channel -1 or 10 returns the chart data's current TimeStamp. Both eventAlarm and
				// its spcDataVar must be set.
				if (alarmChannel >=0 && alarmChannel <eventAlarm.spcDataVar.timeStampValues.Length)
					IAns = (ChartCalendar)eventAlarm.spcDataVar.timeStampValues[alarmChannel];
				else
					IAns = eventAlarm.spcDataVar.TimeStamp;
				return IAns.GetDateTimeValue();
			}
		}
		
		public double SampleValue
		{
			get
			{
				double IAns = 0;
				if (alarmChannel >=0 && alarmChannel <spcSource.CalculatedValues.Length)
					IAns = (double)spcSource.CalculatedValues[alarmChannel];
				else
					IAns = spcSource.CalculatedValue;
				return IAns;
			}
		}
		
		public double ControlLimitValue
		{
			get
			{
				double IAns = 0;
				if (alarmChannel >=0 && alarmChannel <eventAlarm.ControlLimitValues.Length)
					IAns = (double)eventAlarm.ControlLimitValues[alarmChannel];
				else
					IAns = eventAlarm.ControlLimitValue;
				return IAns;
			}
		}
		
		public int ControlLimitType
		{
			get
			{
				return eventAlarm.ControlLimitType;
			}
		}

		#endregion Public Properties
	}
}
