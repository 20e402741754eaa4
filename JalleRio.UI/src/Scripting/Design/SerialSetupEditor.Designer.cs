namespace JalleRio.Scripting.Design
{
    partial class SerialSetupEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.baudRateBox = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.portNumBox = new System.Windows.Forms.NumericUpDown();
            this.dataBitsBox = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.parityGrp = new System.Windows.Forms.GroupBox();
            this.spaceParityRdo = new System.Windows.Forms.RadioButton();
            this.markParityRdo = new System.Windows.Forms.RadioButton();
            this.oddParityRdo = new System.Windows.Forms.RadioButton();
            this.evenParityRdo = new System.Windows.Forms.RadioButton();
            this.noneParityRdo = new System.Windows.Forms.RadioButton();
            this.handshakeGrp = new System.Windows.Forms.GroupBox();
            this.rtsxonHandshakeRdo = new System.Windows.Forms.RadioButton();
            this.rtsHandshakeRdo = new System.Windows.Forms.RadioButton();
            this.xonHandshakeRdo = new System.Windows.Forms.RadioButton();
            this.noneHandshakeRdo = new System.Windows.Forms.RadioButton();
            this.stopBitsGrp = new System.Windows.Forms.GroupBox();
            this.twoSBRdo = new System.Windows.Forms.RadioButton();
            this.onefiveSBRdo = new System.Windows.Forms.RadioButton();
            this.oneSBRdo = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.connectBtn = new System.Windows.Forms.Button();
            this.configGrp = new System.Windows.Forms.GroupBox();
            this.openDelayBox = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.fileModeChk = new System.Windows.Forms.CheckBox();
            this.eolCmbo = new System.Windows.Forms.ComboBox();
            this.testGrp = new System.Windows.Forms.GroupBox();
            this.incomingBox = new System.Windows.Forms.RichTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.writeTestBox = new System.Windows.Forms.TextBox();
            this.writeTestBtn = new System.Windows.Forms.Button();
            this.useDefaultsChkBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.baudRateBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.portNumBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataBitsBox)).BeginInit();
            this.parityGrp.SuspendLayout();
            this.handshakeGrp.SuspendLayout();
            this.stopBitsGrp.SuspendLayout();
            this.configGrp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.openDelayBox)).BeginInit();
            this.testGrp.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(5, 8);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(176, 25);
            this.label2.TabIndex = 0;
            this.label2.Text = "Serial Port Setup";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(167, 31);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Baud Rate";
            // 
            // baudRateBox
            // 
            this.baudRateBox.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.baudRateBox.Location = new System.Drawing.Point(249, 29);
            this.baudRateBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.baudRateBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.baudRateBox.Name = "baudRateBox";
            this.baudRateBox.Size = new System.Drawing.Size(77, 23);
            this.baudRateBox.TabIndex = 2;
            this.baudRateBox.Value = new decimal(new int[] {
            9600,
            0,
            0,
            0});
            this.baudRateBox.ValueChanged += new System.EventHandler(this.baudRateBox_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(198, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 17);
            this.label3.TabIndex = 1;
            this.label3.Text = "Port Number";
            // 
            // portNumBox
            // 
            this.portNumBox.Location = new System.Drawing.Point(292, 12);
            this.portNumBox.Name = "portNumBox";
            this.portNumBox.Size = new System.Drawing.Size(55, 23);
            this.portNumBox.TabIndex = 2;
            this.portNumBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.portNumBox.ValueChanged += new System.EventHandler(this.portNumBox_ValueChanged);
            // 
            // dataBitsBox
            // 
            this.dataBitsBox.Location = new System.Drawing.Point(426, 29);
            this.dataBitsBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataBitsBox.Name = "dataBitsBox";
            this.dataBitsBox.Size = new System.Drawing.Size(55, 23);
            this.dataBitsBox.TabIndex = 5;
            this.dataBitsBox.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.dataBitsBox.ValueChanged += new System.EventHandler(this.dataBitsBox_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(355, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 17);
            this.label4.TabIndex = 4;
            this.label4.Text = "Data Bits";
            // 
            // parityGrp
            // 
            this.parityGrp.Controls.Add(this.spaceParityRdo);
            this.parityGrp.Controls.Add(this.markParityRdo);
            this.parityGrp.Controls.Add(this.oddParityRdo);
            this.parityGrp.Controls.Add(this.evenParityRdo);
            this.parityGrp.Controls.Add(this.noneParityRdo);
            this.parityGrp.Location = new System.Drawing.Point(23, 33);
            this.parityGrp.Name = "parityGrp";
            this.parityGrp.Size = new System.Drawing.Size(115, 174);
            this.parityGrp.TabIndex = 0;
            this.parityGrp.TabStop = false;
            this.parityGrp.Text = "Parity";
            // 
            // spaceParityRdo
            // 
            this.spaceParityRdo.AutoSize = true;
            this.spaceParityRdo.Location = new System.Drawing.Point(24, 137);
            this.spaceParityRdo.Name = "spaceParityRdo";
            this.spaceParityRdo.Size = new System.Drawing.Size(66, 21);
            this.spaceParityRdo.TabIndex = 4;
            this.spaceParityRdo.Text = "Space";
            this.spaceParityRdo.UseVisualStyleBackColor = true;
            this.spaceParityRdo.CheckedChanged += new System.EventHandler(this.parityRdo_CheckChanged);
            // 
            // markParityRdo
            // 
            this.markParityRdo.AutoSize = true;
            this.markParityRdo.Location = new System.Drawing.Point(24, 110);
            this.markParityRdo.Name = "markParityRdo";
            this.markParityRdo.Size = new System.Drawing.Size(57, 21);
            this.markParityRdo.TabIndex = 3;
            this.markParityRdo.Text = "Mark";
            this.markParityRdo.UseVisualStyleBackColor = true;
            this.markParityRdo.CheckedChanged += new System.EventHandler(this.parityRdo_CheckChanged);
            // 
            // oddParityRdo
            // 
            this.oddParityRdo.AutoSize = true;
            this.oddParityRdo.Location = new System.Drawing.Point(24, 83);
            this.oddParityRdo.Name = "oddParityRdo";
            this.oddParityRdo.Size = new System.Drawing.Size(53, 21);
            this.oddParityRdo.TabIndex = 2;
            this.oddParityRdo.Text = "Odd";
            this.oddParityRdo.UseVisualStyleBackColor = true;
            this.oddParityRdo.CheckedChanged += new System.EventHandler(this.parityRdo_CheckChanged);
            // 
            // evenParityRdo
            // 
            this.evenParityRdo.AutoSize = true;
            this.evenParityRdo.Location = new System.Drawing.Point(24, 56);
            this.evenParityRdo.Name = "evenParityRdo";
            this.evenParityRdo.Size = new System.Drawing.Size(58, 21);
            this.evenParityRdo.TabIndex = 1;
            this.evenParityRdo.Text = "Even";
            this.evenParityRdo.UseVisualStyleBackColor = true;
            this.evenParityRdo.CheckedChanged += new System.EventHandler(this.parityRdo_CheckChanged);
            // 
            // noneParityRdo
            // 
            this.noneParityRdo.AutoSize = true;
            this.noneParityRdo.Checked = true;
            this.noneParityRdo.Location = new System.Drawing.Point(24, 29);
            this.noneParityRdo.Name = "noneParityRdo";
            this.noneParityRdo.Size = new System.Drawing.Size(60, 21);
            this.noneParityRdo.TabIndex = 0;
            this.noneParityRdo.TabStop = true;
            this.noneParityRdo.Text = "None";
            this.noneParityRdo.UseVisualStyleBackColor = true;
            this.noneParityRdo.CheckedChanged += new System.EventHandler(this.parityRdo_CheckChanged);
            // 
            // handshakeGrp
            // 
            this.handshakeGrp.Controls.Add(this.rtsxonHandshakeRdo);
            this.handshakeGrp.Controls.Add(this.rtsHandshakeRdo);
            this.handshakeGrp.Controls.Add(this.xonHandshakeRdo);
            this.handshakeGrp.Controls.Add(this.noneHandshakeRdo);
            this.handshakeGrp.Location = new System.Drawing.Point(341, 62);
            this.handshakeGrp.Name = "handshakeGrp";
            this.handshakeGrp.Size = new System.Drawing.Size(140, 143);
            this.handshakeGrp.TabIndex = 6;
            this.handshakeGrp.TabStop = false;
            this.handshakeGrp.Text = "Handshake";
            // 
            // rtsxonHandshakeRdo
            // 
            this.rtsxonHandshakeRdo.AutoSize = true;
            this.rtsxonHandshakeRdo.Location = new System.Drawing.Point(24, 110);
            this.rtsxonHandshakeRdo.Name = "rtsxonHandshakeRdo";
            this.rtsxonHandshakeRdo.Size = new System.Drawing.Size(72, 21);
            this.rtsxonHandshakeRdo.TabIndex = 3;
            this.rtsxonHandshakeRdo.Text = "RtsXon";
            this.rtsxonHandshakeRdo.UseVisualStyleBackColor = true;
            this.rtsxonHandshakeRdo.CheckedChanged += new System.EventHandler(this.handshake_CheckChanged);
            // 
            // rtsHandshakeRdo
            // 
            this.rtsHandshakeRdo.AutoSize = true;
            this.rtsHandshakeRdo.Location = new System.Drawing.Point(24, 83);
            this.rtsHandshakeRdo.Name = "rtsHandshakeRdo";
            this.rtsHandshakeRdo.Size = new System.Drawing.Size(47, 21);
            this.rtsHandshakeRdo.TabIndex = 2;
            this.rtsHandshakeRdo.Text = "Rts";
            this.rtsHandshakeRdo.UseVisualStyleBackColor = true;
            this.rtsHandshakeRdo.CheckedChanged += new System.EventHandler(this.handshake_CheckChanged);
            // 
            // xonHandshakeRdo
            // 
            this.xonHandshakeRdo.AutoSize = true;
            this.xonHandshakeRdo.Location = new System.Drawing.Point(24, 56);
            this.xonHandshakeRdo.Name = "xonHandshakeRdo";
            this.xonHandshakeRdo.Size = new System.Drawing.Size(51, 21);
            this.xonHandshakeRdo.TabIndex = 1;
            this.xonHandshakeRdo.Text = "Xon";
            this.xonHandshakeRdo.UseVisualStyleBackColor = true;
            this.xonHandshakeRdo.CheckedChanged += new System.EventHandler(this.handshake_CheckChanged);
            // 
            // noneHandshakeRdo
            // 
            this.noneHandshakeRdo.AutoSize = true;
            this.noneHandshakeRdo.Checked = true;
            this.noneHandshakeRdo.Location = new System.Drawing.Point(24, 29);
            this.noneHandshakeRdo.Name = "noneHandshakeRdo";
            this.noneHandshakeRdo.Size = new System.Drawing.Size(60, 21);
            this.noneHandshakeRdo.TabIndex = 0;
            this.noneHandshakeRdo.TabStop = true;
            this.noneHandshakeRdo.Text = "None";
            this.noneHandshakeRdo.UseVisualStyleBackColor = true;
            this.noneHandshakeRdo.CheckedChanged += new System.EventHandler(this.handshake_CheckChanged);
            // 
            // stopBitsGrp
            // 
            this.stopBitsGrp.Controls.Add(this.twoSBRdo);
            this.stopBitsGrp.Controls.Add(this.onefiveSBRdo);
            this.stopBitsGrp.Controls.Add(this.oneSBRdo);
            this.stopBitsGrp.Location = new System.Drawing.Point(170, 58);
            this.stopBitsGrp.Name = "stopBitsGrp";
            this.stopBitsGrp.Size = new System.Drawing.Size(140, 115);
            this.stopBitsGrp.TabIndex = 3;
            this.stopBitsGrp.TabStop = false;
            this.stopBitsGrp.Text = "Stop Bits";
            // 
            // twoSBRdo
            // 
            this.twoSBRdo.AutoSize = true;
            this.twoSBRdo.Location = new System.Drawing.Point(21, 83);
            this.twoSBRdo.Name = "twoSBRdo";
            this.twoSBRdo.Size = new System.Drawing.Size(34, 21);
            this.twoSBRdo.TabIndex = 3;
            this.twoSBRdo.Text = "2";
            this.twoSBRdo.UseVisualStyleBackColor = true;
            this.twoSBRdo.CheckedChanged += new System.EventHandler(this.stopBit_CheckChanged);
            // 
            // onefiveSBRdo
            // 
            this.onefiveSBRdo.AutoSize = true;
            this.onefiveSBRdo.Location = new System.Drawing.Point(21, 56);
            this.onefiveSBRdo.Name = "onefiveSBRdo";
            this.onefiveSBRdo.Size = new System.Drawing.Size(46, 21);
            this.onefiveSBRdo.TabIndex = 2;
            this.onefiveSBRdo.Text = "1.5";
            this.onefiveSBRdo.UseVisualStyleBackColor = true;
            this.onefiveSBRdo.CheckedChanged += new System.EventHandler(this.stopBit_CheckChanged);
            // 
            // oneSBRdo
            // 
            this.oneSBRdo.AutoSize = true;
            this.oneSBRdo.Location = new System.Drawing.Point(21, 29);
            this.oneSBRdo.Name = "oneSBRdo";
            this.oneSBRdo.Size = new System.Drawing.Size(34, 21);
            this.oneSBRdo.TabIndex = 1;
            this.oneSBRdo.Text = "1";
            this.oneSBRdo.UseVisualStyleBackColor = true;
            this.oneSBRdo.CheckedChanged += new System.EventHandler(this.stopBit_CheckChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 214);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(121, 17);
            this.label5.TabIndex = 6;
            this.label5.Text = "End of Line String";
            // 
            // connectBtn
            // 
            this.connectBtn.Location = new System.Drawing.Point(23, 22);
            this.connectBtn.Name = "connectBtn";
            this.connectBtn.Size = new System.Drawing.Size(167, 45);
            this.connectBtn.TabIndex = 0;
            this.connectBtn.Text = "Connect";
            this.connectBtn.UseVisualStyleBackColor = true;
            this.connectBtn.Click += new System.EventHandler(this.connectBtn_Click);
            // 
            // configGrp
            // 
            this.configGrp.Controls.Add(this.openDelayBox);
            this.configGrp.Controls.Add(this.label6);
            this.configGrp.Controls.Add(this.fileModeChk);
            this.configGrp.Controls.Add(this.label1);
            this.configGrp.Controls.Add(this.eolCmbo);
            this.configGrp.Controls.Add(this.baudRateBox);
            this.configGrp.Controls.Add(this.dataBitsBox);
            this.configGrp.Controls.Add(this.label4);
            this.configGrp.Controls.Add(this.parityGrp);
            this.configGrp.Controls.Add(this.label5);
            this.configGrp.Controls.Add(this.stopBitsGrp);
            this.configGrp.Controls.Add(this.handshakeGrp);
            this.configGrp.Location = new System.Drawing.Point(10, 30);
            this.configGrp.Name = "configGrp";
            this.configGrp.Size = new System.Drawing.Size(528, 242);
            this.configGrp.TabIndex = 4;
            this.configGrp.TabStop = false;
            this.configGrp.Text = "Manual Configuration";
            // 
            // openDelayBox
            // 
            this.openDelayBox.Location = new System.Drawing.Point(448, 212);
            this.openDelayBox.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.openDelayBox.Name = "openDelayBox";
            this.openDelayBox.Size = new System.Drawing.Size(61, 23);
            this.openDelayBox.TabIndex = 9;
            this.openDelayBox.ValueChanged += new System.EventHandler(this.openDelayBox_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(269, 215);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(173, 17);
            this.label6.TabIndex = 8;
            this.label6.Text = "Open Delay (milliseconds)";
            // 
            // fileModeChk
            // 
            this.fileModeChk.AutoSize = true;
            this.fileModeChk.Location = new System.Drawing.Point(191, 179);
            this.fileModeChk.Name = "fileModeChk";
            this.fileModeChk.Size = new System.Drawing.Size(88, 21);
            this.fileModeChk.TabIndex = 5;
            this.fileModeChk.Text = "File Mode";
            this.fileModeChk.UseVisualStyleBackColor = true;
            this.fileModeChk.CheckedChanged += new System.EventHandler(this.fileModeChk_CheckedChanged);
            // 
            // eolCmbo
            // 
            this.eolCmbo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eolCmbo.FormattingEnabled = true;
            this.eolCmbo.Items.AddRange(new object[] {
            "Carriage Return (\\r)",
            "Line Feed (\\n)",
            "Both (\\r\\n)",
            "Form Feed (\\f)"});
            this.eolCmbo.Location = new System.Drawing.Point(143, 212);
            this.eolCmbo.Name = "eolCmbo";
            this.eolCmbo.Size = new System.Drawing.Size(120, 24);
            this.eolCmbo.TabIndex = 7;
            this.eolCmbo.SelectedIndexChanged += new System.EventHandler(this.eolCmbo_SelectedIndexChanged);
            // 
            // testGrp
            // 
            this.testGrp.Controls.Add(this.incomingBox);
            this.testGrp.Controls.Add(this.label7);
            this.testGrp.Controls.Add(this.writeTestBox);
            this.testGrp.Controls.Add(this.writeTestBtn);
            this.testGrp.Controls.Add(this.connectBtn);
            this.testGrp.Location = new System.Drawing.Point(10, 278);
            this.testGrp.Name = "testGrp";
            this.testGrp.Size = new System.Drawing.Size(528, 149);
            this.testGrp.TabIndex = 8;
            this.testGrp.TabStop = false;
            this.testGrp.Text = "Testing";
            // 
            // incomingBox
            // 
            this.incomingBox.Location = new System.Drawing.Point(215, 37);
            this.incomingBox.Name = "incomingBox";
            this.incomingBox.ReadOnly = true;
            this.incomingBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.incomingBox.Size = new System.Drawing.Size(294, 105);
            this.incomingBox.TabIndex = 4;
            this.incomingBox.Text = "";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(212, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(98, 17);
            this.label7.TabIndex = 3;
            this.label7.Text = "Incoming Data";
            // 
            // writeTestBox
            // 
            this.writeTestBox.Enabled = false;
            this.writeTestBox.Location = new System.Drawing.Point(23, 77);
            this.writeTestBox.Name = "writeTestBox";
            this.writeTestBox.Size = new System.Drawing.Size(167, 23);
            this.writeTestBox.TabIndex = 1;
            this.writeTestBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.writeTestBox_KeyUp);
            // 
            // writeTestBtn
            // 
            this.writeTestBtn.Enabled = false;
            this.writeTestBtn.Location = new System.Drawing.Point(95, 106);
            this.writeTestBtn.Name = "writeTestBtn";
            this.writeTestBtn.Size = new System.Drawing.Size(95, 36);
            this.writeTestBtn.TabIndex = 2;
            this.writeTestBtn.Text = "Test Write";
            this.writeTestBtn.UseVisualStyleBackColor = true;
            this.writeTestBtn.Click += new System.EventHandler(this.writeTestBtn_Click);
            // 
            // useDefaultsChkBox
            // 
            this.useDefaultsChkBox.AutoSize = true;
            this.useDefaultsChkBox.Location = new System.Drawing.Point(363, 13);
            this.useDefaultsChkBox.Name = "useDefaultsChkBox";
            this.useDefaultsChkBox.Size = new System.Drawing.Size(187, 21);
            this.useDefaultsChkBox.TabIndex = 3;
            this.useDefaultsChkBox.Text = "Use System Port Settings";
            this.useDefaultsChkBox.UseVisualStyleBackColor = true;
            this.useDefaultsChkBox.CheckedChanged += new System.EventHandler(this.useDefaultsChkBox_CheckedChanged);
            // 
            // SerialSetupEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.useDefaultsChkBox);
            this.Controls.Add(this.testGrp);
            this.Controls.Add(this.portNumBox);
            this.Controls.Add(this.configGrp);
            this.Controls.Add(this.label2);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SerialSetupEditor";
            this.Size = new System.Drawing.Size(553, 435);
            ((System.ComponentModel.ISupportInitialize)(this.baudRateBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.portNumBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataBitsBox)).EndInit();
            this.parityGrp.ResumeLayout(false);
            this.parityGrp.PerformLayout();
            this.handshakeGrp.ResumeLayout(false);
            this.handshakeGrp.PerformLayout();
            this.stopBitsGrp.ResumeLayout(false);
            this.stopBitsGrp.PerformLayout();
            this.configGrp.ResumeLayout(false);
            this.configGrp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.openDelayBox)).EndInit();
            this.testGrp.ResumeLayout(false);
            this.testGrp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown baudRateBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown portNumBox;
        private System.Windows.Forms.NumericUpDown dataBitsBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox parityGrp;
        private System.Windows.Forms.RadioButton markParityRdo;
        private System.Windows.Forms.RadioButton oddParityRdo;
        private System.Windows.Forms.RadioButton evenParityRdo;
        private System.Windows.Forms.RadioButton noneParityRdo;
        private System.Windows.Forms.RadioButton spaceParityRdo;
        private System.Windows.Forms.GroupBox handshakeGrp;
        private System.Windows.Forms.RadioButton rtsxonHandshakeRdo;
        private System.Windows.Forms.RadioButton rtsHandshakeRdo;
        private System.Windows.Forms.RadioButton xonHandshakeRdo;
        private System.Windows.Forms.RadioButton noneHandshakeRdo;
        private System.Windows.Forms.GroupBox stopBitsGrp;
        private System.Windows.Forms.RadioButton twoSBRdo;
        private System.Windows.Forms.RadioButton onefiveSBRdo;
        private System.Windows.Forms.RadioButton oneSBRdo;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button connectBtn;
        private System.Windows.Forms.GroupBox configGrp;
        private System.Windows.Forms.GroupBox testGrp;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox writeTestBox;
        private System.Windows.Forms.Button writeTestBtn;
        private System.Windows.Forms.CheckBox useDefaultsChkBox;
        private System.Windows.Forms.ComboBox eolCmbo;
        private System.Windows.Forms.RichTextBox incomingBox;
        private System.Windows.Forms.CheckBox fileModeChk;
        private System.Windows.Forms.NumericUpDown openDelayBox;
        private System.Windows.Forms.Label label6;
    }
}
