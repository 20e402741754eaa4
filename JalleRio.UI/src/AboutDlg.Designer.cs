using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalleRio
{
    partial class AboutDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Button btnClose;
        private Button btnStatus;
        private LinkLabel link1;
        private LinkLabel link2;
        private LinkLabel link3;
        private PictureBox pic1;
        private ListBox lstInfo;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        private Button attribBtn;
        private LinkLabel link4;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDlg));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnStatus = new System.Windows.Forms.Button();
            this.link1 = new System.Windows.Forms.LinkLabel();
            this.link2 = new System.Windows.Forms.LinkLabel();
            this.link3 = new System.Windows.Forms.LinkLabel();
            this.pic1 = new System.Windows.Forms.PictureBox();
            this.lstInfo = new System.Windows.Forms.ListBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.attribBtn = new System.Windows.Forms.Button();
            this.link4 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(139, 485);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(161, 28);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "C&lose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnStatus
            // 
            this.btnStatus.Location = new System.Drawing.Point(25, 346);
            this.btnStatus.Name = "btnStatus";
            this.btnStatus.Size = new System.Drawing.Size(161, 28);
            this.btnStatus.TabIndex = 2;
            this.btnStatus.Text = "&System Information...";
            this.btnStatus.UseVisualStyleBackColor = true;
            this.btnStatus.Click += new System.EventHandler(this.btnStatus_Click);
            // 
            // link1
            // 
            this.link1.AutoSize = true;
            this.link1.Location = new System.Drawing.Point(166, 384);
            this.link1.Name = "link1";
            this.link1.Size = new System.Drawing.Size(107, 13);
            this.link1.TabIndex = 3;
            this.link1.TabStop = true;
            this.link1.Tag = "www.examplesoftware.example";
            this.link1.Text = "www.examplesoftware.example";
            this.toolTip.SetToolTip(this.link1, "Link to Example Software Website");
            this.link1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link1_LinkClicked);
            // 
            // link2
            // 
            this.link2.AutoSize = true;
            this.link2.Location = new System.Drawing.Point(164, 409);
            this.link2.Name = "link2";
            this.link2.Size = new System.Drawing.Size(111, 13);
            this.link2.TabIndex = 4;
            this.link2.TabStop = true;
            this.link2.Tag = "Technical Support";
            this.link2.Text = "Technical Support";
            this.toolTip.SetToolTip(this.link2, "Link to Example Software Technical Support");
            this.link2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link2_LinkClicked);
            // 
            // link3
            // 
            this.link3.AutoSize = true;
            this.link3.Location = new System.Drawing.Point(166, 435);
            this.link3.Name = "link3";
            this.link3.Size = new System.Drawing.Size(107, 13);
            this.link3.TabIndex = 5;
            this.link3.TabStop = true;
            this.link3.Tag = "Software Training";
            this.link3.Text = "Software Training";
            this.toolTip.SetToolTip(this.link3, "Link to GainSeeker Software Training");
            this.link3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link3_LinkClicked);
            // 
            // pic1
            // 
            this.pic1.BackColor = System.Drawing.Color.White;
            this.pic1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pic1.Image = ((System.Drawing.Image)(resources.GetObject("pic1.Image")));
            this.pic1.Location = new System.Drawing.Point(0, 0);
            this.pic1.Name = "pic1";
            this.pic1.Size = new System.Drawing.Size(439, 93);
            this.pic1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic1.TabIndex = 11;
            this.pic1.TabStop = false;
            // 
            // lstInfo
            // 
            this.lstInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lstInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstInfo.FormattingEnabled = true;
            this.lstInfo.Location = new System.Drawing.Point(12, 102);
            this.lstInfo.Name = "lstInfo";
            this.lstInfo.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lstInfo.Size = new System.Drawing.Size(415, 225);
            this.lstInfo.TabIndex = 1;
            this.toolTip.SetToolTip(this.lstInfo, "Double-click to place contents in the clipboard");
            this.lstInfo.DoubleClick += new System.EventHandler(this.lstInfo_DoubleClick);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // attribBtn
            // 
            this.attribBtn.Location = new System.Drawing.Point(234, 346);
            this.attribBtn.Name = "attribBtn";
            this.attribBtn.Size = new System.Drawing.Size(161, 28);
            this.attribBtn.TabIndex = 12;
            this.attribBtn.Text = "Third Party Attributions...";
            this.attribBtn.UseVisualStyleBackColor = true;
            this.attribBtn.Click += new System.EventHandler(this.attribBtn_Click);
            // 
            // link4
            // 
            this.link4.AutoSize = true;
            this.link4.Location = new System.Drawing.Point(158, 460);
            this.link4.Name = "link4";
            this.link4.Size = new System.Drawing.Size(125, 13);
            this.link4.TabIndex = 13;
            this.link4.TabStop = true;
            this.link4.Tag = "warranty";
            this.link4.Text = "Warranty Information";
            this.toolTip.SetToolTip(this.link4, "Link to GainSeeker Warranty Information");
            this.link4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link4_LinkClicked);
            // 
            // AboutDlg
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(439, 527);
            this.ControlBox = false;
            this.Controls.Add(this.link4);
            this.Controls.Add(this.attribBtn);
            this.Controls.Add(this.lstInfo);
            this.Controls.Add(this.pic1);
            this.Controls.Add(this.link3);
            this.Controls.Add(this.link2);
            this.Controls.Add(this.link1);
            this.Controls.Add(this.btnStatus);
            this.Controls.Add(this.btnClose);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "8048");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.Name = "AboutDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.Load += new System.EventHandler(this.aboutDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
