/*
 * Keeps a list of highlighted ranges for one text prefix and stores it as an XML file next to the
 * running assembly. Each record has five comma-separated fields: prefix, start verse code, start
 * word count, end verse code and end word count. add, remove, save and load all use this same text
 * form, so a line written by save is read back by load and matched by remove. load replaces the
 * list from the file, and save overwrites the file from the list, so add and remove only last once
 * save is called. getCollection filters the in-memory list by chapter.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;

namespace pelvovio.lib
{
    /// <summary>
    /// the objective is to retrieve a collection of highlighting for the version.
    /// any record will need to save or writing.
    /// 
    /// </summary>
    public class Highlight
    {
        /// <summary>
        /// The prefix goes in front of this name, so prefix "ABC" gives the file "ABChighlight.xml"
        /// and each prefix has its own file.
        /// </summary>
        public const string HL_FILE_NAME = "highlight.xml";

        /// <summary>
        /// Holds only bcvItem objects, which the casts in save, remove and getCollection rely on.
        /// </summary>
        private ArrayList _hlCollection;
        private string _prefix;
        public Highlight(String prefix)
        {
            _hlCollection = new ArrayList();
            _prefix = prefix;
        }

        public void load() {
            XmlTextReader reader = null;
            StringBuilder content = new StringBuilder();
            try
            {
                // Location is the assembly file's path, so GetDirectoryName gives the folder
                // that holds the assembly.
                String dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // If the file is missing, it is created empty and the list is left as it was;
                // nothing is parsed on that call.
                if (!System.IO.File.Exists(dir + "\\" + _prefix + HL_FILE_NAME))
                {
                    System.IO.File.Create(dir + "\\" + _prefix + HL_FILE_NAME).Close();
                }
                else
                {
                    reader = new XmlTextReader(dir + "\\" + _prefix + HL_FILE_NAME);
                    reader.XmlResolver = null;
                    // The list is cleared only when the file exists, so a load replaces the list
                    // rather than adding to it.
                    _hlCollection.Clear();
                    while (reader.Read())
                    {
                        if (reader.Name == "item")
                        {                         
                            content.Remove(0, content.Length);
                            // ReadInnerXml returns the element's text and moves the reader past
                            // the element.
                            content.Append(reader.ReadInnerXml());

                            pelvovio.db.bcvItem hl = new pelvovio.db.bcvItem();
                            // The fields are cut out by comma positions: for "ABC,65793,0,65795,3"
                            // the prefix is "ABC", the next slices give 65793, 0 and 65795, and
                            // the last field runs to the end of the text.
                            int first = content.ToString().IndexOf(',');
                            hl.Prefix = content.ToString().Substring(0, first);

                            int second = content.ToString().IndexOf(',', first + 1);
                            hl.BCV1 = Int32.Parse(content.ToString().Substring(first + 1, second - first - 1));

                            first = content.ToString().IndexOf(',', second + 1);
                            hl.StartWC = Int32.Parse(content.ToString().Substring(second + 1, first - second - 1));

                            second = content.ToString().IndexOf(',', first + 1);
                            hl.BCV2 = Int32.Parse(content.ToString().Substring(first + 1, second - first - 1));
                            hl.EndWC = Int32.Parse(content.ToString().Substring(second + 1));
                            // A malformed item throws inside the loop, and the catch below ends
                            // the load keeping the items added before it.
                            _hlCollection.Add(hl);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally {
                // reader stays null when the file was missing, so it is closed only when it was
                // opened.
                if (reader != null) {
                    reader.Close();
                }
            }
        }

        public void save()
        {
            XmlTextWriter writer = null;
            try
            {
                String dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The file is rewritten from the start, so any record not in the list is gone from
                // it afterwards.
                writer = new XmlTextWriter(dir + "\\" + _prefix + HL_FILE_NAME, System.Text.Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                writer.Indentation = 4;

                writer.WriteStartDocument();
                writer.WriteStartElement("Highlight");

                IEnumerator ie = this._hlCollection.GetEnumerator();
                while (ie.MoveNext()) { 
                    writer.WriteStartElement("item");
                    pelvovio.db.bcvItem hl = (pelvovio.db.bcvItem)ie.Current;
                    // Same field order and separator that load parses.
                    writer.WriteString(hl.Prefix + "," + hl.BCV1 + "," + hl.StartWC + "," 
                                                + hl.BCV2 + "," + hl.EndWC);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                if (writer != null) {
                    writer.Close();
                }
            }
            catch (Exception) {
            }

        }

        /// <summary>
        /// Adds a record "prefix,BCV1,StartWC,BCV2,EndWC"; BCV1 and BCV2 are packed as
        /// book &lt;&lt; 16 | chapter &lt;&lt; 8 | verse, zero-based.
        /// </summary>
        public void add(String record) {
            // Fewer than five fields throws IndexOutOfRangeException, and a non-number throws
            // FormatException, both before anything is added; fields after the fifth are ignored.
            String[] fields = record.Split(',');
            pelvovio.db.bcvItem hl = new pelvovio.db.bcvItem();
            hl.Prefix = fields[0];
            hl.BCV1 = Int32.Parse(fields[1]);
            hl.StartWC = Int32.Parse(fields[2]);
            hl.BCV2 = Int32.Parse(fields[3]);
            hl.EndWC = Int32.Parse(fields[4]);
            _hlCollection.Add(hl);
        }

        /// <summary>
        /// Removes the records equal to record; false when there was none.
        /// </summary>
        public Boolean remove(String record) {
            Boolean isFound = false;
            // Walks backward so that RemoveAt does not shift entries not yet visited, which lets
            // every duplicate be removed in one pass.
            for (int i = _hlCollection.Count - 1; i >= 0; i--) {
                pelvovio.db.bcvItem hl = (pelvovio.db.bcvItem)_hlCollection[i];
                // Matching is done on the rebuilt text, so numbers must be in plain form:
                // "ABC,065793,0,65795,3" does not match a record stored with 65793.
                if ((hl.Prefix + "," + hl.BCV1 + "," + hl.StartWC + "," + hl.BCV2 + "," + hl.EndWC).Equals(record)) {
                    _hlCollection.RemoveAt(i);
                    isFound = true;
                }
            }
            return isFound;
        }

        /// <summary>
        /// The highlights that cover any part of chapter c of book b.
        /// </summary>
        public ArrayList getCollection(int b, int c) {
            ArrayList allData = new ArrayList();
            // Packs book and chapter like the top two bytes of a BCV code: book 1, chapter 2 gives
            // 258, and BCV 65793 (book 1, chapter 1, verse 1) shifted right by 8 gives 257.
            int chapter = (b << 8) | c;
            foreach (pelvovio.db.bcvItem hl in _hlCollection) {
                // The range check is inclusive, so a highlight running from chapter 1 to chapter 3
                // of a book is returned for chapters 1, 2 and 3.
                if ((hl.BCV1 >> 8) <= chapter && (hl.BCV2 >> 8) >= chapter) {
                    allData.Add(hl);
                }
            }
            return allData;
        }
    }
}
