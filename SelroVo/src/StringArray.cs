/*
 * Holds a resizable list of strings in a buffer that can be larger than the number of entries in
 * use: length counts the defined strings, and maxCapacity is the buffer size, which the resizing
 * methods keep at 8 or more. Growth goes through SetLength, which doubles the capacity until the
 * new length fits and then calls ResizeCapacity to copy the used entries into a new buffer;
 * TrimToSize shrinks the buffer back. Insert, RemoveAt, Add and the shift methods move entries
 * within the buffer, and reads outside the used range return an empty string instead of throwing.
 */
using System;

namespace SelroVo {
    /// <summary>
    /// This is a diffent approach from my different dynamic buffer class
    /// In this approach, maxcapacity and length can be different.
    ///    For example, maxcapacity could = 128, which is the allocated size of a 
    ///    vector being used to hold values that originally total 128.  This way we do 
    ///    not have to re-allocate each time we want to append more data.  The length 
    ///    would represent the number of defined values.  So in this example, length 
    ///    could be 128 on down to 0 or 1 after trimming the buffer.
    /// </summary>
    public class StringArray {
        /// <summary>
        /// Copies count entries straight between the underlying buffers without looking at length,
        /// so neither length changes and both ranges must fit inside their buffers.
        /// </summary>
        public static void CopyArray(StringArray source, int sourceoffset, StringArray dest, int destoffset, int count) {
            if (source != null && dest != null)
                Array.Copy(source.DataBuffer, sourceoffset, dest.DataBuffer, destoffset, count);
        }

        internal const int minimumMaxCapacity = 8;

        /// <summary>
        /// Entries past length may hold leftover strings or null; only the first length entries
        /// count.
        /// </summary>
        private string[] dataBuffer = new string[16];
        private int maxCapacity = 16;
        private int length = 0;

        private void InitializeArray(string value) {
            for (int i = 0; i < length; ++i) 
                dataBuffer[i] = value; 
        }

        #region Constructors and Copy
        
        public StringArray() {
        }

        /// <summary>
        /// A negative size becomes 0. The buffer is at least 8 long and the first n entries are set
        /// to empty strings, so n = 3 gives capacity 8 and length 3.
        /// </summary>
        public StringArray(int n) {
            n = Math.Max(n, 0);
            maxCapacity = Math.Max(n, minimumMaxCapacity);
            length = n;
            dataBuffer = new string[maxCapacity];
            InitializeArray("");
        }

        /// <summary>
        /// construct a new dynamic array from an existing array, x, adding extra dynamic room of maxcap, 
        /// but you can also specify its maxcap, which could be smaller or larger than x.Length
        /// </summary>
        /// <param name="x"></param>
        /// <param name="maxcap"></param>
        public StringArray(string[] x, int maxcap) {
            // For example, x of 20 strings with maxcap 10 gives capacity 20 but length 10, so only
            // the first 10 strings are copied.
            maxcap = Math.Max(maxcap, minimumMaxCapacity);
            maxCapacity = Math.Max(x.Length, maxcap);
            length = Math.Min(x.Length, maxcap);
            dataBuffer = new string[maxCapacity];
            Array.Copy(x, 0, dataBuffer, 0, length);
        }

        public StringArray(string[] x) {
            maxCapacity = Math.Max(x.Length, minimumMaxCapacity);
            length = x.Length;
            dataBuffer = new string[maxCapacity];
            Array.Copy(x, 0, dataBuffer, 0, length);
        }

        /// <summary>
        /// Takes the source's capacity and length and copies its used entries into a new buffer, so
        /// later changes to either array do not reach the other.
        /// </summary>
        public void Copy(StringArray source) {
            if (source != null) {
                maxCapacity = source.maxCapacity;
                length = source.length;
                dataBuffer = new string[maxCapacity];
                Array.Copy(source.dataBuffer, 0, dataBuffer, 0, length);
            }
        }

