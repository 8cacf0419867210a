using System;
using System.IO;
using System.Reflection;

namespace pelvovio.tests
{
    /// <summary>
    /// The program's folder in the tests: the folder of BibleOne's assembly, where the program reads
    /// its settings and databases. Paths are built with backslashes as the program builds them
    /// (MONO_IOMAP=all maps them).
    /// </summary>
    public static class ProgramFolder
    {
        public static string Dir
        {
            get { return Path.GetDirectoryName(typeof(pelvovio.lib.SettingInfo).Assembly.Location); }
        }

        public static string PathOf(string name)
        {
            return Dir + "\\" + name;
        }

        /// <summary>
        /// Copies a sample database from data/ beside the program and returns its path.
        /// </summary>
        public static string Sample(string name)
        {
            string source = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "data", name);
            File.Copy(source, Path.Combine(Dir, name), true);
            return PathOf(name);
        }

        public static void Write(string name, string text)
        {
            File.WriteAllText(Path.Combine(Dir, name), text);
        }

        public static void Delete(params string[] names)
        {
            foreach (string name in names)
            {
                File.Delete(Path.Combine(Dir, name));
            }
        }
    }
}
