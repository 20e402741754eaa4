/*
 * Computes process capability indices for one SPC data variable and keeps a history of them. The
 * six-argument constructor binds the record to its SPCControlChartData and creates two
 * SPCCalculatedValueRecord sources, one for the mean and one for the spread statistic. The kind of
 * spread statistic depends on the chart type. Each SetProcessCapabilityValue call feeds a sample
 * group into both sources and computes the index chosen by calculationType from the stored limits.
 * It then appends that index to currentValues, with a matching true flag in validValueFlags.
 * Delete and Reset trim or clear these histories together with the sources' own histories, so they
 * stay index-aligned.
 */
using System;
using System.Windows.Forms;
using SelroVo;

namespace SelroVo
{
	public class SPCProcessCapabilityRecord : ChartObj
	{
		/// <summary>
		/// These calculation type codes also index defaultProcessCapabilityStrings and the array
		/// returned by CalculateProcessCapabilityValues; code 0 has no formula here and yields 0.0.
		/// </summary>
		public const int SPC_CUSTOM_PC_CALC = 0;
		public const int SPC_CP_CALC = 1;
		public const int SPC_CPL_CALC = 2;
		public const int SPC_CPU_CALC = 3;
		public const int SPC_CPK_CALC = 4;
		public const int SPC_CPM_CALC = 5;
		internal static string[] defaultProcessCapabilityStrings = {"", "Cp", "Cpl", "Cpu", "Cpk", "Cpm", "Pp", "Pl", "Pu", "Ppk"};
		public const int SPC_PP_CALC = 6;
		public const int SPC_PPL_CALC = 7;
		public const int SPC_PPU_CALC = 8;
		public const int SPC_PPK_CALC = 9;

		internal string valueDescription = "";
		internal int calculationType = SPC_CPK_CALC;
		internal double lSLValue = 0.0;
		internal double uSLValue = 1.0;
		internal int sampleSize = 1;
		/// <summary>
		/// currentValues and validValueFlags grow together in SetProcessCapabilityValue and shrink
		/// together in Delete.
		/// </summary>
		internal DoubleArray currentValues = new DoubleArray();
		internal BoolArray validValueFlags = new BoolArray();
		internal double currentValue = 0.0;
		/// <summary>
		/// All three stay null under the parameterless constructor, and the calculation methods
		/// dereference them, so they need the six-argument constructor or a Copy from a bound
		/// record.
		/// </summary>
		protected SPCControlChartData spcDataVar = null;
		protected SPCCalculatedValueRecord calculatedValueMeanSrc = null;
		protected SPCCalculatedValueRecord calculatedValueSigmaSrc = null;

		/// <summary>
		/// The history arrays are cloned, but the data variable and both sources are assigned by
		/// reference, so copies share them and a Reset on either clears the shared sources. A null
		/// reference in source keeps the target's own one.
		/// </summary>
		public void Copy(SPCProcessCapabilityRecord source)
		{
			if (source != null)
			{
				this.valueDescription = source.valueDescription;
				this.calculationType = source.calculationType;
				this.lSLValue = source.lSLValue;
				this.uSLValue = source.uSLValue;
				this.sampleSize = source.sampleSize;
				this.currentValues = (DoubleArray) (source.currentValues.Clone());
				this.validValueFlags = (BoolArray) (source.validValueFlags.Clone());
				this.currentValue = source.currentValue;
				if (source.spcDataVar != null)
					this.spcDataVar = source.spcDataVar;
				if (source.calculatedValueMeanSrc != null)
					this.calculatedValueMeanSrc = source.calculatedValueMeanSrc;
				if (source.calculatedValueSigmaSrc != null)
					this.calculatedValueSigmaSrc = source.calculatedValueSigmaSrc;
			}
		}
		public override Object Clone()
		{
			SPCProcessCapabilityRecord cClone = new SPCProcessCapabilityRecord();
			cClone.Copy(this);
			return cClone;
		}

