/*
 * Starts the application. It refuses to run until an owner name is set, and makes sure an addon
 * folder exists beside the program. It then reads an optional datapath.xml for a folder given
 * relative to the program folder, and moves every .dat file found there into the program folder.
 * The BibleOne form is run only after that step, whether it succeeded or not, so the data files
 * are in place before the form loads.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Globalization;

using pelvovio.lib;

namespace pelvovio
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            // The name is lowercased and stripped of "+" and spaces, so a name such as " + "
            // becomes empty and blocks startup; only its length is used here.
            string ownerstr = pelvovio.lib.Registry.GetOwnerName().ToLower().Replace("+","").Replace(" ","");
            if (ownerstr.Length <= 0)
            {
                // zh-CHT and zh-HK share the traditional Chinese text, zh-CHS gets simplified
                // Chinese and any other culture gets English; the error handler below makes the
                // same choice.
                if (CultureInfo.CurrentUICulture.Name.Equals("zh-CHT") || CultureInfo.CurrentUICulture.Name.Equals("zh-HK"))
                {
                    MessageBox.Show("請在「我的資訊」中輸入姓名！");
                }
                else if (CultureInfo.CurrentUICulture.Name.Equals("zh-CHS"))
                {
                    MessageBox.Show("请在「我的资讯」中输入姓名！");
                }
                else
                {
                    MessageBox.Show("Please input owner name of WindowMobile!");
                }
                return;
            }

            String assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (!Directory.Exists(assemblyPath + "\\addon"))
            {
                // A failed create is ignored and startup goes on.
                try
                {
                    Directory.CreateDirectory(assemblyPath + "\\addon");
                }
                catch { }
            }

            String dataPath = "";

            // assemblyPath now holds the XML file path; it is set back to the folder further down
            // before it is used as a folder again.
            assemblyPath = assemblyPath + "\\" + "datapath.xml";
            XmlTextReader reader = null;
            if (File.Exists(assemblyPath))
            {
                try
                {
                    reader = new XmlTextReader(assemblyPath);
                    // Every element is scanned, so with several path elements the last one wins; a
                    // parse error keeps whatever was read before it.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name == "path")
                            {
                                dataPath = reader.ReadInnerXml();
                            }
                        }
                    }
                }
                catch
                {
                    // do nothing when error
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
            }

            try
            {
                assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                String rootPath = assemblyPath;

                // Each leading "..\" climbs one folder from the program folder, e.g. "..\..\data"
                // from \A\B\C gives \A\data.
                while (dataPath.StartsWith("..\\"))
                {
                    // Climbing past the top folder, as "..\..\x" does from a program folder \A,
                    // leaves an empty path whose LastIndexOf is -1, so Substring throws and the
                    // catch below reports it.
                    rootPath = rootPath.Substring(0, rootPath.LastIndexOf(Path.DirectorySeparatorChar));
                    dataPath = dataPath.Substring(3, dataPath.Length-3);
                }
                rootPath += ("\\" + dataPath);
                DirectoryInfo di = new DirectoryInfo(rootPath);
                // With no path (no datapath.xml) the folder is the program folder itself, whose
                // files are not copied onto themselves.
                if (di.Exists && !rootPath.Equals(assemblyPath + "\\"))
                {
                    foreach (FileInfo file in di.GetFiles("*.dat"))
                    {
                        // Copy with overwrite followed by delete acts as a move that replaces
                        // same-named files; a failure stops the loop, leaving earlier files moved
                        // and later ones where they were.
                        File.Copy(file.FullName, assemblyPath + "\\" + file.Name, true);
                        file.Delete();
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (CultureInfo.CurrentUICulture.Name.Equals("zh-CHT") || CultureInfo.CurrentUICulture.Name.Equals("zh-HK"))
                {
                    MessageBox.Show("處理數據文件時發生異常:" + ex.Message);
                }
                else if (CultureInfo.CurrentUICulture.Name.Equals("zh-CHS"))
                {
                    MessageBox.Show("处理数据文件时发生异常:" + ex.Message);
                }
                else
                {
                    MessageBox.Show("Fail to Load data Files:" + ex.Message);
                }
            }

            Application.Run(new BibleOne());

            Application.Exit();
        }
    }
}
