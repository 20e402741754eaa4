using System;

namespace SelroVo
{
	/// <summary>
	/// Rule: length never exceeds maxCapacity, and maxCapacity always equals dataBuffer.Length.
	/// </summary>
	public class TimeArray
	{
		internal const int minimumMaxCapacity = 8;
	    private ChartCalendar[] dataBuffer = new ChartCalendar[16];
		private int maxCapacity = 16;		// capacity in elements
		private int length = 0;				// length is in elements and and num of elements in use

		/// <summary>
		/// This copies raw buffer slots, ignoring both Length values and leaving dest's length
		/// unchanged. Array.Copy throws if a range falls outside either buffer.
		/// </summary>
		public static void CopyArray(TimeArray source, int sourceoffset,
			TimeArray dest, int destoffset, int count)
		{
			if (source != null && dest != null)
				Array.Copy (source.DataBuffer, sourceoffset, dest.DataBuffer, destoffset, count);
		}

		public TimeArray ()
		{
		}

		private void InitializeArray(ChartCalendar value)	// fill in the length number of memory elements with value
		{
			// Each slot gets its own clone, so changing one element leaves the others alone.
			for (int i=0; i<length; i++)
				dataBuffer[i] = (ChartCalendar)value.Clone();
		}

		public TimeArray (int n)
		{
			// A negative n counts as 0. For example, n = 3 gives capacity 8 and length 3.
			n = Math.Max(n, 0);
			maxCapacity = Math.Max(n, minimumMaxCapacity);		// set memory size on class

			length = n;
			dataBuffer = new ChartCalendar[maxCapacity];
			InitializeArray(new ChartCalendar());				// fill memory elements with dummy values
		}

		public TimeArray (ChartCalendar[] x, int maxcap)
		{
			maxcap = Math.Max(maxcap, minimumMaxCapacity);

			maxCapacity = Math.Max(x.Length, maxcap);		// set memory size on class
			// When x is longer than maxcap, capacity follows x but length is cut to maxcap. For
			// example, 20 items with maxcap 10 give capacity 20 and length 10.
			length = Math.Min(x.Length, maxcap);

			dataBuffer = new ChartCalendar[maxCapacity];

			Array.Copy (x, 0, dataBuffer, 0, length);
		}

		public TimeArray (ChartCalendar[] x)		// array to base memory size and length from
		{
			maxCapacity = Math.Max(x.Length, minimumMaxCapacity);		// set memory size on class
			length = x.Length;

			dataBuffer = new ChartCalendar[maxCapacity];

			Array.Copy (x, 0, dataBuffer, 0, length);
		}

		public void Copy (TimeArray source)
		{
			if (source != null)
			{
				maxCapacity = source.maxCapacity;		// number of elements in source memory
				length = source.length;						// number of elements in use in the source

				dataBuffer = new ChartCalendar[maxCapacity];

				// Only slots in use are copied. ChartCalendar references are shared rather than
				// cloned, and the remaining slots stay null.
				Array.Copy (source.dataBuffer, 0, dataBuffer, 0, length);
			}
		}

		public void NDCopy (TimeArray source)
		{
			if (source != null)
			{
				// Length and capacity stay the same. Only as many elements as both arrays hold are
				// overwritten.
				int n = Math.Min(Length, source.Length);

				Array.Copy (source.DataBuffer, 0, dataBuffer, 0, n);
			}
		}

		public void CopyTo(Array dest, int index) 
		{
			if (index >= 0 && dest != null)
			{
				int n = Math.Min(Length, ((Array) dest).Length - index);

				Array.Copy (dataBuffer, 0, dest, index, n);
			}
		}


		public Object Clone()							// copies only the elements in use
		{
			TimeArray new_array = new TimeArray();
			new_array.Copy (this);
			return new_array;
		}

		public void ResizeCapacity(int newcapacity)
		{
			newcapacity = Math.Max(newcapacity, minimumMaxCapacity);

			maxCapacity = newcapacity;						// require newcapacity
			ChartCalendar[] temp = new ChartCalendar[maxCapacity];

			// Shrinking below length truncates the data.
			if (maxCapacity < length)
				length = maxCapacity;						// set length to new memory size

			Array.Copy(dataBuffer, 0, temp, 0, length);
			dataBuffer = temp;								// copy data from old memory to new
		}

		// Reset the array to minimum memory size
		public void Reset()
		{
			Clear();
		}

		public void Clear()
		{
			// Capacity also falls back to the minimum of 8.
			maxCapacity = minimumMaxCapacity;				// reset to default memory size values
			length = 0;
			dataBuffer = new ChartCalendar[maxCapacity];
		}

		// Shift all values down by "shiftcount" but don't change array length
		public void ShiftLeft(int shiftcount, bool fillzero)
		{
			if (shiftcount >= 0 && shiftcount < length)
			{
				// The top slots keep their old references unless fillzero is set. For example, [a
				// b c d e] shifted by 2 becomes [c d e d e].
				for (int i=0; i < length - shiftcount; i++)
				{
					dataBuffer[i] = dataBuffer[shiftcount+i];
				}

				if (fillzero)					// fill shifted in values with zero
				{
					for (int i=length - shiftcount; i < length; i++)
					dataBuffer[i] = new ChartCalendar();
				}
			}
		}
		
