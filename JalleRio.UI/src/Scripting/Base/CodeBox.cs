using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using JalleRio.Scripting.Design;

namespace JalleRio.Scripting.Base
{
    /// <summary>
    /// Python code editor on a RichTextBox. A gutter on the left shows line numbers, break points
    /// (toggled by a click when ShowBreakPoints is set) and the lines marked by HighlightLine.
    /// After InitCodeCompletion, typing '.' lists the members of the script objects and '(' shows
    /// the method signatures. Line numbers in this API start at 1, as in Python tracebacks.
    /// </summary>
    public class CodeBox : UserControl
    {
        private const int MarkerWidth = 16;

        private readonly RichTextBox editor;
        private readonly PictureBox gutter;
        private readonly ListBox completionList;
        private readonly ToolTip signatureTip;
        private readonly HashSet<int> breakPoints = new HashSet<int>();
        private readonly Dictionary<int, bool> highlights = new Dictionary<int, bool>();
        private readonly ScintillaPart scintilla;
        private AutoFillManager completion = null;
        private int completionStart = -1;
        private bool showBreakPoints = false;

        public CodeBox()
        {
            editor = new RichTextBox();
            gutter = new PictureBox();
            completionList = new ListBox();
            signatureTip = new ToolTip();
            scintilla = new ScintillaPart(this);
            SuspendLayout();

            editor.Dock = DockStyle.Fill;
            editor.BorderStyle = BorderStyle.None;
            editor.Font = new Font(FontFamily.GenericMonospace, 10f);
            editor.WordWrap = false;
            editor.AcceptsTab = true;
            editor.DetectUrls = false;
            editor.ScrollBars = RichTextBoxScrollBars.ForcedBoth;
            editor.HideSelection = false;
            // Line numbers follow scrolling and editing, so the gutter repaints on each of these
            // events.
            editor.VScroll += (s, e) => gutter.Invalidate();
            editor.TextChanged += (s, e) => gutter.Invalidate();
            editor.SelectionChanged += (s, e) => gutter.Invalidate();
            editor.Resize += (s, e) => gutter.Invalidate();
            editor.KeyPress += editor_KeyPress;
            editor.MouseDown += (s, e) => HideCompletion();

            gutter.Dock = DockStyle.Left;
            gutter.BackColor = SystemColors.Control;
            // Room for a five-digit line number beside the marker column.
            gutter.Width = MarkerWidth + TextRenderer.MeasureText("99999", editor.Font).Width;
            gutter.Paint += gutter_Paint;
            gutter.MouseClick += gutter_MouseClick;

            completionList.Visible = false;
            completionList.IntegralHeight = false;
            completionList.Font = editor.Font;
            completionList.Width = 280;
            completionList.DoubleClick += (s, e) => AcceptCompletion();

            Controls.Add(completionList);
            Controls.Add(editor);
            Controls.Add(gutter);
            BorderStyle = BorderStyle.FixedSingle;
            ResumeLayout(false);
        }

        /// <summary>
        /// The code; RichTextBox keeps line ends as "\n".
        /// </summary>
        public override string Text
        {
            get { return editor.Text; }
            set
            {
                // Highlight entries are line numbers of the old text, so they are dropped.
                highlights.Clear();
                editor.Text = value ?? string.Empty;
                gutter.Invalidate();
            }
        }

        public bool ReadOnly
        {
            get { return editor.ReadOnly; }
            set
            {
                editor.ReadOnly = value;
                if (value)
                {
                    // A read-only editor has no completion list; KeyPress ignores input as well.
                    HideCompletion();
                }
            }
        }

        /// <summary>
        /// Shows the break point markers and lets a click in the gutter set or clear them.
        /// </summary>
        public bool ShowBreakPoints
        {
            get { return showBreakPoints; }
            set
            {
                showBreakPoints = value;
                gutter.Invalidate();
            }
        }

        /// <summary>
        /// Stands where the ScintillaNET editor was; the code reaches comment toggling through
        /// Scintilla.Lexing.ToggleLineComment().
        /// </summary>
        public ScintillaPart Scintilla
        {
            get { return scintilla; }
        }

        /// <summary>
        /// Enables code completion for the script objects (variable name and type). The help text
        /// comes from the documentation set named by docName; AutoFillManager reads it from
        /// HC.xml beside the program, the only set the callers name.
        /// </summary>
        public void InitCodeCompletion(List<Tuple<string, Type>> objects, string docName)
        {
            completion = new AutoFillManager(objects);
        }

        #region Lines, highlights and break points

        /// <summary>
        /// Text of the line (1-based); empty when there is no such line.
        /// </summary>
        public string GetLineText(int line)
        {
            string[] lines = editor.Lines;
            if (line < 1 || line > lines.Length)
            {
                return string.Empty;
            }
            return lines[line - 1];
        }

