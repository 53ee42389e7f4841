using System;

namespace Dorveren.SunSystems.V4.Model
{
    /// <summary>
    /// One menu caption in one language, with its prefix and suffix. LangCode is the key that
    /// Function.AddText and Function.GetMenuItemText match on.
    /// </summary>
    public class FunctionText
    {
        private Guid _menuItemGuid;

        private string _menuTextProp;

        private short _langCodeProp;

        private string _prefixProp;

        private string _suffixProp;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionText"></see> class.
        /// </summary>
        /// <param name="menuGuid">The menu unique unique identifier.</param>
        /// <param name="menuTextProp">The menu text prop.</param>
        /// <param name="langCodeProp">The lang code prop.</param>
        /// <param name="prefixProp">The prefix prop.</param>
        /// <param name="suffixProp">The suffix prop.</param>
        public FunctionText(Guid menuGuid, string menuTextProp, short langCodeProp, string prefixProp, string suffixProp)
        {
            this._menuItemGuid = menuGuid;
            this._menuTextProp = menuTextProp;
            this._langCodeProp = langCodeProp;
            this._prefixProp = prefixProp;
            this._suffixProp = suffixProp;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionText"></see> class.
        /// </summary>
        /// <param name="menuText">The menu text.</param>
        /// <param name="langCode">The lang code.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="suffix">The suffix.</param>
        public FunctionText(string menuText, short langCode, string prefix, string suffix)
        {
            // This overload leaves MenuItemGuid as Guid.Empty, so the owning item's GUID must be
            // set separately if it is needed.
            this._menuTextProp = menuText;
            this._langCodeProp = langCode;
            this._prefixProp = prefix;
            this._suffixProp = suffix;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionText"></see> class.
        /// </summary>
        /// <remarks>
        /// For XML deserialize
        /// </remarks>
        public FunctionText()
        {
        }
        
        // get set
        public Guid MenuItemGuid
        {
            get { return this._menuItemGuid; }
            set { this._menuItemGuid = value; }
        }

        // get set
        public string Text
        {
            get { return this._menuTextProp; }
            set { this._menuTextProp = value; }
        }

        // get set
        public short LangCode
        {
            // Two texts with the same code replace each other in Function.AddText. Changing the
            // code after adding a text changes which lookups find it.
            get { return this._langCodeProp; }
            set { this._langCodeProp = value; }
        }

        // get set
        public string Prefix
        {
            get { return this._prefixProp; }
            set { this._prefixProp = value; }
        }

        // get set
        public string Suffix
        {
            get { return this._suffixProp; }
            set { this._suffixProp = value; }
        }

    }
}
