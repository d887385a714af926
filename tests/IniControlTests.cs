/*
 * Checks getIni on a temporary file with padded keys and values and a second section.
 */
using System;
using System.IO;
using inicls;
using Xunit;

public class IniControlTests
{
    [Fact]
    public void GetIniTakesTheKeyOfItsSectionOnly()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
        // bigop lies under [other], so asking for it in [set] gives an empty string, as a missing
        // key does.
        File.WriteAllText(file, "[set]\n bangno = 1 \n[other]\nbigop=2\n");
        Assert.Equal("1", IniControl.getIni(file, "set", "bangno"));
        Assert.Equal("", IniControl.getIni(file, "set", "bigop"));
        Assert.Equal("", IniControl.getIni(file, "set", "st2week"));
        Assert.Throws<FileNotFoundException>(() => IniControl.getIni(file + ".missing", "set", "bangno"));
    }
}
