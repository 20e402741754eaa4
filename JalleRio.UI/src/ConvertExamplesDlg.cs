/*
 * Shows a dialog listing conversion lines. The lines are read one per line from convert.txt in the
 * settings folder, or from ChartStr.CommonConversions when that file is missing or blank. The list
 * box, and the form with it, widen to fit the longest line. Choosing Paste, or double-clicking a
 * line, parses it: the first number becomes the multiplier, and the words beside an "=" become the
 * unit. The form then hides with DialogResult OK, and callers read Multiplier() and Unit()
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
	/// <summary>
	/// Summary description for ConvertExamples.
	/// </summary>
	public class ConvertExamplesDlg : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblConv;
        private System.Windows.Forms.HelpProvider helpProvider;
        private ListBox lstConv;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public ConvertExamplesDlg()
        {
            InitializeComponent();

            // A separator is added only when the path does not already end in a drive colon or
            // backslash.
            string file = Main.Paths.SettingsPath;
            if (!file.EndsWith(":") && !file.EndsWith("\\"))
                file += @"\";
            file += "convert.txt";
            string[] parts = null;

            if (System.IO.File.Exists(file))
            {
                string text = System.IO.File.ReadAllText(file).Trim();
                if (text.Length > 0)
                    parts = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            
            // The built-in list is used whenever the file yields no non-empty lines.
            if (parts == null || parts.Length == 0)
                parts = ChartStr.CommonConversions.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            
            // Extra room is added so the vertical scroll bar does not cover the widest text.
            int w = SystemInformation.VerticalScrollBarWidth + 5;
            int maxWidth = lstConv.Width;

            foreach (string part in parts)
            {
                lstConv.Items.Add(part.TrimEnd(new char[] { }));
                int pw = TextRenderer.MeasureText(part, lstConv.Font).Width;
                if (pw > maxWidth)
                    maxWidth = pw;
            }

            // Only growth is handled; the list never shrinks below its designed width. The Close
            // button moves by the same amount, and Paste stays where it is.
            if (maxWidth + w > lstConv.Width)
            {
                int shift = maxWidth + w - lstConv.Width;
                lstConv.Width = maxWidth + w;
                Width += shift;
                btnClose.Left += shift;
            }
        }

        /// <summary>
        /// This keeps "1" until a Paste succeeds.
        /// </summary>
        private string mult = "1";
        private string unit = string.Empty;

        public string Multiplier()
        {
            return mult;
        }

        public string Unit()
        {
            return unit;
        }

        private void btnPaste_Click(object sender, System.EventArgs e)
        {
            if (lstConv.SelectedItem == null) 
            {
                HSIMsg.Show(JalleRio.Properties.Resources.PleaseSelectItem);
                return;
            }

            unit = string.Empty;
            string pattern = lstConv.SelectedItem.ToString();
            // The unit is taken only from lines with at least three tokens. The forward scan takes
            // the words before "=" when no number comes first; the backward scan takes the words
            // after "=". For example, "cm = 2.54 inch" gives unit "cm" and multiplier "2.54".
            string[] test = pattern.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            double x;
            if (test.Length > 2)
            {
                for (int i = 0; i < test.Length - 1; i++)
                {
                    if (double.TryParse(test[i], out x))
                        break;
                    if (test[i] == "=" && i > 0)
                    {
                        for (int j = 0; j < i; j++)
                        {
                            unit += test[j] + " ";                            
                        }
                        unit = unit.Trim();
                        break;
                    }
                }

                // The backward scan runs only when the forward scan found no unit, and it stops at
                // index 2.
                if (unit.Length == 0)
                {
                    for (int i = test.Length - 1; i > 1; i--)
                    {
                        if (double.TryParse(test[i], out x))
                            break;
                        if (test[i] == "=" && i < test.Length - 1)
                        {
                            for (int j = i + 1; j < test.Length; j++)
                            {
                                unit += test[j] + " ";
                            }
                            unit = unit.Trim();
                            break;
                        }
                    }
                }
            }

            // The multiplier is the first token that parses as a double, wherever it sits. If none
            // parses, the dialog stays open.
            foreach (string s in test)
            {
                if (double.TryParse(s, out x))
                {
                    mult = s.Trim();
                    DialogResult = DialogResult.OK;
                    Hide();
                    return;
                }

            }
            HSIMsg.Show(ChartStr.NoMultiplierFound);            
        }

        /// <summary>
        /// A double-click runs the same path as Paste.
        /// </summary>
        private void lstConv_DoubleClick(object sender, EventArgs e)
        {
            btnPaste_Click(this, EventArgs.Empty);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblConv = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lstConv = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // btnPaste
            // 
            this.btnPaste.Location = new System.Drawing.Point(30, 246);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(101, 28);
            this.btnPaste.TabIndex = 6;
            this.btnPaste.Text = "Paste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(185, 246);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(101, 28);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lblConv
            // 
            this.lblConv.AutoSize = true;
            this.lblConv.Location = new System.Drawing.Point(27, 9);
            this.lblConv.Name = "lblConv";
            this.lblConv.Size = new System.Drawing.Size(126, 13);
            this.lblConv.TabIndex = 0;
            this.lblConv.Text = "Common conversions";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // lstConv
            // 
            this.lstConv.FormattingEnabled = true;
            this.lstConv.Location = new System.Drawing.Point(30, 25);
            this.lstConv.Name = "lstConv";
            this.lstConv.Size = new System.Drawing.Size(256, 199);
            this.lstConv.TabIndex = 8;
            this.lstConv.DoubleClick += new System.EventHandler(this.lstConv_DoubleClick);
            // 
            // ConvertExamplesDlg
            // 
            this.AcceptButton = this.btnPaste;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(318, 286);
            this.Controls.Add(this.lstConv);
            this.Controls.Add(this.lblConv);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPaste);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "7311");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConvertExamplesDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Conversion";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
