/*
 * Hosts a chart built once from a ChartDescriptor, docked to fill the control, and returns that
 * descriptor as its container. It takes no user input, so UpdateContainer writes nothing and
 * GetError reports no error.
 */
using System.Windows.Forms;

using JalleRio.Scripting.Display.Charts;

using SelroVo;

namespace JalleRio.Scripting.Display
{
    public partial class ChartDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        ChartDescriptor descriptor;

        public ChartDisplay()
        {
            InitializeComponent();
        }

        public ChartDisplay(ChartDescriptor cd)
            : this()
        {
            // Configuration, data access and user come from Main when the control is constructed;
            // nothing here rebuilds the chart afterwards.
            ChartView c1 = ChartGenerator.BuildChart(cd, Main.Config(), Main.ADO(), Main.User());

            c1.Dock = DockStyle.Fill;

            Controls.Add(c1);

            this.descriptor = cd;
        }

        #region IContainerDisplay Members

        public void UpdateContainer()
        {
            
        }

        public string GetError()
        {
            return null;
        }

        public BaseContainer DispContainer
        {
            get { return descriptor; }
        }

        #endregion
    }

}
