using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// The whole menu a user may be offered: one SystemMenu per system, in menu order.
    /// </summary>
    public class RootMenu
    {
        private readonly List<SystemMenu> _systemMenus = new List<SystemMenu>();

        public List<SystemMenu> SystemMenus
        {
            get { return _systemMenus; }
        }
    }
}
