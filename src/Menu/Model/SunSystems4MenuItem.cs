/*
 * Menu item whose per-language texts and mnemonic codes live in a Function object and are mirrored
 * in two dictionaries keyed by language code. Assigning Function fills the dictionaries, while
 * SetText and SetMnemonic update both the Function and the dictionaries. Name, SysName and Code
 * return their base values when set; otherwise they fall back to the dictionaries, trying the
 * user's preferred language and then the default. Shortcut items, picked by icon type, open a new
 * navigation target whose URI is built from a scheme, the function's GUID and the mnemonic. Other
 * items use the base behaviour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.Navigation;

using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.Common.Model.Menu;

using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.Menu.Model
{ 
    public class SunSystems4MenuItem : MenuItem
    {
        #region Static Member


        private static readonly string UriFormat = "{0}://{1}/{2}";  // The target information urls has the following format: "Scheme"://"unique 4G menu guid"/"mnemonic"
        /// <summary>
        /// Prefixes used by GenerateMnemonic when a shortcut has no stored mnemonic; the prefix is
        /// picked by function type.
        /// </summary>
        public static readonly string URL_SHORTCUT_CODE_PREFIX = "YUL";
        public static readonly string FILE_SHORTCUT_CODE_PREFIX = "YXF";
        public static readonly string APP_SHORTCUT_CODE_PREFIX = "YXA";
        public static readonly string REPORT_SHORTCUT_CODE_PREFIX = "REP";
        public static readonly string MDM_EXTENSIONS_CODE_PREFIX = "MDM";

        private static readonly ISSLog log = new SSLog(typeof(SunSystems4MenuItem));
        /// <summary>
        /// Set from the icon type at construction and afterwards changed only through IconIndex; it
        /// drives DisplayImage.
        /// </summary>
        private short _icon;

        private string _systemCode;
        
        #endregion

        /// <summary>
        /// _controller must be set before Function is assigned, because the Function setter reads
        /// _controller.LanguagesMapper for each text. The new Function gets a fresh GUID and
        /// MenuItemType 0.
        /// </summary>
        public SunSystems4MenuItem(SunSystems4Controller controller, string name, string sysName, string code, string systemCode, MenuIconType menuItemType)
            : base(name, sysName)
        {
            Code = code;
            SystemCode = systemCode;
            _controller = controller;
            // New Function
            Function = new Function(Guid.NewGuid());
            Function.MenuItemType = 0;
            Function.IconType = (Int16) menuItemType;
            _icon = (short)IconType;
        }

          public SunSystems4MenuItem(SunSystems4Controller controller, string name, string sysName, string code, MenuIconType menuItemType)
            : this(controller, name, sysName, code, null, menuItemType)
        {
        }

        /// <summary>
        /// Stored exactly as given, with none of the trimming or upper-casing the menu group
        /// applies.
        /// </summary>
        public virtual string SystemCode
        {
            get { return _systemCode; }
            set
            {
                if (_systemCode != value)
                {
                    _systemCode = value;
                }
            }
        }

        private Function _function;
        public Function Function
        {
            get { return _function; }
            // Only a different instance is processed. Each of its texts is copied into _texts, and
            // a mnemonic built from its prefix and suffix goes into _codes, keyed by language
            // code. Entries for languages the new Function lacks are kept. A null Function leaves
            // the dictionaries as they are but still raises the update.
            set
            {
                if (this._function != value)
                {
                    this._function = value;
                    
                    if (value != null)
                    {
                        foreach (FunctionText funcText in value.MenuTexts)
                        {
                            Locale locale = new Locale(funcText.LangCode, _controller.LanguagesMapper.GetCulture(funcText.LangCode), "");
                            _texts[funcText.LangCode] = funcText.Text;
                            if (locale != null)
                            {
                                _codes[funcText.LangCode] = new Mnemonic(funcText.Prefix, funcText.Suffix, locale);
                            }
                            else
                            {
                                log.Warn("Fail to get Locale information for Language Code {0}", funcText.LangCode);
                            }
                        }
                    }
                    FireUpdated();
                }
            }
        }

        public override string Code
        {
            // When no code was set, the mnemonic for the preferred language, or else the default
            // language, is returned as text. That mnemonic may be generated for a shortcut, and
            // the result is null when none is found.
            get
            {
                if (base.Code == null)
                {
                    Mnemonic mnemonic = GetMnemonic(_controller.UserPreferredLocale, _controller.DefaultLocale);
                    if (mnemonic != null)
                    {
                        return mnemonic.ToString();
                    }
                }
                return base.Code;
            }
            set
            {
                base.Code = value;
            }
        }

        public override string Name
        {
            // Without an explicit name, the preferred-language text is used, falling back to the
            // default-language text. The setter writes both base.Name and the preferred-language
            // text, so the getter then returns base.Name.
            get
            {
                if (base.Name == null)
                {
                    string name = null;
                    _texts.TryGetValue(_controller.UserPreferredLocale.LangCode, out name);
                    if (name == null)
                    {
                        _texts.TryGetValue(_controller.DefaultLocale.LangCode, out name);
                    }
                    return name;
                }
                return base.Name;
            }
            set
            {
                base.Name = value;
                _texts[_controller.UserPreferredLocale.LangCode] = value;
            }
        }

        public override string SysName
        {
            // Without an explicit value, only the default-language text is consulted.
            get
            {
                if (base.SysName == null)
                {
                    string name = null;
                    _texts.TryGetValue(_controller.DefaultLocale.LangCode, out name);
                    return name;
                }
                return base.SysName;
            }
            set
            {
                base.SysName = value;
                _texts[_controller.DefaultLocale.LangCode] = value;
            }
        }
        public short IconIndex
        {
            get 
            { 
                return _icon;
            }
            // Raises the update only when the index actually changes.
            set 
            {
                if (_icon != value)
                {
                    _icon = value;
                    FireUpdated();
                }
            }
        }

        public MenuIconType IconType
        {
            // The stored Int16 is turned into a numeric string and parsed back into the enum. For
            // example, an IconType of 3 gives the enum member whose value is 3.
            get 
            {
                Int16 iconType = Function.IconType;
                return (MenuIconType) Enum.Parse(typeof(MenuIconType), iconType.ToString());
            }
        }

        public FunctionType FunctionType
        {
            // Read from Function.MenuItemType, which the constructor sets to 0 until another
            // Function is assigned.
            get
            {
                return (FunctionType)Enum.Parse(typeof(FunctionType), Function.MenuItemType.ToString());
            }
        }

        public override Image DisplayImage
        {
            get { return MenuItemImages.GetImage(_icon, false); }
        }

        /// <summary>
        /// Finds or creates the Function text entry for the mnemonic's language, tying a new entry
        /// to the function's GUID. It then copies the prefix and suffix into it and caches the
        /// mnemonic in _codes. It returns true on every path shown.
        /// </summary>
        public bool SetMnemonic(Mnemonic mnemonic)
        {
            FunctionText fText = _function.GetMenuItemText(mnemonic.Locale.LangCode);
            if (fText == null)
            {
                fText = new FunctionText();
                fText.LangCode = mnemonic.Locale.LangCode;
                fText.MenuItemGuid = _function.MenuItemGuid;
                _function.AddText(fText);
            }
            fText.Prefix = mnemonic.Prefix;
            fText.Suffix = mnemonic.Suffix;
            _codes[mnemonic.Locale.LangCode] = mnemonic;
            return true;
        }
        

        /// <summary>
        /// Follows the same find-or-create pattern as SetMnemonic and writes the text into both the
        /// Function entry and _texts, so Name and GetText see it.
        /// </summary>
        public bool SetText(string text, Locale locale)
        {
            FunctionText fText = _function.GetMenuItemText(locale.LangCode);
            if (fText == null)
            {
                fText = new FunctionText();
                fText.LangCode = locale.LangCode;
                fText.MenuItemGuid = _function.MenuItemGuid;
                _function.AddText(fText);
            }
            fText.Text = text;
            if (locale != null)
            {
                _texts[locale.LangCode] = text;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the mnemonic for the given language, then for the default language. For a
        /// shortcut with neither, it generates one from the function type; a generated mnemonic is
        /// not cached, so each call builds a new one. Fails through ArgumentHelper when locale is
        /// null.
        /// </summary>
        public Mnemonic GetMnemonic(Locale locale, Locale defaultLocale = null)
        {
            ArgumentHelper.CheckNotNull("locale", locale);
            
            Mnemonic mnemonic;
            if (!_codes.TryGetValue(locale.LangCode, out mnemonic))
            {
                if (defaultLocale != null)
                {
                    _codes.TryGetValue(defaultLocale.LangCode, out mnemonic);
                }
            }
            if (mnemonic == null)
            {
                if (IsShortcut(this))
                {
                    mnemonic = GenerateMnemonic(locale, FunctionType);  
                }
            }
            return mnemonic;
        }

        #region Generate code
        /// <summary>
        /// The prefix depends on the function type, not the icon. A URL type gets "YUL" with an
        /// empty suffix, and any type outside these four gets an empty prefix.
        /// </summary>
        private static Mnemonic GenerateMnemonic(Locale targetLocale, FunctionType functionType)
        {
            string prefix = string.Empty;
            if (functionType == FunctionType.Application)
            {
                prefix = APP_SHORTCUT_CODE_PREFIX;
            }
            else if (functionType == FunctionType.File)
            {
                prefix = FILE_SHORTCUT_CODE_PREFIX;
            }
            else if (functionType == FunctionType.Report)
            {
                prefix = REPORT_SHORTCUT_CODE_PREFIX;
            }
            else if (functionType == FunctionType.Url)
            {
                prefix = URL_SHORTCUT_CODE_PREFIX;
            }
            return new Mnemonic(prefix, string.Empty, targetLocale);
        }
        #endregion

        #region Execution
        /// <summary>
        /// True only for an item of this class that has a Function and whose icon type is MDM
        /// extension, desktop application, file or URL shortcut. ReportShortcut is not in this
        /// list, so report items take the base Execute path.
        /// </summary>
        public static bool IsShortcut(MenuItem menuItem)
        {
            ArgumentHelper.CheckNotNull("menuItem", menuItem);
            SunSystems4MenuItem mi = menuItem as SunSystems4MenuItem;
            if (mi == null || mi.Function == null)
            {
                return false;
            }
            MenuIconType iconType = mi.IconType;
            return ((iconType == MenuIconType.MDM_Extensions) || (iconType == MenuIconType.DesktopApplicationShortcut) 
                || (iconType == MenuIconType.FileShortcut) || (iconType == MenuIconType.UrlShortcut));
        }

        public Uri GetUri(Locale currentLocale, Locale defaultLocale)
        {
            Mnemonic mnemonic = GetMnemonic(currentLocale, defaultLocale);
            string schema = SunSystems4Controller.SUNSYSTEMS_FUNCTION_URI_SCHEME;
            if (_function.IconType == (short)MenuIconType.DesktopApplicationShortcut)
            {
                schema = SunSystems4Controller.SUNSYSTEMS_APPLINK_URI_SCHEME;
            }
            else if (_function.IconType == (short)MenuIconType.FileShortcut)
            {
                schema = SunSystems4Controller.SUNSYSTEMS_FILELINK_URI_SCHEME;
            }
            else if (_function.IconType == (short)MenuIconType.UrlShortcut)
            {
                schema = SunSystems4Controller.SUNSYSTEMS_URLLINK_URI_SCHEME;
            }
            else if (_function.IconType == (short)MenuIconType.ReportShortcut)
            {
                schema = SunSystems4Controller.SUNSYSTEMS_REPORTLINK_URI_SCHEME;
            }
            else if (_function.IconType == (short)MenuIconType.MDM_Extensions)
            {
                schema = SunSystems4Controller.SUNSYSTEMS_URLLINK_URI_SCHEME;
            }
            return new Uri(string.Format(UriFormat, schema, _function.MenuItemGuid, mnemonic));
        }

        /// <summary>
        /// Non-shortcuts use the base navigation. A shortcut opens a new target titled with its
        /// text for the preferred language and addressed by its URI.
        /// </summary>
        public override void Execute(NavigationGroup navigationGroup)
        {
            ArgumentHelper.CheckNotNull("navigationGroup", navigationGroup);

            if (!IsShortcut(this))
            {
                base.Execute(navigationGroup);
                return;
            }
            
            string contentTitle = GetText(_controller.UserPreferredLocale, _controller.DefaultLocale);
            Uri contentSource = GetUri(_controller.UserPreferredLocale, _controller.DefaultLocale);
            NavigationTarget target = new NavigationTarget(navigationGroup, contentTitle, contentSource);
            navigationGroup.NavigateNew(target);
        }
        
        /// <summary>
        /// Uses the preferred-language text, moving to the default language when that text is
        /// missing or blank. If the result is still null and the function type is neither
        /// Artificial nor External, a resource text is looked up by the type's name. A blank text
        /// with no default locale is returned blank, because only null triggers the resource
        /// lookup.
        /// </summary>
        public string GetText(Locale locale, Locale defaultLocale)
        {
            ArgumentHelper.CheckNotNull("locale", locale);
            string text;
            _texts.TryGetValue(locale.LangCode, out text);
            if (text == null || text.Trim() == string.Empty)
            {
                if (defaultLocale != null)
                {
                    _texts.TryGetValue(defaultLocale.LangCode, out text);
                }
            }
            if (text == null)
            {
                FunctionType type = this.FunctionType;
                if (type != FunctionType.Artificial && type != FunctionType.External)
                {
                    string textId = type.ToString();
                    text = NamespaceResources.GetText(typeof(SunSystems4MenuItem), textId, textId, locale.Culture);
                }
            }
            
            return text;
        }

        #endregion

        /// <summary>
        /// The system code, when present, is joined to the code by a space. System code "GL" with
        /// code "ABC" gives a second line ending "GL ABC".
        /// </summary>
        public override string GetToolTip()
        {
            string displayName = GetDisplayName();
            string code = Code;
            if (!string.IsNullOrEmpty(SystemCode))
            {
                code = SystemCode + " " + Code;
            }
            return string.Format("{0}\r\n{1}: {2}", displayName, MenuItem.s_menu_code_text, code);
        }

        #region Clone
        public virtual SunSystems4MenuItem Clone()
        {
            // The names set explicitly are copied; names taken from the texts stay so in the clone,
            // so a text set on the clone shows as its name.
            SunSystems4MenuItem clone = new SunSystems4MenuItem(_controller, base.Name, base.SysName, this.Code, this.IconType);
            // Assigned to the field directly, so no update event is raised on the clone.
            clone._icon = this._icon;

            // Texts and mnemonics are first copied into the clone's own new Function. Assigning
            // Function further down then gives the clone a copy of this item's Function, read
            // back from its XML, so texts and mnemonics set on the clone leave this item alone.
            foreach (KeyValuePair<Int16, string> pair in _texts)
            {
                clone._texts[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<Int16, Mnemonic> pair in _codes)
            {
                clone.SetMnemonic(pair.Value);
            }
            clone.Code = this.Code;
            clone.SystemCode = this.SystemCode;
            clone.Url = this.Url;
            clone.DisplayImage = this.DisplayImage;
            clone.Function = Function.Deserialize(Function.Serialize(this.Function));
            clone.Sequence = this.Sequence;

            return clone;
        }
        #endregion

        protected readonly SunSystems4Controller _controller;
        /// <summary>
        /// Texts and mnemonics keyed by Int16 language code. They are filled by the Function
        /// setter, SetText, SetMnemonic and the Name and SysName setters, and read as fallbacks by
        /// the Name, SysName and Code getters and by GetText and GetMnemonic.
        /// </summary>
        protected readonly Dictionary<Int16, string> _texts = new Dictionary<Int16, string>();
        protected readonly Dictionary<Int16, Mnemonic> _codes = new Dictionary<Int16, Mnemonic>();

        protected SunSystems4Controller Controller
        {
            get { return _controller; } 
        }
    }
}
