/*
 * Pairs a prefix and a suffix with a locale and gives the pair value equality. The Prefix and
 * Suffix getters trim and turn null into empty, and ToString, Equals and GetHashCode all read
 * through those getters, so " F" and "F " count as the same prefix. Locales are matched by
 * LangCode rather than by instance.
 */
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Model
{
    using Dorveren.SunSystems.App.Model;
    using LansaRio.Common.Util;

    public class Mnemonic
    {
        private string _prefix;

        private string _suffix;

        private Locale _locale;

        public Mnemonic(string prefix, string suffix, Locale locale)
        {
            ArgumentHelper.CheckNotNull("locale", locale);
            this._prefix = prefix;
            this._suffix = suffix;
            this._locale = locale;
        }

        public string Prefix
        {
            get { return this._prefix == null ? string.Empty : this._prefix.Trim(); }
            set { this._prefix = value; }
        }

        public string Suffix
        {
            get { return this._suffix == null ? string.Empty : this._suffix.Trim(); }
            set { this._suffix = value; }
        }

        public Locale Locale
        {
            get { return this._locale; }
            set { this._locale = value; }
        }

        public override string ToString()
        {
            // Joins the trimmed parts with no separator; for example, prefix "F" and suffix " 1 "
            // give "F1".
            return this.Prefix + this.Suffix;
        }

        public override int GetHashCode()
        {
            int result = 17;
            // Hashes the LangCode rather than the Locale object, matching Equals, so equal
            // mnemonics get equal hashes; a null Locale, possible through the setter, hashes as
            // null.
            EqualsHelper.HashCode(this._locale == null ? null : (object)this._locale.LangCode, ref result);
            EqualsHelper.HashCode(this.Prefix, ref result);
            EqualsHelper.HashCode(this.Suffix, ref result);
            return result;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            var that = obj as Mnemonic;
            if (that == null) return false;

            // Locales are compared by language code, so a mnemonic restored with its own Locale
            // instance still equals one made with the controller's.
            if (!ReferenceEquals(this._locale, that._locale) && (this._locale == null || that._locale == null
                || this._locale.LangCode != that._locale.LangCode)) return false;

            if (!Equals(this.Prefix, that.Prefix)) return false;

            if (!Equals(this.Suffix, that.Suffix)) return false;
            return true;
        }
    }
}
