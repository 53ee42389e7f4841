/*
 * Holds one language's entry for a shortcut. The language code and text are fixed when the object
 * is built, while the code prefix and suffix may be set afterwards.
 */
namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// The text and mnemonic (code prefix and suffix) of a favourites shortcut in one language.
    /// </summary>
    public class MenuResource
    {
        private readonly short _languageCode;
        private readonly string _text;
        /// <summary>
        /// Both code parts stay null until a caller sets them, because the constructor takes only
        /// the language and text.
        /// </summary>
        private string _codePrefix;
        private string _codeSuffix;

        public MenuResource(short languageCode, string text)
        {
            _languageCode = languageCode;
            _text = text;
        }

        public short LanguageCode
        {
            get { return _languageCode; }
        }

        public string Text
        {
            get { return _text; }
        }

        public string CodePrefix
        {
            get { return _codePrefix; }
            set { _codePrefix = value; }
        }

        public string CodeSuffix
        {
            get { return _codeSuffix; }
            set { _codeSuffix = value; }
        }
    }
}
