/*
 * Lets a script read and replace the DMS part number of an inspection test. Setting a new number
 * builds a new DMSStandard and keeps the current standard's process, or else the process given to
 * the constructor.
 */
using JalleRio.Scripting.Base;

namespace JalleRio.Scripting.Commands.Inspection
{
    public class DMSPartRepresentation : TestRepresentation
    {
        private string process;
        public DMSStandard partno;

        public DMSPartRepresentation(DMSStandard std, DEState state, bool isEnabled, string proc)
            : base(TestType.DMSPartNumber, state)
        {
            this.partno = std;
            this.enabled = isEnabled;
            this.process = proc;
        }

        public string partnumber
        {
            get
            {
                // Both a missing standard and an empty part number read as null.
                if (this.partno == null || string.IsNullOrEmpty(this.partno.PartNo))
                    return null;
                else
                    return this.partno.PartNo;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.partno = null;
                }
                else
                {
                    // For example, with a current standard whose Process is P, setting "X1" builds
                    // a standard for "X1" with process P; with no current standard, the
                    // constructor's proc is used.
                    this.partno = new DMSStandard(base.State.Ado, base.State.Cfg, value, this.partno?.Process ?? process);
                }
            }
        }

        public bool enabled { get; set; }
    }
}