        /// <summary>
        /// Marks the line (1-based) as the current line, or in red as the line of an error, and
        /// scrolls it into view with the caret at its start.
        /// </summary>
        public void HighlightLine(int line, bool error)
        {
            if (line < 1 || line > editor.Lines.Length)
            {
                return;
            }
            // A second call on the same line overwrites its error flag, which picks the arrow
            // colour in the gutter.
            highlights[line] = error;
            int start = editor.GetFirstCharIndexFromLine(line - 1);
            editor.Select(start, editor.Lines[line - 1].Length);
            editor.SelectionBackColor = error ? Color.LightPink : Color.Yellow;
            // Collapsing the selection leaves the coloured background visible and puts the caret
            // at the line start for ScrollToCaret.
            editor.Select(start, 0);
            editor.ScrollToCaret();
            gutter.Invalidate();
        }

        /// <summary>
        /// Removes every mark set by HighlightLine.
        /// </summary>
        public void ClearHighlights()
        {
            // Clearing reselects each marked line, so the user's selection is saved here and
            // restored at the end.
            int selStart = editor.SelectionStart;
            int selLength = editor.SelectionLength;
            int count = editor.Lines.Length;
            foreach (int line in highlights.Keys)
            {
                // Marked lines beyond a shortened text are skipped.
                if (line <= count)
                {
                    int start = editor.GetFirstCharIndexFromLine(line - 1);
                    editor.Select(start, editor.Lines[line - 1].Length);
                    editor.SelectionBackColor = editor.BackColor;
                }
            }
            highlights.Clear();
            editor.Select(selStart, selLength);
            gutter.Invalidate();
        }

        /// <summary>
        /// Lines (1-based, ascending) that carry a break point.
        /// </summary>
        public List<int> GetAllBreakPoints()
        {
            // The result is a sorted copy; changing it does not change the break points.
            return breakPoints.OrderBy(x => x).ToList();
        }