		/// <summary>
		/// Limits, calculation type and currentValue are kept; only the histories, including the
		/// sources', are emptied.
		/// </summary>
		public void Reset() // Clear processCapabilityValues History Attributes
		{
			if (this.currentValues != null)
					this.currentValues.Clear();
			if (this.validValueFlags != null)
					this.validValueFlags.Clear();
			if (this.calculatedValueMeanSrc != null)
					this.calculatedValueMeanSrc.Reset();
			if (this.calculatedValueSigmaSrc != null)
					this.calculatedValueSigmaSrc.Reset();
		}
		/// <summary>
		/// Chart type 5 gets sources built with statistic codes 30 and 32; any other type uses
		/// SPC_MEAN_STAT and 14. processvar must not be null.
		/// </summary>
		private void InitializeCalculatedValues(SPCControlChartData processvar)
		{
			if (processvar.SPCChartType == 5)
			{
				// Create and point to calculated Value Sources
				this.calculatedValueMeanSrc = new SPCCalculatedValueRecord(30, "PC Mean");
				this.calculatedValueSigmaSrc = new SPCCalculatedValueRecord(32, "PC_RANGE");
			}
			else
			{
				// Create and point to calculated Value Sources
				this.calculatedValueMeanSrc = new SPCCalculatedValueRecord(SPCCalculatedValueRecord.SPC_MEAN_STAT, "PC Mean");
				this.calculatedValueSigmaSrc = new SPCCalculatedValueRecord(14, "PC_RANGE");
			}
		}
		public SPCProcessCapabilityRecord(SPCControlChartData processvar, double lsl, double usl, int calctype, int samplesize, string description)
		{
			// The data variable is stored first because InitializeCalculatedValues reads its chart
			// type.
			this.spcDataVar = processvar;
			this.InitializeCalculatedValues(this.spcDataVar);
			this.calculationType = calctype;
			this.uSLValue = usl;
			this.lSLValue = lsl;
			this.sampleSize = samplesize;
			this.valueDescription = description;
		}
		public SPCProcessCapabilityRecord()
		{
		}
		/// <summary>
		/// Within-group sigma is the sigma source's statistic (SPC_MEAN_STAT, or 39 for chart type
		/// 5) divided by the control parameter for samplesize. The P types use
		/// spcDataVar.GetTotalSampleSigma() instead. The mean always comes from the mean source. If
		/// the absolute sigma is not above MIN_LOG_VALUE, or calctype matches no case, 0.0 is
		/// returned.
		/// </summary>
		public double CalculateProcessCapabilityValue(double lsl, double usl, int calctype, int samplesize)
		{
			double value = 0.0;
			double cpu, cpl, avg, sig, cpm;
			cpu = cpl = avg = sig = cpm = 0.0;
			double valnf2 = SPCControlParameters.GetSPCControlParameter(samplesize, 2);
			int rangeindex = SPCCalculatedValueRecord.SPC_MEAN_STAT;
			if (spcDataVar.spcChartType == 5)
			{
				rangeindex = 39;
			}
			switch(calctype)
			{
				case SPC_CP_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = (calculatedValueSigmaSrc.GetCalculatedValueStatistic(rangeindex)/valnf2);
					if (Math.Abs(sig) > MIN_LOG_VALUE)
						value = (usl - lsl)/(6.0*sig);
					break;

				case SPC_CPL_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = (calculatedValueSigmaSrc.GetCalculatedValueStatistic(rangeindex)/valnf2);
					if (Math.Abs(sig) > MIN_LOG_VALUE)
						value = (avg - lsl)/(3.0*sig);
					break;

				case SPC_CPU_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = (calculatedValueSigmaSrc.GetCalculatedValueStatistic(rangeindex)/valnf2);
					if (Math.Abs(sig) > MIN_LOG_VALUE)
						value = (usl - avg)/(3.0*sig);
					break;

				// Example: lsl 0, usl 1, avg 0.6 and sig 0.1 give cpl 0.6/0.3 = 2.0 and cpu
				// 0.4/0.3 ≈ 1.333, so Cpk ≈ 1.333, the side nearer its limit.
				case SPC_CPK_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = (calculatedValueSigmaSrc.GetCalculatedValueStatistic(rangeindex)/valnf2);
					if (Math.Abs(sig) > MIN_LOG_VALUE)
					{
						cpl = (avg - lsl)/(3.0*sig);
						cpu = (usl - avg)/(3.0*sig);
						value = Math.Min(cpl, cpu);
					}
					break;
				case SPC_CPM_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = (calculatedValueSigmaSrc.GetCalculatedValueStatistic(rangeindex)/valnf2);
					if (Math.Abs(sig) > MIN_LOG_VALUE)
					{
						// Cp is reduced by the mean's distance from the midpoint of the limits in
						// sigma units: with the same numbers cp ≈ 1.667, ksi = (0.6 - 0.5)/0.1 =
						// 1, so Cpm ≈ 1.667/√2 ≈ 1.179; a centred mean leaves Cpm equal to Cp.
						double cp = ((usl - lsl)/(6.0*sig));
						double ksi = ((avg - ((usl + lsl)/2.0))/sig);
						double cpctemp = (cp / Math.Sqrt(1.0 + (ksi*ksi)));
						cpm = cpctemp;
						value = cpm;
					}
					break;

				case SPC_PP_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = spcDataVar.GetTotalSampleSigma();
					if (Math.Abs(sig) > MIN_LOG_VALUE)
						value = (usl - lsl)/(6.0*sig);
					break;

				case SPC_PPL_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = spcDataVar.GetTotalSampleSigma();
					if (Math.Abs(sig) > MIN_LOG_VALUE)
						value = (avg - lsl)/(3.0*sig);
					break;

				case SPC_PPU_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = spcDataVar.GetTotalSampleSigma();
					if (Math.Abs(sig) > MIN_LOG_VALUE)
						value = (usl - avg)/(3.0*sig);
					break;

				case SPC_PPK_CALC:
					avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
					sig = spcDataVar.GetTotalSampleSigma();
					if (Math.Abs(sig) > MIN_LOG_VALUE)
					{
						cpl = (avg - lsl)/(3.0*sig);
						cpu = (usl - avg)/(3.0*sig);
						value = Math.Min(cpl, cpu);
					}
					break;
			}
			return value;
		}
		/// <summary>
		/// Fills a 10-slot array indexed by the SPC_*_CALC codes from one mean and the two sigmas.
		/// Slots 0 and 5 (Cpm) are never filled and stay 0.0, and each group of four stays 0.0 when
		/// its sigma is not above MIN_LOG_VALUE.
		/// </summary>
		public double[] CalculateProcessCapabilityValues(double lsl, double usl, int samplesize)
		{
			double avg = 0.0;
			double sig = 0.0;
			double valnf2 = SPCControlParameters.GetSPCControlParameter(samplesize, 2);
			int rangeindex = SPCCalculatedValueRecord.SPC_MEAN_STAT;
			double[] values = new double[10];
			for(int i=0; i<values.Length; i++)
				values[i] = 0.0;
			if (spcDataVar.spcChartType == 5)
			{
				rangeindex = 39;
			}
			avg = calculatedValueMeanSrc.GetCalculatedValueStatistic(SPCCalculatedValueRecord.SPC_MEAN_STAT);
			sig = (calculatedValueSigmaSrc.GetCalculatedValueStatistic(rangeindex) / valnf2);
			if (Math.Abs(sig) > MIN_LOG_VALUE)
			{
				values[ SPC_CP_CALC] = ((usl - lsl) / (6.0 * sig));
				values[ SPC_CPL_CALC] = ((avg - lsl) / (3.0 * sig));
				values[ SPC_CPU_CALC] = ((usl - avg) / (3.0 * sig));
				values[ SPC_CPK_CALC] = Math.Min(values[SPC_CPL_CALC], values[SPC_CPU_CALC]);
			}
			// The P indices reuse avg from the mean source but take the overall sigma of all
			// samples.
			sig = spcDataVar.GetTotalSampleSigma();
			if (Math.Abs(sig) > MIN_LOG_VALUE)
			{
				values[ SPC_PP_CALC] = ((usl - lsl) / (6.0 * sig));
				values[ SPC_PPL_CALC] = ((avg - lsl) / (3.0 * sig));
				values[ SPC_PPU_CALC] = ((usl - avg) / (3.0 * sig));
				values[ SPC_PPK_CALC] = Math.Min(values[SPC_PPL_CALC], values[SPC_PPU_CALC]);
			}
			return values;
		}

