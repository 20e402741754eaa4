using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio;

namespace RaldaZo
{
	/// <summary>
	/// Picks the user a priority list is copied to. The user the list comes from is not offered.
	/// </summary>
	public class CpyUser : Form
	{
		private Label lblPrompt;
		private ListBox lstUsers;
		private Button btnOK;
		private Button btnCancel;
		private IContainer components = null;

		/// <param name="login">user whose list is copied</param>
		/// <param name="listName">name of the priority list</param>
		/// <param name="spc">SPC (true) or DMS (false) list</param>
		public CpyUser(string login, string listName, bool spc)
		{
			InitializeComponent();
			Text = JalleRio.Properties.Resources.Copy + " - " + listName;
			lblPrompt.Text = "Copy \"" + listName + "\" of " + login + " to:";
			foreach (string user in Main.User().UserList())
			{
				// Names compare case-sensitively, so only an exact match of login is left out. The
				// Contains check keeps a name repeated in the user list to one entry.
				if (user != login && !lstUsers.Items.Contains(user))
					lstUsers.Items.Add(user);
			}
		}

		/// <summary>
		/// The chosen user; empty when none is selected.
		/// </summary>
		public string sendtouser()
		{
			if (lstUsers.SelectedItem == null)
				return string.Empty;
			return lstUsers.SelectedItem.ToString();
		}

		/// <summary>
		/// OK has no DialogResult of its own, so the dialog closes only once a user is selected.
		/// Enter also lands here through AcceptButton.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (lstUsers.SelectedItem == null)
			{
				DRANERELMsg.Show(JalleRio.Properties.Resources.PleaseSelectItem);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void lstUsers_DoubleClick(object sender, EventArgs e)
		{
			// With nothing selected a double-click does nothing and never raises the prompt.
			if (lstUsers.SelectedItem != null)
				btnOK_Click(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblPrompt = new Label();
			this.lstUsers = new ListBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new Point(12, 9);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new Size(260, 30);
			this.lblPrompt.TabIndex = 0;
			// 
			// lstUsers
			// 
			this.lstUsers.FormattingEnabled = true;
			this.lstUsers.IntegralHeight = false;
			this.lstUsers.Location = new Point(12, 42);
			this.lstUsers.Name = "lstUsers";
			this.lstUsers.Size = new Size(260, 220);
			this.lstUsers.Sorted = true;
			this.lstUsers.TabIndex = 1;
			this.lstUsers.DoubleClick += new EventHandler(this.lstUsers_DoubleClick);
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(12, 272);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(87, 28);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = DlgStr.BtnOk;
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(185, 272);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(87, 28);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = DlgStr.BtnCancel;
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// CpyUser
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(284, 312);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstUsers);
			this.Controls.Add(this.lblPrompt);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CpyUser";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
