/*
 * Shows a grid of OPC tag names with their current value and quality, re-read once a second by a
 * WinForms timer. ConnectDA and ConnectUA set connection fields on one shared OPCClient. AddTag,
 * ClearTags and ClearSelectedTag edit the watched list. RefreshTags reads each tag and updates or
 * appends its grid row by matching the name in the first column. lockObj guards the list and
 * client settings against the timer tick, and the timer first starts when a tag is added or the
 * list is cleared.
 */
using JalleRio.Scripting.Commands;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design.Support
{
    /// <summary>
    ///     UserControl that reads a list of tags from the OPC server every second
    ///     and displays them.
    /// </summary>
    public partial class OPCTagReader : UserControl, IDisposable
    {
        /// <summary>
        /// Created with a null argument. Its connection fields are filled in later by the Connect
        /// methods.
        /// </summary>
        readonly OPCClient opcClient = new OPCClient(null);
        readonly object lockObj = new object();
        List<string> tags = new List<string>();
        /// <summary>
        /// A WinForms timer, so Tick and the grid updates in RefreshTags run on the UI thread.
        /// </summary>
        readonly Timer timer = new Timer();

        /// <summary>
        /// Construct and intialize the user control.
        /// </summary>
        public OPCTagReader()
        {
            InitializeComponent();
            timer.Tick += (sender, e) => { lock (lockObj) { RefreshTags(); } };
            // The interval is 1000 ms, but the timer is not started here; AddTag or ClearTags
            // starts it.
            timer.Interval = 1000;
        }

        /// <summary>
        /// Stop and clean up.
        /// </summary>
        public void Dispose()
        {
            // Stops ticking before base disposal, so no refresh runs against a disposed grid.
            timer.Stop();
            base.Dispose();
        }

        /// <summary>
        /// Connect to OPC Data Access.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="progid"></param>
        public void ConnectDA(string host, string progid)
        {
            lock (lockObj)
            {
                opcClient.host = host;
                opcClient.progid = progid;
                opcClient.isunifiedarchitecture = false;
            }
        }

        /// <summary>
        /// Connect to OPC Unified Architecture.
        /// </summary>
        public void ConnectUA(string host, int? namespaceindex, string namespaceuri)
        {
            lock (lockObj)
            {
                opcClient.host = host;
                // A null namespace index is stored as 0, so ConnectUA(h, null, u) and ConnectUA(h,
                // 0, u) leave the same state.
                if (!namespaceindex.HasValue)
                {
                    opcClient.namespaceindex = 0;
                }
                else
                {
                    opcClient.namespaceindex = namespaceindex.Value;
                }
                opcClient.namespaceuri = namespaceuri;
                opcClient.isunifiedarchitecture = true;
            }
        }

        /// <summary>
        /// Add a tag to display.
        /// </summary>
        /// <param name="tagname"></param>
        public void AddTag(string tagname)
        {
            lock (lockObj)
            {
                // Duplicate names are ignored. Restarting the timer around the add puts the next
                // tick a full interval after it.
                if (!tags.Contains(tagname))
                {
                    timer.Stop();
                    tags.Add(tagname);
                    timer.Start();
                }
            }
            // Refreshes at once so the new row appears without waiting for a tick. This also runs
            // for a duplicate name.
            RefreshTags();
        }

        /// <summary>
        /// Clear the tag display.
        /// </summary>
        public void ClearTags()
        {
            lock (lockObj)
            {
                timer.Stop();
                // The list is replaced rather than emptied in place, and the rows are removed too,
                // so the next tick finds nothing to show.
                tags = new List<string>();
                tagView.Rows.Clear();
                timer.Start(); 
            }
        }

        /// <summary>
        /// Clear a selected tag from the display.
        /// </summary>
        /// <returns>The name of the tag that was cleared.</returns>
        public string ClearSelectedTag()
        {
            lock (lockObj)
            {
                // Handles only the first selected row. The grid's MultiSelect is off, so at most
                // one row can be selected.
                foreach (DataGridViewRow row in tagView.Rows)
                {
                    if (row.Selected)
                    {
                        var tagname = (string)row.Cells[0].Value;
                        tags.Remove(tagname);
                        // The grid is emptied and rebuilt from the remaining tags. Other rows
                        // reappear with freshly read values.
                        tagView.Rows.Clear();
                        RefreshTags();
                        return tagname;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Refresh all the tags and read values from the OPC server.
        /// </summary>
        public void RefreshTags()
        {
            if (tags == null)
            {
                return;
            }
            tagView.SuspendLayout();
            // The scroll offset is saved and restored around the updates so the view does not
            // jump.
            var scroll = tagView.AutoScrollOffset;
            foreach (var tag in tags)
            {
                // Each refresh makes one read per tag, in list order.
                var valeAndQuality = opcClient.readvalueandquality(tag);
                var found = false;
                // Every row whose first cell matches the tag is updated, not just the first match.
                foreach (DataGridViewRow row in tagView.Rows)
                {
                    // A List result supplies the value at index 0 and the quality at index 1. Any
                    // other result shows a blank value and quality -1.
                    var val = valeAndQuality as List;
                    if ((string)row.Cells[0].Value == tag)
                    {
                        if (val != null)
                        {
                            row.Cells[1].Value = val[0];
                            row.Cells[2].Value = val[1];
                        }
                        else
                        {
                            row.Cells[1].Value = "";
                            row.Cells[2].Value = -1;
                        }
                        found = true;
                    }
                }
                // A tag with no row yet, such as a newly added one, gets a new row appended at the
                // end of the grid.
                if (!found)
                {
                    var cells = new List<object>();
                    cells.Add(tag);
                    var val = valeAndQuality as List;
                    if (val != null)
                    {
                        cells.Add(val[0]);
                        cells.Add(val[1]);
                    }
                    else
                    {
                        cells.Add("");
                        cells.Add(-1);
                    }
                    tagView.Rows.Add(cells.ToArray());
                }
            }
            tagView.AutoScrollOffset = scroll;
            tagView.ResumeLayout();
        }
    }
}