        /// <summary>
        /// Copies the overlapping part in place, leaving this object's length and capacity as they
        /// are.
        /// </summary>
        public void NDCopy(StringArray source) {
            if (source != null) {
                int nmin = Math.Min(this.Length, source.Length);
                Array.Copy(source.DataBuffer, 0, dataBuffer, 0, nmin);
            }
        }

        /// <summary>
        /// Copies up to Length entries, fewer when dest has less room after index.
        /// </summary>
        public void CopyTo(Array dest, int index) {
            if (index >= 0) {
                int nmin = Math.Min(this.Length, dest.Length - index);
                if (dest != null)
                    Array.Copy(dataBuffer, 0, dest, index, nmin);
            }
        }

        public object Clone() {
            StringArray S = new StringArray();
            S.Copy(this);
            return S;
        }
        #endregion

        #region resize, reset, and clear
        /// <summary>
        /// Copies the used entries into a new buffer of the new size; shrinking below length cuts
        /// length to the new capacity and drops the entries beyond it.
        /// </summary>
        public void ResizeCapacity(int newcapacity) {
            newcapacity = Math.Max(newcapacity, minimumMaxCapacity);  // force a minimum maxcapacity
            maxCapacity = newcapacity;
            string[] tmp = new string[maxCapacity];
            if (maxCapacity <= length)
                length = maxCapacity;  // we are making the capacity smaller, so also update the length
            Array.Copy(dataBuffer, 0, tmp, 0, length);
            dataBuffer = tmp;
        }

        public void Reset() {
            Clear();
        }

        /// <summary>
        /// Drops all entries and falls back to the minimum capacity of 8, not the default 16.
        /// </summary>
        public void Clear() {
            maxCapacity = minimumMaxCapacity;
            length = 0;
            dataBuffer = new string[maxCapacity];
        }
        #endregion

        #region ShiftLeft, ShiftRight, and ShiftLeftThenResize

        /// <summary>
        /// Moves entries down by shiftcount without changing length. With fillzero the vacated top
        /// entries become empty strings; otherwise they keep their old values. A shift outside 0 to
        /// length-1 does nothing.
        /// </summary>
        public void ShiftLeft(int shiftcount, bool fillzero) {
            if (shiftcount >= 0 && shiftcount < length) {
                int i;

                for (i = 0; i < length - shiftcount; i++) {
                    dataBuffer[i] = dataBuffer[shiftcount + i];
                }
                if (fillzero) {
                    for (i = length - shiftcount; i < length; i++)
                        dataBuffer[i] = "";
                }
            }
        }

        /// <summary>
        /// Moves entries up by shiftcount, working from the top so nothing is overwritten before it
        /// moves; entries pushed past length are lost.
        /// </summary>
        public void ShiftRight(int shiftcount, bool fillzero) {
            if (shiftcount >= 0 && shiftcount < length) {
                int i;

                for (i = length - 1; i >= shiftcount; i--) {
                    dataBuffer[i] = dataBuffer[i - shiftcount];
                }
                if (fillzero) {
                    for (i = 0; i < shiftcount; i++)
                        dataBuffer[i] = "";
                }
            }
        }
        /// <summary>
        /// Drops the first shiftcount entries: length 10 shifted by 3 moves old entries 3 to 9 into
        /// slots 0 to 6 and leaves length 7. Returns the resulting length.
        /// </summary>
        public int ShiftLeftThenResize(int shiftcount, bool trim) {
            if (shiftcount >= 0 && shiftcount < length) {
                ShiftLeft(shiftcount, false);
                Resize(length - shiftcount);
                if (trim)
                    TrimToSize();
            }
            return length;
        }

        #endregion

        #region Insert and Remove

        /// <summary>
        /// Accepts only an index inside the current entries; appending at length goes through Add
        /// instead. Grows by one and moves later entries up before storing r.
        /// </summary>
        public int Insert(int index, string r) {
            if (index >= 0 && index < length) {
                SetLength(length + 1);
                for (int i = length - 1; i > index; --i) {
                    dataBuffer[i] = dataBuffer[i - 1];
                }
                dataBuffer[index] = r;
            }
            return length;
        }

