/*
 * Holds one control limit of an SPC chart and decides whether calculated values breach it. A limit
 * has a direction (lower, upper or none), a current value with an optional history list, a
 * hysteresis band, and a rule setting how many recent values are examined and how many must
 * violate. CheckAlarm and GetAlarm compare a value, or the linked calculated-value record's recent
 * values, against the limit. They store the result in alarmState and move the old result to
 * prevAlarmState, so callers can detect transitions. Constructors that take chart data link the
 * record to that data's primary calculated value.
 */
using System;
using System.Drawing;

namespace SelroVo
{
	/// <summary>
	/// Summary description for SPCControlLimitRecord.
	/// </summary>
	public class SPCControlLimitRecord :  ChartObj
	{
		/// <summary>
		/// Comparison directions stored in controlLimitType; the limit-type and alarm constants
		/// below reuse these same three values.
		/// </summary>
		public  const int SPC_GREATERTHAN_LIMIT = 2;
		public  const int SPC_LOWERTHAN_LIMIT = 1;
		public	const int SPC_NOTA_LIMIT = 0;
		/// <summary>
		/// Limit kinds the chart data creates: the target line never alarms, the lower limit alarms
		/// below, the upper limit above. The alarm types are the same directions.
		/// </summary>
		public const int SPC_CONTROL_TARGET_TYPE = SPC_NOTA_LIMIT;
		public const int SPC_LOWER_CONTROL_LIMIT_TYPE = SPC_LOWERTHAN_LIMIT;
		public const int SPC_UPPER_CONTROL_LIMIT_TYPE = SPC_GREATERTHAN_LIMIT;
		public const int ALARM_LO = SPC_LOWERTHAN_LIMIT;
		public const int ALARM_HI = SPC_GREATERTHAN_LIMIT;
		/// <summary>
		/// Rule codes for AlarmRule. SPC_WE_1 equals SPC_DEFAULT_CONTROL_RULE, so both select the
		/// single-value check. SetRuleParameters turns SPC_WE_2, SPC_WE_3 and SPC_WE_4 into a
		/// window size and a violation count.
		/// </summary>
		public	const int SPC_DEFAULT_CONTROL_RULE = 1;
		public	const int SPC_WE_0 = 0;
		public	const int SPC_WE_1 = 1;
		public	const int SPC_WE_2 = 2;
		public	const int SPC_WE_3 = 4;
		public	const int SPC_WE_4 = 8;
		public const int SPC_CUSTOM_CONTROL_RULE = 32768;
		#region Private/Protected Members
		internal int controlLimitType = SPC_GREATERTHAN_LIMIT;
		internal double controlLimitValue = 0.0;
		/// <summary>
		/// History of limit values, appended by SetControlLimitValueAndHistory and
		/// AddControlLimitHistoryValue and read by index.
		/// </summary>
		internal DoubleArray controlLimitValues = new DoubleArray();
		/// <summary>
		/// Distance back past the limit that a value must cross before an active alarm clears; only
		/// the single-value check uses it.
		/// </summary>
		internal double hysteresisValue = 0.0;
		internal bool alarmState = false;
		internal bool prevAlarmState = false;
		internal bool alarmEnable = true;
		internal bool alarmDisplay = true;
		internal Color symbolColor = Color.Green;
		internal Color textColor = Color.Black;
		internal String controlLimitText = "";
		internal String alarmMessage = "";
		internal SPCControlChartData spcDataVar = null;
		internal SPCChartObjects spcChartObject = null;
		internal SPCControlPlotObjectData spcPlotObjectData = null;
		internal int spcControlLimitIndex = 0;
		internal int calculatedValueIndex = 0;
		internal SPCCalculatedValueRecord calculatedValueSrc = null;
		/// <summary>
		/// Window size and required violation count for the multi-value check, always set as a pair
		/// by SetRuleParameters or SetCustomRuleParameters.
		/// </summary>
		internal int numberValuesInCalculation = 1;
		internal int numberValuesForRuleViolation = 1;
		internal int alarmRule = SPC_DEFAULT_CONTROL_RULE;
		/// <summary>
		/// When true, the single-value check also alarms on a value exactly equal to the limit.
		/// </summary>
		internal bool comparisonOperator = true;

