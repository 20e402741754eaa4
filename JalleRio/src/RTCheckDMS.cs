using System;
using System.Linq;

namespace JalleRio
{
    /// <summary>
    /// Real-time gate checks for defect data against a standard's low and high gates.
    /// </summary>
    public static class RTCheckDMS
    {
        enum ControlType { AutoDetect, p, np, u, c }

        //catch low (1, 3), high (2, 3), or both (3, 3)
        public static Tuple<int, string> PerformRTChecks(HSICfg cfg, DMSStandard std, int sampleSize, int totalDefects, int ncu)
        {
            // Returns null when there is no standard, the gate check is off in config, or both
            // gates are the sentinel value.
            if (std != null && cfg.GetBool(CfgItem.dgatert) && (!HSIMath.IsSentinel(std.LowGate) || !HSIMath.IsSentinel(std.HighGate)))
            {
                //Step 1: Determine how to calculate the value from totalDefects, sampleSize, and NCU
                var ctrlType = (ControlType)cfg.GetInt(CfgItem.ctrldatatype);

                //if this is an autodetect library, autodetect here
                if (ctrlType == ControlType.AutoDetect)
                {
                    // No defects but nonconforming units counted suggests p or np data; otherwise
                    // u is assumed.
                    if (totalDefects == 0 && ncu > 0)
                        ctrlType = ControlType.p; //use datadefects = 0 as a hueristic to say that its a p/np char
                    else
                        ctrlType = ControlType.u; //turns out the U's sample size = record count, so this works 
                }


                // c and np test raw counts, so the size is forced to 1; for example, 6 defects on
                // a c chart give 6, but 6 over 120 samples on a u chart give 0.05.
                double sizeToUse = sampleSize;
                if (ctrlType == ControlType.c || ctrlType == ControlType.np)
                    sizeToUse = 1;

                double value = 0;
                // With a zero sample size the value stays 0 instead of dividing by zero.
                if (HSIMath.DblNotEqual(sizeToUse,0))
                {
                    if (ctrlType == ControlType.c || ctrlType == ControlType.u) //ncDefects is tabulated as totaldefects for C and U charts
                        value = totalDefects / sizeToUse;
                    else //p or np chart, tested value is NCU
                        value = ncu / sizeToUse;
                }

                //evaluate results
                int searchStatus = 0;

                //SEARCHSTATUS + ISFLIPPED (which occurs implicitly for low value) + 2 (for high value) (both possible)
                if (!HSIMath.IsSentinel(std.LowGate) && value < std.LowGate) searchStatus++;
                // Bit 1 means below the low gate and bit 2 above the high gate; status is 0 when
                // passed, 1 low, 2 high, 3 both, and 3 is only possible if the gates overlap.
                if (!HSIMath.IsSentinel(std.HighGate) && value > std.HighGate) searchStatus += 2;

                //if fail state, produce a string.
                if (searchStatus > 0)
                {
                    string failtext = "";
                    // Odd status means the low gate failed.
                    if (searchStatus % 2 == 1)
                        failtext = "Mean (" + HSIStrings.FormatDouble(value, 3) + ") below " + cfg.GetCfgStr(CfgItem.gatelabel) + " (" + HSIStrings.FormatDouble(std.LowGate, 3) + ")";
                    // A status of 2 or more means the high gate failed; both messages are joined
                    // with " | ".
                    if (!((searchStatus - 2)< 0))
                    {
                        if (failtext.Length > 0)
                            failtext += " | ";
                        failtext += "Mean (" + HSIStrings.FormatDouble(value, 3) + ") above " + cfg.GetCfgStr(CfgItem.gatelabel) + " (" + HSIStrings.FormatDouble(std.HighGate, 3) + ")";
                    }

                    return new Tuple<int, string>(searchStatus, failtext);
                }
                else
                {
                    return new Tuple<int, string>(searchStatus, string.Empty);
                }
            }
            else
            {
                return null;
            }
        }
    }
}
