/*
 * A modal dialog that gathers either one date/time or a start and end pair. Each constructor
 * builds the controls first and then sets values, captions and which controls show. The
 * single-value constructors hide the end controls and shrink the form. For long time formats, the
 * pickers get a seconds-only format and numeric up-downs carry hundredths (maximum 99) or
 * milliseconds (maximum 999). After ShowDialog returns OK, callers read the rebuilt dates from
 * StartDate and EndDate.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
  public class DatesDlg : Form
  {
    #region Data Members
    /// <summary>
    /// The dates the user selected.
    /// </summary>
    private DateTime startDate;
    /// <summary>
    /// Like startDate, this is only assigned in btnOK_Click, so it stays default(DateTime) if the
    /// dialog is cancelled.
    /// </summary>
    private DateTime endDate;

    /// <summary>
    /// The title if there is only one item.
    /// </summary>
    private string singleTitle = JalleRio.Properties.Resources.SelectDate;
    #endregion Data Members

    #region Construction
    /// <summary>
    /// A single start date can be specified.
    /// </summary>
    public DatesDlg(DateTime start)
    {
      InitializeComponent();

      // Setting Value outside MinDate..MaxDate throws, so out-of-range input is skipped and the
      // picker keeps its initial value; the strict comparisons also skip the exact bounds.
      if ((start < dateTimePickerStart.MaxDate) && (start > dateTimePickerStart.MinDate))
        dateTimePickerStart.Value = start;

      Text = singleTitle;
      lblEnd.Visible = false;
      dateTimePickerEnd.Visible = false;

      // The buttons are anchored to the bottom, so removing the vertical gap between the two
      // pickers pulls them up; with designer positions the gap is 124 - 35 = 89 pixels before any
      // font scaling.
      this.Height -= dateTimePickerEnd.Top - dateTimePickerStart.Top;
    }

    /// <summary>
    /// A start and end date can be specified.
    /// </summary>
    public DatesDlg(DateTime start, DateTime end, bool date, int showTime)
    {
      InitializeComponent();

      dateTimePickerStart.Value = start;
      dateTimePickerEnd.Value = end;

      if (date == false)
      {
        Text = SysAdmin.SelectTime;
        lblStart.Text = SysAdmin.StartTime;
        lblEnd.Text = SysAdmin.EndTime;
      }
      // Enum.ToObject does not validate, so an int with no TimeFormat member still converts and
      // simply fails both long-format checks in setTimes.
      setTimes(date, (TimeFormat)Enum.ToObject(typeof(TimeFormat), showTime));
    }

    /// <summary>
    /// Single date/time can be specified.
    /// </summary>
    public DatesDlg(DateTime start, bool date, int showTime, string caption, string message, bool notSet = false)
    {
      InitializeComponent();
      dateTimePickerStart.Value = start;
      Text = caption;
      lblStart.Text = message;

      // Only the start picker is configured here because the end controls are hidden just below.
      setTime(date, (TimeFormat)Enum.ToObject(typeof(TimeFormat), showTime));
      lblEnd.Visible = false;
      dateTimePickerEnd.Visible = false;

      this.Height -= dateTimePickerEnd.Top - dateTimePickerStart.Top;

      // This reuses the hundredths label as a status message, overriding any "milliseconds:" text
      // that setTime may have set.
      if (notSet)
      {
        btnOK.Text = JalleRio.Properties.Resources.TurnOn;
        lblStartHundredths.Text = JalleRio.Properties.Resources.TimerOff;
        lblStartHundredths.Visible = true;
      }
    }
    #endregion Construction

    #region Instance Functions
    /// <summary>
    /// Set the dialog up based on the param.
    /// </summary>
    private void setTimes(bool date, TimeFormat f)
    {
      dateTimePickerStart.Format = DateTimePickerFormat.Custom;
      // For time-only editing, spin buttons replace the drop-down calendar.
      dateTimePickerStart.ShowUpDown = !date;

      dateTimePickerEnd.Format = DateTimePickerFormat.Custom;
      dateTimePickerEnd.ShowUpDown = !date;

      // DateTimePicker doesn't display custom long as a time, so we have to up it separately.
      if ((f == TimeFormat.TIME_LONG) || (f == TimeFormat.TIME_LONG_MS))
      {
        dateTimePickerStart.CustomFormat = DRANERELStrings.DateTimeFormat(date, TimeFormat.TIME_SHORT_SEC);
        dateTimePickerEnd.CustomFormat = DRANERELStrings.DateTimeFormat(date, TimeFormat.TIME_SHORT_SEC);
      }
      else
      {
        dateTimePickerStart.CustomFormat = DRANERELStrings.DateTimeFormat(date, f);
        dateTimePickerEnd.CustomFormat = DRANERELStrings.DateTimeFormat(date, f);
      }

      // Here the up-downs supply the fraction of a second that the seconds-only format cannot
      // show.
      if ((f == TimeFormat.TIME_LONG) || (f == TimeFormat.TIME_LONG_MS))
      {
        lblStartHundredths.Visible = true;
        lblEndHundredths.Visible = true;

        upDownStart.Visible = true;
        upDownEnd.Visible = true;

        // Millisecond is 0..999, which fits the raised maximum; in hundredths mode the maximum
        // stays at the designer's 99.
        if (f == TimeFormat.TIME_LONG_MS)
        {
          lblStartHundredths.Text = "milliseconds:";
          lblEndHundredths.Text = "milliseconds:";
          upDownStart.Maximum = 999;
          upDownEnd.Maximum = 999;
          upDownStart.Value = dateTimePickerStart.Value.Millisecond;
          upDownEnd.Value = dateTimePickerEnd.Value.Millisecond;
        }
        else
        {
          // Integer division truncates, e.g. 987 ms becomes 98 hundredths.
          upDownStart.Value = dateTimePickerStart.Value.Millisecond / 10;
          upDownEnd.Value = dateTimePickerEnd.Value.Millisecond / 10;
        }
      }
    }

    /// <summary>
    /// Set the dialog up based on the param (single value).
    /// </summary>
    private void setTime(bool date, TimeFormat f)
    {
      dateTimePickerStart.Format = DateTimePickerFormat.Custom;
      dateTimePickerStart.ShowUpDown = !date;

      // DateTimePicker doesn't display custom long as a time, so we have to up it separately.
      if ((f == TimeFormat.TIME_LONG) || (f == TimeFormat.TIME_LONG_MS))
        dateTimePickerStart.CustomFormat = DRANERELStrings.DateTimeFormat(date, TimeFormat.TIME_SHORT_SEC);
      else
        dateTimePickerStart.CustomFormat = DRANERELStrings.DateTimeFormat(date, f);

      if ((f == TimeFormat.TIME_LONG) || (f == TimeFormat.TIME_LONG_MS))
      {
        lblStartHundredths.Visible = true;

        upDownStart.Visible = true;

        if (f == TimeFormat.TIME_LONG_MS)
        {
          lblStartHundredths.Text = "milliseconds:";
          upDownStart.Maximum = 999;
          upDownStart.Value = dateTimePickerStart.Value.Millisecond;
        }
        else
          upDownStart.Value = dateTimePickerStart.Value.Millisecond / 10;
      }
    }
    #endregion Instance Functions

    #region Event Handlers
    /// <summary>
    /// The OK has been hit - set the dates.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
      // The pickers are read even when hidden, so both dates are always produced.
      startDate = dateTimePickerStart.Value;
      endDate = dateTimePickerEnd.Value;

      // Replace the old milliseconds with the new ones from the upDown.
      int ms = (int)upDownStart.Value;
      // The designer maximum of 99 marks hundredths mode, so 45 becomes 450 ms. An up-down that
      // was never shown still has its initial value of 0, so the milliseconds are cleared in that
      // case.
      if (upDownStart.Maximum == 99)
        ms *= 10;

      // Rebuilding from its components drops any ticks below a millisecond and replaces the old
      // fraction with the up-down value.
      startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, startDate.Hour, startDate.Minute, startDate.Second, ms);

      ms = (int)upDownEnd.Value;
      if (upDownEnd.Maximum == 99)
        ms *= 10;

      endDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, endDate.Hour, endDate.Minute, endDate.Second, ms);

      // The result is set before closing so the caller's ShowDialog returns OK.
      DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// Cancel, so close and do not change the dates.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      // startDate and endDate are left untouched, so the accessors keep returning their previous
      // values.
      DialogResult = DialogResult.Cancel;
      Close();
    }
    #endregion Event Handlers

    #region Accessors/Mutators
    /// <summary>
    /// Accessor for property StartDate
    /// </summary>
    public DateTime StartDate()
    {
      // This is meaningful only after ShowDialog returned OK; otherwise it is default(DateTime).
      return startDate;
    }

    /// <summary>
    /// Accessor for property EndDate
    /// </summary>
    public DateTime EndDate()
    {
      return endDate;
    }
    #endregion Accessors/Mutators

    #region Windows Form Designer Code
    #region Visual Component Placement Variables
    #region Windows Form Designer Visual Component Placement 
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.DateTimePicker dateTimePickerStart;
    private System.Windows.Forms.DateTimePicker dateTimePickerEnd;
    private System.Windows.Forms.Label lblStart;
    private System.Windows.Forms.Label lblEnd;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    /// <summary>
    /// In btnOK_Click, this control's Maximum is read as the mode flag, telling hundredths from
    /// milliseconds.
    /// </summary>
    private NumericUpDown upDownStart;
    private NumericUpDown upDownEnd;
    private Label lblStartHundredths;
    private Label lblEndHundredths;
    private HelpProvider helpProvider;
    #endregion Visual Component Placement Variables
    #endregion Variables
    #region Visual Component Placement Functions
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Every constructor calls this before touching any control, because the controls do not exist
    /// until it runs. It also sets up-down maximums of 99, which is the hundredths default that
    /// setTimes and setTime raise only for milliseconds.
    /// </summary>
    private void InitializeComponent()
    {
      this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
      this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
      this.lblStart = new System.Windows.Forms.Label();
      this.lblEnd = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.upDownStart = new System.Windows.Forms.NumericUpDown();
      this.upDownEnd = new System.Windows.Forms.NumericUpDown();
      this.lblStartHundredths = new System.Windows.Forms.Label();
      this.lblEndHundredths = new System.Windows.Forms.Label();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      ((System.ComponentModel.ISupportInitialize)(this.upDownStart)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownEnd)).BeginInit();
      this.SuspendLayout();
      // 
      // dateTimePickerStart
      // 
      this.dateTimePickerStart.CustomFormat = "\"\"";
      this.dateTimePickerStart.Location = new System.Drawing.Point(14, 35);
      this.dateTimePickerStart.Name = "dateTimePickerStart";
      this.dateTimePickerStart.Size = new System.Drawing.Size(233, 20);
      this.dateTimePickerStart.TabIndex = 0;
      // 
      // dateTimePickerEnd
      // 
      this.dateTimePickerEnd.Location = new System.Drawing.Point(17, 124);
      this.dateTimePickerEnd.Name = "dateTimePickerEnd";
      this.dateTimePickerEnd.Size = new System.Drawing.Size(233, 20);
      this.dateTimePickerEnd.TabIndex = 2;
      // 
      // lblStart
      // 
      this.lblStart.AutoSize = true;
      this.lblStart.Location = new System.Drawing.Point(14, 13);
      this.lblStart.Name = "lblStart";
      this.lblStart.Size = new System.Drawing.Size(63, 13);
      this.lblStart.TabIndex = 2;
      this.lblStart.Text = "Start date";
      // 
      // lblEnd
      // 
      this.lblEnd.AutoSize = true;
      this.lblEnd.Location = new System.Drawing.Point(14, 102);
      this.lblEnd.Name = "lblEnd";
      this.lblEnd.Size = new System.Drawing.Size(58, 13);
      this.lblEnd.TabIndex = 3;
      this.lblEnd.Text = "End date";
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(160, 190);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(87, 28);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(14, 190);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(87, 28);
      this.btnOK.TabIndex = 4;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // upDownStart
      // 
      this.upDownStart.Location = new System.Drawing.Point(151, 61);
      this.upDownStart.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.upDownStart.Name = "upDownStart";
      this.upDownStart.Size = new System.Drawing.Size(46, 20);
      this.upDownStart.TabIndex = 1;
      this.upDownStart.Visible = false;
      // 
      // upDownEnd
      // 
      this.upDownEnd.Location = new System.Drawing.Point(151, 150);
      this.upDownEnd.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.upDownEnd.Name = "upDownEnd";
      this.upDownEnd.Size = new System.Drawing.Size(46, 20);
      this.upDownEnd.TabIndex = 3;
      this.upDownEnd.Visible = false;
      // 
      // lblStartHundredths
      // 
      this.lblStartHundredths.AutoSize = true;
      this.lblStartHundredths.Location = new System.Drawing.Point(70, 63);
      this.lblStartHundredths.Name = "lblStartHundredths";
      this.lblStartHundredths.Size = new System.Drawing.Size(72, 13);
      this.lblStartHundredths.TabIndex = 9;
      this.lblStartHundredths.Text = "Hundredths";
      this.lblStartHundredths.Visible = false;
      // 
      // lblEndHundredths
      // 
      this.lblEndHundredths.AutoSize = true;
      this.lblEndHundredths.Location = new System.Drawing.Point(70, 152);
      this.lblEndHundredths.Name = "lblEndHundredths";
      this.lblEndHundredths.Size = new System.Drawing.Size(72, 13);
      this.lblEndHundredths.TabIndex = 10;
      this.lblEndHundredths.Text = "Hundredths";
      this.lblEndHundredths.Visible = false;
      // 
      // DatesDlg
      // 
      this.helpProvider.HelpNamespace = "GainSeek.chm";
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(266, 230);
      this.Controls.Add(this.lblEndHundredths);
      this.Controls.Add(this.lblStartHundredths);
      this.Controls.Add(this.upDownEnd);
      this.Controls.Add(this.upDownStart);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.lblEnd);
      this.Controls.Add(this.lblStart);
      this.Controls.Add(this.dateTimePickerEnd);
      this.Controls.Add(this.dateTimePickerStart);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DatesDlg";
      this.ShowInTaskbar = true;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Dates";
      ((System.ComponentModel.ISupportInitialize)(this.upDownStart)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.upDownEnd)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion Visual Component Placement Functions
    #endregion Windows Form Designer Code
  }
}