		#endregion Private/Protected Members
		#region Public Methods and Constructors
		public override object Clone()
		{
			SPCControlLimitRecord IAns = new SPCControlLimitRecord();
			IAns.Copy(this);
			return IAns;

		}


	

		/// <summary>
		/// Adds ERROR_NULL_PROCESSVAR only when no earlier error was passed in, then lets the base
		/// class apply its own checks.
		/// </summary>
		public override int ErrorCheck(int nerror)
		{
			int IAns = ERROR_NONE;

			if (nerror == ERROR_NONE)
				if (spcDataVar == null)
					nerror = ERROR_NULL_PROCESSVAR;
			IAns = base.ErrorCheck(nerror);


			return IAns;

		}

		private void InitDefaults()
		{
		}
		/// <summary>
		/// Copies settings and the current alarm state. The four linked objects are only
		/// overwritten when the source's are non-null, so copying never clears an existing link.
		/// </summary>
		public void Copy(SPCControlLimitRecord source)
		{
			if (source != null)
			{
				base.Copy(source);
				controlLimitType = source.controlLimitType;
				controlLimitValue = source.controlLimitValue;
				hysteresisValue = source.hysteresisValue;
				alarmState = source.alarmState;
				alarmEnable = source.alarmEnable;
				alarmDisplay = source.alarmDisplay;
				symbolColor = source.symbolColor;
				textColor = source.textColor;
				controlLimitText = source.controlLimitText;
				alarmMessage = source.alarmMessage;
				comparisonOperator = source.comparisonOperator;
				spcControlLimitIndex = source.spcControlLimitIndex;
				if (source.spcDataVar != null)
					spcDataVar = source.spcDataVar;
				if (source.spcChartObject != null)
					spcChartObject = source.spcChartObject;
				if (source.spcPlotObjectData != null)
					spcPlotObjectData = source.spcPlotObjectData;
				if (source.calculatedValueSrc != null)
					calculatedValueSrc = source.calculatedValueSrc;


			}
		}

		/// <summary>
		/// Empties the limit history only; the current controlLimitValue is kept.
		/// </summary>
		public void Reset()
		{
			if (controlLimitValues != null)
				controlLimitValues.Clear();

		}
		/// <summary>
		/// Makes the second-to-last history entry the current limit and passes the last index to
		/// controlLimitValues.Delete. Example: history [5,6,7] sets the limit to 6 and returns 2.
		/// Needs at least two history entries.
		/// </summary>
		public int Delete()
		{
			int index = controlLimitValues.Length-1;
			controlLimitValue = (double)controlLimitValues[index-1];
			controlLimitValues.Delete(index);
			return index;
		}

		public SPCControlLimitRecord()
		{
			InitDefaults();
		}

		public SPCControlLimitRecord(SPCControlChartData processvar, int parametertype)
		{
			
			InitDefaults();
			spcDataVar = processvar;
			controlLimitType = parametertype;
			// processvar must not be null; the limit tests its primary calculated value.
			calculatedValueSrc = (SPCCalculatedValueRecord)processvar.calculatedValues[processvar.primaryCalculatedVariableIndex];
		}

		public SPCControlLimitRecord(int parametertype, double alarmlimitvalue)
		{
			
			InitDefaults();
			controlLimitType = parametertype;
			controlLimitValue = alarmlimitvalue;
			
		}

		public SPCControlLimitRecord(SPCControlChartData processvar, int parametertype, double alarmlimitvalue)
		{
			
			InitDefaults();
			spcDataVar = processvar;
			controlLimitType = parametertype;
			controlLimitValue = alarmlimitvalue;
			calculatedValueSrc = (SPCCalculatedValueRecord)processvar.calculatedValues[processvar.primaryCalculatedVariableIndex];
			
		}

		public SPCControlLimitRecord(SPCControlChartData processvar, int parametertype, double alarmlimitvalue, 
									String normalmessage, String alarmmessage)
		{
			
			InitDefaults();
			spcDataVar = processvar;
			controlLimitType = parametertype;
			controlLimitValue = alarmlimitvalue;
			controlLimitText = normalmessage;
			alarmMessage = alarmmessage;
			calculatedValueSrc = (SPCCalculatedValueRecord)processvar.calculatedValues[processvar.primaryCalculatedVariableIndex];
			
		}

		
		/// <summary>
		/// The only constructor that links a caller-given calculated-value record instead of the
		/// chart data's primary one.
		/// </summary>
		public SPCControlLimitRecord(SPCControlChartData processvar, SPCCalculatedValueRecord clr, int parametertype, double alarmlimitvalue, String normalmessage, String alarmmessage)
		{
			
			InitDefaults();
			spcDataVar = processvar;
			calculatedValueSrc = clr;
			controlLimitType = parametertype;
			controlLimitValue = alarmlimitvalue;
			controlLimitText = normalmessage;
			alarmMessage = alarmmessage;
			
		}

