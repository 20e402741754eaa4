/*
 * A mouse listener that opens a read-only RichTextBox on a chart to show the long text of the
 * registered NotesLabel under the pointer. ShowNotesToolTip hit-tests the labels in notesList,
 * sizes the box and places it near the cursor within the chart, and adds it to the chart's
 * controls. CloseNotesToolTip writes the box text back into the label, its short marker and its
 * notesString slot, then removes the box. toolTipMode either shows on press and closes on release,
 * or closes and reopens on each press. A right press inside the box rebuilds a context menu for
 * copying its text and opening links found in it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using JalleRio;
using SelroVo;

namespace SelroVo
{
    public class NotesToolTip : MouseListener
    {
        /// <summary>
        /// These statics are shared by every instance. The size is read in InitDefaults as both the
        /// initial and the maximum box size, so later changes affect only tooltips created
        /// afterwards.
        /// </summary>
        internal static Size defaultTextBoxSize = new Size(250, 110);

        /// <summary>
        /// These are the short markers CloseNotesToolTip gives a label, depending on whether its
        /// note text is empty.
        /// </summary>
        internal static string defaultShortStringNo = "-";
        internal static string defaultShortStringYes = "Note";

        public override int ErrorCheck(int nerror)
        {
            int c0 = 0;

            c0 = base.ErrorCheck(nerror);
            return c0;
        }

        /// <summary>
        /// The box starts hidden and disabled. In toggle mode, Enabled is the flag that shows
        /// whether the box is open.
        /// </summary>
        private void InitDefaults()
        {
            TempGraphics = null;
            notesRichTextBox.Visible = false;
            notesRichTextBox.Enabled = false;
            notesRichTextBox.Text = "";
            notesRichTextBox.Size = defaultTextBoxSize;
            notesRichTextBox.WordWrap = true;
            notesRichTextBox.ReadOnly = true;
            notesRichTextBox.MaximumSize = notesRichTextBox.Size;

            PositionType = GRAPHPOINT;
        }

        /// <summary>
        /// Only the base state, button mask and enable flag are copied. A clone keeps its own empty
        /// notesList, null notesString and default mode.
        /// </summary>
        public void Copy(NotesToolTip source)
        {
            if (source != null)
            {
                base.Copy(source);
                ButtonMask = source.ButtonMask;
                ObjEnable = source.ObjEnable;
            }
        }

        public override Object Clone()
        {
            NotesToolTip clonedObj = new NotesToolTip();
            clonedObj.Copy(this);

            return clonedObj;
        }
        /// <summary>
        /// endMouseLocation records the position of the press that closed the tooltip.
        /// </summary>
        internal Point2D startMouseLocation = new Point2D();
        internal Point2D endMouseLocation = new Point2D();
        internal NotesLabel selectedObj = null;
        internal System.Collections.ArrayList notesList = new System.Collections.ArrayList();
        /// <summary>
        /// The same text box is reused for every note, so this flag makes sure its MouseDown
        /// handler is attached only once.
        /// </summary>
        internal bool btdtEventH = false;
        internal System.Windows.Forms.RichTextBox notesRichTextBox = new System.Windows.Forms.RichTextBox();
        internal int toolTipMode = MOUSETOGGLE_TOOLTIP;
        /// <summary>
        /// Must be set before a tooltip with a selected label closes; it is indexed by that label's
        /// StringIndex.
        /// </summary>
        internal StringArray notesString = null;
        /// <summary>
        /// Offset added to the cursor position; the default (0, -4) lifts the box 4 pixels.
        /// </summary>
        internal Point2D tooTipNudge = new Point2D(0,-4);

        public System.Collections.ArrayList NotesList
        {
            get
            {
                return notesList;
            }
            set
            {
                notesList = value;
            }
        }

        public System.Windows.Forms.RichTextBox NotesRichTextBox
        {
            get
            {
                return notesRichTextBox;
            }
        }

        public static System.Drawing.Size DefaultTextBoxSize
        {
            get
            {
                return defaultTextBoxSize;
            }
            set
            {
                defaultTextBoxSize = value;
            }
        }

        public Point2D TooTipNudge
        {
            get { return tooTipNudge; }
            set { tooTipNudge = value; }
        }
        public static string DefaultShortStringNo
        {
            get
            {
                return defaultShortStringNo;
            }
            set
            {
                defaultShortStringNo = value;
            }
        }
        public static string DefaultShortStringYes
        {
            get
            {
                return defaultShortStringYes;
            }
            set
            {
                defaultShortStringYes = value;
            }
        }

        public int ToolTipMode
        {
            get { return toolTipMode; }
            set { toolTipMode = value; }
        }
        public StringArray NotesString
        {
            get
            {
                return notesString;
            }
            set
            {
                notesString = value;
            }
        }

        /// <summary>
        /// Mode 1 shows the box while a button is held; mode 2, the default, toggles it on each
        /// press.
        /// </summary>
        public const int MOUSEDOWN_TOOLTIP = 1;
        public const int MOUSETOGGLE_TOOLTIP = 2;

        public NotesToolTip()
        {
            InitDefaults();
        }
        public NotesToolTip(ChartView component)
        {
            ChartObjComponent = component;
            InitDefaults();
        }
        public NotesToolTip(ChartView component, System.Windows.Forms.MouseButtons buttonmask)
        {
            ChartObjComponent = component;
            ButtonMask = buttonmask;
            InitDefaults();
        }

        /// <summary>
        /// Works only when enabled and the pressed button is in ButtonMask. The first label in
        /// notesList whose area contains the point wins, and the method returns right after opening
        /// the box.
        /// </summary>
        public void ShowNotesToolTip(System.Windows.Forms.MouseEventArgs mouseevent)
        {
            Point2D point1 = new Point2D();

            point1.SetLocation(mouseevent.X, mouseevent.Y);
            if (ObjEnable)
                if ((mouseevent.Button & ButtonMask) != 0)
                {
                    NearestPointData d2 = new NearestPointData();
                    for (int l1 = 0; l1 < this.notesList.Count; ++l1)
                    {
                        NotesLabel notesLabel;
                        notesLabel = (NotesLabel)this.notesList[l1];
                        if (notesLabel.CheckIntersection(point1, d2))
                        {
                            // This Graphics object is released in CloseNotesToolTip.
                            this.TempGraphics = ChartObjComponent.CreateGraphics();
                            this.selectedObj = notesLabel;
                            this.notesRichTextBox.Visible = true;
                            this.notesRichTextBox.Enabled = true;
                            this.notesRichTextBox.Text = notesLabel.LongString;
                            // Setting Size to the preferred size is still limited by the
                            // MaximumSize set in InitDefaults.
                            this.notesRichTextBox.Size = notesRichTextBox.PreferredSize;
                            this.notesRichTextBox.ScrollToCaret();

                            // The box's bottom-left corner sits at the cursor. If the box would
                            // cross the right edge, it shifts left by its width; if it would go
                            // above the top, it drops below the cursor. With the cursor at (600,
                            // 50), a 250 by 110 box and a 700-pixel-wide chart, x becomes 350 and
                            // y becomes 46.
                            int x = mouseevent.X + (int)this.tooTipNudge.X;
                            int y = mouseevent.Y - this.notesRichTextBox.Size.Height + (int)this.tooTipNudge.Y;
                            if (this.chartObjComponent.ClientSize.Width < x + this.notesRichTextBox.Width)
                            {
                                x = x - this.notesRichTextBox.Width;
                            }
                            if (y < 0)
                            {
                                y = mouseevent.Y + (int)this.tooTipNudge.Y;
                            }

                            this.notesRichTextBox.Location = new System.Drawing.Point(x, y);
                            this.notesRichTextBox.DetectUrls = false;
                            if (!this.btdtEventH)
                            {
                                this.btdtEventH = true;
                                this.notesRichTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notesRichTextBox_MouseDown);
                            }
                            ChartObjComponent.Controls.Add(this.notesRichTextBox);
                            return;
                        }
                    }

                }

        }

        /// <summary>
        /// The menu item's text is the link, which is passed to CommonUtil.StartProcess. A
        /// non-empty error message is shown to the user.
        /// </summary>
        private void mnuPopLink(object sender, EventArgs e)
        {
            string errMsg = CommonUtil.StartProcess(sender.ToString());
            if (errMsg.Length > 0)
            {
                ChartMsg.Show(errMsg);
            }
        }

        /// <summary>
        /// Copies the selection, or the whole note if nothing is selected; nothing is copied when
        /// both are empty.
        /// </summary>
        private void mnuPopCopy(object sender, EventArgs e)
        {
            string s = this.notesRichTextBox.SelectedText;
            if(s.Length == 0)
            {
                s = this.notesRichTextBox.Text;
            }
            if (s.Length > 0)
                Clipboard.SetText(s);
        }

        /// <summary>
        /// The menu is rebuilt on every right press so its link entries, named link0, link1 and so
        /// on, match the current note text.
        /// </summary>
        private void notesRichTextBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                RichTextBox rtb = (RichTextBox)sender;
                List<string> links = HSIStrings.FindLinks(rtb.Text);
                ContextMenuStrip popupMenu = new ContextMenuStrip();
                ToolStripMenuItem mnuPopItem = new ToolStripMenuItem("Copy to Clipboard", null, this.mnuPopCopy, "CopyClip");

                popupMenu.Items.Add(mnuPopItem);
                if (links.Count > 0)
                {
                    popupMenu.Items.Add("-");
                    int i = 0;
                    foreach (String link in links)
                    {
                        mnuPopItem = new ToolStripMenuItem((String)link, null, this.mnuPopLink, "link" + i++);
                        popupMenu.Items.Add(mnuPopItem);
                    }
                }
                this.notesRichTextBox.ContextMenuStrip = popupMenu;
            }            
        }

        /// <summary>
        /// In toggle mode, an open box is closed first and then the hit test runs again. Pressing
        /// empty space only closes the box, while pressing a label opens its note.
        /// </summary>
        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs mouseevent)
        {
            if (toolTipMode == MOUSEDOWN_TOOLTIP)
            {
                ShowNotesToolTip(mouseevent);
            }
            else if (toolTipMode == MOUSETOGGLE_TOOLTIP)
            {
                if (this.notesRichTextBox.Enabled)
                {
                    CloseNotesToolTip(mouseevent);
                }
                ShowNotesToolTip(mouseevent);
            }
        }

        public override void OnClick(System.EventArgs mouseevent)
        {
        }

        public override void OnDoubleClick(System.EventArgs mouseevent)
        {
        }

        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs mouseevent)
        {
        }

        /// <summary>
        /// Writes the box text back into the label and its notesString slot, and sets the short
        /// marker to show whether a note exists. Selection and graphics are cleared at the end, so
        /// a second call skips the write-back.
        /// </summary>
        public void CloseNotesToolTip(System.Windows.Forms.MouseEventArgs mouseevent)
        {
            Point2D point1 = new Point2D();

            point1.SetLocation(mouseevent.X, mouseevent.Y);
            NotesLabel notesLabel = selectedObj;

            if (this.notesRichTextBox != null && notesLabel != null)
            {
                notesLabel.LongString = notesRichTextBox.Text;
                if (notesRichTextBox.Text.Length > 0)
                    notesLabel.ShortString = NotesToolTip.defaultShortStringYes;
                else
                    notesLabel.ShortString = NotesToolTip.defaultShortStringNo;
                this.notesString[notesLabel.StringIndex] = notesRichTextBox.Text;
                ChartObjComponent.Controls.Remove(this.notesRichTextBox);
                this.notesRichTextBox.Visible = false;
                this.notesRichTextBox.Enabled = false;
            }
            // The label is switched back to its short text and the chart repainted only when
            // enabled and the button is in ButtonMask.
            if (ObjEnable)
                if (this.selectedObj != null)
                    if ((mouseevent.Button & ButtonMask) != 0)
                    {
                        this.endMouseLocation.SetLocation(point1.GetX(), point1.GetY());
                        this.selectedObj.LongStringEnable = false;
                        ChartObjComponent.Invalidate();
                    }
            if (this.TempGraphics != null)
                this.TempGraphics.Dispose();
            this.TempGraphics = null;
            this.selectedObj = null;
        }

        /// <summary>
        /// Only in mouse-down mode does release close the box, so it stays visible while the button
        /// is held.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs mouseevent)
        {
            if(toolTipMode == MOUSEDOWN_TOOLTIP)
            CloseNotesToolTip(mouseevent);
        }

        /// <summary>
        /// Returns the label's index in notesList. Earlier labels take priority when hit areas
        /// overlap.
        /// </summary>
        public int AddNotesObject(NotesLabel notes)
        {
            return this.notesList.Add(notes);
        }
    }
}
