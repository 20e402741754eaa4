using JalleRio.Scripting.Display;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// This class contains the base methods allowing the user to create an specific chart.  This class
    /// controls all the properties available as well as the methods.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ChartCommand<T> : CommandBase where T : ChartDescriptor, new()
    {
        protected DisplayCmd disp;
        
        /// <summary>
        /// This is the constructor for the abstract class ChartCommand.  It initializes the descriptor, and
        /// sets the display to be used to add the chart to.
        /// </summary>
        /// <param name="state">DEState</param>
        /// <param name="disp">DisplayCmd</param>
        public ChartCommand(DEState state, DisplayCmd disp)
            : base(state)
        {
            // All chart commands share this display; charts are added to it by addtopane.
            this.disp = disp;
            this.descriptor = new T();
        }

        /// <summary>
        /// This represents the descriptor of each chart we are creating.  It can be BarDescriptor, ScatterDescriptor,
        /// or Line Descriptor.
        /// </summary>
        protected T descriptor { get; private set; }

        /// <summary>
        /// This method validates a chart.  If the chart fails validation, then a descriptive error is thrown using
        /// WriteError().  If it passes, proceed.
        /// </summary>
        /// <returns></returns>
        protected abstract bool TryValidateChart();

        /// <summary>
        /// Gets or sets the string value of the skin of the chart being created.  Included are the different skins,
        /// or themes.
        /// </summary>
        public string chartskin
        {
            get { return descriptor.ChartSkin; }
            set { descriptor.ChartSkin = value; }
        }

        /// <summary>
        /// This method creates a new ChartDescriptor representing a blank space.
        /// </summary>
        public void clear()
        {
            // Replaces the descriptor so the next chart starts empty; the descriptor already added
            // keeps its settings.
            this.descriptor = new T();
        }

        /// <summary>
        /// Gets or sets the value of the title of the chart.
        /// </summary>
        public string title
        {
            get { return descriptor.Title; }
            set { descriptor.Title = value; }
        }

        /// <summary>
        /// This method receives the parameters of row, column, height, and width, with a default value of 0.  The row
        /// and column are used to determine the position of the graph being added.  The height and width determines
        /// how tall and how wide the chart being made should be, respectively.
        /// </summary>
        /// <param name="index">Integer value.</param>
        /// <param name="row">Integer value.</param>
        /// <param name="column">Integer value.</param>
        /// <param name="height">Integer value.</param>
        /// <param name="width">Integer value.</param>
        public void addtopane(int index = 0, int row = 0, int column = 0, int height = 1, int width = 1)
        {
            // The layout is written only after validation passes, so a failed call leaves the
            // descriptor as it was for another try.
            if (TryValidateChart())
            {
                descriptor.row = row;
                descriptor.column = column;
                descriptor.height = height;
                descriptor.width = width;
                disp.addcntrl(descriptor, index);
                // Clearing after the add stops later changes to this command from altering the
                // chart already on the form.
                clear();
                return;
            }
            // If errors halt execution, the validation error has already been raised and this line
            // is not reached.
            WriteError("Chart was not added to display form.");
        }
    }
}
