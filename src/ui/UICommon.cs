using System;

namespace pelvovio.ui
{
	///<summary>
	/// Common string and definition use in UI..
	/// (Default English.)
	/// <date>2005/09/15</date>
	///</summary>
	public class UICommon
	{
		/// <summary>
		/// Placeholder written in text to stand for a line break; CRLF below holds the actual
		/// carriage return and line feed pair.
		/// </summary>
		public static string xCRLF = "^p";

		/// <summary>
		/// Carriage return (13) followed by line feed (10), the two-character line break used in
		/// text on this platform.
		/// </summary>
		public static string CRLF = ("" + ((char) (13)) + (char) (10));

		public static int SCREEN_ADJUST_WIDTH = 12;

		/* Strings for CFGPathPropForm */
		public static string[] CPF_UI = {"Content: ", "App Path", " #1", " #2", " #3", "About", "Ok", "Cancel", "Preview", "English", "TradChinese", "SimpChinese", "Secret Path: ", "Time Text: ", "(x)", "Web Browser Path Setting: ", "IE", "Netscape", "Choose Type:", "Use existed", "Create new", "Choose Folder", "Use Existed", "as ", "Language Info:", "Language", "Spacing", "Close", ""};
		/* Strings for SearchWordsForm */
		public static string[] SWF_TEXT = {"1-Title", "2-Label1", "3-Button1", "4-Button2"};
		/* Strings for StatisticsStringsForm */
		public static string[] SLF_TEXT = {"1-AnalyzeInfo", "2-OldTitle", "3-NewTitle", "4-Word", "5-Count"};
		/* Strings for AboutForm */
		public static string[] ABOUT_UI = {"About", "Version --- 20061019", "from --- http://project.example"};
		/* Strings for License */
		public static string[] LICENSE = {""};
		/* Strings for RegDialog (UILang.xml rg1-rg10) */
		public static string[] RG_UI = {"Registration", "Owner: ", "Demo", "Registered", "Locked", "Serial No.:", "Key:", "Register", "Close", "This key unlocks no database."};
		/* Strings for ClipWindow */
		public static string[] CW_TEXT = {"", "from ", "  ..."};

		/* Strings for ImageText Form */
		public static string[] IMGTXT_FORM = {"Settings", "Save", "Clear"};

		/* Strings for TextSettingForm */
		public static string[] TF_TEXT = {"TextSetting", "", "", "", "", "", "", "Setting"};
		/* Strings for NoteForm */
		public static string[] NF_TEXT = {"Our notes", "Search", "Edit", "Saved.", "Check Error, Try again!", "Delete this note?", "Search Notes", "New Notes",
     "Get Content", "Get Verse", "Keyword not found!", "Update Text Index", "Paste", "Save?", "Block Selection"};
		/* Strings for BookmarkForm */
		public static string[] BMF_TEXT = {"", "", "", "", ""};
		/* Strings for bookwordsForm */
		public static string[] BW_TEXT = {"Search", "Jesus", "Paul", "God", "John", "Peter", "Solomon", "Moses"};
		/* Strings for ReadingForm */
		public static string[] RF_TEXT = {"Reading Mode", "Normal ", "Easy ", "Single ", "Press Up Key", "Landscape", "Portrait", "Ok", "Cancel", "Replace", "Coming Soon", "Use key to goto multiple text!", "Close this page?"};
		/* Strings for FindingForm */
		public static string[] FF_TEXT = {"Search Option", "Find:", "Clear", "From:", "To:", "View", "Range: ", "Cancel", "Start", "Search ... Press 'Cancel' to stop.", "Custom", "All", "Old Test.", "NewTest.",
     "Not Found!", "", "", "", "", "", "", ""};
		/* Strings for SettingForm */
		public static string[] SI_UI = {"Language", "Font", "Size", "Save", "Cancel"};
		/* Strings for ChoosingComputerForm */
		public static string[] CS_UI = {"Choose computer to export: ", "(-1) this computer"};
		/* Strings for ChoosingComputerForm */
		public static string[] DICT_UI = {"Thru", "Thru", "All", "Generic", "Standard", "Advanced", "Just a Step", "Filter"};
		/* Strings for selection Form */
		public static string[] SL_UI = {"Selection Mode"};
		/* Strings for ExportWordsForm */
		public static string[] EW_UI = {"filename:"};
		/* Strings for BibleSelectFrom form */
		public static string[] BS_UI = {"Start from", "Back", "Start from the One", "Click on the one you want to choose! Or", "This books", "This book", "Block Selection Mode", "Go to Page...", "Choose Section ...", "Search...", "Section #", "Take All!", "First Page", "Previous Page", "Last Page", "Next Page", "Paste Result", "Take Selection!", "Bible Version", "Large Font", "Small Font", "Red Letter", "Click here to Choose Chapter", "Clear", "Table Of Contents", "Find Next", "0 - -Section-", "1 - Chapter -", "2 - -Verses-", "Note:", "3 - Go To Page", "4 - Text Color", "5 - Tiny Font", "6 - Medium", "7 -      X      "};
		/* Strings for AdvancedSearch form */
		public static string[] CW_UI = {"Color", "Trim", "Close", "", "", ""};
		/* Strings for operating OpenFileDialog */
		public static string[] MS_STRING = {""};

		/// <summary>
		/// 0 - Vertical; 1- Horizontal;
		/// </summary>
		public enum DISP_MODE : byte
		{
			/// <summary>
			/// Values are fixed at 0 and 1 so the mode can be stored or compared as a single byte.
			/// </summary>
			VERTICAL = 0,
			HORIZONTAL = 1
		}

		/// <summary>
		/// Left-pads the decimal form of value with zeros up to len characters, e.g. int2string(7,
		/// 3) gives "007" and int2string(1234, 3) gives "1234" unchanged.
		/// </summary>
		public static string int2string(int value, short len)
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder(value.ToString());

			// Never truncates: a value already len digits or longer is returned as is. A negative
			// value is padded ahead of its minus sign, so -5 with len 3 gives "0-5".
			while(s.Length < len)
			{
				s.Insert(0, "0");
			}

			return s.ToString();
		}
	}
}
