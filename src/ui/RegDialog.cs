using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using pelvovio.db;
using pelvovio.lib;

namespace pelvovio.ui
{
	/// <summary>
	/// The registration dialog, and the one place that decides which databases open:
	/// RegCollection holds the demo editions and the full editions whose key is stored in
	/// syek.xml. A full edition's serial comes from the device owner name and the database's key
	/// field; the key that unlocks it comes from the serial (KeyManager).
	/// </summary>
	public class RegDialog : System.Windows.Forms.Form
	{
		#region Members
		private SettingInfo _sif;
		/// <summary>
		/// One list for the whole run: PrefDialog keeps this reference, so it is refilled in place.
		/// </summary>
		private ArrayList _regCollection = new ArrayList();
		/// <summary>
		/// The serial of each line of lsbDB; "" for a database that is not locked.
		/// </summary>
		private ArrayList _serials = new ArrayList();
		#endregion

		private System.Windows.Forms.Label lblOwner;
		private System.Windows.Forms.ListBox lsbDB;
		private System.Windows.Forms.Label lblSerial;
		private System.Windows.Forms.TextBox txtSerial;
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Button btnRegister;
		private System.Windows.Forms.Button btnClose;

		#region Constructor
		public RegDialog()
		{
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblOwner = new System.Windows.Forms.Label();
			this.lsbDB = new System.Windows.Forms.ListBox();
			this.lblSerial = new System.Windows.Forms.Label();
			this.txtSerial = new System.Windows.Forms.TextBox();
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.btnRegister = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblOwner
			// 
			this.lblOwner.Location = new System.Drawing.Point(8, 8);
			this.lblOwner.Name = "lblOwner";
			this.lblOwner.Size = new System.Drawing.Size(224, 16);
			// 
			// lsbDB
			// 
			this.lsbDB.Location = new System.Drawing.Point(8, 28);
			this.lsbDB.Name = "lsbDB";
			this.lsbDB.Size = new System.Drawing.Size(224, 108);
			this.lsbDB.TabIndex = 0;
			this.lsbDB.SelectedIndexChanged += new System.EventHandler(this.lsbDB_SelectedIndexChanged);
			// 
			// lblSerial
			// 
			this.lblSerial.Location = new System.Drawing.Point(8, 146);
			this.lblSerial.Name = "lblSerial";
			this.lblSerial.Size = new System.Drawing.Size(72, 16);
			// 
			// txtSerial
			// 
			this.txtSerial.Location = new System.Drawing.Point(80, 144);
			this.txtSerial.Name = "txtSerial";
			this.txtSerial.ReadOnly = true;
			this.txtSerial.Size = new System.Drawing.Size(152, 21);
			this.txtSerial.TabIndex = 1;
			// 
			// lblKey
			// 
			this.lblKey.Location = new System.Drawing.Point(8, 174);
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size(72, 16);
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point(80, 172);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(152, 21);
			this.txtKey.TabIndex = 2;
			// 
			// btnRegister
			// 
			this.btnRegister.Location = new System.Drawing.Point(160, 200);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(72, 24);
			this.btnRegister.TabIndex = 3;
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(172, 236);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(60, 24);
			this.btnClose.TabIndex = 4;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// RegDialog
			// 
			this.AcceptButton = this.btnRegister;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnRegister);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.lblKey);
			this.Controls.Add(this.txtSerial);
			this.Controls.Add(this.lblSerial);
			this.Controls.Add(this.lsbDB);
			this.Controls.Add(this.lblOwner);
			this.Name = "RegDialog";
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The databases that may open (DBItem): every lookup of a database path goes through it.
		/// </summary>
		public ArrayList RegCollection
		{
			get { return _regCollection; }
		}
		#endregion

		/// <summary>
		/// Fills RegCollection at once from the settings' verified databases and stored keys.
		/// </summary>
		public void setData(SettingInfo sif)
		{
			_sif = sif;
			updateRegCollection();
		}

