using IronPython.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace JalleRio.Scripting.Commands {
    /// <summary>
    /// Excel-like aggregate functions for script lists.
    /// </summary>
    public class StatsHelpers {
        public StatsHelpers() {
        }

        /// <summary>
        /// Null and empty entries are skipped and not counted, so average of [2, null, 4] is 3. Any
        /// entry that is not numeric and does not parse as a double fails the whole sum.
        /// </summary>
        private bool Sum(IList<object> list, out double sum, out int count) { //This method throws out any non-computable values from calculations as needed
            sum = 0;
            count = 0; //Specifically, this returns the actual number of values that could successfully be calculated, not the total len of the parameter array
            if(list == null) {
                return false;
            }
            foreach(var o in list) {
                if (o == null || o.ToString().Length == 0) {
                    continue;
                }                    
                if(DRANERELMath.isNumericType(o, true)) {
                    sum += Convert.ToDouble(o);
                } else { //userdata and other values
                        double test;
                        if(double.TryParse(o.ToString(), out test)) {
                            sum += test;
                        } else { return false; }
                }
                count++;
            }
            return true;
        }

        public double? sum(IList<object> list) { //Finds the sum of a list
            double dblSum; int count;
            if(!Sum(list, out dblSum, out count)) {
                return null;
            }
            return dblSum; 
        }

        public double? average(IList<object> list) { //Finds the average a list
            double dblSum; int count;
            // Null for an empty list or one with only blank entries, which avoids a zero divisor.
            if(Sum(list, out dblSum, out count) && count > 0) {
                return dblSum / count;
            }
            return null;
        }

        /// <summary>
        /// A numeric value matches by numeric equality, so 2 and 2.0 count alike; null counts
        /// nulls; anything else compares by text.
        /// </summary>
        public int? count(IList<object> list, object value) { //Mimic of excel count() function - returns the number of values from list matching the value specified
            if(list == null) {
                return null;
            }
            double dblVal = 0;
            Func<object, bool> fn = (o) => {
                if(DRANERELMath.isNumericType(o, true)) {
                    return Convert.ToDouble(o) == dblVal;
                }
                return false;
            };
            if(DRANERELMath.isNumericType(value, true)) {
                dblVal = Convert.ToDouble(value);
                return list.Where(x => fn(x)).Count();
            } else if(value is null) {
                return list.Where(x => x is null).Count();
            } else {
                var strVal = value.ToString();
                return list.Where(x => x != null).Where(x => x.ToString() == strVal).Count();
            }
        }

        public int? countregex(IList<object> list, string regex) {
            if(list == null || string.IsNullOrEmpty(regex)) {
                return null; //This one behaves a little differently
            }
            // An invalid pattern throws from Regex.IsMatch rather than giving 0.
            return list.Where(x => x != null).Where(x => Regex.IsMatch(x.ToString(), regex)).Count(); //if it is unable to matchable, count will = 0
        }

        public int? unique(IList<object> list) { //Mimics excel's countunique() function
            if(list != null) {
                // Uses default equality, so 2 and 2.0 of different types count as two distinct
                // values.
                return list.Distinct().Count();
            }
            return null;
        }


    }
}
