/*
 * Defines a defect id-and-count struct and single-bit flags that can be OR-ed.
 */
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Retrieval.Data.Models
{
    public struct DefectEntry
    {
        public int Id;
        public int Count;
    }

    public enum VFlagOptions
    {
        Outlier = 0x01,
        HasNote = 0x02,
        AnchorPoint = 0x08
    }
}