		/// <summary>
		/// Reads the rg1.. texts of the settings' language from UILang.xml into UICommon.RG_UI.
		/// Without the file the English texts stay.
		/// </summary>
		public void setLanguage()
		{
			string langFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\UILang.xml";
			if (!File.Exists(langFile))
			{
				return;
			}

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(langFile);
				foreach (XmlNode node in doc.SelectNodes("//language[@id='" + _sif.Language + "']//*"))
				{
					if (node.Name.StartsWith("rg"))
					{
						// rg1 goes to RG_UI[0].
						int i = int.Parse(node.Name.Substring(2)) - 1;
						if (i >= 0 && i < UICommon.RG_UI.Length)
						{
							UICommon.RG_UI[i] = node.InnerText;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("[E] RD SL: " + ex.Message);
			}
		}

		/// <summary>
		/// Puts the texts on the controls and lists the databases with their state.
		/// </summary>
		public void setUILanguage()
		{
			this.Text = UICommon.RG_UI[0];
			this.lblOwner.Text = UICommon.RG_UI[1] + Registry.GetOwnerName();
			this.lblSerial.Text = UICommon.RG_UI[5];
			this.lblKey.Text = UICommon.RG_UI[6];
			this.btnRegister.Text = UICommon.RG_UI[7];
			this.btnClose.Text = UICommon.RG_UI[8];
			fillList();
		}

		private void updateRegCollection()
		{
			_regCollection.Clear();
			foreach (DBItem item in _sif.ValidDBCollection)
			{
				if (item.IsDemo || _sif.SyekCollection.Contains(getKey(item)))
				{
					_regCollection.Add(item);
				}
			}
		}

		/// <summary>
		/// The serial of a database from the owner name and its key field; "" for a database
		/// without a key field.
		/// </summary>
		private string getSerial(DBItem item)
		{
			if (item.MatchingSyek == null)
			{
				return "";
			}
			if (item.Type == (short)SettingInfo.CONTENT_TYPE.DICT)
			{
				return KeyManager.getDictSN(Registry.GetOwnerName(), new string(item.MatchingSyek));
			}
			return KeyManager.getBibleSN(Registry.GetOwnerName(), new string(item.MatchingSyek));
		}

		/// <summary>
		/// The key that unlocks a database; null for one without a serial.
		/// </summary>
		private string getKey(DBItem item)
		{
			string serial = getSerial(item);
			if (serial.Length == 0)
			{
				return null;
			}
			if (item.Type == (short)SettingInfo.CONTENT_TYPE.DICT)
			{
				return KeyManager.getDictKey(serial);
			}
			return KeyManager.getBibleKey(serial);
		}

		/// <summary>
		/// One line per verified database: its name and state. The first locked one is selected,
		/// so its serial shows.
		/// </summary>
		private void fillList()
		{
			lsbDB.Items.Clear();
			_serials.Clear();
			txtSerial.Text = "";
			txtKey.Text = "";

			int selected = -1;
			foreach (DBItem item in _sif.ValidDBCollection)
			{
				string state = UICommon.RG_UI[3];
				string serial = "";
				if (item.IsDemo)
				{
					state = UICommon.RG_UI[2];
				}
				else if (!_regCollection.Contains(item))
				{
					state = UICommon.RG_UI[4];
					serial = getSerial(item);
					if (selected < 0) selected = lsbDB.Items.Count;
				}
				lsbDB.Items.Add(item.DBName + " - " + state);
				_serials.Add(serial);
			}
			if (selected < 0 && lsbDB.Items.Count > 0)
			{
				selected = 0;
			}
			lsbDB.SelectedIndex = selected;
		}

		private void lsbDB_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lsbDB.SelectedIndex >= 0)
			{
				txtSerial.Text = (string)_serials[lsbDB.SelectedIndex];
			}
		}

		/// <summary>
		/// A key that unlocks a locked database is stored in syek.xml and the lists are rebuilt.
		/// Any other key is refused and nothing is stored.
		/// </summary>
		private void btnRegister_Click(object sender, EventArgs e)
		{
			string key = txtKey.Text.Trim().ToLower();
			bool isUnlocking = false;
			foreach (DBItem item in _sif.ValidDBCollection)
			{
				if (!_regCollection.Contains(item) && key.Equals(getKey(item)))
				{
					isUnlocking = true;
				}
			}
			if (!isUnlocking)
			{
				MessageBox.Show(UICommon.RG_UI[9], UICommon.RG_UI[0]);
				// Mono makes this form the owner of the message box; at exit its finalizer would lay
				// the form out again when the text boxes' Font may already be finalized.
				foreach (Form f in OwnedForms) RemoveOwnedForm(f);
				return;
			}

			_sif.SyekCollection.Add(key);
			_sif.storeSyekData();
			updateRegCollection();
			fillList();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
