/*
 * A yellow placeholder panel that shows one centered message label inside a two-pixel black frame.
 * On every paint the label text is replaced with UICommon.EW_UI[0], overriding the text set in
 * InitializeComponent. The IWindow members have empty bodies, so calls through that interface
 * change nothing here.
 */
using System.Drawing;
using System.Windows.Forms;


namespace pelvovio.ui
{
	/// <summary>
	/// Summary description for EmptyWindow.
	/// </summary>
	public class EmptyWindow : System.Windows.Forms.Panel, IWindow
	{
        
        private BibleOne bone;
        private System.Windows.Forms.Label lblMessage;
		
		public EmptyWindow(BibleOne bone)
		{
            this.bone = bone;
			InitializeComponent();       
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblMessage = new System.Windows.Forms.Label();
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Blue;
            this.lblMessage.Location = new System.Drawing.Point(8, 24);
            this.lblMessage.Size = new System.Drawing.Size(224, 20);
            this.lblMessage.Text = "Please select Bible";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // EmptyWindow
            // 
            this.BackColor = System.Drawing.Color.Yellow;
            this.Controls.Add(this.lblMessage);
            this.Text = "EmptyWindow";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EmptyWindow_Paint);
        }
		#endregion

		private void EmptyWindow_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
            // Reloading the label text on each paint means a change to UICommon.EW_UI shows up at
            // the next repaint without any separate update call.
            lblMessage.Text = UICommon.EW_UI[0];
            g.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.Width, this.Height);
			// DrawRectangle covers width+1 by height+1 pixels, so the -1 keeps the outer line
			// inside the panel and the inner rectangle at -3 sits one pixel further in.
			g.DrawRectangle(new Pen(Color.Black), 0, 0, this.Width - 1, this.Height - 1);
			g.DrawRectangle(new Pen(Color.Black), 1, 1, this.Width - 3, this.Height - 3);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
		}

        #region --IWindow--
        /// <summary>
        /// These IWindow members are empty; calling them has no effect on this panel.
        /// </summary>
        public void updateUISetting(bool isDefault, bool isLoading)
        {}
        
        public void enableDict(bool isEnable)
        {}
        public void keyPressEvent(Keys key)
		{}

		public void keySelected(bool isSelected)
		{}
		#endregion
    }
}