        /// <summary>
        /// Moves later entries down by one; the old last slot keeps its value but lies past the new
        /// length.
        /// </summary>
        public int RemoveAt(int index) {
            if (index >= 0 && index < length) {
                for (int i = index; i < length - 1; i++)
                    dataBuffer[i] = dataBuffer[i + 1];
                SetLength(length - 1);
            }
            return length;
        }
        public int Delete(int index) { return RemoveAt(index); }

        #endregion

        #region SetLength
        /// <summary>
        /// For example, capacity 16 and new length 40 doubles to 32, then 64, before reallocating.
        /// Shrinking only lowers length and keeps the buffer, and negative lengths are ignored.
        /// </summary>
        public int SetLength(int newlength) {
            if (newlength >= 0) {
                if (newlength > maxCapacity) {  // dynamically add space as needed
                    do {
                        maxCapacity *= 2;
                    } while (maxCapacity < newlength);
                    ResizeCapacity(maxCapacity);
                }
                length = newlength;
            }
            return length;
        }
        /// <summary>
        /// This adjusts the maxcapacity to that of the current length
        /// Useful after appending many items to free up unused memory.
        /// </summary>
        public void TrimToSize() {
            // Capacity cannot go below 8, so a length of 3 still leaves 8 slots.
            ResizeCapacity(length);
        }
        public int Resize(int newlength) { return SetLength(newlength); }
        public int Add(string r) {
            SetLength(length + 1);
            dataBuffer[length - 1] = r;
            return length;
        }
        /// <summary>
        /// Appends after the current last entry, growing the buffer as needed.
        /// </summary>
        public Int32 AddRange(string[] x) {
            Int32 n1 = length;
            SetLength(length + x.Length);
            Array.Copy(x, 0, dataBuffer, n1, x.Length);
            return length;
        }
        #endregion

        #region SetElements

        /// <summary>
        /// Replaces the contents with source and sets length to its size; when source is shorter,
        /// older entries stay in the buffer past the new length.
        /// </summary>
        public int SetElements(string[] source) {
            int c = source.Length;
            if (c > Length)
                SetLength(c);
            Array.Copy(source, 0, dataBuffer, 0, c);
            length = c;
            return length;
        }
        public int SetElements(string[] source, int count) {
            int c = Math.Min(count, source.Length);
            if (c > Length)
                SetLength(c);
            Array.Copy(source, 0, dataBuffer, 0, c);
            length = c;
            return length;
        }
        public int SetElements(StringArray source, int count) {
            return SetElements(source.DataBuffer, count);
        }
        public int SetElements(StringArray source) {
            return SetElements(source.DataBuffer, source.Length);
        }
        /// <summary>
        /// An index equal to length appends; other out-of-range indexes are ignored.
        /// </summary>
        public void SetElement(int index, string r) {
            if (index == length)
                this.Add(r);
            else if (index >= 0 && index < length)
                dataBuffer[index] = r;
        }

        #endregion

        #region GetElements
        public string GetElement(int index) {
            string r = "";
            if (index >= 0 && index < length)
                r = dataBuffer[index];
            return r;
        }
        /// <summary>
        /// Returns the internal buffer itself, unused slots included.
        /// </summary>
        public string[] GetDataBuffer() { return dataBuffer; }
        /// <summary>
        /// Returns a new array holding only the used entries.
        /// </summary>
        public string[] GetElements() {
            string[] s = new string[length];
            Array.Copy(dataBuffer, 0, s, 0, length);
            return s;
        }
        public int Length { get { return length; } }
        public int MaxCapacity { get { return maxCapacity; } }
        public string[] DataBuffer { get { return dataBuffer; } }
        public string this[int index] {
            get { return GetElement(index); }
            set { SetElement(index, value); }
        }
        #endregion
    } // eof class StringArray
} // eo namespace 
