/*
 * Checks the INI reader and writer on files in a fresh temporary folder: reads of a missing file,
 * section and key lookup, and writes that add or replace entries.
 */
using System.IO;
using Xunit;

namespace WBDownload.Tests
{
    public class IniFileTests
    {
        [Fact]
        public void ReadingMatchesSectionAndKeyWithoutCaseAndGivesEmptyForWhatIsMissing()
        {
            string path = Path.Combine(WebServer.TempFolder(), "a.ini");
            IniFile ini = new IniFile(path);
            // The file doesn't exist yet, so the read gives an empty string rather than failing.
            Assert.Equal("", ini.IniReadValue("Main", "WebServer"));

            File.WriteAllText(path, "; comment\r\n[Main]\r\n  WebServer = a,b \r\nTitle=x=y\r\n[Other]\r\nVersion=1\r\n");
            // Names match in any letter case, and the spaces around key and value are trimmed, so
            // "  WebServer = a,b " gives "a,b".
            Assert.Equal("a,b", ini.IniReadValue("main", "WEBSERVER"));
            // Only the first equals sign splits the line, so "Title=x=y" gives "x=y".
            Assert.Equal("x=y", ini.IniReadValue("Main", "Title"));
            Assert.Equal("", ini.IniReadValue("Main", "Version"));
            Assert.Equal("", ini.IniReadValue("None", "Title"));

            File.WriteAllBytes(path, new byte[] { 0, 255, 13, 10, 91, 0, 93, 200 });
            Assert.Equal("", ini.IniReadValue("Main", "Version"));
        }

        [Fact]
        public void WritingCreatesTheFileSectionAndKeyOrReplacesTheValue()
        {
            string path = Path.Combine(WebServer.TempFolder(), "w.ini");
            IniFile ini = new IniFile(path);
            ini.IniWriteValue("Main", "WebServer", "a");
            ini.IniWriteValue("Main", "Selected", "b");
            ini.IniWriteValue("Other", "Key", "c");
            ini.IniWriteValue("MAIN", "webserver", "d");
            // Writing "webserver" again replaces that line in place with the new case and value,
            // and [Other] stays after [Main].
            Assert.Equal(new[] { "[Main]", "webserver=d", "Selected=b", "[Other]", "Key=c" }, File.ReadAllLines(path));
        }
    }
}
