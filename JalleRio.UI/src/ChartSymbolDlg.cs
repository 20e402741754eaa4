using System;

namespace JalleRio
{
    /// <summary>
    /// Picks a chart marker symbol from a ChartSymbolListBox, which draws each symbol.
    /// </summary>
    public class ChartSymbolDlg : StyleListDlg
    {
        private readonly ChartSymbolListBox lstChartSymbol;

        public ChartSymbolDlg() : this(new ChartSymbolListBox()) { }

        private ChartSymbolDlg(ChartSymbolListBox list) : base(list, "ChartSymbolDlg", "Marker Type")
        {
            lstChartSymbol = list;
        }

        /// <summary>
        /// The selected marker number. Set it before showing to preselect.
        /// </summary>
        public int ChartSymbol
        {
            get { return lstChartSymbol.ChartSymbol; }
            set { lstChartSymbol.ChartSymbol = value; }
        }
    }
}
