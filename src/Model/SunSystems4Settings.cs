/*
 * Defines named session settings whose values change at run time and notify listeners. Each
 * SunSystems4Setting keeps a resource id and an untyped value. Its display name and image are
 * looked up from resources by that id on every read. Each assignment to ValueObject raises
 * ValueChangedEvent with a SettingChangedEventArgs pointing back at the setting.
 * SunSystems4Settings exposes one shared instance per session id, so a value set through one
 * reference is seen and announced everywhere that field is used.
 */
using System;
using Dorveren.SunSystems.App.Model;
using System.Drawing;
using LansaRio.Common.Util.I18N;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Model
{
    public class SunSystems4Setting 
    {
        /// <summary>
        /// The resource id is the lookup key for Name, and with a suffix added it is also the key
        /// for Image.
        /// </summary>
        private string _id;

        /// <summary>
        /// Any object can be stored here; ValueString converts it to text only when read.
        /// </summary>
        private object _valueObject;
        
        public SunSystems4Setting(string resourceId)
        {
            ArgumentHelper.CheckNotNullOrEmpty("resourceId", resourceId);
            _id = resourceId;
        }

        /// <summary>
        /// occurs when setting's value is changed
        /// </summary>
        public event EventHandler<SettingChangedEventArgs> ValueChangedEvent;

        /// <summary>
        /// gets setting's display name (localized)
        /// </summary>
        public virtual string Name
        {
            // The name is looked up on each get rather than stored, so the result follows whatever
            // NamespaceResources returns at the time of the call.
            get { return GetDisplayName(_id); }
        }

        public virtual Image Image 
        {
            // The image is looked up under the id plus ".img", so "session.version" becomes
            // "session.version.img"; a resource that is not an Image yields null through the as
            // cast.
            get { return GetDisplayImage(_id);  } 
        }

        /// <summary>
        /// gets string version of setting's value
        /// </summary>
        public virtual string ValueString
        {
            // Null when no value has been set; otherwise the stored object's own ToString, so the
            // text format depends on the type of value stored.
            get { return _valueObject == null ? null : _valueObject.ToString();  }
        }

        /// <summary>
        /// gets or sets setting's value
        /// </summary>
        public virtual Object ValueObject
        {
            get { return _valueObject;  }
            set
            {
                // No comparison with the old value is made, so the event fires on every
                // assignment, including assigning the same value again or null.
                _valueObject = value;
                FireValueChanged();
            }
        }

        /// <summary>
        /// fires ValueChangedEvent event
        /// </summary>
        private void FireValueChanged()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot leave a null delegate to invoke.
            EventHandler<SettingChangedEventArgs> handler = ValueChangedEvent;
            if (handler != null)
            {
                // The args carry the setting itself, not the old or new value; handlers read
                // ValueObject from it to get the value just stored.
                handler(this, new SettingChangedEventArgs(this));
            }
        }

        /// <summary>
        /// gets display name for the setting by its resource id using current locale
        /// </summary>
        /// <param name="resourceId">the setting's resource id</param>
        /// <returns>the setting's display name (localized)</returns>
        private static string GetDisplayName(string resourceId)
        {
            return NamespaceResources.GetText(typeof(SunSystems4Setting), resourceId);
        }

        /// <summary>
        /// gets display image for the setting by its resource id using current locale
        /// </summary>
        /// <param name="resourceId">the setting's resource id</param>
        /// <returns>the setting's display image)</returns>
        private static Image GetDisplayImage(string resourceId)
        {
            return NamespaceResources.GetObject(typeof(SunSystems4Setting), resourceId + ".img") as Image;
        }
    }

    public class SettingChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so the args always refer to the setting that raised the event.
        /// </summary>
        private readonly SunSystems4Setting _setting;

        public SettingChangedEventArgs(SunSystems4Setting setting)
        {
            _setting = setting;
        }

        public SunSystems4Setting Setting { get { return _setting; } }
    }

    /// <summary>
    /// Static readonly fields are built once when the type is first used and are shared by the
    /// whole process. Handlers attached to their ValueChangedEvent stay referenced, and so stay
    /// alive, until they unsubscribe.
    /// </summary>
    public static class SunSystems4Settings
    {
        /** 
         * session.operator.name
         * */
        public static readonly SunSystems4Setting USER_NAME = new SunSystems4Setting("session.operator.name");
        
        /** 
         * "session.current.date"
         * */
        public static readonly SunSystems4Setting CURRENT_DATE = new SunSystems4Setting("session.current.date");

        /** 
         * "session.database.code"
         * */
        public static readonly SunSystems4Setting DATABASE_CODE = new SunSystems4Setting("session.database.code");

        /** 
         * "session.budget.code"
         * */
        public static readonly SunSystems4Setting BUDGET_CODE = new SunSystems4Setting("session.budget.code");

        /** 
         * "session.system.period"
         * */
        public static readonly SunSystems4Setting SYSTEM_PERIOD = new SunSystems4Setting("session.system.period");

        /** 
         * "session.database.dateformat"
         * */
        public static readonly SunSystems4Setting DB_DATE_FORMAT = new SunSystems4Setting("session.database.dateformat");

        /** 
         * "session.fore.module"
         * */
        public static readonly SunSystems4Setting CURRENT_FORE_MODULE = new SunSystems4Setting("session.fore.module");
        
        /** 
         * "session.eurrate"
         * */
        public static readonly SunSystems4Setting EUR_RATE = new SunSystems4Setting("session.eurrate");

        /** 
         * "session.printercode"
         * */
        public static readonly SunSystems4Setting PRINTER_CODE = new SunSystems4Setting("session.printercode");
        
        /**
         * "session.printername"
         * */
        public static readonly SunSystems4Setting PRINTER_NAME = new SunSystems4Setting("session.printername");

        /** 
         * "session.version"
         * */
        public static readonly SunSystems4Setting VERSION = new SunSystems4Setting("session.version");

        /** 
         * "session.serialnumber"
         * */
        public static readonly SunSystems4Setting SERIAL_NUMBER = new SunSystems4Setting("session.serialnumber");

        /** 
         * "session.registeredusage"
         * */
        public static readonly SunSystems4Setting REGISTERED_USAGE = new SunSystems4Setting("session.registeredusage");

        /** 
         * "session.systemid"
         * */
        public static readonly SunSystems4Setting SYSTEM_ID = new SunSystems4Setting("session.systemid");

        /** 
         * "session.decimalplaces"
         * */
        public static readonly SunSystems4Setting DECIMAL_PLACES = new SunSystems4Setting("session.decimalplaces");

        /** 
         * "session.decimalseparator"
         * */
        public static readonly SunSystems4Setting DECIMAL_SEPARATOR = new SunSystems4Setting("session.decimalseparator");

        /** 
         * "session.thousandseparator"
         * */
        public static readonly SunSystems4Setting THOUDSAND_SEPARATOR = new SunSystems4Setting("session.thousandseparator");

        /** 
         * "session.sbdecimalplaces"
         * */
        public static readonly SunSystems4Setting SB_DECIMAL_PLACES = new SunSystems4Setting("session.sbdecimalplaces");

        /** 
         * "session.dateseparator"
         * */
        public static readonly SunSystems4Setting DATE_SEPARATOR = new SunSystems4Setting("session.dateseparator");
        
        /** 
         * "session.system"
         * */
        public static readonly SunSystems4Setting CURRENT_SYSTEM = new SunSystems4Setting("session.system");
        
        /** 
         * "session.ledgername"
         * */
        public static readonly SunSystems4Setting LEDGER_NAME = new SunSystems4Setting("session.ledgername");
    }
}
