using System;

namespace SelroVo
{
    /// <summary>
    /// This Class works just like the system defined Array. 
    /// The main difference is that this array is resizable, its still a FIFO array
    /// New elements are added at the end of the array. 
    /// </summary>
    public class DoubleArray
    {
        #region data

        /// <summary>
        /// Capacity never drops below this, even after Clear, TrimToSize or ResizeCapacity with a
        /// smaller value.
        /// </summary>
        internal const int minimumMaxCapacity = 8;
        double[] dataBuffer = new double[minimumMaxCapacity];
        int maxCapacity = minimumMaxCapacity;
        int length = 0;

        #endregion

        #region Constructors
        public DoubleArray()
        {
        }

        /// <summary>
        /// A negative n becomes 0. The first n elements are zero, e.g. n = 3 gives Length 3 and
        /// capacity 8.
        /// </summary>
        public DoubleArray(int n)
        {
            n = Math.Max(n, 0);
            maxCapacity = Math.Max(n, minimumMaxCapacity);
            length = n;
            dataBuffer = new double[maxCapacity];
        }

        /// <summary>
        /// Only maxcap elements are kept, but capacity covers all of x. E.g. 20 values with maxcap
        /// 10 give capacity 20 and Length 10.
        /// </summary>
        public DoubleArray(double[] x, int maxcap)
        {
            maxcap = Math.Max(maxcap, minimumMaxCapacity);
            maxCapacity = Math.Max(x.Length, maxcap);
            length = Math.Min(x.Length, maxcap);
            dataBuffer = new double[maxCapacity];
            Array.Copy(x, 0, dataBuffer, 0, length);
        }

