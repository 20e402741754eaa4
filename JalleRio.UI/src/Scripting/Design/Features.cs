/*
 * Holds one feature entry of an import configuration, typed by two flags fixed in the
 * constructors: data or standard, and SPC or DMS. Each of the four concrete classes sets both
 * flags through its base constructor, so FileImportConfig can read IsData and IsSPC to choose
 * which subclass to build when reading and which to cast to when writing. All values are kept as
 * the strings read from the INI file.
 */
using JalleRio;
using System;
using System.Collections.Generic;

namespace JalleRio.Scripting.Design {
    public abstract class Feature {
        /// <summary>
        /// IsSPC and IsData are set only by the constructors, so they always match the concrete
        /// type; FileImportConfig.WriteToFile casts on them.
        /// </summary>
        public readonly bool IsSPC;
        public readonly bool IsData;
        public String Partno;
        public String Label;

        protected Feature(bool spc, bool data) {
            IsSPC = spc;
            IsData = data;
        }
    }

    public abstract class FeatureData : Feature {
        public String Datetime;
        /// <summary>
        /// Keyed by trace slot number; FileImportConfig fills it from keys trace1 to trace48 of the
        /// feature's section.
        /// </summary>
        public readonly Dictionary<int, String> Trace = new Dictionary<int, String>(); 

        protected FeatureData(bool spc) : base(spc, true) { }
    }

    public class FeatureDataSPC : FeatureData {
        public readonly List<String> Data = new List<string>();

        public FeatureDataSPC() : base(true) { }
    }

    public class FeatureDataDMS : FeatureData {
        public String Process;
        public readonly List<Defect> Defects = new List<Defect>();

        public FeatureDataDMS() : base(false) { }

        public class Defect {
            public String Name;
            /// <summary>
            /// Held as text, the same way it is read from and written to the file.
            /// </summary>
            public String Count;

            public Defect(String name, String count) {
                this.Name = name;
                this.Count = count;
            }
        }
    }

    public abstract class FeatureStd : Feature {
        protected FeatureStd(bool spc): base(spc, false) { }
    }

    public class FeatureStdSPC : FeatureStd {
        public String Description;
        public String SubgroupSize;
        public String NumDecs;
        public String Measunit;
        public String Exponent;
        public String RTChecks;
        public String UpperReasLimit;
        public String LowerReasLimit;
        public String TargetX;
        public String UpperSpec;
        public String LowerSpec;
        public String UpperIndLimit;
        public String LowerIndLimit;
        public String UpperGate;
        public String LowerGate;
        public String TargetR;
        public String UpperRangeGate;
        public String LowerRangeGate;

        public FeatureStdSPC() : base(true) { }
    }

    public class FeatureStdDMS : FeatureStd {
        public String Process;
        public String SampleSize;
        public String OpperPerUnit;
        public String CostPerUnit;
        public String UpperGate;
        public String LowerGate;

        public FeatureStdDMS() : base(false) { }
    }
}
