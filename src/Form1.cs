using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using dravalio.schoolmaster.g_siilsu_get;
using inicls;
using System.Data.OleDb;
using System.Drawing;
using System.Diagnostics;
using System.Text;

namespace dravalio.schoolmaster.hf_save_jindo_all
{
    public class Form1 : Form
    {
        private IContainer components;
        private Button button1;
        string ConStr_md = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sm_md.mdb";
        
        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs the whole export during construction. InitializeComponent is not called, so on this
        /// path the form has no controls.
        /// </summary>
        public Form1(String grade)
        {
            save_jindo_all_hml_f(grade);
            
        }
        private void button1_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            save_jindo_all_hml_f("3");
        }

        private void save_jindo_all_hml_f(string grade)
        {
            g_siilsu_get.Form1 g_siilsu = new g_siilsu_get.Form1(1);
            List<String>[] week_labels;
            bool week_labels_on = false;
            // With bangno set to "1", week cells show labels from week_labels instead of week numbers.
            if (IniControl.getIni(".\\sett.ini", "set", "bangno") == "1")
            {
                week_labels_on = true;
                week_labels = g_siilsu.conv_bangsisu();
            }
            else
            {
                week_labels = null;
            }
            // bigop stays "0" when reading the setting throws.
            string bigop = "0";
            try
            {
                bigop = IniControl.getIni(".\\sett.ini", "set", "bigop");
            }
            catch
            {
            }
            string ConStr_year = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=year_table.mdb";
            OleDbConnection conn_year = new OleDbConnection(ConStr_year);
            conn_year.Open();
            string Sql_year = "Select stw From time_table where u1 = '2'";
            OleDbCommand MyCommand_year = new OleDbCommand(Sql_year, conn_year);
            OleDbDataReader reader_year = MyCommand_year.ExecuteReader();
            reader_year.Read();
            int semester2_start = int.Parse(reader_year[0].ToString());
            reader_year.Close();
            conn_year.Close();
            bool renumber_semester2 = true;
            if (IniControl.getIni(".\\sett.ini", "set", "st2week") != "1")
            {
                renumber_semester2 = false;
            }
            else
            {
                // One less than stw, so subtracting it turns week stw into 1. This is used only
                // when st2week is "1".
                semester2_start--;
            }
            string ConStr_sj1 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sj1.mdb";
            OleDbConnection conn_sj1 = new OleDbConnection(ConStr_sj1);
            conn_sj1.Open();
            string ConStr_sj2 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sj2.mdb";
            OleDbConnection conn_sj2 = new OleDbConnection(ConStr_sj2);
            conn_sj2.Open();
            List<String> months1 = new List<String>(30);
            List<String> weeks1 = new List<String>(30);
            List<String> dates1 = new List<String>(30);
            List<String> months2 = new List<String>(30);
            List<String> weeks2 = new List<String>(30);
            List<String> dates2 = new List<String>(30);
            List<String> months3 = new List<String>(30);
            List<String> weeks3 = new List<String>(30);
            List<String> dates3 = new List<String>(30);
            List<int> semester1_totals = new List<int>(12);
            // Placeholder tokens for up to four subject columns per page, so no page's subject
            // list may exceed four entries.
            String[] text_tokens = { "レa1", "レa2", "レa3" ,"レa4"};
            String[] count_tokens = { "レb", "レc", "レd" ,"レe"};
            String[] subject_tokens = { "レ교과1", "レ교과2", "レ교과3" ,"レ교과4"};
            // Number of pages per semester. It indexes the three-entry page arrays, so it must be
            // 3 or less.
            int number_of_pages = 3;
            String[] subject_name1 = { "국어", "국어", "사회", "도덕" };
            String[] subject_name2 = { "듣말쓰", "읽기" };
            String[] subject_sgubun1 = { "レs1", "レs2" };
            String[] subject_name_s1 = { "국어", "국어", "사회", "도덕" };
            String[] subject_name_s2 = { "듣말쓰", "읽기" };
            String[] subject_sgubun_s1 = { "レs1", "レs2" };
            String[] subject_name_o1 = { "국어", "국어", "사회", "도덕" };
            String[] subject_name_o2 = { "듣말쓰", "읽기" };
            String[] subject_sgubun_o1 = { "レs1", "レs2" };
            String char_shape = "8";
            String border_fill = "24";
            String end_col = "9";
            
            String char_shape_s = "8";
            String border_fill_s = "24";
            String end_col_s = "9";
            
            String char_shape_o = "8";
            String border_fill_o = "24";
            String end_col_o = "9";
            float text_width1 = 148f;
            float text_width2 = 147f;
            float text_width3 = 147f;
            // Grades 1–2 share the template folder "12", 3–4 use "4" and 5–6 use "56"; any other
            // value, such as "33", is used as given.
            string template_folder = grade;
            if (grade == "1" || grade == "2")
            {
                template_folder = "12";
                char_shape = "8";
                char_shape_s = "8";
                border_fill = "20";
                border_fill_s ="20";
                end_col = "8";
                end_col_s = "8";
                subject_name1 = new String[] { "국어", "수학", "바른생활" };
                subject_name2 = new String[] { "국어" };
                subject_sgubun1 = new String[] { "レs1" };
                subject_name_s1 = new String[] { "슬기로운생활", "즐거운생활", "창의적체험활동" };
                subject_sgubun_s1 = new String[] { };
                text_width1 = 190f;
                text_width2 = 190f;
                number_of_pages = 2;
            }
            else if (grade == "33")
            {
                char_shape = "9";
                char_shape_s = "9";
                char_shape_o = "9";
                border_fill = "25";
                border_fill_s = "25";
                border_fill_o = "25";
                end_col = "10";
                end_col_s = "10";
                end_col_o = "10";
                subject_name1 = new String[] { "국어", "국어", "국어", "수학" };
                subject_name2 = new String[] { "듣말", "읽기", "쓰기" };
                subject_sgubun1 = new String[] { "レs1", "レs2", "レs3" };
                subject_name_s1 = new String[] { "사회", "도덕", "과학", "체육" };
                subject_sgubun_s1 = new String[] { };
                subject_name_o1 = new String[] { "음악", "미술", "영어", "창의적체험활동" };
                subject_sgubun_o1 = new String[] { };
                text_width1 = 148f;
                text_width2 = 141f;
                text_width3 = 141f;
            }
            else if (grade =="3"||grade=="4")
            {
                template_folder = "4";
                char_shape = "9";
                char_shape_s = "9";
                char_shape_o = "9";
                border_fill = "20";
                border_fill_s = "20";
                border_fill_o = "20";
                end_col = "8";
                end_col_s = "10";
                end_col_o = "8";
                subject_name1 = new String[] { "국어", "사회", "도덕" };
                subject_name2 = new String[] { "국어" };
                subject_sgubun1 = new String[] { "レs1" };
                subject_name_s1 = new String[] { "수학", "과학","체육", "영어" };
                subject_sgubun_s1 = new String[] { };
                subject_name_o1 = new String[] { "음악", "미술","창의적체험활동" };
                subject_sgubun_o1 = new String[] { };
                text_width1 = 190f;
                text_width2 = 141f;
                text_width3 = 190f;
            }
            else if (grade == "5" || grade == "6")
            {
                template_folder = "56";
                char_shape = "8";
                char_shape_s = "8";
                char_shape_o = "8";
                border_fill = "20";
                border_fill_s = "20";
                border_fill_o = "20";
                end_col = "8";
                end_col_s = "10";
                end_col_o = "10";
                subject_name1 = new String[] { "국어", "사회", "도덕" };
                subject_name2 = new String[] { "국어" };
                subject_sgubun1 = new String[] { "レs1" };
                subject_name_s1 = new String[] { "수학", "과학", "실과", "체육" };
                subject_sgubun_s1 = new String[] { };
                subject_name_o1 = new String[] { "음악", "미술", "영어", "창의적체험활동" };
                subject_sgubun_o1 = new String[] { };
                text_width1 = 190f;
                text_width2 = 141f;
                text_width3 = 141f;
            }
            String[][] subject_names = new String[3][] { subject_name1, subject_name_s1, subject_name_o1 };
            // Each page needs at least as many sub-labels as tokens they replace.
            String[][] sub_labels = new String[3][] { subject_name2, subject_name_s2, subject_name_o2 };
            String[][] sub_label_tokens = new String[3][] { subject_sgubun1, subject_sgubun_s1, subject_sgubun_o1 };
            String[] char_shapes = { char_shape, char_shape_s, char_shape_o };
            String[] border_fills = { border_fill, border_fill_s, border_fill_o };
            String[] end_cols = { end_col, end_col_s, end_col_o };
            float[] text_widths = { text_width1, text_width2, text_width3 };
            string template_prefix = ".\\prt_db\\jindo_all\\" + template_folder + "\\jindo_pfdb_";

            StringBuilder courseA = new StringBuilder(700000);
            StringBuilder courseB = new StringBuilder(40000);
            OleDbConnection conn_md = new OleDbConnection(ConStr_md);
            conn_md.Open();
            // gfont must hold at least six parts separated by 'ロ'. Part 3 also builds the font
            // passed to the line count.
            String[] gfont = IniControl.getIni(".\\printhml.ini", "gyangsic", "gfont").Split('ロ');
            Font cell_font = new Font(gfont[3], 7);
            String[] week_tables = new String[] { "ypone", "yptwo" };
            for (int f1 = 0; f1 < week_tables.Length; f1++)
            {
                String semester = "1";
                // Semester 2 refills all nine lists from yptwo, so they are cleared first.
                if (f1 == 1)
                {

                    months1.Clear();
                    weeks1.Clear();
                    weeks3.Clear();
                    months2.Clear();
                    dates2.Clear();
                    dates3.Clear();
                    months3.Clear();
                    weeks2.Clear();
                    dates1.Clear();
                    semester = "2";
                }
                OleDbConnection conn_sj;
                if (f1 == 0) conn_sj = conn_sj1;
                else conn_sj = conn_sj2;

                // One row per week, ordered by pw, giving week, pd and pm.
                string Sql_week = "Select pw, pd, pm From "+week_tables[f1]+" order by pw";
                OleDbCommand MyCommand_week = new OleDbCommand(Sql_week, conn_md);
                OleDbDataReader reader_week = MyCommand_week.ExecuteReader();
                while (reader_week.Read())
                {
                    weeks1.Add(reader_week[0].ToString());
                    weeks2.Add(reader_week[0].ToString());
                    weeks3.Add(reader_week[0].ToString());
                    dates1.Add(reader_week[1].ToString());
                    dates2.Add(reader_week[1].ToString());
                    dates3.Add(reader_week[1].ToString());
                    string month = reader_week[2].ToString();
                    months1.Add(month);
                    months2.Add(month);
                    months3.Add(month);
                }
                reader_week.Close();
                // The three lists in each group hold the same column, one copy per page e = 0, 1,
                // 2. Empty weeks are removed page by page, so each page needs its own copy; a
                // removal on one page must not shift the indexes of another.
                List<String>[] page_months = { months1, months2, months3 };
                List<String>[] page_weeks = {weeks1,weeks2,weeks3};
                List<String>[] page_dates = {dates1,dates2, dates3 };
                for (int e = 0; e < number_of_pages; e++)
                {
                    List<int> a1end = new List<int>(12);
                    List<int> box_rowend = new List<int>(30);
                    List<int> c1end = new List<int>(30);
                    List<int> c2end = new List<int>(30);
                    List<int> c3end = new List<int>(30);
                    List<int> c4end = new List<int>(30);
                    List<int>[] one_by_fournn = { c1end, c2end, c3end, c4end };
                    int[] zong4end = { 0, 0, 0, 0 };
                    List<String> d1end = new List<string>(30);
                    List<String> d2end = new List<string>(30);
                    List<String> d3end = new List<string>(30);
                    List<String> d4end = new List<string>(30);
                    List<String>[] two_by_fournn = { d1end, d2end, d3end, d4end };
                    List<int> box_heightend = new List<int>(30);
                    int boxhht = 0;
                    List<String> ro_seq3 = new List<String>();
                    List<String> ro_totalsunk3 = new List<String>();
                    int page_err = 0;
                    for (int b = 0; b < page_weeks[e].Count; b++)
                    {
                        string[] onerow2 = { "", "", "", "" };
                        int col_total = 0;
                        for (int a = 0; a < subject_names[e].Length; a++)
                        {
                            ro_seq3.Clear();
                            ro_totalsunk3.Clear();
                            int sunap = 0;
                            // The table is named by the first character of the subject name, so
                            // repeated subject names read the same table. Positional "?"
                            // parameters bind in the order they are added.
                            string Sql_unit = "Select sdan, scs, stjun From " + subject_names[e][a][0] + " where aweekt = ? and sgno is not null order by sgno";
                            OleDbCommand MyCommand_unit = new OleDbCommand(Sql_unit, conn_sj);
                            MyCommand_unit.Parameters.AddWithValue("?", page_weeks[e][b]);
                            OleDbDataReader reader_unit = MyCommand_unit.ExecuteReader();
                            while (reader_unit.Read())
                            {
                                // An sdan of "0" is listed under the fixed end-of-semester summary
                                // label instead of a unit name.
                                if (reader_unit[0].ToString() != "0")
                                {
                                    // bigop puts stjun before sdan (1) or after it (2); any other
                                    // value uses sdan alone.
                                    if (bigop == "0")
                                    {
                                        ro_seq3.Add(reader_unit[0].ToString());

                                    }
                                    else if (bigop == "1")
                                    {
                                        ro_seq3.Add(reader_unit[2].ToString() + reader_unit[0].ToString());

                                    }
                                    else if (bigop == "2")
                                    {
                                        ro_seq3.Add(reader_unit[0].ToString() + reader_unit[2].ToString());

                                    }
                                    else
                                    {
                                        ro_seq3.Add(reader_unit[0].ToString());
                                    }
                                }
                                else
                                {
                                    ro_seq3.Add("학기말 총정리");
                                }
                                ro_totalsunk3.Add(reader_unit[1].ToString());
                                sunap++;
                            }
                            reader_unit.Close();
                            int roseqmax = ro_seq3.Count - 1;
                            // Merges repeated unit names into the nearest earlier entry. Walking
                            // from the end makes chains collect at the first occurrence. Example:
                            // units A,B,A,A with scs 1,2,3,4 end as A(1,3,4) and B(2). Merged
                            // slots become "レ" and are skipped below.
                            for (int z = roseqmax; z >= 0; z--)
                            {
                                for (int s = (z - 1); s >= 0; s--)
                                {
                                    if (ro_seq3[s] == ro_seq3[z])
                                    {
                                        ro_totalsunk3[s] += "," + ro_totalsunk3[z];
                                        ro_totalsunk3[z] = "レ";
                                        ro_seq3[z] = "レ";
                                        break;
                                    }
                                }
                            }
                            string rotgrr = "";
                            for (int s = 0; s < ro_seq3.Count; s++)
                            {
                                if (ro_seq3[s] != "レ")
                                {
                                    // Subjects starting with '창' list units on one line, each
                                    // marked "◈" and without scs values. Other subjects get one
                                    // line per unit, with the values in parentheses.
                                    if (subject_names[e][a][0] != '창')
                                    {
                                        rotgrr += ro_seq3[s] + "(" + ro_totalsunk3[s] + ")\r\n";
                                    }
                                    else
                                    {
                                        rotgrr += "◈" + ro_seq3[s] + " ";
                                    }
                                }
                            }
                            rotgrr = rotgrr.Trim();
                            string Sql_activity;
                            if (subject_names[e][a][0] != '창')
                            {
                                Sql_activity = "Select count(sno) From 행 Where aweekt = ? and subj = ?";
                            }
                            else
                            {
                                // For '창', activities are counted across a fixed set of subj
                                // codes. No subject parameter is bound, so only one "?" exists.
                                Sql_activity = "Select count(sno) From 행 Where aweekt = ? and subj in ('자', '동', '봉', '진', '안')";
                            }
                            OleDbCommand MyCommand_activity = new OleDbCommand(Sql_activity, conn_sj);
                            MyCommand_activity.Parameters.AddWithValue("?", page_weeks[e][b]);
                            if (subject_names[e][a][0] != '창')
                            {
                                MyCommand_activity.Parameters.AddWithValue("?", subject_names[e][a][0].ToString());
                            }
                            int i_roseqmax = (int)MyCommand_activity.ExecuteScalar();
                            if (i_roseqmax > 0)
                            {
                                string wrtw = "";

                                if (subject_names[e][a][0] != '창')
                                {
                                    Sql_activity = "Select sub From 행 Where aweekt = ? and subj = ? order by sgno";
                                }
                                else
                                {
                                    Sql_activity = "Select sub From 행 Where aweekt = ? and subj in ('자', '동', '봉', '진', '안') order by sgno";
                                }
                                MyCommand_activity = new OleDbCommand(Sql_activity, conn_sj);
                                MyCommand_activity.Parameters.AddWithValue("?", page_weeks[e][b]);
                                if (subject_names[e][a][0] != '창')
                                {
                                    MyCommand_activity.Parameters.AddWithValue("?", subject_names[e][a][0].ToString());
                                }
                                OleDbDataReader reader_activity = MyCommand_activity.ExecuteReader();
                                while (reader_activity.Read())
                                {
                                    wrtw += reader_activity[0].ToString() + ", ";
                                }
                                reader_activity.Close();
                                if (rotgrr == "")
                                {
                                    // wrtw ends with ", ". Trim and then TrimEnd(',') remove both,
                                    // e.g. "a, b, " becomes "a, b".
                                    rotgrr = "‣" + wrtw.Trim().TrimEnd(',');
                                }
                                else
                                {
                                    rotgrr += "\r\n‣" + wrtw.Trim().TrimEnd(',');
                                }
                            }
                            two_by_fournn[a].Add(rotgrr);
                            onerow2[a] = rotgrr;
                            // The weekly count is unit rows plus activity rows. sunap was taken
                            // before merging, so merged duplicates still count.
                            sunap += i_roseqmax;
                            one_by_fournn[a].Add(sunap);
                            zong4end[a] += sunap;
                            col_total += sunap;
                        }
                        if (col_total != 0)
                        {
                            // Row height comes from the line count for the row's texts: one line
                            // gives 800, otherwise lines*700+300, e.g. 3 lines give 2400. Only
                            // non-empty weeks get an entry.
                            int box_line_2 = g_siilsu.get_boxlines_array(onerow2, text_widths[e], cell_font);
                            if (box_line_2 == 1)
                            {
                                box_heightend.Add(800);
                                boxhht += 800;
                            }
                            else
                            {
                                int box_heightend3 = box_line_2 * 700 + 300;
                                box_heightend.Add(box_heightend3);
                                boxhht += box_heightend3;
                            }
                        }
                        else
                        {
                            // A week with no units or activities on this page is tagged "ヲ" in
                            // every list, and 999 in the count lists. Tagged entries are removed
                            // after the loop, so index b stays valid during it. No height is
                            // recorded for such a week, which keeps box_heightend aligned with the
                            // surviving weeks.
                            page_err++;
                            page_weeks[e][b] = "ヲ";
                            page_dates[e][b] = "ヲ";
                            page_months[e][b] = "ヲ";
                            for (int h = 0; h < subject_names[e].Length; h++)
                            {
                                two_by_fournn[h][b] = "ヲ";
                                one_by_fournn[h][b] = 999;
                            }

                        }
                    }
                    for (int g = 0; g < page_err; g++)
                    {
                        // List.Remove drops only the first match, hence one pass per tagged week.
                        page_weeks[e].Remove("ヲ");
                        page_dates[e].Remove("ヲ");
                        page_months[e].Remove("ヲ");
                        for (int h = 0; h < subject_names[e].Length; h++)
                        {
                            two_by_fournn[h].Remove("ヲ");
                            one_by_fournn[h].Remove(999);
                        }
                    }
                    if (f1 ==0)
                    {
                        for (int i = 0; i < zong4end.Length; i++)
                        {
                            semester1_totals.Add(zong4end[i]);
                        }
                    }
                    // mkeight is what remains of 65090 after the computed row heights; the loops
                    // below hand it out.
                    int mkeight = 65090 - boxhht;
                    List<int> cellhtunder = new List<int>();
                    for (int t = 0; t < box_heightend.Count; t++)
                    {
                        if (!cellhtunder.Contains(box_heightend[t]))
                        {
                            cellhtunder.Add(box_heightend[t]);
                        }
                    }
                    cellhtunder.Sort();
                    bool chtu = true;
                    // Raises the rows of the smallest height to the next distinct height, one
                    // level at a time, while the remaining budget covers the whole group. Raised
                    // rows then count with the next level. If a group cannot be lifted fully, the
                    // rest of the budget is split evenly across it and levelling stops. Example:
                    // heights 800,800,2400 with 61090 left; both 800 rows become 2400, leaving
                    // 57890.
                    for (int z = 0; z < (cellhtunder.Count - 1); z++)
                    {
                        int umin1 = cellhtunder[z + 1] - cellhtunder[z];
                        int chtc = 0;
                        for (int x = 0; x < box_heightend.Count; x++)
                        {
                            if (box_heightend[x] == cellhtunder[z])
                            {
                                chtc++;
                            }
                        }
                        if ((chtc * umin1) <= mkeight)
                        {
                            for (int x = 0; x < box_heightend.Count; x++)
                            {
                                if (box_heightend[x] == cellhtunder[z])
                                {
                                    if ((mkeight - umin1) > -1)
                                    {
                                        box_heightend[x] += umin1;
                                        mkeight -= umin1;
                                    }
                                    else
                                    {
                                        chtu = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int umin1_1 = mkeight / chtc;
                            for (int x = 0; x < box_heightend.Count; x++)
                            {
                                if (box_heightend[x] == cellhtunder[z])
                                {
                                    box_heightend[x] += umin1_1;

                                }
                            }
                            mkeight = 0;
                            chtu = false;
                        }
                        if (chtu == false)
                            break;
                    }
                    // A remainder above 100 is spread evenly over all rows. Integer division drops
                    // the leftover, e.g. 57890 over 3 rows adds 19296 to each.
                    if (mkeight > 100 && box_heightend.Count > 0)
                    {
                        int mk8 = mkeight / box_heightend.Count;
                        for (int q = 0; q < box_heightend.Count; q++)
                        {
                            box_heightend[q] += mk8;
                        }
                    }
                    int setwn2end = 1;
                    string nowm2 = "レ";
                    // Builds the month row spans. Walking backwards, the first row of each run of
                    // equal months gets the run length and the other rows get 0. Example: months
                    // 3,3,4 give 2,0,1 after the reverse. Entries line up one to one with the
                    // surviving weeks.
                    for (int b = page_months[e].Count - 1; b >= 0; b--)
                    {
                        if (nowm2 != "レ")
                        {
                            if (page_months[e][b] == nowm2)
                            {
                                box_rowend.Add(0);
                                setwn2end++;
                            }
                            else
                            {
                                box_rowend.Add(setwn2end);
                                setwn2end = 1;
                                nowm2 = page_months[e][b];
                            }
                        }
                        else
                        {
                            nowm2 = page_months[e][b];
                        }
                    }
                    if (nowm2 != "レ")
                    {
                        box_rowend.Add(setwn2end);
                    }
                    box_rowend.Reverse();
                    int a1end2 = e + 1;
                    string opsql3_t = g_siilsu.get_fromfile(template_prefix + "2tablehead" + a1end2);
                    string opsql3_b = g_siilsu.get_fromfile(template_prefix + "3row" + a1end2 + "1");
                    string opsql3_z = g_siilsu.get_fromfile(template_prefix + "3row" + a1end2 + "2");
                    string opsql3_c = g_siilsu.get_fromfile(template_prefix + "cellmoon");

                    // The document header and font settings are added only once, before the first
                    // page of semester 1.
                    if (e == 0&&f1 ==0)
                    {
                        courseA.Append(g_siilsu.get_fromfile(template_prefix + "1pre"));
                        courseA.Replace("レ폰트1", gfont[4]);
                        courseA.Replace("レ폰트3", gfont[3]);
                        courseA.Replace("レ폰트4", gfont[2]);
                        courseA.Replace("レ폰트5", gfont[1]);
                        courseA.Replace("レ폰트2", gfont[0]);
                        courseA.Replace("レ배경색1", gfont[5]);
                    }
                    courseB.Append(opsql3_t);
                    // The user value needs at least two parts separated by '_'.
                    string[] g_schoolper = IniControl.getIni(".\\usd.ini", "login", "user").Split('_');
                    courseB.Replace("レ학교", g_schoolper[0] + " " + g_schoolper[1]);
                    courseB.Replace("レ학년", IniControl.getIni(".\\inis.ini", "ayear", "ayear") + "학년도 " + semester + "학기");
                    courseB.Replace("レ교과지도계획", "연간 교육과정 진도표");
                    for (int a = 0; a < subject_names[e].Length; a++)
                    {
                        courseB.Replace(subject_tokens[a], subject_names[e][a]);
                    }
                    for (int o = 0; o < sub_label_tokens[e].Length; o++)
                    {
                        courseB.Replace(sub_label_tokens[e][o], sub_labels[e][o]);
                    }
                    int fdep = 0;
                    a1end.Clear();
                    for (int i = 0; i < box_rowend.Count; i++)
                    {
                        if (box_rowend[i] != 0)
                        {
                            a1end.Add(box_rowend[i]);
                            fdep++;
                        }
                    }
                    courseB.Replace("レ셀존카운트", fdep.ToString());
                    String cellzone_s = "<CELLZONE BorderFill=\"" + border_fills[e] + "\" EndColAddr=\"" + end_cols[e] + "\" EndRowAddr=\"";
                    String cellzone_m = "\" StartColAddr=\"0\" StartRowAddr=\"";
                    String cellzone_e = "\" />";
                    int cellstart1 = 3;
                    int cellsum1 = 2;
                    String cell_hg = "";
                    for (int i = 0; i < a1end.Count; i++)
                    {
                        cellsum1 += a1end[i];
                        cell_hg += cellzone_s + cellsum1 + cellzone_m + cellstart1 + cellzone_e;
                        cellstart1 += a1end[i];
                    }
                    courseB.Replace("レ셀존굵은선", cell_hg);
                    courseA.Append(courseB);
                    courseB.Remove(0, courseB.Length);
                    int rowndf = 2;
                    for (int a = 0; a < page_weeks[e].Count; a++)
                    {
                        rowndf += 1;
                        if (a == 0)
                        {
                            courseB.Append(opsql3_b);

                        }
                        else
                        {
                            courseB.Append(opsql3_z);
                        }
                        // Rows inside a month run drop the month cell fragment, and the first row
                        // of a run gets its span. Any span token still left is then set to 1.
                        if (box_rowend[a] == 0)
                        {
                            courseB.Replace(opsql3_c, "");
                        }
                        else
                        {
                            courseB.Replace("レ로스팬월", box_rowend[a].ToString());
                        }
                        courseB.Replace("レ로스팬월", "1");
                        courseB.Replace("レ높", box_heightend[a].ToString());
                        courseB.Replace("レ로에", rowndf.ToString());
                        // The single-character placeholders "월" and "주" replace every occurrence
                        // in the row fragment. They must run after the "レ로스팬월" tokens are filled,
                        // and before subject text (which may contain these characters) is
                        // inserted.
                        courseB.Replace("월", page_months[e][a]);
                        if (renumber_semester2 == true && semester == "2")
                        {
                            if (week_labels_on == false)
                            {
                                // With st2week set, semester 2 weeks are renumbered from its first
                                // week. If stw is 20, semester2_start is 19 and week 21 shows as 2. The
                                // week_labels branch subtracts one more to get a zero-based index.
                                int som5e = int.Parse(page_weeks[e][a]) - semester2_start;
                                courseB.Replace("주", som5e.ToString());
                            }
                            else
                            {
                                int som5e = int.Parse(page_weeks[e][a]) - semester2_start - 1;
                                courseB.Replace("주", week_labels[f1][som5e]);
                            }
                        }
                        else if (week_labels_on == false)
                        {
                            courseB.Replace("주", page_weeks[e][a]);
                        }
                        else
                        {
                            // week_labels rows are zero-based, so week n reads entry n - 1.
                            courseB.Replace("주", week_labels[f1][int.Parse(page_weeks[e][a]) - 1]);
                        }
                        // pd must hold "x.y~x.y". g1 and g2 take the part after the dot on each
                        // side, e.g. "3.2~3.6" gives 2 and 6.
                        string[] dateand1 = page_dates[e][a].Split('~');
                        courseB.Replace("g1", dateand1[0].Split('.')[1]);
                        courseB.Replace("g2", dateand1[1].Split('.')[1]);

                        for (int z = 0; z < subject_names[e].Length; z++)
                        {
                            courseB.Replace(text_tokens[z], g_siilsu.get_tag2("2", char_shapes[e], two_by_fournn[z][a]));


                            courseB.Replace(count_tokens[z], one_by_fournn[z][a].ToString());
                        }
                        courseA.Append(courseB);
                        courseB.Remove(0, courseB.Length);
                    }
                    rowndf += 1;
                    courseB.Append(g_siilsu.get_fromfile(template_prefix + "3row" + a1end2 + "3"));
                    courseB.Replace("レ높", "1000");
                    courseB.Replace("レ로에", rowndf.ToString());
                    // Semester 1 prints plain totals, which semester1_totals already holds. Semester 2
                    // prints its own total and the year total.
                    if (f1 == 0)
                    {
                        for (int z = 0; z < subject_names[e].Length; z++)
                        {
                            courseB.Replace(count_tokens[z], zong4end[z].ToString());
                        }

                    }
                    else
                    {
                        for (int z = 0; z < subject_names[e].Length; z++)
                        {
                            // semester1_totals holds four totals per page from semester 1, with unused
                            // slots at 0. Page e, subject z therefore sits at 4*e + z; e.g. page
                            // 1, subject 2 reads semester1_totals[6].
                            int cvbo = zong4end[z] + semester1_totals[z + (zong4end.Length * e)];
                            courseB.Replace(count_tokens[z], "2학기:" + zong4end[z] + "     연간:" + cvbo);
                        }
                    }
                    // In the total row, the month cell shows "계".
                    courseB.Replace("월", "계");
                    courseA.Append(courseB);
                    courseB.Remove(0, courseB.Length);
                    // Replacing in all of courseA affects only this page, because earlier pages'
                    // placeholders are already filled. Rows are numbered from 0, with 0–2 as the
                    // header, so the count is the last row index + 1.
                    courseA.Replace("レ로카운트", (rowndf + 1).ToString());
                    courseA.Replace("レ엔드로", rowndf.ToString());
                }
                if (f1 == 0)
                {
                    // Closes the semester 1 table and adds a page break before semester 2.
                    string optails = "</TABLE><CHAR /></TEXT></P><P ColumnBreak=\"false\" PageBreak=\"true\" ParaShape=\"1\" Style=\"0\"><TEXT CharShape=\"2\">";
                    courseA.Append(optails);
                }
            }
            // conn_sj1 and conn_sj2 stay open across both semesters because conn_sj switches between them.
            conn_md.Close();
            conn_sj1.Close();
            conn_sj2.Close();
            courseA.Append(g_siilsu.get_fromfile(template_prefix + "5tail"));

            cell_font.Dispose();
            // StreamWriter writes UTF-8 text. The .hwp file is then opened through its shell
            // association.
            StreamWriter txtstream = new StreamWriter(@".\hwp\전과목진도표.hwp");
            txtstream.Write(courseA);
            txtstream.Close();
            Process.Start(@".\hwp\전과목진도표.hwp");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.button1.Location = new System.Drawing.Point(97, 32);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(91, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.button1);
            this.Name = "Form1";
            this.Text = "전과목진도표";
            this.ResumeLayout(false);
        }
    }
}
