/*
 * Shows a page from the program folder in an HtmlCtrl that fills the form. An existing file is
 * opened through a file URL, and a missing one is replaced by a short generated HTML page that
 * names the file.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using pelvovio;
using pelvovio.lib;

namespace pelvovio.ui
{
    public class WebPageViewer : Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private HtmlCtrl htmlc;

        public WebPageViewer(string fileName)
        {
            InitializeComponent();

            htmlc = new HtmlCtrl();
            htmlc.EnableContextMenu = true;
            // Bounds use the form's outer Width and Height, read after InitializeComponent has set
            // its size.
            htmlc.Bounds = new Rectangle(0,0,Width,Height);
            Controls.Add(htmlc);

            // Location holds the full executable path, so the directory part is the program
            // folder.
            String assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (File.Exists(assemblyPath + "\\" + fileName))
            {
                // The URL goes to the viewer as a string, which keeps its whole address on a
                // 64-bit host.
                htmlc.Navigate("file://" + assemblyPath + "\\" + fileName);
            }
            else
            {
                // The fallback page is sent in pieces through AddText and finished with
                // EndOfSource.
                htmlc.AddText("<body bgcolor='#ffffcc'>");
                htmlc.AddText("File [" + fileName + "] does not exist.<br>");
                htmlc.AddText("</body>");
                htmlc.EndOfSource();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // WebPageViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenu1;
            this.Name = "WebPageViewer";
            this.ResumeLayout(false);
        }

    }
}
