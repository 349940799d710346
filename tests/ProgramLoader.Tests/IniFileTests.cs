/*
 * Checks IniFile against a file with a comment line, a blank line and mixed-case names. Reads
 * ignore case and trim around '=', and an absent key gives "" or the default.
 */
using System.IO;
using GX_3R_Program_Loader;
using Xunit;

namespace ProgramLoader.Tests
{
	public class IniFileTests
	{
		[Fact]
		public void NamesMatchWithoutCaseAndWritesKeepTheOtherLines()
		{
			string path = Path.Combine(Harness.NewFolder("ini"), "a.ini");
			File.WriteAllLines(path, new[] { "; kept", "[Comm]", "Port = COM3", "", "[FILE]", "ROM_FILE=x.mot" });
			IniFile ini = new IniFile(path);

			Assert.Equal("COM3", ini["COMM", "PORT"]);
			Assert.Equal("", ini["COMM", "SEARCH_VID"]);
			Assert.Equal("NA", ini.GetValue("COMM", "SEARCH_VID", "NA"));
			Assert.Equal("NA", ini.GetValue("SUB", "ROM_FILE", "NA"));

			ini["comm", "port"] = "IrDA";
			ini["COMM", "SEARCH_VID"] = "VID_1&PID_2";
			ini["SUB", "ROM_FILE"] = "";
			// The key keeps the case it was written with. The new key goes before the blank line,
			// at sectionEnd, and the new section is appended at the end of the file.
			Assert.Equal(new[] { "; kept", "[Comm]", "port=IrDA", "SEARCH_VID=VID_1&PID_2", "", "[FILE]", "ROM_FILE=x.mot", "[SUB]", "ROM_FILE=" }, File.ReadAllLines(path));
			Assert.Equal("", ini.GetValue("SUB", "ROM_FILE", "NA"));
		}
	}
}
