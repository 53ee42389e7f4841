using System;

using LansaRio.Common.Util.Error;

using Dorveren.SunSystems.App.Model;

namespace Dorveren.SunSystems.V4.Model {
   /// <summary>
   /// Status item for SunSystems 4
   /// </summary>
   public class SunSystems4StatusItem : StatusItem {
      /// <summary>
      /// Null when the item was built with the generic or empty constructor; only the setting
      /// constructor fills it.
      /// </summary>
      private SunSystems4Setting _setting;

      /// <summary>
      /// Create a status item corresponding to the setting.
      /// </summary>
      /// <param name="setting">the setting to be represented by the status item</param>
      /// <param name="tooltip">the tooltip</param>
      /// <param name="sequence">the order this status is sequenced against other status items</param>
      public SunSystems4StatusItem(SunSystems4Setting setting, string tooltip, int sequence)
         : this(setting.Name, setting.Image, sequence, tooltip, setting.ValueString) {
         ArgumentHelper.CheckNotNull("setting", setting);
         // The handler keeps Value in step with the setting, and it gives the setting a reference
         // to this item, so the item stays reachable as long as the setting is.
         setting.ValueChangedEvent += new EventHandler<SettingChangedEventArgs>(setting_ValueChangedEvent);
         _setting = setting;
      }

      /// <summary>
      /// Create a generic status item
      /// </summary>
      /// <param name="text">the display text</param>
      /// <param name="icon">the display icon</param>
      /// <param name="sequence">the order this status is sequenced against other status items</param>
      /// <param name="tooltip">the tooltip</param>
      /// <param name="value">the value</param>
      public SunSystems4StatusItem(string text, System.Drawing.Image icon, int sequence, string tooltip, string value)
         : base(text, icon, sequence, tooltip, value) {
      }

      /// <summary>
      /// Create an empty setting
      /// </summary>
      public SunSystems4StatusItem() : this("", null, -1, "", "") { }

      /// <summary>
      /// React to a value change from the setting
      /// </summary>
      /// <param name="sender">unused</param>
      /// <param name="e">the message contening the value change</param>
      void setting_ValueChangedEvent(object sender, SettingChangedEventArgs e) {
         // Reads the setting carried by the event, not _setting.
         Value = e.Setting.ValueString;
      }

      /// <summary>
      /// Get the setting represented by the status item
      /// </summary>
      public SunSystems4Setting Setting {
         get { return _setting; }
      }
   }
}
