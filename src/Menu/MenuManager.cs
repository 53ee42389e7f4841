/*
 * Builds navigator menu groups from the user's system menus, leaving out functions the
 * restrictions do not authorize, and converts the Favourites group to and from the saved
 * UserFavMenu form. GetNavigatorMenu calls CreateDefaultMenu, which finds or creates one group per
 * system menu and one category per category code, then appends a hidden group from
 * CreateSystemMenuGroup that lists the visible groups. On the first build, while the controller's
 * FunctionCodeMapper is not Loaded, default codes are registered there and the flag is then set.
 * UpdateFavoriteMenu saves favourites through a pooled security service, and GetPersonalGroups
 * rebuilds them by matching saved codes against the default groups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Util;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Common.BusinessManagers;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.Common.Model.Restriction;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Security.Client;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.V4.Menu
{
    public class MenuManager
    {
        /// <summary>
        /// Supplies the code mapper, the authorization check, the user's locale, the security pool
        /// and the language mapper used across this class.
        /// </summary>
        private SunSystems4Controller _controller;
        /// <summary>
        /// Holds codes made of system default code, category code and function default code whose
        /// menu items are forced hidden; it is filled once in the constructor.
        /// </summary>
        private IList<string> _hiddenFunctionList = new List<string>();

        #region Public Fields
        /// <summary>
        /// The Super User functions.
        /// </summary>
        /// <remarks>These functions should not be accessible to Non Super User.</remarks>
        private static string[] SUPERUSER_FUNCTIONS = { "ZP", "ZS", "ZO", "BU" };

        /// <summary>
        /// The Non Super User functions.
        /// </summary>
        /// <remarks>These functions should not be accessible to Super User.</remarks>
        private static string[] NON_SUPERUSER_FUNCTIONS = { "CD" };

        /// <summary>
        /// Used only to record, at debug level, a failure to save favourite menus.
        /// </summary>
        private static readonly LansaRio.Common.Util.Logging.ISSLog log = new LansaRio.Common.Util.Logging.SSLog(typeof(MenuManager));
        #endregion

        #region Public Constructors, Destructor and Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuManager"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public MenuManager(SunSystems4Controller controller)
        {
            _controller = controller;
            // Must run here, before any menu is built, because AddSpecificHiddenMenus reads the
            // list during CreateDefaultMenu.
            InitializeHiddenFunctionList();
        }

        /// <summary>
        /// Returns the default groups in creation order with the system group last. Example: with
        /// three default groups the sequences become 0, 1 and 2, and the system group gets 3.
        /// </summary>
        public MenuGroup[] GetNavigatorMenu(List<SystemMenu> menus, Sun4MenuRestrictions restrictions)
        {
            List<MenuGroup> groups = new List<MenuGroup>();

            List<MenuGroup> defaultGroups = this.CreateDefaultMenu(menus, restrictions);
            groups.AddRange(defaultGroups);

            // The system group is built before it is added to the list, so it lists only default
            // groups and never itself.
            MenuGroup systemMenu = this.CreateSystemMenuGroup(_controller, groups);

            groups.Add(systemMenu);

            // Every group, including the system group that already had one, is given the
            // navigation button set here.
            int j = 0;
            foreach (MenuGroup group in groups)
            {
                group.Sequence = j++;
                group.ButtonSet = (int)ButtonSet.Navigation;
            }

            return groups.ToArray();
        }

        /// <summary>
        /// Creates the default menu.
        /// </summary>
        /// <param name="menus">The system menus.</param>
        /// <param name="restrictions">The restrictions.</param>
        /// <returns></returns>
        private List<MenuGroup> CreateDefaultMenu(List<SystemMenu> menus, Sun4MenuRestrictions restrictions)
        {
            List<MenuGroup> groups = new List<MenuGroup>();
            foreach (SystemMenu systemMenu in menus)
            {
                // Every system menu is registered under "SS" before the authorization check, so
                // the mapper also learns codes of systems the user cannot see.
                if (!this._controller.FunctionCodeMapper.Loaded)
                {
                    this._controller.FunctionCodeMapper.AddDefaultSystemCode("SS", systemMenu.Code, systemMenu.DefaultCode);
                }
                // A system menu whose default code is "SS" is included without checking
                // authorization; any other needs its own code authorized as a function of "SS".
                if ("SS".Equals(systemMenu.DefaultCode) || _controller.IsFunctionAuthorized(restrictions, "SS", systemMenu.Code))
                {
                    // Groups are matched by name and system name, so two system menus with the
                    // same names add their categories to one group.
                    MenuGroup group = this.GetMenuGroup(groups, systemMenu);
                    bool isShow = false;
                    foreach (CategoryMenu categoryMenu in systemMenu.CategoryMenus)
                    {
                        MenuCategory menuCategory = this.GetMenuCategory(group, categoryMenu);
                        // A category with one of these ids is taken out of the group again and its
                        // functions are skipped, so it carries no items in the default menu.
                        if (menuCategory.Id == (int)Sun4Categories.APPSHORTCUTS || menuCategory.Id == (int)Sun4Categories.RIAFAVORITE)
                        {
                            if (group.Children.Contains(menuCategory))
                            {
                                group.Remove(menuCategory);
                                continue;
                            }
                        }
                        // Every item added to this category is also marked hidden below, and none
                        // of them counts towards showing the group.
                        if(menuCategory.Id == (int)Sun4Categories.ChartsOfAccounts)
                        {
                            menuCategory.IsHidden = true;
                        }
                        foreach (FunctionMenu function in categoryMenu.FunctionMenus)
                        {
                            // Function default codes are keyed by the system's default code rather
                            // than its code, unlike the authorization check just below.
                            if (!this._controller.FunctionCodeMapper.Loaded)
                            {
                                this._controller.FunctionCodeMapper.AddDefaultFunctionCode(systemMenu.DefaultCode, function.Code, function.DefaultCode);
                            }
                            if (_controller.IsFunctionAuthorized(restrictions, systemMenu.Code, function.Code))
                            {
                                MenuIconType iconType = function.MenuIconType;
                                SunSystems4MenuItem menuItem = new SunSystems4MenuItem(this._controller, function.Name, function.SystemName, function.Code, systemMenu.Code, iconType);
                                // Application items become executable entries carrying the
                                // executable, arguments, working directory and a mnemonic with the
                                // app shortcut prefix; all other items instead get a URL built
                                // from the system code and the item code.
                                if (iconType == MenuIconType.Application)
                                {
                                    menuItem.Function.IconType = (short)iconType;
                                    menuItem.Function.ExecutableName = function.ExecutableName;
                                    menuItem.Function.CmdLineArg = function.CmdLineArg;
                                    menuItem.Function.WorkingDir = function.WorkingDir;
                                    menuItem.Function.MenuItemType = (short)SunSystems4MenuItemType.Exe;
                                    menuItem.IconIndex = (short)iconType;
                                    menuItem.SetMnemonic(new Dorveren.SunSystems.V4.Model.Mnemonic(
                                        SunSystems4MenuItem.APP_SHORTCUT_CODE_PREFIX, function.Code, this._controller.UserPreferredLocale));
                                }
                                else
                                {
                                    menuItem.Url = string.Format(SunSystems4Controller.URL_FORMAT, systemMenu.Code, menuItem.Code);
                                }
                                // Runs before the category check, so an item can be hidden either
                                // through the list of hidden function codes or through its
                                // category.
                                this.AddSpecificHiddenMenus(function, categoryMenu, systemMenu, menuItem);
                                if (menuCategory.IsHidden)
                                {
                                    menuItem.IsHidden = true;
                                }
                                // Hidden items are still added; only the flag differs.
                                menuCategory.Add(menuItem);
                                // isShow turns true once any visible item lands in a visible
                                // category of this system menu.
                                if (!menuCategory.IsHidden && !menuItem.IsHidden)
                                {
                                    isShow = true;
                                }
                            }
                        }
                    }
                    // A group whose system code is "SS" always stays visible; any other group is
                    // hidden when this system menu added no visible item. When several system
                    // menus share a group, the last one processed sets the flag.
                    if ("SS".Equals(group.SystemCode))
                    {
                        group.IsHidden = false;
                    }
                    else
                        group.IsHidden = !isShow;
                }
            }
            // Set after the first pass, even for an empty menu list, so later builds skip
            // registering codes in the mapper.
            if (!this._controller.FunctionCodeMapper.Loaded)
            {
                this._controller.FunctionCodeMapper.Loaded = true;
            }
            return groups;
        }
        private void InitializeHiddenFunctionList()
        {
            int brsID = 30;
            // The entry is "SO", then "30", then the text of InvoiceAudit, in the same layout that
            // AddSpecificHiddenMenus builds from system, category and function codes.
            this._hiddenFunctionList.Add("SO" + brsID.ToString() + SalesSystemMenu.FunctionCodes.InvoiceAudit.ToString());
        }
        private void AddSpecificHiddenMenus(FunctionMenu functionMenu, CategoryMenu categoryMenu, SystemMenu systemMenu, SunSystems4MenuItem menuItem)
        {
            // Built from default codes, not the codes shown to the user, and compared by exact,
            // case-sensitive match against the list.
            string functionCode = systemMenu.DefaultCode + categoryMenu.Code + functionMenu.DefaultCode;
            if (this._hiddenFunctionList.Contains(functionCode))
            {
                menuItem.IsHidden = true;
            }
        }

        /// <summary>
        /// Updates the favorite menu
        /// </summary>
        /// <param name="menuModel">The menu model.</param>
        /// <param name="sunSystemsUser">The sun systems user.</param>
        /// <returns></returns>
        public void UpdateFavoriteMenu(MenuModel menuModel, SunSystemsUser sunSystemsUser)
        {
            // The service is taken from the pool here and handed back in the finally block whether
            // the save succeeds or throws.
            ISecurityService api = _controller.Context.SecurityPool.GetService();
            UserFavMenu favData = GetFavoriteData(menuModel, sunSystemsUser);
            try
            {
                FavoriteMenuMenager.SetFavMenu(api, favData);
            }
            catch (System.Exception e)
            {
                // A save failure is logged and swallowed, so the caller is not told that
                // favourites were not stored.
                log.Debug("Caught an exception trying to save favorite menus:{0}", e.Message);
            }
            finally
            {
                _controller.Context.SecurityPool.Release(api);
            }
        }

        /// <summary>
        /// Finds the favorite group.
        /// </summary>
        /// <param name="menuModel">The menu model.</param>
        /// <returns></returns>
        private UserFavMenu GetFavoriteData(MenuModel menuModel, SunSystemsUser sunSystemsUser)
        {
            // Only the first SunSystems4MenuGroup of Favourites type is read; with none, an empty
            // UserFavMenu for the user is returned and saved.
            UserFavMenu favData = new UserFavMenu(sunSystemsUser.UserId);
            foreach (MenuGroup menuGroup in menuModel.GetMenuGroups())
            {
                SunSystems4MenuGroup sunMenuGroup = menuGroup as SunSystems4MenuGroup;
                if (sunMenuGroup != null && sunMenuGroup.GroupType == GroupType.Favourites)
                {
                    BuildFavMenu(favData, sunMenuGroup);
                    break;
                }
            }

            return favData;
        }

        /// <summary>
        /// Flattens the favourites group into one NavigatorMenuItem per SunSystems4MenuItem,
        /// keeping the category id, icon index and icon type of each. Items that are not
        /// SunSystems4MenuItem are left out.
        /// </summary>
        private void BuildFavMenu(UserFavMenu favMenu, SunSystems4MenuGroup favGroup)
        {
            NavigatorMenuItem favItem;

            foreach (MenuCategory menuCategory in favGroup.Children)
            {
                foreach (MenuItem menuItem in menuCategory.Children)
                {
                    SunSystems4MenuItem sunMenuItem = menuItem as SunSystems4MenuItem;
                    if (sunMenuItem != null)
                    {
                        favItem = new NavigatorMenuItem(menuCategory.Id, Guid.Empty, sunMenuItem.IconIndex);
                        favItem.IconType = sunMenuItem.Function.IconType;
                        favMenu.MenuItems.Add(favItem);
                        if (!SunSystems4MenuItem.IsShortcut(sunMenuItem)) // Set FunctionCode
                        {
                            // Example: system code "XX" and item code "YY" are saved as "XXYY",
                            // the same joining GetPersonalGroups uses for its lookup keys.
                            favItem.FunctionCode = sunMenuItem.SystemCode + sunMenuItem.Code;
                        }
                        else   // Set Shortcut Menu Attributes
                        {
                            Dorveren.SunSystems.V4.Model.Function function = sunMenuItem.Function;
                            favItem.ExecutableName = function.ExecutableName;
                            favItem.CommandLine = function.CmdLineArg;
                            favItem.WorkingDirectory = function.WorkingDir;
                            favItem.Uri = function.UrlLink == null ? null : function.UrlLink.ToString();

                            // Shortcuts keep every language text with its prefix and suffix as
                            // resources; a non-empty resource list is what lets BuildFavGroup
                            // rebuild the shortcut later.
                            foreach (FunctionText langItem in sunMenuItem.Function.MenuTexts)
                            {
                                MenuResource resource = new MenuResource(langItem.LangCode, langItem.Text);
                                resource.CodePrefix = langItem.Prefix;
                                resource.CodeSuffix = langItem.Suffix;
                                favItem.Resources.Add(resource);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Always returns exactly one group, the Favourites group, which stays empty when nothing
        /// was saved.
        /// </summary>
        public MenuGroup[] GetPersonalGroups(MenuGroup[] DefaultGroups, UserFavMenu favMenu)
        {
            SunSystems4MenuGroup favGroup;
            string groupName = Dorveren.SunSystems.V4.Model.Messages.SunSystems4MenuGroup_Favourites;
           
            favGroup = new SunSystems4MenuGroup(null, groupName);
            favGroup.GroupType = GroupType.Favourites;

            if (favMenu != null && favMenu.MenuItems.Count > 0)
            {
                IDictionary<string, MenuItem> menuItemCache = new Dictionary<string, MenuItem>();
                foreach (MenuGroup systemMenu in DefaultGroups)
                {
                    foreach (MenuCategory category in systemMenu.Children)
                    {
                        foreach (MenuItem menuItem in category.Children)
                        {
                            // Keys are system code plus item code; if two items give the same key,
                            // the later one replaces the earlier.
                            menuItemCache[systemMenu.SystemCode + menuItem.Code] = menuItem;
                        }
                    }
                }

                // A fresh dictionary per call keeps categories from one rebuild out of the next.
                IDictionary<int, MenuCategory> categoryDict = new Dictionary<int, Dorveren.SunSystems.App.Model.MenuCategory>();
                BuildFavGroup(this._controller, categoryDict, favGroup, favMenu, menuItemCache);
            }

            List<MenuGroup> groups = new List<MenuGroup>();
            groups.Add(favGroup);
            return groups.ToArray();
        }

        public bool IsSuperUserFunction(string systemCode, string functionCode)
        {
            // True only when the system code is exactly "SS" and the function code matches a
            // listed code with case-sensitive comparison.
            if (systemCode == "SS")
            {
                foreach (string superUserFunction in SUPERUSER_FUNCTIONS)
                {
                    if (functionCode == superUserFunction)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsNonSuperUserFunction(string systemCode, string functionCode)
        {
            // Same test as IsSuperUserFunction, against the list of functions meant for users who
            // are not super users.
            if (systemCode == "SS")
            {
                foreach (string nonSuperUserFunction in NON_SUPERUSER_FUNCTIONS)
                {
                    if (functionCode == nonSuperUserFunction)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #region Private Methods and Operators
        /// <summary>
        /// Rebuilds the favourites group item by item in saved order: a saved code found in the
        /// cache gives a copy of the default item and its category, and an entry with resources is
        /// rebuilt as a shortcut. An entry that matches neither is dropped.
        /// </summary>
        private void BuildFavGroup(SunSystems4Controller controller, IDictionary<int, MenuCategory> categoryDict, MenuGroup favGroup, UserFavMenu favMenu,
            IDictionary<string, MenuItem> menuItemCache)
        {
            MenuCategory current = null;
            SunSystems4MenuItem newItem = null;
            MenuIconType iconType;
            foreach (NavigatorMenuItem navigatorMenuItem in favMenu.MenuItems)
            {
                newItem = null;
                // Enum.Parse accepts the numeric text of the stored value and returns it even when
                // no MenuIconType member has that number.
                iconType = (MenuIconType)Enum.Parse(typeof(MenuIconType), navigatorMenuItem.IconType.ToString());
                // A missing function code becomes empty, so such an entry can only be restored
                // through its resources.
                string functionCode = navigatorMenuItem.FunctionCode == null ? string.Empty : navigatorMenuItem.FunctionCode.Trim();
                if (menuItemCache.ContainsKey(functionCode))
                {
                    MenuItem mItem = menuItemCache[functionCode];
                    // The parent category and the item are cloned so the favourites group does not
                    // share instances with the default groups.
                    current = mItem.Parent.Clone() as MenuCategory;
                    newItem = (mItem as SunSystems4MenuItem).Clone() as SunSystems4MenuItem;
                }
                else
                {
                    if (navigatorMenuItem.Resources != null && navigatorMenuItem.Resources.Count > 0)  // App shortcut menu
                    {
                        newItem = new SunSystems4MenuItem(controller, null, "Menu Item", null, iconType);

                        // A known category id gets its localized name and image; any other id gets
                        // a bare category with only the id.
                        if (Enum.IsDefined(typeof(Sun4Categories), navigatorMenuItem.CategoryId))
                        {
                            Sun4Categories category = (Sun4Categories)navigatorMenuItem.CategoryId;
                            string name = MenuResources.GetString(category.ToString());
                            string sysName = MenuResources.GetString(category.ToString());
                            System.Drawing.Image image = MenuResources.GetCategoryImage(category.ToString());
                            current = new MenuCategory(navigatorMenuItem.CategoryId, name, sysName, navigatorMenuItem.CategoryId, image);
                        }
                        else
                        {
                            current = new MenuCategory(navigatorMenuItem.CategoryId);
                        }
                        // Sets the function's item type from the icon type before the saved
                        // executable fields are copied onto it.
                        FixMenuItemFunctionType(newItem);
                        newItem.Function.ExecutableName = navigatorMenuItem.ExecutableName;
                        newItem.Function.CmdLineArg = navigatorMenuItem.CommandLine;
                        newItem.Function.WorkingDir = navigatorMenuItem.WorkingDirectory;
                        // A stored URI is turned back into a Uri; text the Uri constructor rejects
                        // throws and stops the rest of the rebuild.
                        newItem.Function.UrlLink = navigatorMenuItem.Uri == null ? null : new Uri(navigatorMenuItem.Uri);
                        foreach (MenuResource item in navigatorMenuItem.Resources)
                        {
                            FunctionText menuText = new FunctionText(item.Text, item.LanguageCode, item.CodePrefix, item.CodeSuffix);
                            newItem.Function.MenuTexts.Add(menuText);
                            // Each saved language gets its own text and mnemonic, with the culture
                            // looked up from the language code.
                            Locale menuLocale = new Locale(menuText.LangCode, _controller.LanguagesMapper.GetCulture(menuText.LangCode), "");
                            newItem.SetText(menuText.Text, menuLocale);
                            newItem.SetMnemonic(new Dorveren.SunSystems.V4.Model.Mnemonic(menuText.Prefix, menuText.Suffix, menuLocale));
                        }
                    }
                }
                if (newItem != null)
                {
                    // Categories are grouped by the saved category id: the first item with an id
                    // adds its category to the group, and later items with that id join that first
                    // category.
                    if (categoryDict.ContainsKey(navigatorMenuItem.CategoryId))
                    {
                        categoryDict[navigatorMenuItem.CategoryId].Add(newItem);
                    }
                    else
                    {
                        favGroup.Add(current);
                        current.Add(newItem);
                        categoryDict[navigatorMenuItem.CategoryId] = current;
                    }
                }
            }
        }

        /// <summary>
        /// Derives the function's item type from the icon type; Macro and Ria both become Vba, and
        /// any other icon type leaves the item type unchanged.
        /// </summary>
        private void FixMenuItemFunctionType(SunSystems4MenuItem item)
        {
            if (item.IconType == MenuIconType.Exe)
            {
                item.Function.MenuItemType = (short)SunSystems4MenuItemType.CppExe;
            }
            else if (item.IconType == MenuIconType.Application)
            {
                item.Function.MenuItemType = (short)SunSystems4MenuItemType.Exe;
            }
            else if (item.IconType == MenuIconType.Wiz)
            {
                item.Function.MenuItemType = (short)SunSystems4MenuItemType.Tool;
            }
            else if (item.IconType == MenuIconType.Macro)
            {
                item.Function.MenuItemType = (short)SunSystems4MenuItemType.Vba;
            }
            else if (item.IconType == MenuIconType.Ria)
            {
                item.Function.MenuItemType = (short)SunSystems4MenuItemType.Vba;
            }
        }

        /// <summary>
        /// Builds one Applications category with one item per visible group. Example: with group A
        /// visible and group B hidden, only A gets an item, whose URL is the theme name, then
        /// "://./", then A's system code. The group holding the category is itself hidden.
        /// </summary>
        private MenuGroup CreateSystemMenuGroup(SunSystems4Controller controller, List<MenuGroup> groups)
        {
            Sun4Categories applicationsCategory = Sun4Categories.Applications;
            string name = MenuResources.GetString(applicationsCategory.ToString());
            string sysName = MenuResources.GetString(applicationsCategory.ToString());
            System.Drawing.Image image = MenuResources.GetCategoryImage(applicationsCategory.ToString());
            MenuCategory category = new MenuCategory((int)applicationsCategory, name, sysName, (int)applicationsCategory, image);
            foreach (MenuGroup group in groups)
            {
                if (!group.IsHidden)
                {
                    SunSystems4MenuItem menuItem = new SunSystems4SystemMenuItem(controller, group.Name, group.SysName, group.SystemCode);
                    menuItem.Url = string.Format(SunSystems4Controller.SUN4_THEME + "://./{0}", group.SystemCode);
                    category.Add(menuItem);
                }
            }
            SunSystems4MenuGroup systemMenu = new SunSystems4MenuGroup("SystemMenu", "SystemMenu");
            systemMenu.Add(category);
            systemMenu.IsHidden = true;
            systemMenu.ButtonSet = (int)ButtonSet.Navigation;
            
            return systemMenu;
        }

        /// <summary>
        /// Matches on both system name and name; a new group is appended to the caller's list,
        /// which is how CreateDefaultMenu's group list grows.
        /// </summary>
        private MenuGroup GetMenuGroup(List<MenuGroup> groups, SystemMenu systemMenu)
        {
            foreach (MenuGroup group in groups)
            {
                if (group.SysName == systemMenu.SystemName && group.Name == systemMenu.Name)
                    return group;
            }
            MenuGroup m = new SunSystems4MenuGroup(systemMenu.Name, systemMenu.SystemName, systemMenu.Code);
            m.ButtonSet = (int)ButtonSet.Navigation;
            groups.Add(m);
            return m;
        }

        private MenuCategory GetMenuCategory(MenuGroup group, CategoryMenu categoryMenu)
        {
            // The category code must be numeric text, or Int32.Parse throws and the whole menu
            // build stops.
            int menuCategoryCode = Int32.Parse(categoryMenu.Code);
            foreach (MenuCategory category in group.Children)
            {
                if (category.Id == menuCategoryCode)
                    return category;
            }
            // Casting an int to the enum always succeeds; an id with no defined member gives its
            // digits as the text used to look up the image.
            Sun4Categories categoryCode = (Sun4Categories)menuCategoryCode;
            MenuCategory m = new MenuCategory(menuCategoryCode, categoryMenu.Name, categoryMenu.SystemName, menuCategoryCode, MenuResources.GetCategoryImage(categoryCode.ToString()));
            group.Add(m);
            return m;
        }
        #endregion
    }
}
