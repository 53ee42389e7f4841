/*
 * Holds a database's code, description and date pattern. All three are set once by the constructor
 * and exposed only through getters, so an instance never changes.
 */
namespace Dorveren.SunSystems.V4.Common.Model
{
    /// <summary>
    /// A SunSystems 4 database. DateFormat is a .NET date pattern such as "dd/MM/yyyy".
    /// </summary>
    public class Sun4Database
    {
        private readonly string _code;
        private readonly string _description;
        /// <summary>
        /// Kept as given; a null or empty value passes through unchanged.
        /// </summary>
        private readonly string _dateFormat;

        public Sun4Database(string code, string description, string dateFormat)
        {
            _code = code;
            _description = description;
            _dateFormat = dateFormat;
        }

        public string Code
        {
            get { return _code; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string DateFormat
        {
            get { return _dateFormat; }
        }
    }
}
