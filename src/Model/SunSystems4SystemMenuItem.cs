/*
 * A menu item that stands for a whole system, always created with the System icon type;
 * CreateSystemMenuGroup makes one for each visible group. Execute does nothing when the item's
 * code equals the module currently in front, and otherwise runs as a normal menu item. Clone
 * produces the same derived type, so copies still skip that module.
 */
using System.Collections.Generic;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.Model
{
    public class SunSystems4SystemMenuItem : SunSystems4MenuItem
    {
        public SunSystems4SystemMenuItem(SunSystems4Controller controller, string name, string sysName, string code)
            : base(controller, name, sysName, code, MenuIconType.System)
        {
        }

        public override void Execute(NavigationGroup navigationGroup)
        {
            // Compared with ordinal, case-sensitive string equality against the setting's current
            // value.
            if (this.Code != SunSystems4Settings.CURRENT_FORE_MODULE.ValueString)
            {
                base.Execute(navigationGroup);
            }
        }
        /// <summary>
        /// Texts, mnemonics and properties are copied one by one onto a fresh item built from the
        /// same controller, name, system name and code; the Function is a copy read back from its
        /// XML.
        /// </summary>
        public override SunSystems4MenuItem Clone()
        {
            SunSystems4SystemMenuItem clone = new SunSystems4SystemMenuItem(this.Controller, this.Name, this.SysName, this.Code);
            clone.IconIndex = this.IconIndex;
            foreach (KeyValuePair<short, string> txt in this._texts)
            {
                // Texts are copied straight into the clone's dictionary, while mnemonics go
                // through SetMnemonic, keyed by whatever that method uses.
                clone._texts[txt.Key] = txt.Value;
            }
            foreach (KeyValuePair<short, Mnemonic> code in this._codes)
            {
                clone.SetMnemonic(code.Value);
            }
            // Code is set again after the constructor, together with the other properties it does
            // not take.
            clone.Code = this.Code;
            clone.SystemCode = this.SystemCode;
            clone.Url = this.Url;
            clone.DisplayImage = this.DisplayImage;
            clone.Function = Function.Deserialize(Function.Serialize(this.Function));
            clone.Sequence = this.Sequence;
            return clone;
        }
    }
}
