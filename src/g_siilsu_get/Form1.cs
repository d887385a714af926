using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Security;
using inicls;
using System.Data.OleDb;
using System.Drawing;
using System.Text;

namespace dravalio.schoolmaster.g_siilsu_get
{
    public class Form1 : Form
    {
        /// <summary>
        /// For use without the window, as a helper of other forms: no controls are built.
        /// </summary>
        public Form1(int mode)
        {
        }

        // The whole text of a template fragment file.
        public string get_fromfile(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        // The HWPML paragraphs that fill one table cell: one paragraph per "\r\n"-separated line.
        public string get_tag2(string paraShape, string charShape, string text)
        {
            StringBuilder tag = new StringBuilder();
            foreach (string line in text.Split(new string[] { "\r\n" }, StringSplitOptions.None))
            {
                tag.Append("<P ParaShape=\"" + paraShape + "\" Style=\"0\"><TEXT CharShape=\"" + charShape + "\"><CHAR>" + SecurityElement.Escape(line) + "</CHAR></TEXT></P>");
            }
            return tag.ToString();
        }

        // Printed lines that the tallest of a row's cell texts needs in a column width wide: each line
        // takes its measured width over width, rounded up, at least 1.
        public int get_boxlines_array(string[] texts, float width, Font font)
        {
            int boxlines = 1;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                foreach (string text in texts)
                {
                    int lines = 0;
                    foreach (string line in text.Split(new string[] { "\r\n" }, StringSplitOptions.None))
                    {
                        lines += Math.Max(1, (int)Math.Ceiling(graphics.MeasureString(line, font).Width / width));
                    }
                    boxlines = Math.Max(boxlines, lines);
                }
            }
            return boxlines;
        }

        // Week labels by place within the month (1, 2, 3... again from 1 when pm changes) over ypone
        // then yptwo. Entry n-1 labels the week numbered n: semester 1's list covers the year, and so
        // does semester 2's unless st2week is "1", when it starts at yptwo's first week.
        public List<String>[] conv_bangsisu()
        {
            List<String> year_pd = new List<String>();
            int start2 = 0;
            string nowmonth = null;
            int place = 0;
            OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sm_md.mdb");
            conn.Open();
            foreach (String week_table in new String[] { "ypone", "yptwo" })
            {
                start2 = year_pd.Count;
                OleDbDataReader reader = new OleDbCommand("Select pm From " + week_table + " order by pw", conn).ExecuteReader();
                while (reader.Read())
                {
                    string month = reader[0].ToString();
                    place = month == nowmonth ? place + 1 : 1;
                    nowmonth = month;
                    year_pd.Add(place.ToString());
                }
                reader.Close();
            }
            conn.Close();
            List<String> second_pd = year_pd;
            if (IniControl.getIni(".\\sett.ini", "set", "st2week") == "1")
            {
                second_pd = year_pd.GetRange(start2, year_pd.Count - start2);
            }
            return new List<String>[] { year_pd, second_pd };
        }
    }
}
