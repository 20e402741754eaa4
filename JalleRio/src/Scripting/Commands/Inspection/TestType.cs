/*
 * Ten test kinds, numbered zero to nine in the order listed.
 */
using System;

namespace JalleRio.Scripting.Commands.Inspection
{
    public enum TestType { Traceability, NumericInput, PassFail, Checkbox, DefectList, Text, DateTime, DMSPartNumber, Timer, Rating }
}