        public DoubleArray(double[] x)
        {
            maxCapacity = Math.Max(x.Length, minimumMaxCapacity);
            length = x.Length;
            dataBuffer = new double[maxCapacity];
            Array.Copy(x, 0, dataBuffer, 0, length);
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Deep copy that also takes the source's capacity. A null source leaves this array
        /// unchanged.
        /// </summary>
        public void Copy(DoubleArray source)
        {
            if (source != null)
            {
                maxCapacity = source.maxCapacity;
                length = source.length;
                dataBuffer = new double[maxCapacity];
                Array.Copy(source.dataBuffer, 0, dataBuffer, 0, length);
            }
        }

        /// <summary>
        /// Works on the raw buffers: bounds come from capacity, not Length, and dest.Length is not
        /// updated.
        /// </summary>
        public static void CopyArray(DoubleArray source, int sourceoffset, DoubleArray dest, int destoffset, int count)
        {
            if (source != null)
                if (dest != null)
                    Array.Copy(source.DataBuffer, sourceoffset, dest.DataBuffer, destoffset, count);
        }

        /// <summary>
        /// no data destination copy
		/// limits to the length of destination
        /// </summary>
        public void NDCopy(DoubleArray source)
        {
            if (source != null)
            {
                // Copies at most this array's Length and never changes Length.
                int count = Math.Min((Length), source.Length);
                Array.Copy(source.DataBuffer, 0, dataBuffer, 0, count);
            }
        }

        public void CopyTo(Array dest, int index)
        {
            if (index >= 0 && dest != null)
            {
                int count = Math.Min(Length, (dest.Length - index));
                Array.Copy(dataBuffer, 0, dest, index, count);
            }
        }

        public object Clone()
        {
            DoubleArray d = new DoubleArray();
            d.Copy(this);
            return d;
        }

        /// <summary>
        /// Shrinking below Length cuts the data, e.g. Length 12 with ResizeCapacity(10) leaves
        /// Length 10.
        /// </summary>
        public void ResizeCapacity(int newcapacity)
        {
            newcapacity = Math.Max(newcapacity, minimumMaxCapacity);
            maxCapacity = newcapacity;
            double[] buffer = new double[maxCapacity];

            // Clamping before the copy keeps Array.Copy inside the new buffer.
            if (maxCapacity <= length)
                length = maxCapacity;
            Array.Copy(dataBuffer, 0, buffer, 0, length);
            dataBuffer = null;
            dataBuffer = buffer;
        }

        public void Reset()
        {
            Clear();
        }

        public void Clear()
        {
            maxCapacity = minimumMaxCapacity;
            length = 0;
            dataBuffer = null;
            dataBuffer = new double[maxCapacity];
        }
        #endregion


        #region Shift
        /// <summary>
        /// Perform a shift left
        /// element at shfit count is moved to 0 etc.
        /// </summary>
        /// <param name="fillzero">fill spaces created at end with zero</param>
        public void ShiftLeft(int shiftcount, bool fillzero)
        {
            // A shiftcount of Length or more is ignored. Length is unchanged, e.g. [1,2,3,4,5]
            // shifted by 2 gives [3,4,5,4,5], or [3,4,5,0,0] with fillzero.
            if (shiftcount >= 0 && shiftcount < length)
            {
                int i;

                for (i = 0; i < (length - shiftcount); i++)
                {
                    dataBuffer[i] = dataBuffer[shiftcount + i];
                }

                if (fillzero)
                {

                    for (i = length - shiftcount; i < length; i++)
                        dataBuffer[i] = (double)0;
                }
            }
        }

        /// <summary>
        /// perform a shift right
        /// element at 0 is moved to shiftcount etc.
        /// </summary>
        /// <param name="fillzero">fill spaces created at start with zero</param>
        public void ShiftRight(int shiftcount, bool fillzero)
        {
            if (shiftcount >= 0 && shiftcount < length)
            {
                // Runs from the end so each source element is read before it is overwritten.
                // [1,2,3,4,5] shifted by 2 gives [1,2,1,2,3]; the last values are lost.
                for (int i = length - 1; i >= shiftcount; i--)
                {
                    dataBuffer[i] = dataBuffer[i - shiftcount];
                }
                if (fillzero)
                {
                    for (int i = 0; i < shiftcount; i++)
                        dataBuffer[i] = (double)0;
                }
            }

        }

        /// <returns>the length of the array</returns>
        public int ShiftLeftThenResize(int shiftcount, bool trim)
        {
            // Drops the first shiftcount elements, e.g. [1,2,3,4,5] with 2 gives [3,4,5] and
            // returns 3.
            if (shiftcount >= 0 && shiftcount < length)
            {
                ShiftLeft(shiftcount, false);

                Resize(length - shiftcount);
                if (trim)
                    TrimToSize();
            }
            return length;
        }
        #endregion

        #region Add Insert etc
        /// <summary>
        /// inserts a value "r" and shifts data one index to the right
        /// </summary>
        public int Insert(int index, double r)
        {
            // Only an existing index inserts; index == Length, or any index on an empty array,
            // does nothing, so use Add to append.
            if (index >= 0 && index < length)
            {
                // Grow first so the last element has a slot to move into.
                SetLength(length + 1);

                for (int i = length - 1; i > index; i--)
                {
                    dataBuffer[i] = dataBuffer[i - 1];
                }
                dataBuffer[index] = r;
            }
            return length;
        }

        /// <summary>
        /// removes element at index and moves data after to the left by one
        /// </summary>
        public int RemoveAt(int index)
        {
            if (index >= 0 && index < length)
            {
                for (int i = index; i < (length - 1); i++)
                    dataBuffer[i] = dataBuffer[i + 1];
                // The old last value stays in the buffer past Length.
                SetLength(length - 1);
            }
            return length;
        }

        /// <returns>length of array after the delete</returns>
        public int Delete(int index)
        {
            return RemoveAt(index);
        }

        /// <summary>
        /// Will create space or delete elements to get correct size
        /// will double capacity of buffer if new length > capacity
        /// </summary>
        /// <returns>length of array</returns>
        public int SetLength(int newlength)
        {
            // A negative length is ignored. Growing inside capacity exposes whatever the buffer
            // still holds; only growth past capacity gives fresh zeros. Capacity doubles, e.g. 8
            // to reach 20 becomes 32.
            if (newlength >= 0)
            {
                if (newlength > maxCapacity)
                {
                    do
                    {
                        maxCapacity *= 2;
                    } while (maxCapacity < newlength);
                    ResizeCapacity(maxCapacity);
                }

                length = newlength;
            }
            return length;
        }

        /// <summary>
        /// will reduce maxcapacity to length (the minimun needed to hold all data)
        /// </summary>
        public void TrimToSize()
        {
			ResizeCapacity(length);
        }
        
        /// <summary>
        /// Resizes Length to newlength lengthening or trimming array
        /// </summary>
        public int Resize(int newlength)
        {
            return SetLength(newlength);
        }


        /// <summary>
        /// Add an element at end of array, accept as argument a single value to add
        /// </summary>
        /// <param name="r">value to add</param>
        /// <returns>length of array</returns>
        public int Add(double r)
        {
            SetLength(length + 1);
            dataBuffer[length-1] = r;
            return length;
        }

        /// <summary>
        /// Adds array of data to end of array
        /// </summary>
        /// <param name="x">array to be added</param>
        /// <returns>Length</returns>
        public int AddRange(double[] x)
        {
            int n = length;
            // The old length is kept so the new data lands after the existing elements.
            SetLength(length + x.Length);
            Array.Copy(x, 0, dataBuffer, n, x.Length);
            return length;
        }
        #endregion

        #region Set and Get

        /// <summary>
        /// Sets array elements to source length elements
        /// Will expand buffer size as necessary
        /// </summary>
		/// <returns>lenthgof array</returns>
        public int SetElements(double[] source)
        {
            int n = source.Length;
            // A shorter source also shortens Length.
            if (n > Length)
                SetLength(n);
            Array.Copy(source, 0, dataBuffer, 0, n);
            length = n;
            return length;
        }

		public int SetElements(double[] source, int count)
		{
            int n = Math.Min(count, source.Length);
            if (n > Length)
                SetLength(n);
            Array.Copy(source, 0, dataBuffer, 0, n);
            length = n;
            return length;
		}

		public int SetElements(DoubleArray source, int count)
        {
            // count is bounded by the source's capacity, not its Length, so slots past Length can
            // be copied.
            return SetElements(source.DataBuffer, count);
        }

        public int SetElements(DoubleArray source)
        {
            return SetElements(source.DataBuffer, source.Length);
        }

        /// <summary>
        /// Sets array element to value (will automatically add a new item
        /// if indexed accessing 1 index beyond last entry
        /// </summary>
        public void SetElement(int index, double r)
        {
            // index == Length appends; any other out-of-range index is silently ignored.
            if (index == length)
                Add(r);
            else
                if (index >= 0 && index < length)
                dataBuffer[index] = r;
        }

        /// <summary>
        /// Get array element value if index out of bounds returns 0
        /// </summary>
        public double GetElement(int index)
        {
            // Out of range reads return 0, the same as a stored zero.
            double v = (double)0;
            if (index >= 0 && index < length)
                v = dataBuffer[index];
            return v;
        }

        /// <summary>
        /// Get elements as a double[] equivalent to this[] 
		/// This genertes a new variable each time it is called
		/// To directly access the data buffer use DataBuffer
        /// </summary>
        public double[] GetElements()
        {
            double[] x = new double[length];
            Array.Copy(dataBuffer, 0, x, 0, length);
            return x;
        }

        /// <summary>
        /// Returns the live buffer, which is sized to capacity. The reference goes stale once any
        /// resize replaces the buffer.
        /// </summary>
        public double[] GetDataBuffer()
        {
            return dataBuffer;
        }
        #endregion

        #region Properties
        public int Length
        {
            get { return length; }
        }
        public int MaxCapacity
        {
            get { return maxCapacity; }
        }
        #endregion

        
        public double[] DataBuffer
        {
            get { return dataBuffer;}
        }

        /// <summary>
        /// Reads out of range return 0; a write at Length appends.
        /// </summary>
        public double this[int index]
        {
            get { return GetElement(index); }
            set { SetElement(index, value); }
        }
    }
}