		public SPCControlLimitRecord(SPCControlChartData processvar, int parametertype, double alarmlimitvalue, 
									String normalmessage, String alarmmessage, double hysteresisvalue)
		{
			
			InitDefaults();
			spcDataVar = processvar;
			controlLimitType = parametertype;
			controlLimitValue = alarmlimitvalue;
			controlLimitText = normalmessage;
			alarmMessage = alarmmessage;
			hysteresisValue = hysteresisvalue;
			calculatedValueSrc = (SPCCalculatedValueRecord)processvar.calculatedValues[processvar.primaryCalculatedVariableIndex];
			
		}

		/// <summary>
		/// Counts violations among the newest numberValuesInCalculation values and alarms when the
		/// count reaches numberValuesForRuleViolation. Comparisons are strict, with no hysteresis.
		/// Example with SPC_WE_2 on an upper limit of 10 and values ...,11,9,12: two of the last
		/// three exceed 10, so it alarms. Fewer stored values than the required count returns
		/// false.
		/// </summary>
		public bool WEControlRuleCheck()
		{
			double[] CalculatedValues = calculatedValueSrc.CalculatedValues;
			double valCheck = 0.0;
			bool alarm = false;
			int numberValuesToCheck = numberValuesInCalculation;
			int sizeArray = CalculatedValues.Length;
			int ctrViolations = 0;

			if (sizeArray >= numberValuesForRuleViolation)
			{
				for (int i=0; i< Math.Min(sizeArray, numberValuesToCheck); i++)
				{
					valCheck = CalculatedValues[sizeArray-i-1];
					// Any other limit type leaves alarm false, so nothing is counted.
					if (controlLimitType == SPC_LOWERTHAN_LIMIT)
						alarm =  (valCheck < controlLimitValue);
					else if (controlLimitType == SPC_GREATERTHAN_LIMIT)
						alarm =  (valCheck > controlLimitValue);
					if (alarm)
						ctrViolations++;
				}
				if (ctrViolations >= numberValuesForRuleViolation)
					alarm=true;
				else
					alarm=false;
			}
			return alarm;
		}
		/// <summary>
		/// Same check, but it treats only the first index values as present, so it can evaluate the
		/// window ending just before position index.
		/// </summary>
		public bool WEControlRuleCheck( int index)
		{
			double[] CalculatedValues = calculatedValueSrc.CalculatedValues;
			double valCheck = 0.0;
			bool alarm = false;
			int numberValuesToCheck = numberValuesInCalculation;
			int sizeArray = index;
			int ctrViolations = 0;

			if (sizeArray >= numberValuesForRuleViolation)
			{
				for (int i=0; i< Math.Min(sizeArray, numberValuesToCheck); i++)
				{
					valCheck = CalculatedValues[sizeArray-i-1];
					if (controlLimitType == SPC_LOWERTHAN_LIMIT)
						alarm =  (valCheck < controlLimitValue);
					else if (controlLimitType == SPC_GREATERTHAN_LIMIT)
						alarm =  (valCheck > controlLimitValue);
					if (alarm)
						ctrViolations++;
				}
				if (ctrViolations >= numberValuesForRuleViolation)
					alarm=true;
				else
					alarm=false;
			}

			return alarm;
		}

		public bool CheckAlarm()
		{
			return CheckAlarm(calculatedValueSrc.CalculatedValue);
		}

