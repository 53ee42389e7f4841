using System;
using System.Collections.Generic;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Shows the session settings on the frame's status bar: operator, database, current date,
    /// system period and budget code, in that order. Each item follows its setting's value;
    /// UpdateStatus shows a value without changing the setting.
    /// </summary>
    public class StatusBarController : IDisposable
    {
        private readonly StatusBar _statusBar;
        private readonly SunSystems4Controller _controller;
        private readonly Dictionary<SunSystems4Setting, SunSystems4StatusItem> _items =
            new Dictionary<SunSystems4Setting, SunSystems4StatusItem>();

        public StatusBarController(StatusBar statusBar, SunSystems4Controller controller)
        {
            _statusBar = statusBar;
            _controller = controller;

            SunSystems4Setting[] settings = new SunSystems4Setting[]
            {
                SunSystems4Settings.USER_NAME,
                SunSystems4Settings.DATABASE_CODE,
                SunSystems4Settings.CURRENT_DATE,
                SunSystems4Settings.SYSTEM_PERIOD,
                SunSystems4Settings.BUDGET_CODE
            };
            int sequence = 0;
            foreach (SunSystems4Setting setting in settings)
            {
                SunSystems4StatusItem item = new SunSystems4StatusItem(setting, setting.Name, sequence++);
                _items[setting] = item;
                _statusBar.AddStatusItem(item);
            }
        }

        /// <summary>
        /// Shows the value on the setting's status item; settings without an item are ignored.
        /// </summary>
        public void UpdateStatus(SunSystems4Setting setting, string value)
        {
            SunSystems4StatusItem item;
            if (_items.TryGetValue(setting, out item))
            {
                item.Value = value;
            }
        }

        /// <summary>
        /// Takes the items off the status bar.
        /// </summary>
        public void Dispose()
        {
            foreach (SunSystems4StatusItem item in _items.Values)
            {
                _statusBar.RemoveStatusItem(item);
            }
            _items.Clear();
        }
    }
}