		// Shift all values up by "shiftcount" but don't change array length
		public void ShiftRight(int shiftcount, bool fillzero)
		{
			if (shiftcount >= 0 && shiftcount < length)
			{
				// The loop runs downward so each source slot is read before it gets overwritten.
				for (int i = length - 1; i >= shiftcount; i--)
				{
					dataBuffer[i] = dataBuffer[i - shiftcount];
				}

				if (fillzero)					// fill shifted in values with zero
				{
					for (int i=0; i < shiftcount; i++)
						dataBuffer[i] = new ChartCalendar();
				}
			}
		}

		public int ShiftLeftThenResize(int shiftcount, bool trim)
		{
			if (shiftcount >= 0 && shiftcount < length)
			{
				ShiftLeft(shiftcount, false);				// shift left without filling with zeros
				// For example, length 10 shifted by 3 returns 7.
				Resize(length - shiftcount);				// resize the observable length
				if (trim)
					TrimToSize();
			}

			return length;
		}

		public int Insert(int index, ChartCalendar r)			// inserts value at index
		{
			// An index equal to length is rejected here, so use Add to append.
			if (index >= 0 && index < length)
			{
				// SetLength grows the buffer first so that slot length-1 exists before the shift.
				SetLength(length + 1);							// add one to use and resize the buffer if necessary
				for (int i = length-1; i > index; i--)			// move data up one element then insert intended value
				{
					dataBuffer[i] = dataBuffer[i-1];
				}
				dataBuffer[index] = r;
			}
			return length;
		}

		public int RemoveAt(int index)
		{
			if (index >= 0 && index < length)
			{
				for (int i=index; i < length-1; i++)			// move data down one element
					dataBuffer[i] = dataBuffer[i+1];
				SetLength(length-1);							// shrink array length by one element
			}
			return length;
		}

		public int Delete(int index)
		{
			return RemoveAt(index);
		}

		public int SetLength(int newlength)						// can use SetLength to fill in the empty array
		{														// elements after creating empty new array
			// A negative length is ignored.
			if (newlength >= 0)
			{
				if (newlength > maxCapacity)
				{
					do 
					{
						// Capacity doubles until it fits. For example, 8 with a request of 20
						// becomes 16, then 32.
						maxCapacity *= 2;
					} while (maxCapacity < newlength);

					ResizeCapacity(maxCapacity);
				}
				// Slots uncovered by a larger length keep whatever the buffer held, either null or
				// earlier values.
				length = newlength;
			}
			return length;
		}

		// make data memory size that of array
		public void TrimToSize()
		{
			ResizeCapacity(length);
		}

		public int Resize(int newlength)
		{
			return SetLength(newlength);
		}
		
		// Add an element r to the end of the array
		public int Add (ChartCalendar r)
		{
			SetLength(length+1);
			dataBuffer[length-1] = r;
			return length;
		}

		public int AddRange(ChartCalendar[] x)
		{
			int n2 = length;
			SetLength(length + x.Length);
			Array.Copy(x, 0, dataBuffer, n2, x.Length);

			return length;
		}

		public int SetElements (ChartCalendar[] source)
		{
			int newlength = source.Length;
			// A shorter source shrinks length to source.Length.
			if (  newlength > Length )
				SetLength(newlength);
	
			Array.Copy (source, 0, dataBuffer, 0, newlength);
			length = newlength;
	
			return length;
		}

		public int SetElements (ChartCalendar[] source, int count)
		{
			int newlength = Math.Min(count, source.Length);
			if (  newlength > Length )
				SetLength(newlength);
	
			Array.Copy (source, 0, dataBuffer, 0, newlength);
			length = newlength;
	
			return length;
		}

		public int SetElements (TimeArray source, int count)
		{
			return SetElements(source.DataBuffer, count);
		}

		public int SetElements (TimeArray source)
		{
			return SetElements(source.DataBuffer, source.Length);
		}

		public void SetElement (int index, ChartCalendar r)
		{
			// An index equal to length appends. Any other out-of-range index is silently ignored.
			if (index == length)
				Add(r);
			else if (index >= 0 && index < length)
				dataBuffer[index] = r;
		}

		public ChartCalendar GetElement (int index)
		{
			// An out-of-range index returns a new default ChartCalendar rather than throwing.
			ChartCalendar r = new ChartCalendar();

			if (index >= 0 && index < length)
				r = dataBuffer[index];

			return r;
		}

		public ChartCalendar[] GetDataBuffer()
		{
			// This returns the live buffer, including unused slots, so writes change this array.
			return dataBuffer;
		}

		public ChartCalendar[] GetElements()
		{
			// A new array holding only the Length elements in use.
			ChartCalendar[] xx = new ChartCalendar[length];
			Array.Copy(dataBuffer, 0, xx, 0, length);
			return xx;
		}

		public int Length
		{
			get {return length;}
		}

		public int MaxCapacity
		{
			get {return maxCapacity;}
		}

		public ChartCalendar[] DataBuffer
		{
	 		get { return dataBuffer; }
		}

		public ChartCalendar this[int index]		    // Indexer
		{
			get {return GetElement(index);}
			set {SetElement(index, value);}
	  	}

	}
}
