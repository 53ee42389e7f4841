/*
 * Holds one menu entry's data and its per-language texts, and turns it into XML text and back.
 * Serialize and Deserialize both run XmlSerializer over this type, so every public read-write
 * property round-trips under a root element named MenuItem. UrlLink travels through its string
 * twin UrlLinkText. Texts added through AddText stay one per language code, and GetMenuItemText
 * looks them up by that code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;

namespace Dorveren.SunSystems.V4.Model
{
    [XmlRoot("MenuItem")]
    public class Function
    {
        private Guid _menuItemGuid;

        private static readonly string EXTENSION_FUNCTIONS_URL_PREFIX = @"http://";

        /// <summary>
        /// Initializes a new instance of the <see cref="Function"/> class.
        /// </summary>
        public Function()
        {
            // Every instance made this way starts with a fresh GUID, including those XmlSerializer
            // creates while deserializing; a MenuItemGuid element in the XML then overwrites it.
            this._menuItemGuid = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Function"/> class.
        /// </summary>
        /// <param name="menuItemGuid">The menu item GUID.</param>
        public Function(Guid menuItemGuid)
        {
            // Guid.Empty is treated as no identifier and replaced, so MenuItemGuid is never empty
            // right after construction, though the setter can still assign Guid.Empty later.
            this._menuItemGuid = menuItemGuid == Guid.Empty ? Guid.NewGuid() : menuItemGuid;
        }

        // get set
        public Guid MenuItemGuid
        {
            get { return this._menuItemGuid; }
            set { this._menuItemGuid = value; }
        }

        //get set
        public Guid? ParentGuid
        {
            get { return this._parentGuid; }
            set { this._parentGuid = value; }
        }

        //get set
        public short MenuItemType
        {
            get { return this._menuItemType; }
            set { this._menuItemType = value; }
        }

        //get set
        public string MenuItemId
        {
            get { return this._menuItemId; }
            set { this._menuItemId = value; }
        }

        //get set
        public string FormName
        {
            get { return this._formName; }
            set { this._formName = value; }
        }

        //get set
        public string ActualBudget
        {
            get { return this._actualBudget; }
            set { this._actualBudget = value; }
        }

        //get set
        public string BusinessUnit
        {
            get { return this._buCode; }
            set { this._buCode = value; }
        }

        //get set
        public string ExecutableName
        {
            get { return this._executableName; }
            set { this._executableName = value; }
        }

        //get set
        public string CmdLineArg
        {
            get { return this._cmdLineArg; }
            set { this._cmdLineArg = value; }
        }

        //get set
        public string WorkingDir
        {
            get { return this._workingDir; }
            set { this._workingDir = value; }
        }

        //get set
        [XmlIgnore]
        public Uri UrlLink
        {
            get { return this._urlLink; }
            set { this._urlLink = value; }
        }

        // XML form of UrlLink, written as the "UrlLink" element.
        [XmlElement("UrlLink")]
        public string UrlLinkText
        {
            get { return this._urlLink == null ? null : this._urlLink.OriginalString; }
            // RelativeOrAbsolute lets relative text load without throwing, and the getter returns
            // OriginalString, so the text is written back as it was read rather than in normalized
            // form; null leaves UrlLink null.
            set { this._urlLink = value == null ? null : new Uri(value, UriKind.RelativeOrAbsolute); }
        }

        //get set
        public short Owner
        {
            get { return this._owner; }
            set { this._owner = value; }
        }

        //get set
        public short IconType
        {
            get { return this._iconType; }
            set { this._iconType = value; }
        }

        //get set
        public short Internal
        {
            get { return this._internal; }
            set { this._internal = value; }
        }

        private Guid? _parentGuid;

        private short _menuItemType;

        private string _menuItemId;

        private string _formName;

        private string _actualBudget;

        private string _buCode;

        private string _executableName;

        private string _cmdLineArg;

        private string _workingDir;

        private Uri _urlLink;

        private short _owner;

        private short _iconType;

        private short _internal;

        private List<FunctionText> _menuTexts = new List<FunctionText>();

        /// <summary>
        /// Each list entry is written as a MenuItemText element inside the MenuTexts element.
        /// </summary>
        [XmlArrayItem("MenuItemText")]
        public List<FunctionText> MenuTexts
        {
            get
            {
                // The setter may be given null, so the list is recreated here and callers of this
                // property always get a list.
                if (this._menuTexts == null)
                {
                    this._menuTexts = new List<FunctionText>();
                }

                return _menuTexts;
            }
            set
            {
                _menuTexts = value;
            }
        }

        public FunctionText GetMenuItemText(short langCode)
        {
            // Returns the first text in list order whose LangCode matches, or null when none does.
            foreach (FunctionText item in this._menuTexts)
            {
                if (item.LangCode == langCode)
                {
                    return item;
                }
            }
            return null;
        }

        public void AddText(FunctionText text)
        {
            // A text with the same LangCode is replaced in place, keeping its position; otherwise
            // the new text is appended. For example, with texts for codes 1 and 2, adding one for
            // code 2 overwrites index 1 and the count stays 2. Only the first match is replaced.
            for (int i = 0; i < MenuTexts.Count; ++i)
            {
                FunctionText item = MenuTexts[i];
                if (text.LangCode == item.LangCode)
                {
                    MenuTexts[i] = text;
                    return;
                }
            }
            MenuTexts.Add(text);
        }

        public static string Serialize(Function function)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // An XmlWriter over a StringBuilder produces UTF-16 text, so the XML declaration it
            // emits names utf-16.
            XmlWriter writer = XmlWriter.Create(stringBuilder);
            XmlSerializer serializer = new XmlSerializer(typeof(Function));
            serializer.Serialize(writer, function);
            // Flush pushes whatever the writer still buffers into the builder; without it ToString
            // could return truncated XML.
            writer.Flush();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Reads back an item from the XML text that Serialize writes.
        /// </summary>
        public static Function Deserialize(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Function));
            // Expects a MenuItem root as Serialize writes it; malformed XML or another root
            // element makes XmlSerializer throw an InvalidOperationException.
            return (Function)serializer.Deserialize(new StringReader(xml));
        }
    }
}
