/*
 * Pairs a user id, fixed at construction, with an ordered list of favourites items that starts
 * empty. Callers fill or reorder the list through MenuItems, since the list itself cannot be
 * replaced.
 */
using System;
using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Menu
{
    /// <summary>
    /// A user's favourites, in saved order.
    /// </summary>
    public class UserFavMenu
    {
        private readonly Guid _userId;
        private readonly IList<NavigatorMenuItem> _menuItems = new List<NavigatorMenuItem>();

        public UserFavMenu(Guid userId)
        {
            _userId = userId;
        }

        public Guid UserId
        {
            get { return _userId; }
        }

        public IList<NavigatorMenuItem> MenuItems
        {
            get { return _menuItems; }
        }
    }
}
