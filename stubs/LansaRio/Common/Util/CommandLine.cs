// Stand-in for the maker's LansaRio command-line library (LansaRio.Common.Util.CommandLine):
// CommandLine, PositionalArgument, Switch and ParenthesisArgument.
using System;
using System.Collections.Generic;
using System.Text;

namespace LansaRio.Common.Util.CommandLine
{
    /// <summary>
    /// The program's command line. Arguments are registered first, then Parse fills them from
    /// Main's args: "-x" or "/x" sets the switch named x, text between the parenthesis
    /// argument's open and close characters gives its values (split at white space), and
    /// every other argument is the value of the next positional argument.
    /// </summary>
    public class CommandLine
    {
        private readonly List<PositionalArgument> _positionals = new List<PositionalArgument>();
        private readonly Dictionary<string, Switch> _switches = new Dictionary<string, Switch>(StringComparer.OrdinalIgnoreCase);
        private ParenthesisArgument _parenthesisArgument;

        public void AddPostionalArgument(PositionalArgument argument)
        {
            _positionals.Add(argument);
        }

        public void AddSwitch(Switch sw)
        {
            _switches[sw.Name] = sw;
        }

        public ParenthesisArgument ParenthesisArgument
        {
            get { return _parenthesisArgument; }
            set { _parenthesisArgument = value; }
        }

        /// <summary>
        /// Fills the registered arguments from args. Throws ArgumentException, with the usage in
        /// its message, for an unknown switch, a surplus argument, an unclosed parenthesis or a
        /// missing mandatory argument.
        /// </summary>
        public void Parse(string[] args)
        {
            int position = 0;
            StringBuilder parenthesis = null;
            foreach (string arg in args)
            {
                if (parenthesis != null)
                {
                    parenthesis.Append(' ').Append(arg);
                }
                else if (_parenthesisArgument != null && arg.Length > 0 && arg[0] == _parenthesisArgument.Open)
                {
                    parenthesis = new StringBuilder(arg.Substring(1));
                }
                else if (arg.Length > 1 && (arg[0] == '-' || arg[0] == '/') && _switches.ContainsKey(arg.Substring(1)))
                {
                    _switches[arg.Substring(1)].IsPresent = true;
                }
                else if (arg.Length > 1 && arg[0] == '-')
                {
                    throw new ArgumentException("Unknown switch " + arg + "." + Environment.NewLine + Usage());
                }
                else if (position < _positionals.Count)
                {
                    _positionals[position++].Value = arg;
                }
                else
                {
                    throw new ArgumentException("Unexpected argument " + arg + "." + Environment.NewLine + Usage());
                }

                if (parenthesis != null)
                {
                    string text = parenthesis.ToString();
                    int close = text.IndexOf(_parenthesisArgument.Close);
                    if (close >= 0)
                    {
                        _parenthesisArgument.SetValues(text.Substring(0, close));
                        parenthesis = null;
                    }
                }
            }
            if (parenthesis != null)
            {
                throw new ArgumentException("Missing " + _parenthesisArgument.Close + "." + Environment.NewLine + Usage());
            }
            foreach (PositionalArgument positional in _positionals)
            {
                if (positional.IsMandatory && !positional.IsPresent)
                {
                    throw new ArgumentException("Missing argument " + positional.LookupCode + "." + Environment.NewLine + Usage());
                }
            }
        }

        private string Usage()
        {
            StringBuilder usage = new StringBuilder("Arguments:");
            foreach (PositionalArgument positional in _positionals)
            {
                usage.AppendLine().AppendFormat(positional.IsMandatory ? "  {0}  {1}" : "  [{0}]  {1}", positional.LookupCode, positional.Description);
            }
            if (_parenthesisArgument != null)
            {
                usage.AppendLine().AppendFormat("  {0}{1} ...{2}  {3}", _parenthesisArgument.Open, _parenthesisArgument.LookupCode, _parenthesisArgument.Close, _parenthesisArgument.Description);
            }
            foreach (Switch sw in _switches.Values)
            {
                usage.AppendLine().AppendFormat("  -{0}  {1}", sw.Name, sw.Description);
            }
            return usage.ToString();
        }
    }

    /// <summary>
    /// An argument taken by its position among the arguments that are not switches.
    /// </summary>
    public class PositionalArgument
    {
        private string _value;

        public bool IsMandatory { get; set; }

        public string LookupCode { get; set; }

        public string Description { get; set; }

        public bool IsPresent
        {
            get { return _value != null; }
        }

        public string Value
        {
            get { return _value; }
            internal set { _value = value; }
        }
    }

    /// <summary>
    /// A switch given as -name or /name.
    /// </summary>
    public class Switch
    {
        private readonly string _name;

        public Switch(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public string Description { get; set; }

        public bool IsPresent { get; internal set; }
    }

    /// <summary>
    /// A list of values between an open and a close character, e.g. (p1 p2 p3).
    /// </summary>
    public class ParenthesisArgument
    {
        private readonly char _open;
        private readonly char _close;
        private List<string> _values;

        public ParenthesisArgument(char open, char close)
        {
            _open = open;
            _close = close;
        }

        public char Open
        {
            get { return _open; }
        }

        public char Close
        {
            get { return _close; }
        }

        public string LookupCode { get; set; }

        public string Description { get; set; }

        public bool IsPresent
        {
            get { return _values != null; }
        }

        public List<string> Values
        {
            get { return _values ?? new List<string>(); }
        }

        internal void SetValues(string text)
        {
            _values = new List<string>(text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