		/// <summary>
		/// Single-value path with hysteresis. Example for an upper limit of 10 with hysteresis 0.5:
		/// 10 raises the alarm when comparisonOperator is true, 9.7 keeps it, and 9.4 clears it.
		/// Rules above the default use the window check on the stored values instead of newvalue.
		/// </summary>
		public bool CheckAlarm(double newvalue)
		{
			bool wealarm = false;
			int currentalarmrule = this.alarmRule;
			
			// A value rejected by ChartSupport.BGoodValue returns false and leaves both alarm
			// states untouched.
			if (!ChartSupport.BGoodValue(newvalue))  return wealarm;
			
			if (currentalarmrule > SPC_DEFAULT_CONTROL_RULE)
				wealarm = WEControlRuleCheck();
			else 
			{
				// A limit of type SPC_NOTA_LIMIT matches no case, so it never alarms and clears
				// any active alarm.
				switch (controlLimitType)
				{
					case SPC_LOWERTHAN_LIMIT:
						if (!alarmState)
						{
							if(this.comparisonOperator == true)
							{
								if (newvalue <= controlLimitValue)
									wealarm = true;
								else
									wealarm = false;
							}
							else
							{
								if (newvalue < controlLimitValue)
									wealarm = true;
								else
									wealarm = false;
							}
						}
						else
						{
							if (newvalue > (controlLimitValue+hysteresisValue))
								wealarm = false;
							else
								wealarm = true;
						}
						break;
					case SPC_GREATERTHAN_LIMIT:
						if (!alarmState)
						{
							if(this.comparisonOperator == true)
							{
								if (newvalue >= controlLimitValue)
									wealarm = true;
								else
									wealarm = false;
							}
							else
							{
								if (newvalue > controlLimitValue)
									wealarm = true;
								else
									wealarm = false;
							}
								
						}
						else
						{
							if (newvalue < (controlLimitValue-hysteresisValue))
								wealarm = false;
							else
								wealarm = true;
						}
						break;
				}
			}
			// Saving the old state first is what lets PrevAlarmState differ from AlarmState on a
			// transition.
			this.prevAlarmState = this.alarmState;
			alarmState = wealarm;
			
			return wealarm;
		}

		public bool CheckAlarm(double newvalue, int index)
		{
			bool wealarm = false;
			int currentalarmrule = this.alarmRule;
			
			if (!ChartSupport.BGoodValue(newvalue))  return wealarm;
			
			// With the default rule this delegates to CheckAlarm(newvalue), which updates the
			// states itself. That is why it returns directly instead of reaching the assignments
			// below.
			if (currentalarmrule > SPC_DEFAULT_CONTROL_RULE)
				wealarm = WEControlRuleCheck(index);
			else
				return CheckAlarm(newvalue);
			
			this.prevAlarmState = this.alarmState;
			this.alarmState = wealarm;
			
			return wealarm;
		}

		public String AlarmMessage
		{
			get
			{
				return alarmMessage; 
			}
			set
			{
				alarmMessage = value; 
			}
		}

		public String ControlLimitText
		{
			get
			{
				return controlLimitText; 
			}
			set
			{
				controlLimitText = value; 
			}
		}

		/// <summary>
		/// A disabled limit returns false without calling CheckAlarm, so alarmState and
		/// prevAlarmState keep their last values.
		/// </summary>
		public bool GetAlarm(double newvalue)
		{
			bool IAns = false;
			
			
			if(this.alarmEnable)
				IAns = this.CheckAlarm(newvalue);

			return IAns;
		}

		/// <summary>
		/// Unlike SetControlLimitValue, this also appends the value to the history;
		/// AddControlLimitHistoryValue does the same.
		/// </summary>
		public void SetControlLimitValueAndHistory(double value)
		{
			this.controlLimitValue = value;
			this.controlLimitValues.Add((double)this.controlLimitValue);
		}

		public void SetControlLimitValue(double value)
		{
			this.controlLimitValue = value;
		}

		public double GetControlLimitHistoryValue(int index)
		{
			double IAns = (double)this.controlLimitValues[index];
			return IAns;
		}

		public void SetControlLimitHistoryValue(int index, double value)
		{
			this.controlLimitValues[index] = value;
		}

		public void AddControlLimitHistoryValue(double value)
		{
			this.controlLimitValue = value;
			this.controlLimitValues.Add((double)this.controlLimitValue);
		}
		#endregion Public Methods and Constructors

		#region Public Properties

		public int ControlLimitType
		{
			get
			{
				return this.controlLimitType;
			}
			set
			{
				this.controlLimitType = value ;
			}
		}

		public double ControlLimitValue
		{
			get
			{
				return this.controlLimitValue; 
			}
			set
			{
				this.controlLimitValue = value; 
			}
		}

