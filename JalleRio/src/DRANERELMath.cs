/*
 * Supplies static numeric helpers for statistical process control: null-skipping means, sample
 * standard deviations, control chart factors, tolerance-based double comparisons, critical-value
 * tables, normal tail areas, t and F tail probabilities, histogram scaling and number formatting.
 * FactorX, FactorR and StdDevFactors choose among the chart factors. Most of those factors are
 * built from d2, d3 or c4, each computed unrounded, and only the outermost call asks for rounding.
 * d2 and d3 come from fixed tables for subgroup sizes 1 to 100 and otherwise from numeric
 * integration over a grid of normal cumulative probabilities. The grids arrD2 and arrD3 are
 * static: prepD builds each on the first call that needs it, and every later call reuses it. A
 * value near -1.6e+98 marks a missing number; IsSentinel recognizes it and FormatDbl prints it as
 * NONE.
 */
using System;
using System.Collections.Generic;

namespace JalleRio
{
	/// <summary>
	/// Holds only static members and static cache fields, so every caller shares the same lazily
	/// built integration grids.
	/// </summary>
	public class DRANERELMath
	{
		#region public

		/// <summary>
		/// Calculates the Xbar-Bar of this list of values, dropping null values
		/// </summary>
		public static double? XBar(List<double?> values)
		{
			// Sum and count cover only entries that have a value, so {2, null, 4} gives 6 / 2 = 3.
			// A list that is empty or holds only nulls leaves the count at zero and yields null
			// instead of dividing by zero. A null list throws from the foreach.
			double dbl = 0;
			double divCount = 0;
			
			foreach(double? val in values)
			{
				if(val.HasValue)
				{
					dbl += (double)val;
					divCount += 1;
				}
			}

			if(divCount != 0)
				return dbl / divCount;
			else
				return null;
		}

		public static bool IsSentinel(object testMe)
		{
			// Only a boxed double qualifies; a boxed float, decimal or int, a string and null all
			// return false without the value being tested. A double? that has a value boxes as a
			// plain double, which is how FormatDblAsDbl reaches this overload.
			if(testMe != null && testMe.GetType() == typeof(double))
			{
				double d = Convert.ToDouble(testMe);
				return IsSentinel(d);
			}
			else
				return false;
		}

