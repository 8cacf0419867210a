using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace pelvovio.ui
{
	/// <summary>
	/// Picks the background image file of the panes, or none (""). The language code
	/// (SettingInfo.LANGUAGE) picks the captions.
	/// </summary>
	public class SelectImageDialog : System.Windows.Forms.Form
	{
		#region Members
		/// <summary>
		/// Title, Browse, None, Ok, Cancel and the file filter, per language.
		/// </summary>
		private static string[][] TEXT = {
			new string[] {"Background Image", "Browse...", "None", "Ok", "Cancel", "Images|*.jpg;*.jpeg;*.bmp;*.gif;*.png"},
			new string[] {"背景圖片", "瀏覽...", "無", "確定", "取消", "圖片|*.jpg;*.jpeg;*.bmp;*.gif;*.png"},
			new string[] {"背景图片", "浏览...", "无", "确定", "取消", "图片|*.jpg;*.jpeg;*.bmp;*.gif;*.png"}};

		private string[] text;
		private string imagePath = "";
		private bool isCancel = true;
		#endregion

		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.PictureBox pcbPreview;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnNone;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

		#region Constructor
		public SelectImageDialog(short language)
		{
			InitializeComponent();

			// A language code outside the table falls back to row 0, so -1 or 3 both show the
			// first row's captions and filter.
			text = TEXT[language >= 0 && language < TEXT.Length ? language : 0];
			this.Text = text[0];
			this.btnBrowse.Text = text[1];
			this.btnNone.Text = text[2];
			this.btnOK.Text = text[3];
			this.btnCancel.Text = text[4];
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtPath = new System.Windows.Forms.TextBox();
			this.pcbPreview = new System.Windows.Forms.PictureBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnNone = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtPath
			// 
			this.txtPath.Location = new System.Drawing.Point(8, 8);
			this.txtPath.Name = "txtPath";
			this.txtPath.ReadOnly = true;
			this.txtPath.Size = new System.Drawing.Size(224, 21);
			// 
			// pcbPreview
			// 
			this.pcbPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pcbPreview.Location = new System.Drawing.Point(8, 66);
			this.pcbPreview.Name = "pcbPreview";
			this.pcbPreview.Size = new System.Drawing.Size(224, 156);
			this.pcbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(8, 34);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(80, 24);
			this.btnBrowse.TabIndex = 0;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnNone
			// 
			this.btnNone.Location = new System.Drawing.Point(96, 34);
			this.btnNone.Name = "btnNone";
			this.btnNone.Size = new System.Drawing.Size(56, 24);
			this.btnNone.TabIndex = 1;
			this.btnNone.Click += new System.EventHandler(this.btnNone_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(106, 232);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(172, 232);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// SelectImageDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnNone);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.pcbPreview);
			this.Controls.Add(this.txtPath);
			this.Name = "SelectImageDialog";
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// In: the current image file ("" for none). Out: the chosen one.
		/// </summary>
		public string ImagePath
		{
			get { return imagePath; }
			set
			{
				imagePath = value;
				txtPath.Text = value;
				// A file that is missing or no image shows no preview.
				try
				{
					pcbPreview.Image = (value.Length > 0) ? new Bitmap(value) : null;
				}
				catch (Exception)
				{
					pcbPreview.Image = null;
				}
			}
		}

		/// <summary>
		/// True unless the dialog was closed with Ok.
		/// </summary>
		public bool IsCancel
		{
			get { return isCancel; }
		}
		#endregion

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			// Entry 5 is the filter for the language picked in the constructor.
			ofd.Filter = text[5];
			// An empty path has no folder to start from, so InitialDirectory is left at the file
			// dialog's default.
			if (imagePath.Length > 0)
			{
				ofd.InitialDirectory = Path.GetDirectoryName(imagePath);
			}
			// Cancelling the file dialog leaves ImagePath as it was.
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				this.ImagePath = ofd.FileName;
			}
		}

		private void btnNone_Click(object sender, EventArgs e)
		{
			// Goes through the property so the path box and preview clear too. The caller still
			// decides by IsCancel whether to take it.
			this.ImagePath = "";
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// isCancel starts true, so closing the dialog any other way than Ok also reports a
			// cancel.
			this.isCancel = true;
			this.Close();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.isCancel = false;
			this.Close();
		}
	}
}