		public  double[] ControlLimitValues
		{
			get
			{
				return this.controlLimitValues.GetElements(); 
			}
			set
			{
				int iCount;
				// Only overwrites slots that already exist: extra input entries are ignored and
				// the history never grows here.
				for (iCount = 0; iCount < value.Length; iCount++)
				{
					if (iCount < this.controlLimitValues.Length)
						this.controlLimitValues[iCount] = value[iCount];
				}

			}
		}

		public double HysteresisValue
		{
			get
			{
				return hysteresisValue; 
			}
			set
			{
				hysteresisValue = value; 
			}
		}


		public Color SymbolColor
		{
			get
			{
				return symbolColor; 
			}
			set
			{
				symbolColor = value; 
			}
		}
		

		public SPCControlChartData SPCProcessVar
		{
			get
			{
				return spcDataVar; 
			}
			set
			{
				spcDataVar = value; 
			}
		}

		public SPCChartObjects SPCChartObject
		{
			get
			{
				return spcChartObject; 
			}
			set
			{
				spcChartObject = value; 
			}
		}

		public SPCControlPlotObjectData SPCPlotObjectData
		{
			get
			{
				return spcPlotObjectData; 
			}
			set
			{
				spcPlotObjectData = value; 
			}
		}

		public int SPCControlLimitIndex
		{
			get
			{
				return spcControlLimitIndex; 
			}
			set
			{
				spcControlLimitIndex = value; 
			}
		}

		public Color TextColor
		{
			get
			{
				return textColor; 
			}
			set
			{
				textColor = value; 
			}
		}

		public bool AlarmEnable
		{
			get
			{
				return alarmEnable; 
			}
			set
			{
				alarmEnable = value; 
			}
		}

		public bool AlarmDisplay
		{
			get
			{
				return alarmDisplay; 
			}
			set
			{
				alarmDisplay = value; 
			}
		}

		public bool AlarmState
		{
			get
			{
				return alarmState; 
			}
		}

		public bool PrevAlarmState
		{
			get
			{
				return prevAlarmState; 
			}
		}

		public SPCCalculatedValueRecord CalculatedValueSrc
		{
			get
			{
				return this.calculatedValueSrc; 
			}
			set
			{
				this.calculatedValueSrc = value; 
			}
		}

		/// <summary>
		/// Maps a rule code to a window size and violation count: 3 and 2, 5 and 4, or 8 and 8. Any
		/// code not listed, including SPC_CUSTOM_CONTROL_RULE, falls back to 1 and 1.
		/// </summary>
		internal void SetRuleParameters(int alarmrule)
		{
			switch (alarmrule)
			{
				case SPC_DEFAULT_CONTROL_RULE:
					numberValuesInCalculation = 1;
					numberValuesForRuleViolation = 1;
					break;
				case SPC_WE_2:
					numberValuesInCalculation = 3;
					numberValuesForRuleViolation = 2;
					break;
				case SPC_WE_3:
					numberValuesInCalculation = 5;
					numberValuesForRuleViolation = 4;
					break;
				case SPC_WE_4:
					numberValuesInCalculation = 8;
					numberValuesForRuleViolation = 8;
					break;
				default:
					numberValuesInCalculation = 1;
					numberValuesForRuleViolation = 1;
					break;
			}
		}

		/// <summary>
		/// Sets the custom rule code and counts directly. Setting AlarmRule afterwards would reset
		/// the counts through SetRuleParameters.
		/// </summary>
		public void SetCustomRuleParameters(int valuesincalc, int numvaluesforruleviolation)
		{
			alarmRule = SPC_CUSTOM_CONTROL_RULE;
			numberValuesInCalculation = valuesincalc;
			numberValuesForRuleViolation = numvaluesforruleviolation;
			
		}
		
		
		public int AlarmRule
		{
			get
			{
				return alarmRule; 
			}
			// The counts are recomputed on every set, so custom counts must be applied with
			// SetCustomRuleParameters after this.
			set
			{
				alarmRule = value;
				this.SetRuleParameters(alarmRule);
			}
		}

		public bool ComparisonOperator
		{
			get
			{
				return comparisonOperator; 
			}
			set
			{
				comparisonOperator = value;
			}
		}
#endregion Public Properties
	}
}