		public static bool IsSentinel(double testMe)
		{
			// Open band around -1.6e+98, the value Sentinel returns, so the marker still matches
			// after a small relative rounding error; the band edges themselves count as ordinary
			// numbers.
			if(testMe < -1.5999999e+98 && testMe > -1.6000001e+98)	// something like this: -1.6e+98
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public static bool isNumericType(object val, bool checkStrNum)
		{
			if(val == null)
			{
				return false;
			}
			else
			{
				double dbl;
				// With checkStrNum set, a string that Double.TryParse accepts under the current
				// culture counts as numeric. A string that fails to parse falls through to the
				// type-code switch, where String is not listed, so it returns false.
				if(checkStrNum && val is string)
				{
					if(Double.TryParse((string)val, out dbl))
					{
						return true;
					}
				}

				// Only the eleven integral and floating type codes listed count as numeric;
				// Boolean, Char, DateTime and every other code return false.
				TypeCode tc = Type.GetTypeCode(val.GetType());
				switch(tc)
				{
					case TypeCode.Byte:
					case TypeCode.Decimal:
					case TypeCode.Double:
					case TypeCode.Int16:
					case TypeCode.Int32:
					case TypeCode.Int64:
					case TypeCode.SByte:
					case TypeCode.Single:
					case TypeCode.UInt16:
					case TypeCode.UInt32:
					case TypeCode.UInt64:
						return true;
					default:
						return false;
				}
			}
		}

		public static int SetBit(int input, int bit, bool isSet)
		{
			// bit is a mask, not a bit position: SetBit(5, 2, true) returns 7 and SetBit(5, 4,
			// false) returns 1. A mask with several bits sets or clears all of them at once.
			if(isSet)
			{
				return input | bit;
			}
			else
			{
				int inv = ~bit;
				return input & inv;
			}
		}

		public static double RoundDecimals(double inVal, int NumDecs)
		{
			// decs becomes 10 raised to NumDecs, so RoundDecimals(3.14159, 2) scales to 314.159,
			// rounds to 314 and divides back to 3.14. A zero or negative NumDecs leaves decs at 1
			// and rounds to a whole number. Math.Round here uses its default midpoint-to-even
			// rule.
			int decs = 1;
			for(int i = 0; i < NumDecs; i++)
			{
				decs *= 10;
			}

			return (Math.Round(inVal * decs) / decs);
		}
		#endregion

		#region private and internal

		internal static double StdDevSSD(double sum, double sumSqr, int count)
		{
			// Sample standard deviation from running totals, sqrt((sumSqr - sum² / count) / (count
			// - 1)). For the values 1, 2, 3 the totals 6 and 14 give (14 - 12) / 2 = 1 and a
			// result of 1. A count of one or less returns 0 rather than dividing by zero.
			if(count > 1)
			{
				double calc1 = sumSqr - Math.Pow(sum, 2) / count;
				return Math.Sqrt(calc1 / (count - 1));
			}
			else
			{
				return 0.0;
			}
		}
		
		internal static double RootMeanSquare(List<double> values)
		{
			// Returns the two-pass sample standard deviation: first the mean, then the squared
			// deviations from it divided by Count - 1. For 2, 4, 6 the mean is 4, the squared
			// deviations total 8, 8 / 2 = 4 and the result is 2. A single value makes the divisor
			// zero, giving NaN.
			double sum = 0;
			foreach(double d in values)
			{
				sum += d;
			}
			double xb = sum / values.Count;

			double dblAns = 0;
			foreach(double d in values)
			{
				dblAns += Math.Pow(d - xb, 2);
			}

			dblAns /= (values.Count - 1);
			return Math.Sqrt(dblAns);
		}

		// for [a2, d2, e2, A3, c4]
		public static double FactorX(int	ss,
										bool forControlLimit,
										bool sigma)
		{
			// With forControlLimit, subgroup size 1 uses E2; otherwise sigma picks A3 and its
			// absence picks A2. Without forControlLimit the result is the divisor c4 or d2. Every
			// branch asks for the rounded value, which is three decimals, or four for c4.
			if(forControlLimit)
			{
				if(ss == 1)
				{
					return bigE2(ss, true);
				}
				else if(sigma)
				{
					return bigA3(ss, true);
				}
				else
				{
					return bigA2(ss, true);
				}
			}
			else
			{
				if(sigma)
				{
					return c4(ss, true);
				}
				else
				{
					return d2(ss, true);
				}
			}
		}

		private static double d2(int ss, bool round)
		{
			double dblRet;
			// Table lookup for sizes 1 to 100, where size 1 reuses the size-2 entry. Any other
			// size, including zero and negatives, falls through to calc_d2, which integrates
			// afresh on each call once its grid exists.
			switch(ss)
			{
				case 1:   dblRet = 1.12838;  break;
				case 2:   dblRet = 1.12838;  break;
				case 3:   dblRet = 1.69257;  break;
				case 4:   dblRet = 2.05875;  break;
				case 5:   dblRet = 2.32593;  break;
				case 6:   dblRet = 2.53441;  break;
				case 7:   dblRet = 2.70435;  break;
				case 8:   dblRet = 2.84720;  break;
				case 9:   dblRet = 2.97002;  break;
				case 10:  dblRet = 3.07750;  break;
				case 11:  dblRet = 3.17287;  break;
				case 12:  dblRet = 3.25845;  break;
				case 13:  dblRet = 3.33597;  break;
				case 14:  dblRet = 3.40676;  break;
				case 15:  dblRet = 3.47182;  break;
				case 16:  dblRet = 3.53198;  break;
				case 17:  dblRet = 3.58788;  break;
				case 18:  dblRet = 3.64006;  break;
				case 19:  dblRet = 3.68896;  break;
				case 20:  dblRet = 3.73494;  break;
				case 21:  dblRet = 3.77833;  break;
				case 22:  dblRet = 3.81938;  break;
				case 23:  dblRet = 3.85832;  break;
				case 24:  dblRet = 3.89534;  break;
				case 25:  dblRet = 3.93062;  break;
				case 26:  dblRet = 3.96431;  break;
				case 27:  dblRet = 3.99653;  break;
				case 28:  dblRet = 4.02741;  break;
				case 29:  dblRet = 4.05704;  break;
				case 30:  dblRet = 4.08551;  break;
				case 31:  dblRet = 4.11292;  break;
				case 32:  dblRet = 4.13933;  break;
				case 33:  dblRet = 4.16481;  break;
				case 34:  dblRet = 4.18942;  break;
				case 35:  dblRet = 4.21321;  break;
				case 36:  dblRet = 4.23624;  break;
				case 37:  dblRet = 4.25855;  break;
				case 38:  dblRet = 4.28018;  break;
				case 39:  dblRet = 4.30116;  break;
				case 40:  dblRet = 4.32155;  break;
				case 41:  dblRet = 4.34136;  break;
				case 42:  dblRet = 4.36062;  break;
				case 43:  dblRet = 4.37938;  break;
				case 44:  dblRet = 4.39764;  break;
				case 45:  dblRet = 4.41543;  break;
				case 46:  dblRet = 4.43278;  break;
				case 47:  dblRet = 4.44971;  break;
				case 48:  dblRet = 4.46623;  break;
				case 49:  dblRet = 4.48237;  break;
				case 50:  dblRet = 4.49814;  break;
				case 51:  dblRet = 4.51355;  break;
				case 52:  dblRet = 4.52863;  break;
				case 53:  dblRet = 4.54338;  break;
				case 54:  dblRet = 4.55782;  break;
				case 55:  dblRet = 4.57196;  break;
				case 56:  dblRet = 4.58581;  break;
				case 57:  dblRet = 4.59939;  break;
				case 58:  dblRet = 4.61269;  break;
				case 59:  dblRet = 4.62574;  break;
				case 60:  dblRet = 4.63855;  break;
				case 61:  dblRet = 4.65111;  break;
				case 62:  dblRet = 4.66345;  break;
				case 63:  dblRet = 4.67556;  break;
				case 64:  dblRet = 4.68746;  break;
				case 65:  dblRet = 4.69915;  break;
				case 66:  dblRet = 4.71064;  break;
				case 67:  dblRet = 4.72193;  break;
				case 68:  dblRet = 4.73304;  break;
				case 69:  dblRet = 4.74396;  break;
				case 70:  dblRet = 4.75471;  break;
				case 71:  dblRet = 4.76529;  break;
				case 72:  dblRet = 4.77570;  break;
				case 73:  dblRet = 4.78595;  break;
				case 74:  dblRet = 4.79604;  break;
				case 75:  dblRet = 4.80598;  break;
				case 76:  dblRet = 4.81577;  break;
				case 77:  dblRet = 4.82542;  break;
				case 78:  dblRet = 4.83493;  break;
				case 79:  dblRet = 4.84430;  break;
				case 80:  dblRet = 4.85354;  break;
				case 81:  dblRet = 4.86265;  break;
				case 82:  dblRet = 4.87164;  break;
				case 83:  dblRet = 4.88051;  break;
				case 84:  dblRet = 4.88925;  break;
				case 85:  dblRet = 4.89788;  break;
				case 86:  dblRet = 4.90640;  break;
				case 87:  dblRet = 4.91481;  break;
				case 88:  dblRet = 4.92311;  break;
				case 89:  dblRet = 4.93130;  break;
				case 90:  dblRet = 4.93939;  break;
				case 91:  dblRet = 4.94739;  break;
				case 92:  dblRet = 4.95528;  break;
				case 93:  dblRet = 4.96308;  break;
				case 94:  dblRet = 4.97079;  break;
				case 95:  dblRet = 4.97840;  break;
				case 96:  dblRet = 4.98593;  break;
				case 97:  dblRet = 4.99337;  break;
				case 98:  dblRet = 5.00072;  break;
				case 99:  dblRet = 5.00799;  break;
				case 100: dblRet = 5.01518;  break;
				default:  dblRet = calc_d2(ss); break;
			}

			if(round)
			{
				// Rounds to three decimals. Convert.ToInt32 rounds to nearest with ties to even,
				// and the +0.000005 nudge moves an exact half-thousandth upward instead. For
				// 2.32593 the scaled value is 2325.935, which becomes 2326 and then 2.326; 1.12838
				// gives 1128.385, then 1128 and 1.128.
				dblRet = Convert.ToDouble(Convert.ToInt32((dblRet+.000005)*1000.0))/1000.0;
			}
			
			return dblRet;
		}

		private static double calc_d2(int ss)
		{
			double val;
			double dblRet = 0.0;

			// Integrates 1 - (1 - F)^n - F^n over z from -20 to 20, where F is the cached normal
			// cumulative value at each of 4001 grid points; this is the standard integral for the
			// expected range of n normal values. The grid is built on the first call, and every
			// later call reads arrD2 as it stands.
			double dblMin = Convert.ToDouble(-20);
			double dblMax = Convert.ToDouble(20);
			if(!preppedD2)
			{
				prepD(4000, dblMin, dblMax, ref arrD2);
				preppedD2 = true;
			}

			double n;
			// Size 1 is evaluated as size 2, matching the table, where both sizes share one entry.
			if(ss == 1)
			{
				n = 2;
			}
			else
			{
				n = Convert.ToDouble(ss);
			}

			// The step is 40 / 4000 = 0.01, the same spacing prepD used, so index i here stands
			// for z = -20 + 0.01 · i.
			double h = (dblMax - dblMin) / Convert.ToDouble(4000);
			double dblBoost;
			for(int i = 0; i < 4001; i++)
			{
				val = arrD2[i];
				dblBoost = (1.0 - (Math.Pow((1-val), n) + Math.Pow(val, n)));
				// End-corrected rule: the two outer points weigh 0.4, their neighbours 1.1 and
				// every interior point 1, and the weighted sum is multiplied by h on return. prepD
				// applies the same weights.
				if(i == 0 || i == 4000)
				{
					dblRet += dblBoost * 0.4;
				}
				else if(i == 1 || i == 3999)
				{
					dblRet += dblBoost * 1.1;
				}
				else
				{
					dblRet += dblBoost;
				}
			}

			return h * dblRet;
		}
		/// <summary>
		/// Turns true once arrD2 has been filled; while it is false, the next calc_d2 call builds
		/// the grid first.
		/// </summary>
		private static bool preppedD2 = false;
		/// <summary>
		/// Normal cumulative probabilities at 4001 evenly spaced points from -20 to 20, written by
		/// prepD.
		/// </summary>
		private static double[] arrD2;

		private static void prepD(int steps,
									double lo,
									double hi,
									ref double[] arrD)
		{
			// Allocates a new array of steps + 1 entries and sets arrD[i] to the integral of
			// exp(-x² / 2) / sqrt(2π) from lo to lo + i · h. It uses the same 0.4 / 1.1 / 1 end
			// weights as its callers, so entries rise from near 0 at lo toward 1 at hi.
			int prevStep = 0;
			double h = (hi-lo)/Convert.ToDouble(steps);
			double val;
			double myVal;
			double sum;
			double prevSum = 0;
			arrD = new double[steps+1];

			for(int i = 0; i < steps + 1; i++)
			{
				// Passes 0 to 5 start from zero because prevStep is still 0. From pass 6 on, the
				// sum restarts from the prefix saved in the previous pass, which covers every
				// index below i - 2. Only the last three terms change weight as i grows, so each
				// pass adds three terms instead of i + 1.
				if(prevStep > 0)
				{
					sum = prevSum;
				}
				else
					sum = 0;

				for(int j = prevStep; j < i + 1; j++)
				{
					val = Math.Exp((Math.Pow(lo + h * Convert.ToDouble(j), 2)/-2.0));
					if(j == 0 || j == i)
					{
						myVal = 0.4;
					}
					else if(j == 1 || j == i - 1)
					{
						myVal = 1.1;
					}
					else
						myVal = 1.0;

					// Saves the running sum just before term j = i - 1 is added, so the next pass
					// can resume at that index and apply the weight it needs there.
					if(i > 4 && j == i - 1)
					{
						prevStep = j;
						prevSum = sum;
					}

					sum += myVal * val;
				}
				// 6.28318531 is 2π, so dividing by its square root normalizes the density, and
				// multiplying by h turns the weighted sum into an area.
				arrD[i] = sum * h/Math.Sqrt(6.28318531);
			}
		}
		/// <summary>
		/// Turns true once arrD3 holds its grid; calc_d3 checks it before first use.
		/// </summary>
		private static bool preppedD3 = false;
		/// <summary>
		/// Normal cumulative probabilities at 3001 points from -15 to 15, written by prepD for
		/// calc_d3.
		/// </summary>
		private static double[] arrD3;

		private static double c4(int ss, bool round)
		{
			// Size 1 is treated as 2. The value is sqrt(2 / (n - 1)) · Γ(n / 2) / Γ((n - 1) / 2),
			// with fact(p) supplying Γ(p + 1). For n = 2 this is sqrt(2) · 1 / sqrt(π) ≈ 0.79788.
			if(ss == 1)
				ss = 2;

			double n = Convert.ToDouble(ss);
			double temp = Math.Sqrt(2.0 / (n - 1.0)) * fact((n - 2.0)/2.0)/fact((n - 3.0)/2.0);
			
			if(round)
			{
				// Four decimals, unlike the three used for the other factors: 0.79788 scales to
				// about 7978.85, which rounds to 7979, giving 0.7979.
				temp = Convert.ToDouble(Convert.ToInt32((temp+.0000005) * 10000.0))/10000.0;
			}
			return temp;
		}


		private static double fact(double p)
		{
			// Multiplies p, p - 1, p - 2 and so on while the running value stays positive. An
			// integer p ends on 0 and yields p!. A half-integer p ends on -0.5, where the loop
			// multiplies by sqrt(π) and stops, so fact(1.5) = 1.5 · 0.5 · sqrt(π) ≈ 1.329, the
			// gamma value at 2.5. Other fractions also end with the sqrt(π) factor, so only
			// integers and half-integers, the only values c4 passes, give gamma values.
			double g = p;
			double ans = 1;
			do
			{
				if(g < 0)
				{
					ans *= Math.Sqrt(3.14159265);
				}
				else if(g > 0)
				{
					ans *= g;
				}

				if(g > 0)
				{
					g--;
				}
				else
					break;
			}while(true);

			return ans;
		}

		private static double bigA2(int ss, bool round)
		{
			// Size 1 is treated as 2. A2 = 3 / (d2 · sqrt(n)) with d2 unrounded. For n = 5 that is
			// 3 / (2.32593 · 2.23607) ≈ 0.57682, which rounds to 0.577.
			if(ss == 1)
				ss = 2;

			double temp = 3 / (d2(ss, false) * Math.Sqrt(ss));
			if(round)
			{
				temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
			}
			return temp;
		}

		private static double bigA3(int ss, bool round)
		{
			// Same shape as bigA2, with unrounded c4 in place of d2.
			if(ss == 1)
				ss = 2;

			double temp = 3 / ( c4(ss, false) * Math.Sqrt(ss));
			if(round)
			{
				temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
			}
			return temp;
		}

		private static double bigE2(int ss, bool round)
		{
			// Sizes below 3, including zero and negative sizes, return the fixed 2.660 without
			// rounding. Larger sizes use 3 / d2 with d2 unrounded, so n = 5 gives 3 / 2.32593 ≈
			// 1.2898, which rounds to 1.290.
			if(ss < 3)
			{
				return 2.660;	
			}
			else
			{
				double temp = 3 / d2(ss, false);
				if(round)
				{
					temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
				}
				return temp;
			}
		}

		internal static object StdDevFactors(int ss, double rbar, bool sigma)
		{
			// Returns a boxed double, or null for sizes below 1. The divisor is the rounded c4 or
			// d2, so ss = 5 with rbar = 4.652 divides by 2.326 on the d2 path and returns 2.0.
			if(ss < 1)
			{
				return null;
			}
			else
			{
				if (sigma)
				{
					return rbar / c4(ss, true);
				}
				else
				{
					return rbar / d2(ss, true);
				}
			}
		}

		// for the following methods:
		// [B4, D4, D3, B3]
		internal static double FactorR(int ss, bool upperLimit, bool sigma)
		{
			// sigma selects B4 for the upper limit and B3 for the lower; otherwise D4 and D3 are
			// used. Each is requested rounded to three decimals.
			if(upperLimit)
			{
				if(sigma)
				{
					return bigB4(ss, true);
				}
				else
				{
					return bigD4(ss, true);
				}
			}
			else
			{
				if(sigma)
				{
					return bigB3(ss, true);
				}
				else
				{
					return bigD3(ss, true);
				}
			}
		}

		private static double bigB4(int ss, bool round)
		{
			double temp;
			// B4 = 1 + (3 / c4) · sqrt(1 - c4²). The division binds before the multiplication, so
			// the square root multiplies 3 / c4 rather than dividing it.
			double dcc4 = c4(ss, false);
			temp = 1 + 3 / dcc4 * Math.Sqrt(1 - Math.Pow(dcc4, 2));

			if(round)
			{
				temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
			}

			return temp;
		}

		private static double bigD4(int ss, bool round)
		{
			double temp;
			// D4 = 1 + 3 · d3 / d2 from unrounded table values. For n = 2, 3 / 1.12838 · 0.8525 ≈
			// 2.26652, giving 3.26652, which rounds to 3.267.
			temp = 1 + 3 / d2(ss, false) * d3(ss, false);

			if(round)
			{
				temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
			}

			return temp;
		}

		private static double d3(int ss, bool round)
		{
			double temp;
			// Lookup for sizes 1 to 100, with size 1 sharing the size-2 entry. Every other size
			// falls to calc_d3, which runs a full double integral on each call.
			switch(ss)
			{
				case 1:   temp = 0.8525;  break;
				case 2:   temp = 0.8525;  break;
				case 3:   temp = 0.88836;  break;
				case 4:   temp = 0.87980;  break;
				case 5:   temp = 0.86408; break;
				case 6:   temp = 0.84804; break;
				case 7:   temp = 0.83320; break;
				case 8:   temp = 0.81983; break;
				case 9:   temp = 0.80783; break;
				case 10:  temp = 0.79705; break;
				case 11:  temp = 0.78731; break;
				case 12:  temp = 0.77848; break;
				case 13:  temp = 0.77041; break;
				case 14:  temp = 0.76302; break;
				case 15:  temp = 0.75621; break;
				case 16:  temp = 0.74990; break;
				case 17:  temp = 0.74405; break;
				case 18:  temp = 0.73859; break;
				case 19:  temp = 0.73348; break;
				case 20:  temp = 0.72868; break;
				case 21:  temp = 0.72417; break;
				case 22:  temp = 0.71991; break;
				case 23:  temp = 0.71588; break;
				case 24:  temp = 0.71207; break;
				case 25:  temp = 0.70844; break;
				case 26:  temp = 0.70499; break;
				case 27:  temp = 0.70169; break;
				case 28:  temp = 0.69855; break;
				case 29:  temp = 0.69554; break;
				case 30:  temp = 0.69266; break;
				case 31:  temp = 0.68990; break;
				case 32:  temp = 0.68725; break;
				case 33:  temp = 0.68469; break;
				case 34:  temp = 0.68224; break;
				case 35:  temp = 0.67987; break;
				case 36:  temp = 0.67758; break;
				case 37:  temp = 0.67538; break;
				case 38:  temp = 0.67324; break;
				case 39:  temp = 0.67118; break;
				case 40:  temp = 0.66918; break;
				case 41:  temp = 0.66725; break;
				case 42:  temp = 0.66537; break;
				case 43:  temp = 0.66355; break;
				case 44:  temp = 0.66178; break;
				case 45:  temp = 0.66006; break;
				case 46:  temp = 0.65839; break;
				case 47:  temp = 0.65677; break;
				case 48:  temp = 0.65518; break;
				case 49:  temp = 0.65364; break;
				case 50:  temp = 0.65214; break;
				case 51:  temp = 0.65068; break;
				case 52:  temp = 0.64925; break;
				case 53:  temp = 0.64785; break;
				case 54:  temp = 0.64649; break;
				case 55:  temp = 0.64516; break;
				case 56:  temp = 0.64386; break;
				case 57:  temp = 0.64259; break;
				case 58:  temp = 0.64135; break;
				case 59:  temp = 0.64013; break;
				case 60:  temp = 0.63894; break;
				case 61:  temp = 0.63777; break;
				case 62:  temp = 0.63663; break;
				case 63:  temp = 0.63551; break;
				case 64:  temp = 0.63442; break;
				case 65:  temp = 0.63334; break;
				case 66:  temp = 0.63229; break;
				case 67:  temp = 0.63125; break;
				case 68:  temp = 0.63024; break;
				case 69:  temp = 0.62924; break;
				case 70:  temp = 0.62827; break;
				case 71:  temp = 0.62731; break;
				case 72:  temp = 0.62636; break;
				case 73:  temp = 0.62544; break;
				case 74:  temp = 0.62452; break;
				case 75:  temp = 0.62363; break;
				case 76:  temp = 0.62275; break;
				case 77:  temp = 0.62188; break;
				case 78:  temp = 0.62103; break;
				case 79:  temp = 0.62019; break;
				case 80:  temp = 0.61937; break;
				case 81:  temp = 0.61855; break;
				case 82:  temp = 0.61775; break;
				case 83:  temp = 0.61697; break;
				case 84:  temp = 0.61619; break;
				case 85:  temp = 0.61543; break;
				case 86:  temp = 0.61468; break;
				case 87:  temp = 0.61393; break;
				case 88:  temp = 0.61320; break;
				case 89:  temp = 0.61248; break;
				case 90:  temp = 0.61177; break;
				case 91:  temp = 0.61107; break;
				case 92:  temp = 0.61038; break;
				case 93:  temp = 0.60970; break;
				case 94:  temp = 0.60903; break;
				case 95:  temp = 0.60837; break;
				case 96:  temp = 0.60771; break;
				case 97:  temp = 0.60707; break;
				case 98:  temp = 0.60643; break;
				case 99:  temp = 0.60580; break;
				case 100: temp = 0.60518; break;
				default:  temp = calc_d3(ss);  break;
			}

			if(round)
			{
				temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
			}

			return temp;
		}

		private static double calc_d3(int ss)
		{
			double z,z2,n;
			double val = 0.0;
			double inner;
			double point;
			// Double integral over the triangle z_j ≤ z_i of 1 - F(z_i)^n - (1 - F(z_j))^n +
			// (F(z_i) - F(z_j))^n on a 3001-point grid from -15 to 15 with step 0.01. The 0.4 /
			// 1.1 / 1 end weights apply in both directions. The inner loop restarts for every i,
			// so one call evaluates about 4.5 million points.
			double dblMin = Convert.ToDouble(-15);
			double dblMax = Convert.ToDouble(15);
			double h;
			double myVal;
			if(!preppedD3)
			{
				prepD(3000, dblMin, dblMax, ref arrD3);
				preppedD3 = true;
			}

			if(ss == 1)
			{
				n = 2;
			}
			else
			{
				n = Convert.ToDouble(ss);
			}

			h = (dblMax - dblMin) / Convert.ToDouble(3000);

			// Holds the unrounded computed d2, not its square, taken from calc_d2's own 4001-point
			// grid; the return expression squares it.
			double d2Squared = calc_d2(ss);

			for(int i = 0; i < 3001; i++)
			{
				inner = 0.0;

				for(int j = 0; j < i + 1; j++)
				{
					z = arrD3[i];
					z2 = arrD3[j];
					point = 1 - Math.Pow(z, n) - Math.Pow(1 - z2, n) + Math.Pow(z - z2, n);
					if(j == 0 || j == i)
					{
						myVal = 0.4;
					}
					else if(j == 1 || j == i - 1)
					{
						myVal = 1.1;
					}
					else
						myVal = 1.0;

	 				inner += myVal * point;
				}

				// Scaling each inner sum by h, and the outer sum by h again after the loop, turns
				// the weighted sums into an area over the two-dimensional grid.
				inner *= h;
				if(i == 0 || i == 3000)
				{
					myVal = 0.4;
				}
				else if(i == 1 || i == 2999)
				{
					myVal = 1.1;
				}
				else
					myVal = 1.0;
				val += myVal * inner;
			}

			val *= h;
			// By the standard formula, twice the integral minus d2² is the variance of the range
			// of n normal values, and its square root is d3.
			return Math.Sqrt(2.0 * val - d2Squared * d2Squared);
		}

		private static double bigB3(int ss, bool round)
		{
			// Sizes 1 to 5 return exactly 0.0. From 6 up the value is 1 - (3 / c4) · sqrt(1 -
			// c4²), the mirror of bigB4 about 1.
			if(ss > 0 && ss < 6)
			{
				return 0.0;
			}

			double temp;
			double c4temp = c4(ss, false);
			temp = 1.0 - 3.0 / c4temp * Math.Sqrt(1.0 - c4temp * c4temp);

			if(round)
			{
				temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
			}

			return temp;
		}

		private static double bigD3(int ss, bool round)
		{
			double temp;

			// D3 mirrors D4 about 2, which equals 1 - 3 · d3 / d2, and is held at 0 once D4
			// exceeds 2. For n = 7, D4 ≈ 1.92429 gives 0.07571, which rounds to 0.076; for n = 2,
			// D4 ≈ 3.267 gives 0.
			double bigD4val = bigD4(ss, false);
			if(bigD4val > 2.0)
			{
				temp = 0;
			}
			else
			{
				temp = 2.0 - bigD4val;
			}

			if(round)
			{
				temp = Convert.ToDouble(Convert.ToInt32((temp+.000005) * 1000.0))/1000.0;
			}

			return temp;
		}

		public static bool DblEqual(double d1, double d2)
		{
			// Tries exact Equals first, which also counts two same-signed infinities or two NaNs
			// as equal. Otherwise the difference must be below the tolerance epsilonEqual derives
			// from the larger operand.
			bool ret = d1.Equals(d2);
			if(!ret)
			{
				ret = Math.Abs(d1 - d2) < epsilonEqual(d1, d2, null);
			}
			return ret;
		}

		public static bool DblEqual(double d1, double d2, double d3)
		{
			// d3 only widens the scale: when it exceeds both operands, the tolerance is taken from
			// its magnitude instead.
			bool ret = d1.Equals(d2);
			if(!ret)
			{
				ret = Math.Abs(d1 - d2) < epsilonEqual(d1, d2, d3);
			}
			return ret;
		}

		public static bool DblNotEqual(double d1, double d2)
		{
			return !DblEqual(d1, d2);
		}

		public static bool DblNotEqual(double d1, double d2, double d3)
		{
			return !DblEqual(d1, d2, d3);
		}

		public static bool DblGreater(double d1, double d2)
		{
			// Values within tolerance are never greater, so DblGreater(100.0 + 1e-13, 100.0) is
			// false because the 1e-12 tolerance at 100 covers the gap.
			if (DblEqual(d1, d2))
			{
				return false;
			}
			return d1 > d2;
		}

		public static bool DblGreater(double d1, double d2, double d3)
		{
			if (DblEqual(d1, d2, d3))
			{
				return false;
			}
			return d1 > d2;
		}

		public static bool DblLess(double d1, double d2)
		{
			if (DblEqual(d1, d2))
			{
				return false;
			}
			return d1 < d2;
		}

		public static bool DblLess(double d1, double d2, double d3)
		{
			if (DblEqual(d1, d2, d3))
			{
				return false;
			}
			return d1 < d2;
		}

		public static bool DblGreaterEqual(double d1, double d2)
		{
			// Defined as the negation of DblLess, so tolerance-equal values return true. A NaN
			// operand makes DblLess false, so this also returns true.
			return !DblLess(d1, d2);
		}

		public static bool DblGreaterEqual(double d1, double d2, double d3)
		{
			return !DblLess(d1, d2, d3);
		}

		public static bool DblLessEqual(double d1, double d2)
		{
			// Negation of DblGreater, so tolerance-equal values count as less-or-equal.
			return !DblGreater(d1, d2);
		}

		public static bool DblLessEqual(double d1, double d2, double d3)
		{
			return !DblGreater(d1, d2, d3);
		}

		private static double epsilonEqual(double d1, double d2, double? d3)
		{
			double dblMax;
			// Takes the signed maximum of the operands, not the one with larger magnitude, so for
			// -500 and -400 the scale comes from -400.
			if(d2 > d1)
			{
				dblMax = d2;
			}
			else
			{
				dblMax = d1;
			}

			if (d3.HasValue && (d3 > dblMax)) 
			{
				dblMax = (double)d3;
			}

			/* Float point numbers carry with them 16 digits or significance.
			 * The calc to determine the epsilon is designed to find the epsilon based on
			 * the significant digits of the biggest value. the 14 is there because the execution
			 * may return 1E-15 smaller than what the actual number of significant digits is.
			 */
			if(dblMax == 0.0)
			{
				// A zero maximum yields a zero tolerance, leaving only exact equality to pass.
				return 0.0;
			}
			
			int integerize;
			if(dblMax < 1.0)
			{
				integerize = 15;
			}
			else
			{
				integerize =  14;
			}
			// The tolerance is 10 raised to the truncated decimal exponent of |dblMax| minus 14,
			// or minus 15 when dblMax is below 1, which covers every negative maximum. For 123.456
			// the exponent truncates to 2, giving 1e-12. For 0.05, log10 ≈ -1.3 truncates toward
			// zero to -1, giving 1e-16. For -400 the exponent 2 loses 15, giving 1e-13.
			return Math.Pow(10.0, Math.Truncate(Math.Log(Math.Abs(dblMax)) / Math.Log(10.0)) - integerize);
		}

		internal static double[] Skew95(int good)
		{
			// Finds the sample-size bracket around good and returns {value at the lower size,
			// value at the upper size, lower size, upper size}; good = 33 gives {0.664, 0.624, 30,
			// 35}. Any good up to 30, including very small or negative counts, gets the 25-to-30
			// bracket. The values are returned without interpolation.
			double[] sol = new double[4];
			if(good <= 30)
			{
				sol[0] = 0.714;
				sol[1] = 0.664;
				sol[2] = 25;
				sol[3] = 30;
			}
			else
			{
				if(good <= 35)
				{
					sol[0] = 0.664;
					sol[1] = 0.624;
					sol[2] = 30;
					sol[3] = 35;
				}
				else
				{
					if(good <= 40)
					{
						sol[0] = 0.624;
						sol[1] = 0.587;
						sol[2] = 35;
						sol[3] = 40;
					}
					else
					{
						if(good <= 45)
						{
							sol[0] = 0.587;
							sol[1] = 0.558;
							sol[2] = 40;
							sol[3] = 45;
						}
						else
						{
							if(good <= 50)
							{
								sol[0] = 0.558;
								sol[1] = 0.533;
								sol[2] = 45;
								sol[3] = 50;
							}
							else
							{
								if(good <= 60)
								{
									sol[0] = 0.533;
									sol[1] = 0.492;
									sol[2] = 50;
									sol[3] = 60;
								}
								else
								{
									if(good <= 70)
									{
										sol[0] = 0.492;
										sol[1] = 0.459;
										sol[2] = 60;
										sol[3] = 70;
									}
									else
									{
										if(good <= 80)
										{
											sol[0] = 0.459;
											sol[1] = 0.432;
											sol[2] = 70;
											sol[3] = 80;
										}
										else
										{
											if(good <= 90)
											{
												sol[0] = 0.432;
												sol[1] = 0.409;
												sol[2] = 80;
												sol[3] = 90;
											}
											else
											{
												if(good <= 100)
												{
													sol[0] = 0.409;
													sol[1] = 0.389;
													sol[2] = 90;
													sol[3] = 100;
												}
												else
												{
													if(good <= 125)
													{
														sol[0] = 0.389;
														sol[1] = 0.350;
														sol[2] = 100;
														sol[3] = 125;
													}
													else
													{
														if(good <= 150)
														{
															sol[0] = 0.350;
															sol[1] = 0.321;
															sol[2] = 125;
															sol[3] = 150;
														}
														else
														{
															if(good <= 175)
															{
																sol[0] = 0.321;
																sol[1] = 0.298;
																sol[2] = 150;
																sol[3] = 175;
															}
															else
															{
																if(good <= 200)
																{
																	sol[0] = 0.298;
																	sol[1] = 0.280;
																	sol[2] = 175;
																	sol[3] = 200;
																}
																else
																{
																	if(good <= 250)
																	{
																		sol[0] = 0.280;
																		sol[1] = 0.251;
																		sol[2] = 200;
																		sol[3] = 250;
																	}
																	else
																	{
																		if(good <= 300)
																		{
																			sol[0] = 0.251;
																			sol[1] = 0.230;
																			sol[2] = 250;
																			sol[3] = 300;
																		}
																		else
																		{
																			if(good <= 400)
																			{
																				sol[0] = 0.230;
																				sol[1] = 0.200;
																				sol[2] = 300;
																				sol[3] = 400;
																			}
																			else
																			{
																				if(good <= 500)
																				{
																					sol[0] = 0.200;
																					sol[1] = 0.179;
																					sol[2] = 400;
																					sol[3] = 500;
																				}
																				else
																				{
																					if(good <= 750)
																					{
																						sol[0] = 0.179;
																						sol[1] = 0.146;
																						sol[2] = 500;
																						sol[3] = 750;
																					}
																					else
																					{
																						if(good <= 1000)
																						{
																							sol[0] = 0.146;
																							sol[1] = 0.127;
																							sol[2] = 750;
																							sol[3] = 1000;
																						}
																						else
																						{
																							// Beyond 1000 the result is zero values with both
																							// sizes set to 1.
																							sol[0] = 0.0;
																							sol[1] = 0.0;
																							sol[2] = 1.0;
																							sol[3] = 1.0;
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return sol;
		}

		internal static double[] Skew99(int good)
		{
			// Same layout and size brackets as Skew95, with a separate set of table values.
			double[] sol = new double[4];
			if(good <= 30)
			{
				sol[0] = 1.073;
				sol[1] = 0.985;
				sol[2] = 25;
				sol[3] = 30;
			}
			else
			{
				if(good <= 35)
				{
					sol[0] = 0.985;
					sol[1] = 0.932;
					sol[2] = 30;
					sol[3] = 35;
				}
				else
				{
					if(good <= 40)
					{
						sol[0] = 0.932;
						sol[1] = 0.869;
						sol[2] = 35;
						sol[3] = 40;
					}
					else
					{
						if(good <= 45)
						{
							sol[0] = 0.869;
							sol[1] = 0.825;
							sol[2] = 40;
							sol[3] = 45;
						}
						else
						{
							if(good <= 50)
							{
								sol[0] = 0.825;
								sol[1] = 0.787;
								sol[2] = 45;
								sol[3] = 50;
							}
							else
							{
								if(good <= 60)
								{
									sol[0] = 0.787;
									sol[1] = 0.723;
									sol[2] = 50;
									sol[3] = 60;
								}
								else
								{
									if(good <= 70)
									{
										sol[0] = 0.723;
										sol[1] = 0.673;
										sol[2] = 60;
										sol[3] = 70;
									}
									else
									{
										if(good <= 80)
										{
											sol[0] = 0.673;
											sol[1] = 0.631;
											sol[2] = 70;
											sol[3] = 80;
										}
										else
										{
											if(good <= 90)
											{
												sol[0] = 0.631;
												sol[1] = 0.596;
												sol[2] = 80;
												sol[3] = 90;
											}
											else
											{
												if(good <= 100)
												{
													sol[0] = 0.596;
													sol[1] = 0.567;
													sol[2] = 90;
													sol[3] = 100;
												}
												else
												{
													if(good <= 125)
													{
														sol[0] = 0.567;
														sol[1] = 0.508;
														sol[2] = 100;
														sol[3] = 125;
													}
													else
													{
														if(good <= 150)
														{
															sol[0] = 0.508;
															sol[1] = 0.464;
															sol[2] = 125;
															sol[3] = 150;
														}
														else
														{
															if(good <= 175)
															{
																sol[0] = 0.464;
																sol[1] = 0.430;
																sol[2] = 150;
																sol[3] = 175;
															}
															else
															{
																if(good <= 200)
																{
																	sol[0] = 0.430;
																	sol[1] = 0.403;
																	sol[2] = 175;
																	sol[3] = 200;
																}
																else
																{
																	if(good <= 250)
																	{
																		sol[0] = 0.403;
																		sol[1] = 0.360;
																		sol[2] = 200;
																		sol[3] = 250;
																	}
																	else
																	{
																		if(good <= 300)
																		{
																			sol[0] = 0.360;
																			sol[1] = 0.329;
																			sol[2] = 250;
																			sol[3] = 300;
																		}
																		else
																		{
																			if(good <= 400)
																			{
																				sol[0] = 0.329;
																				sol[1] = 0.285;
																				sol[2] = 300;
																				sol[3] = 400;
																			}
																			else
																			{
																				if(good <= 500)
																				{
																					sol[0] = 0.285;
																					sol[1] = 0.255;
																					sol[2] = 400;
																					sol[3] = 500;
																				}
																				else
																				{
																					if(good <= 750)
																					{
																						sol[0] = 0.255;
																						sol[1] = 0.208;
																						sol[2] = 500;
																						sol[3] = 750;
																					}
																					else
																					{
																						if(good <= 1000)
																						{
																							sol[0] = 0.208;
																							sol[1] = 0.180;
																							sol[2] = 750;
																							sol[3] = 1000;
																						}
																						else
																						{
																							sol[0] = 0.0;
																							sol[1] = 0.0;
																							sol[2] = 1.0;
																							sol[3] = 1.0;
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return sol;
		}

		internal static double[] Kurt95(int good)
		{
			// solHigh holds {lower value at n1, lower value at n2, upper value at n1, upper value
			// at n2, n1, n2} for the bracket n1 to n2 containing good. The method then
			// interpolates both values at good, unlike Skew95. The brackets widen with size, the
			// last running from 2000 to 5000.
			double[] solHigh = new double[6];
  			if(good <= 30)
			{
				solHigh[0] = -1.09;
				solHigh[1] = -1.02;
				solHigh[2] =  1.16;
				solHigh[3] =  1.11;
				solHigh[4] =    25;
				solHigh[5] =    30;
			}
			else
			{
				if(good <= 40)
				{
					solHigh[0] = -1.02;
					solHigh[1] = -0.93;
					solHigh[2] =  1.11;
					solHigh[3] =  1.06;
					solHigh[4] =    30;
					solHigh[5] =    40;
				}
				else
				{
					if(good <= 50)
					{
						solHigh[0] = -0.93;
						solHigh[1] = -0.85;
						solHigh[2] =  1.06;
						solHigh[3] =  0.99;
						solHigh[4] =    40;
						solHigh[5] =    50;
					}
					else
					{
						if(good <= 75)
						{
							solHigh[0] = -0.85;
							solHigh[1] = -0.73;
							solHigh[2] =  0.99;
							solHigh[3] =  0.87;
							solHigh[4] =    50;
							solHigh[5] =    75;
						}
						else
						{
							if(good <= 100)
							{
								solHigh[0] = -0.73;
								solHigh[1] = -0.65;
								solHigh[2] =  0.87;
								solHigh[3] =  0.77;
								solHigh[4] =    75;
								solHigh[5] =   100;
							}
							else
							{
								if(good <= 125)
								{
									solHigh[0] = -0.65;
									solHigh[1] = -0.60;
									solHigh[2] =  0.77;
									solHigh[3] =  0.71;
									solHigh[4] =   100;
									solHigh[5] =   125;
								}
								else
								{
									if(good <= 150)
									{
										solHigh[0] = -0.60;
										solHigh[1] = -0.55;
										solHigh[2] =  0.71;
										solHigh[3] =  0.65;
										solHigh[4] =   125;
										solHigh[5] =   150;
									}
									else
									{
										if(good <= 200)
										{
											solHigh[0] = -0.55;
											solHigh[1] = -0.49;
											solHigh[2] =  0.65;
											solHigh[3] =  0.57;
											solHigh[4] =   150;
											solHigh[5] =   200;
										}
										else
										{
											if(good <= 250)
											{
												solHigh[0] = -0.49;
												solHigh[1] = -0.45;
												solHigh[2] =  0.57;
												solHigh[3] =  0.52;
												solHigh[4] =   200;
												solHigh[5] =   250;
											}
											else
											{
												if(good <= 300)
												{
													solHigh[0] = -0.45;
													solHigh[1] = -0.41;
													solHigh[2] =  0.52;
													solHigh[3] =  0.47;
													solHigh[4] =   250;
													solHigh[5] =   300;
												}
												else
												{
													if(good <= 500)
													{
														solHigh[0] = -0.41;
														solHigh[1] = -0.33;
														solHigh[2] =  0.47;
														solHigh[3] =  0.37;
														solHigh[4] =   300;
														solHigh[5] =   500;
													}
													else
													{
														if(good <= 1000)
														{
															solHigh[0] = -0.33;
															solHigh[1] = -0.24;
															solHigh[2] =  0.37;
															solHigh[3] =  0.26;
															solHigh[4] =   500;
															solHigh[5] =  1000;
														}
														else
														{
															if(good <= 2000)
															{
																solHigh[0] = -0.24;
																solHigh[1] = -0.17;
																solHigh[2] =  0.26;
																solHigh[3] =  0.18;
																solHigh[4] =  1000;
																solHigh[5] =  2000;
															}
															else
															{
																if(good <= 5000)
																{
																	solHigh[0] = -0.17;
																	solHigh[1] = -0.11;
																	solHigh[2] =  0.18;
																	solHigh[3] =  0.12;
																	solHigh[4] =  2000;
																	solHigh[5] =  5000;
																}
																else
																{
																	solHigh[0] =  0.00;
																	solHigh[1] =  0.00;
																	solHigh[2] =  0.00;
																	solHigh[3] =  0.00;
																	solHigh[4] =     1;
																	solHigh[5] =     1;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			double[] solLow = new double[2];
			// frac is the distance from good to n2 as a share of the bracket, and each result
			// moves from its n2 value toward its n1 value by that share. For good = 45 in the
			// 40-to-50 bracket, frac = 0.5, giving -0.85 - 0.08 · 0.5 = -0.89 and 0.99 + 0.07 ·
			// 0.5 = 1.025. Below 25, frac exceeds 1 and the line runs past the 25 value: good = 20
			// gives frac = 2 and -1.16.
			double frac = (solHigh[5]-(double)good)/(solHigh[5]-solHigh[4]);
			solLow[0] = solHigh[1]-(solHigh[1]-solHigh[0])*frac;
			solLow[1] = solHigh[3]-(solHigh[3]-solHigh[2])*frac;
			return solLow;
		}

		internal static double[] Kurt99(int good)
		{
			// Same brackets and interpolation as Kurt95, with a separate table of values.
			double[] solHigh = new double[6];
			if(good <= 30)
			{
				solHigh[0] = -1.28;
				solHigh[1] = -1.21;
				solHigh[2] =  2.30;
				solHigh[3] =  2.21;
				solHigh[4] =    25;
				solHigh[5] =    30;
			}
			else
			{
				if(good <= 40)
				{
					solHigh[0] = -1.21;
					solHigh[1] = -1.11;
					solHigh[2] =  2.21;
					solHigh[3] =  2.04;
					solHigh[4] =    30;
					solHigh[5] =    40;
				}
				else
				{
					if(good <= 50)
					{
						solHigh[0] = -1.11;
						solHigh[1] = -1.05;
						solHigh[2] =  2.04;
						solHigh[3] =  1.88;
						solHigh[4] =    40;
						solHigh[5] =    50;
					}
					else
					{
						if(good <= 75)
						{
							solHigh[0] = -1.05;
							solHigh[1] = -0.93;
							solHigh[2] =  1.88;
							solHigh[3] =  1.59;
							solHigh[4] =    50;
							solHigh[5] =    75;
						}
						else
						{
							if(good <= 100)
							{
								solHigh[0] = -0.93;
								solHigh[1] = -0.82;
								solHigh[2] =  1.59;
								solHigh[3] =  1.39;
								solHigh[4] =    75;
								solHigh[5] =   100;
							}
							else
							{
								if(good <= 125)
								{
									solHigh[0] = -0.82;
									solHigh[1] = -0.76;
									solHigh[2] =  1.39;
									solHigh[3] =  1.24;
									solHigh[4] =   100;
									solHigh[5] =   125;
								}
								else
								{
									if(good <= 150)
									{
										solHigh[0] = -0.76;
										solHigh[1] = -0.71;
										solHigh[2] =  1.24;
										solHigh[3] =  1.13;
										solHigh[4] =   125;
										solHigh[5] =   150;
									}
									else
									{
										if(good <= 200)
										{
											solHigh[0] = -0.71;
											solHigh[1] = -0.63;
											solHigh[2] =  1.13;
											solHigh[3] =  0.98;
											solHigh[4] =   150;
											solHigh[5] =   200;
										}
										else
										{
											if(good <= 250)
											{
												solHigh[0] = -0.63;
												solHigh[1] = -0.58;
												solHigh[2] =  0.98;
												solHigh[3] =  0.87;
												solHigh[4] =   200;
												solHigh[5] =   250;
											}
											else
											{
												if(good <= 300)
												{
													solHigh[0] = -0.58;
													solHigh[1] = -0.54;
													solHigh[2] =  0.87;
													solHigh[3] =  0.79;
													solHigh[4] =   250;
													solHigh[5] =   300;
												}
												else
												{
													if(good <= 500)
													{
														solHigh[0] = -0.54;
														solHigh[1] = -0.43;
														solHigh[2] =  0.79;
														solHigh[3] =  0.60;
														solHigh[4] =   300;
														solHigh[5] =   500;
													}
													else
													{
														if(good <= 1000)
														{
															solHigh[0] = -0.43;
															solHigh[1] = -0.32;
															solHigh[2] =  0.60;
															solHigh[3] =  0.41;
															solHigh[4] =   500;
															solHigh[5] =  1000;
														}
														else
														{
															if(good <= 2000)
															{
																solHigh[0] = -0.32;
																solHigh[1] = -0.23;
																solHigh[2] =  0.41;
																solHigh[3] =  0.28;
																solHigh[4] =  1000;
																solHigh[5] =  2000;
															}
															else
															{
																if(good <= 5000)
																{
																	solHigh[0] = -0.23;
																	solHigh[1] = -0.15;
																	solHigh[2] =  0.28;
																	solHigh[3] =  0.17;
																	solHigh[4] =  2000;
																	solHigh[5] =  5000;
																}
																else
																{
																	solHigh[0] =  0.0;
																	solHigh[1] =  0.0;
																	solHigh[2] =  0.0;
																	solHigh[3] =  0.0;
																	solHigh[4] =    1;
																	solHigh[5] =    1;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			double[] solLow = new double[2];
			double frac = (solHigh[5]-(double)good)/(solHigh[5]-solHigh[4]);
			solLow[0] = solHigh[1]-(solHigh[1]-solHigh[0])*frac;
			solLow[1] = solHigh[3]-(solHigh[3]-solHigh[2])*frac;
			return solLow;
		}

		internal static double ChkZArea(double z)
		{
			// Returns the percentage of normal area above z. A positive z gets the tabulated upper
			// tail directly. A negative z is looked up at |z| and complemented, so -1.0 gives (1 -
			// 0.1587) · 100 = 84.13. z = 0 returns 50.
			bool neg = (z < 0);
			if(neg)
				z = Math.Abs(z);

			if(z == 0.0)
			{
				return 0.50*100.0;
			}

			int idx = zMap(z);
			double val;
			
			// idx 33 means |z| is at least 4: the result is 0 above a positive z and 100 above a
			// negative one.
			if(idx == 33)
			{
				if(neg)
				{
					val = 1.0;	// by convention
				}
				else
					val = 0.0;
			}
			else
			{
				// Interpolates linearly between the grid entries on either side of z, using the
				// fractional part of 10z. z = 1.25 maps to idx 13, blends 0.1151 and 0.0968
				// halfway to 0.10595 and returns 10.595.
				double myDif = zArea(idx-1) - zArea(idx);
				double myFrac = (z * 10) - Convert.ToDouble(Math.Floor(z * 10));
				
				val = zArea(idx-1) - myFrac * myDif;
				if(neg)
				{
					val = Math.Abs(1.0 - val);
				}
			}
			return val*100.0;
		}

		private static double zArea(int ctr)
		{
			// Upper-tail areas at z = 0.0, 0.1, up to 3.0 for indexes 0 to 30. Index 31 serves the
			// 3.5 grid point, and any higher index returns the smallest value.
			switch(ctr)
			{
				case  0 : return 0.5000;
				case  1 : return 0.4602;
				case  2 : return 0.4207;
				case  3 : return 0.3821;
				case  4 : return 0.3446;
				case  5 : return 0.3085;
				case  6 : return 0.2743;
				case  7 : return 0.2420;
				case  8 : return 0.2119;
				case  9 : return 0.1841;
				case 10 : return 0.1587;
				case 11 : return 0.1357;
				case 12 : return 0.1151;
				case 13 : return 0.0968;
				case 14 : return 0.0808;
				case 15 : return 0.0668;
				case 16 : return 0.0548;
				case 17 : return 0.0446;
				case 18 : return 0.0359;
				case 19 : return 0.0287;
				case 20 : return 0.0228;
				case 21 : return 0.0179;
				case 22 : return 0.0139;
				case 23 : return 0.0107;
				case 24 : return 0.0082;
				case 25 : return 0.0062;
				case 26 : return 0.0047;
				case 27 : return 0.0035;
				case 28 : return 0.0026;
				case 29 : return 0.0019;
				case 30 : return 0.00135;
				case 31 : return 0.00023;
				default : return 0.00003;
			}
		}

		private static int zMap(double z)
		{
			// Returns one more than the index of the largest grid point not above z, where the
			// grid is 0.1 · i for i up to 30 and 3.5 for i = 31. So z = 1.25 yields 13, z = 3.7
			// yields 32, and 4 or above yields 33.
			if(z >= 4.0)
				return 33;
			else
			{
				double val;
				for(int i = 31; i >= 0; i--)
				{
					if(i == 31)
					{
						val = 3.5;
					}
					else
						val = i * 0.1;

					if(z >= val)
					{
						return i + 1;
					}
				}
			}

			return 0;
		}

		internal static double ChiVal(int idx, int p)
		{
			// p selects the table: 10 and 1 each pick their own, and any other value uses the p =
			// 5 table. idx is degrees of freedom minus one, so idx 0 reads the 1-degree entry and
			// idx 30 computes 31 degrees.
			if(p == 10)
				return chi10(idx);
			else if(p == 1)
				return chi1(idx);
			else
				return chi5(idx);
		}

		private static double chi5(int idx)
		{
			// Tabulated for 1 to 30 degrees of freedom; any idx beyond the table goes to calcChi
			// with idx + 1 degrees.
			switch(idx)
			{
				case  0: return 3.841;
				case  1: return 5.991;
				case  2: return 7.815;
				case  3: return 9.488;
				case  4: return 11.071;
				case  5: return 12.592;
				case  6: return 14.067;
				case  7: return 15.507;
				case  8: return 16.919;
				case  9: return 18.307;
				case 10: return 19.675;
				case 11: return 21.026;
				case 12: return 22.362;
				case 13: return 23.685;
				case 14: return 24.996;
				case 15: return 26.296;
				case 16: return 27.587;
				case 17: return 28.869;
				case 18: return 30.144;
				case 19: return 31.410;
				case 20: return 32.671;
				case 21: return 33.924;
				case 22: return 35.172;
				case 23: return 36.415;
				case 24: return 37.652;
				case 25: return 38.885;
				case 26: return 40.113;
				case 27: return 41.337;
				case 28: return 42.557;
				case 29: return 43.773;
				default:
					return calcChi(Convert.ToDouble(idx+1), 5);
			}
		}

		private static double chi10(int idx)
		{
			// Same layout as chi5, with its own values and the p = 10 branch of calcChi.
			switch(idx)
			{
				case  0: return  2.706;
				case  1: return  4.605;
				case  2: return  6.251;
				case  3: return  7.779;
				case  4: return  9.236;
				case  5: return 10.645;
				case  6: return 12.017;
				case  7: return 13.362;
				case  8: return 14.684;
				case  9: return 15.987;
				case 10: return 17.275;
				case 11: return 18.549;
				case 12: return 19.812;
				case 13: return 21.064;
				case 14: return 22.307;
				case 15: return 23.542;
				case 16: return 24.769;
				case 17: return 25.989;
				case 18: return 27.204;
				case 19: return 28.412;
				case 20: return 29.615;
				case 21: return 30.813;
				case 22: return 32.007;
				case 23: return 33.196;
				case 24: return 34.382;
				case 25: return 35.563;
				case 26: return 36.741;
				case 27: return 37.916;
				case 28: return 39.087;
				case 29: return 40.256;
				default:
					return calcChi(Convert.ToDouble(idx+1), 10);
			}
		}

		private static double chi1(int idx)
		{
			// Same layout as chi5, with its own values and the p = 1 branch of calcChi.
			switch(idx)
			{
				case  0: return  6.635;
				case  1: return  9.210;
				case  2: return 11.345;
				case  3: return 13.277;
				case  4: return 15.086;
				case  5: return 16.812;
				case  6: return 18.475;
				case  7: return 20.090;
				case  8: return 21.666;
				case  9: return 23.209;
				case 10: return 24.725;
				case 11: return 26.217;
				case 12: return 27.688;
				case 13: return 29.141;
				case 14: return 30.578;
				case 15: return 32.000;
				case 16: return 33.409;
				case 17: return 34.805;
				case 18: return 36.191;
				case 19: return 37.566;
				case 20: return 38.932;
				case 21: return 40.289;
				case 22: return 41.638;
				case 23: return 42.980;
				case 24: return 44.314;
				case 25: return 45.642;
				case 26: return 46.963;
				case 27: return 48.278;
				case 28: return 49.588;
				case 29: return 50.892;
				default:
					return calcChi(Convert.ToDouble(idx+1), 1);
			}
		}

		private static double calcChi(double df, int p)
		{
			// Wilson–Hilferty form df · (1 - 2 / (9df) + zed · sqrt(2 / (9df)))³, with zed a
			// per-level constant nudged by adj · 60 / df. For df = 31 at the default level, adj
			// becomes about -0.00058, zed about 1.64543, and the result about 44.985.
			double zed = 1.64485;
			double adj = -0.0003;
			if(p == 1)
			{
				zed = 2.32635;
				adj = 0.0012;
			}
			else if(p == 10)
			{
				zed = 1.28155;
				adj = -0.00054;
			}

			adj *= (60.0/df);
			zed -= adj;
			double tmp = 2.0 / (9.0 * df);
			return df * Math.Pow((1 - tmp + zed * Math.Sqrt(tmp)), 3);
		}

		internal static int MaxCells(int numPoints)
		{
			// Limits the number of histogram cells: 4 below three points, 60 from 225 points up,
			// and in between 4 times the integer from sqrt(n) + 0.5. Convert.ToInt32 rounds ties
			// to even, so n = 10 gives 3.66 → 4 and 16 cells, n = 16 gives 4.5 → 4, also 16, and n
			// = 100 gives 10.5 → 10 and 40.
			if(numPoints < 3)
			{
				return 4;
			}
			else
			{
				if(numPoints < 225)
				{
					int xSq = Convert.ToInt32(Math.Sqrt(Convert.ToDouble(numPoints)) + 0.5);
					return xSq * 4;
				}
				else
				{
					return 60;
				}
			}
		}

		internal static void Scale(ref double min, ref double max, out double cellWidth, out int numCells, int maxCells)
		{
			// Picks a round cell width near the span divided by maxCells, snaps min down to a
			// multiple of it and moves max to the first cell edge at or past the old max. For min
			// 3.2, max 9.7 and 16 cells, 6.5 / 16 = 0.40625 becomes 0.5, min becomes 3.0, max 10.0
			// and numCells 14. When min and max are tolerance-equal, the width comes from max
			// alone.
			if(DblEqual(min, max))
			{
				cellWidth = xInc(max / Convert.ToDouble(maxCells));
			}
			else
			{
				cellWidth = xInc((max - min) / Convert.ToDouble(maxCells));
			}
			min = Math.Floor(min / cellWidth) * cellWidth;
			numCells = 1;
			double myMax = min + cellWidth;
			// The cellWidth / 1000 slack keeps a tiny floating-point shortfall from adding an
			// extra cell; numCells is at least 1.
			while(max - myMax > cellWidth / 1000.0)
			{
				myMax += cellWidth;
				numCells += 1;
			}
			max = myMax;
		}

		private static double xInc(double val)
		{
			// Splits val into a five-decimal mantissa and an exponent through the E format, raises
			// the mantissa to the next of 1, 2, 5 or 10 and rebuilds the number from text. So
			// 0.40625 becomes 5E-001 = 0.5 and 0.123 becomes 0.2, while a mantissa of exactly 1, 2
			// or 5 is kept.
			string expoStr = val.ToString("0.00000E+000");
			int expoIndex = expoStr.IndexOf('E');
			double mant = Convert.ToDouble(expoStr.Substring(0, expoIndex));
			if(mant > 5)
			{
				mant = 10.0;
			}
			else if(mant > 2)
			{
				mant = 5.0;
			}
			else if(mant > 1)
			{
				mant = 2.0;
			}
			else
			{
				mant = 1.0;
			}
			return Convert.ToDouble(mant.ToString() + expoStr.Substring(expoIndex));
		}
		
		#endregion

		#region The (B,C,F) Bit-o-extra tests

		public static bool BitIsSet(int number, int powerOf2)
		{
			// True only when every bit in the mask is set, so BitIsSet(6, 2) is true and
			// BitIsSet(6, 3) is false; a zero mask always gives true.
			int boost = number & powerOf2;
			return (boost == powerOf2);
		}

		public static bool BitIsSet(long number, long powerOf2)
		{
			long boost = number & powerOf2;
			return (boost == powerOf2);
		}

		public static bool AnyBitIsSet(long number, long number2)
		{
			// True when the AND of the two values is greater than zero, so AnyBitIsSet(6, 3) is
			// true and AnyBitIsSet(6, 1) is false.
			long boost = number & number2;
			return (boost > 0);
		}

		public static bool AnyBitIsSet(int number, int number2)
		{
			int boost = number & number2;
			return (boost > 0);
		}
		#endregion

		#region statistics
		public static double Sentinel()
		{
			// Lies inside the band IsSentinel tests; FormatDbl prints it as NONE and
			// FormatDblAsDbl turns it into null.
			return -1.6e+98;
		}

		public static double TTest(double tVal, double df)
		{
			// Returns the one-tailed probability of exceeding |tVal| under Student's t, and 1 for
			// fewer than one degree of freedom. The angle θ = atan(|t| / sqrt(df)) feeds closed
			// forms: one degree uses (1 - θ / (π/2)) / 2, odd degrees add a cosine series to θ,
			// and even degrees use sin θ times a series.
			if(df < 1.0)
				return 1.0;
			
			double altAngle = System.Math.Atan(System.Math.Abs(tVal) / System.Math.Sqrt(df));

			double pidiv2 = System.Math.PI/2.0;

			if(df == 1.0)
			{
				return (1.0 - altAngle / pidiv2) / 2.0;
			}
			else
			{
				double sinT = System.Math.Sin(altAngle);
				double cosT = System.Math.Cos(altAngle);
				// df % 2 equals 1 only for odd whole numbers; every other df, fractions included,
				// takes the even formula. For t = 2 and df = 2, θ ≈ 0.95532, sin θ ≈ 0.8165, the
				// series is 1, and the result is (1 - 0.8165) / 2 ≈ 0.0918.
				if(df % 2.0 == 1.0)
					return ((1.0 - (altAngle + sinT * cosT * loopT(cosT * cosT, 2.0, df))/ pidiv2)/ 2.0);
				else
					return ((1.0 - sinT * loopT(cosT * cosT, 1.0, df))/ 2.0);
			}
		}

		private static double loopT(double val, double start, double df)
		{
			// Sums 1 plus terms that each multiply the previous one by val · i / (i + 1), with i
			// stepping by 2 from start while i ≤ df - 3. When df is below start + 3 the sum stays
			// 1.
			double z = 1.0;
			double w = 1.0;
			double i = start;

			while(i <= df - 3)
			{
				z *= (val * i / (i + 1));
				w += z;
				i += 2;
			}

			return w;
		}

		public static double FTest(double fVal, double dfN, double dfD)
		{
			// Upper-tail probability of the F distribution; non-positive degrees or an F of at
			// most 1e-10 return 1. An even numerator uses the even series directly. An odd
			// numerator with an even denominator swaps the degrees and inverts F so that series
			// applies. When both are odd, fTestL504 is used.
			if(dfN > 0.01 && dfD > 0.01 && fVal > 1E-10)
			{
				if(dfN % 2.0 == 0)
				{
					return fTestL401(fVal, dfN, dfD, false);
				}
				else
				{
					if(dfD % 2.0 == 0)
					{
						return fTestL401(1.0/fVal, dfD, dfN, true);
					}
					else
					{
						return fTestL504(fVal, dfN, dfD);
					}
				}
			}
			else
				return 1.0;
		}

		private static double fTestL504(double fVal, double dfN, double dfD)
		{
			// Works with r = dfN·F / (dfN·F + dfD). The start value 1 - (2/π)·atan(sqrt(r / (1 -
			// r))) is the answer for one and one degrees; a series in the denominator degrees is
			// then subtracted and one in the numerator degrees added. Terms are built as logs and
			// exponentiated only when above -78.4. With dfN = dfD = 1 and F = 1, r = 0.5, the
			// arctangent is π/4 and the result is 0.5.
			double rF = dfN * fVal / (dfN * fVal + dfD);
			double rootR = Math.Sqrt(rF);
			double rootLogR = Math.Log(rootR);
			double logR;
			double ret;
			// When r rounds to 1, logR is set to -1E30 and the start value to 1E-30 instead of
			// taking the logarithm of zero.
			if(rootR == 1)
			{
				logR = -1E30;
				ret = 1E-30;
			}
			else
			{
				logR = Math.Log(Math.Sqrt(1 - rF));
				ret = 1.0 - 2.0 * System.Math.Atan(rootR / System.Math.Sqrt(-rootR * rootR + 1.0)) / System.Math.PI;
			}

			double conKj;
			double j = 0;
			double log2;
			if(dfD != 1.0)
			{
				conKj = Math.Log(2.0 * rootR / System.Math.PI);
				ret -= Math.Exp(conKj + logR);

				if(dfD != 3.0)
				{
					// Each pass adds log(2i / (2i + 1)) to j, so the log of the next coefficient
					// grows incrementally rather than being recomputed.
					for(int i = 1; i <= System.Math.Truncate((dfD - 3.0) / 2.0); i++)
					{
						rF = 2.0 * i + 1.0;
						j += Math.Log((rF - 1.0) / rF);

						log2 = j + logR * rF + conKj;
						if(log2 > -78.4)
						{
							ret -= Math.Exp(log2);
						}
					}
				}
			}

			if(dfN != 1.0)
			{
				// The numerator series starts from the final j of the denominator loop, so the two
				// blocks must run in this order.
				conKj = j;
				if(dfD > 1.0)
				{
					conKj += Math.Log(dfD - 1.0);
				}
				conKj += Math.Log(2.0 / System.Math.PI) + rootLogR + logR * dfD;

				if(conKj > -78.4)
				{
					ret += Math.Exp(conKj);
				}

				if(dfN != 3.0)
				{
					j = 0.0;
					for(int kj = 1; kj <= System.Math.Truncate((dfN - 3.0) / 2.0); kj++)
					{
						rF = kj * 2.0 + 1.0;
						j += Math.Log((dfD + rF - 2.0)/ rF);

						log2 = j + rootLogR * (rF - 1.0) + conKj;

						if(log2 > -78.4)
						{
							ret += Math.Exp(log2);
						}
					}
				}
			}

			return ret;
		}

		private static double fTestL401(double fVal, double dfN, double dfD, bool rInv)
		{
			double evenR, evenLogR;
			double ret = 0;

			// With x = dfN·F / (dfN·F + dfD), the first term is (1 - x)^(dfD / 2), kept as its log
			// in evenR. Term i multiplies the previous one by (dfD + 2i - 2) / (2i) · x,
			// accumulated as a log in increment. For dfN = 2, dfD = 10 and F = 4.10, x ≈ 0.45055
			// and the result is 0.54945^5 ≈ 0.0501.
			double rF = dfN * fVal / (dfN * fVal + dfD);
			evenLogR = Math.Log(rF);
			evenR = Math.Log(1.0 - rF) * dfD / 2.0;

			if(evenR > -78.4)
			{
				ret = Math.Exp(evenR);
			}

			if(dfN != 2.0)
			{
				double increment = 0.0;
				for(int i = 1; i <= Math.Truncate(dfN / 2.0 - 1.0); i++)
				{
					rF = 2.0 * i;
					increment += (Math.Log(dfD + rF - 2.0) - Math.Log(rF) + evenLogR);
					if(increment + evenR > -78.4)
					{
						ret += Math.Exp(increment + evenR);
					}
				}
				// rInv marks the swapped call from FTest; inside this branch the sum is replaced
				// by its complement.
				if(rInv)
				{
					ret = 1.0 - ret;
				}
			}

			return ret;
		}
		#endregion

		#region utility applications
		public static string FormatDbl(double dbl, int num, bool useExpo, int expo)
		{
			// The sentinel prints as NONE. num sets the decimal places of the pattern: 0 gives "0"
			// and 2 gives "0.00", both formatted with the current culture.
			if(IsSentinel(dbl))
				return "NONE";

			string fmtStr = string.Empty;
			if(num == 0)
				fmtStr = "0";
			else
				fmtStr = "0." + new string('0', num);

			if(useExpo && expo != 0)
			{
				// Scales by 10^-expo, then appends E and the exponent, so 12340 with num 1 and
				// expo 3 prints 12.3E3; a zero expo formats the value unscaled.
				return (dbl * Math.Pow(10.0, -Convert.ToDouble(expo))).ToString(fmtStr) + "E" + expo.ToString();
			}
			else
				return dbl.ToString(fmtStr);
		}

		public static double? FormatDblAsDbl(double? dbl, int num)
		{
			// dbl is a double?, so this calls the object overload of IsSentinel, which sees a
			// boxed double when a value is present; null fails that test and is caught by the
			// HasValue check. Rounding uses Math.Round's default midpoint-to-even rule.
			if(IsSentinel(dbl) || !dbl.HasValue)
				return null;
			else
				return Math.Round((double)dbl, num);
		}
		#endregion
	}
}
