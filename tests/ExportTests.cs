/*
 * Drives the export end to end. Each test rebuilds the databases, sett.ini and the hwp folder. It
 * then starts the export through the shown form's first control or the Form1 string constructor,
 * and reads the written document back as XML. Each TABLE element is checked row by row and cell by
 * cell. Prepare must run first, since it also sets the working directory that the program's
 * relative paths need.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using dravalio.schoolmaster.hf_save_jindo_all;
using Mono.Data.Sqlite;
using Xunit;

// Runs the export in the test output folder, which holds the program's settings, templates and schema.
public class ExportTests
{
    const string Document = "hwp/전과목진도표.hwp";

    /// <summary>
    /// Runs a whole script in one command. Unlike the program's connections, which are opened with
    /// FailIfMissing, this one creates a missing database file, and that is how Prepare builds
    /// them.
    /// </summary>
    static void Sql(string database, string sql)
    {
        using (SqliteConnection conn = new SqliteConnection("Data Source=" + database))
        {
            conn.Open();
            new SqliteCommand(sql, conn).ExecuteNonQuery();
        }
    }

    // Databases made anew from the shipped schema: weeks 1-3 (March, March, April) in semester 1,
    // 4-6 (August, September, September) in semester 2, which starts at week 4.
    static void Prepare(string sj1, string sj2, string sett = "bangno=0\nbigop=0\nst2week=0")
    {
        // Must come first: the program opens sm_md.mdb and sett.ini by relative path.
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        foreach (string database in new[] { "sm_md.mdb", "year_table.mdb", "sj1.mdb", "sj2.mdb", Document })
        {
            File.Delete(database);
        }
        // Each week row ends with its month, which conv_bangsisu reads in week order: months 3, 3,
        // 4 then 8, 9, 9 give place labels 1, 2, 1 and 1, 1, 2.
        Sql("sm_md.mdb", File.ReadAllText("sql/sm_md.sql") + "insert into ypone values (1,'3.2~3.6',3),(2,'3.9~3.13',3),(3,'4.1~4.5',4);"
            + "insert into yptwo values (4,'8.24~8.28',8),(5,'9.1~9.5',9),(6,'9.8~9.12',9);");
        Sql("year_table.mdb", File.ReadAllText("sql/year_table.sql") + "insert into time_table values (1,1),(2,4);");
        Sql("sj1.mdb", File.ReadAllText("sql/sj.sql") + sj1);
        Sql("sj2.mdb", File.ReadAllText("sql/sj.sql") + sj2);
        // A key left out of sett makes getIni return an empty string.
        File.WriteAllText("sett.ini", "[set]\n" + sett + "\n");
        Directory.CreateDirectory("hwp");
    }

    // Under Mono the export's last line, Process.Start, throws once the document is written.
    static XElement[] Export(Action export)
    {
        // The test also fails if the export ends without that exception, and the document is read
        // only after it.
        Assert.Throws<Win32Exception>(() => export());
        return XDocument.Load(Document).Descendants("TABLE").ToArray();
    }

    static XElement[] Rows(XElement table)
    {
        return table.Elements("ROW").ToArray();
    }

    static string[] Cells(XElement row)
    {
        // A cell holds one paragraph per text line, so its CHAR texts are joined with "/": two
        // lines read as "A(1,2)/‣독서, 발표".
        return row.Elements("CELL").Select(cell => string.Join("/", cell.Descendants("CHAR").Select(c => c.Value))).ToArray();
    }

    // A column of the week rows, counted from the week cell: rows inside a month have no month cell.
    static string[] Column(XElement table, int column)
    {
        // Skip(3) passes the title and the two heading rows. A row with an odd number of cells is
        // read one cell further on, so column 0 of page1[3] is its second cell, "1".
        return Rows(table).Skip(3).Select(row => Cells(row)[column + row.Elements("CELL").Count() % 2]).ToArray();
    }

    [Fact]
    public void ButtonExportsTheWholeYear()
    {
        // Week 1 has two 국 rows named A, which show as one cell "A(1,2)", and the 행 rows add the
        // line "‣독서, 발표".
        Prepare("insert into 국 values (1,1,'A','1',''),(2,1,'A','2',''),(3,2,'B','3',''); insert into 수 values (1,3,'C','1','');"
            + "insert into 행 (sgno, aweekt, subj, sub) values (1,1,'국','독서'),(2,1,'국','발표');",
            "insert into 국 values (1,4,'D','1','');");
        Form1 form = new Form1();
        form.Show();
        XElement[] tables = Export(((Button)form.Controls[0]).PerformClick);
        form.Close();

        Assert.Equal(6, tables.Length);
        XElement[] page1 = Rows(tables[0]);
        Assert.Equal("2026학년도 1학기 연간 교육과정 진도표/한빛초등학교 김교사", Cells(page1[0])[0]);
        Assert.Equal(new[] { "월", "주", "기간", "국어", "사회", "도덕" }, Cells(page1[1]));
        // Weeks 1 and 2 of March; week 3 has nothing on this page.
        Assert.Equal(6, page1.Length);
        Assert.Equal("2", page1[3].Element("CELL").Attribute("RowSpan").Value);
        Assert.Equal(new[] { "3", "1", "2~6", "A(1,2)/‣독서, 발표", "4" }, Cells(page1[3]).Take(5));
        Assert.Equal(new[] { "2", "9~13", "B(3)", "1" }, Cells(page1[4]).Take(4));
        // The 국어 total 5 adds the cells after its unit cells: 4 in week 1 and 1 in week 2.
        Assert.Equal(new[] { "계", "5", "0", "0" }, Cells(page1[5]));
        Assert.Equal(new[] { "4", "3", "1~5", "C(1)" }, Cells(Rows(tables[1])[3]).Take(4));

        XElement[] semester2 = Rows(tables[3]);
        Assert.StartsWith("2026학년도 2학기", Cells(semester2[0])[0]);
        // The year count carries semester 1's 5 into semester 2, so 5 + 1 = 6.
        Assert.Equal("2학기:1     연간:6", Cells(semester2.Last())[1]);
        Assert.Equal("2학기:0     연간:1", Cells(Rows(tables[4]).Last())[1]);
    }

    [Fact]
    public void GradeGroupsUseTheirOwnTemplatesAndSubjects()
    {
        string units = "insert into 국 values (1,1,'A','1',''); insert into 창 values (1,1,'X','1',''),(2,1,'Y','2','');";
        Prepare(units, units);

        XElement[] tables = Export(() => new Form1("1"));
        Assert.Equal(4, tables.Length);
        Assert.Equal(new[] { "월", "주", "기간", "국어", "수학", "바른생활" }, Cells(Rows(tables[0])[1]));
        Assert.Equal(new[] { "월", "주", "기간", "슬기로운생활", "즐거운생활", "창의적체험활동" }, Cells(Rows(tables[1])[1]));
        Assert.Equal("◈X ◈Y", Cells(Rows(tables[1])[3])[7]);

        tables = Export(() => new Form1("5"));
        Assert.Equal(6, tables.Length);
        Assert.Equal(new[] { "월", "주", "기간", "수학", "과학", "실과", "체육" }, Cells(Rows(tables[1])[1]));

        tables = Export(() => new Form1("33"));
        Assert.Equal(6, tables.Length);
        Assert.Equal(new[] { "듣말", "시수", "읽기", "시수", "쓰기", "시수", "단원(차시)", "시수" }, Cells(Rows(tables[0])[2]));
        // The month lines run to the last of page 1's eleven columns.
        Assert.Equal("10", tables[0].Descendants("CELLZONE").First().Attribute("EndColAddr").Value);
        Assert.Equal(new[] { "월", "주", "기간", "음악", "미술", "영어", "창의적체험활동" }, Cells(Rows(tables[2])[1]));
    }

    [Fact]
    public void SettingsShapeUnitNamesAndWeekNumbers()
    {
        string units = "insert into 국 values (1,1,'A','1','1.'),(2,2,'0','2','2.'),(3,4,'B','1','3.'),(4,5,'C','2',''),(5,6,'D','3','');";
        Prepare(units, units, "bigop=1\nst2week=1");
        XElement[] tables = Export(() => new Form1("3"));
        // With bigop=1 the fifth value goes before the name, and a unit named "0" prints as 학기말
        // 총정리.
        Assert.Equal(new[] { "1.A(1)", "학기말 총정리(2)" }, Column(tables[0], 2).Take(2));
        // st2week=1 restarts semester 2's week numbers at 1; without it, as below, they run on as
        // 4, 5, 6.
        Assert.Equal(new[] { "1", "2", "3" }, Column(tables[3], 0).Take(3));

        Prepare(units, units, "bigop=2");
        tables = Export(() => new Form1("3"));
        Assert.Equal("A1.(1)", Cells(Rows(tables[0])[3])[3]);
        Assert.Equal(new[] { "4", "5", "6" }, Column(tables[3], 0).Take(3));
    }

    [Fact]
    public void CellsRowsAndWeekLabels()
    {
        string many = string.Concat(Enumerable.Range(1, 50).Select(n => "insert into 국 values (" + n + ",2,'U" + n + "','" + n + "','');"));
        // Names with & and < check that cell text is escaped, so the document still parses and
        // reads back unchanged. bangno=1 makes week cells show place-in-month labels.
        Prepare("insert into 국 values (1,1,'A&B','1',''),(2,1,'<C>','2',''),(3,3,'D','3','');" + many,
            "insert into 국 values (1,4,'E','1',''),(2,5,'F','2',''),(3,6,'G','3','');", "bangno=1");
        XElement[] tables = Export(() => new Form1("3"));
        XElement[] page1 = Rows(tables[0]);
        XElement[] paragraphs = page1[3].Elements("CELL").ElementAt(3).Descendants("P").ToArray();
        Assert.Equal(new[] { "A&B(1)", "<C>(2)" }, paragraphs.Select(p => p.Value));
        Func<XElement, int> height = row => int.Parse(row.Element("CELL").Attribute("Height").Value);
        Assert.True(height(page1[4]) > height(page1[3]));
        // Each week's place within its month.
        Assert.Equal(new[] { "1", "2", "1" }, Column(tables[0], 0).Take(3));
        // Semester 2's weeks 4, 5 and 6 take entries 3 to 5 of the year list, where months 8, 9, 9
        // give 1, 1, 2.
        Assert.Equal(new[] { "1", "1", "2" }, Column(tables[3], 0).Take(3));

        // Only sett.ini is rewritten, so the databases stay. With st2week=1 the list starts at
        // yptwo's first week and yields the same labels.
        File.WriteAllText("sett.ini", "[set]\nbangno=1\nst2week=1\n");
        tables = Export(() => new Form1("3"));
        Assert.Equal(new[] { "1", "1", "2" }, Column(tables[3], 0).Take(3));
    }
}
