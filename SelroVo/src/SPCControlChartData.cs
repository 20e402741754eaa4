/*
 * Holds the data for one statistical process control chart. It keeps one sampled value record per
 * sample row, a set of calculated value records and a list of control limit records, plus
 * per-record histories of time stamps, batch numbers, notes, note colours, subgroup sizes and
 * alarm codes. The constructors choose a layout through InitializeSPCChart, which hands off to the
 * range, misc or defective initializer to build those record lists. Each AddNewSampleRecord
 * overload appends to every history, fills the sample rows, updates the calculated values, records
 * the limit history, increments currentNumberRecords and then may append one CSV log row.
 * GetPrimaryControlLimits and GetSecondaryControlLimits derive a target and limits from the
 * statistics collected so far through SPCControlParameters. The data log methods write a prefix
 * row, an optional user string row, a heading row and record rows, and the read methods parse them
 * back in that order.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Data;
using System.IO;
using JalleRio;

namespace SelroVo
{
	/// <summary>
	/// SPCControlChartData.  Class var definitions.
	/// </summary>
	public class SPCControlChartData : ChartObj
	{
		/// <summary>
		/// Chart type codes. Variable charts sit below 20 and attribute (defect) charts at 20 and
		/// above; the add-record overloads that take an x value rely on that split.
		/// </summary>
		public const int CUSTOM_VARIABLE_CONTROL_CHART = 0;
		/// <summary>
		/// The mean/range code 1 is also the fallback layout for unknown codes and the type the
		/// parameterless constructor builds.
		/// </summary>
		public const int MEAN_RANGE_CHART = 1;
		public const int MEDIAN_RANGE_CHART = 2;
		public const int MEAN_SIGMA_CHART = 3;
		public const int MEAN_VARIANCE_CHART = 4;
		public const int INDIVIDUAL_RANGE_CHART = 5;
		/// <summary>
		/// Each add-record overload compares spcChartType with this code to refresh
		/// sampleSubgroupSize_VSS from the length of each incoming sample array.
		/// </summary>
		public const int MEAN_SIGMA_CHART_VSS = 6;
		/// <summary>
		/// Codes 10 to 12 are the charts that InitializeMiscCharts builds, each with one chart and
		/// a target, lower and upper limit.
		/// </summary>
		public const int EWMA_CHART = 10;
		public const int MA_CHART = 11;
		public const int TABCUSUM_CHART = 12;
		public const int CUSTOM_ATTRIBUTE_CONTROL_CHART = 20;
		public const int PERCENT_DEFECTIVE_PARTS_CHART = 21;
		public const int FRACTION_DEFECTIVE_PARTS_CHART = 22;
		public const int NUMBER_DEFECTIVE_PARTS_CHART = 23;
		public const int NUMBER_DEFECTS_CHART = 24;
		public const int NUMBER_DEFECTS_PERUNIT_CHART = 25;
		/// <summary>
		/// The VSS attribute types pass sampleSubgroupSize_VSS, not sampleSubgroupSize, to their
		/// limit formulas in GetPrimaryControlLimits.
		/// </summary>
		public const int FRACTION_DEFECTIVE_PARTS_CHART_VSS = 26;
		public const int NUMBER_DEFECTS_PERUNIT_CHART_VSS = 27;
		public const int PERCENT_DEFECTIVE_PARTS_CHART_VSS = 28;

		/// <summary>
		/// Indexes into controlLimitValues. Each chart uses a target, lower and upper triple, so
		/// slot 3k is a target, 3k+1 a lower limit and 3k+2 an upper limit.
		/// </summary>
		public const int SPC_PRIMARY_CONTROL_TARGET = 0;
		public const int SPC_PRIMARY_LOWER_CONTROL_LIMIT = 1;
		public const int SPC_PRIMARY_UPPER_CONTROL_LIMIT = 2;
		public const int SPC_SECONDARY_CONTROL_TARGET = 3;
		public const int SPC_SECONDARY_LOWER_CONTROL_LIMIT = 4;
		public const int SPC_SECONDARY_UPPER_CONTROL_LIMIT = 5;
		public const int SPC_TERTIARY_CONTROL_TARGET = 6;
		public const int SPC_TERTIARY_LOWER_CONTROL_LIMIT = 7;
		public const int SPC_TERTIARY_UPPER_CONTROL_LIMIT = 8;

		/// <summary>
		/// Two named states, 0 and 1; nothing in this class branches on them.
		/// </summary>
		public const int DATAGRID_OFF = 0;
		public const int DATAGRID_ON = 1;

		/// <summary>
		/// Bit flags that pick which sections a data log row holds. They are tested with bitwise
		/// AND, so they can be combined freely; the values are not in ascending order of the
		/// columns written.
		/// </summary>
		public const int DATALOG_FILE_BATCH_NUMBER = 1;
		/// <summary>
		/// The batch number and time stamp bits lead each row when set, in the same order in
		/// headings, record rows and the read path.
		/// </summary>
		public const int DATALOG_FILE_TIME_STAMP = 2;
		public const int DATALOG_FILE_SAMPLED_VALUES = 4;
		public const int DATALOG_FILE_CALCULATED_VALUES = 8;
		/// <summary>
		/// Each section of a row is tested on its own bit, so clearing this one drops the limit
		/// columns from both the headings and every record row.
		/// </summary>
		public const int DATALOG_FILE_CONTROL_LIMIT_VALUES = 64;
		public const int DATALOG_FILE_NOTES = 16;
		public const int DATALOG_FILE_COLUMN_HEADS = 32;
		public const int DATALOG_FILE_PROCESS_CAPABILITY_VALUES = 128;
		public const int DATALOG_USER_STRING = 256;
		/// <summary>
		/// A set bit suppresses the prefix row. The single-argument read path parses a prefix row
		/// unconditionally, so a log written with this bit must be read through the overload that
		/// takes the counts.
		/// </summary>
		public const int NO_DATALOG_FILE_PREFIX = 512;
		/// <summary>
		/// All low 28 bits set. This includes NO_DATALOG_FILE_PREFIX (512), so a log written with
		/// these flags carries no prefix row.
		/// </summary>
		public const int DATALOG_FILE_ALL = 268435455;

		/// <summary>
		/// Starts at -1 and is read and written only through the ClickIndex property here.
		/// </summary>
		internal int clickIndex = -1;
		/// <summary>
		/// Here the sample subgroup size is taken from numsamplecategories. InitDefaults runs
		/// first, while the other constructors run it after chart setup.
		/// </summary>
		public SPCControlChartData(int charttype,int numsamplecategories,int numrecordsperchart,int timeincrementminutes)
		{
			// InitDefaults sets only the CSV time format, so running it before the layout is built
			// has no effect on the records created.
			InitDefaults();

			// numsamplecategories is passed twice, once as the number of rows and once as the
			// subgroup size, and the integer minutes are widened to double.
			InitializeSPCChart(charttype,numsamplecategories,numrecordsperchart,numsamplecategories,(double)timeincrementminutes);
		}
		public SPCControlChartData(int charttype,int numsamplecategories,int numrecordsperchart,StringArray samplerowheadstrings,int samplesize,double timeincrementminutes)
		{
			// Row headers must be in place before InitializeSPCChart, because the init methods
			// read one header per sample category.
			sampleRowHeaderStrings = (StringArray)samplerowheadstrings.Clone();

			InitializeSPCChart(charttype,numsamplecategories,numrecordsperchart,samplesize,timeincrementminutes);

			// The layout is already complete at this point, and InitDefaults touches only the data
			// log time format.
			InitDefaults();

		}
		/// <summary>
		/// Same as the header-string form, but the row headers stay as the empty field default.
		/// </summary>
		public SPCControlChartData(int charttype,int numsamplecategories,int numrecordsperchart,int samplesize,double timeincrementminutes)
		{
			// The layout is built from the arguments before InitDefaults sets the data log time
			// format.
			InitializeSPCChart(charttype,numsamplecategories,numrecordsperchart,samplesize,timeincrementminutes);

			InitDefaults();
		}
		public SPCControlChartData()
		{
			// The parameterless form sets up a mean/range chart with the field defaults. Clone
			// depends on it before calling Copy.
			InitializeSPCChart(1);
			
			// Running after InitializeSPCChart(1) leaves the mean/range layout in place and sets
			// only the log time format.
			InitDefaults();
		}



		/// <summary>
		/// Shared by every constructor to give dataLogCSV its default time stamp format.
		/// </summary>
		void InitDefaults()
		{
			// Only the CSV object held at this moment gets the format; DataLogFileOpenForWrite can
			// later swap in another CSV instance.
			dataLogCSV.TimeDateFormatString = defaultTimeStampTimeFormatString;
		}



		/// <summary>
		/// Deep-copies the collections the source owns, so edits to the copy do not reach the
		/// source. sampleRowHeaderStrings and the scalar fields are shared or copied by value; a
		/// null source leaves this object unchanged.
		/// </summary>
		public void Copy(SPCControlChartData source)
		{
			// Every assignment sits inside this check, so Copy(null) is a no-op and raises no
			// exception.
			if(source != null)
			{
				// BaseClass Stuff

				base.Copy(source);

				// Counts and sizes are plain values; they must match the record lists copied
				// further down, since the add and log methods index those lists by these counts.
				currentNumberRecords = source.currentNumberRecords;
				numRecordsPerChart = source.numRecordsPerChart;
				sampleSubgroupSize = source.sampleSubgroupSize;
				sampleSubgroupSize_VSS = source.sampleSubgroupSize_VSS;
				numSampleCategories = source.numSampleCategories;
				numCalculatedValues = source.numCalculatedValues;
				numProcessCapabilityValues = source.numProcessCapabilityValues;
				numControlLimitValues = source.numControlLimitValues;
				numControlCharts = source.numControlCharts;
				timeIncrementMinutes = source.timeIncrementMinutes;
				// The data table window indexes are copied as numbers; the DataTable object itself
				// is not assigned here, so the copy keeps its own.
				datatableStartIndex = source.datatableStartIndex;
				datatableStopIndex = source.datatableStopIndex;

				// The calendars are cloned because a shared instance would let a later edit to one
				// chart move the other's start time.
				chartStartTime = (ChartCalendar)source.chartStartTime.Clone();
				// The data grid cells are strings and are immutable, so sharing the references is
				// the same as copying them.
				dataGridR1C1 = source.dataGridR1C1;
				dataGridR1C2 = source.dataGridR1C2;
				dataGridR1C3 = source.dataGridR1C3;
				dataGridR2C1 = source.dataGridR2C1;
				dataGridR2C2 = source.dataGridR2C2;
				dataGridR2C3 = source.dataGridR2C3;
				dataGridR3C1 = source.dataGridR3C1;
				dataGridR3C2 = source.dataGridR3C2;
				dataGridR3C3 = source.dataGridR3C3;
				dataGridR4C1 = source.dataGridR4C1;
				dataGridR4C2 = source.dataGridR4C2;
				dataGridR4C3 = source.dataGridR4C3;
				// notesMessage is a single string separate from the per-record notesString history
				// copied below.
				notesMessage = source.notesMessage;
				// Unlike the histories below, this is the same StringArray instance, so
				// SetSampleRowHeaderString on either chart writes into the list both share.
				sampleRowHeaderStrings = source.sampleRowHeaderStrings;
				defectiveDecimalPrecision = source.defectiveDecimalPrecision;
				processCapabilityDecimalPrecision = source.processCapabilityDecimalPrecision;
				calculatedValueDecimalPrecision = source.calculatedValueDecimalPrecision;


				// Each per-record history is cloned into a new list, so appending a record to one
				// chart does not lengthen the other chart's histories.
				notesString = (StringArray)source.notesString.Clone();
				notesColor = (ArrayList)source.notesColor.Clone();
				axisUserDefinedStrings = (StringArray)source.axisUserDefinedStrings.Clone();
				// The stored time stamp history and the latest timeStamp are cloned separately,
				// keeping them distinct objects as the add methods do.
				timeStampValues = (TimeArray)source.timeStampValues.Clone();
				timeStamp = (ChartCalendar)source.timeStamp.Clone();
				groupNumberValues = (DoubleArray)source.groupNumberValues.Clone();
				// The subgroup size history is needed by IsSampledValueValid, so it must stay the
				// same length as the other per-record lists.
				numberSamplesPerSubgroup = (IntArray)source.numberSamplesPerSubgroup.Clone();

				// The record objects are cloned one by one, so samples added to the copy do not
				// reach the source's records.
				sampledValues = new ArrayList();
				foreach(SPCSampledValueRecord record in source.sampledValues) sampledValues.Add(record.Clone());
				calculatedValues = new ArrayList();
				foreach(SPCCalculatedValueRecord record in source.calculatedValues) calculatedValues.Add(record.Clone());
				processCapabilityValues = new ArrayList();
				foreach(SPCProcessCapabilityRecord record in source.processCapabilityValues) processCapabilityValues.Add(record.Clone());
				// The process capability limits are plain doubles copied by value.
				processCapabilityUSLValue = source.processCapabilityUSLValue;
				processCapabilityLSLValue = source.processCapabilityLSLValue;


				// A limit record's Copy leaves out its history and rule window and keeps its links
				// to the source, so those are set here to this chart and its calculated values.
				controlLimitValues = new ArrayList();
				foreach(SPCControlLimitRecord record in source.controlLimitValues)
				{
					// Clone gives a new limit object; the lines that follow supply the parts that
					// clone does not carry over.
					SPCControlLimitRecord limitcopy = (SPCControlLimitRecord)record.Clone();
					// The history gets its own DoubleArray, so values recorded on the copy later
					// do not grow the source's history.
					limitcopy.controlLimitValues = (DoubleArray)record.controlLimitValues.Clone();
					limitcopy.alarmRule = record.alarmRule;
					// The rule window settings are copied as values so the copy applies the same
					// alarm rules as the source.
					limitcopy.numberValuesInCalculation = record.numberValuesInCalculation;
					limitcopy.numberValuesForRuleViolation = record.numberValuesForRuleViolation;
					// A limit owned by some other chart keeps that owner; only limits owned by the
					// source are repointed to this object.
					if(record.spcDataVar == source) limitcopy.spcDataVar = this;
					// The linked calculated record is found by position: IndexOf gives its slot in
					// the source list, and the record at that slot in the new list is used. An
					// IndexOf result of -1 leaves whatever link the clone carried.
					int calcindex = source.calculatedValues.IndexOf(record.calculatedValueSrc);
					// This works only because the calculated records were cloned earlier in the
					// same order as the source list.
					if(calcindex >= 0) limitcopy.calculatedValueSrc = (SPCCalculatedValueRecord)calculatedValues[calcindex];
					controlLimitValues.Add(limitcopy);
				}
				// The chart type is copied as a code; the record lists above already describe that
				// layout, so no initializer runs.
				spcChartType = source.spcChartType;

				// These indexes point into calculatedValues, which the copy now holds in the same
				// order as the source.
				primaryCalculatedVariableIndex = source.primaryCalculatedVariableIndex;
				secondaryCalculatedVariableIndex = source.secondaryCalculatedVariableIndex;

				// The CSV formatter is cloned, so changing the time format on the copy does not
				// change the source's log output.
				dataLogCSV = (CSV)source.dataLogCSV.Clone();
				dataLogFilename = source.dataLogFilename;
				dataLogFlags = source.dataLogFlags;
				dataLogEnable = source.dataLogEnable;
				// Copying dataLogEnable and dataLogInitialized with the same file name means a
				// clone with logging on appends its own records to the source's log file.
				dataLogInitialized = source.dataLogInitialized;
				fileRevisionLevel = source.fileRevisionLevel;
				dataLogUserString = source.dataLogUserString;
				

				autoLogAlarmsAsNotes = source.autoLogAlarmsAsNotes;
				// The alarm histories are cloned lists, one entry per record, kept in step with
				// the other per-record histories.
				primaryControlLimitAlarms = (IntArray)source.primaryControlLimitAlarms.Clone();
				secondaryControlLimitAlarms = (IntArray)source.secondaryControlLimitAlarms.Clone();

				// EWMA

				ewma_Lambda = source.ewma_Lambda;
				// The EWMA settings are copied as fields; the calculated records cloned above keep
				// whatever values they carried.
				ewma_UseSSLimits = source.ewma_UseSSLimits;
				ewma_StartingValue = source.ewma_StartingValue;

				// updateIndex feeds the EWMA limit formula and caps the MA window, so the copy
				// computes the same limits as the source.
				updateIndex = source.updateIndex;

				// MA
				ma_w = source.ma_w;

				// CUMSUM
				processMean = source.processMean;
				// The override flags decide whether the limit methods use processMean and
				// processSigma or the sampled statistics, so they travel with the values.
				processMeanOverride = source.processMeanOverride;
				processSigma = source.processSigma;
				processSigmaOverride = source.processSigmaOverride;
				cusumKValue = source.cusumKValue;
				cusumHValue = source.cusumHValue;

				autoLogAlarmsAsNotes = source.autoLogAlarmsAsNotes;
				// trainingMode is copied last; AssumeTrainingMode reads it on the copy as on the
				// source.
				trainingMode = source.trainingMode;

			}

		}

		/// <summary>
		/// Returns an object so it matches the base override; callers cast the result back to
		/// SPCControlChartData.
		/// </summary>
		public override object Clone()
		{

			// A default chart is built first and then overwritten by Copy. Any state that Copy
			// does not assign keeps the mean/range defaults.
			SPCControlChartData clonedata = new SPCControlChartData();

			// Copy replaces the constructor's record lists with copies of this chart's lists. Tool
			// tip objects, dataTable and the label dictionaries are not assigned by Copy, so the
			// clone keeps fresh ones of its own.
			clonedata.Copy(this);

			return (object)clonedata;
		}



		/// <summary>
		/// Reorders control limit records in place by ascending ControlLimitValue. Lists with fewer
		/// than two entries are returned untouched.
		/// </summary>
		public void SortAlarmObjectsByValue(ArrayList sortarray)
		{
			// The count is read before the early return, so an empty or one-item list still
			// allocates a key array of that size.
			int numentries = sortarray.Count;
			// One key per slot holds the record's original position and its current limit value.
			AlarmSort[] sortkeys = new AlarmSort[numentries];
			SPCControlLimitRecord limitrecord = null;

			// With zero or one entry there is nothing to reorder.
			if(numentries < 2)return;

			// Keys are built from ControlLimitValue at the time of the call, so a later change to
			// a limit does not reorder the list by itself.
			for(int i = 0; i < numentries; i++)
			{
				limitrecord = (SPCControlLimitRecord)sortarray[i];
				// A null entry gets no key, leaving sortkeys[i] null.
				if(limitrecord != null)
					sortkeys[i] = new AlarmSort(i, limitrecord.ControlLimitValue);
			}

			// Array.Sort is not a stable sort, so records with equal limit values may come out in
			// either order.
			Array.Sort<AlarmSort>(sortkeys);

			// The backup is needed because sortarray is overwritten while it is still being read
			// from.
			ArrayList backstore = (ArrayList)sortarray.Clone();

			// Trace: values 5, 1, 3 at slots 0, 1, 2 sort to keys (1, slot 1), (3, slot 2), (5,
			// slot 0), so the list becomes records 1, 2, 0.
			for(int i = 0; i < numentries; i++)
			{
				// IndexKey is the original slot, so the record is fetched from the untouched
				// backup rather than from the list being rewritten.
				int key = sortkeys[i].IndexKey;
				// A null in the backup leaves whatever record is already at slot i.
				limitrecord = (SPCControlLimitRecord)backstore[key];
				if(limitrecord != null)
					sortarray[i] = (object)limitrecord;
			}
		}



		/// <summary>
		/// Maps an alarm state change to a notation code. Entering the alarm gives ALARM, staying
		/// in it gives CONTINUING, leaving it gives CLEAR, and staying clear gives NO_CHANGE. An
		/// alarm type other than LO or HI always yields NO_CHANGE.
		/// </summary>
		int CalcAlarmTransition(int alarmtype,bool alarmstate,bool prevalarmstate)
		{
			
			// The default covers an alarm type that is neither LO nor HI, and the case where an
			// inactive alarm was also inactive before.
			int i = ChartObj.ALARM_NOTATION_NO_CHANGE;

			// The alarm state picks between the set and clear branches; the alarm type then picks
			// LO or HI codes.
			if(alarmstate == true)
			{
				if(alarmtype == SPCControlLimitRecord.ALARM_LO)
				{
					// A true state that differs from the previous state means the previous state
					// was false, which is an edge into the alarm.
					if(alarmstate != prevalarmstate)i = ChartObj.ALARM_NOTATION_LO_ALARM;
					else i = ChartObj.ALARM_NOTATION_LO_CONTINUING;
				}
				else if(alarmtype == SPCControlLimitRecord.ALARM_HI)
				{
					// Trace: HI type, state true, previous true gives HI_CONTINUING; previous
					// false gives HI_ALARM.
					if(alarmstate != prevalarmstate)i = ChartObj.ALARM_NOTATION_HI_ALARM;
					else i = ChartObj.ALARM_NOTATION_HI_CONTINUING;
				}
			}
			else
			{
				// In this branch the state is false, so a differing previous state means the alarm
				// has just cleared.
				if(alarmtype == SPCControlLimitRecord.ALARM_LO)
				{
					// Trace: LO type, state false, previous true gives LO_CLEAR; previous false
					// gives NO_CHANGE.
					if(alarmstate != prevalarmstate)i = ChartObj.ALARM_NOTATION_LO_CLEAR;
					else i = ChartObj.ALARM_NOTATION_NO_CHANGE;
				}
				else if(alarmtype == SPCControlLimitRecord.ALARM_HI)
				{
					if(alarmstate != prevalarmstate)i = ChartObj.ALARM_NOTATION_HI_CLEAR;
					else i = ChartObj.ALARM_NOTATION_NO_CHANGE;
				}
			}
			// The value is one of the ChartObj notation codes and can be passed to
			// TransitionEventCondition.
			return i;
		}


		/// <summary>
		/// True only for edges, meaning an alarm set or an alarm cleared. Continuing and unchanged
		/// states return false.
		/// </summary>
		public virtual bool TransitionEventCondition(int transitionevent)
		{

			// Virtual, so a subclass can widen the set of events that count.
			bool inNotationSegmentState = false;

			// Four of the codes count: LO_ALARM, LO_CLEAR, HI_ALARM and HI_CLEAR; the continuing
			// codes and NO_CHANGE return false.
			if((transitionevent == ALARM_NOTATION_LO_ALARM) ||
				(transitionevent == ALARM_NOTATION_LO_CLEAR) ||
				(transitionevent == ALARM_NOTATION_HI_ALARM) ||
				(transitionevent == ALARM_NOTATION_HI_CLEAR))inNotationSegmentState = true;

			return inNotationSegmentState;
		}


		/// <summary>
		/// Chart position 0 is the primary chart and 1 is the secondary chart. A null record or a
		/// record with no chart object counts as neither.
		/// </summary>
		internal bool IsPrimaryChartAlarm(int num)
		{
			// num must be a valid slot in controlLimitValues; the ArrayList indexer throws
			// ArgumentOutOfRangeException otherwise.
			SPCControlLimitRecord limitobj = (SPCControlLimitRecord)controlLimitValues[num];

			bool isresult = false;

			// Both checks are needed because a limit record may not yet be attached to a chart
			// object.
			if((limitobj != null) && (limitobj.spcChartObject != null))
			{
				// The position is read from the chart object that the limit is drawn on, not from
				// the limit's slot in the list.
				if(limitobj.spcChartObject.chartPosition == 0)
					isresult = true;
			}

			return isresult;
		}

		/// <summary>
		/// Mirrors IsPrimaryChartAlarm, but matches chart position 1.
		/// </summary>
		internal bool IsSecondaryChartAlarm(int num)
		{
			SPCControlLimitRecord limitobj = (SPCControlLimitRecord)controlLimitValues[num];

			bool isresult = false;

			if((limitobj != null) && (limitobj.spcChartObject != null))
			{
				// A record attached to any other position, or to no chart, returns false.
				if(limitobj.spcChartObject.chartPosition == 1)
					isresult = true;
			}

			return isresult;

		}



		/// <summary>
		/// Builds the sample rows, calculated values and nine control limit records for the
		/// variable charts. sampleRowHeaderStrings needs at least numSampleCategories entries, or
		/// the indexer is read past its length.
		/// </summary>
		private void InitializeRangeChart(int charttype)
		{

			// The value here is overwritten by each branch below; a custom variable chart ends at
			// 2.
			numCalculatedValues = 3;

			SPCCalculatedValueRecord calcobj;
			SPCCalculatedValueRecord calcobj1, calcobj2;
			// These labels stay empty for the custom variable chart, whose branch does not set
			// them.
			string primaryString = "";
			string secondaryString = "";
			string rowheaderstring = "";

			SPCControlLimitRecord ctrobj;

			// One sampled value record is built per sample category, in row order, so row index k
			// maps to sampledValues[k].
			for(int i = 0; i < numSampleCategories; i++)
			{
				// An empty header falls back to the prefix plus the index, so the first row
				// becomes "Sample #0".
				if(sampleRowHeaderStrings[i].Length == 0) // uses default values if no strings are supplied
					rowheaderstring = DefaultSampleRowHeaderPrefix + i.ToString();
				else
					rowheaderstring =  sampleRowHeaderStrings[i];
				// Records are appended, so running an initializer on an object that already has
				// rows adds more rows rather than replacing them.
				SPCSampledValueRecord samplerecord = new SPCSampledValueRecord(rowheaderstring);
				sampledValues.Add((object)samplerecord);
			}

			// Default Calculated values for a range chart

			numCalculatedValues = 3;

			// Mean/range builds mean, range and sum records in that order, so the default primary
			// index 0 is the mean and secondary index 1 is the range.
			if(charttype == MEAN_RANGE_CHART)
			{
				// The mean record's description is the static DefaultMeanString at the time of the
				// call; later changes to that string do not rename it.
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.MEAN_SPC_CALC_TYPE,SPCControlChartData.defaultMeanString);
				calculatedValues.Add((object)calcobj);

				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.RANGE_SPC_CALC_TYPE,SPCControlChartData.defaultRangeString);
				calculatedValues.Add((object)calcobj);
				
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.TOTAL_SPC_CALC_TYPE,SPCControlChartData.defaultSumString);
				calculatedValues.Add((object)calcobj);

				// XBAR and RBAR become the target label text and the prefix of every alarm message
				// for the two charts.
				primaryString = SPCControlChartData.defaultXBarString;
				secondaryString = SPCControlChartData.defaultRBarString;
			}
			else if(charttype == MEDIAN_RANGE_CHART)
			{
				// Median/range has two records, the median at 0 and the range at 1, matching the
				// default indexes.
				numCalculatedValues = 2;
				
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.MEDIAN_SPC_CALC_TYPE,SPCControlChartData.defaultMedianString );
				calculatedValues.Add((object)calcobj);

				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.RANGE_SPC_CALC_TYPE,SPCControlChartData.defaultRangeString);
				calculatedValues.Add((object)calcobj);

				primaryString = SPCControlChartData.defaultMedianString;
				secondaryString = SPCControlChartData.defaultRBarString;
			}
			else if(charttype == MEAN_SIGMA_CHART)
			{
				// Mean/sigma keeps the layout of mean/range, but slot 1 holds sigma instead of
				// range.
				numCalculatedValues = 3;

				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.MEAN_SPC_CALC_TYPE,SPCControlChartData.defaultMeanString);

				calculatedValues.Add((object)calcobj);
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SIGMA_SPC_CALC_TYPE,SPCControlChartData.defaultSigmaString);
				calculatedValues.Add((object)calcobj);
				
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.TOTAL_SPC_CALC_TYPE,SPCControlChartData.defaultSumString);

				calculatedValues.Add((object)calcobj);

				primaryString = SPCControlChartData.defaultXBarString;
				secondaryString = SPCControlChartData.defaultSigmaString;
			}
			else if(charttype == MEAN_SIGMA_CHART_VSS)
			{
				// The VSS form uses the LO calculation types in the first two slots; the limit
				// methods read their LO statistics.
				numCalculatedValues = 3;

				// The description stays MEAN even though the calculation type is the VSS variant.
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.XBAR_LO_SPC_CALC_TYPE,SPCControlChartData.defaultMeanString);

				calculatedValues.Add((object)calcobj);
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SIGMA_LO_SPC_CALC_TYPE,SPCControlChartData.defaultSigmaString);
				calculatedValues.Add((object)calcobj);
				
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.TOTAL_SPC_CALC_TYPE,SPCControlChartData.defaultSumString);

				calculatedValues.Add((object)calcobj);

				primaryString = SPCControlChartData.defaultXBarString;
				secondaryString = SPCControlChartData.defaultSigmaString;
			}
			else if(charttype == MEAN_VARIANCE_CHART)
			{
				// Mean/variance keeps the three-record layout with the variance in slot 1.
				numCalculatedValues = 3;

				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.MEAN_SPC_CALC_TYPE,SPCControlChartData.defaultMeanString);

				calculatedValues.Add((object)calcobj);
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.VARIANCE_SPC_CALC_TYPE,SPCControlChartData.defaultVarianceString);
				calculatedValues.Add((object)calcobj);
				
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.TOTAL_SPC_CALC_TYPE,SPCControlChartData.defaultSumString);

				calculatedValues.Add((object)calcobj);

				primaryString = SPCControlChartData.defaultXBarString;
				secondaryString = SPCControlChartData.defaultVarianceString;;
			}
			else if(charttype == INDIVIDUAL_RANGE_CHART)
			{
				// The individual chart has two records: the raw sample value at 0 and the absolute
				// range between records at 1.
				numCalculatedValues = 2;

				// For this type GetPrimaryControlLimits takes its mean from sample row 0 rather
				// than from this record.
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SAMPLE_VALUE_SPC_CALC_TYPE,SPCControlChartData.defaultSampleValueString);

				calculatedValues.Add((object)calcobj);
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.INDIV_RANGE_SPC_CALC_TYPE,SPCControlChartData.defaultAbsRangeString);
				calculatedValues.Add((object)calcobj);
				
				primaryString = SPCControlChartData.defaultXString;
				secondaryString = SPCControlChartData.defaultRangeString;
			}
			else if(charttype == CUSTOM_VARIABLE_CONTROL_CHART)
			{
				// Two custom records with empty descriptions; their values come from outside this
				// class.
				numCalculatedValues = 2;

				// With empty primaryString and secondaryString the limit messages become "
				// Target", " Low Alarm" and so on, because the space is still added.
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SPC_CUSTOM_CALC,"");
				calculatedValues.Add((object)calcobj);
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SPC_CUSTOM_CALC,"");
				calculatedValues.Add((object)calcobj);
			}


			// primaryCalculatedVariableIndex and secondaryCalculatedVariableIndex must both fall
			// within the calculated values just added. With the defaults 0 and 1 every branch here
			// adds at least two.
			calcobj1 = (SPCCalculatedValueRecord)calculatedValues[primaryCalculatedVariableIndex];
			// With the defaults the primary limits bind to slot 0 and the secondary limits to slot
			// 1 of the records just added.
			calcobj2 = (SPCCalculatedValueRecord)calculatedValues[secondaryCalculatedVariableIndex];

			// All limits start at 0.0, which AssumeTrainingMode treats as no limits set. The
			// target's label is the chart label itself, for example XBAR, and its message is "XBAR
			// Target".
			ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,primaryString,primaryString + " " +  SPCControlChartData.defaultTargetString);
			controlLimitValues.Add((object)ctrobj);

			// Each lower limit is labelled with DefaultLowControlLimitString and carries a message
			// built from the chart label, for example "XBAR Low Alarm".
			ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultLowControlLimitString,primaryString + " " + SPCControlChartData.defaultLowAlarmMessageString);
			controlLimitValues.Add((object)ctrobj);

			ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultUpperControlLimitString,primaryString + " " + SPCControlChartData.defaultHighAlarmMessageString);

			controlLimitValues.Add((object)ctrobj);

			// Slots 3 to 5 hold the secondary chart's target, lower and upper limits on the second
			// calculated record.
			ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,secondaryString,secondaryString + " " +  SPCControlChartData.defaultTargetString);
			controlLimitValues.Add((object)ctrobj);

			ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultLowControlLimitString,secondaryString + " " + SPCControlChartData.defaultLowAlarmMessageString);
			controlLimitValues.Add((object)ctrobj);

			ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultUpperControlLimitString,secondaryString + " " + SPCControlChartData.defaultHighAlarmMessageString);
			controlLimitValues.Add((object)ctrobj);
			
			// This is a second target, lower and upper set bound to the secondary value. It fills
			// slots 6 to 8, so the total of nine matches numControlLimitValues.
			ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,secondaryString,secondaryString + " " +  SPCControlChartData.defaultTargetString);
			controlLimitValues.Add((object)ctrobj);

			ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultLowControlLimitString,secondaryString + " " + SPCControlChartData.defaultLowAlarmMessageString);
			controlLimitValues.Add((object)ctrobj);

			ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultUpperControlLimitString,secondaryString + " " + SPCControlChartData.defaultHighAlarmMessageString);
			controlLimitValues.Add((object)ctrobj);


			// SPCControlLimitIndex must equal the record's position in the list, because limits
			// are looked up by position elsewhere.
			for(int i = 0; i < controlLimitValues.Count; i++)
			{
				ctrobj = (SPCControlLimitRecord)controlLimitValues[i];
				ctrobj.SPCControlLimitIndex = i;
			}


			// Nine limits in three triples and two charts, matching the slot constants at the top
			// of the class.
			numControlLimitValues = 9;
			// Two charts: the primary statistic and the secondary range, sigma or variance.
			numControlCharts = 2;

		}

		/// <summary>
		/// Sets up the EWMA, MA and tabular CUSUM charts. Each has one chart with a target, lower
		/// and upper limit.
		/// </summary>
		private void InitializeMiscCharts(int charttype)
		{

			// Overwritten per chart type below, to 2 for EWMA, 1 for MA and 3 for CUSUM.
			numCalculatedValues = 1;

			SPCCalculatedValueRecord calcobj;
			string primaryString = "";
			string secondaryString = "";
			string rowheaderstring = "";

			SPCControlLimitRecord ctrobj;
			// Same row-building loop as the range initializer, with the "Sample #" prefix for
			// empty headers.
			for(int i = 0; i < numSampleCategories; i++)
			{
				if(sampleRowHeaderStrings[i].Length == 0) // uses default values if no strings are supplied
					rowheaderstring = DefaultSampleRowHeaderPrefix + i.ToString();
				else
					rowheaderstring =  sampleRowHeaderStrings[i];
				SPCSampledValueRecord samplerecord = new SPCSampledValueRecord(rowheaderstring);
				sampledValues.Add((object)samplerecord);
			}

			// Default Calculated values for a basic EWMA

			numCalculatedValues = 1;

			// The EWMA layout has the EWMA value at slot 0 and a plain mean at slot 1; limits bind
			// to slot 0 while the limit statistics are read from slot 1.
			if(charttype == EWMA_CHART)
			{
				// The record descriptions here are the literal strings EWMA and MEAN rather than
				// the static default strings.
				numCalculatedValues = 2;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.EWMA_CALC_TYPE,"EWMA");
				calculatedValues.Add((object)calcobj);

				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.MEAN_SPC_CALC_TYPE,"MEAN");
				calculatedValues.Add((object)calcobj);
				
				// Only a primary label is set; secondaryString stays empty in this method.
				primaryString = defaultXString;
			
				// The default primary index 0 picks the EWMA record for all three limits.
				SPCCalculatedValueRecord calcobj1 = (SPCCalculatedValueRecord)calculatedValues[primaryCalculatedVariableIndex];

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,primaryString,primaryString + " " +  SPCControlChartData.defaultTargetString);
				controlLimitValues.Add((object)ctrobj);

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultLowControlLimitString,primaryString + " " + SPCControlChartData.defaultLowAlarmMessageString);
				controlLimitValues.Add((object)ctrobj);

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultUpperControlLimitString,primaryString + " " + SPCControlChartData.defaultHighAlarmMessageString);
				controlLimitValues.Add((object)ctrobj);

				numControlLimitValues = 3;
				numControlCharts = 1;

			}
			else if(charttype == MA_CHART)
			{
				// MA has a single calculated record, so only primary index 0 is meaningful for
				// this layout.
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.MA_CALC_TYPE,"MA");
				calculatedValues.Add((object)calcobj);
				primaryString = defaultXString;

				// The three MA limits bind to the moving average record.
				SPCCalculatedValueRecord calcobj1 = (SPCCalculatedValueRecord)calculatedValues[primaryCalculatedVariableIndex];

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,primaryString,primaryString + " " +  SPCControlChartData.defaultTargetString);
				controlLimitValues.Add((object)ctrobj);

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultLowControlLimitString,primaryString + " " + SPCControlChartData.defaultLowAlarmMessageString);
				controlLimitValues.Add((object)ctrobj);

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultUpperControlLimitString,primaryString + " " + SPCControlChartData.defaultHighAlarmMessageString);
				controlLimitValues.Add((object)ctrobj);

				numControlLimitValues = 3;
				numControlCharts = 1;
			}

			else if(charttype == TABCUSUM_CHART)
			{

				// The CUSUM layout has C+ at slot 0, C- at slot 1 and a plain mean at slot 2.
				numCalculatedValues = 3;

				// C+ and C- each keep their own copy of the process mean and k. UpdateCusumParams
				// must push any later change to every calculated record.
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.CUMSUM_HI_CALC_TYPE,"C+");
				// The process mean and k are set before the record goes into the list, so the
				// first record added already uses them.
				calcobj.processMean = processMean;
				calcobj.cusumKValue = cusumKValue;
				calculatedValues.Add((object)calcobj);

				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.CUMSUM_LO_CALC_TYPE,"C-");
				calcobj.processMean = processMean;
				calcobj.cusumKValue = cusumKValue;
				calculatedValues.Add((object)calcobj);

				// The plain mean record receives no CUSUM parameters here; UpdateCusumParams later
				// writes them into every calculated record.
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.MEAN_SPC_CALC_TYPE,"MEAN");
				calculatedValues.Add((object)calcobj);

				primaryString = defaultXString;

				// With the default indexes calcobj1 is C+ and calcobj2 is C-.
				SPCCalculatedValueRecord calcobj1 = (SPCCalculatedValueRecord)calculatedValues[primaryCalculatedVariableIndex];
				SPCCalculatedValueRecord calcobj2 = (SPCCalculatedValueRecord)calculatedValues[secondaryCalculatedVariableIndex];

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,primaryString,primaryString + " " +  SPCControlChartData.defaultTargetString);
				// The CUSUM target line raises no alarms, and neither does the lower limit here.
				// Only the upper limit keeps its default alarm display.
				ctrobj.AlarmDisplay = false;
				controlLimitValues.Add((object)ctrobj);

				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultLowControlLimitString,primaryString + " " + SPCControlChartData.defaultLowAlarmMessageString);
				ctrobj.AlarmDisplay = false;

				controlLimitValues.Add((object)ctrobj);

				// The upper limit on C+ keeps the AlarmDisplay value set by the
				// SPCControlLimitRecord constructor.
				ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultUpperControlLimitString,primaryString + " " + SPCControlChartData.defaultHighAlarmMessageString);
				controlLimitValues.Add((object)ctrobj);

				ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,secondaryString,secondaryString + " " +  SPCControlChartData.defaultTargetString);
				ctrobj.AlarmDisplay = false;

				ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultLowControlLimitString,secondaryString + " " + SPCControlChartData.defaultLowAlarmMessageString);
				ctrobj.AlarmDisplay = true;

				ctrobj = new SPCControlLimitRecord(this,calcobj2,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,SPCControlChartData.defaultUpperControlLimitString,secondaryString + " " + SPCControlChartData.defaultHighAlarmMessageString);
				ctrobj.AlarmDisplay = false;

				// One chart with three limits, matching the three records added to the list.
				numControlLimitValues = 3;
				numControlCharts = 1;

			}

			// Numbers the limits by their slot, the same as the range and defective initializers.
			for(int i = 0; i < controlLimitValues.Count; i++)
			{
				ctrobj = (SPCControlLimitRecord)controlLimitValues[i];
				ctrobj.SPCControlLimitIndex = i;
			}

		}

		/// <summary>
		/// Attribute charts have one calculated value and three limits. Rows default to "Defect #"
		/// plus the index.
		/// </summary>
		private void InitializeDefectiveChart(int charttype)
		{
			// Defect rows fall back to the "Defect #" prefix, so the first row reads "Defect #0".
			string rowheaderstring = "";
			// Zero decimals because defect counts are whole numbers. GetAlarmNotesString then
			// shows 2 decimals.
			defectiveDecimalPrecision = 0;

			SPCCalculatedValueRecord calcobj;

			// One sampled value record per defect category, in row order.
			for(int i = 0; i < numSampleCategories; i++)
			{
				if(sampleRowHeaderStrings[i].Length == 0) // uses default values if no strings are supplied
					rowheaderstring = DefaultDefectRowHeaderPrefix + i.ToString();
				else
					rowheaderstring =  sampleRowHeaderStrings[i];
				SPCSampledValueRecord samplerecord = new SPCSampledValueRecord(rowheaderstring);
				sampledValues.Add((object)samplerecord);
			}

			// Each branch below resets this to 1, since each attribute chart has a single
			// calculated record.
			numCalculatedValues = 3;

			if(charttype == PERCENT_DEFECTIVE_PARTS_CHART)
			{
				numCalculatedValues = 1;
				// The description strings for the attribute charts are fixed literals, not the
				// static default strings.
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.PERCENT_DEFECTIVE_PARTS_CALC_TYPE,"% DEF.");
				calculatedValues.Add((object)calcobj);


			}
			else if(charttype == FRACTION_DEFECTIVE_PARTS_CHART)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.FRACTION_DEFECTIVE_PARTS_CALC_TYPE,"FRACT. DEF.");
				calculatedValues.Add((object)calcobj);

			}
			else if(charttype == FRACTION_DEFECTIVE_PARTS_CHART_VSS)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.FRACTION_DEFECTIVE_PARTS_CALC_TYPE_VSS,"FRACT. DEF.");
				calculatedValues.Add((object)calcobj);
			}
			else if(charttype == NUMBER_DEFECTIVE_PARTS_CHART)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.NUMBER_DEFECTIVE_PARTS_CALC_TYPE,"NO. DEF.");
				calculatedValues.Add((object)calcobj);
			}
			else if(charttype == NUMBER_DEFECTS_CHART)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.NUMBER_DEFECTS_CALC_TYPE,"NO. DEF.");
				calculatedValues.Add((object)calcobj);
			}
			else if(charttype == NUMBER_DEFECTS_PERUNIT_CHART)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.NUMBER_DEFECTS_PERUNIT_CALC_TYPE,"NO. DEF./UNIT");
				calculatedValues.Add((object)calcobj);
			}
			else if(charttype == NUMBER_DEFECTS_PERUNIT_CHART_VSS)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.NUMBER_DEFECTS_PERUNIT_CALC_TYPE_VSS,"NO. DEF./UNIT");
				calculatedValues.Add((object)calcobj);
			}
			else if(charttype == PERCENT_DEFECTIVE_PARTS_CHART_VSS)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.PERCENT_DEFECTIVE_PARTS_CALC_TYPE_VSS,"% DEF.");
				calculatedValues.Add((object)calcobj);
			}
			else if(charttype == CUSTOM_ATTRIBUTE_CONTROL_CHART)
			{
				numCalculatedValues = 1;
				calcobj = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SPC_CUSTOM_CALC,"");
				calculatedValues.Add((object)calcobj);
			}


			// With the default primary index 0 this is the one calculated record just added.
			SPCCalculatedValueRecord calcobj1 = (SPCCalculatedValueRecord)calculatedValues[primaryCalculatedVariableIndex];

			// The target text and message are fixed literals, so changing DefaultTargetString does
			// not affect attribute chart labels.
			SPCControlLimitRecord ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_CONTROL_TARGET_TYPE,0.0,"PBAR","pBar");
			controlLimitValues.Add((object)ctrobj);

			// The lower limit keeps its literal "LCLP" text for both the label and the alarm
			// message.
			ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_LOWER_CONTROL_LIMIT_TYPE,0.0,"LCLP","LCLP");
			// comparisonOperator is false only on the lower limit. This sets the sense of the
			// alarm test for that bound; its meaning lives in SPCControlLimitRecord.
			ctrobj.comparisonOperator = false;

			controlLimitValues.Add((object)ctrobj);

			// The upper limit keeps the default comparisonOperator set by the record constructor.
			ctrobj = new SPCControlLimitRecord(this,calcobj1,SPCControlLimitRecord.SPC_UPPER_CONTROL_LIMIT_TYPE,0.0,"UCLP","uCLP");

			controlLimitValues.Add((object)ctrobj);

			// Numbers the three limits 0, 1 and 2 to match their slots.
			for(int i = 0; i < controlLimitValues.Count; i++)
			{
				ctrobj = (SPCControlLimitRecord)controlLimitValues[i];
				ctrobj.SPCControlLimitIndex = i;
			}

			// Three limits on one chart, as the summary above says.
			numControlLimitValues = 3;
			numControlCharts = 1;

		}

		/// <summary>
		/// Any unknown chart type falls back to a mean/range layout, but spcChartType is not
		/// changed to match.
		/// </summary>
		private void InitializeSPCChart(int charttype)
		{

			// This form reads numSampleCategories and the sizes as they stand, so from the
			// parameterless constructor it builds five sample rows, the field default.
			switch(charttype)
			{
				// Each case passes its own code through, so the initializer branches on the exact
				// chart type.
				case CUSTOM_VARIABLE_CONTROL_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEAN_RANGE_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEDIAN_RANGE_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEAN_SIGMA_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEAN_SIGMA_CHART_VSS:
					InitializeRangeChart(charttype);
					break;
				case MEAN_VARIANCE_CHART:
					InitializeRangeChart(charttype);
					break;
				case INDIVIDUAL_RANGE_CHART:
					InitializeRangeChart(charttype);
					break;
				case EWMA_CHART:
					InitializeMiscCharts(charttype);
					break;
				case TABCUSUM_CHART:
					InitializeMiscCharts(charttype);
					break;
				case MA_CHART:
					InitializeMiscCharts(charttype);
					break;
				case CUSTOM_ATTRIBUTE_CONTROL_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case PERCENT_DEFECTIVE_PARTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case FRACTION_DEFECTIVE_PARTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case FRACTION_DEFECTIVE_PARTS_CHART_VSS:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTIVE_PARTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTS_PERUNIT_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTS_PERUNIT_CHART_VSS:
					InitializeDefectiveChart(charttype);
					break;
				case PERCENT_DEFECTIVE_PARTS_CHART_VSS:
					InitializeDefectiveChart(charttype);
					break;

				// An unrecognized code builds the mean/range layout with calculated records and
				// labels for that type.
				default:
					// MEAN_RANGE_CHART is passed in place of the unknown code, so the range
					// initializer takes its mean/range branch.
					InitializeRangeChart(MEAN_RANGE_CHART);
					break;
			}
		}
		/// <summary>
		/// Both the fixed and the variable subgroup size start at samplesize. For VSS charts the
		/// variable size is then overwritten on every added record.
		/// </summary>
		private void InitializeSPCChart(int charttype,int numsamplecategories,int numrecordsperchart,int samplesize,double timeincrementminutes)
		{
			// initialize a chart with a tableau of the proper size and setup default parameters

			spcChartType = charttype;
			// numRecordsPerChart is stored for the display side; the add methods do not use it to
			// limit history length.
			numRecordsPerChart = numrecordsperchart;
			// Both subgroup fields start equal; the VSS charts later change only
			// sampleSubgroupSize_VSS.
			sampleSubgroupSize = sampleSubgroupSize_VSS = samplesize;
			numSampleCategories = numsamplecategories;
			// These fields must be set before the switch, because the initializers read
			// numSampleCategories to size the sample rows.
			timeIncrementMinutes = timeincrementminutes;
			

			// The dispatch matches the single-argument form case for case.
			switch(charttype)
			{
				case CUSTOM_VARIABLE_CONTROL_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEAN_RANGE_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEDIAN_RANGE_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEAN_SIGMA_CHART:
					InitializeRangeChart(charttype);
					break;
				case MEAN_SIGMA_CHART_VSS:
					InitializeRangeChart(charttype);
					break;
				case MEAN_VARIANCE_CHART:
					InitializeRangeChart(charttype);
					break;
				case INDIVIDUAL_RANGE_CHART:
					InitializeRangeChart(charttype);
					break;
				case EWMA_CHART:
					InitializeMiscCharts(charttype);
					break;
				case TABCUSUM_CHART:
					InitializeMiscCharts(charttype);
					break;
				case MA_CHART:
					InitializeMiscCharts(charttype);
					break;
				case CUSTOM_ATTRIBUTE_CONTROL_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case PERCENT_DEFECTIVE_PARTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case FRACTION_DEFECTIVE_PARTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case FRACTION_DEFECTIVE_PARTS_CHART_VSS:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTIVE_PARTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTS_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTS_PERUNIT_CHART:
					InitializeDefectiveChart(charttype);
					break;
				case NUMBER_DEFECTS_PERUNIT_CHART_VSS:
					InitializeDefectiveChart(charttype);
					break;
				case PERCENT_DEFECTIVE_PARTS_CHART_VSS:
					InitializeDefectiveChart(charttype);
					break;

				// An unknown code still builds the mean/range layout, while spcChartType keeps the
				// unknown value set above.
				default:
					InitializeRangeChart(MEAN_RANGE_CHART);
					break;
			}
		}

		/// <summary>
		/// Clears every per-record history and resets each record object. The chart layout, meaning
		/// the rows, calculated values and limit records, stays in place for new data.
		/// </summary>
		public void ResetSPCChartData()
		{
			// Resetting the count first means the next added record gets batch number 0 again.
			currentNumberRecords = 0;
			datatableStartIndex = 0;
			datatableStopIndex = 0;

			// The per-record histories are emptied so they line up again with
			// currentNumberRecords.
			notesString.Clear();
			notesColor.Clear();
			timeStampValues.Clear();
			groupNumberValues.Clear();
			numberSamplesPerSubgroup.Clear();
			axisUserDefinedStrings.Clear();
			// The alarm histories use Reset, not Clear; both leave them ready for the next record.
			primaryControlLimitAlarms.Reset();
			secondaryControlLimitAlarms.Reset();

			// Each record clears its own history through Reset. The record objects stay, so
			// indexes into the lists remain valid and the layout is unchanged.
			for (int i = 0; i < sampledValues.Count; i++)
				((SPCSampledValueRecord)sampledValues[i]).Reset();

			// Calculated records are reset in place, keeping their links to the limit records
			// bound to them.
			for (int i = 0; i < calculatedValues.Count; i++)
				((SPCCalculatedValueRecord)calculatedValues[i]).Reset();

			// Limit records are reset rather than rebuilt, so their labels, alarm settings and
			// chart bindings survive.
			for (int i = 0; i < controlLimitValues.Count; i++)
				((SPCControlLimitRecord)controlLimitValues[i]).Reset();

		}

		// Member variables

		internal int dataLogFlags = DATALOG_FILE_ALL;
		/// <summary>
		/// Written as the first field of the log prefix. ReadAllValuesFromStream reads a process
		/// capability count only when this is above 16.
		/// </summary>
		internal int fileRevisionLevel = 18;
		/// <summary>
		/// Set by OutputUserStringToDataLog and by the read path when the file carries a user
		/// string row.
		/// </summary>
		internal string dataLogUserString = "";
		/// <summary>
		/// Number of records added so far. Every per-record history is indexed from 0 to this value
		/// minus one.
		/// </summary>
		internal int currentNumberRecords = 0;
		/// <summary>
		/// Exposed through NumRecordsPerChart; the add methods do not trim histories to this size.
		/// </summary>
		internal int numRecordsPerChart = 16;
		/// <summary>
		/// Number of sample rows each record fills in the add methods, and the sample size passed
		/// to most limit formulas.
		/// </summary>
		internal int sampleSubgroupSize = 5;
		/// <summary>
		/// For MEAN_SIGMA_CHART_VSS this holds the length of the most recent sample array.
		/// </summary>
		internal int sampleSubgroupSize_VSS = 5;
		/// <summary>
		/// Number of sampled value records the initializers build, one per row.
		/// </summary>
		internal int numSampleCategories = 5;
		/// <summary>
		/// Set by the initializers to the count of calculated records for the layout;
		/// UpdateCusumParams loops to this count.
		/// </summary>
		internal int numCalculatedValues = 3;

		/// <summary>
		/// Copied and exposed, and left at 0 by the code here.
		/// </summary>
		internal int numProcessCapabilityValues = 0;
		/// <summary>
		/// Set by the initializers to 9 for the range layouts and 3 for the others.
		/// </summary>
		internal int numControlLimitValues = 3;
		/// <summary>
		/// Number of charts the layout uses: 2 for the range layouts and 1 for the others.
		/// </summary>
		internal int numControlCharts = 2;
		/// <summary>
		/// Minutes between records; stored from the constructor arguments and copied by Copy.
		/// </summary>
		internal double  timeIncrementMinutes = 30.0;
		/// <summary>
		/// Start and stop of a window into the record histories; reset to 0 by ResetSPCChartData.
		/// </summary>
		internal int datatableStartIndex = 0;
		internal int datatableStopIndex = 0;
		/// <summary>
		/// Cloned in Copy so that each chart holds its own start time object.
		/// </summary>
		internal ChartCalendar chartStartTime = new ChartCalendar();
		/// <summary>
		/// Twelve text cells in four rows of three, each exposed through a DataGrid property.
		/// </summary>
		internal string dataGridR1C1 = "";
		internal string dataGridR1C2 = "";
		internal string dataGridR1C3 = "";
		internal string dataGridR2C1 = "";
		internal string dataGridR2C2 = "";
		internal string dataGridR2C3 = "";
		internal string dataGridR3C1 = "";
		internal string dataGridR3C2 = "";
		internal string dataGridR3C3 = "";
		internal string dataGridR4C1 = "";
		internal string dataGridR4C2 = "";
		internal string dataGridR4C3 = "";
		/// <summary>
		/// A single message string, separate from the per-record notes.
		/// </summary>
		internal string notesMessage = "";
		/// <summary>
		/// Header strings per sample row; an empty entry makes the initializer use the default
		/// prefix plus the row index.
		/// </summary>
		internal StringArray sampleRowHeaderStrings = new StringArray();
		/// <summary>
		/// -1 means no precision was set. GetAlarmNotesString then shows 3 decimals; otherwise it
		/// shows this value plus 2.
		/// </summary>
		internal int defectiveDecimalPrecision = -1;
		internal int processCapabilityDecimalPrecision = -1;
		internal int calculatedValueDecimalPrecision = -1;
		/// <summary>
		/// One note per record, kept in step with notesColor.
		/// </summary>
		internal StringArray notesString = new StringArray();
		/// <summary>
		/// Holds boxed Color values, one per record; GetNotesColor falls back to Transparent past
		/// the end.
		/// </summary>
		internal ArrayList notesColor = new ArrayList();
		/// <summary>
		/// Optional axis labels, one per record, managed through the AxisUserDefinedString methods.
		/// </summary>
		internal StringArray axisUserDefinedStrings = new StringArray();
		/// <summary>
		/// Time stamps per record. The read path adds an entry only when the file carries time
		/// stamps.
		/// </summary>
		internal TimeArray timeStampValues = new TimeArray();
		/// <summary>
		/// Batch numbers per record: the record count at add time by default, or the x value passed
		/// to the x overloads.
		/// </summary>
		internal DoubleArray groupNumberValues = new DoubleArray();
		/// <summary>
		/// Subgroup size per record, read by IsSampledValueValid to decide which rows of a record
		/// hold real data.
		/// </summary>
		internal IntArray numberSamplesPerSubgroup = new IntArray();
		/// <summary>
		/// One SPCSampledValueRecord per sample row; each keeps that row's values across all
		/// records.
		/// </summary>
		internal ArrayList sampledValues = new ArrayList();
		/// <summary>
		/// SPCCalculatedValueRecord objects in the order the initializer built them; limit records
		/// and the primary and secondary indexes refer to these slots.
		/// </summary>
		internal ArrayList calculatedValues = new ArrayList();
		/// <summary>
		/// Copied record by record in Copy and counted in the log prefix.
		/// </summary>
		internal ArrayList processCapabilityValues = new ArrayList();
		/// <summary>
		/// Not assigned by Copy, so a cloned chart gets its own empty table.
		/// </summary>
		internal System.Data.DataTable dataTable = new DataTable();
		/// <summary>
		/// Integer setting that nothing here reads or writes after its start value of 0.
		/// </summary>
		internal int addBlank = 0;
		/// <summary>
		/// Marks the data as an SPC chart through the ChartType enumeration.
		/// </summary>
		internal ChartType chartType = ChartType.SPCChart;
		internal string controlLabel = String.Empty;
		internal System.Collections.Generic.Dictionary<string, string> colimnLabels = null;
		internal System.Collections.Generic.Dictionary<int, string> outReasons = null;
		/// <summary>
		/// SPCControlLimitRecord objects in target, lower, upper triples; each record's
		/// SPCControlLimitIndex equals its slot.
		/// </summary>
		internal ArrayList controlLimitValues = new ArrayList();

		/// <summary>
		/// The latest time stamp, a separate object from the last history entry; the log writer
		/// uses this one.
		/// </summary>
		internal ChartCalendar timeStamp = new ChartCalendar();
		/// <summary>
		/// Starts as mean/range and is overwritten by the five-argument InitializeSPCChart.
		/// </summary>
		internal int spcChartType = MEAN_RANGE_CHART;
		/// <summary>
		/// Slots in calculatedValues that the primary and secondary limits bind to at
		/// initialization.
		/// </summary>
		internal int primaryCalculatedVariableIndex = 0;
		internal int secondaryCalculatedVariableIndex = 1;

		/// <summary>
		/// Each tool tip starts with a null first argument and the left mouse button; Copy does not
		/// assign them.
		/// </summary>
		internal NotesToolTip notesToolTips = new NotesToolTip(null,MouseButtons.Left);
		internal SPCGenericToolTip actionToolTips = new SPCGenericToolTip(null,MouseButtons.Left);
		internal SPCGenericToolTip causeToolTips = new SPCGenericToolTip(null,MouseButtons.Left);
		internal SPCGenericToolTip eventToolTips = new SPCGenericToolTip(null,MouseButtons.Left);
		internal SPCGenericToolTip outToolTips = new SPCGenericToolTip(null,MouseButtons.Left);
		internal SPCGenericToolTip xbarToolTips = new SPCGenericToolTip(null,MouseButtons.Left);
		/// <summary>
		/// A plain flag exposed through DoingSPC.
		/// </summary>
		internal bool doingSPC = true;
		internal AlarmStatusToolTip alarmStatusToolTips = new AlarmStatusToolTip(null,MouseButtons.Left);

		/// <summary>
		/// Both flags must be true before AddNewSamplesDataLog appends a row.
		/// </summary>
		internal bool dataLogEnable = false;
		internal bool dataLogInitialized = false;
		/// <summary>
		/// Default log file name; replaced by the name passed to DataLogFileOpenForWrite.
		/// </summary>
		internal string dataLogFilename = "SPCDataLog";
		/// <summary>
		/// The CSV formatter used for all log reading and writing unless a caller passes another.
		/// </summary>
		internal CSV dataLogCSV = new CSV();

		/// <summary>
		/// Lower and upper specification limits kept as plain values, 0.0 and 1.0 by default.
		/// </summary>
		internal double processCapabilityLSLValue = 0.0;
		internal double processCapabilityUSLValue = 1.0;

		/// <summary>
		/// Default EWMA weight of 0.20; the EWMA_Lambda setter pushes a new value into the primary
		/// calculated record.
		/// </summary>
		internal double ewma_Lambda = 0.20;
		/// <summary>
		/// Selects the steady-state EWMA limit formulas over the time-varying ones that take
		/// updateIndex.
		/// </summary>
		internal bool ewma_UseSSLimits = false;
		/// <summary>
		/// Starting value for the EWMA sequence; the property setter pushes it into calculated
		/// record 0.
		/// </summary>
		internal double ewma_StartingValue = 1.0;

		/// <summary>
		/// Passed through to the EWMA and MA limit formulas. In the MA limit path, min(ma_w,
		/// updateIndex+1) caps the window, so with updateIndex 2 and ma_w 5 a window of 3 is used.
		/// </summary>
		internal int updateIndex = 10000;

		/// <summary>
		/// Default moving average window of 5 points.
		/// </summary>
		internal int ma_w = 5;

		/// <summary>
		/// Default process mean of 10.0, written into the C+ and C- records when the CUSUM layout
		/// is built.
		/// </summary>
		internal double processMean = 10.0;
		/// <summary>
		/// While false, the limit methods take the mean from the collected statistics instead of
		/// processMean.
		/// </summary>
		internal bool processMeanOverride = false;
		/// <summary>
		/// Default process sigma of 1.0, used only while processSigmaOverride is true.
		/// </summary>
		internal double processSigma = 1.0;
		internal bool processSigmaOverride = false;

		/// <summary>
		/// Default CUSUM k of 0.5 and h of 5.0; UpdateCusumParams writes h into the CUSUM limits as
		/// +h and -h.
		/// </summary>
		internal double cusumKValue = .5;
		internal double cusumHValue = 5.0;

		/// <summary>
		/// Alarm codes per record for the primary and secondary charts, trimmed with the other
		/// histories in DeleteSampleRecord.
		/// </summary>
		internal IntArray primaryControlLimitAlarms = new IntArray();
		internal IntArray secondaryControlLimitAlarms = new IntArray();
		/// <summary>
		/// Copied by Copy; read nowhere else in this class.
		/// </summary>
		internal bool autoLogAlarmsAsNotes = false;

		/// <summary>
		/// When true, AssumeTrainingMode returns true without looking at the limits.
		/// </summary>
		internal bool trainingMode = false;

		/// <summary>
		/// When training mode is off, this returns true only if every control limit is still
		/// exactly 0.0, meaning no limits have been set yet. An empty limit list also gives true.
		/// </summary>
		public bool AssumeTrainingMode()
		{
			// Starts true so that an empty limit list also counts as training mode.
			bool result = true;

			// An explicit training mode short-circuits the limit scan.
			if(trainingMode) return result;
			else
			{
				// One nonzero limit is enough to leave training mode, even if the others are still
				// 0.0.
				for (int i = 0; i < controlLimitValues.Count; i++)
				{
					SPCControlLimitRecord ctrobj = (SPCControlLimitRecord)controlLimitValues[i];
					// The comparison is exact, so a limit loaded or set to 0.0 still reads as
					// unset.
					if(ctrobj.ControlLimitValue != 0.0)
					{
						result = false;
						break;
					}
				};
				return result;
			}
		}



		/// <summary>
		/// Each value is the mean plus the mean times a number in -0.5 to 0.5, given a random value
		/// in 0 to 1. A mean of 10 therefore gives values between 5 and 15.
		/// </summary>
		public DoubleArray SimulateMeasurementRecord(double meanvalue)
		{
			// The array length is sampleSubgroupSize, matching the rows the add methods fill, not
			// numSampleCategories.
			DoubleArray samples = new DoubleArray(sampleSubgroupSize);
			for (int j = 0; j < sampleSubgroupSize; j++)
			{
				// Each value is drawn on its own; nothing makes the simulated subgroup average
				// exactly meanvalue.
				samples[j] = meanvalue + meanvalue * (0.5 - ChartSupport.GetRandomDouble());
			}

			return samples;
		}

		/// <summary>
		/// The spread is 1.5 times the range, centred on the mean. A range of 2 gives a total
		/// spread of 3, so plus or minus 1.5.
		/// </summary>
		public DoubleArray SimulateMeasurementRecord(double meanvalue, double range)
		{
			// Same length rule as the other measurement simulator.
			DoubleArray samples = new DoubleArray(sampleSubgroupSize);
			for (int j = 0; j < sampleSubgroupSize; j++)
			{
				// Trace: mean 10, range 2 and a random value of 0.1 give 10 + 3 * 0.4 = 11.2.
				samples[j] = meanvalue + range * 1.5 * (0.5 - ChartSupport.GetRandomDouble());
			}

			return samples;
		}
		/// <summary>
		/// Each category gets a count from 0 up to about twice the mean, rounded to the nearest
		/// whole number.
		/// </summary>
		public DoubleArray SimulateDefectRecord(double meanvalue)
		{
			// Defect records are sized by numSampleCategories, one count per defect row.
			DoubleArray samples = new DoubleArray(numSampleCategories);
			for (int j = 0; j < numSampleCategories; j++)
			{
				// Trace: mean 3 and a random value of 0.4 give 0.5 + 2.4 = 2.9, truncated to 2.
				samples[j] = (int)(0.5 + meanvalue * 2.0 * ChartSupport.GetRandomDouble());
			}
			return samples;
		}

		/// <summary>
		/// For defective-parts charts the last category holds the total lm and the others are split
		/// counts. numSampleCategories must be at least 2, because index numSampleCategories-2 is
		/// written.
		/// </summary>
		public DoubleArray SimulateDefectRecord(double meanvalue, int type)
		{
			// Sized by numSampleCategories, so the last slot is the total and the rest are
			// category counts.
			DoubleArray result = new DoubleArray(numSampleCategories);

			// Five defective-parts types take the split path; every other type gets independent
			// counts from the other overload.
			if(type == PERCENT_DEFECTIVE_PARTS_CHART ||
				type == FRACTION_DEFECTIVE_PARTS_CHART ||
				type == FRACTION_DEFECTIVE_PARTS_CHART_VSS ||
				type == PERCENT_DEFECTIVE_PARTS_CHART_VSS ||
				type == NUMBER_DEFECTIVE_PARTS_CHART)
			{
				// Trace: mean 3 and a random value of 0.5 give 0.49 + 3.0 = 3.49, truncated to a
				// total lm of 3.
				double lm = (int)(0.49 + meanvalue * 2.0 * ChartSupport.GetRandomDouble());
				double dsum = 0.0;
				// Every category except the last receives a random share of lm.
				for(int j = 0; j < numSampleCategories - 1; j++)
				{
					// Each share reaches up to about 2.5 times lm divided by the category count.
					// With 5 categories and lm 6, 0.5 + 1.5 * 2.5 * r gives counts from 0 to 4.
					result[j] = (int)(0.5 + lm/(numSampleCategories - 1) * 2.5 * ChartSupport.GetRandomDouble());
					dsum += result[j];
				}

				// This tops up the second-last category so the split adds up to at least lm. With
				// lm 6 and a split summing to 4, that category gains 2.
				if(dsum < lm)result[numSampleCategories-2] += (int)(lm - dsum + 0.1);

				// The total goes in the last slot after the top-up, so it matches lm whatever the
				// split added up to.
				result[numSampleCategories-1] = (int)lm;

			}
			else result = SimulateDefectRecord(meanvalue);

			return result;

		}


		/// <summary>
		/// When null is passed, each limit re-records its current value so that the limit history
		/// gains one entry per record. Otherwise controllimits must hold at least as many entries
		/// as there are limit records.
		/// </summary>
		public void CalculateControlLimits(DoubleArray controllimits)
		{
			// Walks every limit record in slot order, so controllimits[i] must line up with the
			// slot numbering.
			for (int i = 0; i < controlLimitValues.Count; i++)
			{
				SPCControlLimitRecord ctrobj = (SPCControlLimitRecord)controlLimitValues[i];
                // Recording the current value again lets the limit history grow by one entry per
                // record even when no new limits are given.
                if (controllimits == null)ctrobj.SetControlLimitValueAndHistory(ctrobj.ControlLimitValue);
                else ctrobj.SetControlLimitValueAndHistory(controllimits[i]);
			}
		}

		/// <summary>
		/// Removes the newest record from every parallel history. The return value is the index of
		/// the new last record, or -1 when no record is left. With no records, nothing changes.
		/// </summary>
		public int DeleteSampleRecord()
		{
			// j is reused first as the count of rows to trim and then as the return value.
			int j = 0;

			// The newest record sits at the last index of every history.
			int k = currentNumberRecords - 1;


			// With no records k is -1 and every delete is skipped.
			if (k >= 0)
			{

				// Every parallel history loses its last entry, keeping them all the same length as
				// the new record count.
				timeStampValues.Delete(k);
				groupNumberValues.Delete(k);
				notesString.Delete(k);
				// notesColor is an ArrayList, so RemoveAt is used here where the typed arrays use
				// Delete.
				notesColor.RemoveAt(k);
				axisUserDefinedStrings.Delete(k);
				numberSamplesPerSubgroup.Delete(k);
				// The alarm histories are trimmed with the others so that alarm codes stay aligned
				// with their records.
				primaryControlLimitAlarms.Delete(k);
				secondaryControlLimitAlarms.Delete(k);


				// Only the first sampleSubgroupSize sample rows are trimmed. This matches how many
				// rows the add methods fill for each record.
				j = sampleSubgroupSize;
				// Trace: with sampleSubgroupSize 5, rows 0 to 4 each drop their newest value.
				for (int i = 0; i < j; i++)
				{
					SPCSampledValueRecord samplerecord = (SPCSampledValueRecord)sampledValues[i];
					samplerecord.Delete();
				}

				// Each calculated record removes its latest value, so its statistics no longer
				// include the deleted record.
				for (int i = 0; i < calculatedValues.Count; i++)
				{
					SPCCalculatedValueRecord calcrecord = (SPCCalculatedValueRecord)calculatedValues[i];
					calcrecord.Delete();
				}

				// Each limit record drops the newest entry from its history.
				for (int i = 0; i < controlLimitValues.Count; i++)
				{
					SPCControlLimitRecord ctrobj = (SPCControlLimitRecord)controlLimitValues[i];
					ctrobj.Delete();
				}

				// Called after the deletes so that each limit history gets one entry again in
				// place of the one just removed.
				CalculateControlLimits(null);

				// The count drops only after the history work, since CalculateControlLimits does
				// not read it.
				currentNumberRecords--;
			}

			// Trace: deleting from 3 records leaves 2 and returns 1; with 0 records nothing
			// changes and -1 is returned.
			j = currentNumberRecords - 1;

			return j;
		}

		public int AddAxisUserDefinedString(string logstring)
		{
			// No length check: each call adds one label whether or not a record exists for it.
			axisUserDefinedStrings.Add(logstring);
			// Returns the new length, so the first label added returns 1.
			return axisUserDefinedStrings.Length;
		}

		public int SetAxisUserDefinedString(int index,string logstring)
		{
			// The index equal to the current length appends a new entry. Indexes outside 0 to
			// Length are ignored.
			if(index == axisUserDefinedStrings.Length)
				axisUserDefinedStrings.Add(logstring);
			else if ((index < axisUserDefinedStrings.Length) && (index >= 0))
				axisUserDefinedStrings[index] = logstring;
				
			// Returns the length after the call, so a caller can tell whether an append took
			// place.
			return axisUserDefinedStrings.Length;
		}

		/// <summary>
		/// Reads fall back to an empty string rather than failing on a bad index.
		/// </summary>
		public string GetAxisUserDefinedString(int index)
		{
			string axisstring = "";
			// Both bounds are checked, so a negative index also returns "".
			if((index < axisUserDefinedStrings.Length) && (index >= 0))
				axisstring = axisUserDefinedStrings[index];
			return axisstring;
		}


		/// <summary>
		/// All per-record lists must grow together, since they are indexed by record number. The
		/// return value is the new record's index.
		/// </summary>
		public int AddNewSampleRecord(ChartCalendar timestamp, DoubleArray samples, DoubleArray controllimits, string notes)
		{

			// The caller's calendar is cloned, so changing it after the call does not alter the
			// stored history.
			ChartCalendar clonedcal = (ChartCalendar)timestamp.Clone();

			// A separate clone is kept as the latest timestamp, so the stored history entry and
			// timeStamp never share one instance.
			timeStamp = (ChartCalendar)timestamp.Clone();

			// The time stamp, batch number, note and colour histories each gain one entry for the
			// new record.
			timeStampValues.Add(clonedcal);
			// The batch number is the record count before the increment, so batches run 0, 1, 2
			// and so on.
			groupNumberValues.Add((double)currentNumberRecords);
			notesString.Add(notes);
			// Notes start transparent; only the overload that takes a colour sets another one.
			notesColor.Add(Color.Transparent);

			// i is the number of rows to fill. For fixed-size charts it is the sample array
			// length, which must not exceed the number of sample rows.
			int i = samples.Length;

			// setup for variable subgroup size
			if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				// Trace: sampleSubgroupSize 5 and 3 samples set sampleSubgroupSize_VSS to 3, while
				// i becomes 5 so every row gets a value.
				sampleSubgroupSize_VSS = i;
				// Filling all sampleSubgroupSize rows keeps every row's history the same length,
				// which DeleteSampleRecord relies on.
				i = sampleSubgroupSize;
			}

			// This is stored for every chart type so that IsSampledValueValid can tell, per
			// record, how many rows hold real data.
			numberSamplesPerSubgroup.Add(sampleSubgroupSize_VSS);


			// Rows past the sample array receive rBadDataValue as a placeholder, so their history
			// length still matches the record count.
			for (int k = 0; k < i; k++)
			{
				SPCSampledValueRecord samplerecord = (SPCSampledValueRecord)sampledValues[k];
				// With k below samples.Length the real sample goes into row k.
				if (k < samples.Length)
					samplerecord.SetSampledValue(samples[k]);
				else
					samplerecord.SetSampledValue(rBadDataValue);

			}

			// Every calculated record receives the whole sample array and the size to use, and
			// works out its own statistic.
			for (int k = 0; k < calculatedValues.Count; k++)
			{
				SPCCalculatedValueRecord calcrecord = (SPCCalculatedValueRecord)calculatedValues[k];
				// For fixed-size charts sampleSubgroupSize_VSS still holds the constructor's
				// sample size, so that is the count passed.
				calcrecord.SetCalculatedValue(samples,sampleSubgroupSize_VSS);
			}

			// The limits are computed after the calculated values so that the limits and the
			// statistics stay in step for the same record.
			CalculateControlLimits(controllimits);

			// Incremented after the limits, so the histories hold one entry more than before when
			// the log reads them.
			currentNumberRecords++;

			// Logging comes last, because it reads the record at currentNumberRecords-1.
			AddNewSamplesDataLog();


			// Returns the index of the record just added, which is the old record count.
			return currentNumberRecords - 1;
		}

		/// <summary>
		/// Changes the notes of the newest record only. With no records, the index is -1.
		/// </summary>
		public void SetNotesString(string notes)
		{
			// Writes to the last note; the notes list must not be empty.
			int index = notesString.Length-1;
			// Replaces the whole note, unlike AppendNotesString, which adds to it.
			notesString[index] = notes;		
		}

		public void AppendNotesString(string notes, bool after)
		{
			// Works on the newest record only, like SetNotesString.
			int index = notesString.Length-1;
			// Trace: a note "A" with "B" and after true becomes "AB"; with after false it becomes
			// "BA".
			if(after)notesString[index] += notes;
			else notesString[index] = notes + notesString[index];
		}

		/// <summary>
		/// The indexed form lets AddAlarmToNotes append alarm text to any record's note, not just
		/// the newest.
		/// </summary>
		public void AppendNotesString(int index, string notes, bool after)
		{

			// index must be a valid record index; no range check is made here.
			if (after) notesString[index] += notes;
			else notesString[index] = notes + notesString[index];
		}
		/// <summary>
		/// Called at the end of each add overload so that a log row is written only after the
		/// record is complete.
		/// </summary>
		private void AddNewSamplesDataLog()
		{
			// Both the enable flag and the initialized flag must be set; enabling without opening
			// a file writes nothing.
			if (dataLogEnable)
				if (dataLogInitialized)
					AppendCurrentRecordValuesToDataLog(dataLogCSV, dataLogFilename);
		}
		/// <summary>
		/// Forwards with an empty note to the form that uses caller-supplied limits.
		/// </summary>
		public int AddNewSampleRecord(ChartCalendar timestamp, DoubleArray samples, DoubleArray controllimits)
		{
			return AddNewSampleRecord(timestamp, samples, controllimits, "");
		}

		/// <summary>
		/// Without a limits argument, each limit repeats its current value into its history, so
		/// limits stay fixed while records are added.
		/// </summary>
		public int AddNewSampleRecord(ChartCalendar timestamp, DoubleArray samples, string notes)
		{

			// The caller's calendar is cloned twice, once for the history and once for timeStamp.
			ChartCalendar clonedcal = (ChartCalendar)timestamp.Clone();

			timeStamp = (ChartCalendar)timestamp.Clone();

			timeStampValues.Add(clonedcal);

			groupNumberValues.Add((double)currentNumberRecords);
			notesString.Add(notes);
			notesColor.Add(Color.Transparent);

			int i = samples.Length;

			// setup for variable subgroup size
			if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				sampleSubgroupSize_VSS = i;
				i = sampleSubgroupSize;
			}

			numberSamplesPerSubgroup.Add(sampleSubgroupSize_VSS);

			for (int k = 0; k < i; k++)
			{
				SPCSampledValueRecord samplerecord = (SPCSampledValueRecord)sampledValues[k];
				if (k < samples.Length)
					samplerecord.SetSampledValue(samples[k]);
				else
					samplerecord.SetSampledValue(rBadDataValue);

			}

			for (int k = 0; k < calculatedValues.Count; k++)
			{
				SPCCalculatedValueRecord calcrecord = (SPCCalculatedValueRecord)calculatedValues[k];
				calcrecord.SetCalculatedValue(samples,sampleSubgroupSize_VSS);
			}

			// Passing null keeps every limit at its current value while the history still gains an
			// entry.
			CalculateControlLimits(null);

			currentNumberRecords++;

			AddNewSamplesDataLog();


			return currentNumberRecords - 1;			
		}



		/// <summary>
		/// xPlot, rPlot and r2Plot are stored directly as calculated values 0, 1 and 2 rather than
		/// computed from the samples. Any further values fall back to the normal calculation.
		/// </summary>
		public int AddNewSampleRecord(ChartCalendar timestamp, DoubleArray samples, string notes, double xPlot, double rPlot, double r2Plot, Color noteColor)
		{
			// This overload stores caller-supplied plot values in place of computing them.
			ChartCalendar clonedcal = (ChartCalendar)timestamp.Clone();

			timeStamp = (ChartCalendar)timestamp.Clone();

			timeStampValues.Add(clonedcal);
			groupNumberValues.Add((double)currentNumberRecords);
			notesString.Add(notes);
			// The only add overload that stores a caller-chosen note colour.
			notesColor.Add(noteColor);

			int i = samples.Length;

			// setup for variable subgroup size
			if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				sampleSubgroupSize_VSS = i;
				i = sampleSubgroupSize;
			}
			numberSamplesPerSubgroup.Add(sampleSubgroupSize_VSS);

			for (int k = 0; k < i; k++)
			{
				SPCSampledValueRecord samplerecord = (SPCSampledValueRecord)sampledValues[k];
				if (k < samples.Length)
					samplerecord.SetSampledValue(samples[k]);
				else
					samplerecord.SetSampledValue(rBadDataValue);

			}

			for (int k = 0; k < calculatedValues.Count; k++)
			{
				SPCCalculatedValueRecord calcrecord = (SPCCalculatedValueRecord)calculatedValues[k];
				// The record's slot decides which caller value it receives; slots 3 and above
				// compute from the samples.
				switch(k)
				{
					// Slot 0 receives xPlot, the primary plotted value in the default layouts.
					case 0 :
						calcrecord.SetCalculatedValue(samples,xPlot);
						break;
					case 1 :
						calcrecord.SetCalculatedValue(samples,rPlot);
						break;
					case 2 :
						calcrecord.SetCalculatedValue(samples,r2Plot);
						break;
					// Trace: a layout with four calculated records computes slot 3 from the
					// samples with sampleSubgroupSize_VSS.
					default :
						calcrecord.SetCalculatedValue(samples,sampleSubgroupSize_VSS);
						break;
				}

			}

			CalculateControlLimits(null);

			currentNumberRecords++;

			AddNewSamplesDataLog();


			return currentNumberRecords - 1;
		}


		/// <summary>
		/// Forwards with an empty note, so limits repeat their current values.
		/// </summary>
		public int AddNewSampleRecord(ChartCalendar timestamp, DoubleArray samples)
		{
			return AddNewSampleRecord(timestamp,samples,"");
		}

		/// <summary>
		/// Forwards to the x-first overload; the batch number is the double argument rather than
		/// the record count.
		/// </summary>
		public int AddNewSampleRecord(double timestamp, DoubleArray samples, DoubleArray controllimits, string notes)
		{

			// A fresh calendar stands in for the time stamp here. The double timestamp is used as
			// the batch number.
			ChartCalendar clonedcal = new ChartCalendar();
							
			// Argument order changes here: the double becomes x and the new calendar becomes the
			// time stamp.
			return AddNewSampleRecord(timestamp,clonedcal,samples,controllimits,notes);			
		}

		public int AddNewSampleRecord(double timestamp, DoubleArray samples, DoubleArray controllimits)
		{

			return AddNewSampleRecord(timestamp, samples, controllimits,"");		
		}
		/// <summary>
		/// Same as the limits form, but the limits repeat their current values.
		/// </summary>
		public int AddNewSampleRecord(double timestamp, DoubleArray samples, string notes)
		{

			ChartCalendar clonedcal = new ChartCalendar();
			
			// Forwards to the x-first overload that takes no limits.
			return AddNewSampleRecord(timestamp,clonedcal,samples,notes);
		}

		public int AddNewSampleRecord(double timestamp, DoubleArray samples)
		{

			return AddNewSampleRecord(timestamp,samples,"");
		}

		/// <summary>
		/// Takes neither a time nor a batch number, so both are supplied here.
		/// </summary>
		public int AddNewSampleRecord(DoubleArray samples, string notes)
		{

			ChartCalendar clonedcal = new ChartCalendar();
			
			// The batch number defaults to the record count, so the first record is batch 0.
			return AddNewSampleRecord((double)currentNumberRecords,clonedcal,samples,notes);
		}

		/// <summary>
		/// Forwards with an empty note.
		/// </summary>
		public int AddNewSampleRecord(DoubleArray samples)
		{

			return AddNewSampleRecord(samples,"" );
		}
		/// <summary>
		/// x becomes the batch number for this record, in place of the record count.
		/// </summary>
		public int AddNewSampleRecord(double x, ChartCalendar timestamp, DoubleArray samples, DoubleArray controllimits, string notes)
		{

			// The calendar is cloned once for the history, and that clone is cloned again for
			// timeStamp.
			ChartCalendar clonedcal = (ChartCalendar)timestamp.Clone();

			// timeStamp is a separate object from the stored history entry, as in the other
			// overloads.
			timeStamp = (ChartCalendar)clonedcal.Clone();

			timeStampValues.Add(clonedcal);
			notesString.Add(notes);
			notesColor.Add(Color.Transparent);
			// Any double is accepted as a batch number; nothing checks that the values are ordered
			// or unique.
			groupNumberValues.Add(x);

			int i = samples.Length;

			// setup for variable subgroup size
			if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				sampleSubgroupSize_VSS = i;
				i = sampleSubgroupSize;
			}
			numberSamplesPerSubgroup.Add(sampleSubgroupSize_VSS);

			// The same padding rule as the other overloads: rows past the sample array get
			// rBadDataValue.
			for (int k = 0; k < i; k++)
			{
				SPCSampledValueRecord samplerecord = (SPCSampledValueRecord)sampledValues[k];
				if (k < samples.Length)
					samplerecord.SetSampledValue(samples[k]);
				else
					samplerecord.SetSampledValue(rBadDataValue);

			}
			for (int k = 0; k < calculatedValues.Count; k++)
			{
				SPCCalculatedValueRecord calcrecord = (SPCCalculatedValueRecord)calculatedValues[k];
				// Variable charts pass the number of rows filled. Attribute charts pass the fixed
				// subgroup size as the sample count.
				if(spcChartType < CUSTOM_ATTRIBUTE_CONTROL_CHART)
					calcrecord.SetCalculatedValue(samples,i);
				else // defectives
					calcrecord.SetCalculatedValue(samples,sampleSubgroupSize);
			}

			// Caller-supplied limits, or null to repeat the current ones, as
			// CalculateControlLimits describes.
			CalculateControlLimits(controllimits);

			currentNumberRecords++;

			AddNewSamplesDataLog();

			return currentNumberRecords - 1;
		}

		public int AddNewSampleRecord(double x, ChartCalendar timestamp, DoubleArray samples, DoubleArray controllimits)
		{
			return AddNewSampleRecord(x, timestamp, samples, controllimits,"");	
		}


		/// <summary>
		/// The no-limits counterpart of the x overload above.
		/// </summary>
		public int AddNewSampleRecord(double x, ChartCalendar timestamp, DoubleArray samples, string notes)
		{

			ChartCalendar clonedcal = (ChartCalendar)timestamp.Clone();

			timeStamp = (ChartCalendar)clonedcal.Clone();

			timeStampValues.Add(clonedcal);
			notesString.Add(notes);
			notesColor.Add(Color.Transparent);

			// x is stored as the batch number, as in the limits form.
			groupNumberValues.Add(x);

			int i = samples.Length;

			// setup for variable subgroup size
			if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				sampleSubgroupSize_VSS = i;
				i = sampleSubgroupSize;
			}

			numberSamplesPerSubgroup.Add(sampleSubgroupSize_VSS);

			for (int k = 0; k < i; k++)
			{
				SPCSampledValueRecord samplerecord = (SPCSampledValueRecord)sampledValues[k];
				if (k < samples.Length)
					samplerecord.SetSampledValue(samples[k]);
				else
					samplerecord.SetSampledValue(rBadDataValue);

			}

			for (int k = 0; k < calculatedValues.Count; k++)
			{
				SPCCalculatedValueRecord calcrecord = (SPCCalculatedValueRecord)calculatedValues[k];

				if(spcChartType < CUSTOM_ATTRIBUTE_CONTROL_CHART)
					calcrecord.SetCalculatedValue(samples,i);
				else // defectives..
					calcrecord.SetCalculatedValue(samples,sampleSubgroupSize);


			}

			// No limits argument, so every limit repeats its current value in its history.
			CalculateControlLimits(null);

			currentNumberRecords++;

			AddNewSamplesDataLog();

			return currentNumberRecords - 1;
		}

		/// <summary>
		/// Forwards with an empty note.
		/// </summary>
		public int AddNewSampleRecord(double x, ChartCalendar timestamp, DoubleArray samples)
		{

			return AddNewSampleRecord(x, timestamp, samples,"");
		}

		/// <summary>
		/// Uses the chart's own CSV formatter.
		/// </summary>
		private int Save(string filename, bool append)
		{
			return Save(dataLogCSV, filename, append);
		}

		/// <summary>
		/// append writes only the newest record. Otherwise the file is rewritten with the prefix,
		/// the headings and the rows.
		/// </summary>
		private int Save(CSV csv, string filename, bool append)
		{
			// The error code comes from whichever write path runs: 0 on success, or the code that
			// path returns.
			int traperror = 0;

			// The append path writes only the newest record and needs no prefix or headings.
			if (append)
				traperror = AppendCurrentRecordValuesToDataLog(csv, filename);
			else
			{
				traperror = OutputAllValuesToDataLog(csv, filename);
			}

			return traperror;
		}

		/// <summary>
		/// A whole-file write; an existing file of that name is overwritten.
		/// </summary>
		public int Save(CSV csv, string filename)
		{
			return Save(csv, filename, false);
		}


		/// <summary>
		/// Whole-file write with dataLogCSV.
		/// </summary>
		public int Save(string filename)
		{
			return Save(filename, false);

		}


		/// <summary>
		/// Uses the current dataLogFlags and no user string.
		/// </summary>
		public int DataLogFileOpenForWrite(string filename)
		{
			int traperror = 0;

			// Forwards to the flags overload, which in turn uses dataLogCSV.
			traperror = DataLogFileOpenForWrite(filename, dataLogFlags);

			return traperror;

		}

		/// <summary>
		/// The file name has the root followed by month, day, year, hour, minute and second, each
		/// unpadded and separated by "-". Month 3 is written as "3", not "03".
		/// </summary>
		public int DataLogFileOpenForWrite()
		{
			// DateTime.Now gives local time, so the name reflects the machine's clock setting.
			DateTime cdt = System.DateTime.Now;
			int traperror = 0;

			string monthstring = ((int)cdt.Month).ToString();
			string daystring = ((int)cdt.Day).ToString();
			string yearstring = ((int)cdt.Year).ToString();
			string hourstring = ((int)cdt.Hour).ToString();
			string minutestring = ((int)cdt.Minute).ToString();
			string secondstring = ((int)cdt.Second).ToString();

			// The fields are not padded, so names from different times may not sort in time order
			// as text.
			string timestamp = monthstring + "-" + daystring + "-" +yearstring + "-"  + hourstring + "-"  + minutestring  + "-"  + secondstring;

			// The name is built from DefaultDataLogFilenameRoot, the time stamp and a ".txt"
			// extension, though the content is CSV rows.
			string filename = DefaultDataLogFilenameRoot + "-" + timestamp + ".txt";

			// The new name becomes dataLogFilename, so later appends go to this file.
			traperror = DataLogFileOpenForWrite(filename, dataLogFlags);

			return traperror;

		}


		/// <summary>
		/// Lets the caller add a user string row while still using dataLogCSV.
		/// </summary>
		public int DataLogFileOpenForWrite(string filename, int datalogflags, string userstring)
		{
			int traperror = 0;

			traperror = DataLogFileOpenForWrite(dataLogCSV, filename, datalogflags, userstring);

			return traperror;

		}

		/// <summary>
		/// No user string; the flags given here replace dataLogFlags.
		/// </summary>
		public int DataLogFileOpenForWrite(string filename, int datalogflags)
		{
			int traperror = 0;

			traperror = DataLogFileOpenForWrite(dataLogCSV, filename, datalogflags);

			return traperror;

		}


		/// <summary>
		/// Returns null when the file cannot be opened because of an IOException. Callers check for
		/// null instead of catching.
		/// </summary>
		private StreamWriter OpenOutputFile(string filename, bool append)
		{
			// Only IOException is caught; exceptions of other types, such as
			// UnauthorizedAccessException, pass to the caller.
			StreamWriter pWriter = null;

			try
			{
				// With append false the file is created or truncated; with append true new text
				// goes to the end.
				pWriter = new StreamWriter(filename, append);
			}

			catch (System.IO.IOException)
			{
				// A null return is the only failure signal, so callers branch on null.
				pWriter = null;
			}

			return pWriter;
		}

		/// <summary>
		/// Forwards with an empty user string.
		/// </summary>
		public int DataLogFileOpenForWrite(CSV csv, string filename, int datalogflags)
		{
			int traperror = 0;

			// The empty string still goes through OutputUserStringToDataLog, which writes the row
			// if the user string flag is set.
			traperror = DataLogFileOpenForWrite(csv, filename, datalogflags,"");

			return traperror;

		}

		/// <summary>
		/// The log is marked enabled and initialized before the file is opened. It stays that way
		/// even when the open fails, and later records still try to append.
		/// </summary>
		public int DataLogFileOpenForWrite(CSV csv, string filename, int datalogflags, string userstring)
		{
			// The writer lives only for this call and is closed before returning.
			StreamWriter pWriter = null;

			int traperror = 0;

			// The flags are stored before anything is written, so the prefix records these same
			// flags.
			dataLogFlags = datalogflags;
			// Setting both flags here enables per-record appends from AddNewSamplesDataLog for
			// this file.
			dataLogEnable = true;
			dataLogInitialized = true;
			// Stored so that later appends reopen this same file.
			dataLogFilename = filename;
			// The given CSV replaces dataLogCSV, so its time format governs every later row.
			dataLogCSV = csv;


			// append false truncates any earlier file of the same name before the header rows go
			// in.
			pWriter = OpenOutputFile(filename, false);
			if (pWriter != null)
			{
				// Order matters: prefix, user string, then column headings.
				// ReadAllValuesFromStream expects the same order.
				traperror = OutputFilePrefixToDataLog(csv, pWriter);
				// Each call overwrites traperror, so only the last step's code is returned.
				traperror = OutputUserStringToDataLog(csv, pWriter,userstring);
				traperror = OutputColumnHeadsToDataLog(csv, pWriter);
				// Closing flushes the header rows before any record row is appended in a separate
				// open.
				pWriter.Close();
			}


			// Returns 0 when the open fails, since traperror is set only inside the success
			// branch.
			return traperror;
		}

		private int AppendCurrentRecordValuesToStream(CSV csv, StreamWriter pWriter)
		{

			// Stays 0; the code has no path that sets an error.
			int traperror = 0;

			SPCSampledValueRecord samplerecord;
			SPCCalculatedValueRecord calcrecord;
			SPCControlLimitRecord ctrrecord;

			// Only the newest record is written. The record is identified by currentNumberRecords.
			if (currentNumberRecords > 0)
			{
				// The batch number comes from the newest entry in groupNumberValues.
				if ((dataLogFlags & DATALOG_FILE_BATCH_NUMBER) != 0)csv.WriteDouble(pWriter, groupNumberValues[currentNumberRecords - 1]);
				// The latest timeStamp is written, not the history entry for the record.
				if ((dataLogFlags & DATALOG_FILE_TIME_STAMP) != 0)csv.WriteTime(pWriter, timeStamp);

				// Every sample row is written, including padding rows that hold rBadDataValue for
				// smaller VSS subgroups.
				if ((dataLogFlags & DATALOG_FILE_SAMPLED_VALUES) != 0)
				{
					// SampledValue is the current value of each row, which after an add is the
					// newest record's value.
					for (int i = 0; i < sampledValues.Count; i++)
					{
						samplerecord = (SPCSampledValueRecord)sampledValues[i];
						// WriteDouble formats the value through the CSV object, so its settings
						// decide the text.
						csv.WriteDouble(pWriter, samplerecord.SampledValue);
					}
				}

				// The current value of each calculated record, in slot order, matching the heading
				// order.
				if ((dataLogFlags & DATALOG_FILE_CALCULATED_VALUES) != 0)
				{
					for (int i = 0; i < calculatedValues.Count; i++)
					{
						calcrecord = (SPCCalculatedValueRecord)calculatedValues[i];
						csv.WriteDouble(pWriter, calcrecord.CalculatedValue);
					}
				}

				// The current value of each limit, one column per slot, in the same order as the
				// headings.
				if ((dataLogFlags & DATALOG_FILE_CONTROL_LIMIT_VALUES) != 0)
				{
					for (int i = 0; i < controlLimitValues.Count; i++)
					{
						ctrrecord = (SPCControlLimitRecord)controlLimitValues[i];
						csv.WriteDouble(pWriter, ctrrecord.ControlLimitValue);
					}
				}

				// Notes go last when the notes flag is set.
				if ((dataLogFlags & DATALOG_FILE_NOTES) != 0)csv.Write(pWriter, notesString[currentNumberRecords-1]);
				// Each row ends with an empty field before the newline.
				csv.Write(pWriter, "");
				// Ends the row so the next append starts a new line.
				csv.Writeln(pWriter);

			}

			return traperror;
		}

		/// <summary>
		/// Opens, writes and closes the file for each call, so no handle stays open between
		/// records.
		/// </summary>
		public int AppendCurrentRecordValuesToDataLog(CSV csv, string filename)
		{

			StreamWriter pWriter = null;

			int traperror = 0;

			bool append = true;

			// No record means no open at all, so the file is not touched.
			if (currentNumberRecords > 0)
			{
				// append true adds to the end of the file written by DataLogFileOpenForWrite.
				pWriter = OpenOutputFile(filename, append);
				if (pWriter != null)
				{
					// The row written is built from the newest record's current values.
					traperror = AppendCurrentRecordValuesToStream(csv, pWriter);
					// Closing after each row flushes it, so the row is on disk even if the program
					// stops later.
					pWriter.Close();
				}
				else
				{
					// 801 is the error code for a file that cannot be opened. No records means no
					// write and a return of 0.
					traperror = 801;
				}
			}

			// 0 on success or with no records, 801 when the file cannot be opened.
			return traperror;
		}

		/// <summary>
		/// Rewrites the file from scratch with a prefix, headings and record rows.
		/// </summary>
		public int OutputAllValuesToDataLog(CSV csv, string filename)
		{

			StreamWriter pWriter = null;

			int traperror = 0;

			bool append = false;


			// append false truncates any existing log of this name.
			pWriter = OpenOutputFile(filename, append);
			if (pWriter != null)
			{
				// The stream method writes the prefix and headings but no user string row.
				traperror = OutputAllValuesToStream(csv, pWriter);
				pWriter.Close();
			}

			// Returns 0 even when the open fails, because no code is set on that path.
			return traperror;

		}


		/// <summary>
		/// Shares the row writer with the append path, so the column layout is the same in both.
		/// </summary>
		private int OutputAllValuesToStream(CSV csv, StreamWriter pWriter)
		{
			int traperror = 0;
			// The return codes of the prefix and heading writers are not kept.
			OutputFilePrefixToDataLog(csv, pWriter);
			// Headings follow the prefix immediately, with no user string row between them.
			OutputColumnHeadsToDataLog(csv, pWriter);

			// Every pass writes the newest record again, because AppendCurrentRecordValuesToStream
			// reads only the last index. The file holds currentNumberRecords copies of that row.
			for (int i = 0; i < currentNumberRecords; i++)
			{
				// Each pass hands the same writer to the row writer, so all rows go to this one
				// stream.
				traperror = AppendCurrentRecordValuesToStream(csv, pWriter);
				// The loop stops at the first nonzero code; the row writer here returns 0.
				if (traperror != 0)
                {
					break;
                }
			}

			return traperror;
		}

		/// <summary>
		/// Whole-file write with dataLogCSV.
		/// </summary>
		public int OutputAllValuesToDataLog(string filename)
		{
			return OutputAllValuesToDataLog(dataLogCSV, filename);
		}


		/// <summary>
		/// The user string row sits between the prefix and the headings, as in
		/// DataLogFileOpenForWrite.
		/// </summary>
		private int OutputUserStringToDataLog(CSV csv, StreamWriter pWriter , string userstring)
		{
			int traperror = 0;
			// The string is stored even when the flag is clear, so DataLogUserString reflects the
			// last value passed.
			dataLogUserString = userstring;
			// The row is written only when the user string flag is set in dataLogFlags.
			if ((dataLogFlags & DATALOG_USER_STRING) != 0)
			{
				// The whole user string is one field on its own row.
				csv.Write(pWriter, userstring);
				csv.Writeln(pWriter);
			}
			return traperror;
		}
		/// <summary>
		/// Writes nothing when NO_DATALOG_FILE_PREFIX is set, which includes DATALOG_FILE_ALL.
		/// </summary>
		private int OutputFilePrefixToDataLog(CSV csv, StreamWriter pWriter)
		{

			int traperror = 0;

			// The prefix row is seven integers: revision, chart type, flags, then the sample,
			// calculated, limit and capability counts.
			if (!((dataLogFlags & NO_DATALOG_FILE_PREFIX) == NO_DATALOG_FILE_PREFIX))
			{
				// The revision goes first so that the reader can decide whether the process
				// capability count follows.
				csv.WriteLong(pWriter, fileRevisionLevel);
				// The chart type is written for reference; the reader skips over it.
				csv.WriteLong(pWriter, spcChartType); 
				csv.WriteLong(pWriter, dataLogFlags);
				// The three counts let a reader know how many columns each section holds.
				csv.WriteLong(pWriter, sampledValues.Count);
				csv.WriteLong(pWriter, calculatedValues.Count);
				csv.WriteLong(pWriter, controlLimitValues.Count);
				// The capability count is the seventh field; readers of revision 16 or lower do
				// not expect it.
				csv.WriteLong(pWriter, processCapabilityValues.Count);
				// Ends the prefix row.
				csv.Writeln(pWriter);
			}
			return traperror;
		}

		/// <summary>
		/// Column headings in the same order that AppendCurrentRecordValuesToStream writes values.
		/// </summary>
		private int OutputColumnHeadsToDataLog(CSV csv, StreamWriter pWriter)
		{

			SPCSampledValueRecord samplerecord;
			SPCCalculatedValueRecord calcrecord;
			SPCControlLimitRecord ctrrecord;

			// With the heading flag clear, no heading row is written at all.
			if ((dataLogFlags & DATALOG_FILE_COLUMN_HEADS) != 0)
			{
				// The batch and time stamp headings are static, so every chart writes the same
				// heading text.
				if ((dataLogFlags & DATALOG_FILE_BATCH_NUMBER) != 0)csv.Write(pWriter, batchColumnHeadString);
				if ((dataLogFlags & DATALOG_FILE_TIME_STAMP) != 0)csv.Write(pWriter, timeStampColumnString);

				if ((dataLogFlags & DATALOG_FILE_SAMPLED_VALUES) != 0)
				{
					for (int i = 0; i < sampledValues.Count; i++)
					{
						samplerecord = (SPCSampledValueRecord)sampledValues[i];
						// Each sample row's description becomes its heading, for example "Sample
						// #0" by default.
						csv.Write(pWriter, samplerecord.ValueDescription);
					}
				}

				if ((dataLogFlags & DATALOG_FILE_CALCULATED_VALUES) != 0)
				{
					for (int i = 0; i < calculatedValues.Count; i++)
					{
						calcrecord = (SPCCalculatedValueRecord)calculatedValues[i];
						csv.Write(pWriter, calcrecord.ValueDescription);
					}
				}

				if ((dataLogFlags & DATALOG_FILE_CONTROL_LIMIT_VALUES) != 0)
				{
					for (int i = 0; i < controlLimitValues.Count; i++)
					{
						ctrrecord = (SPCControlLimitRecord)controlLimitValues[i];
						// Limit columns use each limit's ControlLimitText, for example "LCL" or
						// "XBAR".
						csv.Write(pWriter, ctrrecord.ControlLimitText);
					}
				}

				// Notes heading, written when the notes flag is set.
				if ((dataLogFlags & DATALOG_FILE_NOTES) != 0)csv.Write(pWriter, notesColumString);
				// Unlike the record rows, no empty field is written before the newline.
				csv.Writeln(pWriter);
			}
			// Returns 0 whatever was written.
			return 0;
		}

		/// <summary>
		/// Wraps the formatter overload with dataLogCSV.
		/// </summary>
		private int OutputColumnHeadsToDataLog(StreamWriter pWriter)
		{

			return OutputColumnHeadsToDataLog(dataLogCSV, pWriter);
		}


		/// <summary>
		/// The record count assumes exactly one prefix row and one heading row. A user string row
		/// would be counted as a batch as well.
		/// </summary>
		private int ReadAllValuesFromStream(CSV csv, StreamReader pReader)
		{
		
			// Set only when a record read throws IOException.
			int traperror = 0;

			// Counting rows moves through the stream, which is why it is rewound below.
			int numrows = csv.GetFileNumRows(pReader);   // total number of rows

			int numbatches = numrows - 2;  // get rid of the data header and the column headings-  remaining is number of batches

			// These locals shadow the fields of the same names, so the counts read from the file
			// do not replace the chart's own counts.
			int datalogfileflags = 0,numSampledValues = 0,numCalculatedValues = 0, numControlLimitValues = 0, numPCapValues = 0;


			// Trace: a prefix, headings and four record rows make 6 rows and 4 batches; a file
			// with just the two header rows gives 0, and nothing is read.
			if (numbatches > 0)
			{

				// GetFileNumRows moved through the stream, so it is rewound before parsing.
				pReader.BaseStream.Seek(0, SeekOrigin.Begin);


				// The revision decides whether the prefix holds a seventh count.
				int previousfilerevisionlevel = (int)csv.ReadLong(pReader); 
				// The stored chart type is read only to advance past it. The current chart layout
				// is kept.
				int charttype = (int)csv.ReadLong(pReader);							// not used in this context
				// The flags stored in the file, not dataLogFlags, decide which sections the
				// following rows hold.
				datalogfileflags = (int)csv.ReadLong(pReader);		
				// The three counts bound how many columns are read per section; extra columns in
				// the chart are left unread.
				numSampledValues = (int)csv.ReadLong(pReader);
				numCalculatedValues = (int)csv.ReadLong(pReader);
				numControlLimitValues = (int)csv.ReadLong(pReader);
				
				// Files at revision 16 or lower have no process capability count in the prefix.
				if(previousfilerevisionlevel > 16)
				{
					// Files above revision 16 write this count, so it is read only for them.
					numPCapValues = (int)csv.ReadLong(pReader);
				}

				// Moves past the end of the prefix row.
				csv.Readln(pReader);


				// A user string row comes right after the prefix when the file's flags say so.
				if ((datalogfileflags & DATALOG_USER_STRING) != 0)
				{
					// The read text replaces dataLogUserString.
					dataLogUserString = csv.Read(pReader);
					csv.Readln(pReader);
				}
				
				// Headings are read only when the file's flags say a heading row is present.
				if ((datalogfileflags & DATALOG_FILE_COLUMN_HEADS) != 0)
					traperror = ReadColumnHeadsFromDataLog(csv, pReader, datalogfileflags, numSampledValues, numCalculatedValues, numControlLimitValues, numPCapValues );
				// Only the record rows are inside the try, so a failure there still returns the
				// heading result.
				try
				{


					// Records are appended to the existing lists rather than replacing them.
					// currentNumberRecords restarts at 0 and counts the rows read.
					currentNumberRecords = 0;
					// One row is read per batch counted above.
					for (int i = 0; i < numbatches; i++)
					{
						// Each row adds to the histories and overwrites the current value of every
						// record.
						ReadCurrentRecordValuesfromStream(csv, pReader, datalogfileflags, numSampledValues, numCalculatedValues, numControlLimitValues, numPCapValues);
						// The count rises after each row, because the row reader uses it as the
						// batch number when the file has no batch column.
						currentNumberRecords++;
					}
				}
				catch (System.IO.IOException)
				{
					// An IO failure stops the loop and leaves the rows read so far in place.
					traperror = ChartObj.ERROR_FILEREAD;
				}

			}
			// 0 on success or an empty file, ERROR_FILEREAD on an IO failure while reading rows.
			return traperror;
		}

		/// <summary>
		/// Reads a log that has no prefix row. The caller supplies the flags and counts in its
		/// place.
		/// </summary>
		private int ReadAllValuesFromStream(CSV csv, StreamReader pReader, int datalogfileflags, int samplevaluecount, int calculatedvaluecount, int controllimitvaluecount, int processcapabilityvaluecount)
		{
		
			// Same structure as the prefix reader, but the flags and counts come from the caller.
			int traperror = 0;

			// Counting rows moves through the stream before parsing starts.
			int numrows = csv.GetFileNumRows(pReader);   // total number of rows

			int numbatches = numrows - 2;  // get rid of the data header and the column headings-  remaining is number of batches

			// The row count is still reduced by two, as in the prefix form.
			if (numbatches > 0)
			{
				// Rewinds to the very start, where a prefix-free file begins with its user string
				// or heading row.
				pReader.BaseStream.Seek(0,SeekOrigin.Begin);

				// Uses the caller's flags to decide whether a user string row comes first.
				if ((datalogfileflags & DATALOG_USER_STRING) != 0)
				{
					dataLogUserString = csv.Read(pReader);
					csv.Readln(pReader);
				}
				
				// The caller's counts bound the number of headings read per section.
				if ((datalogfileflags & DATALOG_FILE_COLUMN_HEADS) != 0)
					traperror = ReadColumnHeadsFromDataLog(csv, pReader, datalogfileflags, samplevaluecount, calculatedvaluecount, controllimitvaluecount, processcapabilityvaluecount );
				try
				{


					// Restarts the count, which also serves as the fallback batch number for each
					// row.
					currentNumberRecords = 0;
					for (int i = 0; i < numbatches; i++)
					{
						ReadCurrentRecordValuesfromStream(csv, pReader, datalogfileflags, samplevaluecount, calculatedvaluecount, controllimitvaluecount, processcapabilityvaluecount);
						currentNumberRecords++;
					}
				}
				catch (System.IO.IOException)
				{
					// Same error handling as the prefix form.
					traperror = ChartObj.ERROR_FILEREAD;
				}
			}
			return traperror;
		}

		/// <summary>
		/// The counterpart of OpenOutputFile for reading.
		/// </summary>
		private StreamReader OpenInputFile(string filename)
		{
			// Stays null if the constructor throws an IOException.
			StreamReader pReader = null;
			try
			{
				// FileNotFoundException and DirectoryNotFoundException derive from IOException, so
				// a missing file returns null here.
				pReader = new StreamReader(filename);
			}

			catch (System.IO.IOException)
			{
				// Callers map a null reader to error 801.
				pReader = null;
			}

			return pReader;
		}

		/// <summary>
		/// Uses the given formatter and expects a prefix row.
		/// </summary>
		public int ReadAllValuesFromFile(CSV csv, string filename)
		{

			StreamReader pReader = null;
			int traperror = 0;

			// A failed open returns null rather than throwing an IOException.
			pReader = OpenInputFile(filename);
			if (pReader != null)
			{
				traperror = ReadAllValuesFromStream(csv, pReader);
				pReader.Close();
			}
			else
			{
				// 801 is the same code that the append path returns for an open failure.
				traperror = 801;
			}
			return traperror;
		}

		/// <summary>
		/// For files without a prefix: the current dataLogFlags and the counts given here describe
		/// the layout.
		/// </summary>
		public int ReadAllValuesFromFile(string filename, int samplevaluecount, int calculatedvaluecount, int controllimitvaluecount, int processcapabilityvaluecount)
		{

			StreamReader pReader = null;
			int traperror = 0;

			pReader = OpenInputFile(filename);
			if (pReader != null)
			{
				// Reads with dataLogCSV, so the chart's formatter must match the one that wrote
				// the file.
				traperror = ReadAllValuesFromStream(dataLogCSV, pReader, dataLogFlags, samplevaluecount, calculatedvaluecount, controllimitvaluecount, processcapabilityvaluecount);
				pReader.Close();
			}
			else
			{
				// 801 for an open failure, matching the other read and write paths.
				traperror = 801;
			}
			return traperror;

		}

		/// <summary>
		/// Prefix-based read with dataLogCSV.
		/// </summary>
		public int ReadAllValuesFromFile(string filename)
		{
			return ReadAllValuesFromFile(dataLogCSV, filename);
		}


		/// <summary>
		/// The counts give how many columns of each section the file holds.
		/// </summary>
		private int ReadColumnHeadsFromDataLog(CSV csv, StreamReader pReader, int datalogflags, int samplevaluecount, int calculatedvaluecount, int controllimitvaluecount, int processcapabilityvaluecount)
		{
			SPCSampledValueRecord samplerecord;
			SPCCalculatedValueRecord calcrecord;
			SPCControlLimitRecord ctrrecord;

			// The same check as the caller's, so this method can also be called on its own.
			if ((datalogflags & DATALOG_FILE_COLUMN_HEADS) != 0)
			{
				if ((datalogflags & DATALOG_FILE_BATCH_NUMBER) != 0)
				{
					// Overwrites the static heading string, which changes the heading for every
					// chart instance, not just this one.
					batchColumnHeadString = csv.Read(pReader);
				}
				if ((datalogflags & DATALOG_FILE_TIME_STAMP) != 0)
				{
					// The time stamp heading is static too and is replaced from the file.
					timeStampColumnString = csv.Read(pReader);
				}

				if ((datalogflags & DATALOG_FILE_SAMPLED_VALUES) != 0)
				{
					// Only columns that exist in both the file and this chart are read. If the
					// file has more columns, the rest of the row is skipped by Readln.
					for (int i = 0; i < sampledValues.Count; i++)
					{
						if (i < samplevaluecount)
						{
							samplerecord = (SPCSampledValueRecord)sampledValues[i];
							samplerecord.ValueDescription = csv.Read(pReader); ;
						}
					}
				}

				if ((datalogflags & DATALOG_FILE_CALCULATED_VALUES) != 0)
				{
					// Calculated headings overwrite the descriptions of the existing records, up
					// to the smaller of the two counts.
					for (int i = 0; i < calculatedValues.Count; i++)
					{
						// Trace: a chart with 3 calculated records reading a file count of 2
						// updates slots 0 and 1 only.
						if (i < calculatedvaluecount)
						{
							calcrecord = (SPCCalculatedValueRecord)calculatedValues[i];
							calcrecord.ValueDescription = csv.Read(pReader); ;
						}
					}
				}

				if ((datalogflags & DATALOG_FILE_CONTROL_LIMIT_VALUES) != 0)
				{
					for (int i = 0; i < controlLimitValues.Count; i++)
					{
						if (i < controllimitvaluecount)
						{
							ctrrecord = (SPCControlLimitRecord)controlLimitValues[i];
							// Limit headings become each limit's ControlLimitText.
							ctrrecord.ControlLimitText = csv.Read(pReader);
						}
					}
				}
				// Skips to the next line after the heading fields.
				csv.Readln(pReader);
			}
			// Returns 0 whatever was read.
			return 0;

		}

		/// <summary>
		/// Values are assigned directly, without recalculation, so loaded statistics are taken as
		/// stored in the file.
		/// </summary>
		private int ReadCurrentRecordValuesfromStream(CSV csv, StreamReader pReader, int datalogflags, int samplevaluecount, int calculatedvaluecount, int controllimitvaluecount, int processcapabilityvaluecount)
		{

			// These arrays and the calendar are allocated per row, and only timevalue is replaced
			// by what is read.
			DoubleArray samples = new DoubleArray();
			DoubleArray calculatedcvars = new DoubleArray();
			DoubleArray ctrlimits = new DoubleArray();
			string s;
			double d = 0.0;
			double sampleval = 0.0;
			// Replaced by the parsed time when the file carries time stamps.
			ChartCalendar timevalue = new ChartCalendar();

			SPCSampledValueRecord samplerecord;
			SPCCalculatedValueRecord calcrecord;
			SPCControlLimitRecord ctrrecord;


			// Stays 0; the method has no error path of its own.
			int traperror = 0;

			// The count starts at 0 in the callers and only rises, so this check passes on every
			// call from them.
			if (currentNumberRecords >= 0)
			{

				// Without a batch column, the batch number falls back to the record count, so rows
				// are numbered 0, 1, 2.
				if ((datalogflags & DATALOG_FILE_BATCH_NUMBER) != 0)
				{
					// The batch number is read as a double, matching how the writer stored it.
					d = csv.ReadDouble(pReader);
				}
				else
					d = (double)currentNumberRecords;
				// groupNumberValues gains one entry per row whichever branch ran.
				groupNumberValues.Add(d);

				// Without a time stamp column, no time stamp entry is added for the row.
				if ((datalogflags & DATALOG_FILE_TIME_STAMP) != 0)
				{
					timevalue = csv.ReadTime(pReader);
					// The parsed calendar is stored directly as the history entry.
					timeStampValues.Add(timevalue);
				}

				// Sample values go into each row's current value; the row count read is the
				// smaller of the chart's rows and the file's count.
				if ((datalogflags & DATALOG_FILE_SAMPLED_VALUES) != 0)
				{
					for (int i = 0; i < sampledValues.Count; i++)
					{
						// Columns beyond the chart's rows are not read here.
						if (i < samplevaluecount)
						{
							samplerecord = (SPCSampledValueRecord)sampledValues[i];
							sampleval = csv.ReadDouble(pReader);
							// The value is assigned through the property, with no recalculation of
							// any statistic.
							samplerecord.SampledValue = sampleval;
						}
					}
				}

				if ((datalogflags & DATALOG_FILE_CALCULATED_VALUES) != 0)
				{
					for (int i = 0; i < calculatedValues.Count; i++)
					{
						if (i < calculatedvaluecount)
						{
							calcrecord = (SPCCalculatedValueRecord)calculatedValues[i];
							sampleval = csv.ReadDouble(pReader);
							// Calculated values are taken as stored, not recomputed from the
							// samples just read.
							calcrecord.CalculatedValue = sampleval;
						}
					}
				}

				if ((datalogflags & DATALOG_FILE_CONTROL_LIMIT_VALUES) != 0)
				{
					for (int i = 0; i < controlLimitValues.Count; i++)
					{
						if (i < controllimitvaluecount)
						{
							ctrrecord = (SPCControlLimitRecord)controlLimitValues[i];
							sampleval = csv.ReadDouble(pReader);
							// Each limit's current value is set from the file, record by record,
							// so the last row read leaves the final limits.
							ctrrecord.ControlLimitValue = sampleval;
						}
					}
				}

				// Without a notes column, no note or colour entry is added for the row.
				if ((datalogflags & DATALOG_FILE_NOTES) != 0)
				{

					// The note is read as one field, as the writer wrote it.
					s = csv.Read(pReader);
					notesString.Add(s);
					// Notes read from a file always start transparent.
					notesColor.Add(Color.Transparent);

				}
				// Skips past the rest of the row, including the empty trailing field the writer
				// adds.
				csv.Readln(pReader);
			}
			return traperror;
		}


		/// <summary>
		/// Computes the target and a single pair of limits for the primary chart from the
		/// statistics collected so far. The limit formulas live in SPCControlParameters.
		/// </summary>
		public void GetPrimaryControlLimits(int primaryindex, int secondaryindex, double sigmalevel, ref double target, ref double lcl, ref double ucl)
		{

			// Go through all charts evaluating XBAR and SIGMA values from mean chart

			// MEAN/RANGE CHART

		    if(spcChartType == MEAN_RANGE_CHART)
			{
				// For mean/range, the target is the XBAR statistic of the mean record.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				// dmean is the mean across records of the primary calculated value.
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  

				// The range record's statistic supplies the spread that the formula scales by the
				// sigma level.
				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				// For range, MEAN_CALC_TYPE gives the average range across records, the RBAR
				// input.
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);

				target = dmean;
				// The sample size passed is the fixed sampleSubgroupSize.
				lcl = SPCControlParameters.XBarRangeCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar ,sigmalevel);
				ucl = SPCControlParameters.XBarRangeCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar ,sigmalevel);
			}

			// MEDIAN/RANGE CHART
		    else if(spcChartType == MEDIAN_RANGE_CHART)
			{
				// Median/range takes the MEDIAN statistic of both the median and the range
				// records.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double d1 = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEDIAN_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				// The range input here is the median of the ranges rather than their mean.
				double d2 = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEDIAN_CALC_TYPE);

				target = d1;
				lcl = SPCControlParameters.MedianRangeCalculateMedianLCL(sampleSubgroupSize,d1,d2,sigmalevel);
				ucl = SPCControlParameters.MedianRangeCalculateMedianUCL(sampleSubgroupSize,d1,d2,sigmalevel);
			}

			// MEAN/SIGMA CHART

		    else if(spcChartType == MEAN_SIGMA_CHART)
			{
				// Mean/sigma uses the XBAR statistic of the sigma record as its spread input.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				// Named dRBar, but this value is the average sigma from the secondary record.
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				target = dmean;
				lcl = SPCControlParameters.XBarSigmaCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
				ucl = SPCControlParameters.XBarSigmaCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
			}

		    else if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				// The VSS form reads the LO statistics that its calculated records keep.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_LO_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				// The VSS spread input is the SIGMA_LO statistic of the sigma record.
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_LO_CALC_TYPE);

				target = dmean;
				lcl = SPCControlParameters.XBarSigmaCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
				ucl = SPCControlParameters.XBarSigmaCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
			}
		    else if(spcChartType == MEAN_VARIANCE_CHART)
			{
				// Mean/variance goes through the mean/sigma formulas with the variance record's
				// XBAR statistic as the spread.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				// The spread here is the average of the variance values.
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				target = dmean;
				lcl = SPCControlParameters.XBarSigmaCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
				ucl = SPCControlParameters.XBarSigmaCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
			}
		    else if(spcChartType == INDIVIDUAL_RANGE_CHART)
			{
				// The individual chart takes its mean from the raw sample row, not from a
				// calculated value.
				SPCSampledValueRecord samplevalue = (SPCSampledValueRecord)sampledValues[primaryindex];    //assumes the 0 index is the sample value
				double dmean = samplevalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);  

				// The individual chart's spread is the ABSRANGE statistic of the range record.
				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				// ABSRANGE_CALC_TYPE is the average of the absolute ranges between records.
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.ABSRANGE_CALC_TYPE);

				target = dmean;
				// The individual formulas still receive sampleSubgroupSize as an argument.
				lcl = SPCControlParameters.IndividualRangeCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
				ucl = SPCControlParameters.IndividualRangeCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
			}	
			else if(spcChartType == EWMA_CHART)
			{
				// EWMA statistics come from calculated value 1, the plain mean, and not from the
				// EWMA value at 0. A set override replaces either statistic.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(1);
				// dmean and dRBar become the process mean and sigma for the EWMA formulas.
				double dmean,dRBar;
				// With the override set, processMean replaces the sampled mean.
				if(processMeanOverride)dmean = processMean;
				else dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);  
				if(processSigmaOverride)dRBar = processSigma;
				else dRBar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);

				target = dmean;
				// The steady-state formulas take no updateIndex.
				if(ewma_UseSSLimits)
				{
					// EWMA_Lambda is read through the property, which returns ewma_Lambda.
					lcl = SPCControlParameters.EWMASSCalculateLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,EWMA_Lambda);
					ucl = SPCControlParameters.EWMASSCalculateUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,EWMA_Lambda);
				}
				else
				{
					// The time-varying formulas take updateIndex, which starts at 10000.
					lcl = SPCControlParameters.EWMACalculateLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,EWMA_Lambda,updateIndex);
					ucl = SPCControlParameters.EWMACalculateUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,EWMA_Lambda,updateIndex);
				}
			}
			else if(spcChartType == MA_CHART)
			{
				// MA takes its mean and sigma from a raw sample row chosen by primaryindex, not
				// from a calculated record.
				SPCSampledValueRecord calcvalue = (SPCSampledValueRecord)sampledValues[primaryindex];
				double dmean,dRBar;
				if(processMeanOverride)dmean = processMean;
				else dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);
				if(processSigmaOverride)dRBar = processSigma;
				else dRBar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);

				target = dmean;

				// The full ma_w window is passed here; only the VSS form caps it by updateIndex.
				lcl = SPCControlParameters.MASSCalculateLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,ma_w);
				ucl = SPCControlParameters.MASSCalculateUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,ma_w);
			}		
			else if(spcChartType == TABCUSUM_CHART)
			{
				// CUSUM also reads from the raw sample row chosen by primaryindex.
				SPCSampledValueRecord calcvalue = (SPCSampledValueRecord)sampledValues[primaryindex];
				double dmean,dRBar;
				if(processMeanOverride)dmean = processMean;
				else dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);  
				if(processSigmaOverride)dRBar = processSigma;
				else dRBar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);

				// The CUSUM target is always 0, because the C+ and C- sums are deviations around
				// the process mean.
				dmean = 0.0;

				// target is 0.0, whatever the sampled mean is.
				target = dmean;

				// The sigma level and the sampled or overridden sigma decide the CUSUM limits
				// around 0.
				lcl = SPCControlParameters.CuSumCalculateLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
				ucl = SPCControlParameters.CuSumCalculateUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
			}

			else if(spcChartType == PERCENT_DEFECTIVE_PARTS_CHART)
			{
				// Attribute charts have one calculated record, and its XBAR statistic is the
				// average defect measure across records.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				// dmean feeds both the target and the formulas, which here take no spread input.
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  

				target = dmean;
				// The percent formulas take the fixed sampleSubgroupSize as the number of parts
				// per record.
				lcl =  SPCControlParameters.PercentDefectivePartsCalculateLCL(sampleSubgroupSize, dmean, sigmalevel);
				ucl =  SPCControlParameters.PercentDefectivePartsCalculateUCL(sampleSubgroupSize, dmean, sigmalevel);
			}
			else if(spcChartType == FRACTION_DEFECTIVE_PARTS_CHART)
			{
				// Fraction defective uses the same inputs as percent defective with the fraction
				// formulas.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  

				target = dmean;
				lcl =  SPCControlParameters.FractionDefectivePartsCalculateLCL(sampleSubgroupSize, dmean, sigmalevel);
				ucl =  SPCControlParameters.FractionDefectivePartsCalculateUCL(sampleSubgroupSize, dmean, sigmalevel);
			}
			else if(spcChartType == FRACTION_DEFECTIVE_PARTS_CHART_VSS)
			{
				// The VSS form reads the statistic kept for its own calculation type.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.FRACTION_DEFECTIVE_PARTS_CALC_TYPE_VSS);  

				target = dmean;
				// sampleSubgroupSize_VSS holds the size of the most recent record, so these limits
				// follow the latest subgroup.
				lcl =  SPCControlParameters.FractionDefectivePartsCalculateLCL(sampleSubgroupSize_VSS, dmean, sigmalevel);
				ucl =  SPCControlParameters.FractionDefectivePartsCalculateUCL(sampleSubgroupSize_VSS, dmean, sigmalevel);
			}
			else if(spcChartType == NUMBER_DEFECTIVE_PARTS_CHART)
			{
				// Number of defective parts uses the XBAR statistic and the fixed subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				lcl =  SPCControlParameters.NumberDefectivePartsCalculateLCL(sampleSubgroupSize, dmean, sigmalevel);
				ucl =  SPCControlParameters.NumberDefectivePartsCalculateUCL(sampleSubgroupSize, dmean, sigmalevel);
			}

			else if(spcChartType == NUMBER_DEFECTS_CHART)
			{
				// Number of defects takes only the mean and the sigma level.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				// The defects formulas take no subgroup size at all.
				lcl =  SPCControlParameters.NumberDefectsCalculateLCL(dmean, sigmalevel);
				ucl =  SPCControlParameters.NumberDefectsCalculateUCL(dmean, sigmalevel);
			}

			else if(spcChartType == NUMBER_DEFECTS_PERUNIT_CHART)
			{
				// Defects per unit uses the fixed subgroup size as the number of units.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				// sampleSubgroupSize gives the number of units per record for this formula.
				lcl =  SPCControlParameters.NumberDefectsPerUnitCalculateLCL(sampleSubgroupSize, dmean, sigmalevel);
				ucl =  SPCControlParameters.NumberDefectsPerUnitCalculateUCL(sampleSubgroupSize, dmean, sigmalevel);
			}
			else if(spcChartType == NUMBER_DEFECTS_PERUNIT_CHART_VSS)
			{
				// The VSS form reads its own statistic and the latest subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.NUMBER_DEFECTS_PERUNIT_CALC_TYPE_VSS);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				lcl =  SPCControlParameters.NumberDefectsPerUnitCalculateLCL(sampleSubgroupSize_VSS, dmean, sigmalevel);
				ucl =  SPCControlParameters.NumberDefectsPerUnitCalculateUCL(sampleSubgroupSize_VSS, dmean, sigmalevel);
			}
			else if(spcChartType == PERCENT_DEFECTIVE_PARTS_CHART_VSS)
			{
				// Percent defective VSS follows the same pattern with the percent formulas.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.PERCENT_DEFECTIVE_PARTS_CALC_TYPE_VSS);  

				target = dmean;
				lcl =  SPCControlParameters.PercentDefectivePartsCalculateLCL(sampleSubgroupSize_VSS, dmean, sigmalevel);
				ucl =  SPCControlParameters.PercentDefectivePartsCalculateUCL(sampleSubgroupSize_VSS, dmean, sigmalevel);
			}
		}


		/// <summary>
		/// Fills three limit pairs. Index 0 holds the full sigmalevel, index 1 two thirds of it and
		/// index 2 one third; with a sigmalevel of 3 that gives 3, 2 and 1 sigma. lcl and ucl must
		/// have at least three entries.
		/// </summary>
		public void GetPrimaryControlLimits(int primaryindex, int secondaryindex, double sigmalevel, ref double target, double[] lcl, double[] ucl)
		{
			// Go through all charts evaluating XBAR and SIGMA values from mean chart

			// MEAN/RANGE CHART

			if(spcChartType == MEAN_RANGE_CHART)
			{
				// The same inputs as the single-limit form, computed at three sigma levels.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);

				// target is set once; only lcl and ucl vary by level.
				target = dmean;
				// curlevel's start value is overwritten on the first pass of the loop.
				double cursigma, curlevel = 1.0;
				// Three passes fill slots 0, 1 and 2.
				for(int i = 0; i < 3; i++)
				{
					// curlevel runs 3, 2, 1, so slot 0 has the widest limits.
					curlevel = 3 - i;
					// Trace: sigmalevel 3 gives cursigma 3, 2, 1; sigmalevel 2 gives 2, 1.333 and
					// 0.667.
					cursigma = curlevel * sigmalevel/3.0;
					// Each level is a separate formula call with the same mean and spread.
					lcl[i] = SPCControlParameters.XBarRangeCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar ,cursigma);
					ucl[i] = SPCControlParameters.XBarRangeCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar ,cursigma);
				}
			}

			// MEDIAN/RANGE CHART

			else if(spcChartType == MEDIAN_RANGE_CHART)
			{
				// Median/range reads the same statistics as the single-limit form.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double d1 = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEDIAN_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				double d2 = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEDIAN_CALC_TYPE);

				target = d1;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] = SPCControlParameters.MedianRangeCalculateMedianLCL(sampleSubgroupSize,d1,d2,cursigma);
					ucl[i] = SPCControlParameters.MedianRangeCalculateMedianUCL(sampleSubgroupSize,d1,d2,cursigma);
				}
			}

			// MEAN/SIGMA CHART

			else if(spcChartType == MEAN_SIGMA_CHART)
			{
				// Mean/sigma repeats the single-limit inputs across three levels.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] = SPCControlParameters.XBarSigmaCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar,cursigma);
					ucl[i] = SPCControlParameters.XBarSigmaCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar,cursigma);
				}
			}

			else if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				// The VSS form reads the LO statistics, as in the single-limit form.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_LO_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_LO_CALC_TYPE);

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] = SPCControlParameters.XBarSigmaCalculateXBarLCL(sampleSubgroupSize_VSS,dmean,dRBar,cursigma);
					ucl[i] = SPCControlParameters.XBarSigmaCalculateXBarUCL(sampleSubgroupSize_VSS,dmean,dRBar,cursigma);
				}
			}
			else if(spcChartType == MEAN_VARIANCE_CHART)
			{
				// Mean/variance again uses the mean/sigma formulas.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] = SPCControlParameters.XBarSigmaCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar,cursigma);
					ucl[i] = SPCControlParameters.XBarSigmaCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar,cursigma);
				}

			}
			else if(spcChartType == INDIVIDUAL_RANGE_CHART)
			{
				// The individual chart reads its mean from the raw sample row here too.
				SPCSampledValueRecord samplevalue = (SPCSampledValueRecord)sampledValues[primaryindex];    //assumes the 0 index is the sample value
				double dmean = samplevalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);  

				SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
				double dRBar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.ABSRANGE_CALC_TYPE);

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] = SPCControlParameters.IndividualRangeCalculateXBarLCL(sampleSubgroupSize,dmean,dRBar,cursigma);
					ucl[i] = SPCControlParameters.IndividualRangeCalculateXBarUCL(sampleSubgroupSize,dmean,dRBar,cursigma);
				}

			}	
			else if(spcChartType == EWMA_CHART)
			{
				// EWMA reads slot 1, the plain mean record, for its statistics.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(1);
				double dmean,dRBar;
				if(processMeanOverride)dmean = processMean;
				else dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);  
				if(processSigmaOverride)dRBar = processSigma;
				else dRBar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);

				target = dmean;
				double cursigma, curlevel = 1.0;
				// The steady-state choice is checked on each pass, with the same result each time.
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					// ewma_UseSSLimits chooses between the two formula families.
					if(ewma_UseSSLimits)
					{
						lcl[i] = SPCControlParameters.EWMASSCalculateLCL(sampleSubgroupSize,dmean,dRBar,cursigma,EWMA_Lambda);
						ucl[i] = SPCControlParameters.EWMASSCalculateUCL(sampleSubgroupSize,dmean,dRBar,cursigma,EWMA_Lambda);
					}
					else
					{
						lcl[i] = SPCControlParameters.EWMACalculateLCL(sampleSubgroupSize,dmean,dRBar,cursigma,EWMA_Lambda,updateIndex);
						ucl[i] = SPCControlParameters.EWMACalculateUCL(sampleSubgroupSize,dmean,dRBar,cursigma ,EWMA_Lambda,updateIndex);
					}
				}
			}
			else if(spcChartType == MA_CHART)
			{
				// MA takes its statistics from the raw sample row chosen by primaryindex.
				SPCSampledValueRecord calcvalue = (SPCSampledValueRecord)sampledValues[primaryindex];
				double dmean,dRBar;
				if(processMeanOverride)dmean = processMean;
				else dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);
				if(processSigmaOverride)dRBar = processSigma;
				else dRBar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);
				
				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] = SPCControlParameters.MASSCalculateLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,ma_w);
					ucl[i] = SPCControlParameters.MASSCalculateUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel,ma_w);
				}

			}		
			else if(spcChartType == TABCUSUM_CHART)
			{
				// CUSUM reads the raw sample row, then forces the centre to 0.
				SPCSampledValueRecord calcvalue = (SPCSampledValueRecord)sampledValues[primaryindex];
				double dmean,dRBar;
				if(processMeanOverride)dmean = processMean;
				else dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);  
				if(processSigmaOverride)dRBar = processSigma;
				else dRBar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);

				// The sampled mean is read and then replaced by 0.0.
				dmean = 0.0;

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] = SPCControlParameters.CuSumCalculateLCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
					ucl[i] = SPCControlParameters.CuSumCalculateUCL(sampleSubgroupSize,dmean,dRBar,sigmalevel);
				}

			}	
			else if(spcChartType == PERCENT_DEFECTIVE_PARTS_CHART)
			{
				// Percent defective at three levels with the fixed subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.PercentDefectivePartsCalculateLCL(sampleSubgroupSize, dmean, cursigma);
					ucl[i] =  SPCControlParameters.PercentDefectivePartsCalculateUCL(sampleSubgroupSize, dmean, cursigma);
				}
			}
			else if(spcChartType == FRACTION_DEFECTIVE_PARTS_CHART)
			{
				// Fraction defective at three levels with the fixed subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.FractionDefectivePartsCalculateLCL(sampleSubgroupSize, dmean, cursigma);
					ucl[i] =  SPCControlParameters.FractionDefectivePartsCalculateUCL(sampleSubgroupSize, dmean, cursigma);
				}
			}
			else if(spcChartType == FRACTION_DEFECTIVE_PARTS_CHART_VSS)
			{
				// Fraction defective VSS uses the latest subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.FRACTION_DEFECTIVE_PARTS_CALC_TYPE_VSS);  

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.FractionDefectivePartsCalculateLCL(sampleSubgroupSize_VSS, dmean, cursigma);
					ucl[i] =  SPCControlParameters.FractionDefectivePartsCalculateUCL(sampleSubgroupSize_VSS, dmean, cursigma);
				}
			}
			else if(spcChartType == NUMBER_DEFECTIVE_PARTS_CHART)
			{
				// Number of defective parts at three levels.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.NumberDefectivePartsCalculateLCL(sampleSubgroupSize, dmean, cursigma);
					ucl[i] =  SPCControlParameters.NumberDefectivePartsCalculateUCL(sampleSubgroupSize, dmean, cursigma);
				}
			}

			else if(spcChartType == NUMBER_DEFECTS_CHART)
			{
				// Number of defects at three levels, with no subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.NumberDefectsCalculateLCL(dmean, cursigma);
					ucl[i] =  SPCControlParameters.NumberDefectsCalculateUCL(dmean, cursigma);
				}
			}

			else if(spcChartType == NUMBER_DEFECTS_PERUNIT_CHART)
			{
				// Defects per unit at three levels with the fixed subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_CALC_TYPE);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.NumberDefectsPerUnitCalculateLCL(sampleSubgroupSize, dmean, cursigma);
					ucl[i] =  SPCControlParameters.NumberDefectsPerUnitCalculateUCL(sampleSubgroupSize, dmean, cursigma);
				}
			}
			else if(spcChartType == NUMBER_DEFECTS_PERUNIT_CHART_VSS)
			{
				// Defects per unit VSS uses the latest subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.NUMBER_DEFECTS_PERUNIT_CALC_TYPE_VSS);  
				int numval = calcvalue.CalculatedValues.Length;

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.NumberDefectsPerUnitCalculateLCL(sampleSubgroupSize_VSS, dmean, cursigma);
					ucl[i] =  SPCControlParameters.NumberDefectsPerUnitCalculateUCL(sampleSubgroupSize_VSS, dmean, cursigma);
				}
			}
			else if(spcChartType == PERCENT_DEFECTIVE_PARTS_CHART_VSS)
			{
				// Percent defective VSS at three levels with the latest subgroup size.
				SPCCalculatedValueRecord calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
				double dmean = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.PERCENT_DEFECTIVE_PARTS_CALC_TYPE_VSS);  

				target = dmean;
				double cursigma, curlevel = 1.0;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					lcl[i] =  SPCControlParameters.PercentDefectivePartsCalculateLCL(sampleSubgroupSize_VSS, dmean, cursigma);
					ucl[i] =  SPCControlParameters.PercentDefectivePartsCalculateUCL(sampleSubgroupSize_VSS, dmean, cursigma);
				}
			}
		}




		/// <summary>
		/// Variable subgroup form. With reinit false, the xbar and rbar passed in are reused, so
		/// the caller can keep the centre fixed while the subgroup size changes. Chart types not
		/// listed leave the outputs untouched.
		/// </summary>
		internal void GetPrimaryControlLimits_VSS(int primaryindex, int secondaryindex, double sigmalevel, ref double target, ref double xbar, ref double rbar, double[] lcl, double[] ucl, int samplesubgroupsize, bool reinit)
		{
			// These locals are assigned only in the branches that use them.
			SPCCalculatedValueRecord calcvalue;
			SPCSampledValueRecord samplevalue;
			SPCCalculatedValueRecord calcrange;

			// cursigma is assigned inside each loop before use.
			double cursigma, curlevel = 1.0;
			int  i;

			// Only the VSS variable types and EWMA, MA and CUSUM are handled; every other type
			// falls through with the outputs untouched.
			switch(spcChartType)
			{

				// The sample size comes from the argument, so a caller can compute limits for any
				// subgroup size.
				case MEAN_SIGMA_CHART_VSS:
				{
					// With reinit true the statistics are re-read into the ref arguments, so the
					// caller gets back the values used.
					if(reinit)
					{
						calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
						xbar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.XBAR_LO_CALC_TYPE);
						calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);
						rbar = calcrange.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_LO_CALC_TYPE);
					}
					// target follows xbar, whether re-read or supplied by the caller.
					target = xbar;
					curlevel = 1.0;
					for(i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						// Trace: a caller that walks records with sizes 3, 5 and 4 gets limits
						// computed for each size from the same xbar and rbar when reinit is false.
						lcl[i] = SPCControlParameters.XBarSigmaCalculateXBarLCL(samplesubgroupsize,xbar,rbar,cursigma);
						ucl[i] = SPCControlParameters.XBarSigmaCalculateXBarUCL(samplesubgroupsize,xbar,rbar,cursigma);
					}
					break;
				}
				// The fraction defective VSS form reads only xbar; rbar is left as the caller
				// passed it.
				case FRACTION_DEFECTIVE_PARTS_CHART_VSS:
				{
					if(reinit)
					{
						calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
						xbar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.FRACTION_DEFECTIVE_PARTS_CALC_TYPE_VSS);  
					}

					// With reinit false the caller's xbar sets the target.
					target = xbar;
					curlevel = 1.0;
					for(i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						lcl[i] =  SPCControlParameters.FractionDefectivePartsCalculateLCL(samplesubgroupsize, xbar, cursigma);
						ucl[i] =  SPCControlParameters.FractionDefectivePartsCalculateUCL(samplesubgroupsize, xbar, cursigma);
					}
					break;
				}
				// Defects per unit VSS follows the same pattern with the per-unit formulas.
				case NUMBER_DEFECTS_PERUNIT_CHART_VSS:
				{
					if(reinit)
					{
						calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
						xbar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.NUMBER_DEFECTS_PERUNIT_CALC_TYPE_VSS);  
						i = calcvalue.CalculatedValues.Length;
					}
					target = xbar;
					curlevel = 1.0;
					for(i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						lcl[i] =  SPCControlParameters.NumberDefectsPerUnitCalculateLCL(samplesubgroupsize, xbar, cursigma);
						ucl[i] =  SPCControlParameters.NumberDefectsPerUnitCalculateUCL(samplesubgroupsize, xbar, cursigma);
					}
					break;
				}
				// Percent defective VSS follows the same pattern with the percent formulas.
				case PERCENT_DEFECTIVE_PARTS_CHART_VSS:
				{
					if(reinit)
					{
						calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(primaryindex);
						xbar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.PERCENT_DEFECTIVE_PARTS_CALC_TYPE_VSS);  
					}

					target = xbar;
					curlevel = 1.0;
					for(i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						lcl[i] =  SPCControlParameters.PercentDefectivePartsCalculateLCL(samplesubgroupsize, xbar, cursigma);
						ucl[i] =  SPCControlParameters.PercentDefectivePartsCalculateUCL(samplesubgroupsize, xbar, cursigma);
					}
					break;
				}
				// EWMA and MA pass the fixed sampleSubgroupSize field, so the samplesubgroupsize
				// argument does not affect them.
				case EWMA_CHART:
				{
					// With reinit true, the EWMA statistics come from calculated slot 1 or from
					// the overrides.
					if(reinit)
					{
						// Slot 1 is the plain mean record in the EWMA layout.
						calcvalue = (SPCCalculatedValueRecord)GetCalculatedValueRecord(1);
						if(processMeanOverride)xbar = processMean;
						else xbar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);  
						if(processSigmaOverride)rbar = processSigma;
						else rbar = calcvalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);
					}
					target = xbar;
					curlevel = 1.0;
					for(i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						if(ewma_UseSSLimits)
						{
							// The EWMA formulas receive the full sigmalevel on each pass of this
							// loop.
							lcl[i] = SPCControlParameters.EWMASSCalculateLCL(sampleSubgroupSize,xbar,rbar,sigmalevel,EWMA_Lambda);
							ucl[i] = SPCControlParameters.EWMASSCalculateUCL(sampleSubgroupSize,xbar,rbar,sigmalevel,EWMA_Lambda);
						}
						else
						{
							lcl[i] = SPCControlParameters.EWMACalculateLCL(sampleSubgroupSize,xbar,rbar,sigmalevel,EWMA_Lambda,updateIndex);
							ucl[i] = SPCControlParameters.EWMACalculateUCL(sampleSubgroupSize,xbar,rbar,sigmalevel,EWMA_Lambda,updateIndex);
						}
					}
					break;
				}


				// MA re-reads from the raw sample row when reinit is true.
				case MA_CHART:
				{
					// With reinit false, the caller's xbar and rbar are used.
					if(reinit)
					{
						samplevalue = (SPCSampledValueRecord)sampledValues[primaryindex];
						if(processMeanOverride)xbar = processMean;
						else xbar = samplevalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);
						if(processSigmaOverride)rbar = processSigma;
						else rbar = samplevalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);
					}
					
					// target follows xbar as in the other branches.
					target = xbar;
					curlevel = 1.0;

					// The window cannot exceed the number of points available. With updateIndex 1,
					// at most 2 points are used.
					int effective_ma_w = Math.Min(ma_w,(updateIndex+1));

					// The capped window is used at each of the three levels.
					for(i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						// The capped window, not ma_w, goes to the formula.
						lcl[i] = SPCControlParameters.MASSCalculateLCL(sampleSubgroupSize,xbar,rbar,sigmalevel,effective_ma_w);
						ucl[i] = SPCControlParameters.MASSCalculateUCL(sampleSubgroupSize,xbar,rbar,sigmalevel,effective_ma_w);
					}
					break;
				}


				case TABCUSUM_CHART:
				{
					// CUSUM reads the statistics on every call, even when reinit is false, and
					// then forces the centre to 0.
					samplevalue = (SPCSampledValueRecord)sampledValues[primaryindex];
					if(processMeanOverride)xbar = processMean;
					else xbar = samplevalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.MEAN_CALC_TYPE);
					if(processSigmaOverride)rbar = processSigma;
					else rbar = samplevalue.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SIGMA_CALC_TYPE);

					// The forced 0.0 is also written back through the ref xbar, so the caller sees
					// 0.
					xbar = 0.0;

					// target is 0.0 for CUSUM, matching the other limit methods.
					target = xbar;
					curlevel = 1.0;
					for(i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						lcl[i] = SPCControlParameters.CuSumCalculateLCL(sampleSubgroupSize,xbar,rbar,sigmalevel);
						ucl[i] = SPCControlParameters.CuSumCalculateUCL(sampleSubgroupSize,xbar,rbar,sigmalevel);
					}
					break;


				}


			}
		}

		/// <summary>
		/// Limits for the secondary chart, such as range, sigma or variance. EWMA, MA and CUSUM
		/// have none, and for them the outputs are not set.
		/// </summary>
		public void GetSecondaryControlLimits(int primaryindex, int secondaryindex, double sigmalevel, ref double target, ref double lcl, ref double ucl)
		{
		

			// GetCalculatedValueRecord returns null past the end; the record is dereferenced only
			// inside the branches that have a secondary chart, so MA with one record does not
			// touch it.
			SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);

			// rbar is set inside each branch before use.
			double rbar = 0.0;
			// The starting statistic is replaced in every branch that uses it.
			int rangeindex = SPCCalculatedValueRecord.MEAN_CALC_TYPE;

			// The range chart's centre is the average range across records.
			if(spcChartType == MEAN_RANGE_CHART)
			{
				// MEAN_CALC_TYPE on the range record gives RBAR.
				rangeindex = SPCCalculatedValueRecord.MEAN_CALC_TYPE;
				// rbar becomes the target for the range chart.
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				// These range formulas take no sigma level, so sigmalevel does not change the
				// result of this form.
				ucl = SPCControlParameters.XBarRangeCalculateRangeUCL(sampleSubgroupSize, rbar);
				lcl = SPCControlParameters.XBarRangeCalculateRangeLCL(sampleSubgroupSize, rbar);
			}
			else if(spcChartType == MEDIAN_RANGE_CHART)
			{
				// Median/range centres the range chart on the median range.
				rangeindex = SPCCalculatedValueRecord.MEDIAN_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				ucl = SPCControlParameters.MedianRangeCalculateRangeUCL(sampleSubgroupSize, rbar);
				lcl = SPCControlParameters.MedianRangeCalculateRangeLCL(sampleSubgroupSize, rbar);
			}
			else if(spcChartType == MEAN_SIGMA_CHART)
			{
				// The sigma chart's centre is the average sigma across records.
				rangeindex = SPCCalculatedValueRecord.XBAR_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				ucl = SPCControlParameters.XBarSigmaCalculateSigmaUCL(sampleSubgroupSize, rbar);
				lcl = SPCControlParameters.XBarSigmaCalculateSigmaLCL(sampleSubgroupSize, rbar);
			}
			else if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				// The VSS form reads the SIGMA_LO statistic and the latest subgroup size.
				rangeindex = SPCCalculatedValueRecord.SIGMA_LO_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				// sampleSubgroupSize_VSS is the size of the most recent record.
				ucl = SPCControlParameters.XBarSigmaCalculateSigmaUCL(sampleSubgroupSize_VSS, rbar);
				lcl = SPCControlParameters.XBarSigmaCalculateSigmaLCL(sampleSubgroupSize_VSS, rbar);
			}
			else if(spcChartType == MEAN_VARIANCE_CHART)
			{
				// Mean/variance uses the sigma-chart formulas with the variance record's average.
				rangeindex = SPCCalculatedValueRecord.XBAR_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				ucl = SPCControlParameters.XBarSigmaCalculateSigmaUCL(sampleSubgroupSize, rbar);
				lcl = SPCControlParameters.XBarSigmaCalculateSigmaLCL(sampleSubgroupSize, rbar);
			}
			else if(spcChartType == INDIVIDUAL_RANGE_CHART)
			{
				// The individual chart centres on the average absolute range.
				rangeindex = SPCCalculatedValueRecord.ABSRANGE_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				// The individual range formulas still take sampleSubgroupSize.
				ucl = SPCControlParameters.IndividualRangeCalculateRangeUCL(sampleSubgroupSize, rbar);
				lcl = SPCControlParameters.IndividualRangeCalculateRangeLCL(sampleSubgroupSize, rbar);
			}
			else if(spcChartType == EWMA_CHART)
			{
				// no secondary chart for EWMA
			}
			else if(spcChartType == MA_CHART)
			{
				// no secondary chart for MA
			}
			else if(spcChartType == TABCUSUM_CHART)
			{
				// no secondary chart for CUSUM
			}
		}

		/// <summary>
		/// Same three-level layout as the primary array form: index 0 is the full sigma level and
		/// index 2 is one third of it.
		/// </summary>
		public void GetSecondaryControlLimits(int primaryindex, int secondaryindex, double sigmalevel, ref double target, double[] lcl, double[] ucl)
		{
			// Returns null past the end, as in the single-limit form.
			SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);

			double rbar = 0.0;
			int rangeindex = SPCCalculatedValueRecord.MEAN_CALC_TYPE;

			// curlevel and cursigma start with values that each loop overwrites.
			double cursigma,curlevel;
			curlevel = 1.0;
			cursigma = sigmalevel;


			// Chart types with no branch here, including CUSUM and the attribute charts, leave
			// target, lcl and ucl as passed in.
			if(spcChartType == MEAN_RANGE_CHART)
			{
				rangeindex = SPCCalculatedValueRecord.MEAN_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;

				// Three passes give the range limits at the full, two-thirds and one-third sigma
				// levels.
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					// This range formula form takes a sigma level, unlike the one in the
					// single-limit method.
					ucl[i] = SPCControlParameters.XBarRangeCalculateRangeUCL(sampleSubgroupSize, rbar, cursigma);
					lcl[i] = SPCControlParameters.XBarRangeCalculateRangeLCL(sampleSubgroupSize, rbar, cursigma);
				}

			}
			else if(spcChartType == MEDIAN_RANGE_CHART)
			{
				// Median/range at three levels.
				rangeindex = SPCCalculatedValueRecord.MEDIAN_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					ucl[i] = SPCControlParameters.MedianRangeCalculateRangeUCL(sampleSubgroupSize, rbar, cursigma);
					lcl[i] = SPCControlParameters.MedianRangeCalculateRangeLCL(sampleSubgroupSize, rbar, cursigma);
				}
			}
			else if(spcChartType == MEAN_SIGMA_CHART)
			{
				// Mean/sigma at three levels.
				rangeindex = SPCCalculatedValueRecord.XBAR_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					ucl[i] = SPCControlParameters.XBarSigmaCalculateSigmaUCL(sampleSubgroupSize, rbar, cursigma);
					lcl[i] = SPCControlParameters.XBarSigmaCalculateSigmaLCL(sampleSubgroupSize, rbar, cursigma);
				}
			}
			else if(spcChartType == MEAN_SIGMA_CHART_VSS)
			{
				// Mean/sigma VSS at three levels with the latest subgroup size.
				rangeindex = SPCCalculatedValueRecord.SIGMA_LO_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					// The VSS sigma formulas use the field sampleSubgroupSize_VSS.
					ucl[i] = SPCControlParameters.XBarSigmaCalculateSigmaUCL(sampleSubgroupSize_VSS, rbar, cursigma);
					lcl[i] = SPCControlParameters.XBarSigmaCalculateSigmaLCL(sampleSubgroupSize_VSS, rbar, cursigma);
				}
			}
			else if(spcChartType == MEAN_VARIANCE_CHART)
			{
				// Mean/variance at three levels with the sigma formulas.
				rangeindex = SPCCalculatedValueRecord.XBAR_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					ucl[i] = SPCControlParameters.XBarSigmaCalculateSigmaUCL(sampleSubgroupSize, rbar, cursigma);
					lcl[i] = SPCControlParameters.XBarSigmaCalculateSigmaLCL(sampleSubgroupSize, rbar, cursigma);
				}
			}
			else if(spcChartType == INDIVIDUAL_RANGE_CHART)
			{
				// Individual range at three levels.
				rangeindex = SPCCalculatedValueRecord.ABSRANGE_CALC_TYPE;
				rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
				target = rbar;
				for(int i = 0; i < 3; i++)
				{
					curlevel = 3 - i;
					cursigma = curlevel * sigmalevel/3.0;
					ucl[i] = SPCControlParameters.IndividualRangeCalculateRangeUCL(sampleSubgroupSize, rbar, cursigma);
					lcl[i] = SPCControlParameters.IndividualRangeCalculateRangeLCL(sampleSubgroupSize, rbar, cursigma);
				}
			}
			else if(spcChartType == EWMA_CHART)
			{
				// no secondary chart for EWMA
			}
			else if(spcChartType == MA_CHART)
			{
				// no secondary chart for MA
			}
		}

		/// <summary>
		/// Only MEAN_SIGMA_CHART_VSS is handled; other types leave the outputs untouched.
		/// </summary>
		internal void GetSecondaryControlLimits_VSS(int primaryindex, int secondaryindex, double sigmalevel, ref double target, ref double xbar, ref double rbar, double[] lcl, double[] ucl, int samplesubgroupsize, bool reinit)
		{
			// Fetched before the switch, as in the other secondary forms.
			SPCCalculatedValueRecord calcrange = (SPCCalculatedValueRecord)GetCalculatedValueRecord(secondaryindex);

			int rangeindex = SPCCalculatedValueRecord.MEAN_CALC_TYPE;
			double cursigma,curlevel;
			curlevel = 1.0;
			cursigma = sigmalevel;

			// A single-case switch; any other chart type falls through.
			switch(spcChartType)
			{
				// With reinit true the sigma statistic is re-read into the ref rbar.
				case MEAN_SIGMA_CHART_VSS:
				{
					// With reinit false the caller's rbar is kept.
					if(reinit)
					{
						rangeindex = SPCCalculatedValueRecord.SIGMA_LO_CALC_TYPE;
						rbar = calcrange.GetCalculatedValueStatistic(rangeindex);
					}
					// The target is the sigma centre line, which is rbar.
					target = rbar;
					for(int i = 0; i < 3; i++)
					{
						curlevel = 3 - i;
						cursigma = curlevel * sigmalevel/3.0;
						// These calls pass the field sampleSubgroupSize_VSS, so the
						// samplesubgroupsize argument does not affect this form.
						ucl[i] = SPCControlParameters.XBarSigmaCalculateSigmaUCL(sampleSubgroupSize_VSS, rbar, cursigma);
						lcl[i] = SPCControlParameters.XBarSigmaCalculateSigmaLCL(sampleSubgroupSize_VSS, rbar, cursigma);
					}
					break;
				}
			}
		}

		/// <summary>
		/// The value and limit are taken from the record at index in the limit's history. nd is 3
		/// decimals by default, otherwise the defect precision plus 2, so a precision of 1 shows 3
		/// digits.
		/// </summary>
		internal string GetAlarmNotesString(int index, ChartCalendar timestamp, SPCControlLimitRecord alarmevent)
		{
			// Built up and returned in one piece.
			string alarmevntstr = "";
			// index is a record number; the limit's history must have an entry there.
			double limitvalue = alarmevent.ControlLimitValues[index];

			// The value is read from the calculated record bound to this limit, at the same record
			// index.
			double dvalue = alarmevent.CalculatedValueSrc.CalculatedValues[index];

			// The default of 3 decimals is used while defectiveDecimalPrecision is -1.
			int nd = 3;
			// -1 is the unset marker for the precision fields.
			if(defectiveDecimalPrecision == -1)
			{
                nd = 3;
            }
            else nd = defectiveDecimalPrecision + 2;

            
            // The value and the limit are formatted with the same number of decimals.
            string strdvalue = ChartSupport.NumToString(dvalue, 1, nd, "");
			string strlimitvalue = ChartSupport.NumToString(limitvalue, 1, nd, "");
			// AlarmMessage is the text set when the limit was built, for example "XBAR High
			// Alarm".
			string alarmmessage = alarmevent.AlarmMessage;
			// The time text comes from the calendar's ToString.
			string timestring = timestamp.ToString();

			// The format is "<time> \n<message>=<limit>\nCurrent Value=<value>", three lines with
			// a space before the first newline.
			string alarmstring = timestring + " \n" + alarmmessage + "=" + strlimitvalue +  "\n" + "Current Value=" + strdvalue;

			alarmevntstr = alarmstring;

			return alarmevntstr;
		}

		/// <summary>
		/// The note is added only while the alarm is active. A cleared alarm adds nothing.
		/// </summary>
		internal void AddAlarmToNotes(int index, ChartCalendar timestamp, SPCControlLimitRecord alarmevent)
		{
			// The leading newline puts the alarm text on its own line below any existing note.
			string alarmevntstr = "\n" + GetAlarmNotesString(index, timestamp, alarmevent);

			// The text is appended after the existing note of record index, not the newest record.
			if(alarmevent.AlarmState)AppendNotesString(index, alarmevntstr, true);

		}

		/// <summary>
		/// A source of 1 selects a calculated value row. Any other source selects a sample row.
		/// </summary>
		public string GetYAxisTitle(int source, int index)
		{
			// The start value is overwritten in both branches.
			string yaxistitle = "Mean";
			// Any source other than 1 reads from the sample rows.
			if(source == 1)
			{
				// index must be a valid calculated slot; the ArrayList indexer throws otherwise.
				SPCCalculatedValueRecord calcrec = (SPCCalculatedValueRecord)calculatedValues[index];
				yaxistitle = calcrec.ValueDescription;
			}
			else
			{
				// index must be a valid sample row.
				SPCSampledValueRecord samplerec = (SPCSampledValueRecord)sampledValues[index];
				yaxistitle = samplerec.ValueDescription;
			}

			return yaxistitle;
		}
		/// <summary>
		/// Returns the record object itself, so changes made by the caller affect the chart.
		/// </summary>
		public SPCSampledValueRecord GetSampledValueRecord(int item)
		{

			// No range check; the ArrayList indexer throws on a bad item.
			SPCSampledValueRecord samplevalueitem = (SPCSampledValueRecord)sampledValues[item];

			return samplevalueitem;
		}

		/// <summary>
		/// row is the sample category and col is the record. A cell is valid only if the record
		/// exists in that row and the row falls within that record's subgroup size; for example,
		/// row 4 of a 3-sample record is invalid.
		/// </summary>
		public bool IsSampledValueValid(int row, int col)
		{
			// r starts true so the first check always runs.
			bool r = true;
            // row must be a valid sample row, since the indexer is not guarded.
            if(r)
            {
                // The row's history length tells how many records it holds.
                SPCSampledValueRecord v = (SPCSampledValueRecord)sampledValues[row];
                // A column at or past that length has no stored value in this row.
                if(col >= v.sampledValues.Length)r = false;
            }
            if(r)
            {
                // Trace: a record with subgroup size 3 makes rows 0 to 2 valid and rows 3 and up
                // invalid, though those rows hold padding.
                if(row >= numberSamplesPerSubgroup[col])r = false;
            }
			return r;
		}

		/// <summary>
		/// No validity check; IsSampledValueValid answers that separately.
		/// </summary>
		public double GetSampledValue(int row, int col)
		{
			SPCSampledValueRecord samplevalueitem = (SPCSampledValueRecord)sampledValues[row];

			// col is a record index into the row's history.
			return samplevalueitem.SampledValues[col];
		}

		/// <summary>
		/// Picks enough decimals to show a hundredth of the range. A range of 5 gives 0.05, log10
		/// of about -1.3, floor -2, so 2 decimals; a range of 1000 or more gives 0.
		/// </summary>
		public static int CalcRangeBasedDecimalPos(double range)
		{
			// Set from the floor of the log and then clamped.
			int nd = 0;
			// A hundredth of the range is the step the decimals must show.
			double crange = range/100.0;
	
			// Trace: a range of 0.3 gives 0.003, log10 about -2.52, floor -3, so 3 decimals.
			nd = -(int)(Math.Floor(ChartSupport.Log10Ex(crange)));
			// Large ranges give a negative count, which the clamp turns into 0.
			nd = Math.Max(nd,0);
			return nd;

		}

		/// <summary>
		/// col must be a valid record index; no range check is made.
		/// </summary>
		public string GetNotesString(int col)
		{
            return notesString[col];
		}

		/// <summary>
		/// A missing colour entry reads as Transparent rather than failing.
		/// </summary>
		public Color GetNotesColor(int col)
		{
			// Set in both branches before it is returned.
			Color curnotecolor;
			// The count check lets records read without a notes column still return a colour.
			if(notesColor.Count > col)
			{
				curnotecolor = (Color)notesColor[col];
			}
			else
			{
				curnotecolor = Color.Transparent;
			}
			return curnotecolor;
		}

		/// <summary>
		/// col must be within the time stamp history.
		/// </summary>
		public ChartCalendar GetTimeValue(int col)
		{
			// The history holds one calendar per record, or fewer for logs read without time
			// stamps.
			ChartCalendar thistimevalue = (ChartCalendar)timeStampValues[col];
			return thistimevalue;
		}
		/// <summary>
		/// col must be within the batch number history.
		/// </summary>
		public double GetBatchNumberValue(int col)
		{
			double thisgroupnumber = groupNumberValues[col];
			return thisgroupnumber;
		}

		/// <summary>
		/// Returned as a double though the history stores integers.
		/// </summary>
		public double GetNumberOfSamplesPerSubgroup(int col)
		{
			// The stored size for the record, which for VSS charts is the length of its sample
			// array.
			double thisnumsubgroup = (double)numberSamplesPerSubgroup[col];
			return thisnumsubgroup;
		}


		/// <summary>
		/// Returns null for an index past the end. Callers that go on to read statistics need a
		/// valid index.
		/// </summary>
		public SPCCalculatedValueRecord GetCalculatedValueRecord(int item)
		{

			// Stays null when item is past the end.
			SPCCalculatedValueRecord calcvalueitem = null;

			// Only the upper bound is checked; a negative item reaches the indexer and throws.
			if(calculatedValues.Count > item)calcvalueitem = (SPCCalculatedValueRecord)calculatedValues[item];

			return calcvalueitem;
		}

		/// <summary>
		/// row is a calculated slot and column is a record index.
		/// </summary>
		public double GetCalculatedValue(int row, int column)
		{
			double d = 0.0;

			SPCCalculatedValueRecord calcvalueitem = null;

			// A row past the end returns 0.0 rather than failing.
			if(calculatedValues.Count > row)
			{
				calcvalueitem = (SPCCalculatedValueRecord)calculatedValues[row];
				// column must be within that record's value history.
				d = calcvalueitem.CalculatedValues[column];
			}

			return d;
		}

		/// <summary>
		/// Returns null for a slot past the end, like GetCalculatedValueRecord.
		/// </summary>
		public SPCControlLimitRecord GetControlLimitRecord(int item)
		{
			SPCControlLimitRecord ctrvalueitem = null;

			// Only the upper bound is checked.
			if(controlLimitValues.Count > item)ctrvalueitem = (SPCControlLimitRecord)controlLimitValues[item];

			return ctrvalueitem;

		}

		/// <summary>
		/// Index i goes to limit slot i, so the array follows the slot constants.
		/// </summary>
		public void SetControlLimitValues(double[] limitvalues)
		{


			// Entries past the last limit slot are ignored by SetControlLimitValue.
			for (int i = 0; i < limitvalues.Length; i++)
			{
				// Only the current value changes; the limit's history is not extended here, unlike
				// CalculateControlLimits.
				SetControlLimitValue(i, limitvalues[i]);
			}

		}

		/// <summary>
		/// Index i labels limit slot i.
		/// </summary>
		public void SetControlLimitStrings(string[] limittext)
		{


			// Extra entries are ignored, as in SetControlLimitValues.
			for (int i = 0; i < limittext.Length; i++)
			{
				SetControlLimitString(i, limittext[i]);
			}

		}

		/// <summary>
		/// limittype is a slot index, for example SPC_PRIMARY_UPPER_CONTROL_LIMIT.
		/// </summary>
		public void SetControlLimitValue(int limittype, double limitvalue)
		{

			SPCControlLimitRecord ctrvalueitem;

			// Slots past the end are ignored without error.
			if (limittype < controlLimitValues.Count)
			{
				ctrvalueitem = (SPCControlLimitRecord)controlLimitValues[limittype];
				// The new value becomes what AssumeTrainingMode and the log writer read.
				ctrvalueitem.ControlLimitValue = limitvalue;
			}

		}

		/// <summary>
		/// Sets the label that the log writer uses as the limit's heading.
		/// </summary>
		public void SetControlLimitString(int limittype, string limittext)
		{

			SPCControlLimitRecord ctrvalueitem;

			// Slots past the end are ignored without error.
			if (limittype < controlLimitValues.Count)
			{
				ctrvalueitem = (SPCControlLimitRecord)controlLimitValues[limittype];
				ctrvalueitem.ControlLimitText = limittext;
			}

		}

		/// <summary>
		/// Returns the current limit, not a history entry.
		/// </summary>
		public double GetControlLimit(int limittype)
		{
			// A slot past the end returns 0.0.
			double d = 0.0;

			SPCControlLimitRecord ctrvalueitem;

			// Only the upper bound is checked.
			if (limittype < controlLimitValues.Count)
			{
				ctrvalueitem = (SPCControlLimitRecord)controlLimitValues[limittype];
				d = ctrvalueitem.ControlLimitValue;
			}

			return d;
		}

		/// <summary>
		/// A slot past the end returns an empty string.
		/// </summary>
		public string GetControlLimitString(int limittype)
		{
			// The default returned when the slot does not exist.
			string d = "";

			SPCControlLimitRecord ctrvalueitem;

			if (limittype < controlLimitValues.Count)
			{
				ctrvalueitem = (SPCControlLimitRecord)controlLimitValues[limittype];
				d = ctrvalueitem.ControlLimitText;
			}

			return d;
		}


		/// <summary>
		/// True when the slot exists and holds a record, whatever its value.
		/// </summary>
		public bool ControlLimitInitialized(int item)
		{
			// Stays false for slots past the end.
			bool isvalid = false;
			if(item < controlLimitValues.Count)
			{
				SPCControlLimitRecord controlobject = (SPCControlLimitRecord)controlLimitValues[item];
				// A record still at 0.0 counts as initialized here, unlike in AssumeTrainingMode.
				if(controlobject != null)isvalid = true;
			}

			return isvalid;
		}

		/// <summary>
		/// Answers whether a given record object belongs to this chart.
		/// </summary>
		public bool IsControlLimit(SPCControlLimitRecord controllimitrecord)
		{

			bool iscontrollimit = false;
			SPCControlLimitRecord controllimit;
						
			// A linear scan over every slot.
			for(int i = 0;i < controlLimitValues.Count;i++ )
			{
				controllimit = (SPCControlLimitRecord)controlLimitValues[i];
				if(controllimit != null)
				{
					// Reference equality: an equal but separate record, such as one from a clone,
					// returns false.
					if(controllimit == controllimitrecord)
					{
						iscontrollimit = true;
						break;
					}
				}
			}

			return iscontrollimit;
		}

		/// <summary>
		/// A standard deviation over every sample value of every row and every record at once.
		/// </summary>
		public double GetTotalSampleSigma()
		{
			// Filled with the history of every sample row in row order.
			DoubleArray samplevals = new DoubleArray();
			double d;
            for (int row = 0; row < sampledValues.Count; row++)
            {
                SPCSampledValueRecord sampledvalueobject = (SPCSampledValueRecord)sampledValues[row];
	
				// Each row adds its whole history, including any rBadDataValue padding for VSS
				// records.
				samplevals.AddRange(sampledvalueobject.SampledValues);

			}

            // The pooled values go to SPCArrayStatistics for a single standard deviation.
            d = SPCArrayStatistics.GetStandardDeviation(samplevals);
			return d;
		}

		/// <summary>
		/// row is a limit slot; the current value is returned.
		/// </summary>
		public double GetControlLimitValue(int row)
		{
			double d;
			SPCControlLimitRecord controllimitvalueobject = (SPCControlLimitRecord)controlLimitValues[row];

			// The current limit value, not a history entry.
			d = controllimitvalueobject.ControlLimitValue;

			return d;
		}

		/// <summary>
		/// row is a limit slot and column a record index into its history.
		/// </summary>
		public double GetControlLimitValue(int row, int column)
		{
			double d;
			SPCControlLimitRecord controllimitvalueobject = (SPCControlLimitRecord)controlLimitValues[row];

			// The limit in force when that record was added.
			d = controllimitvalueobject.ControlLimitValues[column];

			return d;
		}
		/// <summary>
		/// row must be a valid slot; unlike GetControlLimitString this form is unguarded.
		/// </summary>
		public string GetControlLimitText(int item)
		{
 			string tempstring;

			SPCControlLimitRecord controllimitvalueobject = (SPCControlLimitRecord)controlLimitValues[item];
            tempstring = controllimitvalueobject.ControlLimitText;
			return tempstring;

		}

		/// <summary>
		/// A cleared flag keeps the record on the chart but drops it from the statistics used for
		/// the limits. item must be a valid record index.
		/// </summary>
		public void ExcludeRecordFromControlLimitCalculations(int item, bool exclude)
		{
			// The flag is set in every calculated record, so the record drops out of every
			// statistic at once.
			for(int i = 0; i < calculatedValues.Count; i++)
			{
				SPCCalculatedValueRecord calcrec = (SPCCalculatedValueRecord)calculatedValues[i];
				// The stored flag is the inverse of exclude: true keeps the record in the
				// calculations.
				calcrec.ValidValueFlags[item] = !exclude;
			}
		}

		/// <summary>
		/// Keeps the CUSUM state consistent. Every calculated record gets the mean and k; on a
		/// CUSUM chart slot 2 gets +h as the upper limit and slot 1 gets -h as the lower limit.
		/// </summary>
		internal void UpdateCusumParams(double mean, double kvalue, double hvalue)
		{

			// The loop runs to NumCalculatedValues, the count set by the initializer.
			for(int i = 0; i < NumCalculatedValues; i++)
			{
				// Every calculated record gets the same mean and k, not only C+ and C-.
				SPCCalculatedValueRecord calcrec = GetCalculatedValueRecord(i);
				calcrec.processMean = mean;
				calcrec.cusumKValue = kvalue;
			}


			// On other chart types only the record fields and the class fields change; no limit is
			// written.
			if(spcChartType == TABCUSUM_CHART)
			{
				// Trace: h of 5 sets slot 2 to 5 and slot 1 to -5.
				SetControlLimitValue(2, hvalue);
				// SetControlLimitValue changes only the current value, not the history.
				SetControlLimitValue(1, -hvalue);
			}
			// The class fields are written last, after the records.
			processMean = mean;
			cusumKValue = kvalue;
			cusumHValue = hvalue;
		}

		/// <summary>
		/// Exposed for display code; the add methods do not use it.
		/// </summary>
		public int NumRecordsPerChart
		{
			get {return numRecordsPerChart;}
			set {numRecordsPerChart = value;}
		}

		/// <summary>
		/// Read-only; changed only by adding, deleting, resetting or reading records.
		/// </summary>
		public int CurrentNumberRecords
		{
			get {return currentNumberRecords;}
		}

		/// <summary>
		/// Read-only; set by the initializer for the layout.
		/// </summary>
		public int NumCalculatedValues
		{
			get {return numCalculatedValues;}
		}

		/// <summary>
		/// Read-only; it stays at 0 in the code here.
		/// </summary>
		public int NumProcessCapabilityValues
		{
			get {return numProcessCapabilityValues;}
		}

		/// <summary>
		/// One of twelve text cells, exposed as plain properties.
		/// </summary>
		public string DataGridR1C1
		{
			get {return dataGridR1C1;}
			set {dataGridR1C1 = value;}
		}

		public string DataGridR1C2
		{
			get {return dataGridR1C2;}
			set {dataGridR1C2 = value;}
		}

		public string DataGridR1C3
		{
			get {return dataGridR1C3;}
			set {dataGridR1C3 = value;}
		}

		public string DataGridR2C1
		{
			get {return dataGridR2C1;}
			set {dataGridR2C1 = value;}
		}

		public string DataGridR2C2
		{
			get {return dataGridR2C2;}
			set {dataGridR2C2 = value;}
		}

		public string DataGridR2C3
		{
			get {return dataGridR2C3;}
			set {dataGridR2C3 = value;}
		}

		public string DataGridR3C1
		{
			get {return dataGridR3C1;}
			set {dataGridR3C1 = value;}
		}

		public string DataGridR3C2
		{
			get {return dataGridR3C2;}
			set {dataGridR3C2 = value;}
		}

		public string DataGridR3C3
		{
			get {return dataGridR3C3;}
			set {dataGridR3C3 = value;}
		}

		public string DataGridR4C1
		{
			get {return dataGridR4C1;}
			set {dataGridR4C1 = value;}
		}

		public string DataGridR4C2
		{
			get {return dataGridR4C2;}
			set {dataGridR4C2 = value;}
		}

		public string DataGridR4C3
		{
			get {return dataGridR4C3;}
			set {dataGridR4C3 = value;}
		}

		/// <summary>
		/// A single message string, separate from the per-record notes.
		/// </summary>
		public string NotesMessage
		{
			get {return notesMessage;}
			set {notesMessage = value;}
		}


		
		/// <summary>
		/// item must be within the header list.
		/// </summary>
		public string GetSampleRowHeaderString(int item)
		{

			// Returns the stored header, which may be empty even though the row shows the default
			// prefix text.
			string onestring =  sampleRowHeaderStrings[item];
			return onestring;

		}
		
		/// <summary>
		/// Indexes past the sample rows are ignored. A null string updates the header list but
		/// leaves the row description unchanged.
		/// </summary>
		public void SetSampleRowHeaderString(int item, string s)
		{
			// Only the sample row count is checked; the header list itself must have an entry at
			// item.
			if(item < sampledValues.Count)
			{
				// The header list changes before the null check, so a null entry can be stored
				// there.
				sampleRowHeaderStrings[item] = s;
				SPCSampledValueRecord rec = (SPCSampledValueRecord)sampledValues[item];

				// A null string leaves the row's description as it was.
				if(s != null)
					rec.ValueDescription = s;
			}
		}

		/// <summary>
		/// Static, so a change applies to every chart built after it.
		/// </summary>
		public static string DefaultSampleRowHeaderPrefix
		{
			get {return defaultSampleRowHeaderPrefix;}
			set{defaultSampleRowHeaderPrefix = value;}
		}

		/// <summary>
		/// Static default prefix for attribute chart rows.
		/// </summary>
		public static string DefaultDefectRowHeaderPrefix
		{
			get {return defaultDefectRowHeaderPrefix;}
			set{defaultDefectRowHeaderPrefix = value;}
		}





		/// <summary>
		/// -1 means no precision was set; GetAlarmNotesString adds 2 to any other value.
		/// </summary>
		public int DefectiveDecimalPrecision
		{
			get {return defectiveDecimalPrecision;}
			set{defectiveDecimalPrecision = value;}
		}

		/// <summary>
		/// Stored and copied here; formatting code elsewhere may read it.
		/// </summary>
		public int ProcessCapabilityDecimalPrecision
		{
			get {return processCapabilityDecimalPrecision;}
			set{processCapabilityDecimalPrecision = value;}
		}

		/// <summary>
		/// Stored and copied here; -1 by default.
		/// </summary>
		public int CalculatedValueDecimalPrecision
		{
			get {return calculatedValueDecimalPrecision;}
			set{calculatedValueDecimalPrecision = value;}
		}

		/// <summary>
		/// Setting the type does not rebuild the record lists; the limit and add paths then use the
		/// new code with the layout that already exists.
		/// </summary>
		public int SPCChartType
		{
			get {return spcChartType;}
			set{spcChartType = value;}
		}

		/// <summary>
		/// Changing this changes how many rows each new record fills and the size passed to the
		/// limit formulas.
		/// </summary>
		public int SampleSubgroupSize
		{
			get {return sampleSubgroupSize;}
			set{sampleSubgroupSize = value;}
		}

		/// <summary>
		/// The add methods overwrite this for VSS charts on every record.
		/// </summary>
		public int SampleSubgroupSize_VSS
		{
			get {return sampleSubgroupSize_VSS;}
			set{sampleSubgroupSize_VSS = value;}
		}

		/// <summary>
		/// Setting this does not add or remove sample rows; only the initializers build rows from
		/// it.
		/// </summary>
		public int NumSampleCategories
		{
			get {return numSampleCategories;}
			set{numSampleCategories = value;}
		}

		/// <summary>
		/// Replaces the latest time stamp object that the log writer uses.
		/// </summary>
		public ChartCalendar TimeStamp
		{
			get {return timeStamp;}
			set{timeStamp = value;}
		}


		/// <summary>
		/// Changing this does not rebind the limit records created at initialization.
		/// </summary>
		public int PrimaryCalculatedVariableIndex
		{
			get {return primaryCalculatedVariableIndex;}
			set {primaryCalculatedVariableIndex = value;}
		}

		/// <summary>
		/// Like the primary index, read by the limit methods but not used to rebind existing
		/// limits.
		/// </summary>
		public int SecondaryCalculatedVariableIndex
		{
			get {return secondaryCalculatedVariableIndex;}
			set {secondaryCalculatedVariableIndex = value;}
		}



		/// <summary>
		/// The tool tip objects are not copied by Copy.
		/// </summary>
		public NotesToolTip NotesToolTips
		{
			get {return notesToolTips;}
			set {notesToolTips = value;}
		}

		/// <summary>
		/// A generic tool tip with a getter and setter, like the others below.
		/// </summary>
		public SPCGenericToolTip ActionToolTips
		{
			get {return actionToolTips;}
			set {actionToolTips = value;}
		}

		public SPCGenericToolTip CauseToolTips
		{
			get {return causeToolTips;}
			set {causeToolTips = value;}
		}

		public SPCGenericToolTip EventToolTips
		{
			get {return eventToolTips;}
			set {eventToolTips = value;}
		}
		public SPCGenericToolTip OutToolTips
		{
			get {return outToolTips;}
			set {outToolTips = value;}
		}

		public SPCGenericToolTip XBarToolTips
		{
			get {return xbarToolTips;}
			set {xbarToolTips = value;}
		}

		public AlarmStatusToolTip AlarmStatusToolTips
		{
			get {return alarmStatusToolTips;}
			set {alarmStatusToolTips = value;}
		}

		/// <summary>
		/// A flag exposed for other code; nothing in this class reads it.
		/// </summary>
		public bool DoingSPC
		{
			get {return doingSPC;}
			set {doingSPC = value;}
		}

		/// <summary>
		/// Static default labels; changing one affects charts initialized afterwards.
		/// </summary>
		public static string DefaultMeanString
		{
			get {return defaultMeanString;}
			set {defaultMeanString = value;}
		}

		public static string DefaultMedianString
		{
			get {return defaultMedianString;}
			set {defaultMedianString = value;}
		}

		public static string DefaultRangeString
		{
			get {return defaultRangeString;}
			set {defaultRangeString = value;}
		}

		public static string DefaultVarianceString
		{
			get {return defaultVarianceString;}
			set {defaultVarianceString = value;}
		}

		public static string DefaultSigmaString
		{
			get {return defaultSigmaString;}
			set {defaultSigmaString = value;}
		}

		public static string DefaultSumString
		{
			get {return defaultSumString;}
			set {defaultSumString = value;}
		}

		public static string DefaultXBarString
		{
			get {return defaultXBarString;}
			set {defaultXBarString = value;}
		}

		/// <summary>
		/// Private, unlike the other default string properties, so outside code reaches RBAR only
		/// through the field.
		/// </summary>
		private static string DefaultRBarString
		{
			get {return defaultRBarString;}
			set {defaultRBarString = value;}
		}

		public static string DefaultSampleValueString
		{
			get {return defaultSampleValueString;}
			set {defaultSampleValueString = value;}
		}

		public static string DefaultAbsRangeString
		{
			get {return defaultAbsRangeString;}
			set {defaultAbsRangeString = value;}
		}

		public static string DefaultXString
		{
			get {return defaultXString;}
			set {defaultXString = value;}
		}

		public static string DefaultTargetString
		{
			get {return defaultTargetString;}
			set {defaultTargetString = value;}
		}

		public static string DefaultLowControlLimitString
		{
			get {return defaultLowControlLimitString;}
			set {defaultLowControlLimitString = value;}
		}

		public static string DefaultLowAlarmMessageString
		{
			get {return defaultLowAlarmMessageString;}
			set {defaultLowAlarmMessageString = value;}
		}

		public static string DefaultUpperControlLimitString
		{
			get {return defaultUpperControlLimitString;}
			set {defaultUpperControlLimitString = value;}
		}

		public static string DefaultHighAlarmMessageString
		{
			get {return defaultHighAlarmMessageString;}
			set {defaultHighAlarmMessageString = value;}
		}

		/// <summary>
		/// Static, and also replaced by ReadColumnHeadsFromDataLog when a file carries a heading
		/// row.
		/// </summary>
		public static string BatchColumnHeadString
		{
			get {return batchColumnHeadString;}
			set {batchColumnHeadString = value;}
		}

		public static string TimeStampColumnString
		{
			get {return timeStampColumnString;}
			set {timeStampColumnString = value;}
		}

		public static string SampleValueColumnString
		{
			get {return sampleValueColumnString;}
			set {sampleValueColumnString = value;}
		}

		public static string NotesColumString
		{
			get {return notesColumString;}
			set {notesColumString = value;}
		}

		/// <summary>
		/// Read when the log is written; DataLogFileOpenForWrite replaces it with its own argument.
		/// </summary>
		public int DataLogFlags
		{
			get {return dataLogFlags;}
			set {dataLogFlags = value;}
		}

		/// <summary>
		/// Setting the flag opens a new time-stamped log file the first time, whether or not the
		/// value set is true.
		/// </summary>
		public bool DatalLogEnable
		{
			get {return dataLogEnable;}
			set
			{
				dataLogEnable = value;
				if(!dataLogInitialized)
				{
					DataLogFileOpenForWrite();
				}
			}
		}

		/// <summary>
		/// Static root used by the parameterless DataLogFileOpenForWrite.
		/// </summary>
		public static string DefaultDataLogFilenameRoot
		{
			get {return defaultDataLogFilenameRoot;}
			set {defaultDataLogFilenameRoot = value;}
		}

		/// <summary>
		/// Changing the name redirects later appends without writing a new header.
		/// </summary>
		public string DataLogFilename
		{
			get {return dataLogFilename;}
			set {dataLogFilename = value;}
		}

		/// <summary>
		/// Replacing the formatter changes the format of every later row.
		/// </summary>
		public CSV DataLogCSV
		{
			get {return dataLogCSV;}
			set {dataLogCSV = value;}
		}

		/// <summary>
		/// Setting this stores the string but does not write a row.
		/// </summary>
		public string DataLogUserString
		{
			get {return dataLogUserString;}
			set {dataLogUserString = value;}
		}

		/// <summary>
		/// Stored in the field and also pushed into the primary calculated record.
		/// </summary>
		public double EWMA_Lambda
		{
			get {return ewma_Lambda;}
			set
			{
				ewma_Lambda = value;
				// Only the primary calculated record receives lambda, which in the EWMA layout is
				// the EWMA value at index 0.
				SPCCalculatedValueRecord calcrec = GetCalculatedValueRecord(primaryCalculatedVariableIndex);
				// A missing record is skipped, so setting lambda before a layout exists changes
				// only the field.
				if(calcrec != null)calcrec.ewma_Lambda = value;
			}
		}

		/// <summary>
		/// Pushed into calculated record 0, the EWMA record in that layout.
		/// </summary>
		public double EWMA_StartingValue
		{
			get {return ewma_StartingValue;}
			set
			{
				// The field is set first, so the getter returns the new value whether a record
				// exists or not.
				ewma_StartingValue = value;
				// Slot 0 is fixed here, while the lambda setter uses
				// primaryCalculatedVariableIndex.
				SPCCalculatedValueRecord calcrec = GetCalculatedValueRecord(0);
				// A missing record is skipped without error.
				if(calcrec != null)calcrec.ewma_StartingValue = value;
			}
		}

		/// <summary>
		/// Read by the EWMA branches of the limit methods.
		/// </summary>
		public bool EWMA_UseSSLimits
		{
			get {return ewma_UseSSLimits;}
			set {ewma_UseSSLimits = value;}
		}

		/// <summary>
		/// Feeds the EWMA formulas and the MA window cap in the VSS form.
		/// </summary>
		public int UpdateIndex
		{
			get {return updateIndex;}
			set {updateIndex = value;}
		}

		/// <summary>
		/// Pushed into the primary calculated record as its window size.
		/// </summary>
		public int MA_w
		{
			get {return ma_w;}
			set
			{
				ma_w = value;
				// Trace: setting 7 on an MA chart gives the moving average record at slot 0 a
				// window of 7.
				SPCCalculatedValueRecord calcrec = GetCalculatedValueRecord(primaryCalculatedVariableIndex);
				if(calcrec != null)calcrec.ma_w = value;
			}
		}

		/// <summary>
		/// Setting a mean also turns the override on, so limits stop using the sampled mean, and
		/// the mean is pushed into the CUSUM records.
		/// </summary>
		public double ProcessMean
		{
			get {return processMean;}
			set
			{
				processMean = value;
				processMeanOverride = true;
				UpdateCusumParams(value, cusumKValue, cusumHValue);
			}
		}

		/// <summary>
		/// Can be cleared again to go back to the sampled mean without changing processMean.
		/// </summary>
		public bool ProcessMeanOverride
		{
			get {return processMeanOverride;}
			set {processMeanOverride = value;}
		}

		/// <summary>
		/// Setting a sigma also turns the override on, so limits use this value in place of the
		/// sampled sigma.
		/// </summary>
		public double ProcessSigma
		{
			get {return processSigma;}
			set
			{
				processSigma = value;
				processSigmaOverride = true;
			}
		}

		/// <summary>
		/// Clearing it returns the limit methods to the sampled sigma.
		/// </summary>
		public bool ProcessSigmaOverride
		{
			get {return processSigmaOverride;}
			set {processSigmaOverride = value;}
		}

		/// <summary>
		/// Setting k goes through UpdateCusumParams, so on a CUSUM chart the limits are rewritten
		/// from the current h.
		/// </summary>
		public double CusumKValue
		{
			get {return cusumKValue;}
			set
			{
				cusumKValue = value;
				// The current mean and h are passed along with the new k.
				UpdateCusumParams(processMean, value, cusumHValue);
			}
		}

		/// <summary>
		/// Setting h writes +h and -h into limit slots 2 and 1 on a CUSUM chart.
		/// </summary>
		public double CusumHValue
		{
			get {return cusumHValue;}
			set
			{
				cusumHValue = value;
				// Trace: setting 4 leaves slot 2 at 4 and slot 1 at -4.
				UpdateCusumParams(processMean, cusumKValue, value);
			}
		}

		/// <summary>
		/// Stored and copied; nothing in this class acts on it.
		/// </summary>
		public bool AutoLogAlarmsAsNotes
		{
			get {return autoLogAlarmsAsNotes;}
			set {autoLogAlarmsAsNotes = value;}
		}

		/// <summary>
		/// Exposes the clickIndex field, -1 by default.
		/// </summary>
		public int ClickIndex
		{
			get {return clickIndex;}
			set {clickIndex = value;}
		}

		// Default Value Strings
		internal static string defaultMeanString = "MEAN";
		/// <summary>
		/// Static, so changing a default label affects every chart initialized afterwards, not
		/// existing records.
		/// </summary>
		internal static string defaultMedianString = "MEDIAN";
		/// <summary>
		/// Used as the description of range records and as the secondary label of the individual
		/// chart.
		/// </summary>
		internal static string defaultRangeString = "RANGE";
		internal static string defaultVarianceString = "VARIANCE";
		internal static string defaultSigmaString = "SIGMA";
		/// <summary>
		/// Description of the total record in the three-record layouts.
		/// </summary>
		internal static string defaultSumString = "SUM";
		internal static string defaultXBarString = "XBAR";
		/// <summary>
		/// Secondary label for the range charts, reached through the private DefaultRBarString
		/// property.
		/// </summary>
		internal static string defaultRBarString = "RBAR";
		internal static string defaultSampleValueString = "SAMPLE VALUE";
		internal static string defaultAbsRangeString = "ABS(RANGE)";
		internal static string defaultXString = "X";

		// defaults for control limit strings

		internal static string defaultTargetString = "Target";
		/// <summary>
		/// Label text of every lower limit in the variable and misc layouts.
		/// </summary>
		internal static string defaultLowControlLimitString = "LCL";
		internal static string defaultLowAlarmMessageString = "Low Alarm";
		internal static string defaultUpperControlLimitString = "UCL";
		internal static string defaultHighAlarmMessageString = "High Alarm";

		// Sample Row Header Prefix
		internal static string defaultSampleRowHeaderPrefix = "Sample #";
		/// <summary>
		/// Prefix for empty row headers in the attribute charts.
		/// </summary>
		internal static string defaultDefectRowHeaderPrefix = "Defect #";

		// datalog file default strings
		internal static string batchColumnHeadString = "Batch #";
		/// <summary>
		/// Written as the time stamp heading and replaced on read the same way.
		/// </summary>
		internal static string timeStampColumnString = "Time Stamp";
		internal static string sampleValueColumnString = "Sample #";
		/// <summary>
		/// Written as the notes heading; the reader does not overwrite it.
		/// </summary>
		internal static string notesColumString = "Notes";

		/// <summary>
		/// This default is applied to dataLogCSV in InitDefaults. A CSV object passed in later
		/// keeps its own format.
		/// </summary>
		internal static string defaultTimeStampTimeFormatString = "M/dd/yyyy HH:mm:ss"; // short date/time

		/// <summary>
		/// Root of the time-stamped names built by DataLogFileOpenForWrite.
		/// </summary>
		internal static string defaultDataLogFilenameRoot = "SPCDataLog";

		/// <summary>
		/// Sort key for SortAlarmObjectsByValue. It orders by the alarm value ascending, and equal
		/// values compare as 0.
		/// </summary>
		class AlarmSort : IComparable
		{
			/// <summary>
			/// The limit value at the time the key was built.
			/// </summary>
			private double alarmValue = 0.0;
			/// <summary>
			/// The record's original slot in the list being sorted.
			/// </summary>
			private int indexKey = 0;

			/// <summary>
			/// Keys are built once per sort and not changed afterwards.
			/// </summary>
			public AlarmSort(int indexkey, double alarmvalue) 
			{ 
				indexKey = indexkey;
				alarmValue = alarmvalue;
			}

			/// <summary>
			/// Trace: a key of 3 compared with a key of 5 gives -1, with 1 gives 1, with 3 gives 0.
			/// </summary>
			public int CompareTo(Object o) 
			{
				// Stays 0 when neither test below holds, which includes equal values.
				int result = 0;
				// The cast throws InvalidCastException if the argument is not an AlarmSort.
				AlarmSort b = (AlarmSort)o;

				// A smaller value in the other key puts this key after it.
				if (b.alarmValue < alarmValue) result =  1;
				// A larger value in the other key puts this key before it.
				if (b.alarmValue > alarmValue) result = -1;

				return result;
			}
			/// <summary>
			/// Read by SortAlarmObjectsByValue to fetch the record from its original slot.
			/// </summary>
			public int IndexKey
			{
				get { return indexKey; }
				set { indexKey = value; }
			}
			/// <summary>
			/// The value that the sort orders by.
			/// </summary>
			public double AlarmValue
			{
				get { return alarmValue; }
				set { alarmValue = value; }
			}
		}

		/// <summary>
		/// When true, AssumeTrainingMode reports training mode whatever limits are set.
		/// </summary>
		public bool TrainingMode
		{
			get { return trainingMode; }
			set { trainingMode = value; }
		}

	}




}
