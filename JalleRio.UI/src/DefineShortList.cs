using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
  /// <summary>
  /// This class is used for both the old Essential List and the DMS Critical list.
  /// </summary>
  public class DefineShortList
  {
    #region Data Members
    private MultiListDlg dlg;

    /// <summary>
    /// True if the list changed.
    /// </summary>
    private bool changed = false;
    #endregion Data Members

    #region Construction
    /// <summary>
    /// Shows the selection dialog immediately; spc chooses the SPC statistic labels and ShortStatSPC
    /// storage, otherwise the DMS ones.
    /// </summary>
    public DefineShortList(bool spc)
    {
      #region Get all stat labels for the source list.
      List<ListItem> all = new List<ListItem>();

      List<Tuple<int, string>> items;
      if (spc)
        items = Main.StatsLabels().AllSPCStatLabels();
      else // must be DMS Client
        items = Main.StatsLabels().AllDMSStatLabels();

      // Labels with empty text are left out of the source list.
      items.Where(x => x.Item2.Length > 0).ToList().ForEach(x => all.Add(new ListItem(x.Item2, x.Item1)));
      #endregion Get all stat labels for the source list.

      #region Get the available list.
      List<ListItem> available = new List<ListItem>();
      // The current short list; stats is also used below to test whether the saved contents
      // changed.
      var stats = Main.Config().ShortStatList(spc);

      string label;
      foreach (int stat in stats)
      {
        if (spc)
          label = Main.StatsLabels().LabelOrDefaultSPC(stat);
        else
          label = Main.StatsLabels().LabelOrDefaultDMS(stat);

        available.Add(new ListItem(label, stat));
      }
      #endregion Get the available list.

      // Show selection dialog
      dlg = new MultiListDlg(JalleRio.Properties.Resources.ShortStatsList, JalleRio.Properties.Resources.Statistics,
                              false, false, false, true, all, available, false, true, false);

      if (dlg.ShowDialog() == DialogResult.OK)
      {
        // Get the new available
        List<ListItem> newAvailable = dlg.SelectedItems();

        // See if the lists changed
        changed = (newAvailable.Count != available.Count) ? true : false;
        
        // With equal counts the new items are checked for membership only, so a reordering alone
        // is not seen as a change and is not saved.
        if (!changed)
        {
          // See if contents changed
          List<int> items2 = newAvailable.Select(x => (int)x.Data()).ToList() ;
          foreach (int index in items2)
          {
            if (!stats.Contains(index))
            {
              changed = true;
              break;
            }
          }
        }

        if (changed)
        {
          // Remove the old list
          CfgType t;
          if (spc)
            t = CfgType.ShortStatSPC;
          else
            t = CfgType.ShortStatDMS;

          // The whole stored type is removed before the new entries are written, so the saved list
          // contains exactly the new selection.
          Main.ConfigStorage.DeleteType(t);

          foreach (ListItem item in newAvailable)
          {
            if (spc)
            {
              int index = (int)item.Data();
              // Numbers of 1000 and above are stored with their label; lower numbers use the enum
              // member name as the stored text.
              if (index >= 1000)
                label = Main.StatsLabels().LabelOrDefaultSPC(index);
              else
                label = ((VStatItem)index).ToString();
            }
            else
            {
              int index = (int)item.Data();
              if (index >= 1000)
                label = Main.StatsLabels().LabelOrDefaultDMS(index);
              else
                label = ((DStatItem)index).ToString();
            }

            // The statistic number, as text, is the key of each stored entry.
            Main.ConfigStorage.Upsert(0, t, ((int)item.Data()).ToString(), label);
          }
        }

      } // End of do not cancel
    } // End of construction
    #endregion Construction

    #region Instance Functions
    /// <summary>
    /// Return bool if anything in the list changed.
    /// </summary>
    /// <returns></returns>
    public bool ChangedList()
    {
      return changed;
    }
    #endregion Instance Functions
  }
}
