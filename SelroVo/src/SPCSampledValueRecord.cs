/*
 * Holds one sampled value plus a history of every value set. The newest entry can be removed, and
 * a statistic over the history comes from the static routine in SPCCalculatedValueRecord.
 */
using System;
using System.Windows.Forms;
using SelroVo;

namespace SelroVo
{
	public class SPCSampledValueRecord : ChartObj
	{
		internal string valueDescription = "";
		internal DoubleArray sampledValues = new DoubleArray();
		internal double sampledValue = 0.0;

		public void Copy(SPCSampledValueRecord source)
		{
			if (source!=null)
			{
				base.Copy(source);
				this.valueDescription = source.valueDescription;
				this.sampledValues = (DoubleArray) (source.sampledValues.Clone());
				this.sampledValue = source.sampledValue;
			}
		}
		public override Object Clone()
		{
			SPCSampledValueRecord cClone = new SPCSampledValueRecord();
			cClone.Copy(this);
			return cClone;
		}

		/// <summary>
		/// sampledValue keeps its last value; only the history is emptied.
		/// </summary>
		public void Reset() // Clear all SampledValue Attributes
		{
			if (this.sampledValues != null)
					this.sampledValues.Clear();
		}
		public SPCSampledValueRecord(double initialvalue, string description)
		{
			this.valueDescription = description;
			this.sampledValue = initialvalue;
		}
		public SPCSampledValueRecord(string description)
		{
			this.valueDescription = description;
		}
		public SPCSampledValueRecord()
		{
		}

		/// <summary>
		/// Returns the index removed, or 0 when the history is empty.
		/// </summary>
		public int Delete() // Delete SampledValue
		{
			if (this.sampledValues.Length <= 0)
				return 0;
			int index = (this.sampledValues.Length-1);
			this.sampledValues.Delete(index);
			return index;
		}
		/// <summary>
		/// Each call appends, so setting the same value twice records it twice.
		/// </summary>
		public void SetSampledValue(double value)
		{
			this.sampledValue = value;
			this.sampledValues.Add(this.sampledValue);
		}
		public double[] SampledValues
		{
			get{ return this.sampledValues.GetElements(); }
			set
			{
				for(int i=0; i<value.Length; i++)
				{
					if (i < this.sampledValues.Length)
						this.sampledValues[i] = value[i];
				}
			}
		}
		/// <summary>
		/// Copies the history into a fresh DoubleArray and hands it with stattype to the shared
		/// static routine, so the statistic always covers the whole history.
		/// </summary>
		public double GetCalculatedValueStatistic(int stattype)
		{
			double value = 0.0;
			DoubleArray values = new DoubleArray();
			for(int i = 0; i < sampledValues.Length; i++)
				values.Add(sampledValues[i]);
			value = SPCCalculatedValueRecord.CalculateHistoryStatisticStatic(values, stattype);
			return value;
		}
		// Accessor functions
		public double SampledValue
		{
			get{ return this.sampledValue; }
			// Like SetSampledValue, assigning also appends to the history.
			set{ this.sampledValue = value; this.sampledValues.Add(this.sampledValue); }
		}
		public string ValueDescription
		{
			get{ return this.valueDescription; }
			set{ this.valueDescription = value; }
		}
	}
}
