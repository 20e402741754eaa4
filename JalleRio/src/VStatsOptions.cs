/*
 * Holds the settings for one statistics run: a standard-definition map, retrieval values, a key
 * taken from the clock at creation, data-source flags, a calculation handler and three ECATCache
 * slots. LoadStdOverrides fills StandardInfo from an SPCStandard, replacing whatever it held
 * before.
 */
using JalleRio;
using JalleRio.Retrieval;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio
{
    public class VStatsOptions
    {
        public HSIMain Main;

        /// <summary>
        /// Loads the standard definition block
        /// </summary>
        public void LoadStdOverrides(SPCStandard std)
        {
            // Each VStdItem key appears once; a repeated key in this initializer would throw
            // ArgumentException when the method runs.
            var values = new Dictionary<VStdItem, Object>
            {
                { VStdItem.PARTNO, std.PartNo },
                { VStdItem.DESCRIPT, std.Description },
                { VStdItem.NUMDEC ,std.NumDecimals},
                { VStdItem.SUBSIZE ,std.SubGroupSize},
                { VStdItem.INDUS ,std.UpperSpec},
                { VStdItem.INDLS ,std.LowerSpec},
                { VStdItem.INDUG ,std.UpperIndLim},
                { VStdItem.INDLG ,std.LowerIndLim},
                { VStdItem.SUBUG ,std.UpperGate},
                { VStdItem.SUBLG ,std.LowerGate},
                { VStdItem.RNGUG ,std.UpperRangeGate},
                { VStdItem.RNGLG ,std.LowerRangeGate},
                { VStdItem.TARGETX ,std.TargetX},
                { VStdItem.TARGETR ,std.TargetR},
                { VStdItem.MEASUNIT ,std.MeasUnit},
                { VStdItem.DECONST ,std.DEConstant},
                { VStdItem.VFLAGS ,std.VFlags},
                { VStdItem.USEEXP ,std.UseExponent},
                { VStdItem.RTCHK ,std.RTChk}
            };

            // Keys become the enum member names, so VStdItem.PARTNO is stored as "PARTNO".
            // Assigning a new dictionary discards any earlier entries rather than merging with
            // them.
            StandardInfo = values.ToDictionary(x => x.Key.ToString(), y => y.Value);
        }

        public Dictionary<String, Object> RetrievalInfo = new Dictionary<string, object>();
        /// <summary>
        /// Starts empty, so readers get an empty map, not null, before LoadStdOverrides is called.
        /// </summary>
        public Dictionary<String, Object> StandardInfo = new Dictionary<string, object>();
        /// <summary>
        /// Computed once per instance when it is constructed, from the local clock's tick count.
        /// </summary>
        public String StatKey = DateTime.Now.Ticks.ToString();
        public bool IsExternalData = false;
        public bool IsBrushedData = false;
        public NNCalcEventHandler NNCalcEventHandler = null;
        public ECATCache Event = ECATCache.Empty;
        public ECATCache Cause = ECATCache.Empty;
        public ECATCache Action = ECATCache.Empty;
    }
}
