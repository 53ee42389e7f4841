namespace Dorveren.SunSystems.V4.UI.Calculator.Matcher
{
    /// <summary>
    /// Abstract matcher
    /// </summary>
    public abstract class AbstractMatcher
    {
        protected string _code;

        /// <summary>
        /// Is matched or not
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public abstract bool IsMatch(string input);

        /// <summary>
        /// Code
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                // Stored in upper case so it compares with upper-cased input. A null value throws
                // NullReferenceException.
                _code = value.ToUpper();
            }
        }
    }
}
