/*
 * A WinForms control edits an SQLQuery object in place. Each change handler writes the new control
 * value straight back to Query, so the query always holds the edited state and needs no separate
 * save step. The query-taking constructor loads the saved connection names and the query's current
 * values into the controls. It then replays the connection-type and result-name handlers so
 * enabled states and icons match. Preview works out a provider and connection string for the
 * chosen mode, then opens an HSIADO connection and a SQLPreview dialog on a background thread,
 * sending icon updates back to the UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// A designer for performing queries.
    /// </summary>
    public class SQLEditor : UserControl
    {
        /// <summary>
        /// The actual query operation
        /// </summary>
        internal SQLQuery Query { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLEditor" /> class.
        /// </summary>
        public SQLEditor()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            // The hint is visible from the start; previewBtn_Click swaps it for a loading icon,
            // and ReDisplayInfoInvoke later restores this same text.
            queryDisp.Show(IconDisplay.SymbolType.Information, "Use {{{var}}} to access a python variable.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLEditor" /> class.
        /// </summary>
        /// <param name="query">The query.</param>
        internal SQLEditor(SQLQuery query) : this()
        {
            // Query is assigned before FillControls because FillControls, and every handler it
            // triggers, reads and writes Query.
            Query = query;
            FillControls();
        }

        /// <summary>
        /// Fills the controls.
        /// </summary>
        private void FillControls()
        {
            var items = Main.DB.ConnectionNameList();
            // AddRange changes no selection, so no handler fires until SelectedItem or
            // SelectedIndex is set below.
            savedconnCmbo.Items.AddRange(items.ToArray());
            if(items.Contains(Query.SavedConnName))
            {
                savedconnCmbo.SelectedItem = Query.SavedConnName;
            }
            else if(items.Count > 0)
            {
                // Selecting index 0 fires savedconnCmbo_SelectedIndexChanged, which overwrites
                // Query.SavedConnName; for example, a stored name "X" with the list ["A","B"]
                // leaves the query holding "A".
                savedconnCmbo.SelectedIndex = 0;
            }
            // Checking a radio button fires connTypeCheckChanged. defaultRdo is already checked by
            // InitializeComponent, so the Default case raises no event.
            switch(Query.ConnectionMode)
            {
                case SQLQuery.SQLConnectionType.Default:
                    defaultRdo.Checked = true;
                    break;
                case SQLQuery.SQLConnectionType.Saved:
                    savedRdo.Checked = true;
                    break;
                case SQLQuery.SQLConnectionType.URL:
                    newconnRdo.Checked = true;
                    if(Query.ProviderString == "" || Query.ConnectionString == "")
                    {
                        newConnIcon.Show(IconDisplay.SymbolType.Error, "No connection. Please edit the connection.");
                    }
                    break;
            }

            // Called directly so the combo and button enabled states match the mode even when no
            // CheckedChanged event fired, as in Default mode.
            connTypeCheckChanged(null,null);
            // Assigning Text can fire sqltextBox_TextChanged, which writes the same value back to
            // Query.Query.
            sqltextBox.Text = Query.Query;
            resultBox.Text = Query.VariableName;
            // Called directly because an empty name assigned to an already empty box raises no
            // TextChanged, and the missing-name warning would otherwise stay hidden.
            resultBox_TextChanged(null,new EventArgs());
        }

        /// <summary>
        /// Handles the CheckedChanged event of the connTypeCheck control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void connTypeCheckChanged(object sender, EventArgs e)
        {
            // The mode is decided from which button is checked, not from sender, so repeated or
            // null-argument calls give the same result.
            if(defaultRdo.Checked)
            {
                savedconnCmbo.Enabled = false;
                editconnBtn.Enabled = false;
                Query.ConnectionMode = SQLQuery.SQLConnectionType.Default;
                newConnIcon.Hide();
            }
            else if(savedRdo.Checked)
            {
                savedconnCmbo.Enabled = true;
                editconnBtn.Enabled = false;
                Query.ConnectionMode = SQLQuery.SQLConnectionType.Saved;
                newConnIcon.Hide();
            }
            else
            {
                savedconnCmbo.Enabled = false;
                editconnBtn.Enabled = true;
                Query.ConnectionMode = SQLQuery.SQLConnectionType.URL;
                // In URL mode the error icon appears only when both strings are empty; the other
                // two modes hide it, and editconnBtn_Click hides it after an OK edit.
                if(string.IsNullOrEmpty(Query.ProviderString) && string.IsNullOrEmpty(Query.ConnectionString))
                {
                    newConnIcon.Show(IconDisplay.SymbolType.Error, "No connection. Please edit the connection.");
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the previewBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void previewBtn_Click(object sender, EventArgs e)
        {
            queryDisp.Show(IconDisplay.SymbolType.Loading);
            // The query's own strings are the URL-mode values; the Default and Saved cases replace
            // them.
            var provide = Query.ProviderString;
            var connect = Query.ConnectionString;
            switch(Query.ConnectionMode)
            {
                case SQLQuery.SQLConnectionType.Default:
                    provide = Main.DB.ProviderName;
                    connect = Main.DB.ConnectionString;
                    break;
                case SQLQuery.SQLConnectionType.Saved:
                    // Looks up the saved connection by the combo's selected name. Note the out
                    // order: connection string first, then provider.
                    Main.DB.TryGetConnection(savedconnCmbo.SelectedItem as string, out connect, out provide);
                    break;
                case SQLQuery.SQLConnectionType.URL:
                    // With neither string set there is nothing to connect to, so the loading icon
                    // gives way to the info hint and no thread starts.
                    if(string.IsNullOrEmpty(provide) && string.IsNullOrEmpty(connect))
                    {
                        ReDisplayInfoInvoke();
                        return;
                    }
                    provide = Query.ProviderString;
                    // The query keeps its connection string encrypted (editconnBtn_Click encrypts
                    // it), so it is decrypted here just before use.
                    connect = HSIStrings.Decrypt(Query.ConnectionString);
                    break;
            }
            // The SQL text is read on the UI thread before the worker starts, because the worker
            // reaches controls only through Invoke.
            var sql = sqltextBox.Text;
            // The field holds one preview thread; a live older one is aborted before it is
            // replaced.
            if (previewThread != null && previewThread.IsAlive)
            {
                previewThread.Abort();
            }
            previewThread = new Thread((ThreadStart)delegate
            {
                // Connecting runs on the worker thread so the UI thread is not blocked while the
                // connection opens.
                var odb = new HSIADO(Main.DB, connect, provide);
                odb.SetCFG(Main.Config());
                if (odb.HasError())
                {
                    HSIMsg.Show("Connection Error: " + odb.ErrorMessage(false));
                    return;
                }
                else
                {
                    var preview = new SQLPreview(sql, odb);
                    try
                    {
                        // The loader is hidden first because ShowDialog blocks this thread until
                        // the preview closes; the hint comes back only after that.
                        HideLoaderInvoke();
                        preview.ShowDialog();
                        ReDisplayInfoInvoke();
                    }
                    catch (InvalidOperationException)
                    {
                        // The designer may have been closed meanwhile; nothing is left to update.
                        if (!IsDisposed)
                        {
                            throw;
                        }
                    }
                }
            });
            previewThread.Start();
        }

        /// <summary>
        /// Hides the loader invoke.
        /// </summary>
        private void HideLoaderInvoke()
        {
            // Invoke blocks the worker until the UI thread has hidden the icon, so the hide
            // happens before the dialog opens.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    queryDisp.Hide();
                });
            }
            else
            {
                queryDisp.Hide();
            }
        }

        /// <summary>
        /// Re-displays the information invoke.
        /// </summary>
        private void ReDisplayInfoInvoke()
        {
            // Called both from the UI thread (the URL early return) and from the worker, so it
            // branches on InvokeRequired.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    queryDisp.Show(IconDisplay.SymbolType.Information, "Use {{{var}}} to access a python variable.");
                });
            }
            else
            {
                queryDisp.Show(IconDisplay.SymbolType.Information, "Use {{{var}}} to access a python variable.");
            }
        }

        /// <summary>
        /// Thread used to build a preview of the query if needed.
        /// </summary>
        private Thread previewThread;

        /// <summary>
        /// Stops a running preview and releases the resources used by the control.
        /// </summary>
        public void Dispose()
        {
            // A running preview is stopped before base disposal, so the worker's Invoke calls do
            // not target a control that is being torn down.
            if (previewThread != null && previewThread.IsAlive)
            {
                previewThread.Abort();
            }
            base.Dispose();
        }

        /// <summary>
        /// Handles the Click event of the editconnBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void editconnBtn_Click(object sender, EventArgs e)
        {
            // Stays empty when the query has no connection string, so the dialog opens blank.
            var cStr = "";
            if(!string.IsNullOrEmpty(Query.ConnectionString))
            {
                try
                {
                    cStr = HSIStrings.Decrypt(Query.ConnectionString);
                    if(!string.IsNullOrEmpty(Query.ProviderString))
                    {
                        // The provider is folded into the same string for the dialog; for example,
                        // a decrypted "Data Source=db;" with provider "P" becomes "Data
                        // Source=db;HSIProvider=P;".
                        cStr = cStr + "HSIProvider=" + Query.ProviderString + ";";
                    }
                }
                catch(Exception)
                {
                    // Any failure while decrypting or building the string makes the dialog start
                    // from an empty string.
                    cStr = "";
                }
            }

            var dlg = new ADOPickDlg(Main.ADO(), Main.Settings(), false, true);
            if (dlg.Edit("New Connection", cStr) == DialogResult.OK)
            {
                // Only an OK result changes the query. The new string is stored encrypted,
                // matching the Decrypt calls in this method and in previewBtn_Click.
                Query.ConnectionString = HSIStrings.Encrypt(dlg.ConnectionString());
                Query.ProviderString = dlg.DataProvider();

                // Hidden after any OK result, without checking the new strings again.
                newConnIcon.Hide();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the savedconnCmbo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void savedconnCmbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The as cast yields null when nothing is selected, and that null is stored.
            Query.SavedConnName = savedconnCmbo.SelectedItem as string;
        }

        /// <summary>
        /// Handles the TextChanged event of the resultBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void resultBox_TextChanged(object sender, EventArgs e)
        {
            // An empty name only raises a warning; the empty value is still written to the query
            // below.
            if(resultBox.Text.Length == 0)
            {
                resultIcon.Show(IconDisplay.SymbolType.Warning,"If a result name is not set the value will not be available later.");
            }
            else
            {
                resultIcon.Hide();
            }
            Query.VariableName = resultBox.Text;
        }

        /// <summary>
        /// Handles the TextChanged event of the sqltextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void sqltextBox_TextChanged(object sender, EventArgs e)
        {
            // Every keystroke writes the whole text to Query.Query, with no checks.
            Query.Query = sqltextBox.Text;
        }

        /// <summary>
        /// The container is disposed by Dispose(bool) only when it is not null.
        /// </summary>
        private IContainer components = null;

        private Label label2;
        private GroupBox groupBox1;
        private RadioButton newconnRdo;
        private RadioButton defaultRdo;
        private RadioButton savedRdo;
        private GroupBox groupBox2;
        private Button editconnBtn;
        private ComboBox savedconnCmbo;
        private Label label3;
        private Label label1;
        private TextBox sqltextBox;
        private Button previewBtn;
        /// <summary>
        /// The three IconDisplay controls start hidden; the handlers above show them with a symbol
        /// and message, or hide them again.
        /// </summary>
        private IconDisplay newConnIcon;
        private IconDisplay queryDisp;
        private GroupBox queryGrp;
        private Label label4;
        private TextBox resultBox;
        private IconDisplay resultIcon;

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and their layout.
        /// </summary>
        private void InitializeComponent()
        {
            previewBtn = new Button();
            sqltextBox = new TextBox();
            groupBox2 = new GroupBox();
            editconnBtn = new Button();
            newConnIcon = new IconDisplay();
            savedconnCmbo = new ComboBox();
            label3 = new Label();
            label1 = new Label();
            groupBox1 = new GroupBox();
            newconnRdo = new RadioButton();
            defaultRdo = new RadioButton();
            savedRdo = new RadioButton();
            label2 = new Label();
            queryGrp = new GroupBox();
            queryDisp = new IconDisplay();
            label4 = new Label();
            resultBox = new TextBox();
            resultIcon = new IconDisplay();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            queryGrp.SuspendLayout();
            SuspendLayout();
            // 
            // previewBtn
            // 
            previewBtn.Location = new Point(179, 115);
            previewBtn.Margin = new Padding(4);
            previewBtn.Name = "previewBtn";
            previewBtn.Size = new Size(168, 34);
            previewBtn.TabIndex = 16;
            previewBtn.Text = "Preview...";
            previewBtn.UseVisualStyleBackColor = true;
            previewBtn.Click += new EventHandler(previewBtn_Click);
            // 
            // sqltextBox
            // 
            sqltextBox.Location = new Point(7, 23);
            sqltextBox.Margin = new Padding(4);
            sqltextBox.Multiline = true;
            sqltextBox.Name = "sqltextBox";
            sqltextBox.Size = new Size(413, 86);
            sqltextBox.TabIndex = 10;
            sqltextBox.TextChanged += new EventHandler(sqltextBox_TextChanged);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(editconnBtn);
            groupBox2.Controls.Add(newConnIcon);
            groupBox2.Controls.Add(savedconnCmbo);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(label1);
            groupBox2.Location = new Point(4, 187);
            groupBox2.Margin = new Padding(4);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4);
            groupBox2.Size = new Size(413, 127);
            groupBox2.TabIndex = 9;
            groupBox2.TabStop = false;
            groupBox2.Text = "Connection Options";
            // 
            // editconnBtn
            // 
            editconnBtn.Location = new Point(177, 77);
            editconnBtn.Margin = new Padding(4);
            editconnBtn.Name = "editconnBtn";
            editconnBtn.Size = new Size(170, 37);
            editconnBtn.TabIndex = 4;
            editconnBtn.Text = "Edit connection...";
            editconnBtn.UseVisualStyleBackColor = true;
            editconnBtn.Click += new EventHandler(editconnBtn_Click);
            // 
            // newConnIcon
            // 
            newConnIcon.Location = new Point(355, 83);
            newConnIcon.Margin = new Padding(7, 5, 7, 5);
            newConnIcon.Name = "newConnIcon";
            newConnIcon.Size = new Size(28, 28);
            newConnIcon.TabIndex = 5;
            newConnIcon.Visible = false;
            // 
            // savedconnCmbo
            // 
            savedconnCmbo.DropDownStyle = ComboBoxStyle.DropDownList;
            savedconnCmbo.FormattingEnabled = true;
            savedconnCmbo.Location = new Point(179, 34);
            savedconnCmbo.Margin = new Padding(4);
            savedconnCmbo.Name = "savedconnCmbo";
            savedconnCmbo.Size = new Size(168, 24);
            savedconnCmbo.TabIndex = 2;
            savedconnCmbo.SelectedIndexChanged += new EventHandler(savedconnCmbo_SelectedIndexChanged);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(8, 87);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(110, 17);
            label3.TabIndex = 1;
            label3.Text = "New Connection";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(8, 37);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(123, 17);
            label1.TabIndex = 0;
            label1.Text = "Saved Connection";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(newconnRdo);
            groupBox1.Controls.Add(defaultRdo);
            groupBox1.Controls.Add(savedRdo);
            groupBox1.Location = new Point(4, 45);
            groupBox1.Margin = new Padding(4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4);
            groupBox1.Size = new Size(232, 134);
            groupBox1.TabIndex = 8;
            groupBox1.TabStop = false;
            groupBox1.Text = "Connection Type";
            // 
            // newconnRdo
            // 
            newconnRdo.AutoSize = true;
            newconnRdo.Location = new Point(23, 97);
            newconnRdo.Margin = new Padding(4);
            newconnRdo.Name = "newconnRdo";
            newconnRdo.Size = new Size(192, 21);
            newconnRdo.TabIndex = 7;
            newconnRdo.Text = "Use temporary connection";
            newconnRdo.UseVisualStyleBackColor = true;
            newconnRdo.CheckedChanged += new EventHandler(connTypeCheckChanged);
            // 
            // defaultRdo
            // 
            defaultRdo.AutoSize = true;
            defaultRdo.Checked = true;
            defaultRdo.Location = new Point(23, 36);
            defaultRdo.Margin = new Padding(4);
            defaultRdo.Name = "defaultRdo";
            defaultRdo.Size = new Size(171, 21);
            defaultRdo.TabIndex = 5;
            defaultRdo.TabStop = true;
            defaultRdo.Text = "Use default connection";
            defaultRdo.UseVisualStyleBackColor = true;
            defaultRdo.CheckedChanged += new EventHandler(connTypeCheckChanged);
            // 
            // savedRdo
            // 
            savedRdo.AutoSize = true;
            savedRdo.Location = new Point(23, 66);
            savedRdo.Margin = new Padding(4);
            savedRdo.Name = "savedRdo";
            savedRdo.Size = new Size(166, 21);
            savedRdo.TabIndex = 6;
            savedRdo.Text = "Use saved connection";
            savedRdo.UseVisualStyleBackColor = true;
            savedRdo.CheckedChanged += new EventHandler(connTypeCheckChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 15F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label2.Location = new Point(11, 10);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(119, 25);
            label2.TabIndex = 2;
            label2.Text = "SQL Setup";
            // 
            // queryGrp
            // 
            queryGrp.Controls.Add(sqltextBox);
            queryGrp.Controls.Add(previewBtn);
            queryGrp.Controls.Add(queryDisp);
            queryGrp.Location = new Point(4, 321);
            queryGrp.Name = "queryGrp";
            queryGrp.Size = new Size(434, 162);
            queryGrp.TabIndex = 22;
            queryGrp.TabStop = false;
            queryGrp.Text = "Query";
            // 
            // queryDisp
            // 
            queryDisp.Location = new Point(355, 121);
            queryDisp.Margin = new Padding(5);
            queryDisp.Name = "queryDisp";
            queryDisp.Size = new Size(28, 28);
            queryDisp.TabIndex = 21;
            queryDisp.Visible = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(134, 491);
            label4.Name = "label4";
            label4.Size = new Size(107, 17);
            label4.TabIndex = 23;
            label4.Text = "Output Variable";
            // 
            // resultBox
            // 
            resultBox.Location = new Point(132, 511);
            resultBox.Name = "resultBox";
            resultBox.Size = new Size(135, 23);
            resultBox.TabIndex = 24;
            resultBox.TextChanged += new EventHandler(resultBox_TextChanged);
            // 
            // resultIcon
            // 
            resultIcon.Location = new Point(275, 507);
            resultIcon.Margin = new Padding(7, 6, 7, 6);
            resultIcon.Name = "resultIcon";
            resultIcon.Size = new Size(28, 28);
            resultIcon.TabIndex = 25;
            resultIcon.Visible = false;
            // 
            // SQLEditor
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(resultIcon);
            Controls.Add(resultBox);
            Controls.Add(label4);
            Controls.Add(queryGrp);
            Controls.Add(groupBox1);
            Controls.Add(label2);
            Controls.Add(groupBox2);
            Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(4);
            Name = "SQLEditor";
            Size = new Size(450, 542);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            queryGrp.ResumeLayout(false);
            queryGrp.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