		/// <summary>
		/// Both sources are updated before the calculation so the statistics it reads include this
		/// group; the stored sampleSize, not samples.Length, picks the control parameter.
		/// </summary>
		public double SetProcessCapabilityValue(DoubleArray samples)
		{
			this.calculatedValueMeanSrc.SetCalculatedValue(samples, samples.Length);
			this.calculatedValueSigmaSrc.SetCalculatedValue(samples, samples.Length);
			double value = CalculateProcessCapabilityValue(lSLValue, uSLValue, calculationType, sampleSize);
			currentValue = value;
			currentValues.Add(currentValue);
			validValueFlags.Add(true);
			return value;
		}

		/// <summary>
		/// Removes the newest entry at the same index from both sources and both local arrays. This
		/// assumes one entry each per SetProcessCapabilityValue call. It returns that index, or 0
		/// when nothing is stored.
		/// </summary>
		public int Delete() // Delete ProcessCapability Value
		{
			if (this.currentValues.Length <= 0)
				return 0;
			int index = (this.currentValues.Length-1);
			calculatedValueMeanSrc.calculatedValues.Delete(index);
			calculatedValueSigmaSrc.calculatedValues.Delete(index);
			this.currentValues.Delete(index);
			this.validValueFlags.Delete(index);
			return index;
		}
	
		/// <summary>
		/// Indices outside validValueFlags count as valid.
		/// </summary>
		public bool IsValueValid(int index)
		{
			bool value = true;
			if (index >= 0 && index < validValueFlags.Length)
				value = validValueFlags[index];
			return value;
		}

		// Accessor functions
		public string ValueDescription
		{
			get{ return this.valueDescription; }
			set{ this.valueDescription = value; }
		}
		public int CalculationType
		{
			get{ return this.calculationType; }
			set{ this.calculationType = value; }
		}
		public double CurrentValue
		{
			get{ return this.currentValue; }
			// Assigning appends to currentValues but not to validValueFlags, so their lengths can
			// then differ.
			set{ this.currentValue = value; this.currentValues.Add(this.currentValue); }
		}
		public double[] CurrentValues
		{
			get{ return this.currentValues.GetElements(); }
			// Only existing positions are overwritten; the history never grows here and extra
			// input elements are dropped.
			set
			{
				for(int i=0; i<value.Length; i++)
				{
					if (i < this.currentValues.Length)
						this.currentValues[i] = value[i];
				}
			}
		}
		public BoolArray ValidValueFlags
		{
			get{ return this.validValueFlags; }
		}
		public double LSLValue
		{
			get{ return this.lSLValue; }
			set{ this.lSLValue = value; }
		}
		public double USLValue
		{
			get{ return this.uSLValue; }
			set{ this.uSLValue = value; }
		}
		public static string[] DefaultProcessCapabilityStrings
		{
			get{	return defaultProcessCapabilityStrings; }
		}
	}
}
