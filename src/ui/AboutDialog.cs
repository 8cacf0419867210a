/*
 * An About dialog that lays out a logo, header label, license text box and OK button in code. On
 * Load it replaces their designer text with strings from UICommon arrays. It can also enter or
 * leave full screen through dllWrapper, keyed by the window title.
 */
using pelvovio.ui;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pelvovio.ui
{
    public class AboutDialog : Form
    {

        public AboutDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private TextBox ulaContent;

        private Label headerLabel;

        private Button okButton;

        private PictureBox pcbLogo;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            pcbLogo = new PictureBox();
            this.ulaContent = new TextBox();

            this.headerLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();


            pcbLogo.Image = ((System.Drawing.Image)(resources.GetObject("pcbLogo.Image")));
            pcbLogo.Location = new System.Drawing.Point(8, 16);
            pcbLogo.Name = "pcbLogo";
            pcbLogo.Size = new System.Drawing.Size(64, 64);
            pcbLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            //
            // ulaContent
            //
            this.ulaContent.Location = new System.Drawing.Point(8, 96);
            this.ulaContent.Multiline = true;
            this.ulaContent.Name = "ulaContent";
            this.ulaContent.ScrollBars = ScrollBars.Vertical;
            this.ulaContent.Size = new System.Drawing.Size(224, 130);
            this.ulaContent.TabIndex = 1;
            this.ulaContent.Text = "User License Agreement ";

            //
            // headerLabel
            //
            this.headerLabel.Location = new System.Drawing.Point(80, 16);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(152, 72);
            this.headerLabel.Text = "Sample Press Co. Bible360 (WindowMobile version) v1.0";
            //
            // okButton
            //
            this.okButton.Location = new System.Drawing.Point(168, 232);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(62, 26);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // AboutDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.ulaContent);
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(pcbLogo);
            this.Name = "AboutDialog";
            this.Text = "About";
            this.Load += new System.EventHandler(this.AboutDialog_Load);
            this.ResumeLayout(false);

        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void AboutDialog_Load(object sender, EventArgs e)
        {
            setUILanguage();
        }

        /// <summary>
        /// Overwrites the designer defaults. ABOUT_UI is read in the order header, window title,
        /// then button text.
        /// </summary>
        private void setUILanguage()
        {
            headerLabel.Text = UICommon.ABOUT_UI[0];
            this.Text = UICommon.ABOUT_UI[1];
            okButton.Text = UICommon.ABOUT_UI[2];

            ulaContent.Text = UICommon.LICENSE[0];
        }

        /// <summary>
        /// This passes the current title, so calling it before Load sends "About" rather than the
        /// localized title.
        /// </summary>
        public void setFullScreen(bool enable)
        {
            if (enable)
            {
                dllWrapper.ShowFullScreen(this.Text);
            }
            else
            {
                dllWrapper.ShowScreenNormal(this.Text);
            }
        }

    }
}
