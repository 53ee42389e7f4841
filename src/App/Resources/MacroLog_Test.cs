/*
 * Manually run check that MacroLog writes commands and messages in the order added, with six-digit
 * zero-padded command indexes and trimmed messages. It creates a real file under the install path,
 * so it is ignored by default.
 */
using System.IO;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.App.Resources {
	[TestFixture]
	[Ignore("Manually invoke")]
	public class MacroLog_Test {
		private string _path = @"C:\Program Files\Dorveren FMS SunSystems\SunSystems v4.4";
		private string _macroName = "JE_OR";

		[Ignore("Manually invoke")]
		[Test]
		public void Initial_Test() {
			MacroLog macroLog = new MacroLog(_path, _macroName);
			macroLog.AddMacroLog(0, _macroName);
			macroLog.AddMacroLog(1, "555");
			macroLog.AddMessageLog("Gogo");
			macroLog.AddMacroLog(2, "SA");
			macroLog.WriteLogs();

			string[] lines = File.ReadAllLines(macroLog.FullName);
			Assert.AreEqual("000000JE_OR", lines[0]);
			Assert.AreEqual("000001555", lines[1]);
			Assert.AreEqual("Gogo", lines[2]);
			Assert.AreEqual("000002SA", lines[3]);
		}
	}
}
