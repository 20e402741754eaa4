namespace JalleRio
{
    /// <summary>
    /// The statistics report picker that the chart library shows when a chart needs a saved
    /// statistics list; implemented by the dialog in the UI library.
    /// </summary>
    public interface IStatReportDlg
    {
        /// <summary>Shows the picker; allowSetAll offers the "OK for all" choice. True on OK.</summary>
        bool ShowDialogOK(string title, bool allowSetAll);

        /// <summary>The chosen list, or null when nothing is selected.</summary>
        object Selected();

        /// <summary>True when the choice was confirmed for all remaining charts.</summary>
        bool OkForAll();
    }
}
