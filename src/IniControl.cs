using System.IO;
using System.Text;

namespace inicls
{
    public class IniControl
    {
        /// <summary>
        /// The trimmed value of key in [section] of an INI file, or "" when the section or the key is
        /// missing. A file that does not exist throws.
        /// </summary>
        public static string getIni(string file, string section, string key)
        {
            string nowsection = null;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string text = line.Trim();
                int equal = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    nowsection = text.Substring(1, text.Length - 2).Trim();
                }
                else if (nowsection == section && equal > 0 && text.Substring(0, equal).Trim() == key)
                {
                    return text.Substring(equal + 1).Trim();
                }
            }
            return "";
        }
    }
}
