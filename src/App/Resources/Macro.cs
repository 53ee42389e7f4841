/*
 * Holds one macro as an ordered list of text lines and a table of named parameters, and walks
 * those lines with a cursor while it runs. Lines come in through AddLine, which sends
 * parenthesised parameter lines to AddParameter. AddParameter stores each parameter both as an
 * upper-cased "(NAME)" line and as a dictionary key whose value SetParam or SetParams fills later.
 * A runner reads CurrentLine and then calls NextLine, which rewinds the cursor and clears the
 * running and debugging flags once it passes the end. The static regexes and Is... helpers
 * classify single macro lines, and MacroFile uses NAME_REGEX to find macro headers.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.App.Resources
{
    /// <summary>
    /// Represents a macro.
    /// </summary>
    public class Macro
    {
        public const string LoginInfoPlaceHolder = "*";

        private static readonly ISSLog log = new SSLog(typeof(Macro));

        /// <summary>
        /// Matches a macro header line such as "[PAY]01 =": a bracketed name of 1 to 20 characters,
        /// an optional run of two-digit groups taken as the language code, optional spaces and a
        /// closing '='. That example gives name PAY and lanCode 01, while "[PAY] =" gives an empty
        /// lanCode; MacroFile writes headers in this same form so they parse back.
        /// </summary>
        public static readonly Regex NAME_REGEX = new Regex(@"^\[(?<name>.{1,20})\]((?<lanCode>\d{2})*)(\s*)=$",
            RegexOptions.Compiled);

        /// <summary>
        /// A whole line of word characters in parentheses, such as "(AMOUNT)", marks a parameter;
        /// "(DELAY 5)" does not match because of the space, so it stays an ordinary line.
        /// </summary>
        public static readonly Regex PARAM_REGEX = new Regex(@"^\((?<name>\w+)\)$", RegexOptions.Compiled);
        /// <summary>
        /// Any whole line in square brackets; MacroFile uses it to tell bracketed command lines
        /// from plain text inside a macro body.
        /// </summary>
        public static readonly Regex COMMAND_REGEX = new Regex(@"^\[(?<name>.+)\]$", RegexOptions.Compiled);
        public static readonly Regex PAUSE_REGEX = new Regex(@"^<<$", RegexOptions.Compiled);
        public static readonly Regex RESUME_REGEX = new Regex(@"^<$", RegexOptions.Compiled);
        public static readonly Regex SPACE_REGEX = new Regex(@"^-+$", RegexOptions.Compiled);
        public static readonly Regex ALT_B_REGEX = new Regex(@"^\^$", RegexOptions.Compiled);
        public static readonly Regex HYPHEN_REGEX = new Regex(@"^-$", RegexOptions.Compiled);
        public static readonly Regex UNDERSCORE_REGEX = new Regex(@"^_$", RegexOptions.Compiled);
        private static readonly Regex CARRIAGE_RETURN_REGEX = new Regex(@"^<>$", RegexOptions.Compiled);
        public static readonly Regex BREAK_REGEX = new Regex(@"^BREAK$", RegexOptions.IgnoreCase);
        public static readonly Regex DUPLICATE_REGEX = new Regex(@"^\.$", RegexOptions.Compiled);
        public static readonly Regex DUP_TO_NEXT_REGEX = new Regex(@"^=$", RegexOptions.Compiled);
        public static readonly Regex DUP_TO_END_REGEX = new Regex(@"^:$", RegexOptions.Compiled);
        /// <summary>
        /// Unlike the others, the arrow patterns are not anchored at the start, so they match any
        /// line that ends in "{-}" or "{+}".
        /// </summary>
        public static readonly Regex UP_ARROW_REGEX = new Regex(@"{-}$", RegexOptions.Compiled);
        public static readonly Regex DOWN_ARROW_REGEX = new Regex(@"{\+}$", RegexOptions.Compiled);
        public static readonly Regex REPEAT_REGEX = new Regex(@"^DUPLICATE$", RegexOptions.Compiled);
        public static readonly Regex ESCAPE_REGEX = new Regex(@"^!$", RegexOptions.Compiled);
        /// <summary>
        /// BREAK and DELAY ignore case, so "(delay 10)" matches with seconds 10.
        /// </summary>
        public static readonly Regex DELAY_REGEX = new Regex(@"^\(DELAY (?<seconds>\d+)\)$", RegexOptions.IgnoreCase);
        private string _name;
        /// <summary>
        /// Cursor into _lines used by CurrentLine and NextLine; CurrentLine returns null whenever
        /// it is not below _lines.Count.
        /// </summary>
        private int _lineIndex;
        private bool _isRunning;
        private bool _isDebugging;
        private bool _isRecording;
        private bool _isErrorPaused;
        private bool _isPaused;
        private bool _isZoom;
        /// <summary>
        /// Set when a parameter is added during recording, so that AddLine drops the single line
        /// that follows it.
        /// </summary>
        private bool _isParamAdded;
        private string _debugLineValue = string.Empty;
        private string _langCode = string.Empty;
        /// <summary>
        /// Upper-cased parameter names mapped to their values; each value is null until SetParam or
        /// SetParams fills it.
        /// </summary>
        private Dictionary<string, string> _paramsDict = new Dictionary<string, string>();
        private readonly List<string> _lines = new List<string>();


        public Macro()
        {
        }

        public Macro(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string LanguageCode
        {
            get { return _langCode; }
            set { _langCode = value; }
        }

        public bool IsRecording
        {
            get { return _isRecording; }
            set { _isRecording = value; }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set { _isRunning = value; }
        }

        public bool IsDebugging
        {
            get { return _isDebugging; }
            set { _isDebugging = value; }
        }

        public bool IsErrorPaused
        {
            get { return _isErrorPaused; }
            set { _isErrorPaused = value; }
        }

        public bool IsPaused
        {
            get { return _isPaused; }
            set { _isPaused = value; }
        }

        public bool IsZoom
        {
            get { return _isZoom; }
            set { _isZoom = value; }
        }

        public string CurrentLine
        {
            get
            {
                string line = null;
                if (_lineIndex < _lines.Count)
                {
                    line = _lines[_lineIndex];
                }
                return line;
            }
        }

        public int LineIndex
        {
            get
            {
                return _lineIndex;
            }
        }

        public string DebugLineValue
        {
            get { return _debugLineValue; }
            set { _debugLineValue = value; }
        }

        public string LastLine
        {
            get
            {
                if (_lines.Count == 0)
                {
                    return null;
                }
                return _lines[(_lines.Count - 1)];
            }
            // The setter adds a line when the list is empty and otherwise overwrites the last one,
            // so it never lengthens a non-empty list.
            set
            {
                if (_lines.Count == 0)
                {
                    _lines.Add(value);
                }
                else
                {
                    _lines[(_lines.Count - 1)] = value;
                }
            }
        }

        public IList<string> GetAllLines()
        {
            // Returns a copied array, so callers cannot change the macro's lines through it.
            return _lines.ToArray();
        }

        /// <summary>
        /// The cursor moves first, so the first call returns the second line and the first line is
        /// read through CurrentLine. Past the end it returns null, clears IsRunning and IsDebugging
        /// and rewinds to 0: with three lines, a call at index 2 returns null and leaves the index
        /// at 0, ready for the next run.
        /// </summary>
        public string NextLine()
        {
            // go to the next line
            ++_lineIndex;
            string line = null;

            // recheck if we have more lines
            if (_lineIndex < _lines.Count)
            {
                line = _lines[_lineIndex];
            }
            else
            {
                IsRunning = false;
                IsDebugging = false;
                _lineIndex = 0;
            }

            return line;
        }

        public void ResetLineIndex()
        {
            _lineIndex = 0;
        }

        public IList<string> GetParamList()
        {
            return new List<string>(_paramsDict.Keys);
        }

        public string GetParamValue(string param)
        {
            // Throws KeyNotFoundException for a name that was never added; keys are stored
            // upper-cased and compared case-sensitively.
            return _paramsDict[param];
        }

        public void SetParam(string key, string value)
        {
            // Unknown keys are ignored rather than added.
            if (_paramsDict.ContainsKey(key))
            {
                _paramsDict[key] = value;
            }
        }

        public void SetParams(string[] values)
        {
            // Values are paired with keys in the order the dictionary enumerates them; a count
            // mismatch is logged and raised as an Exception.
            if (_paramsDict.Keys.Count == values.Length)
            {
                // The keys are copied first so the dictionary is not written to while its Keys
                // collection is being enumerated.
                var keyList = new List<string>();
                foreach (var key in _paramsDict.Keys)
                {
                    keyList.Add(key);
                }
                for (var index = 0; index < keyList.Count; index++)
                {
                    var key = keyList[index];
                    if (_paramsDict.ContainsKey(key))
                    {
                        _paramsDict[key] = values[index];
                    }
                }
                return;
            }
            log.Error("Macro parameter value count is not matched");
            throw new Exception("Macro parameter value count is not matched");
        }

        /// <summary>
        /// Adds the line.
        /// </summary>
        /// <param name="line">The line.</param>
        public void AddLine(string line)
        {
            // A parameter line goes to AddParameter, which stores its own upper-cased copy, so the
            // original text is not kept.
            var paramMatch = PARAM_REGEX.Match(line);
            if (paramMatch.Success)
            {
                AddParameter(paramMatch.Groups["name"].Value);
            }
            else if (IsRecording && _isParamAdded)
            {
                // While recording, the line right after a parameter is discarded once and the flag
                // is reset, so the next line is stored normally.
                _isParamAdded = false;
                // skip the line
            }
            else
            {
                _lines.Add(line ?? "");
            }
        }

        public void AddParameter(string param)
        {
            if (string.IsNullOrEmpty(param))
            {
                return;
            }

            // parameter is from first character up to a space or )
            param = param.Trim();
            // Example: " (amount) x" trims to "(amount) x", is cut at the ')' to "(amount", loses
            // the '(' and becomes AMOUNT.
            var index = param.IndexOfAny(new[] { ' ', ')' });
            if (index != -1)
            {
                param = param.Substring(0, index);
            }
            if (param.StartsWith("("))
            {
                param = param.Substring(1);
            }
            if (param.EndsWith(")"))
            {
                param = param.Substring(0, (param.Length - 1));
            }
            // Input such as "()" ends up empty here and adds nothing.
            if (string.IsNullOrEmpty(param))
            {
                return;
            }

            // adds parameter as a macro line
            var upperParam = param.ToUpper(Thread.CurrentThread.CurrentUICulture);
            // Upper-casing uses the current UI culture. Adding the same name twice adds a second
            // line and resets its value to null.
            _lines.Add(string.Format("({0})", upperParam));

            // sets parameter as a dictionary key
            _paramsDict[upperParam] = null;

            // when recording, the next AddLine should not be executed
            if (IsRecording)
            {
                _isParamAdded = true;
            }
        }

        /// <summary>
        /// Clears all the lines.
        /// </summary>
        public void Clear()
        {
            // Only the lines are cleared; parameters, their values and the cursor stay as they
            // are.
            _lines.Clear();
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Like the other Is... helpers, null or empty input gives false, and the text is trimmed
        /// before the anchored pattern is tried, so " &lt;&gt; " counts as a carriage return.
        /// </summary>
        public static bool IsCarriageReturn(string command)
        {
            var isCarriageReturn = false;
            if (!string.IsNullOrEmpty(command))
            {
                var match = CARRIAGE_RETURN_REGEX.Match(command.Trim());
                if (match.Success)
                {
                    isCarriageReturn = true;
                }
            }
            return isCarriageReturn;
        }

        public static bool IsPauseCommand(string command)
        {
            var isPause = false;
            if (!string.IsNullOrEmpty(command))
            {
                var match = PAUSE_REGEX.Match(command.Trim());
                if (match.Success)
                {
                    isPause = true;
                }
            }
            return isPause;
        }

        public static bool IsBreakCommand(string command)
        {
            var isBreak = false;
            if (!string.IsNullOrEmpty(command))
            {
                var match = BREAK_REGEX.Match(command.Trim());
                if (match.Success)
                {
                    isBreak = true;
                }
            }
            return isBreak;
        }

        public static bool IsDelayCommand(string command)
        {
            var isDelay = false;
            if (!string.IsNullOrEmpty(command))
            {
                var match = DELAY_REGEX.Match(command.Trim());
                if (match.Success)
                {
                    isDelay = true;
                }
            }
            return isDelay;
        }

        public static bool IsResumeCommand(string command)
        {
            var isResume = false;
            if (!string.IsNullOrEmpty(command))
            {
                var match = RESUME_REGEX.Match(command.Trim());
                if (match.Success)
                {
                    isResume = true;
                }
            }
            return isResume;
        }
    }
}
