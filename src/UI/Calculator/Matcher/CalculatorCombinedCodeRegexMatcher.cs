using System.Text.RegularExpressions;

namespace Dorveren.SunSystems.V4.UI.Calculator.Matcher
{
    /// <summary>
    /// Calculator combined code regex matcher
    /// </summary>
    public class CalculatorCombinedCodeRegexMatcher : AbstractMatcher
    {
        private Calculator _calc;
        private RegexOptions _regexOption;
        private string _regexFormat;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        /// <param name="code"></param>
        /// <param name="regexFormat"></param>
        public CalculatorCombinedCodeRegexMatcher(Calculator calc, string code, string regexFormat)
        {
            _calc = calc;
            Code = code;
            _regexFormat = regexFormat;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc"></param>
        /// <param name="code"></param>
        /// <param name="regexFormat"></param>
        /// <param name="regexOption"></param>
        public CalculatorCombinedCodeRegexMatcher(Calculator calc, string code, string regexFormat, RegexOptions regexOption)
            : this(calc, code, regexFormat)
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
            // A null prefix adds nothing. Prefix "+" and input "mr" are matched as "+MR".
            string code = (_calc.CombinedCodePrefix + input).ToUpper();
            // A new Regex is built on every call from the stored format.
            Regex regex = new Regex(_regexFormat, _regexOption);
            return regex.IsMatch(code);
        }
    }
}
