/*
 * Shows a panel holding a Close button and an HtmlCtrl with its context menu enabled that fills
 * the panel. The button is created first in InitializeComponent and the HTML control after it in
 * the constructor, and the IWindow members do nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using pelvovio.db;
using pelvovio.lib;

namespace pelvovio.ui
{
    public class TodayVersePanel : Panel, IWindow
    {
        private Button btnClose;

        HtmlCtrl htmlc;

        public TodayVersePanel()
        {
            InitializeComponent();
            htmlc = new HtmlCtrl();
            htmlc.EnableContextMenu = true;
            // Docked, so it fills the panel at whatever size the parent gives it later.
            htmlc.Dock = DockStyle.Fill;
            this.Controls.Add(htmlc);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            btnClose = new Button();
            btnClose.Location = new Point(160, 8);
            btnClose.Size = new Size(72, 24);
            btnClose.Text = "Close";

            this.Controls.Add(btnClose);
                 
            this.Text = "TodayVerse";
        }

        public void updateUISetting(bool isDefault, bool isLoading)
        {
           
        }

        public void enableDict(bool isEnable)
        {

        }

        public void keyPressEvent(Keys key)
        {
            
        }

        public void keySelected(bool isSelected)
        {
            
        }
    }
}
