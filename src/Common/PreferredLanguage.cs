using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LansaRio.Common.Util.Error;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.V4.Common
{
    /// <summary>
    /// Maps SunSystems language codes (1 to 99) to cultures, from the language table of the
    /// Languages data file (Language elements, attributes code and culture).
    /// SYSTEM_LANGUAGE_CODE (0) stands for the system's own language, which is the base language
    /// DEFAULT_LANGUAGE_CODE; the controller sets that one from the back end at start-up.
    /// </summary>
    public class PreferredLanguage
    {
        public static short DEFAULT_LANGUAGE_CODE = 1;
        public static readonly short SYSTEM_LANGUAGE_CODE = 0;

        private static readonly object _lock = new object();
        private static Dictionary<short, CultureInfo> _cultures;

        public PreferredLanguage(ISecurityService security)
        {
            ArgumentHelper.CheckNotNull("security", security);
            lock (_lock)
            {
                if (_cultures == null)
                {
                    _cultures = LoadCultures();
                }
            }
        }

        /// <summary>
        /// The culture of the base language; the installed UI culture when the language table
        /// is not loaded yet or has no culture for it.
        /// </summary>
        public static CultureInfo DefaultCulture
        {
            get
            {
                CultureInfo culture = null;
                lock (_lock)
                {
                    if (_cultures != null)
                    {
                        _cultures.TryGetValue(DEFAULT_LANGUAGE_CODE, out culture);
                    }
                }
                return culture ?? CultureInfo.InstalledUICulture;
            }
        }

        /// <summary>
        /// The culture of a language code; the system code gives DefaultCulture. Null when the
        /// code has no culture.
        /// </summary>
        public CultureInfo GetCulture(short langCode)
        {
            if (langCode == SYSTEM_LANGUAGE_CODE)
            {
                return DefaultCulture;
            }
            CultureInfo culture;
            lock (_lock)
            {
                _cultures.TryGetValue(langCode, out culture);
            }
            return culture;
        }

        private static Dictionary<short, CultureInfo> LoadCultures()
        {
            Dictionary<short, CultureInfo> cultures = new Dictionary<short, CultureInfo>();
            XmlDocument document = Sun4DataStore.Load(Sun4DataStore.LANGUAGES_FILE);
            foreach (XmlElement language in document.DocumentElement.SelectNodes("Language"))
            {
                short code = short.Parse(language.GetAttribute("code"), CultureInfo.InvariantCulture);
                cultures[code] = new CultureInfo(language.GetAttribute("culture"));
            }
            return cultures;
        }
    }
}
