/*
 * Generates a whole-year progress chart covering every subject of one grade as one tagged text
 * document, then opens it. save_jindo_all_hml_f reads ini settings and picks a per-grade page
 * layout. For each of the two semesters it reads the week list from sm_md.mdb and, for each page,
 * queries that semester's subject database for each column's units and activities in every week.
 * Empty weeks are dropped, row heights are sized and spread to fill a fixed total, and same-month
 * rows are merged. Pages are built by filling placeholder tokens in template fragments loaded
 * through g_siilsu_get.Form1, and the result is written under .\hwp.
 */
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
    /// <summary>
    /// Window with one button that runs the chart generation for grade 3. The grade constructor
    /// runs it for any grade.
    /// </summary>
    public class Form1 : Form
    {
        private IContainer components;
        private Button button1;
        /// <summary>
        /// Jet connection string for sm_md.mdb, which holds the week tables ypone and yptwo, read
        /// once per semester. The file name is relative.
        /// </summary>
        string ConStr_md = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sm_md.mdb";
        
        public Form1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Builds the chart for the given grade during construction. InitializeComponent is not
        /// called, so this instance has no button, and the work is done before the constructor
        /// returns.
        /// </summary>
        public Form1(String grade)
        {
            save_jindo_all_hml_f(grade);
            
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // Shows the wait cursor while the generation runs synchronously on the UI thread. The
            // grade is fixed at "3".
            Cursor.Current = Cursors.WaitCursor;
            save_jindo_all_hml_f("3");
        }

        /// <summary>
        /// Does the entire job in one synchronous call: settings, per-grade layout, two semester
        /// passes over up to three pages, then writing and opening the file. The grade is compared
        /// as text, so only the exact values tested below change the defaults.
        /// </summary>
        private void save_jindo_all_hml_f(string grade)
        {
            // g_siilsu supplies the week labels, template loading (get_fromfile), row line
            // measurement (get_boxlines_array) and cell tagging (get_tag2) used throughout this
            // method.
            g_siilsu_get.Form1 g_siilsu = new g_siilsu_get.Form1(1);
            List<String>[] week_labels;
            bool week_labels_on = false;
            // With bangno set to "1", week cells show labels from week_labels instead of week
            // numbers.
            if (IniControl.getIni(".\\sett.ini", "set", "bangno") == "1")
            {
                week_labels_on = true;
                week_labels = g_siilsu.conv_bangsisu();
            }
            else
            {
                week_labels = null;
            }
            // bigop decides how a unit name is combined with its stjun column further down. If
            // reading the ini throws, it stays "0".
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
            // The stw value of the first time_table row whose u1 is '2' becomes semester2_start.
            // The result of Read is not checked, so the query must return a row holding an
            // integer.
            string Sql_year = "Select stw From time_table where u1 = '2'";
            OleDbCommand MyCommand_year = new OleDbCommand(Sql_year, conn_year);
            OleDbDataReader reader_year = MyCommand_year.ExecuteReader();
            reader_year.Read();
            int semester2_start = int.Parse(reader_year[0].ToString());
            reader_year.Close();
            conn_year.Close();
            bool renumber_semester2 = true;
            // Renumbering is on only when st2week is "1". Only then is semester2_start lowered by
            // one, so semester 2's first week shows as 1.
            if (IniControl.getIni(".\\sett.ini", "set", "st2week") != "1")
            {
                renumber_semester2 = false;
            }
            else
            {
                semester2_start--;
            }
            // Each semester's unit tables and its 행 table live in a separate file, sj1.mdb or
            // sj2.mdb.
            string ConStr_sj1 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sj1.mdb";
            OleDbConnection conn_sj1 = new OleDbConnection(ConStr_sj1);
            conn_sj1.Open();
            string ConStr_sj2 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sj2.mdb";
            OleDbConnection conn_sj2 = new OleDbConnection(ConStr_sj2);
            conn_sj2.Open();
            // Each page gets its own copy of the week, date and month lists. Empty weeks are
            // removed per page, and one page's removals must not shift another page's rows.
            List<String> months1 = new List<String>(30);
            List<String> weeks1 = new List<String>(30);
            List<String> dates1 = new List<String>(30);
            List<String> months2 = new List<String>(30);
            List<String> weeks2 = new List<String>(30);
            List<String> dates2 = new List<String>(30);
            List<String> months3 = new List<String>(30);
            List<String> weeks3 = new List<String>(30);
            List<String> dates3 = new List<String>(30);
            // Filled during semester 1 with four totals per page, in page order. Semester 2's
            // totals rows read it to print year totals.
            List<int> semester1_totals = new List<int>(12);
            // Placeholder tokens for up to four subject columns: cell text, weekly count and
            // heading. Column a uses entry a, so a page holds at most four subjects.
            String[] text_tokens = { "レa1", "レa2", "レa3" ,"レa4"};
            String[] count_tokens = { "レb", "レc", "レd" ,"レe"};
            String[] subject_tokens = { "レ교과1", "レ교과2", "レ교과3" ,"レ교과4"};
            // Pages per semester. Only grades 1 and 2 lower it to 2.
            int number_of_pages = 3;
            // Per-page settings come in three sets: plain names for page 1, _s for page 2 and _o
            // for page 3. After the grade switch they are gathered into arrays indexed by page.
            String[] subject_name1 = { "국어", "국어", "사회", "도덕" };
            String[] subject_name2 = { "듣말쓰", "읽기" };
            String[] subject_sgubun1 = { "レs1", "レs2" };
            String[] subject_name_s1 = { "국어", "국어", "사회", "도덕" };
            String[] subject_name_s2 = { "듣말쓰", "읽기" };
            String[] subject_sgubun_s1 = { "レs1", "レs2" };
            String[] subject_name_o1 = { "국어", "국어", "사회", "도덕" };
            String[] subject_name_o2 = { "듣말쓰", "읽기" };
            String[] subject_sgubun_o1 = { "レs1", "レs2" };
            // char_shape goes to get_tag2 for cell text, border_fill and end_col go into the month
            // CELLZONE tags, and text_width goes to line measurement.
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
            // Grades 1–2 set only the page 1 and 2 values and leave the page 3 defaults, which are
            // not read because number_of_pages becomes 2. A grade matching no branch keeps every
            // default, including three pages whose subject names all repeat page 1's.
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
                // Grade "33" keeps its own folder name and has three pages of four columns each.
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
            // Index e of each of these arrays holds page e's setting.
            String[][] subject_names = new String[3][] { subject_name1, subject_name_s1, subject_name_o1 };
            // Each page needs at least as many sub-labels as tokens they replace.
            String[][] sub_labels = new String[3][] { subject_name2, subject_name_s2, subject_name_o2 };
            String[][] sub_label_tokens = new String[3][] { subject_sgubun1, subject_sgubun_s1, subject_sgubun_o1 };
            String[] char_shapes = { char_shape, char_shape_s, char_shape_o };
            String[] border_fills = { border_fill, border_fill_s, border_fill_o };
            String[] end_cols = { end_col, end_col_s, end_col_o };
            float[] text_widths = { text_width1, text_width2, text_width3 };
            // Template fragments are files named by this prefix plus a part name. For example,
            // grade "5" reads .\prt_db\jindo_all\56\jindo_pfdb_2tablehead1 for page 1's header.
            string template_prefix = ".\\prt_db\\jindo_all\\" + template_folder + "\\jindo_pfdb_";

            // document collects the whole output. part holds one fragment at a time, so token
            // replacement touches only that fragment before it is appended.
            StringBuilder document = new StringBuilder(700000);
            StringBuilder part = new StringBuilder(40000);
            OleDbConnection conn_md = new OleDbConnection(ConStr_md);
            conn_md.Open();
            // gfont is split on 'ロ' and needs at least six entries. All six fill tokens in the
            // preamble, and entry 3 is also the measuring font.
            String[] gfont = IniControl.getIni(".\\printhml.ini", "gyangsic", "gfont").Split('ロ');
            // cell_font, at size 7, is used only to measure how many lines a row's texts take. It
            // is disposed before the file is written.
            Font cell_font = new Font(gfont[3], 7);
            String[] week_tables = new String[] { "ypone", "yptwo" };
            // f1 is the semester index: 0 reads ypone through conn_sj1, and 1 reads yptwo through
            // conn_sj2. The same index selects the row of week_labels.
            for (int f1 = 0; f1 < week_tables.Length; f1++)
            {
                String semester = "1";
                if (f1 == 1)
                {

                    // For semester 2 the nine per-page lists are emptied before refilling, because
                    // semester 1 both filled them and removed its empty weeks from them.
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

                // Each row's pw (week number), pd (date range) and pm (month) are copied into all
                // three page lists, in week order.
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
                // These arrays are rebuilt each semester but refer to the same list objects.
                List<String>[] page_months = { months1, months2, months3 };
                List<String>[] page_weeks = {weeks1,weeks2,weeks3};
                List<String>[] page_dates = {dates1,dates2, dates3 };
                // For each page, a first pass over the weeks collects texts and counts per subject
                // column and a height for each non-empty week. Heights are then levelled, month
                // runs are computed, and the page is emitted.
                for (int e = 0; e < number_of_pages; e++)
                {
                    List<int> month_runs = new List<int>(12);
                    List<int> month_spans = new List<int>(30);
                    List<int> counts1 = new List<int>(30);
                    List<int> counts2 = new List<int>(30);
                    List<int> counts3 = new List<int>(30);
                    List<int> counts4 = new List<int>(30);
                    List<int>[] counts = { counts1, counts2, counts3, counts4 };
                    // totals sums each column's weekly counts for this page and semester.
                    int[] totals = { 0, 0, 0, 0 };
                    List<String> texts1 = new List<string>(30);
                    List<String> texts2 = new List<string>(30);
                    List<String> texts3 = new List<string>(30);
                    List<String> texts4 = new List<string>(30);
                    List<String>[] texts = { texts1, texts2, texts3, texts4 };
                    List<int> row_heights = new List<int>(30);
                    int total_height = 0;
                    List<String> unit_names = new List<String>();
                    List<String> unit_lessons = new List<String>();
                    int empty_weeks = 0;
                    for (int b = 0; b < page_weeks[e].Count; b++)
                    {
                        // row_texts keeps this week's cell texts for all columns, so one
                        // measurement can size the whole row.
                        string[] row_texts = { "", "", "", "" };
                        int col_total = 0;
                        for (int a = 0; a < subject_names[e].Length; a++)
                        {
                            unit_names.Clear();
                            unit_lessons.Clear();
                            int hours = 0;
                            // The table name is the subject's first character, so two columns with
                            // the same subject, such as two 국어 columns, read the same rows. Only
                            // rows with an sgno are read, in sgno order, for the week passed as
                            // the parameter.
                            string Sql_unit = "Select sdan, scs, stjun From " + subject_names[e][a][0] + " where aweekt = ? and sgno is not null order by sgno";
                            OleDbCommand MyCommand_unit = new OleDbCommand(Sql_unit, conn_sj);
                            MyCommand_unit.Parameters.AddWithValue("?", page_weeks[e][b]);
                            OleDbDataReader reader_unit = MyCommand_unit.ExecuteReader();
                            while (reader_unit.Read())
                            {
                                // A row whose sdan is "0" gets the fixed label "학기말 총정리".
                                // Otherwise bigop "1" puts stjun before sdan, "2" puts it after,
                                // and any other value uses sdan alone. Every row counts as one
                                // hour.
                                if (reader_unit[0].ToString() != "0")
                                {
                                    if (bigop == "0")
                                    {
                                        unit_names.Add(reader_unit[0].ToString());

                                    }
                                    else if (bigop == "1")
                                    {
                                        unit_names.Add(reader_unit[2].ToString() + reader_unit[0].ToString());

                                    }
                                    else if (bigop == "2")
                                    {
                                        unit_names.Add(reader_unit[0].ToString() + reader_unit[2].ToString());

                                    }
                                    else
                                    {
                                        unit_names.Add(reader_unit[0].ToString());
                                    }
                                }
                                else
                                {
                                    unit_names.Add("학기말 총정리");
                                }
                                unit_lessons.Add(reader_unit[1].ToString());
                                hours++;
                            }
                            reader_unit.Close();
                            // Folds each repeated unit name into its nearest earlier copy, joining
                            // lesson numbers with commas, and marks the later copy "レ" so it is
                            // skipped. For example, names [A, B, A] with lessons [1, 2, 3] give
                            // A(1,3) and B(2). [A, A, A] with [1, 2, 3] gives A(1,2,3), since
                            // index 2 folds into 1 and then 1 into 0.
                            int last_unit = unit_names.Count - 1;
                            for (int z = last_unit; z >= 0; z--)
                            {
                                for (int s = (z - 1); s >= 0; s--)
                                {
                                    if (unit_names[s] == unit_names[z])
                                    {
                                        unit_lessons[s] += "," + unit_lessons[z];
                                        unit_lessons[z] = "レ";
                                        unit_names[z] = "レ";
                                        break;
                                    }
                                }
                            }
                            // Ordinary subjects list one unit per line as name(lessons). The
                            // subject starting with '창' lists names only, each after ◈, on one
                            // line. Trim then removes the final line break or space.
                            string cell_text = "";
                            for (int s = 0; s < unit_names.Count; s++)
                            {
                                if (unit_names[s] != "レ")
                                {
                                    if (subject_names[e][a][0] != '창')
                                    {
                                        cell_text += unit_names[s] + "(" + unit_lessons[s] + ")\r\n";
                                    }
                                    else
                                    {
                                        cell_text += "◈" + unit_names[s] + " ";
                                    }
                                }
                            }
                            cell_text = cell_text.Trim();
                            string Sql_activity;
                            // Activities come from table 행 for the same week. Ordinary subjects
                            // match subj against their first character, while the '창' subject
                            // matches a fixed set of five codes. The count is taken first, so the
                            // listing query runs only when rows exist.
                            if (subject_names[e][a][0] != '창')
                            {
                                Sql_activity = "Select count(sno) From 행 Where aweekt = ? and subj = ?";
                            }
                            else
                            {
                                Sql_activity = "Select count(sno) From 행 Where aweekt = ? and subj in ('자', '동', '봉', '진', '안')";
                            }
                            OleDbCommand MyCommand_activity = new OleDbCommand(Sql_activity, conn_sj);
                            MyCommand_activity.Parameters.AddWithValue("?", page_weeks[e][b]);
                            if (subject_names[e][a][0] != '창')
                            {
                                MyCommand_activity.Parameters.AddWithValue("?", subject_names[e][a][0].ToString());
                            }
                            int activity_count = (int)MyCommand_activity.ExecuteScalar();
                            if (activity_count > 0)
                            {
                                // Activity names are joined in sgno order and follow ‣. They go on
                                // their own line when unit text already exists.
                                string activities = "";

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
                                    activities += reader_activity[0].ToString() + ", ";
                                }
                                reader_activity.Close();
                                if (cell_text == "")
                                {
                                    // activities ends with ", ". Trim and then TrimEnd(',') remove
                                    // both, e.g. "a, b, " becomes "a, b".
                                    cell_text = "‣" + activities.Trim().TrimEnd(',');
                                }
                                else
                                {
                                    cell_text += "\r\n‣" + activities.Trim().TrimEnd(',');
                                }
                            }
                            texts[a].Add(cell_text);
                            row_texts[a] = cell_text;
                            // The weekly count is unit rows plus activity rows. hours was taken
                            // before merging, so merged duplicates still count.
                            hours += activity_count;
                            counts[a].Add(hours);
                            totals[a] += hours;
                            col_total += hours;
                        }
                        // A week counts as non-empty when any column has a unit or activity. Its
                        // height comes from the line count get_boxlines_array reports for the row
                        // texts at this page's width. One line gives 800, and n lines give
                        // n*700+300; for example, 3 lines give 2400.
                        if (col_total != 0)
                        {
                            int row_lines = g_siilsu.get_boxlines_array(row_texts, text_widths[e], cell_font);
                            if (row_lines == 1)
                            {
                                row_heights.Add(800);
                                total_height += 800;
                            }
                            else
                            {
                                int row_height = row_lines * 700 + 300;
                                row_heights.Add(row_height);
                                total_height += row_height;
                            }
                        }
                        else
                        {
                            // A week with no units or activities on this page is tagged "ヲ" in
                            // every list, and 999 in the count lists. Tagged entries are removed
                            // after the loop, so index b stays valid during it. No height is
                            // recorded for such a week, which keeps row_heights aligned with the
                            // surviving weeks.
                            empty_weeks++;
                            page_weeks[e][b] = "ヲ";
                            page_dates[e][b] = "ヲ";
                            page_months[e][b] = "ヲ";
                            for (int h = 0; h < subject_names[e].Length; h++)
                            {
                                texts[h][b] = "ヲ";
                                counts[h][b] = 999;
                            }

                        }
                    }
                    // Each pass removes the first tagged entry from every list. So empty_weeks
                    // passes remove all of them and keep the lists in step.
                    for (int g = 0; g < empty_weeks; g++)
                    {
                        page_weeks[e].Remove("ヲ");
                        page_dates[e].Remove("ヲ");
                        page_months[e].Remove("ヲ");
                        for (int h = 0; h < subject_names[e].Length; h++)
                        {
                            texts[h].Remove("ヲ");
                            counts[h].Remove(999);
                        }
                    }
                    if (f1 ==0)
                    {
                        for (int i = 0; i < totals.Length; i++)
                        {
                            semester1_totals.Add(totals[i]);
                        }
                    }
                    // height_left is what remains of 65090 after the computed row heights; the
                    // loops below hand it out.
                    int height_left = 65090 - total_height;
                    // Levels rows upward. Distinct heights are taken in ascending order, and while
                    // height_left covers it, every row at the current height is raised to the next
                    // height and so joins that group. Otherwise each row of the group gets an
                    // equal share of what is left, and levelling stops. For example, heights [800,
                    // 800, 1700] leave 61790; the two 800 rows rise by 900, leaving 59990.
                    List<int> distinct_heights = new List<int>();
                    for (int t = 0; t < row_heights.Count; t++)
                    {
                        if (!distinct_heights.Contains(row_heights[t]))
                        {
                            distinct_heights.Add(row_heights[t]);
                        }
                    }
                    distinct_heights.Sort();
                    bool levelling = true;
                    for (int z = 0; z < (distinct_heights.Count - 1); z++)
                    {
                        int step = distinct_heights[z + 1] - distinct_heights[z];
                        int step_rows = 0;
                        for (int x = 0; x < row_heights.Count; x++)
                        {
                            if (row_heights[x] == distinct_heights[z])
                            {
                                step_rows++;
                            }
                        }
                        if ((step_rows * step) <= height_left)
                        {
                            for (int x = 0; x < row_heights.Count; x++)
                            {
                                if (row_heights[x] == distinct_heights[z])
                                {
                                    if ((height_left - step) > -1)
                                    {
                                        row_heights[x] += step;
                                        height_left -= step;
                                    }
                                    else
                                    {
                                        levelling = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            int step_share = height_left / step_rows;
                            for (int x = 0; x < row_heights.Count; x++)
                            {
                                if (row_heights[x] == distinct_heights[z])
                                {
                                    row_heights[x] += step_share;

                                }
                            }
                            height_left = 0;
                            levelling = false;
                        }
                        if (levelling == false)
                            break;
                    }
                    // Any remainder above 100 is split evenly over all rows, and integer division
                    // drops what is left over. Continuing the example, 59990 / 3 adds 19996 to
                    // each row, giving 21696, and 2 is unused.
                    if (height_left > 100 && row_heights.Count > 0)
                    {
                        int share = height_left / row_heights.Count;
                        for (int q = 0; q < row_heights.Count; q++)
                        {
                            row_heights[q] += share;
                        }
                    }
                    // Spans are built from the last week backwards. After the final Reverse, the
                    // first row of each run of equal months holds the run length and the other
                    // rows hold 0. For example, months [3, 3, 4, 4, 4] give [2, 0, 3, 0, 0]. The
                    // topmost run is added after the loop, and an empty page leaves the list
                    // empty.
                    int span = 1;
                    string span_month = "レ";
                    for (int b = page_months[e].Count - 1; b >= 0; b--)
                    {
                        if (span_month != "レ")
                        {
                            if (page_months[e][b] == span_month)
                            {
                                month_spans.Add(0);
                                span++;
                            }
                            else
                            {
                                month_spans.Add(span);
                                span = 1;
                                span_month = page_months[e][b];
                            }
                        }
                        else
                        {
                            span_month = page_months[e][b];
                        }
                    }
                    if (span_month != "レ")
                    {
                        month_spans.Add(span);
                    }
                    month_spans.Reverse();
                    int page_no = e + 1;
                    // This page's fragments: the table head, the first data row, the template for
                    // later rows, and the month cell text, which is cut out of rows that continue
                    // a run.
                    string table_head = g_siilsu.get_fromfile(template_prefix + "2tablehead" + page_no);
                    string first_row = g_siilsu.get_fromfile(template_prefix + "3row" + page_no + "1");
                    string next_row = g_siilsu.get_fromfile(template_prefix + "3row" + page_no + "2");
                    string month_cell = g_siilsu.get_fromfile(template_prefix + "cellmoon");

                    // The preamble is appended once, before semester 1's first page, and its
                    // tokens are filled at once across the whole document.
                    if (e == 0&&f1 ==0)
                    {
                        document.Append(g_siilsu.get_fromfile(template_prefix + "1pre"));
                        document.Replace("レ폰트1", gfont[4]);
                        document.Replace("レ폰트3", gfont[3]);
                        document.Replace("レ폰트4", gfont[2]);
                        document.Replace("レ폰트5", gfont[1]);
                        document.Replace("レ폰트2", gfont[0]);
                        document.Replace("レ배경색1", gfont[5]);
                    }
                    part.Append(table_head);
                    // usd.ini's login user must contain at least one '_'. Its first two parts fill
                    // the school token.
                    string[] school_user = IniControl.getIni(".\\usd.ini", "login", "user").Split('_');
                    part.Replace("レ학교", school_user[0] + " " + school_user[1]);
                    part.Replace("レ학년", IniControl.getIni(".\\inis.ini", "ayear", "ayear") + "학년도 " + semester + "학기");
                    part.Replace("レ교과지도계획", "연간 교육과정 진도표");
                    for (int a = 0; a < subject_names[e].Length; a++)
                    {
                        part.Replace(subject_tokens[a], subject_names[e][a]);
                    }
                    for (int o = 0; o < sub_label_tokens[e].Length; o++)
                    {
                        part.Replace(sub_label_tokens[e][o], sub_labels[e][o]);
                    }
                    // Each nonzero span starts a month run. zone_count is the number of runs, and
                    // month_runs holds their lengths in order.
                    int zone_count = 0;
                    month_runs.Clear();
                    for (int i = 0; i < month_spans.Count; i++)
                    {
                        if (month_spans[i] != 0)
                        {
                            month_runs.Add(month_spans[i]);
                            zone_count++;
                        }
                    }
                    part.Replace("レ셀존카운트", zone_count.ToString());
                    String cellzone_s = "<CELLZONE BorderFill=\"" + border_fills[e] + "\" EndColAddr=\"" + end_cols[e] + "\" EndRowAddr=\"";
                    String cellzone_m = "\" StartColAddr=\"0\" StartRowAddr=\"";
                    String cellzone_e = "\" />";
                    // Data rows start at address 3. For runs [2, 3] this gives zones covering rows
                    // 3–4 and 5–7, each spanning column 0 to this page's end_col with its border
                    // fill.
                    int zone_start = 3;
                    int zone_end = 2;
                    String zones = "";
                    for (int i = 0; i < month_runs.Count; i++)
                    {
                        zone_end += month_runs[i];
                        zones += cellzone_s + zone_end + cellzone_m + zone_start + cellzone_e;
                        zone_start += month_runs[i];
                    }
                    part.Replace("レ셀존굵은선", zones);
                    document.Append(part);
                    part.Remove(0, part.Length);
                    // row_addr is raised before each row, so the first data row gets 3, matching
                    // zone_start.
                    int row_addr = 2;
                    for (int a = 0; a < page_weeks[e].Count; a++)
                    {
                        row_addr += 1;
                        if (a == 0)
                        {
                            part.Append(first_row);

                        }
                        else
                        {
                            part.Append(next_row);
                        }
                        // Rows inside a month run lose the month cell, so the run's first row,
                        // which gets the span length, covers them. Any span token still present
                        // afterwards becomes "1".
                        if (month_spans[a] == 0)
                        {
                            part.Replace(month_cell, "");
                        }
                        else
                        {
                            part.Replace("レ로스팬월", month_spans[a].ToString());
                        }
                        part.Replace("レ로스팬월", "1");
                        part.Replace("レ높", row_heights[a].ToString());
                        part.Replace("レ로에", row_addr.ToString());
                        // Order matters. The span token contains 월 and is filled before every 월 in
                        // the row becomes the month. The month, week and date placeholders are
                        // also filled before the cell texts, so 월, 주, g1 or g2 inside unit or
                        // activity text is left alone.
                        part.Replace("월", page_months[e][a]);
                        if (renumber_semester2 == true && semester == "2")
                        {
                            if (week_labels_on == false)
                            {
                                // With st2week set, semester 2 weeks are renumbered from its first
                                // week. If stw is 20, semester2_start is 19 and week 21 shows as 2.
                                // The week_labels branch subtracts one more to get a zero-based
                                // index.
                                int week_no = int.Parse(page_weeks[e][a]) - semester2_start;
                                part.Replace("주", week_no.ToString());
                            }
                            else
                            {
                                int week_no = int.Parse(page_weeks[e][a]) - semester2_start - 1;
                                part.Replace("주", week_labels[f1][week_no]);
                            }
                        }
                        else if (week_labels_on == false)
                        {
                            part.Replace("주", page_weeks[e][a]);
                        }
                        else
                        {
                            // week_labels rows are zero-based, so week n reads entry n - 1.
                            part.Replace("주", week_labels[f1][int.Parse(page_weeks[e][a]) - 1]);
                        }
                        // pd must contain '~' with a '.' on each side. The part after each '.'
                        // fills g1 and g2; for example, "3.2~3.6" gives 2 and 6.
                        string[] period = page_dates[e][a].Split('~');
                        part.Replace("g1", period[0].Split('.')[1]);
                        part.Replace("g2", period[1].Split('.')[1]);

                        for (int z = 0; z < subject_names[e].Length; z++)
                        {
                            // Cell text goes through get_tag2 with this page's char shape, and the
                            // count token gets that column's count for the week.
                            part.Replace(text_tokens[z], g_siilsu.get_tag2("2", char_shapes[e], texts[z][a]));


                            part.Replace(count_tokens[z], counts[z][a].ToString());
                        }
                        document.Append(part);
                        part.Remove(0, part.Length);
                    }
                    row_addr += 1;
                    // The totals row uses its own template at the next address with a fixed height
                    // of 1000. Its month placeholder becomes 계.
                    part.Append(g_siilsu.get_fromfile(template_prefix + "3row" + page_no + "3"));
                    part.Replace("レ높", "1000");
                    part.Replace("レ로에", row_addr.ToString());
                    // Semester 1 prints plain totals, which semester1_totals already holds.
                    // Semester 2 prints its own total and the year total.
                    if (f1 == 0)
                    {
                        for (int z = 0; z < subject_names[e].Length; z++)
                        {
                            part.Replace(count_tokens[z], totals[z].ToString());
                        }

                    }
                    else
                    {
                        for (int z = 0; z < subject_names[e].Length; z++)
                        {
                            // semester1_totals holds four totals per page from semester 1, with
                            // unused slots at 0. Page e, subject z therefore sits at 4*e + z;
                            // e.g. page 1, subject 2 reads semester1_totals[6].
                            int year_total = totals[z] + semester1_totals[z + (totals.Length * e)];
                            part.Replace(count_tokens[z], "2학기:" + totals[z] + "     연간:" + year_total);
                        }
                    }
                    part.Replace("월", "계");
                    document.Append(part);
                    part.Remove(0, part.Length);
                    // Replacing in the whole document affects only this page, because earlier pages'
                    // placeholders are already filled. Rows are numbered from 0, with 0–2 as the
                    // header, so the count is the last row index + 1.
                    document.Replace("レ로카운트", (row_addr + 1).ToString());
                    document.Replace("レ엔드로", row_addr.ToString());
                }
                // Between semesters the table is closed and a page-break paragraph opened. After
                // semester 2, the tail fragment closes the document instead.
                if (f1 == 0)
                {
                    string table_close = "</TABLE><CHAR /></TEXT></P><P ColumnBreak=\"false\" PageBreak=\"true\" ParaShape=\"1\" Style=\"0\"><TEXT CharShape=\"2\">";
                    document.Append(table_close);
                }
            }
            // conn_sj1 and conn_sj2 stay open across both semesters because conn_sj switches
            // between them.
            conn_md.Close();
            conn_sj1.Close();
            conn_sj2.Close();
            document.Append(g_siilsu.get_fromfile(template_prefix + "5tail"));

            cell_font.Dispose();
            // StreamWriter replaces any existing file and, by default, writes UTF-8 without a byte
            // order mark. The path is then passed to Process.Start.
            StreamWriter txtstream = new StreamWriter(@".\hwp\전과목진도표.hwp");
            txtstream.Write(document);
            txtstream.Close();
            Process.Start(@".\hwp\전과목진도표.hwp");
        }

        /// <summary>
        /// Releases the designer components before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a single button wired to button1_Click, and the window title.
        /// </summary>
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
