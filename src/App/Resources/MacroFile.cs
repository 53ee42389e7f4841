/*
 * Loads, finds, appends and deletes named macros kept in a text macro file under the controller's
 * install directory. Reload picks the file and reads it whole. It uses the controller's
 * MacroFileName when macro arguments are present; otherwise it first makes sure STANDARD.MDF
 * exists, copying SSISSUE.MDF if needed. ParseLines then rebuilds the shared _macros list.
 * GetMacrosList reloads before returning and AddMacro appends and then reloads. GetMacro only
 * searches the list as last loaded, and DeleteMacro rewrites the file without touching the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.CommandLine;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.App.Resources
{
    /// <summary>
    /// This class represents the macro file for SunSystems.
    /// </summary>
    public class MacroFile
    {
        /// <summary>
        /// Represents the default macros file name.
        /// </summary>
        public static readonly string PREDEFINED_MACRO_FILE = "SSISSUE.MDF";

        /// <summary>
        /// STANDARD.MDF is the default working file; when it is missing, Reload creates it by
        /// copying SSISSUE.MDF.
        /// </summary>
        public static readonly string STANDARD_MACRO_FILE = "STANDARD.MDF";
        private string _macroFile;
        private readonly string _installDir;
        private readonly string _standardMacroFile;
        private readonly string _predefinedMacroFile;
        private List<Macro> _macros = new List<Macro>();
        private SunSystems4Controller _sunSystems4Controller;

        public MacroFile(SunSystems4Controller sunSystems4Controller)
        {
            ArgumentHelper.CheckNotNull("sunSystems4Controller", sunSystems4Controller);

            _sunSystems4Controller = sunSystems4Controller;
            _installDir = _sunSystems4Controller.InstallDirectory;
            _standardMacroFile = Path.Combine(_installDir, STANDARD_MACRO_FILE);
            _predefinedMacroFile = Path.Combine(_installDir, PREDEFINED_MACRO_FILE);
            _macroFile = _standardMacroFile;
        }

        /// <summary>
        /// Gets all the sunsystems macros into a list.
        /// </summary>
        /// <returns>Enumeration of sunsystems macros.</returns>
        public IList<Macro> GetMacrosList()
        {
            // The file is reread on every call and the same list object is refilled and returned,
            // so a list held by a caller changes on the next reload.
            Reload();
            return _macros;
        }

        public Macro GetMacro(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // TrimStart and TrimEnd strip every leading '[' and trailing ']', so both "PAY"
                // and "[PAY]" find the macro named PAY, compared without regard to case. The first
                // match wins, and the list is not reloaded here.
                name = name.TrimStart('[');
                name = name.TrimEnd(']');
                foreach (var macro in _macros)
                {
                    if (macro.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return macro;
                    }
                }
            }
            return null;
        }

        public void AddMacro(Macro macro, bool isMultiLingual)
        {
            using (var file = File.AppendText(_macroFile))
            {
                // A multilingual macro takes the controller's language code, which becomes the
                // digits after the name in the header, as in "[PAY]01 ="; otherwise the header is
                // "[PAY] =". The passed macro object is updated too.
                if (isMultiLingual)
                {
                    macro.LanguageCode = _sunSystems4Controller.LanguageCode;
                }
                else
                {
                    macro.LanguageCode = string.Empty;
                }
                var macroName = string.Format("[{0}]{1} =", macro.Name, macro.LanguageCode);
                file.WriteLine();
                file.WriteLine(macroName);
                foreach (var line in macro.GetAllLines())
                {
                    file.WriteLine(line);
                }
                file.Flush();
            }
            // Rereading the file makes the new macro visible to GetMacro.
            Reload();
        }

        public void DeleteMacro(string name)
        {
            // The whole file is read through a StreamReader and the kept lines are buffered in
            // memory; the file is then truncated and overwritten from that buffer on the same
            // stream.
            using (var file = File.Open(_macroFile, FileMode.OpenOrCreate))
            {
                using (var memStream = new MemoryStream())
                {
                    var fileReader = new StreamReader(file);
                    var memWriter = new StreamWriter(memStream);
                    string line;
                    var found = false;
                    while ((line = fileReader.ReadLine()) != null)
                    {
                        var nameMatch = Macro.NAME_REGEX.Match(line);
                        if (nameMatch.Success)
                        {
                            var macroName = nameMatch.Groups["name"].Value;
                            // found is decided at each header, so a matching header and every line
                            // up to the next header are skipped, while lines before the first
                            // header are kept. Every macro with that bracket-free name is removed,
                            // whatever its language code.
                            found = macroName.Equals(name, StringComparison.InvariantCultureIgnoreCase);
                        }

                        if (!found)
                        {
                            memWriter.WriteLine(line);
                        }
                    }
                    memWriter.Flush();

                    memStream.Seek(0, SeekOrigin.Begin);

                    file.SetLength(memStream.Length);
                    file.Seek(0, SeekOrigin.Begin);

                    memStream.WriteTo(file);
                    memStream.Flush();
                }
            }
        }

        private bool ParseLines(string[] lines)
        {
            _macros.Clear();
            Macro currentMacro = null;
            var isNewName = false;
            foreach (var str in lines)
            {
                // trim the line
                var line = str.TrimEnd();

                // A header starts a new macro, and lines before any header are ignored. Example:
                // "[PAY] =", "(AMOUNT)", "[MENU]", "text" gives macro PAY with parameter AMOUNT
                // and lines "(AMOUNT)" and "[MENU]". "text" is dropped because plain lines are
                // kept only until the first bracketed line after the header.
                var match = Macro.NAME_REGEX.Match(line);
                if (match.Success)
                {
                    var name = match.Groups["name"].Value;
                    currentMacro = new Macro(name);
                    var langCode = match.Groups["lanCode"].Value;
                    currentMacro.LanguageCode = langCode;
                    _macros.Add(currentMacro);
                    isNewName = true;
                }
                else
                {
                    match = Macro.COMMAND_REGEX.Match(line);
                    if (match.Success && currentMacro != null)
                    {
                        currentMacro.AddLine(line);
                        isNewName = false;
                    }
                    else
                    {
                        // macros always appears right after a new name
                        if (isNewName && currentMacro != null)
                        {
                            currentMacro.AddLine(line);
                        }
                    }
                }
            }
            // ParseLines always reports success, so Reload returns false only when creating the
            // file is declined.
            return true;
        }

        /// <summary>
        /// Reloads macro file.
        /// </summary>
        public bool Reload()
        {
            // With macro arguments present, a missing file is offered for creation; any answer but
            // Yes returns false and leaves the loaded list unchanged.
            if (_sunSystems4Controller.MacroArgs.IsPresent)
            {
                _macroFile = Path.Combine(_installDir, _sunSystems4Controller.MacroFileName);
                if (!File.Exists(_macroFile))
                {
                    var result = MessageBox.Show("Create " + _sunSystems4Controller.MacroFileName + "?", "",
                        MessageBoxButtons.YesNoCancel);
                    if (result != DialogResult.Yes)
                        return false;
                    File.Create(_macroFile).Dispose();
                }
            }
            else
            {
                //if STANDARD.MDF does not exist copy the SSISSUE.MDF file to STANDARD.MDF
                if (!File.Exists(_standardMacroFile))
                {
                    File.Copy(_predefinedMacroFile, _standardMacroFile);
                }
            }
            var lines = File.ReadAllLines(_macroFile);
            return ParseLines(lines);
        }

    }
}
