/*
 * Collects macro command lines and messages in memory and writes them in one pass to a new
 * numbered log file beside the macro. The constructor picks the file name and opens the file;
 * AddMacroLog and AddMessageLog only append to the list; WriteLogs writes the list out and closes
 * the file, after which nothing more is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.App.Resources {
	public class MacroLog {
		private const string NameFormat = "{0}.L{1}";
		private const string CommandFormat = "{0:000000}{1}";
		private const string MsgFormat = "{0} {1}";

		private string _fullName;
		private FileStream _fileStream;
		private List<String> _logs = new List<String>();
		public MacroLog(string installPath, string macroName) {
			ArgumentHelper.CheckNotNullOrEmpty("installPath", installPath);
			ArgumentHelper.CheckNotNullOrEmpty("macroName", macroName);
			InitializeMacroFile(installPath, macroName);
		}

		public string FullName {
			get { return _fullName; }
		}

		private void InitializeMacroFile(string installPath, string macroName) {
			String nameFormat = string.Format(NameFormat,
			                                 macroName, "??");
			// Finds existing logs named after the macro with a two-character suffix after ".L",
			// keeps the highest suffix and adds one: with JE_OR.L01 and JE_OR.L03 present the new
			// file is JE_OR.L04. A suffix that is not numeric makes int.Parse throw.
			string[] files = Directory.GetFiles(installPath, nameFormat);
			int index = 0;
			foreach (string file in files) {
				int idx = file.LastIndexOf('L');
				string suffixStr = file.Substring(idx + 1, 2);
				int suffix = int.Parse(suffixStr);
				if (suffix > index) index = suffix;
			}
			index = index + 1;
			string macroLogName = string.Format(NameFormat,
			                                    macroName, string.Format("{0:00}", index));
			_fullName = Path.Combine(installPath, macroLogName);
			// FileShare.None keeps the file locked against other openers until WriteLogs closes
			// it.
			_fileStream = File.Open(_fullName, FileMode.OpenOrCreate,
			                        FileAccess.Write, FileShare.None);
		}

		public void AddMacroLog(int index,	string command) {
			// The index is zero-padded to six digits: index 1 with "555" gives "000001555".
			string commandFull = string.Format(CommandFormat, index, command);
			_logs.Add(commandFull);
		}

		public void AddMessageLog(string msg) {
			AddMessageLog(msg, string.Empty);
		}

		public void AddMessageLog(string msg, string status) {
			// Null or whitespace-only messages are dropped.
			if (msg != null && msg.Trim().Length > 0) {
				// Padding to 78 puts the status at column 80 after the separating space; the final
				// Trim removes that padding again when the status is empty, so "Gogo" is logged as
				// "Gogo".
				if (msg.Length < 78) {
					msg = msg.PadRight(78);
				}
				msg = string.Format(MsgFormat,  msg, status).Trim();
				_logs.Add(msg);
			}
		}

		public void WriteLogs() {
			// Setting the stream to null makes a second call do nothing; entries added afterwards
			// are never written.
			if (_fileStream != null) {
				StreamWriter sw = new StreamWriter(_fileStream);
				foreach (string command in _logs) {
					sw.WriteLine(command);
				}
				sw.Flush();
				sw.Close();
				_fileStream.Close();
				_fileStream = null;
			}
		}
	}
}
