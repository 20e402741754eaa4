using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio.Camera
{
	public partial class BarcodeScannerDlg
	{
		private System.ComponentModel.IContainer components = null;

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
			this.highLightButton1 = new HighLightButton();
			this.switchCameraBtn = new HighLightButton();
			this.SuspendLayout();
			// 
			// highLightButton1
			// 
			this.highLightButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.highLightButton1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.highLightButton1.BackColor = System.Drawing.Color.Black;
			this.highLightButton1.ButtonImage = null;
			this.highLightButton1.ButtonText = "Cancel";
			this.highLightButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.highLightButton1.Location = new System.Drawing.Point(443, 347);
			this.highLightButton1.MouseDownColor = System.Drawing.Color.DimGray;
			this.highLightButton1.MouseOverBorderColor = System.Drawing.Color.Black;
			this.highLightButton1.MouseOverColor = System.Drawing.Color.Silver;
			this.highLightButton1.Name = "highLightButton1";
			this.highLightButton1.Size = new System.Drawing.Size(120, 83);
			this.highLightButton1.TabIndex = 0;
			this.highLightButton1.TabStop = false;
			this.highLightButton1.TextColor = System.Drawing.Color.White;
			this.highLightButton1.ButtonClicked += new System.EventHandler(this.highLightButton1_ButtonClicked);
			// 
			// switchCameraBtn
			// 
			this.switchCameraBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.switchCameraBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.switchCameraBtn.BackColor = System.Drawing.Color.Black;
			this.switchCameraBtn.ButtonImage = null;
			this.switchCameraBtn.ButtonText = "Switch Camera";
			this.switchCameraBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.switchCameraBtn.Location = new System.Drawing.Point(12, 347);
			this.switchCameraBtn.MouseDownColor = System.Drawing.Color.DimGray;
			this.switchCameraBtn.MouseOverBorderColor = System.Drawing.Color.Black;
			this.switchCameraBtn.MouseOverColor = System.Drawing.Color.Silver;
			this.switchCameraBtn.Name = "switchCameraBtn";
			this.switchCameraBtn.Size = new System.Drawing.Size(120, 83);
			this.switchCameraBtn.TabIndex = 1;
			this.switchCameraBtn.TabStop = false;
			this.switchCameraBtn.TextColor = System.Drawing.Color.White;
			this.switchCameraBtn.ButtonClicked += new System.EventHandler(this.switchCameraBtn_ButtonClicked);
			// 
			// BarcodeScannerDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(575, 442);
			this.ControlBox = false;
			this.Controls.Add(this.switchCameraBtn);
			this.Controls.Add(this.highLightButton1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BarcodeScannerDlg";
			this.ShowIcon = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BarcodeScannerDlg_FormClosing);
			this.Shown += new System.EventHandler(this.BarcodeScannerDlg_Shown);
			this.ResumeLayout(false);
		}

		#endregion

		private HighLightButton highLightButton1;
		private HighLightButton switchCameraBtn;
	}
}
