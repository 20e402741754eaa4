/*
 * Shows a flat button with hover, press and border colors that can be restyled, and raises its
 * click events at most once per timer interval. The control wraps an inner NoFocusCueButton that
 * fills it and takes all mouse input. The color and Enabled setters call RefreshColors, which
 * copies the colors into the inner button's FlatAppearance. The mouse-enter, mouse-leave and click
 * handlers then move the border between the outline color and the background color. A click sets
 * disable_click and starts click_timer. Further clicks are ignored until the timer's first tick
 * clears the flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public class HighLightButton : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Inner button that receives every click and hover; RefreshColors and the mouse handlers
        /// restyle it through its FlatAppearance.
        /// </summary>
        private NoFocusCueButton flatButton;

        /// <summary>
        /// Starting values for the three color fields; InitializeComponent writes the same hover
        /// and press colors straight into the inner button.
        /// </summary>
        public static readonly Color DefaultMouseOverColor = Color.FromArgb(231, 253, 252);

        public static readonly Color DefaultMouseDownColor = Color.FromArgb(181, 232, 242);

        public static readonly Color DefaultMouseOverBorderColor = Color.FromArgb(121, 160, 231);
        
        public HighLightButton()
        {
            this.InitializeComponent();

            // click_timer already exists here because field initializers run before the
            // constructor body.
            this.click_timer.Interval = 600; //此处控制按钮重复点击的间隔时间
            // Together with NoFocusCueButton's non-selectable style, this keeps the control out of
            // the tab order.
            this.TabStop = false;

        }

        private Color mouseovercolor = HighLightButton.DefaultMouseOverColor;
        /// <summary>
        /// Each color setter reapplies the colors at once, so a change shows without waiting for
        /// the next mouse move.
        /// </summary>
        public Color MouseOverColor 
        {
            get
            {
                return this.mouseovercolor;
            }
            set
            {
                this.mouseovercolor = value;
                this.RefreshColors();
            }
        }

        private Color mousedowncolor = HighLightButton.DefaultMouseDownColor;
        public Color MouseDownColor
        {
            get 
            {
                return this.mousedowncolor;
            }
            set 
            {
                this.mousedowncolor = value;
                this.RefreshColors();
            }
        }

        private Color mouseoverbordercolor = HighLightButton.DefaultMouseOverBorderColor;
        public Color MouseOverBorderColor 
        {
            get
            {
                return this.mouseoverbordercolor;
            }
            set
            {
                this.mouseoverbordercolor = value;
                this.RefreshColors();
            }
        }

        /// <summary>
        /// Hides Control.BackColor so that setting it also calls RefreshColors; the background
        /// serves as the idle border color and, while disabled, as the hover and press color.
        /// </summary>
        public new Color BackColor 
        {
            get
            {
                return base.BackColor;
            }
            set 
            {
                base.BackColor = value;
                this.RefreshColors();
            }        
        }

        public Color TextColor
        {
            get
            {
                return this.flatButton.ForeColor;
            }
            set
            {
                this.flatButton.ForeColor = value;
            }
        }        

        public Image ButtonImage 
        {
            get 
            {
                return this.flatButton.Image;
            }
            set 
            {
                // Any exception from assigning the image is caught and ignored, so the setter
                // always returns normally.
                try
                {
                    this.flatButton.Image = value;
                }
                catch
                {
                }
            }
        }

        public string ButtonText 
        {
            get 
            {
                return this.flatButton.Text;
            }
            set 
            {
                this.flatButton.Text = value;
            }
        }

        private bool enabled = true;
        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        public new Boolean Enabled 
        {
            get { return this.enabled; }
            set 
            {
                this.enabled = value;
                this.RefreshColors();
            }
        }

        /// <summary>
        /// Enabled and not disposed: the configured hover and press colors apply, and the border is
        /// outlined only if the pointer is inside. Otherwise every FlatAppearance color equals
        /// BackColor, so the button gives no visual response.
        /// </summary>
        public void RefreshColors() 
        {            
            //如果按钮可用
            if (this.Enabled && !this.IsDisposed)
            {
                this.flatButton.FlatAppearance.MouseOverBackColor = this.MouseOverColor;
                this.flatButton.FlatAppearance.MouseDownBackColor = this.MouseDownColor;

                //当鼠标在控件上时显示描边
                if (this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
                {
                    this.flatButton.FlatAppearance.BorderColor = this.MouseOverBorderColor;
                }
                else
                {
                    this.flatButton.FlatAppearance.BorderColor = this.BackColor;
                }
            }
            else //如果按钮不可用
            {                             
                this.flatButton.FlatAppearance.MouseOverBackColor = this.BackColor;
                this.flatButton.FlatAppearance.MouseDownBackColor = this.BackColor;            
    
                this.flatButton.FlatAppearance.BorderColor = this.BackColor;              
            }
        }

        public event EventHandler ButtonClicked;

        /// <summary>
        /// Hides Control.Click, so only handlers attached through a HighLightButton reference are
        /// raised here.
        /// </summary>
        public new  event EventHandler Click;

        #region 事件函数

        private void flatButton_MouseEnter(object sender, EventArgs e)
        {
            this.RefreshColors();

            // MouseEnter means the pointer is inside, so the outline is set directly instead of
            // relying on the hit test.
            if (this.enabled)
            {
                this.flatButton.FlatAppearance.BorderColor = this.MouseOverBorderColor;
            }
        }

        private void flatButton_MouseLeave(object sender, EventArgs e)
        {
            // A border in the background color is invisible, so the button looks borderless when
            // the pointer is outside.
            this.flatButton.FlatAppearance.BorderColor = this.BackColor;
        }

        /// <summary>
        /// True from an accepted click until click_timer first ticks. With the 600 ms interval, two
        /// clicks 200 ms apart raise the events once.
        /// </summary>
        bool disable_click = false;
        private void flatButton_Click(object sender, EventArgs e)
        {                        
            //此处控制按钮重复点击的控制
            if (this.disable_click)           
            {
            }
            else 
            {                               
                this.disable_click = true;           
                this.click_timer.Tick += (s, ea) =>
                {
                    this.disable_click = false;
                    this.click_timer.Stop();
                };
                //开始过滤按钮重复点击，当计时周期阻满时，则执行定时器事件，恢复按钮的重复点击
                this.click_timer.Start(); 

                // The debounce window starts even when disabled; only raising the events depends
                // on enabled.
                if (this.ButtonClicked != null&&this.enabled)
                {
                    this.ButtonClicked(this, new EventArgs());
                }
                if (this.Click != null && this.enabled) 
                {
                    this.Click(this, new EventArgs());
                }
                
                // Runs after the handlers so that any Enabled or color change they made is
                // reflected.
                this.RefreshColors();
            }
        }
       
        #endregion
       
        #region 设计器中自动生成代码

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        

        private void InitializeComponent() {
            this.flatButton = new JalleRio.NoFocusCueButton();
            this.SuspendLayout();
            // 
            // flatButton
            // 
            this.flatButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.flatButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flatButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.flatButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(232)))), ((int)(((byte)(242)))));
            this.flatButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(253)))), ((int)(((byte)(252)))));
            this.flatButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flatButton.Location = new System.Drawing.Point(0, 0);
            this.flatButton.Name = "flatButton";
            this.flatButton.Size = new System.Drawing.Size(120, 83);
            this.flatButton.TabIndex = 1;
            this.flatButton.Text = "label";
            this.flatButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.flatButton.UseVisualStyleBackColor = true;
            this.flatButton.Click += new System.EventHandler(this.flatButton_Click);
            this.flatButton.MouseEnter += new System.EventHandler(this.flatButton_MouseEnter);
            this.flatButton.MouseLeave += new System.EventHandler(this.flatButton_MouseLeave);
            // 
            // HighLightButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flatButton);
            this.Name = "HighLightButton";
            this.Size = new System.Drawing.Size(120, 83);
            this.ResumeLayout(false);
        }
 
        
        private System.Windows.Forms.Timer click_timer = new Timer();//用于过滤按钮重复点击
        private System.ComponentModel.IContainer components = null;
        #endregion
    }

    /// <summary>
    /// Button that cannot be selected and never draws the dotted focus rectangle.
    /// </summary>
    public class NoFocusCueButton : System.Windows.Forms.Button
    {
        public NoFocusCueButton()
        {            
            this.SetStyle(ControlStyles.Selectable, false);
        }

        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }            
        }
    }         
}
