/*
 * Keeps the program's display and session settings in memory and reads and writes them as XML
 * files in the folder of the executing assembly. The constructor loads UIConfig.xml (fonts,
 * colours and window flags for two windows, fields ending in 1 and 2), then syek.xml (an id list),
 * then db.xml (content file paths, which are opened and version-checked into a second list), then
 * sysconfig.xml (chosen content and positions). Each colour has a SolidBrush that its setter
 * rebuilds. Several UI setters rewrite UIConfig.xml at once, while sysconfig values reach disk
 * only through storeSysConfigData.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using pelvovio.db;

namespace pelvovio.lib
{
     /// <summary>
     /// Creates GDI+ fonts and brushes, so a caller must call Dispose when finished; the class does
     /// not implement IDisposable, so a using block will not do it. Load and store methods catch
     /// their own exceptions and show a message box, but verifyDBCollection runs from loadDBData's
     /// finally block, outside that catch.
     /// </summary>
     public class SettingInfo 
     {
       //----------------------------------------------------------------
       private Font font1;
       /// <summary>
       /// font1 and font2 are the fonts for the two windows. They are built from the font name and
       /// size fields, and the FontName and FontSize setters dispose the current one before
       /// building its replacement, so a Font returned earlier by Font1 or Font2 may already be
       /// disposed.
       /// </summary>
       private Font font2;
       /// <summary>
       /// Window 1 brushes. Each is a SolidBrush made from the Color field with the same stem
       /// (verseBrush1 from verseColor1, and so on); the colour setters keep each pair matched by
       /// disposing the old brush and creating a new one.
       /// </summary>
       private Brush verseBrush1;
       private Brush contentBrush1;
       private Brush linkBrush1;
       private Brush activeHLBrush1;
       private Brush hlBrush1;
       private Brush bmBrush1;

       private Brush noteBrush1;
       private Brush topicBrush1;
       private Brush bgBrush1;

       /// <summary>
       /// Window 2 brushes, filled from the windows2 part of UIConfig.xml or from the second set of
       /// defaults, and kept matched to the Color fields ending in 2 in the same way.
       /// </summary>
       private Brush verseBrush2;
       private Brush contentBrush2;
       private Brush linkBrush2;
       private Brush activeHLBrush2;
       private Brush hlBrush2;
       private Brush bmBrush2;

       private Brush noteBrush2;
       private Brush topicBrush2;
       private Brush bgBrush2;

       /// <summary>
       /// Bitmap opened from bgImageFile by the BGImageFile setter; it stays null when the name is
       /// empty or the file cannot be opened, so readers of BGImage must allow for null.
       /// </summary>
       private Bitmap bgImage;

       /// <summary>
       /// Holds a LANGUAGE value as a short; it is saved and read back as the plain number, 0 for
       /// ENGLISH.
       /// </summary>
       private short language;
       /// <summary>
       /// Font family names for the two windows. Font objects are built from these when a fontsize
       /// element is read, so in UIConfig.xml each window's fontname has to come before its
       /// fontsize, which is the order storeUIConfigData writes them in.
       /// </summary>
       private String fontName1;
       private String fontName2;
       /// <summary>
       /// Public field read from the greekFont element and overwritten by ExistGreekFont;
       /// storeUIConfigData writes no greekFont element, so this value is not saved back to the
       /// file.
       /// </summary>
       public String fontGreekName;
       /// <summary>
       /// Both flags are set only by ExistGreekFont in this class; they start false and are not
       /// saved.
       /// </summary>
       public bool isExistGreekFont;
       public bool haveShowMes;

       public const string NA = "N/A";
       /// <summary>
       /// Static but not const, so it can be changed at run time; initUIConfigData reads it each
       /// time it builds the default fonts. The Font constructor used with it treats the size as
       /// points.
       /// </summary>
       public static int DEFAULT_FS = 9;

       /// <summary>
       /// Window 1 colours. They are saved as the signed integer from Color.ToArgb and restored
       /// with Color.FromArgb, so the alpha channel is kept along with red, green and blue.
       /// </summary>
       private Color verseColor1;
       private Color contentColor1;
       private Color linkColor1;
       private Color activeHLColor1;
       private Color hlColor1;
       private Color bmColor1;

       private Color noteColor1;
       private Color topicColor1;
       private Color bgColor1;

       /// <summary>
       /// Window 2 colours, saved and restored in the same integer form inside the windows2
       /// element.
       /// </summary>
       private Color verseColor2;
       private Color contentColor2;
       private Color linkColor2;
       private Color activeHLColor2;
       private Color hlColor2;
       private Color bmColor2;

       private Color noteColor2;
       private Color topicColor2;
       private Color bgColor2;

       /// <summary>
       /// Point sizes as whole numbers; a change through FontSize1 or FontSize2 rebuilds the
       /// matching Font.
       /// </summary>
       private int fontSize1;
       private int fontSize2;
       /// <summary>
       /// File path for the background image, saved in the bgi element as written; the empty string
       /// means no image.
       /// </summary>
       private string bgImageFile;

       private bool isScreenAdjust; //回復顯示器預設值
       private short scrollType; // 0: page ,1:line
       private short direction; // 0: L2R no-verticalized, 1: R2L no-verticalized 
                                  // 2: L2R vertical support, 3: R2L vertical support
       private bool isSync;
       /// <summary>
       /// Among these flags, IsDual, IsTitleBar, IsToolsBar and IsScrollBar save UIConfig.xml as
       /// soon as their value changes, as Direction does; isSync, isScreenAdjust and isComLock
       /// reach the file only on a later storeUIConfigData call.
       /// </summary>
       private bool isDual;
       private bool isTitleBar;
       private bool isToolsBar;
       private bool isScrollBar;
       private bool isComLock;
      
       /// <summary>
       /// Makes the first BGImageFile assignment open the image even if the new name equals the
       /// stored one; the setter clears it once a load has finished without an exception.
       /// </summary>
       private bool isFirstImage;

       /// <summary>
       /// Id strings from syek.xml. loadSyekData puts the "************" marker first, and
       /// storeSyekData leaves that marker out of the file.
       /// </summary>
       private ArrayList syekCollection;
       /// <summary>
       /// Content file paths from db.xml, each made by joining the program folder and the element
       /// text with a backslash; an entry contained, ignoring case, in an earlier one is not added.
       /// </summary>
       private ArrayList dbCollection;
       /// <summary>
       /// DBItem records for the dbCollection entries that exist, match a name in acceptFiles and
       /// pass their reader's version range; filled by verifyDBCollection in reverse order of
       /// dbCollection.
       /// </summary>
       private ArrayList validDBCollection;
       private ArrayList matchingSyekCollecion;
       /// <summary>
       /// Recognised content file names. The index of each name is used as a CONTENT_TYPE value, so
       /// this order has to match that enum: idxbib.dat is 0 (BIBLE), cal.dat is 3 (CALENDAR),
       /// mmlj.dat is 9 (OTHERS).
       /// </summary>
       private string[] acceptFiles = 
         { "idxbib.dat", "comment.dat", "dict.dat", "cal.dat", 
           "intro.dat", "person.dat",  "articles.dat", "map.dat", "tables.dat", "mmlj.dat" };
       /// <summary>
       /// Folder of the executing assembly. All four XML files are read from and written to this
       /// folder, and each path read from db.xml is joined onto it.
       /// </summary>
       private string path;

       //--- sysconfig -------------------------
       private string bibleValue1;
       private string bibleValue2;
       /// <summary>
       /// The comment, dict, intro, articles, map, tables, person and mmlj values each pair with
       /// the Idx field of the same stem and are saved together as one "value,index" element;
       /// calendarValue pairs with nthDays in the same way. viSeparator splits them again on load.
       /// </summary>
       private string commentValue;
       private string dictValue;
       private string introValue;
       private string articlesValue;
       private string mapValue;
       private string tablesValue;
       private string personValue;
       private string MMLJValue;
       private string calendarValue;

       private string commentType;
       /// <summary>
       /// Saved as the old and new elements. A missing file or a blank new element gives newBCV the
       /// starting value 2555904, while oldBCV starts at 0.
       /// </summary>
       private int oldBCV;
       private int newBCV;

       /// <summary>
       /// Saved as the bcv1 and bcv2 elements; a blank element or a missing file gives 0.
       /// </summary>
       private int bcv1;
       private int bcv2;

       private int commentIdx;
       private int dictIdx;
       private int nthDays;

       private int introIdx;
       private int articlesIdx;
       private int mapIdx;
       private int tablesIdx;
       private int personIdx;
       private int MMLJIdx;

       //-----------------------------------------------------------------
       public enum LANGUAGE 
       { 
          /// <summary>
          /// Values stored in the short language field; ENGLISH (0) is the default from
          /// initUIConfigData.
          /// </summary>
          ENGLISH = 0,
          TRAD_CHI,
          SIMP_CHI
       }
       //-----------------------------------------------------------------
       public enum SCROLLING_TYPE
       {
         /// <summary>
         /// Values stored in scrollType; PAGE is the default from initUIConfigData.
         /// </summary>
         PAGE = 0,
         LINE = 1
       }
       //-----------------------------------------------------------------
       public enum DISPLAY_CAP
       {
         /// <summary>
         /// Values stored in the short direction field; the Direction setter saves UIConfig.xml
         /// when this changes.
         /// </summary>
         L2R_NO_VERT = 0,// L2R
         R2L_NO_VERT,    // R2L
         L2R_VERT_SUPPORT,
         R2L_VERT_SUPPORT
       }
       //-----------------------------------------------------------------
       public enum CONTENT_TYPE
       {
         /// <summary>
         /// These numbers are positions in acceptFiles: verifyDBCollection uses a name's index as
         /// this enum and passes the number on as the DBItem type, so both lists must stay in the
         /// same order.
         /// </summary>
         BIBLE =0,
         COMMENT,
         DICT,
         CALENDAR,
         INTRO,
         PERSON,
         ARTICLES,
         MAP,
         TABLES,
         OTHERS
       }
       //-----------------------------------------------------------------
       public SettingInfo()
       {
         // Set first, because every load method below builds its file name from path.
         path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

         // The lists are created before loading because loadSyekData and loadDBData clear and fill
         // them rather than create them.
         syekCollection = new ArrayList();
         dbCollection = new ArrayList();
         validDBCollection = new ArrayList();
         matchingSyekCollecion = new ArrayList();

         // Set before loadUIConfigData so that a bgi element loads its bitmap even if the stored
         // name would compare equal.
         isFirstImage = true;

         // Order matters: loadDBData runs before loadSysConfigData, so commentType is still null
         // when verifyDBCollection hands it to each Bible reader during construction.
         loadUIConfigData();
         loadSyekData();
         loadDBData();
         loadSysConfigData();
       }
       //-----------------------------------------------------------------
       public void Dispose()
       {
         // Releases the two fonts and eighteen brushes this class created; after this call the
         // Font and Brush properties return disposed objects until a setter replaces them.
         font1.Dispose();
         verseBrush1.Dispose();
         contentBrush1.Dispose();
         linkBrush1.Dispose();
         activeHLBrush1.Dispose();
         hlBrush1.Dispose();
         bmBrush1.Dispose();
         noteBrush1.Dispose();
         topicBrush1.Dispose();
         bgBrush1.Dispose();

         font2.Dispose();
         verseBrush2.Dispose();
         contentBrush2.Dispose();
         linkBrush2.Dispose();
         activeHLBrush2.Dispose();
         hlBrush2.Dispose();
         bmBrush2.Dispose();
         noteBrush2.Dispose();
         topicBrush2.Dispose();
         bgBrush2.Dispose();
       }
       //-----------------------------------------------------------------
       public void loadUIConfigData()
       {
         // Reads UIConfig.xml element by element, setting fields as each known name is met;
         // unknown names, including the root, are ignored, and elements left out keep whatever the
         // fields held before.
         XmlTextReader reader = null;
         try
         {
           string fileName = path + "\\UIConfig.xml";
           // No file: all UI settings take their defaults, and no message is shown.
           if (!File.Exists(fileName))
           {
             initUIConfigData ();
             return;
           }

           // Tells which window the next fontname, fontsize or colour element belongs to. Only the
           // start tags of windows1 and windows2 change it, since end tags are not examined, so
           // everything after the windows2 start tag counts as window 2.
           bool isW1 = true;
           string strBuf = "";
         
           reader = new XmlTextReader (fileName);
           // Stops the reader from resolving external references, such as a DTD named in the file.
           reader.XmlResolver = null;
           // ReadInnerXml, used in the cases below, returns the element's content and moves the
           // reader past its end tag, so each element's value is taken once.
           while (reader.Read())
           {
             if (reader.NodeType == XmlNodeType.Element)
             {
               switch (reader.Name)
               {
                 case "language":
                   // Unlike most cases there is no empty check, so a blank or non-numeric language
                   // throws and the catch below resets every UI setting, including those already
                   // read.
                   language = Int16.Parse (reader.ReadInnerXml());
                   break;
                 case "windows1":
                   isW1 = true;
                   break;
                 case "windows2":
                   isW1 = false;
                   break;
                 // Only records the name; the Font object is made when the fontsize element that
                 // follows is read.
                 case "fontname":
                   if (isW1)
                     fontName1 = reader.ReadInnerXml();
                   else
                     fontName2 = reader.ReadInnerXml();
                   break;
                 case "fontsize":
                   if (isW1) 
                   {
                     // Builds the window 1 font from the name read earlier and the size just
                     // parsed; for example fontname Tahoma followed by fontsize 12 gives a 12
                     // point regular Tahoma.
                     fontSize1 = Int32.Parse (reader.ReadInnerXml());
                     font1 = new Font (fontName1, FontSize1,
                                     FontStyle.Regular);
                   }
                   else 
                   {
                     // Same for window 2, using fontName2.
                     fontSize2 = Int32.Parse (reader.ReadInnerXml());
                     font2 = new Font (fontName2, FontSize2,
                                     FontStyle.Regular);
                   }
                   break;
                 case "vc":
                   // Colours are stored as the signed decimal of ToArgb. An empty element leaves
                   // both colour and brush unchanged; otherwise the number is turned back into a
                   // Color and a new SolidBrush is made for the current window.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       verseColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       verseBrush1 = new SolidBrush (verseColor1);
                     }
                     else 
                     {
                       verseColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       verseBrush2 = new SolidBrush (verseColor2);
                     }
                   }
                   break;
                 case "cc":
                   // Content colour, same rule as vc.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       contentColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       contentBrush1 = new SolidBrush (contentColor1);
                     }
                     else 
                     {
                       contentColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       contentBrush2 = new SolidBrush (contentColor2);
                     }
                   }
                   break;
                 case "lc":
                   // Link colour, same rule as vc.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       linkColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       linkBrush1 = new SolidBrush (linkColor1);
                     }
                     else 
                     {
                       linkColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       linkBrush2 = new SolidBrush (linkColor2);
                     }
                   }
                   break;
                 case "ahc":
                   // Active highlight colour, same rule as vc.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       activeHLColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       activeHLBrush1 = new SolidBrush (activeHLColor1);
                     }
                     else 
                     {
                       activeHLColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       activeHLBrush2 = new SolidBrush (activeHLColor2);
                     }
                   }
                   break;
                 case "hc":
                   // Highlight colour, same rule as vc.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       hlColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       hlBrush1 = new SolidBrush (hlColor1);
                     }
                     else 
                     {
                       hlColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       hlBrush2 = new SolidBrush (hlColor2);
                     }
                   }
                   break;
                 case "bc":
                   // bc feeds bmColor and bmBrush for the current window.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       bmColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       bmBrush1 = new SolidBrush (bmColor1);
                     }
                     else 
                     {
                       bmColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       bmBrush2 = new SolidBrush (bmColor2);
                     }
                   }
                   break;
                 case "nc":
                   // nc feeds noteColor and noteBrush for the current window.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       noteColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       noteBrush1 = new SolidBrush (noteColor1);
                     }
                     else 
                     {
                       noteColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       noteBrush2 = new SolidBrush (noteColor2);
                     }
                   }
                   break;
                 case "tc":
                   // tc feeds topicColor and topicBrush for the current window.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       topicColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       topicBrush1 = new SolidBrush (topicColor1);
                     }
                     else 
                     {
                       topicColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       topicBrush2 = new SolidBrush (topicColor2);
                     }
                   }
                   break;
                 case "bgc":
                   // bgc feeds the background colour and brush; it is separate from the bgi image.
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length > 0)
                   {
                     if (isW1) 
                     {
                       bgColor1 = Color.FromArgb(Int32.Parse(strBuf));
                       bgBrush1 = new SolidBrush (bgColor1);
                     }
                     else 
                     {
                       bgColor2 = Color.FromArgb (Int32.Parse(strBuf));
                       bgBrush2 = new SolidBrush (bgColor2);
                     }
                   }
                   break;
                 // Goes through the property, not the field; because isFirstImage is still true
                 // during construction, the bitmap is opened even if the stored name compares
                 // equal.
                 case "bgi":
                   // BGImageFile loads the bitmap as well as the name.
                   BGImageFile = reader.ReadInnerXml();
                   break;
                 // Boolean.Parse accepts True and False in any letter case, which matches what
                 // bool.ToString writes in storeUIConfigData; an empty element keeps the current
                 // value.
                 case "sync":
                     strBuf = reader.ReadInnerXml();
                     if (strBuf.Length > 0) isSync = Boolean.Parse (strBuf);
                   break;
                 case "dual":
                     strBuf = reader.ReadInnerXml();
                     if (strBuf.Length > 0) isDual = Boolean.Parse (strBuf);
                   break;
                 // Parsed as a short; any short value is kept, not only PAGE or LINE.
                 case "scrolltype":
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length >0)
                     scrollType = Int16.Parse(strBuf);
                   break;
                 case "screenadjust":
                     strBuf = reader.ReadInnerXml();
                     if (strBuf.Length >0)
                       isScreenAdjust = Boolean.Parse(strBuf);
                   break;
                 // Any short is accepted here; DISPLAY_CAP defines 0 to 3.
                 case "direction":
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length >0)
                     direction = Int16.Parse(strBuf);

                   break;
                  case "titlebar":
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length >0)
                       isTitleBar = Boolean.Parse(strBuf);
                   break;
                 case "toolsbar":
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length >0)
                       isToolsBar = Boolean.Parse(strBuf);
                   break;
                 case "scrollbar":
                   strBuf = reader.ReadInnerXml();
                   if (strBuf.Length >0)
                       isScrollBar = Boolean.Parse(strBuf);
                   break;
                 // cl is the element name for isComLock.
                 case "cl":
                     strBuf = reader.ReadInnerXml();
                     if (strBuf.Length >0)
                       isComLock = Boolean.Parse (strBuf);
                   break;
                 // Read without an empty check, so an empty element sets fontGreekName to the
                 // empty string.
                 case "greekFont":
                     fontGreekName = reader.ReadInnerXml();
                   break;               
               }
             }
           }
         }
         catch (Exception ex)
         {
           // Any parse or XML error resets everything initUIConfigData covers, so a partly read
           // file leaves none of its values, and then reports the error.
           initUIConfigData();
           MessageBox.Show("[E] SI LUCD: " + ex.Message);
         }
         finally 
         {
           // Runs on the normal, early-return and error paths; reader stays null when the file was
           // missing or could not be opened.
           if (reader != null) reader.Close();
         }
       }
       //-----------------------------------------------------------------
       public void ExistGreekFont () 
       {
          // Sets the flags without looking for any font: isExistGreekFont ends true, haveShowMes
          // becomes true, and fontGreekName is replaced with a fixed name, overriding a value read
          // from greekFont.
          isExistGreekFont = false;
          haveShowMes = true;
          isExistGreekFont = true;
          fontGreekName = "Bwgrkl";
       }
       //-----------------------------------------------------------------
       private void initUIConfigData()
       {
         // Defaults for every UI setting except fontGreekName and the Greek font flags: English,
         // Tahoma at DEFAULT_FS in both windows, fixed colours, no background image.
         language = (short)LANGUAGE.ENGLISH;
         fontName1 = "Tahoma";
         fontName2 = "Tahoma";

         fontSize1 = DEFAULT_FS;
         fontSize2 = DEFAULT_FS;

         // Built directly from the fields just set, bypassing the FontName and FontSize setters.
         font1 = new Font (fontName1, DEFAULT_FS, FontStyle.Regular);
         font2 = new Font (fontName2, DEFAULT_FS, FontStyle.Regular);

        // Default colours are written as the same signed ToArgb integers that UIConfig.xml uses,
        // so values can be copied between the file and this method unchanged.
        verseColor1 = Color.FromArgb(-16776961);
        contentColor1 = Color.FromArgb(-16777216);
        linkColor1 = Color.FromArgb(-16777077);
        activeHLColor1 = Color.FromArgb(-4012233);
        hlColor1 = Color.FromArgb(-5952982);
        bmColor1 = Color.FromArgb(-5658199);
        noteColor1 = Color.FromArgb(-16744448);
	    topicColor1 = Color.FromArgb (-16776961);
        bgColor1 = Color.FromArgb(-135);

        // Window 2 defaults differ from window 1 except for the content, note and topic colours,
        // which use the same integers.
        verseColor2 = Color.FromArgb(-65536);
        contentColor2 = Color.FromArgb(-16777216);
        linkColor2 = Color.FromArgb(-65536);
        activeHLColor2 = Color.FromArgb(-8388480);
        hlColor2 = Color.FromArgb(-65536);
        bmColor2 = Color.FromArgb(-23296);
        noteColor2 = Color.FromArgb(-16744448);
	    topicColor2 = Color.FromArgb (-16776961);
        bgColor2 = Color.FromArgb(-4521985);

         // Brushes are made after all colours so each comes from its finished colour.
         verseBrush1 = new SolidBrush (verseColor1);
         contentBrush1 = new SolidBrush (contentColor1);
         linkBrush1 = new SolidBrush (linkColor1);
         activeHLBrush1 = new SolidBrush (activeHLColor1);
         hlBrush1 = new SolidBrush (hlColor1);
         bmBrush1 = new SolidBrush (bmColor1);
         noteBrush1 = new SolidBrush (noteColor1);
         topicBrush1 = new SolidBrush (topicColor1);
         bgBrush1 = new SolidBrush (bgColor1);

         verseBrush2 = new SolidBrush (verseColor2);
         contentBrush2 = new SolidBrush (contentColor2);
         linkBrush2 = new SolidBrush (linkColor2);
         activeHLBrush2 = new SolidBrush (activeHLColor2);
         hlBrush2 = new SolidBrush (hlColor2);
         bmBrush2 = new SolidBrush (bmColor2);
         noteBrush2 = new SolidBrush (noteColor2);
         topicBrush2 = new SolidBrush (topicColor2);
       
         bgBrush2 = new SolidBrush (bgColor2);

         // No background image: the empty name is what storeUIConfigData writes and what the
         // BGImageFile setter treats as none.
         bgImageFile = "";
         bgImage = null;

         // Page scrolling and left-to-right, non-vertical layout.
         scrollType = (short)SCROLLING_TYPE.PAGE;
         direction = (short)DISPLAY_CAP.L2R_NO_VERT;
         
         // isSync and isScrollBar start true; isDual, isScreenAdjust, isTitleBar, isToolsBar and
         // isComLock start false.
         isSync = true;
         isScreenAdjust = false;
         isDual = false;

         isTitleBar = false;
         isToolsBar = false;
         isScrollBar = true;

         isComLock = false;

       }
       //-----------------------------------------------------------------
       public void storeUIConfigData()
       {
         // Writes every UI setting to UIConfig.xml, replacing the file. The layout mirrors what
         // loadUIConfigData reads: language, a windows1 block, a windows2 block, then the shared
         // image and flag elements. Several property setters call it, so any of them rewrites the
         // whole file, carrying along every setting changed in memory so far.
         XmlTextWriter writer=null;
         try
         {
           string fileName = path + "\\UIConfig.xml";
           // Creating the writer creates or truncates the file at once, so an error later in this
           // method can leave an incomplete file.
           writer = new XmlTextWriter(fileName, Encoding.UTF8);
           writer.Formatting = Formatting.Indented;
           writer.Indentation = 4;
           writer.WriteStartDocument();
           // The root name is not checked by the loader, which only switches on child element
           // names.
           writer.WriteStartElement("configuration");

           // Saved as the plain number, so Int16.Parse reads it back.
           writer.WriteStartElement ("language");
           writer.WriteString (language.ToString());
           writer.WriteEndElement();
           
           // The windows1 start tag is what makes the loader send the following font and colour
           // elements to window 1; fontname must stay ahead of fontsize.
           writer.WriteStartElement ("windows1");
           writer.WriteStartElement ("fontname");
           writer.WriteString (fontName1);
           writer.WriteEndElement();
           writer.WriteStartElement ("fontsize");
           writer.WriteString (fontSize1.ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("vc");
           // ToArgb gives a signed 32-bit integer, the inverse of the Color.FromArgb call in the
           // loader.
           writer.WriteString (verseColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("cc");
           writer.WriteString (contentColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("lc");
           writer.WriteString (linkColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("ahc");
           writer.WriteString (activeHLColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("hc");
           writer.WriteString (hlColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("bc");
           writer.WriteString (bmColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("nc");
           writer.WriteString (noteColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("tc");
           writer.WriteString (topicColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("bgc");
           writer.WriteString (bgColor1.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteEndElement (); // end of windows1

           // Same elements for window 2; this start tag switches the loader to the fields ending
           // in 2.
           writer.WriteStartElement ("windows2");
           writer.WriteStartElement ("fontname");
           writer.WriteString (fontName2);
           writer.WriteEndElement();
           writer.WriteStartElement ("fontsize");
           writer.WriteString (fontSize2.ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("vc");
           writer.WriteString (verseColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("cc");
           writer.WriteString (contentColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("lc");
           writer.WriteString (linkColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("ahc");
           writer.WriteString (activeHLColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("hc");
           writer.WriteString (hlColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("bc");
           writer.WriteString (bmColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("nc");
           writer.WriteString (noteColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("tc");
           writer.WriteString (topicColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteStartElement ("bgc");
           writer.WriteString (bgColor2.ToArgb().ToString());
           writer.WriteEndElement();
           writer.WriteEndElement (); // end of windows2

           // Shared settings follow outside both window blocks; the loader does not tie them to a
           // window.
           writer.WriteStartElement ("bgi");
           writer.WriteString (bgImageFile);
           writer.WriteEndElement();

           writer.WriteStartElement ("sync");
           // bool.ToString writes True or False, which Boolean.Parse reads back.
           writer.WriteString (isSync.ToString());
           writer.WriteEndElement();

           writer.WriteStartElement ("dual");
           writer.WriteString (isDual.ToString());
           writer.WriteEndElement();

           writer.WriteStartElement ("scrolltype");
           writer.WriteString (scrollType.ToString());
           writer.WriteEndElement();

           writer.WriteStartElement ("screenadjust");
           writer.WriteString (isScreenAdjust.ToString());
           writer.WriteEndElement();

          writer.WriteStartElement ("direction");
          writer.WriteString (direction.ToString());
          writer.WriteEndElement();          

          writer.WriteStartElement ("titlebar");
          writer.WriteString (isTitleBar.ToString());
          writer.WriteEndElement();          

          writer.WriteStartElement ("toolsbar");
          writer.WriteString (isToolsBar.ToString());
          writer.WriteEndElement();     
     
          writer.WriteStartElement ("scrollbar");
          writer.WriteString (isScrollBar.ToString());
          writer.WriteEndElement();     

          writer.WriteStartElement ("cl");
          writer.WriteString (isComLock.ToString());
          writer.WriteEndElement();     

           // WriteEndDocument closes the still-open configuration element.
           writer.WriteEndDocument();
           writer.Close();
         }
         catch (Exception ex)
         {
           // A failure only shows a message; the in-memory settings are unchanged.
           MessageBox.Show("[E] SI SUCD: " + ex.Message);
         }
         finally
         {
           if (writer !=null) writer.Close();
         }
      }
      
    /// <summary>
    /// Set from the commenttype element of sysconfig.xml and saved there; also passed to each Bible
    /// reader built in verifyDBCollection.
    /// </summary>
    public string CommentType 
    { 
      get {return this.commentType;}
      set 
      {
        this.commentType = value;
      }
    }
    //------------------------------------------------------------
    public  short Language
    {
       // The setter only changes the field; language reaches the file when storeUIConfigData runs.
       get {return this.language;}

       set
       {
         if (this.language != value)
         {
           this.language = value;
         }
       } 
    }
     //------------------------------------------------------------
     public Font Font1
     {
       // Setting Font1 replaces only the Font object; fontName1 and fontSize1, which
       // storeUIConfigData saves, stay as they were, and a later FontName1 or FontSize1 change
       // disposes the font assigned here.
       get {return this.font1;}
       set {
               if (font1 != value)
                  font1 = value;
           }
     }
     //------------------------------------------------------------
     public string FontName1
     {
       get {return this.fontName1;}
       set 
       {
        // On a new name, the old font is disposed and rebuilt at the current size; an equal name
        // leaves the font untouched.
        if (fontName1 != value)
        {
          int fs =this.FontSize1;
          fontName1 = value;
          if (font1 != null)
          {
            font1.Dispose();
            font1 = null;
         }
         font1 = new Font (fontName1, fs, FontStyle.Regular);
        }
    }
  }
     //------------------------------------------------------------
     public int FontSize1
     {
       get {return this.fontSize1;}
       set {
         // On a new size, the old font is disposed and rebuilt with the current name; for example
         // going from 9 to 12 with Tahoma gives a 12 point Tahoma. An equal size does nothing.
         if (this.fontSize1 != value)
         {
            fontSize1 = value;
            // fs is read back through the property, so it equals the value just stored.
            int fs =this.FontSize1;
            if (font1 !=null) 
            {
              font1.Dispose();
              font1 = null;
            }
            font1 = new Font (fontName1, fs, FontStyle.Regular);
         }
       }
     }
     //------------------------------------------------------------
     public Font Font2
     {
       get {return this.font2;}
       set 
       {
         // As with Font1, the reference changes but fontName2 and fontSize2 do not.
         if (this.font2 != value)
             this.font2 = value;
       }
     }
     //------------------------------------------------------------
     public string FontName2
     {
       get {return this.fontName2;}
       set {
            // Rebuilds font2 at the current size when the name changes.
            if (fontName2 != value)
            {
               int fs =this.FontSize2;
               fontName2 = value;
               if (font2 != null) 
               {
                 font2.Dispose();
                 font2 = null;
               }
               font2 = new Font (fontName2, fs, FontStyle.Regular);
            }
           }
     }
     //---------------------------------------------------------
     public int FontSize2
     {
       get {return this.fontSize2;}
       set {
             // Rebuilds font2 with the current name when the size changes.
             if (this.fontSize2 != value)
             {
               fontSize2 = value;
               int fs =this.FontSize2;
               if (font2 !=null)
               {
                 font2.Dispose();
                 font2 = null;
               }
               font2 = new Font (fontName2, fs, FontStyle.Regular);
             }
           }
     }
     //---------------------------------------------------------
     public short ScrollType 
     {
       // Not saved here; the value reaches UIConfig.xml on the next storeUIConfigData.
       get {return scrollType;}
       set
       {
         if (scrollType != value)
         {
           scrollType = value;
         }
       }
     }
     //---------------------------------------------------------
     public Color VerseColor1
     {
       get {return 
              this.verseColor1;
             }
      set {
          // Color equality also compares how the colour was made, so a named colour and
          // Color.FromArgb of the same integer count as different and still rebuild the brush. On
          // a change the old brush is disposed before the new one is made.
          if (verseColor1 != value)
          {
           verseColor1 = value;
           if (verseBrush1 !=null)
           {
             verseBrush1.Dispose();
             verseBrush1 = null;
           }
           verseBrush1 = new SolidBrush (verseColor1);
         }
      }
     }
     /// <summary>
     /// Returns the live brush owned here; it is disposed when VerseColor1 changes or Dispose runs,
     /// so a reference held by a caller can end up disposed.
     /// </summary>
     public Brush VerseBrush1
     {
       get {return verseBrush1;}
     }
     public Color VerseColor2
     {
       get {return this.verseColor2;}
       // Window 2 counterpart of VerseColor1, with the same dispose-and-rebuild step.
       set {
         if (verseColor2 != value)
         {
           verseColor2 = value;
           if (verseBrush2 !=null)
           {
             verseBrush2.Dispose();
             verseBrush2 = null;
           }
 
           verseBrush2 = new SolidBrush (verseColor2);
        }
      }
     }
     //------------------------------------------------------------
     public Brush VerseBrush2
     {
       get {return   verseBrush2;}
     }

     //------------------------------------------------------------
     public Color ContentColor1
     {
       // Same pattern for the content colour and brush of window 1.
       get {return this.contentColor1;}
       set {  
             if (contentColor1 != value)
             {
               contentColor1 = value;
               if (contentBrush1 !=null)
               {
                 contentBrush1.Dispose();
                 contentBrush1 = null;
               }
               contentBrush1 = new SolidBrush (contentColor1);
             }
           }
     }
     /// <summary>
     /// Live brush, replaced whenever ContentColor1 changes.
     /// </summary>
     public Brush ContentBrush1
     {
       get {return    contentBrush1;}
     }
     public Color ContentColor2
     {
       get {return this.contentColor2;}
       // Window 2 content colour, same dispose-and-rebuild step.
       set {
         if (contentColor2 != value)
         {
           contentColor2 = value;
           if (contentBrush2 !=null)
           {
             contentBrush2.Dispose();
             contentBrush2 = null;
           }
           contentBrush2 = new SolidBrush (contentColor2);
         }
      }
     }
     //------------------------------------------------------------
     public Brush ContentBrush2
     {
       get {return   contentBrush2;}
     }
     //------------------------------------------------------------
     public Color LinkColor1
     {
       get {return this.linkColor1;}
       // Link colour for window 1; the brush is rebuilt only on a real change.
       set {  
             if (linkColor1 != value)
             {
               linkColor1 = value;
               if (linkBrush1 !=null)
               {
                 linkBrush1.Dispose();
                 linkBrush1 = null;
               }
               linkBrush1 = new SolidBrush (linkColor1);
             }
           }
     }
     public Brush LinkBrush1
     {
       get {return  linkBrush1;}
     }
     public Color LinkColor2
     {
       get {return this.linkColor2;}
       // Link colour for window 2, same rule.
       set {  
             if (linkColor2 != value)
             {
               linkColor2 = value;
               if (linkBrush2 !=null)
               {
                 linkBrush2.Dispose();
                 linkBrush2 = null;
               }
               linkBrush2 = new SolidBrush (linkColor2);
             }
           }
     }
     public Brush LinkBrush2
     {
       get {return   linkBrush2;}
     }
     //------------------------------------------------------------
     public Color ActiveHLColor1
     {
       get {return this.activeHLColor1;}
       // Active highlight colour for window 1, same rule.
       set {  
             if (activeHLColor1 != value)
             {
               activeHLColor1 = value;
               if (activeHLBrush1 !=null)
               {
                 activeHLBrush1.Dispose();
                 activeHLBrush1 = null;
               }

               activeHLBrush1 = new SolidBrush (activeHLColor1);
             }
           }
     }
     //------------------------------------------------------------
     public Brush ActiveHLBrush1
     {
       get {return    activeHLBrush1;}
     }
     public Color ActiveHLColor2
     {
       get {return this.activeHLColor2;}
       // Active highlight colour for window 2, same rule.
       set {  
             if (activeHLColor2 != value)
             {
               activeHLColor2 = value;
               if (activeHLBrush2 !=null)
               {
                 activeHLBrush2.Dispose();
                 activeHLBrush2 = null;
               }
               activeHLBrush2 = new SolidBrush (activeHLColor2);
             }
           }
     }

     //------------------------------------------------------------
     public Brush ActiveHLBrush2
     {
       get {return    activeHLBrush2;}
     }
     //------------------------------------------------------------
     public Color HLColor1
     {
       get {return this.hlColor1;}
       // Highlight colour for window 1, same rule.
       set {  
             if (hlColor1 != value)
             {
               hlColor1 = value;
               if (hlBrush1 != null) 
               {
                 hlBrush1.Dispose();
                 hlBrush1 = null;
               }
               hlBrush1 = new SolidBrush (hlColor1);
             }
           }
     }
     //------------------------------------------------------------
     public Brush HLBrush1
     {
       get {return   hlBrush1;}
     }
     public Color HLColor2
     {
       get {return this.hlColor2;}
       // Highlight colour for window 2, same rule.
       set {  
             if (hlColor2 != value)
             {
               hlColor2 = value;
               if (hlBrush2!= null) 
               {
                 hlBrush2.Dispose();
                 hlBrush2 = null;
               }
               hlBrush2 = new SolidBrush (hlColor2);
             }
           }
     }
     //------------------------------------------------------------
     public Brush HLBrush2
     {
       get {return   hlBrush2;}
     }
     //------------------------------------------------------------
     public Color BMColor1
     {
       get {return this.bmColor1;}
       // bm colour for window 1, saved in the bc element.
       set {  
             if (bmColor1 != value)
             {
               bmColor1 = value;
               if (bmBrush1 != null)
               {
                 bmBrush1.Dispose();
                 bmBrush1 = null;
               }
               bmBrush1 = new SolidBrush (bmColor1);
             }
           }
     }
     //------------------------------------------------------------
     public Brush BMBrush1
     {
       get {return   bmBrush1;}
     }
     //------------------------------------------------------------
     public Color BMColor2
     {
       get {return this.bmColor2;}
       // bm colour for window 2, saved in the bc element of windows2.
       set {  
             if (bmColor2 != value)
             {
               bmColor2 = value;
               if (bmBrush2 != null)
               {
                 bmBrush2.Dispose();
                 bmBrush2 = null;
               }
               bmBrush2 = new SolidBrush (bmColor2);
             }
           }
     }
     //------------------------------------------------------------
     public Brush BMBrush2
     {
       get {return   bmBrush2;}
     }
     //------------------------------------------------------------
     public Color NoteColor1
     {
       get {return this.noteColor1;}
       // Note colour for window 1, saved in the nc element.
       set {  
             if (noteColor1 != value)
             {
               noteColor1 = value;
               if (noteBrush1 !=null)
               {
                 noteBrush1.Dispose();
                 noteBrush1 = null;
               }
               noteBrush1 = new SolidBrush (noteColor1);
             }
           }
     }
     //------------------------------------------------------------
     public Brush NoteBrush1
     {
       get {return   noteBrush1;}
     }
     public Color NoteColor2
     {
       get {return this.noteColor2;}
       // Note colour for window 2.
       set {  
             if (noteColor2 != value)
             {
               noteColor2 = value;
               if (noteBrush2 !=null)
               {
                 noteBrush2.Dispose();
                 noteBrush2 = null;
               }
               noteBrush2 = new SolidBrush (noteColor2);
             }
           }
     }
     //------------------------------------------------------------
     public Brush NoteBrush2
     {
       get {return   noteBrush2;}
     }
     //------------------------------------------------------------
     public Color TopicColor1
     {
       get {return this.topicColor1;}
       // Topic colour for window 1, saved in the tc element.
       set {  
             if (topicColor1 != value)
             {
               topicColor1 = value;
               if (topicBrush1 !=null)
               {
                 topicBrush1.Dispose();
                 topicBrush1 = null;
               }
               topicBrush1 = new SolidBrush (topicColor1);
             }
           }
     }
     //------------------------------------------------------------
     public Brush TopicBrush1
     {
       get {return   topicBrush1;}
     }
     public Color TopicColor2
     {
       get {return this.topicColor2;}
       // Topic colour for window 2.
       set {  
             if (topicColor2 != value)
             {
               topicColor2 = value;
               if (topicBrush2 !=null)
               {
                 topicBrush2.Dispose();
                 topicBrush2 = null;
               }
               topicBrush2 = new SolidBrush (topicColor2);
             }
           }
     }
     //------------------------------------------------------------
     public Brush TopicBrush2
     {
       get {return   topicBrush2;}
     }
     //------------------------------------------------------------
     public Color BGColor1
     {
       get {return this.bgColor1;}
       // Background colour for window 1, saved in the bgc element; separate from the background
       // image.
       set {  
             if (bgColor1 != value)
             {
               bgColor1 = value;
               if (bgBrush1 !=null)
               {
                 bgBrush1.Dispose();
                 bgBrush1 = null;
               }
               bgBrush1 = new SolidBrush (bgColor1);
             }
           }
     }
     //------------------------------------------------------------
     public Brush BGBrush1
     {
       get {return   bgBrush1;}
     }
     //------------------------------------------------------------
     public Color BGColor2
     {
       get {return this.bgColor2;}
       // Background colour for window 2.
       set {  
             if (bgColor2 != value)
             {
               bgColor2 = value;
               if (bgBrush2 !=null)
               {
                 bgBrush2.Dispose();
                 bgBrush2 = null;
               }
               bgBrush2 = new SolidBrush (bgColor2);
             }
           }
     }
     //------------------------------------------------------------
     public Brush BGBrush2
     {
       get {return   bgBrush2;}
     }
     //------------------------------------------------------------
     public string BGImageFile
     {
       get {return bgImageFile;}
       set { 
           // Opens the image when the name changes or on the first assignment. The old bitmap is
           // disposed and the new name stored before the load, so if the load throws the name is
           // kept, bgImage is null and isFirstImage stays as it was; while it is still true,
           // assigning the same name again retries the load.
           try
           {
              if (bgImageFile != value || isFirstImage)
              {
                // Checked through the BGImage getter, which returns the same field.
                if (BGImage != null)
                {
                  bgImage.Dispose();
                  bgImage = null;
                }
                bgImageFile = value;
                // Only the empty string means no image; any other name, including one for a
                // missing file, is handed to the Bitmap constructor, and a failure there ends in
                // the catch below.
                if (bgImageFile !="")
                {
                  bgImage = new Bitmap(bgImageFile);
                }
                else
                {
                   bgImage = null;
                }
                isFirstImage = false;
              }
            }
            catch 
            {
              // Any failure leaves no image, while bgImageFile keeps the name, so
              // storeUIConfigData still saves it.
              bgImage = null;
            }
          }
     }
     //------------------------------------------------------------
     public Bitmap BGImage
     {
       // Null when no image is set or loading failed; the bitmap is owned here and disposed when
       // the file name changes.
       get { return bgImage;}
     }
     //------------------------------------------------------------
     public bool IsSync
     {
       get {return isSync;}
       // Only the field changes; it is not saved until storeUIConfigData runs.
       set {
             if (isSync != value)
             {
               isSync = value;
             }
           }
     }
     //------------------------------------------------------------
     public bool IsDual
     {
       get {return isDual;}
       // Saves UIConfig.xml right away, but only when the value actually changes.
       set {
             if (isDual != value)
             {
               isDual = value;  
               storeUIConfigData();
             }
           }
     }
     //------------------------------------------------------------
     public bool IsScreenAdjust
     {
       get {return isScreenAdjust;}
       // Assigns without comparing and without saving.
       set { isScreenAdjust = value;}
     }
     //------------------------------------------------------------
     public short Direction
     {
       get {return this.direction;}
       // Direction, IsTitleBar, IsToolsBar and IsScrollBar each rewrite UIConfig.xml on a real
       // change, carrying along every other UI setting changed in memory so far.
       set { if (direction != value)
             {
               direction = value;
               storeUIConfigData ();
             }
           }
     }
     //------------------------------------------------------------
     public bool IsTitleBar
     {
       get {return isTitleBar;}
       set { if (isTitleBar != value)
             {
               isTitleBar = value;
               storeUIConfigData ();
             }
           }
     }
     //------------------------------------------------------------
     public bool IsToolsBar
     {
       get {return isToolsBar;}
       set { 
             if (isToolsBar != value)
             {
               isToolsBar = value;
               storeUIConfigData ();
             }
           }
     }
     //------------------------------------------------------------
     public bool IsScrollBar
     {
       get {return   isScrollBar;}
       set { 
             if (isScrollBar != value)
             {
               isScrollBar = value;
               storeUIConfigData ();
             }
           }
     }
     //------------------------------------------------------------
     public bool IsComLock
     {
       get {return isComLock;}
       // Only the field changes; not saved here.
       set { if (isComLock != value)
             {
               isComLock = value;
             }
           }
     }
     //-------------------------------------------------------------------------
     public void loadSyekData()
     {
       // Rebuilds syekCollection from the id elements of syek.xml.
       XmlTextReader reader = null;
       try
       {
         string fileName = path + "\\syek.xml";
         
         // The marker is put first before the file is checked, so even with no file the list has
         // one entry and index 0 never holds a real id right after loading.
         syekCollection.Clear();
         syekCollection.Add ("************");

         if (!File.Exists(fileName)) 
         {
           return;
         }

         reader = new XmlTextReader (fileName);
         reader.XmlResolver = null;
         while (reader.Read())
         {
           if (reader.NodeType == XmlNodeType.Element)
           {
             switch (reader.Name)
             {
               // Every id element anywhere in the file is appended in file order, with no
               // duplicate check; other element names are ignored.
               case "id":
                 syekCollection.Add (reader.ReadInnerXml ());
                 break;
             }
           }
         }
       }
       catch (Exception ex)
       {
         // An error leaves the ids read so far in the list.
         MessageBox.Show("[E] SI LSD: " + ex.Message);
       }
       finally
       {
         if (reader !=null) reader.Close();
       }
     }
     //--------------------------------------------------------------------------
     public void storeSyekData()
     {
       XmlTextWriter writer = null;
       try
       {
         // Sorts the live list in place with the default string comparer, so the marker and ids
         // may change positions in memory as well as in the file.
         syekCollection.Sort ();
         string fileName = path + "\\syek.xml";
         writer = new XmlTextWriter(fileName, Encoding.UTF8);
         writer.Formatting = Formatting.Indented;
         writer.Indentation = 4;
         writer.WriteStartDocument();
         writer.WriteStartElement("list");
         for (int i=0; i<syekCollection.Count; i++)
         {
           // The marker is skipped so it is never written; loadSyekData adds it again on the next
           // load.
           if (!((string)syekCollection[i]).Equals("************")) 
           {
              writer.WriteStartElement("id");
              writer.WriteString ((string)syekCollection[i]);
              writer.WriteEndElement();
           }
         }
         writer.WriteEndDocument();
       }
       catch (Exception ex)
       {
         MessageBox.Show("[E] SI SSD: " + ex.Message);
       }
       finally
       {
         // The writer is closed only here, which also flushes the document on success.
         if (writer !=null) writer.Close();
       }
     }
     //--------------------------------------------------------------------------
     private void addID (string newID)
     {
       // Empty ids are ignored, and an id already present by a case-sensitive String.Compare is
       // not added again; otherwise the id is appended and the whole list saved, which also sorts
       // it.
       if (newID.Length > 0)
       {
         for (int i=0; i < syekCollection.Count; i++) 
         {
           if (String.Compare(newID, (string)syekCollection[i]) == 0)
              return;
         }
         syekCollection.Add (newID);
         storeSyekData();
       }
     }
     //--------------------------------------------------------------------------
     private void deleteID (string newID)
     {
       // ArrayList.Remove drops only the first equal string and does nothing if there is none, but
       // the file is rewritten either way.
       if (newID.Length > 0)
       {
         syekCollection.Remove (newID);
         storeSyekData();
       }
     }
     //----------------------------------------------------------------
     public ArrayList SyekCollection
     {
       // The live list, marker included; changes made through it reach syek.xml only when
       // storeSyekData runs.
       get { return syekCollection;}
     }
     //----------------------------------------------------------------------------------
     private void loadDBData()
     {
       // Rebuilds dbCollection from the path elements of db.xml, then checks it into
       // validDBCollection.
       XmlTextReader reader = null;
       try
       {
         string fileName = path + "\\db.xml";
         
         // Both lists are cleared first, so a missing file leaves them empty; the finally block
         // then skips verification because the count is 0.
         dbCollection.Clear();
         validDBCollection.Clear();

         if (!File.Exists(fileName)) 
         {
           return;
         }

         string content =null;
         reader = new XmlTextReader (fileName);
         reader.XmlResolver = null;
         while (reader.Read())
         {
           if (reader.NodeType == XmlNodeType.Element)
           {
             switch (reader.Name)
             {
               case "path":
                 // Joins the program folder, a backslash and the element text into one path.
                 content = path + "\\" + reader.ReadInnerXml ();
                 // isPresent skips an entry contained, ignoring case, in any earlier entry; for
                 // example a\idxbib.dat is skipped if a\idxbib.dat.bak came first, and the same
                 // path in another letter case is skipped too.
                 if (!isPresent (dbCollection, content))
                 {
                   dbCollection.Add (content);
                  }
                 break;
             }
           }
         }
       }
       catch (Exception ex)
       {
         // Paths read before the error stay in dbCollection and are still verified by the finally
         // block.
         MessageBox.Show("[E] SI LDD: " + ex.Message);
       }
       finally
       {
         if (reader !=null) reader.Close();
         // Verification runs in finally, after the catch, so an exception thrown while opening a
         // content file is not caught here and leaves this method.
         if (dbCollection.Count > 0)
          verifyDBCollection();
       }
     }
     //----------------------------------------------------------------------------------
     private bool isPresent (ArrayList col, string content)
     {
       // A substring test, not equality: both strings are lower-cased and true is returned if any
       // entry contains content; an empty content matches any entry.
       for (int i=0; i < col.Count;i++)
       {
          if (((string)col[i]).ToLower().IndexOf (content.ToLower()) >= 0) 
             return true;
       }
       return false;
     }
     //--------------------------------------------------------------------------------
     private void storeDBData()
     {
       XmlTextWriter writer = null;
       try
       {
         // Sorts dbCollection in place, then writes every entry as a path element in that order.
         dbCollection.Sort ();
         string fileName = path + "\\db.xml";
         writer = new XmlTextWriter(fileName, Encoding.UTF8);
         writer.Formatting = Formatting.Indented;
         writer.Indentation = 4;
         writer.WriteStartDocument();
         writer.WriteStartElement("list");
         for (int i=0; i <dbCollection.Count; i++)
         {
           writer.WriteStartElement("path");
           writer.WriteString ((string)dbCollection[i]);
           writer.WriteEndElement();
         }
         writer.WriteEndDocument();
         writer.Close();
       }
       catch (Exception ex)
       {
         MessageBox.Show("[E] SI SDD: " + ex.Message);
       }
       finally
       {
         if (writer !=null) writer.Close();
       }
     }
     //-------------------------------------------------------------------------------
     private void addPath (string newPath)
     {
       // Unlike isPresent this check is exact and case-sensitive, so two paths differing only in
       // case can both be added; a new path is saved at once, and validDBCollection is not
       // updated.
       if (newPath.Length > 0)
       {
         for (int i=0; i < dbCollection.Count; i++) 
         {
           if (String.Compare(newPath, (string)dbCollection[i]) == 0)
              return;
         }
         dbCollection.Add (newPath);
         storeDBData();
       }
     }
     //--------------------------------------------------------------------------
     private void deletePath (string newPath)
     {
       // Removes the first equal entry and rewrites db.xml; validDBCollection is not touched.
       if (newPath.Length > 0)
       {
         dbCollection.Remove (newPath);
         storeDBData();
       }
     }
     //---------------------------------------------------------------
     private void verifyDBCollection()
     {
       // Opens each listed file with the reader for its type and keeps the ones whose version lies
       // inside that reader's MIN_VERSION to MAX_VERSION range.
       bool isValid = true;
       string content = "";
       int dbColSize = dbCollection.Count;
       int dbAccSize = acceptFiles.Length;
       int i = 0; short j = 0;
       Bible bible=null;
       Comment comment=null;
       Dict cDict=null;
       ImageText imageText=null;
       Calendar cCalendar=null;
       // Walks from the last entry to the first, so validDBCollection holds the valid files in
       // reverse dbCollection order; dbCollection itself is not changed.
       for (int idx=dbColSize-1; idx >= 0; idx--)
       {
         content = (string) dbCollection[idx];
         isValid = true;

         // A path that no longer exists is dropped without opening anything.
         if (!File.Exists(content))  isValid = false;

         if (isValid)
         {
           isValid = false;
           // The first acceptFiles name found anywhere in the path decides the type, and its
           // position in acceptFiles becomes j. The switch below reads j as a CONTENT_TYPE value,
           // so reordering or inserting names in acceptFiles changes which reader opens each file.
           for (i=0; i < dbAccSize; i++)
           {
             // String.IndexOf here is case-sensitive and searches the whole path, so a folder name
             // can match too, while IDXBIB.DAT would not match idxbib.dat; for example a path
             // ending in books\dict.dat gives i = 2, DICT.
             if (content.IndexOf (acceptFiles[i]) >=0)
             {
               j = (short) i;
               isValid = true;
               break;
             }
           }
         }   
       
         if (isValid)
         {           
           switch (j) 
           {
             // The Bible reader gets commentType, -1, the path and true; a version outside
             // Bible.MIN_VERSION to Bible.MAX_VERSION drops the file, otherwise its name, version,
             // IsDemo and MatchingSyek go into a DBItem. The reader is closed in both cases.
             case (short) CONTENT_TYPE.BIBLE:
              bible = new Bible(commentType, -1, content, true);
               if (bible.Version < Bible.MIN_VERSION||
                   bible.Version > Bible.MAX_VERSION)
               {
                 isValid = false;
               }
               else
               {
                 validDBCollection.Add (new DBItem((byte)CONTENT_TYPE.BIBLE, 
                                     content, bible.BibleName, 
                                     (short)bible.Version, bible.IsDemo, bible.MatchingSyek));
               }
               bible.closeFile();
               bible = null;
               break;
             // Comment files follow the same open, range check, record and close steps.
             case (short) CONTENT_TYPE.COMMENT:
                comment = new Comment (content, true);
                if (comment.Version < Comment.MIN_VERSION ||
                    comment.Version > Comment.MAX_VERSION)
                {
                  isValid = false;
                }
                else
                {
                  validDBCollection.Add (new DBItem((byte)CONTENT_TYPE.COMMENT, 
                                      content, comment.CommentName, comment.Version, 
                                      comment.IsDemo, comment.MatchingSyek));
                }
                comment.closeFile();
                comment = null;
                break;
              // Dict uses its Title as the name recorded in the DBItem.
              case (short) CONTENT_TYPE.DICT:
                cDict = new Dict (content, true);
                if (cDict.Version < Dict.MIN_VERSION|| 
                      cDict.Version > Dict.MAX_VERSION)
                {
                   isValid = false;
                }
                else
                {
                  validDBCollection.Add (new DBItem((byte)CONTENT_TYPE.DICT, 
                                      content, cDict.Title, 
                                      (short) cDict.Version,  cDict.IsDemo, cDict.MatchingSyek));
                }
                cDict.closeFile();
                cDict = null;
                 break;
              // Calendar records its FileName as the name.
              case (short) CONTENT_TYPE.CALENDAR:
                cCalendar = new Calendar (content, true);
                if (cCalendar.Version < Calendar.MIN_VERSION ||
                        cCalendar.Version > Calendar.MAX_VERSION)
                {
                   isValid = false;
                }  
                else
                 {
                  validDBCollection.Add (new DBItem((byte)CONTENT_TYPE.CALENDAR, 
                        content, cCalendar.FileName,(short) cCalendar.Version, 
                        cCalendar.IsDemo,cCalendar.MatchingSyek));
                 }
                cCalendar = null;
                 break;
             // All remaining types share the ImageText reader; the DBItem type is j itself, so
             // map.dat is recorded as 7 (MAP) and mmlj.dat as 9 (OTHERS).
             case (short) CONTENT_TYPE.INTRO:
             case (short) CONTENT_TYPE.PERSON:
             case (short) CONTENT_TYPE.ARTICLES:
             case (short) CONTENT_TYPE.MAP:
             case (short) CONTENT_TYPE.TABLES:
             case (short) CONTENT_TYPE.OTHERS:
              imageText = new ImageText(content, true);
              if (imageText.Version < ImageText.MIN_VERSION||
                   imageText.Version > ImageText.MAX_VERSION)
              {
                 isValid = false;
              }
              else
               {
                validDBCollection.Add (new DBItem(j, 
                         content, imageText.FileName,(short) imageText.Version, 
                         imageText.IsDemo, imageText.MatchingSyek));
               }
               imageText=null;
               break;
           }
         }
       }

     }
     //-------------------------------------------------------------------------
     public ArrayList ValidDBCollection
     {
       // Live list of DBItem records, rebuilt only by loadDBData.
       get { return validDBCollection;}
     }
     //-------------------------------------------------------------------------
     public ArrayList DBCollection
     {
       // Live list of the joined paths read from db.xml.
       get { return dbCollection;}
     }
     //----------------------------------------------------------------------------------
     public void storeSysConfigData()
     {
       // Writes every sysconfig value to sysconfig.xml, replacing the file; nothing else in this
       // class calls it, so session values persist only when a caller does.
       XmlTextWriter writer = null;
       try
       {
         string fileName = path + "\\sysconfig.xml";
         writer = new XmlTextWriter(fileName, Encoding.UTF8);
         writer.Formatting = Formatting.Indented;
         writer.Indentation = 4;
         writer.WriteStartDocument();
         writer.WriteStartElement("configuration");

         writer.WriteStartElement ("bible1");
         writer.WriteString (bibleValue1);
         writer.WriteEndElement();

         writer.WriteStartElement ("commenttype");
         // A null commentType is written as an empty element, which loads back as the empty
         // string.
         writer.WriteString ((commentType != null) ? commentType : "");
         writer.WriteEndElement();

         writer.WriteStartElement ("bcv1");
         writer.WriteString (bcv1.ToString());
         writer.WriteEndElement();

         writer.WriteStartElement ("bible2");
         writer.WriteString (bibleValue2);
         writer.WriteEndElement();

         writer.WriteStartElement ("bcv2");
         writer.WriteString (bcv2.ToString());
         writer.WriteEndElement();

         writer.WriteStartElement ("comment");
         // Value and index share one element joined by a comma, such as name,3; viSeparator splits
         // on the last comma, so a value that itself contains commas still reads back whole.
         writer.WriteString (commentValue + "," + commentIdx);
         writer.WriteEndElement();
         
         writer.WriteStartElement ("dict");
         writer.WriteString (dictValue + "," + dictIdx);
         writer.WriteEndElement();
         
         writer.WriteStartElement ("intro");
         writer.WriteString (introValue + "," + introIdx);
         writer.WriteEndElement();

         writer.WriteStartElement ("articles");
         writer.WriteString (articlesValue + "," + articlesIdx);
         writer.WriteEndElement();

         writer.WriteStartElement ("map");
         writer.WriteString (mapValue + "," + mapIdx);
         writer.WriteEndElement();

         writer.WriteStartElement ("tables");
         writer.WriteString (tablesValue + "," + tablesIdx);
         writer.WriteEndElement();

         writer.WriteStartElement ("person");
         writer.WriteString (personValue + "," + personIdx);
         writer.WriteEndElement();

         writer.WriteStartElement ("mmlj");
         writer.WriteString (MMLJValue + "," + MMLJIdx);
         writer.WriteEndElement();

         writer.WriteStartElement ("calendar");
         // The calendar pairs with nthDays rather than an Idx field.
         writer.WriteString (calendarValue + "," + nthDays);
         writer.WriteEndElement();


         // old and new are plain integers.
         writer.WriteStartElement ("old");
         writer.WriteString (oldBCV.ToString());
         writer.WriteEndElement();

         writer.WriteStartElement ("new");
         writer.WriteString (newBCV.ToString());
         writer.WriteEndElement();
         
         writer.WriteEndDocument();
         writer.Close();
       }
       catch (Exception ex)
       {
         MessageBox.Show("[E] SI SSCD: " + ex.Message);
       }
       finally
       {
         if (writer !=null)
            writer.Close();
       }
     }
     //------------------------------------------------------------------------
     public void loadSysConfigData()
     {
       // Reads sysconfig.xml by element name, in any order; elements left out keep the fields'
       // current values.
       XmlTextReader reader = null;
       try
       {
         string fileName = path + "\\sysconfig.xml";
         // No file: initData supplies the defaults.
         if (!File.Exists(fileName))
         {
           initData();
           return;
         }
         reader = new XmlTextReader (fileName);
         reader.XmlResolver = null;
         // One StringBuilder is reused; each case empties it before appending the element text.
         StringBuilder sb = new StringBuilder();

         while (reader.Read())
         {
           if (reader.NodeType == XmlNodeType.Element)
           {
             switch (reader.Name)
             {
               case "bible1":
                 bibleValue1 = reader.ReadInnerXml ();
                 break;
               case "commenttype":
                 commentType = reader.ReadInnerXml ();
                 break;
               case "bcv1" :
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 // A blank element gives 0; anything non-numeric throws and the catch resets to
                 // defaults.
                 if (sb.Length > 0) 
                   bcv1 = Int32.Parse (sb.ToString ());
                 else
                   bcv1 = 0;
                 break;
               case "bible2":
                 bibleValue2 = reader.ReadInnerXml ();
                 break;
               case "bcv2" :
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0) 
                   bcv2 = Int32.Parse (sb.ToString ());
                 else
                   bcv2 = 0;
                 break;
               case "comment":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   // Only non-empty text is split; an empty comment element leaves commentValue
                   // and commentIdx unchanged.
                   viSeparator (sb.ToString (), out commentValue, out commentIdx);
                 }
                 break;
               case "dict":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   viSeparator (sb.ToString (), out dictValue, out dictIdx);
                 }
                 break;
               case "intro":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   viSeparator (sb.ToString (), out introValue, out introIdx);
                 }
                 break;
               case "articles":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   viSeparator (sb.ToString (), out articlesValue, out articlesIdx);
                 }
                 break;
               case "map":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   viSeparator (sb.ToString (), out mapValue, out mapIdx);
                 }
                 break;
               case "tables":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   viSeparator (sb.ToString (), out tablesValue, out tablesIdx);
                 }
                 break;
               case "person":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   viSeparator (sb.ToString (), out personValue, out personIdx);
                 }
                 break;
               case "mmlj":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   viSeparator (sb.ToString (), out MMLJValue, out MMLJIdx);
                 }
                 break;
               case "calendar":
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0)
                 {
                   // The index part of the calendar element goes to nthDays.
                   viSeparator (sb.ToString (), out calendarValue, out nthDays);
                 }
                 break;
               case "old" :
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0) oldBCV = Int32.Parse (sb.ToString ());
                 else oldBCV = 0;
               break;
               case "new" :
                 sb.Remove (0, sb.Length);
                 sb.Append (reader.ReadInnerXml ());
                 if (sb.Length > 0) newBCV = Int32.Parse (sb.ToString ());
                 else newBCV = 2555904;
                 break;
             }
           }
         }
       }
       catch (Exception ex)
       {
         // On any error initData resets the values it covers, then the error is reported;
         // commentType, commentValue and commentIdx are outside initData and keep what was read.
         initData();
         MessageBox.Show("[E] SI LSCD: " + ex.Message);
       }
       finally
       {
         if (reader !=null) reader.Close();
       }
     }
     //------------------------------------------------------------------
     private void initData ()
     {
             // Defaults for a missing or unreadable sysconfig.xml: empty strings and zero indexes,
             // with newBCV at 2555904.
             bibleValue1="";
             bibleValue2="";
             dictValue="";
             introValue="";
             articlesValue="";
             mapValue="";
             tablesValue="";
             personValue="";
             MMLJValue="";
             calendarValue="";
             oldBCV=0;
             newBCV=2555904;
             bcv1=0;
             bcv2=0;
             dictIdx=0;
             nthDays=0;
             introIdx=0;
             articlesIdx=0;
             mapIdx=0;
             tablesIdx=0;
             personIdx=0;
             MMLJIdx=0;
     }
     //------------------------------------------------------------------
     private void viSeparator (string sBuf, out string v, out int idx)
     {
       // Splits at the last comma. Examples: abc,12 gives v abc and idx 12; a,b,5 gives a,b and 5.
       // A comma at the start or end, or none at all, leaves v as the whole text and idx 0, so ,5
       // gives ,5 and 0. A non-numeric tail such as abc,x makes Int32.Parse throw to the caller.
       int lastOccur = 0;
       lastOccur = sBuf.LastIndexOf (",");
       if (lastOccur > 0 && lastOccur < sBuf.Length - 1)
       {
         v = sBuf.Substring (0, lastOccur);
         idx = Int32.Parse (sBuf.Substring (lastOccur+1));
       }
       else
       {
         v = sBuf;
         idx = 0;
       }     
     }
     //------------------------------------------------------------------
     public int OldBCV 
     {
       // These session properties only change memory; storeSysConfigData writes them.
       get {return oldBCV;}
       set {oldBCV = value;}
     }
     //------------------------------------------------------------------
     public int NewBCV 
     {
       // Saved in the new element.
       get {return newBCV;}
       set {newBCV = value;}
     }
     //------------------------------------------------------------------
     public string BibleValue1
     {
       // Saved in the bible1 element.
       get {return bibleValue1;}
       set {bibleValue1 = value;}
     }
     //------------------------------------------------------------------
     public int BCV1
     {
       // Saved in the bcv1 element.
       get {return bcv1;}
       set {bcv1 = value;}
     }
     //------------------------------------------------------------------
     public string BibleValue2
     {
       // Saved in the bible2 element.
       get {return bibleValue2;}
       set {bibleValue2 = value;}
     }
     //------------------------------------------------------------------
     public int BCV2
     {
       // Saved in the bcv2 element.
       get {return bcv2;}
       set {bcv2 = value;}
     }
     //------------------------------------------------------------------
     public string CommentValue
     {
       // Saved together with CommentIdx in the comment element.
       get {return commentValue;}
       set {commentValue = value;}
     }
     //------------------------------------------------------------------
     public int CommentIdx
     {
       get {return commentIdx;}
       set {commentIdx = value;}
     }
     //------------------------------------------------------------------
     public string DictValue
     {
       // Saved together with DictIdx in the dict element.
       get {return dictValue;}
       set {dictValue = value;}
     }
     //------------------------------------------------------------------
     public int DictIdx
     {
       get {return dictIdx;}
       set {dictIdx = value;}
     }
     //------------------------------------------------------------------
     public string IntroValue
     {
       // Saved together with IntroIdx in the intro element.
       get {return introValue;}
       set {introValue = value;}
     }
     //------------------------------------------------------------------
     public int IntroIdx
     {
       get {return introIdx;}
       set {introIdx = value;}
     }
     //------------------------------------------------------------------
     public string ArticlesValue
     {
       // Saved together with ArticlesIdx in the articles element.
       get {return articlesValue;}
       set {articlesValue = value;}
     }
     //------------------------------------------------------------------
     public int ArticlesIdx
     {
       get {return articlesIdx;}
       set {articlesIdx = value;}
     }
     //------------------------------------------------------------------
     public string MapValue
     {
       // Saved together with MapIdx in the map element.
       get {return mapValue;}
       set {mapValue = value;}
     }
     //------------------------------------------------------------------
     public int MapIdx
     {
       get {return mapIdx;}
       set {mapIdx = value;}
     }
     //------------------------------------------------------------------
     public string TablesValue
     {
       // Saved together with TablesIdx in the tables element.
       get {return tablesValue;}
       set {tablesValue = value;}
     }
     //------------------------------------------------------------------
     public int TablesIdx
     {
       get {return tablesIdx;}
       set {tablesIdx = value;}
     }
     //------------------------------------------------------------------
     public string PersonValue
     {
       // Saved together with PersonIdx in the person element.
       get {return personValue;}
       set {personValue = value;}
     }
     //------------------------------------------------------------------
     public int PersonIdx
     {
       get {return personIdx;}
       set {personIdx = value;}
     }
     //------------------------------------------------------------------
     public string OthersValue
     {
       // Backed by MMLJValue and saved in the mmlj element, paired with OthersIdx.
       get {return MMLJValue;}
       set {MMLJValue = value;}
     }
     //------------------------------------------------------------------
     public int OthersIdx
     {
       // Backed by MMLJIdx, the index half of the mmlj element.
       get {return MMLJIdx;}
       set {MMLJIdx = value;}
     }
     //------------------------------------------------------------------
     public string CalendarValue
     {
       // Saved together with NthDays in the calendar element.
       get {return calendarValue;}
       set {calendarValue = value;}
     }
     //------------------------------------------------------------------
     public int NthDays
     {
       // Index half of the calendar element.
       get {return nthDays;}
       set {nthDays = value;}
     }     
   }
}
