/*
 * Lets the user build an opaque RGB color with three 0–255 sliders or pick one of twelve preset
 * buttons, then confirm with OK or Cancel. Every slider change goes through updateSelectedColor,
 * which rebuilds the stored color and updates the number boxes and the preview panel. Preset
 * buttons assign SelectedColor, which moves all three sliders. After the form closes, the caller
 * reads IsOK and SelectedColor. The flag stays true unless Cancel was pressed, so closing the
 * window any other way also counts as OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using pelvovio.lib;

namespace pelvovio.ui
{
    public class ColorSelector : System.Windows.Forms.Form
    {
        #region Members
        private SettingInfo sif2;
        /// <summary>
        /// Always built from the three slider values with Color.FromArgb(r, g, b), so its alpha is
        /// always 255.
        /// </summary>
        private Color selectedColor;
        private bool isOK;
        #endregion

        private System.Windows.Forms.TrackBar tkbRed;
        private System.Windows.Forms.TextBox txtRed;
        private System.Windows.Forms.TextBox txtGreen;
        private System.Windows.Forms.TrackBar tkbGreen;
        private System.Windows.Forms.TextBox txtBlue;
        private System.Windows.Forms.TrackBar tkbBlue;
        private System.Windows.Forms.Panel pnlResult;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnColor1;
        private System.Windows.Forms.Button btnColor2;
        private System.Windows.Forms.Button btnColor3;
        private System.Windows.Forms.Button btnColor4;
        private System.Windows.Forms.Button btnColor5;
        private System.Windows.Forms.Button btnColor6;
        private System.Windows.Forms.Button btnColor12;
        private System.Windows.Forms.Button btnColor11;
        private System.Windows.Forms.Button btnColor10;
        private System.Windows.Forms.Button btnColor9;
        private System.Windows.Forms.Button btnColor8;
        private System.Windows.Forms.Button btnColor7;
        private MainMenu mainMenu1;

        #region Constructor
        public ColorSelector(SettingInfo sif2)
        {
            this.sif2 = sif2;

            // Must run before the text boxes and sliders below are touched, because it creates
            // them. The sliders start at 0, so the first color is black, which matches the preview
            // panel's designer color.
            InitializeComponent();
            // update text boxes displaying the color values.
            this.txtRed.Text = this.tkbRed.Value.ToString();
            this.txtGreen.Text = this.tkbGreen.Value.ToString();
            this.txtBlue.Text = this.tkbBlue.Value.ToString();
            this.updateSelectedColor();

            this.isOK = true;

            // Each preset's BackColor is also the value its click handler selects, so changing a
            // color here changes what that button picks.
            btnColor1.BackColor = Color.Black;
            btnColor2.BackColor = Color.DarkGray;
            btnColor3.BackColor = Color.Brown;
            btnColor4.BackColor = Color.DarkBlue;
            btnColor5.BackColor = Color.DarkCyan;
            btnColor6.BackColor = Color.DarkGreen;
            btnColor7.BackColor = Color.White;
            btnColor8.BackColor = Color.Gray;
            btnColor9.BackColor = Color.Red;
            btnColor10.BackColor = Color.Yellow;
            btnColor11.BackColor = Color.Blue;
            btnColor12.BackColor = Color.Green;
        }
        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.tkbRed = new System.Windows.Forms.TrackBar();
            this.txtRed = new System.Windows.Forms.TextBox();
            this.txtGreen = new System.Windows.Forms.TextBox();
            this.tkbGreen = new System.Windows.Forms.TrackBar();
            this.txtBlue = new System.Windows.Forms.TextBox();
            this.tkbBlue = new System.Windows.Forms.TrackBar();
            this.pnlResult = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnColor1 = new System.Windows.Forms.Button();
            this.btnColor2 = new System.Windows.Forms.Button();
            this.btnColor3 = new System.Windows.Forms.Button();
            this.btnColor4 = new System.Windows.Forms.Button();
            this.btnColor5 = new System.Windows.Forms.Button();
            this.btnColor6 = new System.Windows.Forms.Button();
            this.btnColor12 = new System.Windows.Forms.Button();
            this.btnColor11 = new System.Windows.Forms.Button();
            this.btnColor10 = new System.Windows.Forms.Button();
            this.btnColor9 = new System.Windows.Forms.Button();
            this.btnColor8 = new System.Windows.Forms.Button();
            this.btnColor7 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tkbRed
            // 
            this.tkbRed.Location = new System.Drawing.Point(42, 24);
            this.tkbRed.Maximum = 255;
            this.tkbRed.Name = "tkbRed";
            this.tkbRed.Size = new System.Drawing.Size(192, 45);
            this.tkbRed.TabIndex = 20;
            this.tkbRed.ValueChanged += new System.EventHandler(this.tkbRed_ValueChanged);
            // 
            // txtRed
            // 
            this.txtRed.BackColor = System.Drawing.Color.Red;
            this.txtRed.Location = new System.Drawing.Point(6, 30);
            this.txtRed.Name = "txtRed";
            this.txtRed.Size = new System.Drawing.Size(30, 21);
            this.txtRed.TabIndex = 19;
            // 
            // txtGreen
            // 
            this.txtGreen.BackColor = System.Drawing.Color.Green;
            this.txtGreen.Location = new System.Drawing.Point(6, 72);
            this.txtGreen.Name = "txtGreen";
            this.txtGreen.Size = new System.Drawing.Size(30, 21);
            this.txtGreen.TabIndex = 17;
            // 
            // tkbGreen
            // 
            this.tkbGreen.Location = new System.Drawing.Point(42, 66);
            this.tkbGreen.Maximum = 255;
            this.tkbGreen.Name = "tkbGreen";
            this.tkbGreen.Size = new System.Drawing.Size(192, 45);
            this.tkbGreen.TabIndex = 18;
            this.tkbGreen.ValueChanged += new System.EventHandler(this.tkbGreen_ValueChanged);
            // 
            // txtBlue
            // 
            this.txtBlue.BackColor = System.Drawing.Color.Blue;
            this.txtBlue.Location = new System.Drawing.Point(6, 114);
            this.txtBlue.Name = "txtBlue";
            this.txtBlue.Size = new System.Drawing.Size(30, 21);
            this.txtBlue.TabIndex = 15;
            // 
            // tkbBlue
            // 
            this.tkbBlue.Location = new System.Drawing.Point(42, 108);
            this.tkbBlue.Maximum = 255;
            this.tkbBlue.Name = "tkbBlue";
            this.tkbBlue.Size = new System.Drawing.Size(192, 45);
            this.tkbBlue.TabIndex = 16;
            this.tkbBlue.ValueChanged += new System.EventHandler(this.tkbBlue_ValueChanged);
            // 
            // pnlResult
            // 
            this.pnlResult.BackColor = System.Drawing.Color.Black;
            this.pnlResult.Location = new System.Drawing.Point(16, 222);
            this.pnlResult.Name = "pnlResult";
            this.pnlResult.Size = new System.Drawing.Size(66, 32);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(106, 232);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 24);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(172, 232);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(56, 24);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnColor1
            // 
            this.btnColor1.Location = new System.Drawing.Point(20, 160);
            this.btnColor1.Name = "btnColor1";
            this.btnColor1.Size = new System.Drawing.Size(32, 26);
            this.btnColor1.TabIndex = 11;
            this.btnColor1.Click += new System.EventHandler(this.btnColor1_Click);
            // 
            // btnColor2
            // 
            this.btnColor2.Location = new System.Drawing.Point(54, 160);
            this.btnColor2.Name = "btnColor2";
            this.btnColor2.Size = new System.Drawing.Size(32, 26);
            this.btnColor2.TabIndex = 10;
            this.btnColor2.Click += new System.EventHandler(this.btnColor2_Click);
            // 
            // btnColor3
            // 
            this.btnColor3.Location = new System.Drawing.Point(88, 160);
            this.btnColor3.Name = "btnColor3";
            this.btnColor3.Size = new System.Drawing.Size(32, 26);
            this.btnColor3.TabIndex = 9;
            this.btnColor3.Click += new System.EventHandler(this.btnColor3_Click);
            // 
            // btnColor4
            // 
            this.btnColor4.Location = new System.Drawing.Point(122, 160);
            this.btnColor4.Name = "btnColor4";
            this.btnColor4.Size = new System.Drawing.Size(32, 26);
            this.btnColor4.TabIndex = 8;
            this.btnColor4.Click += new System.EventHandler(this.btnColor4_Click);
            // 
            // btnColor5
            // 
            this.btnColor5.Location = new System.Drawing.Point(156, 160);
            this.btnColor5.Name = "btnColor5";
            this.btnColor5.Size = new System.Drawing.Size(32, 26);
            this.btnColor5.TabIndex = 7;
            this.btnColor5.Click += new System.EventHandler(this.btnColor5_Click);
            // 
            // btnColor6
            // 
            this.btnColor6.Location = new System.Drawing.Point(190, 160);
            this.btnColor6.Name = "btnColor6";
            this.btnColor6.Size = new System.Drawing.Size(32, 26);
            this.btnColor6.TabIndex = 6;
            this.btnColor6.Click += new System.EventHandler(this.btnColor6_Click);
            // 
            // btnColor12
            // 
            this.btnColor12.Location = new System.Drawing.Point(190, 190);
            this.btnColor12.Name = "btnColor12";
            this.btnColor12.Size = new System.Drawing.Size(32, 26);
            this.btnColor12.TabIndex = 0;
            this.btnColor12.Click += new System.EventHandler(this.btnColor12_Click);
            // 
            // btnColor11
            // 
            this.btnColor11.Location = new System.Drawing.Point(156, 190);
            this.btnColor11.Name = "btnColor11";
            this.btnColor11.Size = new System.Drawing.Size(32, 26);
            this.btnColor11.TabIndex = 1;
            this.btnColor11.Click += new System.EventHandler(this.btnColor11_Click);
            // 
            // btnColor10
            // 
            this.btnColor10.Location = new System.Drawing.Point(122, 190);
            this.btnColor10.Name = "btnColor10";
            this.btnColor10.Size = new System.Drawing.Size(32, 26);
            this.btnColor10.TabIndex = 2;
            this.btnColor10.Click += new System.EventHandler(this.btnColor10_Click);
            // 
            // btnColor9
            // 
            this.btnColor9.Location = new System.Drawing.Point(88, 190);
            this.btnColor9.Name = "btnColor9";
            this.btnColor9.Size = new System.Drawing.Size(32, 26);
            this.btnColor9.TabIndex = 3;
            this.btnColor9.Click += new System.EventHandler(this.btnColor9_Click);
            // 
            // btnColor8
            // 
            this.btnColor8.Location = new System.Drawing.Point(54, 190);
            this.btnColor8.Name = "btnColor8";
            this.btnColor8.Size = new System.Drawing.Size(32, 26);
            this.btnColor8.TabIndex = 4;
            this.btnColor8.Click += new System.EventHandler(this.btnColor8_Click);
            // 
            // btnColor7
            // 
            this.btnColor7.Location = new System.Drawing.Point(20, 190);
            this.btnColor7.Name = "btnColor7";
            this.btnColor7.Size = new System.Drawing.Size(32, 26);
            this.btnColor7.TabIndex = 5;
            this.btnColor7.Click += new System.EventHandler(this.btnColor7_Click);
            // 
            // ColorSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.btnColor12);
            this.Controls.Add(this.btnColor11);
            this.Controls.Add(this.btnColor10);
            this.Controls.Add(this.btnColor9);
            this.Controls.Add(this.btnColor8);
            this.Controls.Add(this.btnColor7);
            this.Controls.Add(this.btnColor6);
            this.Controls.Add(this.btnColor5);
            this.Controls.Add(this.btnColor4);
            this.Controls.Add(this.btnColor3);
            this.Controls.Add(this.btnColor2);
            this.Controls.Add(this.btnColor1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlResult);
            this.Controls.Add(this.txtBlue);
            this.Controls.Add(this.tkbBlue);
            this.Controls.Add(this.txtGreen);
            this.Controls.Add(this.tkbGreen);
            this.Controls.Add(this.txtRed);
            this.Controls.Add(this.tkbRed);
            this.Menu = this.mainMenu1;
            this.Name = "ColorSelector";
            this.Text = "Color";
            this.Load += new EventHandler(ColorSelector_Load);
            this.Activated += new EventHandler(ColorSelector_Activated);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// All three slider handlers share this one recompute, so moving any slider keeps the
        /// boxes, the panel and selectedColor in step.
        /// </summary>
        private void tkbRed_ValueChanged(object sender, System.EventArgs e)
        {
            this.updateSelectedColor();
        }

        #region Properties
        // The color that the user selects.
        public Color SelectedColor
        {
            get
            {
                return this.selectedColor;
            }
            set
            {
                // Color components are bytes from 0 to 255, which fits each slider's Maximum of
                // 255. Each assignment that changes a slider fires ValueChanged, so one set can
                // run updateSelectedColor up to four times.
                this.tkbRed.Value = value.R;
                this.tkbGreen.Value = value.G;
                this.tkbBlue.Value = value.B;
                // This covers the case where no slider value changed and no ValueChanged fired.
                // The getter then returns a rebuilt, unnamed color. For example, after setting
                // Color.Red it returns FromArgb(255, 0, 0), which has the same ARGB value but does
                // not compare equal to Color.Red with ==.
                updateSelectedColor();
            }
        }
        // Check user click OK or Cancel button.
        public bool IsOK
        {
            get
            {
                return isOK;
            }
        }
        #endregion

        /// <summary>
        /// The text boxes are only written here and never read, so typing a number into them does
        /// not change the color.
        /// </summary>
        private void updateSelectedColor()
        {
            // update the text boxes.
            this.txtRed.Text = this.tkbRed.Value.ToString();
            this.txtGreen.Text = this.tkbGreen.Value.ToString();
            this.txtBlue.Text = this.tkbBlue.Value.ToString();
            // update the selected color.
            this.selectedColor = Color.FromArgb(this.tkbRed.Value, this.tkbGreen.Value, this.tkbBlue.Value);
            this.pnlResult.BackColor = this.selectedColor;
        }

        private void tkbGreen_ValueChanged(object sender, System.EventArgs e)
        {
            this.updateSelectedColor();
        }

        private void tkbBlue_ValueChanged(object sender, System.EventArgs e)
        {
            this.updateSelectedColor();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // The flag is set before Close so that it is ready when the caller checks IsOK after
            // the dialog returns.
            this.isOK = false;
            this.Close();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.isOK = true;
            this.Close();
        }

        private void ColorSelector_Load(object sender, System.EventArgs e)
        {
            // Resets the flag to true each time Load runs, so it starts as OK.
            this.isOK = true;
        }

        /// <summary>
        /// The twelve preset handlers differ only in which button's BackColor they pass to the
        /// SelectedColor setter.
        /// </summary>
        private void btnColor1_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor1.BackColor;
        }

        private void btnColor2_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor2.BackColor;
        }

        private void btnColor3_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor3.BackColor;
        }

        private void btnColor4_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor4.BackColor;
        }

        private void btnColor5_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor5.BackColor;
        }

        private void btnColor6_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor6.BackColor;
        }

        private void btnColor7_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor7.BackColor;
        }

        private void btnColor8_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor8.BackColor;
        }

        private void btnColor9_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor9.BackColor;
        }

        private void btnColor10_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor10.BackColor;
        }

        private void btnColor11_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor11.BackColor;
        }

        private void btnColor12_Click(object sender, System.EventArgs e)
        {
            SelectedColor = btnColor12.BackColor;
        }

        /// <summary>
        /// Replaces the designer captions with entries 0 (Cancel) and 1 (OK) of UICommon.CS_UI.
        /// </summary>
        private void setUILanguage()
        {
            btnCancel.Text = UICommon.CS_UI[0];
            btnOK.Text = UICommon.CS_UI[1];
        }

        private void ColorSelector_Activated(object sender, System.EventArgs e)
        {
            // Activated fires every time the form gains focus, so the captions are read again on
            // each activation.
            setUILanguage();
        }
    }
}
