/*
 * Combined control chart model: standard names, nested lists of nullable X and R values with Orig
 * copies, and one limit each for X and R. The constructor creates only Standards.
 */
using System.Collections.Generic;

namespace JalleRio.Charting.Models
{
    public class CombinedControl : ChartBase
    {
        public List<string> Standards;
        public List<List<double?>> XData;
        public List<List<double?>> OrigXData; 
        public List<List<double?>> RData;
        public List<List<double?>> OrigRData;
        public ChartLimit XLimit;
        public ChartLimit RLimit;

        public CombinedControl()
        {
            Standards = new List<string>();
        }
    }
}
