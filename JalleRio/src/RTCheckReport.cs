/*
 * Holds the outcome of one check. It starts as passed, with an empty message and an empty failure
 * list. Callers then clear Passed, fill FailureMessage or IndividualFailureList, and set the
 * optional XValue and CheckValue.
 */
using JalleRio.Retrieval;
using System.Collections.Generic;

namespace JalleRio
{
    using JalleRio.Charting.Models;

    public class RTCheckReport
    {
        public RTCheckReport(RTFCheckEnum check)
        {
            Passed = true;
            RTFCheckPerformed = check;
            IndividualFailureList = new List<int>();
            FailureMessage = string.Empty;
        }

        public RTFCheckEnum RTFCheckPerformed { get; set; }

        public bool Passed { get; set; }

        public string FailureMessage { get; set; }

        public bool IsIndividualCheck { get { return RTCheckSPC.IsIndividualCheck(RTFCheckPerformed); } }

        public List<int> IndividualFailureList { get; set; }

        public double? XValue { get; set; }
        public double? CheckValue { get; set; }
    }


}
