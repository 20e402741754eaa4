/*
 * Statistics table in which each addStatItem call appends one two-cell row, label then value, to
 * Data.
 */
using System.Collections.Generic;

namespace JalleRio.Charting.Models {
  public class StatList : DataTableModel {
    public void addStatItem(string label, string value) {
      Data.Add(new List<string>(new string[] { label, value }));
    }
  }
}
