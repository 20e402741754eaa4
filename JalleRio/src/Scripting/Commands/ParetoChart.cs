using JalleRio.Scripting.Base;
using JalleRio.Scripting.Display;
using System;
using System.Linq;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// This class contains methods to access the different properties of ParetoChart.  It also has methods to create
    /// the desired ParetoChart
    /// </summary>
    public class ParetoChart : BarChart
    {
        /// <summary>
        /// This is the constructor being set.  It calls the base constructor's parameters
        /// </summary>
        /// <param name="state">DEState</param>
        /// <param name="disp">DisplayCmd</param>
        public ParetoChart(DEState state, DisplayCmd disp)
            : base(state, disp)
        {
        }
    }

    /// <summary>
    /// This class contains methods to access the different properties of DisplayCmd.  Also, it has methods to add and
    /// set data, as well as the method to add the finished chart to the display
    /// </summary>
    public class BarChart : LineBarScatterChart<BarDescriptor>
    {
        /// <summary>
        /// This is the constructor for BarChart.  It calls the base constructor's parameters
        /// </summary>
        /// <param name="state">DEState</param>
        /// <param name="disp">DisplayCmd</param>
        public BarChart(DEState state, DisplayCmd disp)
            : base(state, disp)
        {
        }
    }

    /// <summary>
    /// This class contains methods to access the different properties of LineChart.  It also has methods to create
    /// the desired LineChart
    /// </summary>
    public class LineChart : LineBarScatterChart<LineDescriptor>
    {
        /// <summary>
        /// This is the constructor for LineChart.  It calls the base constructor's parameters
        /// </summary>
        /// <param name="state">DEState</param>
        /// <param name="disp">DisplayCmd</param>
        public LineChart(DEState state, DisplayCmd disp)
            : base(state, disp)
        {
        }
    }


    /// <summary>
    /// Shared axis, scaling and data handling for line, bar and scatter charts; each holds one
    /// descriptor of type T.
    /// </summary>
    public abstract class LineBarScatterChart<T> : ChartCommand<T>
        where T : LineBarScatterDescriptor, new()
    {
        public LineBarScatterChart(DEState state, DisplayCmd disp) : base(state, disp)
        {
        }

        /// <summary>
        /// This flag indicates whether or not the chart or graph should scale the y-axis number dynamically.
        /// </summary>
        public bool manualscaleyaxis
        {
            get { return descriptor.manualscaleyaxis; }
            set { descriptor.manualscaleyaxis = value; }
        }

        /// <summary>
        /// This value represents the initial value of the y-axis number.  Essentially, this sets how "tall" the y-
        /// axis should be.
        /// </summary>
        public double yscalelow
        {
            get { return descriptor.yscalelow; }
            set { descriptor.yscalelow = value; }
        }

        /// <summary>
        /// This value represents the maximum value of the y-axis number.  Essentially, this sets the highest value
        /// in the y-axis.  
        /// </summary>
        public double yscalehigh
        {
            get { return descriptor.yscalehigh; }
            set { descriptor.yscalehigh = value; }
        }

        /// <summary>
        /// This is the string value of the chart x-axis.  This could be an X of event values, or even time.
        /// </summary>
        public string xaxistitle
        {
            get { return descriptor.XAxisTitle; }
            set { descriptor.XAxisTitle = value; }
        }

        /// <summary>
        /// This is the string value of the chart y-axis.  This could be a count, or an average of values.
        /// </summary>
        public string yaxistitle
        {
            get { return descriptor.YAxisTitle; }
            set { descriptor.YAxisTitle = value; }
        }

        /// <summary>
        /// This method sets the x-axis of the chart.  It accepts a list of values, and a bool to let the system that
        /// the X axis is numeric.  This method is similar to the addydata() method (look at that for more comments).
        /// Should a list be given, it runs through the list and casts any numeric values to double (no strings).  If
        /// the bool is false, it converts all the items in the list as type string to be cast to object.
        /// </summary>
        /// <param name="data">List</param>
        /// <param name="isnumeric">Bool true/false</param>
        public void setxdata(IronPython.Runtime.PythonList data, bool isnumeric)
        {
            descriptor.isNumericXLabel = isnumeric;
            // Numeric mode rejects a null list or any item not numeric under isNumericType(x,
            // true); None counts as invalid here.
            if (isnumeric && (data == null || Enumerable.Count(data, (x => !DRANERELMath.isNumericType(x, true))) > 0))
            {
                // On error XData is left unchanged, while isNumericXLabel has already been updated
                // on the line above.
                WriteError("X Data must contain only valid numbers");
            }
            else if (isnumeric)
            {
                // Every item is turned into a double and then boxed, so XData holds doubles; [1,
                // 2.5] becomes [1.0, 2.5].
                descriptor.XData = Enumerable.ToList(Enumerable.Cast<object>(Enumerable.Select(data, x => Convert.ToDouble(x))));
            }
            else if (!isnumeric && (data == null || Enumerable.Count(data, (x => x == null)) > 0))
            {
                // Text mode allows any type but not None, because each item is turned into a
                // string with ToString.
                WriteError("X Data cannot contain None values.");
            }
            else
            {
                descriptor.XData = Enumerable.ToList(Enumerable.Cast<object>(Enumerable.Select(data, x => x.ToString())));
            }
        }

        /// <summary>
        /// This method adds a list of y-axis points to the descriptor's list of Y-axis values.  It sets the label
        /// and then the values of the list of values.  It checks that the passed list contains only numbers or
        /// None; otherwise WriteError is called.
        /// </summary>
        /// <param name="data">List</param>
        /// <param name="label">String</param>
        public void addydata(IronPython.Runtime.PythonList data, string label)
        {
            // None is allowed in Y data and becomes a gap; any other value that is not a number
            // rejects the whole list.
            if (data == null || Enumerable.Count(data, (x => x != null && !DRANERELMath.isNumericType(x, true))) > 0)
            {
                WriteError("Y Data must contain only valid numbers or None");
            }
            else
            {
                var dataset = new LineBarScatterDescriptor.ChtDataSet();
                dataset.Label = label;
                // [1, None, 3] becomes [1.0, null, 3.0] with one value per point, so the length
                // matches the X data.
                dataset.Values = Enumerable.ToList(Enumerable.Select(data, x => x == null ? default(double?) : Convert.ToDouble(x)));
                // Each call adds a new series; series build up until the chart is added or
                // cleared.
                descriptor.YData.Add(dataset);
            }
        }

        /// <summary>
        /// After a chart is created, or set, this method validates the chart
        /// </summary>
        /// <returns></returns>
        protected override bool TryValidateChart()
        {
            // setxdata must have succeeded before adding; XData stays null until then.
            if (descriptor.XData == null)
            {
                WriteError("No X-axis points have been set.");
                return false;
            }
            if (descriptor.YData.Count == 0)
            {
                WriteError("No Y-axis points have been added");
                return false;
            }
            foreach (var ydata in descriptor.YData)
            {
                // Every Y series needs one value per X point; for example 5 X labels with a
                // 4-value series fail.
                if (ydata.Values.Count != descriptor.XData.Count)
                {
                    WriteError("The number of x and y points must be equal.");
                    return false;
                }
            }
            return true;
        }
    }
}