        /// <summary>
        /// Line (1-based) shown at client height y of the editor, or 0 past the last line.
        /// </summary>
        private int LineAt(int y)
        {
            int lineHeight = editor.Font.Height;
            int count = editor.Lines.Length;
            int first = editor.GetLineFromCharIndex(editor.GetCharIndexFromPosition(new Point(1, 1)));
            for (int i = first; i < count; i++)
            {
                int top = editor.GetPositionFromCharIndex(editor.GetFirstCharIndexFromLine(i)).Y;
                // Lines lie in order, so once a line starts below y, none further down can contain
                // it.
                if (top > y)
                {
                    break;
                }
                if (y < top + lineHeight)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        private void gutter_MouseClick(object sender, MouseEventArgs e)
        {
            // Hiding break points does not clear them; GetAllBreakPoints still returns the stored
            // lines.
            if (!showBreakPoints || e.Button != MouseButtons.Left)
            {
                return;
            }
            int line = LineAt(e.Y);
            if (line > 0)
            {
                // Remove returns false when there was no break point, so the click toggles it.
                if (!breakPoints.Remove(line))
                {
                    breakPoints.Add(line);
                }
                gutter.Invalidate();
            }
        }

        private void gutter_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            int lineHeight = editor.Font.Height;
            int count = editor.Lines.Length;
            // The character at client point (1,1) is the first visible one, and its line is the
            // first line to paint.
            int first = editor.GetLineFromCharIndex(editor.GetCharIndexFromPosition(new Point(1, 1)));
            for (int i = first; i < Math.Max(count, 1); i++)
            {
                int charIndex = editor.GetFirstCharIndexFromLine(i);
                if (charIndex < 0)
                {
                    break;
                }
                int top = editor.GetPositionFromCharIndex(charIndex).Y;
                if (top > gutter.Height)
                {
                    break;
                }
                int line = i + 1;
                // The 11-pixel marker is centred vertically in the line height.
                Rectangle marker = new Rectangle(2, top + (lineHeight - 11) / 2, 11, 11);
                if (showBreakPoints && breakPoints.Contains(line))
                {
                    g.FillEllipse(Brushes.Firebrick, marker);
                }
                bool error;
                if (highlights.TryGetValue(line, out error))
                {
                    Point[] arrow =
                    {
                        new Point(marker.Left + 2, marker.Top + 1),
                        new Point(marker.Right, marker.Top + marker.Height / 2),
                        new Point(marker.Left + 2, marker.Bottom - 1)
                    };
                    g.FillPolygon(error ? Brushes.Red : Brushes.Gold, arrow);
                    g.DrawPolygon(Pens.DimGray, arrow);
                }
                Rectangle number = new Rectangle(MarkerWidth, top, gutter.Width - MarkerWidth - 3, lineHeight);
                TextRenderer.DrawText(g, line.ToString(), editor.Font, number, SystemColors.GrayText,
                    TextFormatFlags.Right | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
            }
        }

        #endregion

        #region Code completion

        /// <summary>
        /// Keys for the completion list while it is open: Up and Down move, Enter or Tab insert
        /// the chosen member, Escape closes it. Returns null for keys it leaves alone.
        /// </summary>
        public bool? ManageCommandKey(ref Message msg, Keys keyData)
        {
            if (!completionList.Visible)
            {
                return null;
            }
            switch (keyData)
            {
                case Keys.Up:
                    if (completionList.SelectedIndex > 0)
                    {
                        completionList.SelectedIndex--;
                    }
                    return true;
                case Keys.Down:
                    if (completionList.SelectedIndex < completionList.Items.Count - 1)
                    {
                        completionList.SelectedIndex++;
                    }
                    return true;
                case Keys.Enter:
                case Keys.Tab:
                    AcceptCompletion();
                    return true;
                case Keys.Escape:
                    HideCompletion();
                    return true;
            }
            return null;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // True swallows the key, so Enter, Tab and the arrows reach the list and not the
            // editor. Null passes the key on.
            bool? handled = ManageCommandKey(ref msg, keyData);
            if (handled != null)
            {
                return handled.Value;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Completion stays off until InitCodeCompletion has run.
            if (completion == null || editor.ReadOnly)
            {
                return;
            }
            // The handlers run after the character is in the text.
            if (e.KeyChar == '.')
            {
                BeginInvoke(new MethodInvoker(ShowCompletion));
            }
            else if (e.KeyChar == '(' || e.KeyChar == ',')
            {
                HideCompletion();
                BeginInvoke(new MethodInvoker(ShowSignature));
            }
            else if (e.KeyChar == ')')
            {
                HideCompletion();
                signatureTip.Hide(editor);
            }
            else if (completionList.Visible)
            {
                // A backspace also filters again. Any other character closes the list.
                if (char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == '_' || e.KeyChar == '\b')
                {
                    BeginInvoke(new MethodInvoker(FilterCompletion));
                }
                else
                {
                    HideCompletion();
                }
            }
        }

        /// <summary>
        /// Text of the caret's line up to the caret.
        /// </summary>
        private string LineToCaret()
        {
            int caret = editor.SelectionStart;
            int start = editor.GetFirstCharIndexFromLine(editor.GetLineFromCharIndex(caret));
            // GetSuggestions sees only the current line up to the caret.
            return editor.Text.Substring(start, caret - start);
        }

        private Point CaretPoint()
        {
            Point p = editor.GetPositionFromCharIndex(editor.SelectionStart);
            return new Point(p.X, p.Y + editor.Font.Height);
        }

        private void ShowCompletion()
        {
            List<CommandDocumentation> docs = completion.GetSuggestions(LineToCaret());
            if (docs == null || docs.Count == 0)
            {
                HideCompletion();
                return;
            }
            completionList.BeginUpdate();
            completionList.Items.Clear();
            // Entries with the same name, such as overloads, appear once, and the list is sorted
            // by name.
            foreach (CommandDocumentation doc in docs.GroupBy(d => d.Name).Select(grp => grp.First()).OrderBy(d => d.Name))
            {
                completionList.Items.Add(doc);
            }
            completionList.EndUpdate();
            completionList.SelectedIndex = 0;
            // The caret is just after the '.', so the member name typed later starts here.
            completionStart = editor.SelectionStart;

            // At most 10 rows show, plus 4 pixels for the border. For example, 3 items of
            // ItemHeight 15 give 49.
            completionList.Height = Math.Min(completionList.Items.Count, 10) * completionList.ItemHeight + 4;
            Point p = CaretPoint();
            // CaretPoint is in editor coordinates. The list is a child of this control, so the
            // offset adds the gutter width.
            p.Offset(editor.Left, editor.Top);
            // CaretPoint is already one line below the caret. If the list would run past the
            // bottom and fits above, it moves up by that line plus its own height, ending just
            // above the caret line.
            if (p.Y + completionList.Height > ClientSize.Height && p.Y - editor.Font.Height - completionList.Height >= 0)
            {
                p.Y -= editor.Font.Height + completionList.Height;
            }
            // Keeps the list within the control horizontally.
            p.X = Math.Max(0, Math.Min(p.X, ClientSize.Width - completionList.Width));
            completionList.Location = p;
            completionList.Visible = true;
            completionList.BringToFront();
        }

        /// <summary>
        /// Selects the first member that starts with what was typed after the '.'.
        /// </summary>
        private void FilterCompletion()
        {
            int caret = editor.SelectionStart;
            // A caret before completionStart means the '.' was deleted.
            if (!completionList.Visible || caret < completionStart)
            {
                HideCompletion();
                return;
            }
            string typed = editor.Text.Substring(completionStart, caret - completionStart);
            for (int i = 0; i < completionList.Items.Count; i++)
            {
                // If no name matches the typed prefix, the selection stays where it was.
                if (((CommandDocumentation)completionList.Items[i]).Name.StartsWith(typed, StringComparison.OrdinalIgnoreCase))
                {
                    completionList.SelectedIndex = i;
                    return;
                }
            }
        }

        private void AcceptCompletion()
        {
            CommandDocumentation doc = completionList.SelectedItem as CommandDocumentation;
            // Read before HideCompletion so the chosen item and position are kept.
            int caret = editor.SelectionStart;
            HideCompletion();
            if (doc == null || caret < completionStart)
            {
                return;
            }
            // Replaces the typed prefix with the full name. With "obj.ru|" and "Run" chosen, "ru"
            // becomes "Run".
            editor.Select(completionStart, caret - completionStart);
            editor.SelectedText = doc.Name;
            editor.Focus();
        }

        private void HideCompletion()
        {
            completionList.Visible = false;
        }

        /// <summary>
        /// After '(' or ',' shows the signatures of the method being called.
        /// </summary>
        private void ShowSignature()
        {
            List<CommandDocumentation> docs = completion.GetSuggestions(LineToCaret());
            if (docs == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            // Only method entries give a signature; properties and other members are skipped.
            foreach (CommandDocumentation doc in docs.Where(d => d.CmdType == CommandDocumentation.CommandType.Method))
            {
                lines.Add(doc.SignatureString());
                if (!string.IsNullOrEmpty(doc.Description))
                {
                    lines.Add("    " + doc.Description);
                }
            }
            if (lines.Count > 0)
            {
                Point p = CaretPoint();
                // The tooltip is placed in editor coordinates below the caret and shows for 10
                // seconds.
                signatureTip.Show(string.Join(Environment.NewLine, lines), editor, p.X, p.Y, 10000);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ToolTip is not in Controls, so it is disposed here.
                signatureTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The part of the former ScintillaNET editor the code still uses.
        /// </summary>
        public class ScintillaPart
        {
            private readonly CodeBox owner;

            internal ScintillaPart(CodeBox owner)
            {
                this.owner = owner;
            }

            public ScintillaPart Lexing
            {
                // Returns this object, so Scintilla.Lexing.ToggleLineComment() calls the method
                // below.
                get { return this; }
            }

            /// <summary>
            /// Comments out the lines of the selection with '#' at their start, or, when every
            /// non-blank one is already a comment, removes the first '#' of each. Blank lines stay
            /// as they are; the changed lines stay selected.
            /// </summary>
            public void ToggleLineComment()
            {
                RichTextBox box = owner.editor;
                if (box.ReadOnly)
                {
                    return;
                }
                string[] lines = box.Lines;
                if (lines.Length == 0)
                {
                    return;
                }
                int selStart = box.SelectionStart;
                int selEnd = selStart + box.SelectionLength;
                int firstLine = box.GetLineFromCharIndex(selStart);
                // A selection that ends right after a line break ends on the previous line, so the
                // line below it is not toggled. An empty selection toggles only the caret's line.
                int lastLine = box.GetLineFromCharIndex(selEnd > selStart ? selEnd - 1 : selEnd);
                lastLine = Math.Min(lastLine, lines.Length - 1);

                bool anyCode = false;
                bool allComments = true;
                for (int i = firstLine; i <= lastLine; i++)
                {
                    string trimmed = lines[i].TrimStart();
                    if (trimmed.Length > 0)
                    {
                        anyCode = true;
                        allComments &= trimmed.StartsWith("#");
                    }
                }
                // A selection of blank lines only is left untouched.
                if (!anyCode)
                {
                    return;
                }

                string[] changed = new string[lastLine - firstLine + 1];
                for (int i = firstLine; i <= lastLine; i++)
                {
                    string line = lines[i];
                    if (line.Trim().Length == 0)
                    {
                        changed[i - firstLine] = line;
                    }
                    else if (allComments)
                    {
                        // Every non-blank line starts with '#' after its indentation here, so
                        // IndexOf finds that leading '#' and the indentation stays. "  # x"
                        // becomes "   x".
                        changed[i - firstLine] = line.Remove(line.IndexOf('#'), 1);
                    }
                    else
                    {
                        // The '#' goes in column 0, before any indentation. If even one line is
                        // code, lines that are already comments get a second '#'.
                        changed[i - firstLine] = "#" + line;
                    }
                }

                int start = box.GetFirstCharIndexFromLine(firstLine);
                int end = lastLine + 1 < lines.Length ? box.GetFirstCharIndexFromLine(lastLine + 1) - 1 : box.TextLength;
                string text = string.Join("\n", changed);
                box.Select(start, end - start);
                box.SelectedText = text;
                // The new text is selected, so a second call toggles the same lines back.
                box.Select(start, text.Length);
            }
        }
    }
}
