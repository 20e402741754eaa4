/*
 * Draws the coloured backgrounds and marks of the control charts held in spcCC. It draws
 * sigma-zone colour bands for each limit group, CuSum gate lines or a note naming missing CuSum
 * settings, and a marker style for each point. The three entry points read the same shared state.
 * chtEnum picks the chart layout, and the primaryChart and secondaryChart flags and the XbarR type
 * decide which of the primary, secondary and tertiary charts get work. chtFamily supplies limits
 * and statistics for stat 0, and chartOptions supplies colours, fonts and marker settings. Each
 * one adds addBlank to a row position to get an x position, so its marks line up with points
 * plotted at the same offset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using SelroVo;
using JalleRio;
using System.Linq;

namespace SelroVo
{
    public partial class BelsavelSupport
    {
        /// <summary>
        /// Draws the coloured sigma zones behind the charts for each limit group, as separate
        /// horizontal bands per segment of the x axis. Rows flagged with NewGroup end
        /// one segment. periods[k] supplies the limits for the k-th segment, and the period after
        /// the last flagged row covers the tail. So periods must hold at least one more entry than
        /// there are flagged rows.
        /// </summary>
        private void DoSigmaStripesGroups(DataTable dt, int addBlank, int totalSG)
        {
            List<Group> periods = null;

            // The cast needs GroupLimits(0) to return a List<Group>. Any other object type throws
            // InvalidCastException here, and a null result passes the cast but then fails at the
            // Count check below.
            periods = (List<Group>)chtFamily.GroupLimits(0);

            if (periods.Count == 0)
            {
                // nothing to do
                return;
            }

            // The column name is the enum member's name. When the table has no such column, the
            // method draws nothing at all, even with a non-empty periods list.
            string strBlockLimitsChange = VDataColumn.NewGroup.ToString();

            if (dt.Columns.Contains(strBlockLimitsChange))
            {
                // Each row returned by this filter closes the segment that began at the previous
                // end point, in the order Select returns the rows.
                DataRow[] selDR = dt.Select(strBlockLimitsChange + " = true");

                // start with first point
                long startPoint = 0;

                // In calendar mode x positions are calendar milliseconds, not point positions, so
                // the first start becomes row 0's DATETIME converted by ChartCalendar. This reads
                // dt.Rows[0], so calendar mode needs at least one row.
                if (chtEnum == ChartType.Calendar)
                {
                    ChartCalendar cal = new ChartCalendar();
                    cal.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[(int)startPoint][VDataColumn.DATETIME.ToString()].ToString()));
                    startPoint = cal.GetCalendarMsecs();
                }

                int index = 0;
                foreach (DataRow dr in selDR)
                {
                    // A segment ends at the flagged row's row index shifted by addBlank, the number
                    // of blank leading positions on the axis. For example, row index 12 with
                    // addBlank 2 ends the segment at x = 14.
                    long endPoint = (int)dr[VDataColumn.RowIndex.ToString()] + addBlank;

                    // The calendar time is read from dt.Rows[RowIndex + addBlank], not from the
                    // flagged row itself. With addBlank 2 and RowIndex 12, row 14 supplies the
                    // time, so that row has to exist.
                    if (chtEnum == ChartType.Calendar)
                    {
                        ChartCalendar cal = new ChartCalendar();
                        cal.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[(int)endPoint][VDataColumn.DATETIME.ToString()].ToString()));
                        endPoint = cal.GetCalendarMsecs();
                    }

                    // There are three limit sets: the x set for the primary chart, the r set and
                    // the r2 set. Each value has a have-flag telling whether a usable number was
                    // found for this period.
                    double pdLclx = 0.0;
                    double pdUclx = 0.0;
                    double pdMeanx = 0.0;

                    bool haveLclx = false;
                    bool haveUclx = false;
                    bool haveMeanx = false;

                    double pdLclr = 0.0;
                    double pdUclr = 0.0;
                    double pdMeanr = 0.0;

                    bool haveLclr = false;
                    bool haveUclr = false;
                    bool haveMeanr = false;

                    double pdLclr2 = 0.0;
                    double pdUclr2 = 0.0;
                    double pdMeanr2 = 0.0;

                    bool haveLclr2 = false;
                    bool haveUclr2 = false;
                    bool haveMeanr2 = false;

                    // The limits are held as objects, and only a boxed double counts. A null or
                    // any other type leaves the flag false and the value at 0.0, which later
                    // suppresses the matching bands instead of drawing them from zero.
                    if (periods[index].LCLx != null && periods[index].LCLx is double)
                    {
                        haveLclx = true;
                        pdLclx = (double)periods[index].LCLx;
                    }
                    if (periods[index].UCLx != null && periods[index].UCLx is double)
                    {
                        haveUclx = true;
                        pdUclx = (double)periods[index].UCLx;
                    }
                    if (periods[index].Mean != null && periods[index].Mean is double)
                    {
                        haveMeanx = true;
                        pdMeanx = (double)periods[index].Mean;
                    }

                    // In XbarR, the test below decides which stored range set feeds which chart.
                    // When rangeChart is 1 or the period's GroupSS is 1, LCLr/UCLr/RBar become the
                    // primary r limits and the 2-suffixed set becomes the secondary. Otherwise the
                    // two sets are swapped. GroupSS is unboxed with (int), so when it is not null
                    // it must hold a boxed int.
                    if (chtEnum == ChartType.XbarR)
                    {
                        // setup primary r limits
                        if (rangeChart == 1 || (periods[index].GroupSS != null && (int)periods[index].GroupSS == 1))
                        {
                            if (periods[index].LCLr != null && periods[index].LCLr is double)
                            {
                                haveLclr = true;
                                pdLclr = (double)periods[index].LCLr;
                            }
                            if (periods[index].UCLr != null && periods[index].UCLr is double)
                            {
                                haveUclr = true;
                                pdUclr = (double)periods[index].UCLr;
                            }
                            if (periods[index].RBar != null && periods[index].RBar is double)
                            {
                                haveMeanr = true;
                                pdMeanr = (double)periods[index].RBar;
                            }

                            // setup secondary r limits
                            if (periods[index].LCLr2 != null && periods[index].LCLr2 is double)
                            {
                                haveLclr2 = true;
                                pdLclr2 = (double)periods[index].LCLr2;
                            }
                            if (periods[index].UCLr2 != null && periods[index].UCLr2 is double)
                            {
                                haveUclr2 = true;
                                pdUclr2 = (double)periods[index].UCLr2;
                            }
                            if (periods[index].RBar2 != null && periods[index].RBar2 is double)
                            {
                                haveMeanr2 = true;
                                pdMeanr2 = (double)periods[index].RBar2;
                            }
                        }
                        else  // High chart
                        {
                            // setup primary r limits
                            if (periods[index].LCLr2 != null && periods[index].LCLr2 is double)
                            {
                                haveLclr = true;
                                pdLclr = (double)periods[index].LCLr2;
                            }
                            if (periods[index].UCLr2 != null && periods[index].UCLr2 is double)
                            {
                                haveUclr = true;
                                pdUclr = (double)periods[index].UCLr2;
                            }
                            if (periods[index].RBar2 != null && periods[index].RBar2 is double)
                            {
                                haveMeanr = true;
                                pdMeanr = (double)periods[index].RBar2;
                            }

                            // setup secondary r limits
                            if (periods[index].LCLr != null && periods[index].LCLr is double)
                            {
                                haveLclr2 = true;
                                pdLclr2 = (double)periods[index].LCLr;
                            }
                            if (periods[index].UCLr != null && periods[index].UCLr is double)
                            {
                                haveUclr2 = true;
                                pdUclr2 = (double)periods[index].UCLr;
                            }
                            if (periods[index].RBar != null && periods[index].RBar is double)
                            {
                                haveMeanr2 = true;
                                pdMeanr2 = (double)periods[index].RBar;
                            }
                        }
                    }
                    else if (secondaryChart)
                    {
                        // setup r limits
                        if (periods[index].LCLr != null && periods[index].LCLr is double)
                        {
                            haveLclr = true;
                            pdLclr = (double)periods[index].LCLr;
                        }
                        if (periods[index].UCLr != null && periods[index].UCLr is double)
                        {
                            haveUclr = true;
                            pdUclr = (double)periods[index].UCLr;
                        }
                        if (periods[index].RBar != null && periods[index].RBar is double)
                        {
                            haveMeanr = true;
                            pdMeanr = (double)periods[index].RBar;
                        }
                    }

                    // Each stripe value is one third of the distance from a centre line to one of
                    // its control limits, that is, one zone width. It stays null when either end
                    // is missing, which skips that whole half of the bands.
                    double? stripeLow = null;
                    double? stripeHigh = null;
                    double? stripeRLow = null;
                    double? stripeRHigh = null;
                    double? stripeR2Low = null;
                    double? stripeR2High = null;

                    // Example: Mean 10, LCLx 4 and UCLx 16 give stripeLow (10 − 4) / 3 = 2 and
                    // stripeHigh (16 − 10) / 3 = 2.
                    if (haveLclx && haveMeanx)
                    {
                        stripeLow = (pdMeanx - pdLclx) / 3.0;
                    }
                    if (haveUclx && haveMeanx)
                    {
                        stripeHigh = (pdUclx - pdMeanx) / 3.0;
                    }
                    if (haveLclr && haveMeanr)
                    {
                        stripeRLow = (pdMeanr - pdLclr) / 3.0;
                    }
                    if (haveUclr && haveMeanr)
                    {
                        stripeRHigh = (pdUclr - pdMeanr) / 3.0;
                    }
                    if (haveLclr2 && haveMeanr2)
                    {
                        stripeR2Low = (pdMeanr2 - pdLclr2) / 3.0;
                    }
                    if (haveUclr2 && haveMeanr2)
                    {
                        stripeR2High = (pdUclr2 - pdMeanr2) / 3.0;
                    }

                    // LowStripe Band
                    if (stripeLow != null)
                    {
                        // As called here, drawStripe takes the band's bottom y, start x, x width,
                        // y height, a colour code and the chart transform. The low side stacks red
                        // from MinY up to LCL, yellow for one zone, then green for two zones up to
                        // the mean. With the example above that gives red MinY–4, yellow 4–6 and
                        // green 6–10.
                        drawStripe(spcCC.PrimaryChart.MinY, startPoint, endPoint - startPoint, pdLclx - spcCC.PrimaryChart.MinY, "R", spcCC.PrimaryChart.PPhysTransform1);
                        drawStripe(pdLclx, startPoint, endPoint - startPoint, (double)stripeLow, "Y", spcCC.PrimaryChart.PPhysTransform1);
                        drawStripe(pdLclx + (double)stripeLow, startPoint, endPoint - startPoint, (double)stripeLow * 2, "G", spcCC.PrimaryChart.PPhysTransform1);
                    }
                    // HighStripe Band
                    if (stripeHigh != null)
                    {
                        // The high side mirrors the low side: green for two zones above the mean,
                        // yellow for the third zone up to UCL, and red from UCL to MaxY. With the
                        // example that gives green 10–14, yellow 14–16 and red 16–MaxY.
                        drawStripe(pdMeanx, startPoint, endPoint - startPoint, (double)stripeHigh * 2, "G", spcCC.PrimaryChart.PPhysTransform1);
                        drawStripe(pdMeanx + 2 * (double)stripeHigh, startPoint, endPoint - startPoint, (double)stripeHigh, "Y", spcCC.PrimaryChart.PPhysTransform1);
                        drawStripe(pdUclx, startPoint, endPoint - startPoint, spcCC.PrimaryChart.MaxY - pdUclx, "R", spcCC.PrimaryChart.PPhysTransform1);
                    }

                    // primary r limits stripe
                    if (chtEnum == ChartType.XbarR)
                    {
                        // Range bands on the secondary chart in XbarR are drawn only when
                        // MRChart_OK(0) agrees.
                        if (MRChart_OK(0))
                        {
                            // lowstripe
                            if (stripeRLow != null)
                            {
                                // Below the range centre line there is one green band from MinY up
                                // to the mean and no yellow or red. stripeRLow only decides
                                // whether this band is drawn, and its height is the full distance
                                // from MinY to the centre line.
                                drawStripe(spcCC.SecondaryChart.MinY, startPoint, endPoint - startPoint, pdMeanr - spcCC.SecondaryChart.MinY, "G", spcCC.SecondaryChart.PPhysTransform1);
                            }

                            // high stripe
                            if (stripeRHigh != null)
                            {
                                drawStripe(pdMeanr, startPoint, endPoint - startPoint, (double)stripeRHigh * 2, "G", spcCC.SecondaryChart.PPhysTransform1);
                                drawStripe(pdMeanr + 2 * (double)stripeRHigh, startPoint, endPoint - startPoint, (double)stripeRHigh, "Y", spcCC.SecondaryChart.PPhysTransform1);
                                drawStripe(pdUclr, startPoint, endPoint - startPoint, spcCC.SecondaryChart.MaxY - pdUclr, "R", spcCC.SecondaryChart.PPhysTransform1);
                            }
                        }
                    }

                    // secondary r limits stripe
                    if (chtEnum == ChartType.XbarR)
                    {
                        // The tertiary chart takes the r2 set and is drawn only when RChart_OK(0)
                        // agrees. The bands follow the same layout as on the secondary chart.
                        if (RChart_OK(0))
                        {
                            // lowstripe
                            if (stripeR2Low != null)
                            {
                                drawStripe(spcCC.TertiaryChart.MinY, startPoint, endPoint - startPoint, pdMeanr2 - spcCC.TertiaryChart.MinY, "G", spcCC.TertiaryChart.PPhysTransform1);
                            }

                            // high stripe
                            if (stripeR2High != null)
                            {
                                drawStripe(pdMeanr2, startPoint, endPoint - startPoint, (double)stripeR2High * 2, "G", spcCC.TertiaryChart.PPhysTransform1);
                                drawStripe(pdMeanr2 + 2 * (double)stripeR2High, startPoint, endPoint - startPoint, (double)stripeR2High, "Y", spcCC.TertiaryChart.PPhysTransform1);
                                drawStripe(pdUclr2, startPoint, endPoint - startPoint, spcCC.TertiaryChart.MaxY - pdUclr2, "R", spcCC.TertiaryChart.PPhysTransform1);
                            }
                        }
                    }
                    else if (secondaryChart)
                    {
                        // lowstripe
                        if (stripeRLow != null)
                        {
                            // For non-XbarR charts with a secondary chart, the r set is drawn
                            // there without an OK check.
                            drawStripe(spcCC.SecondaryChart.MinY, startPoint, endPoint - startPoint, pdMeanr - spcCC.SecondaryChart.MinY, "G", spcCC.SecondaryChart.PPhysTransform1);
                        }

                        // high stripe
                        if (stripeRHigh != null)
                        {
                            drawStripe(pdMeanr, startPoint, endPoint - startPoint, (double)stripeRHigh * 2, "G", spcCC.SecondaryChart.PPhysTransform1);
                            drawStripe(pdMeanr + 2 * (double)stripeRHigh, startPoint, endPoint - startPoint, (double)stripeRHigh, "Y", spcCC.SecondaryChart.PPhysTransform1);
                            drawStripe(pdUclr, startPoint, endPoint - startPoint, spcCC.SecondaryChart.MaxY - pdUclr, "R", spcCC.SecondaryChart.PPhysTransform1);
                        }
                    }

                    // index moves to the next period and startPoint takes this end point, so the
                    // next segment starts exactly where this one ended and adjacent bands share
                    // their boundary x.
                    index++;

                    startPoint = endPoint;

                } // for each DataRow

                // take care of last Portion of chart

                // get primary chart upper and lower limits
                double pdLclxTmp = 0.0;
                // The tail repeats the per-segment limit reading. Here index equals the number of
                // flagged rows, so periods[index] is the period after the last flag.
                double pdUclxTmp = 0.0;
                double pdMeanxTmp = 0.0;

                bool haveLclxTmp = false;
                bool haveUclxTmp = false;
                bool haveMeanxTmp = false;

                // get secondary chart upper and lower limits
                double pdLclrTmp = 0.0;
                double pdUclrTmp = 0.0;
                double pdMeanrTmp = 0.0;

                bool haveLclrTmp = false;
                bool haveUclrTmp = false;
                bool haveMeanrTmp = false;

                // get secondary chart upper and lower limits
                double pdLclr2Tmp = 0.0;
                double pdUclr2Tmp = 0.0;
                double pdMeanr2Tmp = 0.0;

                bool haveLclr2Tmp = false;
                bool haveUclr2Tmp = false;
                bool haveMeanr2Tmp = false;

                if (periods[index].LCLx != null && periods[index].LCLx is double)
                {
                    haveLclxTmp = true;
                    pdLclxTmp = (double)periods[index].LCLx;
                }
                if (periods[index].UCLx != null && periods[index].UCLx is double)
                {
                    haveUclxTmp = true;
                    pdUclxTmp = (double)periods[index].UCLx;
                }
                if (periods[index].Mean != null && periods[index].Mean is double)
                {
                    haveMeanxTmp = true;
                    pdMeanxTmp = (double)periods[index].Mean;
                }

                // The same XbarR set swap applies to the tail, driven by the tail period's own
                // GroupSS.
                if (chtEnum == ChartType.XbarR)
                {
                    // setup primary r limits
                    if (rangeChart == 1 || (periods[index].GroupSS != null && (int)periods[index].GroupSS == 1))
                    {
                        if (periods[index].LCLr != null && periods[index].LCLr is double)
                        {
                            haveLclrTmp = true;
                            pdLclrTmp = (double)periods[index].LCLr;
                        }
                        if (periods[index].UCLr != null && periods[index].UCLr is double)
                        {
                            haveUclrTmp = true;
                            pdUclrTmp = (double)periods[index].UCLr;
                        }
                        if (periods[index].RBar != null && periods[index].RBar is double)
                        {
                            haveMeanrTmp = true;
                            pdMeanrTmp = (double)periods[index].RBar;
                        }

                        // setup secondary r limits
                        if (periods[index].LCLr2 != null && periods[index].LCLr2 is double)
                        {
                            haveLclr2Tmp = true;
                            pdLclr2Tmp = (double)periods[index].LCLr2;
                        }
                        if (periods[index].UCLr2 != null && periods[index].UCLr2 is double)
                        {
                            haveUclr2Tmp = true;
                            pdUclr2Tmp = (double)periods[index].UCLr2;
                        }
                        if (periods[index].RBar2 != null && periods[index].RBar2 is double)
                        {
                            haveMeanr2Tmp = true;
                            pdMeanr2Tmp = (double)periods[index].RBar2;
                        }
                    }
                    else  // High chart
                    {
                        // setup primary r limits
                        if (periods[index].LCLr2 != null && periods[index].LCLr2 is double)
                        {
                            haveLclrTmp = true;
                            pdLclrTmp = (double)periods[index].LCLr2;
                        }
                        if (periods[index].UCLr2 != null && periods[index].UCLr2 is double)
                        {
                            haveUclrTmp = true;
                            pdUclrTmp = (double)periods[index].UCLr2;
                        }
                        if (periods[index].RBar2 != null && periods[index].RBar2 is double)
                        {
                            haveMeanrTmp = true;
                            pdMeanrTmp = (double)periods[index].RBar2;
                        }

                        // setup secondary r limits
                        if (periods[index].LCLr != null && periods[index].LCLr is double)
                        {
                            haveLclr2Tmp = true;
                            pdLclr2Tmp = (double)periods[index].LCLr;
                        }
                        if (periods[index].UCLr != null && periods[index].UCLr is double)
                        {
                            haveUclr2Tmp = true;
                            pdUclr2Tmp = (double)periods[index].UCLr;
                        }
                        if (periods[index].RBar != null && periods[index].RBar is double)
                        {
                            haveMeanr2Tmp = true;
                            pdMeanr2Tmp = (double)periods[index].RBar;
                        }
                    }
                }
                else if (secondaryChart)
                {
                    // setup r limits
                    if (periods[index].LCLr != null && periods[index].LCLr is double)
                    {
                        haveLclrTmp = true;
                        pdLclrTmp = (double)periods[index].LCLr;
                    }
                    if (periods[index].UCLr != null && periods[index].UCLr is double)
                    {
                        haveUclrTmp = true;
                        pdUclrTmp = (double)periods[index].UCLr;
                    }
                    if (periods[index].RBar != null && periods[index].RBar is double)
                    {
                        haveMeanrTmp = true;
                        pdMeanrTmp = (double)periods[index].RBar;
                    }
                }

                double? stripeLowTmp = null;
                double? stripeHighTmp = null;
                double? stripeRLowTmp = null;
                double? stripeRHighTmp = null;
                double? stripeR2LowTmp = null;
                double? stripeR2HighTmp = null;

                // The zone widths for the tail follow the same one-third rule as inside the loop.
                if (haveLclxTmp && haveMeanxTmp)
                {
                    stripeLowTmp = (pdMeanxTmp - pdLclxTmp) / 3.0;
                }
                if (haveUclxTmp && haveMeanxTmp)
                {
                    stripeHighTmp = (pdUclxTmp - pdMeanxTmp) / 3.0;
                }
                if (haveLclrTmp && haveMeanrTmp)
                {
                    stripeRLowTmp = (pdMeanrTmp - pdLclrTmp) / 3.0;
                }
                if (haveUclrTmp && haveMeanrTmp)
                {
                    stripeRHighTmp = (pdUclrTmp - pdMeanrTmp) / 3.0;
                }
                if (haveLclr2Tmp && haveMeanr2Tmp)
                {
                    stripeR2LowTmp = (pdMeanr2Tmp - pdLclr2Tmp) / 3.0;
                }
                if (haveUclr2Tmp && haveMeanr2Tmp)
                {
                    stripeR2HighTmp = (pdUclr2Tmp - pdMeanr2Tmp) / 3.0;
                }

                // take care of last bit
                long endpt = totalSG;

                // Without calendar mode the tail ends one past totalSG. For example, totalSG 50
                // with the last flag ending at 30 gives a tail from 30 with width 51 − 30 = 21. In
                // calendar mode the end is row totalSG − 1's DATETIME in milliseconds, so totalSG
                // must be between 1 and the table's row count.
                if (chtEnum == ChartType.Calendar)
                {
                    ChartCalendar cal = new ChartCalendar();
                    cal.SetDateTimeValue(HSIStrings.StrToDate(dt.Rows[(int)endpt - 1][VDataColumn.DATETIME.ToString()].ToString()));
                    endpt = cal.GetCalendarMsecs();
                }
                else
                {
                    endpt++;
                }

                // LowStripe Band
                if (stripeLowTmp != null)
                {
                    // The tail bands repeat the segment drawing with the tail's limits and end
                    // point. Any change to colours or band layout has to be made in both places.
                    drawStripe(spcCC.PrimaryChart.MinY, startPoint, endpt - startPoint, pdLclxTmp - spcCC.PrimaryChart.MinY, "R", spcCC.PrimaryChart.PPhysTransform1);
                    drawStripe(pdLclxTmp, startPoint, endpt - startPoint, (double)stripeLowTmp, "Y", spcCC.PrimaryChart.PPhysTransform1);
                    drawStripe(pdLclxTmp + (double)stripeLowTmp, startPoint, endpt - startPoint, (double)stripeLowTmp * 2, "G", spcCC.PrimaryChart.PPhysTransform1);
                }
                // HighStripe Band
                if (stripeHighTmp != null)
                {
                    drawStripe(pdMeanxTmp, startPoint, endpt - startPoint, (double)stripeHighTmp * 2, "G", spcCC.PrimaryChart.PPhysTransform1);
                    drawStripe(pdMeanxTmp + 2 * (double)stripeHighTmp, startPoint, endpt - startPoint, (double)stripeHighTmp, "Y", spcCC.PrimaryChart.PPhysTransform1);
                    drawStripe(pdUclxTmp, startPoint, endpt - startPoint, spcCC.PrimaryChart.MaxY - pdUclxTmp, "R", spcCC.PrimaryChart.PPhysTransform1);
                }

                // primary r limits stripe
                if (chtEnum == ChartType.XbarR)
                {
                    if (MRChart_OK(0))
                    {
                        // lowstripe
                        if (stripeRLowTmp != null)
                        {
                            drawStripe(spcCC.SecondaryChart.MinY, startPoint, endpt - startPoint, pdMeanrTmp - spcCC.SecondaryChart.MinY, "G", spcCC.SecondaryChart.PPhysTransform1);
                        }

                        // high stripe
                        if (stripeRHighTmp != null)
                        {
                            drawStripe(pdMeanrTmp, startPoint, endpt - startPoint, (double)stripeRHighTmp * 2, "G", spcCC.SecondaryChart.PPhysTransform1);
                            drawStripe(pdMeanrTmp + 2 * (double)stripeRHighTmp, startPoint, endpt - startPoint, (double)stripeRHighTmp, "Y", spcCC.SecondaryChart.PPhysTransform1);
                            drawStripe(pdUclrTmp, startPoint, endpt - startPoint, spcCC.SecondaryChart.MaxY - pdUclrTmp, "R", spcCC.SecondaryChart.PPhysTransform1);
                        }
                    }
                }

                // secondary r limits stripe
                if (chtEnum == ChartType.XbarR)
                {
                    if (RChart_OK(0))
                    {
                        // lowstripe
                        if (stripeR2LowTmp != null)
                        {
                            drawStripe(spcCC.TertiaryChart.MinY, startPoint, endpt - startPoint, pdMeanr2Tmp - spcCC.TertiaryChart.MinY, "G", spcCC.TertiaryChart.PPhysTransform1);
                        }

                        // high stripe
                        if (stripeR2HighTmp != null)
                        {
                            drawStripe(pdMeanr2Tmp, startPoint, endpt - startPoint, (double)stripeR2HighTmp * 2, "G", spcCC.TertiaryChart.PPhysTransform1);
                            drawStripe(pdMeanr2Tmp + 2 * (double)stripeR2HighTmp, startPoint, endpt - startPoint, (double)stripeR2HighTmp, "Y", spcCC.TertiaryChart.PPhysTransform1);
                            drawStripe(pdUclr2Tmp, startPoint, endpt - startPoint, spcCC.TertiaryChart.MaxY - pdUclr2Tmp, "R", spcCC.TertiaryChart.PPhysTransform1);
                        }
                    }
                }
                else if (secondaryChart)
                {
                    // lowstripe
                    if (stripeRLowTmp != null)
                    {
                        drawStripe(spcCC.SecondaryChart.MinY, startPoint, endpt - startPoint, pdMeanrTmp - spcCC.SecondaryChart.MinY, "G", spcCC.SecondaryChart.PPhysTransform1);
                    }

                    // high stripe
                    if (stripeRHighTmp != null)
                    {
                        drawStripe(pdMeanrTmp, startPoint, endpt - startPoint, (double)stripeRHighTmp * 2, "G", spcCC.SecondaryChart.PPhysTransform1);
                        drawStripe(pdMeanrTmp + 2 * (double)stripeRHighTmp, startPoint, endpt - startPoint, (double)stripeRHighTmp, "Y", spcCC.SecondaryChart.PPhysTransform1);
                        drawStripe(pdUclrTmp, startPoint, endpt - startPoint, spcCC.SecondaryChart.MaxY - pdUclrTmp, "R", spcCC.SecondaryChart.PPhysTransform1);
                    }
                }

            }
        }

        /// <summary>
        /// Either draws CuSum gate lines from the per-row gate columns or, when row 0 has no gate
        /// values and smart limits are not turned off, places a note naming the settings that are
        /// missing. An optional filled bar for the C1 to C2 levels is drawn first, independent of
        /// that choice.
        /// </summary>
        private void DoCuSum(DataTable dt, int totalSG, int addBlank)
        {
            // JIRA HTZ-1186
            double C2Val = 0.0;
            double C1Val = 0.0;
            bool HasC2 = chtFamily.IsStatDbl(0, VStatItem.HIPot_C2, out C2Val);
            bool HasC1 = chtFamily.IsStatDbl(0, VStatItem.HIPot_C1, out C1Val);

            // The bar needs three things: the C2 statistic must be present, C1Val must differ from
            // C2Val, and the CusumC1C2Bar option must be on.
            if (HasC2 && C1Val != C2Val && chartOptions.CusumC1C2Bar)
            {
                // draw bar for c1 to c2 capacitance levels 
                double[] xk1 = { 0.0 };
                // The dataset holds one x value, 0, and three y groups: C2Val, totalSG, and C1Val
                // − C2Val. For example, C1 5 and C2 3 give 3, totalSG and 2. CellPlot draws it
                // filled in the PreConnected colour on the primary chart.
                double[,] yk1 = { { C2Val }, { totalSG }, { C1Val - C2Val } };
                GroupDataset C1C2Bar = new GroupDataset("CuSumBar", xk1, yk1);
                ChartAttribute capChartAttr = new ChartAttribute(chartOptions.GetChartColor(ChartColors.PreConnected), 1.0, System.Drawing.Drawing2D.DashStyle.Solid);
                capChartAttr.SetFillColor(chartOptions.GetChartColor(ChartColors.PreConnected));
                capChartAttr.SetFillFlag(true);
                CellPlot hipotCapBar = new CellPlot(spcCC.PrimaryChart.PPhysTransform1, C1C2Bar, capChartAttr);
                spcCC.AddPreChartObject(hipotCapBar);
            }

            string cuSumText = string.Empty;
            string HiLimCol = VDataColumn.CusumHiGate.ToString();
            string LoLimCol = VDataColumn.CusumLoGate.ToString();
            // Only row 0 is checked. The gate branch runs when the table has rows and both gate
            // cells of the first row are non-DBNull.
            if (dt.Rows.Count > 0 && !(dt.Rows[0][HiLimCol] is DBNull) && !(dt.Rows[0][LoLimCol] is DBNull))
            {
                // This is from the new CuSum Algorithm added to Coordinator in June 2016
                // Build Vertical lines for gate data using the UpperGateData and LowerGateData from vwData
                for (int count = 0; count < dt.Rows.Count; count++)
                {
                    bool LoGood = true;
                    bool HiGood = true;

                    double loValue = Convert.ToDouble(dt.Rows[count][HiLimCol].ToString());
                    double hiValue = Convert.ToDouble(dt.Rows[count][LoLimCol].ToString());

                    // Values outside the primary chart's y range are clamped to its edge, and the
                    // clamped end loses its tick. For example, MinY 0 and a gate value of −3 draw
                    // the line from 0 with no low tick.
                    if (loValue < spcCC.PrimaryChart.MinY)
                    {
                        LoGood = false;
                        loValue = spcCC.PrimaryChart.MinY;
                    }
                    if (hiValue > spcCC.PrimaryChart.MaxY)
                    {
                        HiGood = false;
                        hiValue = spcCC.PrimaryChart.MaxY;
                    }

                    // The x position count + addBlank matches the offset DoMarkers uses for the
                    // same row.
                    drawCuSumGate(count + addBlank, loValue, hiValue, LoGood, HiGood);
                }
            }
            else if (chartOptions.SmartLimits != (int)SmartCUSum.Turnoff)
            {
                List<string> missingItems = new List<string>();
                // TC = loss of ground time 0?
                // ITD = min ground current 0?
                // TRIP should always have a value
                // JIRA HTZ-1266 get rid of NG
                // QL is per step
                double val = 0.0;
                // Ground time counts as missing when it cannot be read as a double or is exactly
                // 0.0.
                if (!chtFamily.IsStatDbl(0, VStatItem.HIPot_GroundTime, out val) || val == 0.0)
                {
                   missingItems.Add(chtFamily.StatLabel(0, VStatItem.HIPot_GroundTime));
                }
                int stepLim;
                // The Q limit checked depends on the selected step. stepLim 1 picks LimitQ_2, 2
                // picks LimitQ_3, and any other value, including 0, picks LimitQ_1. When no step
                // limit can be read as an int, no Q limit is checked at all.
                if (chtFamily.IsStatInt(0, VStatItem.HIPot_SelectedStepLimit, out stepLim))
                {
                    VStatItem qlLim = VStatItem.HIPot_LimitQ_1;
                    if (stepLim == 1) qlLim = VStatItem.HIPot_LimitQ_2;
                    if (stepLim == 2) qlLim = VStatItem.HIPot_LimitQ_3;
                    if (!chtFamily.IsStatDbl(0, qlLim, out val) || HSIMath.IsSentinel(val))
                    {
                        missingItems.Add(chtFamily.StatLabel(0, qlLim));
                    }
                }
                // JIRA HTZ-1266 using .GetDouble null returns 0 which is not sentinel; so fixed to use IsStatDbl()
                // In addition the locale parse on the "[SENTINEL]" was ruining the French calcs (% items raw text did not parse right)
                if (!chtFamily.IsStatDbl(0, VStatItem.HIPot_InitialLastTripCurr, out val) || HSIMath.IsSentinel(val))
                {
                    missingItems.Add(chtFamily.StatLabel(0, VStatItem.HIPot_InitialLastTripCurr));

                }
                // At most three items can be added above, so these four branches cover every
                // possible count. With nothing missing, the plain NotSetCuSum text is still shown.
                if (missingItems.Count == 0)
                    cuSumText = ChartStr.NotSetCuSum;
                else if (missingItems.Count == 1)
                    cuSumText = HSIStrings.GetResourceString(ChartStr.NotSetCuSum1, missingItems[0]);
                else if (missingItems.Count == 2)
                    cuSumText = HSIStrings.GetResourceString(ChartStr.NotSetCuSum2, missingItems[0], missingItems[1]);
                else if (missingItems.Count == 3)
                    cuSumText = HSIStrings.GetResourceString(ChartStr.NotSetCuSum3, missingItems[0], missingItems[1], missingItems[2]);


                Font cuSumNotSetFont = chartOptions.GetChartFont(ChartFonts.AddText);
                // The note is anchored at x = dt.Rows.Count and y = the primary chart's MaxY, with
                // both justifications set to 2 below, and added as a post-chart object.
                ChartText cusumNotSet = new ChartText(spcCC.PrimaryChart.PPhysTransform1, cuSumNotSetFont, cuSumText, dt.Rows.Count, spcCC.PrimaryChart.MaxY, 1);
                cusumNotSet.YJust = 2;
                cusumNotSet.XJust = 2;
                spcCC.AddPostChartObject(cusumNotSet);
            }
        }

        /// <summary>
        /// Draws one gate as a vertical line at x = i from pdLo to pdHi in the Boundary colour,
        /// plus a short horizontal tick at each end whose flag is true.
        /// </summary>
        private void drawCuSumGate(int i, double pdLo, double pdHi, bool pbDoLo, bool pbDoHi)
        {
            double[] yVal = { pdLo, pdHi };
            double[] xVal = { i, i };

            SimpleDataset LimitsLater = new SimpleDataset("CuSumGate", xVal, yVal);
            ChartAttribute dLimitsAttr = new ChartAttribute(chartOptions.GetChartColor(ChartColors.Boundary), 1.0, System.Drawing.Drawing2D.DashStyle.Solid);
            SimpleLinePlot dSimpleLinePlot = new SimpleLinePlot(spcCC.PrimaryChart.PPhysTransform1, LimitsLater, dLimitsAttr);
            spcCC.AddPreChartObject(dSimpleLinePlot);

            // The ticks are 0.3 wide and centred on i, so i = 7 gives ticks from 6.85 to 7.15. The
            // same two arrays are refilled for each tick.
            xVal[0] = i - .15; xVal[1] = i + .15;
            if (pbDoLo)
            {
                yVal[0] = pdLo; yVal[1] = pdLo;
                SimpleDataset ConnectingLineLo = new SimpleDataset("CuSumGateLo", xVal, yVal);
                SimpleLinePlot sslConnectingLo = new SimpleLinePlot(spcCC.PrimaryChart.PPhysTransform1, ConnectingLineLo, dLimitsAttr);
                spcCC.AddPreChartObject(sslConnectingLo);
            }
            if (pbDoHi)
            {
                yVal[0] = pdHi; yVal[1] = pdHi;
                SimpleDataset ConnectingLineHi = new SimpleDataset("CuSumGateHi", xVal, yVal);
                SimpleLinePlot sslConnectingHi = new SimpleLinePlot(spcCC.PrimaryChart.PPhysTransform1, ConnectingLineHi, dLimitsAttr);
                spcCC.AddPreChartObject(sslConnectingHi);
            }
        }

        /// <summary>
        /// Gives each plotted point a marker style chosen from its row's DataMarker text. The same
        /// style goes on every shown chart at x = row index + addBlank.
        /// </summary>
        private void DoMarkers(DataTable dt, string outlier, string bypass, string operNote, string failNote, int addBlank)
        {
            // Each shown chart's line-marker plot is put into per-segment attribute mode before
            // the loop. The loop tests the same three conditions, so attributes are set only on
            // charts that were switched.
            if (primaryChart)
            {
                spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.SetSegmentAttributesMode(true);
            }
            if (secondaryChart)
            {
                spcCC.SecondaryChart.ProcessVariableData.LineMarkerPlot.SetSegmentAttributesMode(true);
            }
            if (chtEnum == ChartType.XbarR)
            {
                spcCC.TertiaryChart.ProcessVariableData.LineMarkerPlot.SetSegmentAttributesMode(true);
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string dataMarkerStr = dt.Rows[i]["DataMarker"].ToString();
                ChartAttribute tmpChartAttr = null;

                // The branches are tested in a fixed order: "+", outlier, bypass, operNote, then
                // failNote. The first match wins, so if two parameters share a value the earlier
                // branch's style is used, and text matching none of them gets the Event style.
                // Line width and line type always come from Lines.Data, and only colour, symbol
                // size, fill and symbol vary.
                if (dataMarkerStr == "+")
                {
                    tmpChartAttr = new ChartAttribute(chartOptions.GetMarkerColor(Markers.Data), (double)chartOptions.GetLineWidth(Lines.Data),
                                                              chartOptions.GetLineType(Lines.Data));
                    tmpChartAttr.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Data));
                    tmpChartAttr.FillColor = chartOptions.GetMarkerColor(Markers.Data);
                    tmpChartAttr.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
                }
                else if (dataMarkerStr == outlier)
                {
                    tmpChartAttr = new ChartAttribute(chartOptions.GetMarkerColor(Markers.Out), (double)chartOptions.GetLineWidth(Lines.Data),
                                                              chartOptions.GetLineType(Lines.Data));
                    tmpChartAttr.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Out));
                    tmpChartAttr.FillColor = chartOptions.GetMarkerColor(Markers.Out);
                    tmpChartAttr.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Out);
                }
                else if (dataMarkerStr == bypass)
                {
                    tmpChartAttr = new ChartAttribute(chartOptions.GetMarkerColor(Markers.Bypass), (double)chartOptions.GetLineWidth(Lines.Data),
                                                              chartOptions.GetLineType(Lines.Data));
                    tmpChartAttr.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Bypass));
                    tmpChartAttr.FillColor = chartOptions.GetMarkerColor(Markers.Bypass);
                    tmpChartAttr.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Bypass);
                }
                else if (dataMarkerStr == operNote)
                {
                    tmpChartAttr = new ChartAttribute(chartOptions.GetMarkerColor(Markers.Popup), (double)chartOptions.GetLineWidth(Lines.Data),
                                                              chartOptions.GetLineType(Lines.Data));
                    tmpChartAttr.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Popup));
                    tmpChartAttr.FillColor = chartOptions.GetMarkerColor(Markers.Popup);
                    tmpChartAttr.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Popup);
                }
                else if (dataMarkerStr == failNote)
                {
                    tmpChartAttr = new ChartAttribute(chartOptions.GetMarkerColor(Markers.Failure), (double)chartOptions.GetLineWidth(Lines.Data),
                                                              chartOptions.GetLineType(Lines.Data));
                    tmpChartAttr.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Failure));
                    tmpChartAttr.FillColor = chartOptions.GetMarkerColor(Markers.Failure);
                    tmpChartAttr.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Failure);
                }
                else
                {
                    tmpChartAttr = new ChartAttribute(chartOptions.GetMarkerColor(Markers.Event), (double)chartOptions.GetLineWidth(Lines.Data),
                                                              chartOptions.GetLineType(Lines.Data));
                    tmpChartAttr.SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Event));
                    tmpChartAttr.FillColor = chartOptions.GetMarkerColor(Markers.Event);
                    tmpChartAttr.LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Event);
                }

                if (primaryChart)
                {
                    // One attribute object is shared by every chart for this row. Row i maps to
                    // segment i + addBlank, so row 0 with addBlank 2 styles segment 2.
                    spcCC.PrimaryChart.ProcessVariableData.LineMarkerPlot.SetSegmentAttributes(i + addBlank, tmpChartAttr);
                }
                if (secondaryChart)
                {
                    spcCC.SecondaryChart.ProcessVariableData.LineMarkerPlot.SetSegmentAttributes(i + addBlank, tmpChartAttr);
                }
                if (chtEnum == ChartType.XbarR)
                {
                    spcCC.TertiaryChart.ProcessVariableData.LineMarkerPlot.SetSegmentAttributes(i + addBlank, tmpChartAttr);
                }
            }
        }
    }
}
