namespace JalleRio.Scripting.Base
{
    partial class DebuggerForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.layoutTable = new System.Windows.Forms.TableLayoutPanel();
            this.mainSplitter = new System.Windows.Forms.SplitContainer();
            this.leftSplitter = new System.Windows.Forms.SplitContainer();
            this.evalBtn = new System.Windows.Forms.Button();
            this.evalBox = new System.Windows.Forms.TextBox();
            this.rightSplitter = new System.Windows.Forms.SplitContainer();
            this.outputBox = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.executionModeGrp = new System.Windows.Forms.GroupBox();
            this.pauseRdo = new System.Windows.Forms.RadioButton();
            this.continueRdo = new System.Windows.Forms.RadioButton();
            this.closeBtn = new System.Windows.Forms.Button();
            this.stepBtn = new System.Windows.Forms.Button();
            this.StartBtn = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.statusLbl = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.codeBox = new JalleRio.Scripting.Base.CodeBox();
            this.variableTree = new JalleRio.Scripting.Base.DebugVariableTree();
            this.layoutTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitter)).BeginInit();
            this.mainSplitter.Panel1.SuspendLayout();
            this.mainSplitter.Panel2.SuspendLayout();
            this.mainSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftSplitter)).BeginInit();
            this.leftSplitter.Panel1.SuspendLayout();
            this.leftSplitter.Panel2.SuspendLayout();
            this.leftSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rightSplitter)).BeginInit();
            this.rightSplitter.Panel1.SuspendLayout();
            this.rightSplitter.Panel2.SuspendLayout();
            this.rightSplitter.SuspendLayout();
            this.panel1.SuspendLayout();
            this.executionModeGrp.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutTable
            // 
            this.layoutTable.ColumnCount = 1;
            this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.layoutTable.Controls.Add(this.mainSplitter, 0, 1);
            this.layoutTable.Controls.Add(this.panel1, 0, 2);
            this.layoutTable.Controls.Add(this.panel2, 0, 0);
            this.layoutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutTable.Location = new System.Drawing.Point(0, 0);
            this.layoutTable.Name = "layoutTable";
            this.layoutTable.RowCount = 3;
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 92F));
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layoutTable.Size = new System.Drawing.Size(913, 557);
            this.layoutTable.TabIndex = 1;
            // 
            // mainSplitter
            // 
            this.mainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitter.Location = new System.Drawing.Point(3, 43);
            this.mainSplitter.Name = "mainSplitter";
            // 
            // mainSplitter.Panel1
            // 
            this.mainSplitter.Panel1.Controls.Add(this.leftSplitter);
            // 
            // mainSplitter.Panel2
            // 
            this.mainSplitter.Panel2.Controls.Add(this.rightSplitter);
            this.mainSplitter.Size = new System.Drawing.Size(907, 419);
            this.mainSplitter.SplitterDistance = 631;
            this.mainSplitter.TabIndex = 4;
            // 
            // leftSplitter
            // 
            this.leftSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.leftSplitter.IsSplitterFixed = true;
            this.leftSplitter.Location = new System.Drawing.Point(0, 0);
            this.leftSplitter.Name = "leftSplitter";
            this.leftSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // leftSplitter.Panel1
            // 
            this.leftSplitter.Panel1.Controls.Add(this.codeBox);
            // 
            // leftSplitter.Panel2
            // 
            this.leftSplitter.Panel2.Controls.Add(this.evalBtn);
            this.leftSplitter.Panel2.Controls.Add(this.evalBox);
            this.leftSplitter.Size = new System.Drawing.Size(631, 419);
            this.leftSplitter.SplitterDistance = 370;
            this.leftSplitter.TabIndex = 1;
            // 
            // evalBtn
            // 
            this.evalBtn.Location = new System.Drawing.Point(351, 5);
            this.evalBtn.Name = "evalBtn";
            this.evalBtn.Size = new System.Drawing.Size(107, 32);
            this.evalBtn.TabIndex = 2;
            this.evalBtn.Text = "Evaluate";
            this.toolTip.SetToolTip(this.evalBtn, "Execute code while the script is paused");
            this.evalBtn.UseVisualStyleBackColor = true;
            this.evalBtn.Click += new System.EventHandler(this.evalBtn_Click);
            // 
            // evalBox
            // 
            this.evalBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.evalBox.Location = new System.Drawing.Point(14, 11);
            this.evalBox.Name = "evalBox";
            this.evalBox.Size = new System.Drawing.Size(322, 23);
            this.evalBox.TabIndex = 1;
            this.toolTip.SetToolTip(this.evalBox, "Press Up and Down to show previous commands.");
            this.evalBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.evalBox_KeyDown);
            // 
            // rightSplitter
            // 
            this.rightSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rightSplitter.Location = new System.Drawing.Point(0, 0);
            this.rightSplitter.Name = "rightSplitter";
            this.rightSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // rightSplitter.Panel1
            // 
            this.rightSplitter.Panel1.Controls.Add(this.outputBox);
            // 
            // rightSplitter.Panel2
            // 
            this.rightSplitter.Panel2.Controls.Add(this.variableTree);
            this.rightSplitter.Size = new System.Drawing.Size(272, 419);
            this.rightSplitter.SplitterDistance = 209;
            this.rightSplitter.TabIndex = 2;
            // 
            // outputBox
            // 
            this.outputBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputBox.Location = new System.Drawing.Point(0, 0);
            this.outputBox.Name = "outputBox";
            this.outputBox.ReadOnly = true;
            this.outputBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.outputBox.Size = new System.Drawing.Size(272, 209);
            this.outputBox.TabIndex = 0;
            this.outputBox.Text = "";
            this.outputBox.TextChanged += new System.EventHandler(this.outputBox_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.executionModeGrp);
            this.panel1.Controls.Add(this.closeBtn);
            this.panel1.Controls.Add(this.stepBtn);
            this.panel1.Controls.Add(this.StartBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 468);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(907, 86);
            this.panel1.TabIndex = 4;
            // 
            // executionModeGrp
            // 
            this.executionModeGrp.Controls.Add(this.pauseRdo);
            this.executionModeGrp.Controls.Add(this.continueRdo);
            this.executionModeGrp.Location = new System.Drawing.Point(474, 3);
            this.executionModeGrp.Name = "executionModeGrp";
            this.executionModeGrp.Size = new System.Drawing.Size(196, 74);
            this.executionModeGrp.TabIndex = 2;
            this.executionModeGrp.TabStop = false;
            this.executionModeGrp.Text = "Execution Mode";
            // 
            // pauseRdo
            // 
            this.pauseRdo.Location = new System.Drawing.Point(111, 27);
            this.pauseRdo.Name = "pauseRdo";
            this.pauseRdo.Size = new System.Drawing.Size(76, 37);
            this.pauseRdo.TabIndex = 1;
            this.pauseRdo.TabStop = true;
            this.pauseRdo.Text = "Pause";
            this.pauseRdo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.pauseRdo, "Execution will stop at every line of code");
            this.pauseRdo.UseVisualStyleBackColor = true;
            this.pauseRdo.CheckedChanged += new System.EventHandler(this.modeChanged);
            // 
            // continueRdo
            // 
            this.continueRdo.Location = new System.Drawing.Point(15, 27);
            this.continueRdo.Name = "continueRdo";
            this.continueRdo.Size = new System.Drawing.Size(83, 37);
            this.continueRdo.TabIndex = 0;
            this.continueRdo.TabStop = true;
            this.continueRdo.Text = "Continue";
            this.continueRdo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.continueRdo, "Execution will continue until completion or until a breakpoint");
            this.continueRdo.UseVisualStyleBackColor = true;
            this.continueRdo.CheckedChanged += new System.EventHandler(this.modeChanged);
            // 
            // closeBtn
            // 
            this.closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBtn.Location = new System.Drawing.Point(709, 19);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(160, 57);
            this.closeBtn.TabIndex = 3;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // stepBtn
            // 
            this.stepBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.stepBtn.Location = new System.Drawing.Point(279, 19);
            this.stepBtn.Name = "stepBtn";
            this.stepBtn.Size = new System.Drawing.Size(160, 57);
            this.stepBtn.TabIndex = 1;
            this.stepBtn.Text = "Step";
            this.toolTip.SetToolTip(this.stepBtn, "Step to the next line of code or continue until the end");
            this.stepBtn.UseVisualStyleBackColor = true;
            this.stepBtn.Click += new System.EventHandler(this.stepBtn_Click);
            // 
            // StartBtn
            // 
            this.StartBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.StartBtn.Location = new System.Drawing.Point(56, 19);
            this.StartBtn.Name = "StartBtn";
            this.StartBtn.Size = new System.Drawing.Size(160, 57);
            this.StartBtn.TabIndex = 0;
            this.StartBtn.Text = "Start";
            this.toolTip.SetToolTip(this.StartBtn, "Start code execution");
            this.StartBtn.UseVisualStyleBackColor = true;
            this.StartBtn.Click += new System.EventHandler(this.StartBtn_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.statusLbl);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(907, 34);
            this.panel2.TabIndex = 5;
            // 
            // statusLbl
            // 
            this.statusLbl.AutoSize = true;
            this.statusLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLbl.Location = new System.Drawing.Point(83, 7);
            this.statusLbl.Name = "statusLbl";
            this.statusLbl.Size = new System.Drawing.Size(73, 16);
            this.statusLbl.TabIndex = 1;
            this.statusLbl.Text = "set in code";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(11, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Status:";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // codeBox
            // 
            this.codeBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.codeBox.Location = new System.Drawing.Point(0, 0);
            this.codeBox.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.codeBox.Name = "codeBox";
            this.codeBox.ReadOnly = false;
            this.codeBox.ShowBreakPoints = false;
            this.codeBox.Size = new System.Drawing.Size(631, 370);
            this.codeBox.TabIndex = 0;
            // 
            // variableTree
            // 
            this.variableTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.variableTree.Location = new System.Drawing.Point(0, 0);
            this.variableTree.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.variableTree.Name = "variableTree";
            this.variableTree.Size = new System.Drawing.Size(272, 206);
            this.variableTree.TabIndex = 0;
            // 
            // DebuggerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(913, 557);
            this.Controls.Add(this.layoutTable);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(929, 595);
            this.Name = "DebuggerForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Debugging Window";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DebuggerForm_FormClosing);
            this.layoutTable.ResumeLayout(false);
            this.mainSplitter.Panel1.ResumeLayout(false);
            this.mainSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitter)).EndInit();
            this.mainSplitter.ResumeLayout(false);
            this.leftSplitter.Panel1.ResumeLayout(false);
            this.leftSplitter.Panel2.ResumeLayout(false);
            this.leftSplitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftSplitter)).EndInit();
            this.leftSplitter.ResumeLayout(false);
            this.rightSplitter.Panel1.ResumeLayout(false);
            this.rightSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rightSplitter)).EndInit();
            this.rightSplitter.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.executionModeGrp.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel layoutTable;
        private System.Windows.Forms.RichTextBox outputBox;
        private System.Windows.Forms.Button closeBtn;
        private System.Windows.Forms.Button stepBtn;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Button StartBtn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label statusLbl;
        private System.Windows.Forms.Label label1;
        private CodeBox codeBox;
        private System.Windows.Forms.GroupBox executionModeGrp;
        private System.Windows.Forms.RadioButton pauseRdo;
        private System.Windows.Forms.RadioButton continueRdo;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.SplitContainer rightSplitter;
        private DebugVariableTree variableTree;
        private System.Windows.Forms.SplitContainer mainSplitter;
        private System.Windows.Forms.SplitContainer leftSplitter;
        private System.Windows.Forms.Button evalBtn;
        private System.Windows.Forms.TextBox evalBox;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
