using System;

namespace JalleRio
{
    /// <summary>
    /// One priority-list entry: the part number and, for DMS, the process (or the description).
    /// Sorts by part number, then by the second item.
    /// </summary>
    public class StdInfoSPCDMS : IComparable<StdInfoSPCDMS>
    {
        public string Partnumber = string.Empty;
        public string Item2 = string.Empty;

        public int CompareTo(StdInfoSPCDMS other)
        {
            if (other == null)
            {
                return 1;
            }
            int result = string.Compare(Partnumber, other.Partnumber);
            return result != 0 ? result : string.Compare(Item2, other.Item2);
        }
    }
}
