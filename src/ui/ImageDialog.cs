/*
 * Shows one image in a fixed-size gray dialog: the constructor builds the form, then lays a
 * ShowImage view, given the BibleOne instance, over the client area.
 */
using System.Windows.Forms;
using System.Drawing;

using pelvovio;
using System.Resources;

namespace pelvovio.ui
{
    public class ImageDialog : Form
    {
        public ImageDialog(BibleOne bone, Image bmp)
        {
            InitializeComponent();

            // With a null image no view is added and the dialog stays an empty gray form.
            if (bmp != null)
            {
                ShowImage shImage = new ShowImage(bone);
                shImage.Location = new Point(0, 0);
                // Size is read after InitializeComponent so the view covers the form's client area
                // at its scaled size.
                shImage.Size = ClientSize;
                shImage.DisplayedImage = bmp;
                Controls.Add(shImage);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ImageDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ImageDialog";
            this.ResumeLayout(false);
        }
    }
}
