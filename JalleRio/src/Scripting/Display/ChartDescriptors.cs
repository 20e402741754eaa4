/*
 * Describes chart content for display forms. Every chart is a BaseContainer of type Chart, so it
 * can sit in a pane's grid, and each subclass fixes ChartType. Line, bar and Pareto charts share
 * axis titles, X data, Y data series and Y-axis scaling fields.
 */
using System.Collections.Generic;
using System;

namespace JalleRio.Scripting.Display {
    public abstract class ChartDescriptor : BaseContainer {
        public readonly ChartDescriptType ChartType;

        public String Title;
        public string ChartSkin;

        public ChartDescriptor(ChartDescriptType charttype) : base(ContainerType.Chart) {
            ChartType = charttype;
        }
    }

    public abstract class LineBarScatterDescriptor : ChartDescriptor {
        public string XAxisTitle;
        public string YAxisTitle;
        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned, unlike
        /// YData.
        /// </summary>
        public List<Object> XData;
        public bool isNumericXLabel;
        public List<ChtDataSet> YData;
        public bool manualscaleyaxis;
        public double yscalelow;
        public double yscalehigh;

        public LineBarScatterDescriptor(ChartDescriptType ctype) : base(ctype) {
            YData = new List<ChtDataSet>();
        }

        public class ChtDataSet {
            public string Label;
            public List<Nullable<double>> Values;
        }
    }

    public class LineDescriptor : LineBarScatterDescriptor {
        public LineDescriptor()
            : base(ChartDescriptType.Line) {
        }
    }

    public class BarDescriptor : LineBarScatterDescriptor {
        public BarDescriptor()
            : base(ChartDescriptType.Bar) {
        }

        /// <summary>
        /// Lets ParetoDescriptor reuse all the bar fields while passing its own chart type up the
        /// chain.
        /// </summary>
        protected BarDescriptor(ChartDescriptType type)
            : base(type) {
        }
    }

    public class ParetoDescriptor : BarDescriptor {

        public ParetoDescriptor() :base(ChartDescriptType.Pareto)
        {
        }
    }

}
