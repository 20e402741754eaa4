/*
 * Holds a script-visible date-time value, stored as a long, together with enabled and visible
 * flags for a DateTime test.
 */
using System;
using System.Windows;
using JalleRio.Scripting.Base;

namespace JalleRio.Scripting.Commands.Inspection
{
    public class DTRepresentation : TestRepresentation
    {
        public DTRepresentation(long dt, DEState state, bool isEnabled, bool visible)
            : base(TestType.DateTime, state)
        {
            this.datetime = dt;
            this.enabled = isEnabled;
            this.visible = visible;
        }

        public long datetime { get; set; }
        public bool enabled { get; set; }
        public bool visible { get; set; }
    }
}
