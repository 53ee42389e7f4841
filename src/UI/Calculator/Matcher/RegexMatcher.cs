using System.Text.RegularExpressions;

namespace Dorveren.SunSystems.V4.UI.Calculator.Matcher
{
    /// <summary>
    /// Regular expression matcher
    /// </summary>
    public class RegexMatcher : AbstractMatcher
    {
        private string _format;
        private RegexOptions _regexOption;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code"></param>
        /// <param name="format"></param>
        public RegexMatcher(string code, string format)
        {
            Code = code;
            _format = format;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code"></param>
        /// <param name="format"></param>
        /// <param name="regexOption"></param>
        public RegexMatcher(string code, string format, RegexOptions regexOption)
            : this(code, format)
        {
            // Without this overload the options stay RegexOptions.None.
            _regexOption = regexOption;
        }

        /// <summary>
        /// Check if the input is matched or not
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public override bool IsMatch(string input)
        {
            // The input is not upper-cased here, unlike the combined matcher, so case handling
            // depends on the pattern and options. A null input throws ArgumentNullException.
            Regex regex = new Regex(_format, _regexOption);
            return regex.IsMatch(input);
        }
    }
}
