/*
 * Tests the operator's favourites against a menu built from the data files in a fresh folder.
 * SetUp signs in an operator, loads the system code map and sets the context, language mapper and
 * locales on a new controller by reflection, then builds the standard navigator groups from the
 * full menu filtered by the menu restrictions. Each test makes a favourites set with Saved and
 * turns it into a menu with Load, which installs a new menu model on the controller. A test may
 * pass that menu through Save, the builder the frame's closing uses, and Load it again to stand
 * for a restart. Names and Item read the resulting menu back for the assertions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.Actions;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Common.BusinessManagers;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.FunctionHandlers;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.GUI.FormValidation;
using LansaRio.Security.Common;
using NUnit.Framework;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.V4.Menu
{
    /// <summary>
    /// The operator's favourites: picking functions, shortcuts and their codes, copying, order,
    /// editing, running shortcuts, and their saved form that a restart reads back.
    /// </summary>
    [TestFixture]
    public class Favourites_Test
    {
        /// <summary>
        /// The per-test folder; TearDown deletes it with everything the tests wrote there,
        /// including the voucher.txt the application link writes.
        /// </summary>
        private string _dir;
        private Dorveren.SunSystems.App.ApplicationContext _context;
        private SunSystems4Controller _controller;
        /// <summary>
        /// The standard groups, built once per test; every Load adds them to its new model ahead of
        /// the personal groups, and the picker test reads their items directly.
        /// </summary>
        private MenuGroup[] _groups;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("fav");
            _context = TestSupport.NewContext(_dir);
            // The assert stops the test if sign-in fails, before a security service is taken from
            // the pool and used for the menu and its restrictions.
            Assert.IsTrue(_context.SecurityPool.Authenticate("OPERATOR", "operator"));
            ISecurityService security = _context.SecurityPool.GetService();
            // Reading the map again replaces all three of its dictionaries, so a test starts from
            // the data file rather than from what an earlier test left.
            Sun4SystemCodeMapper.LoadSystemCodes();
            _controller = new SunSystems4Controller();
            _context.Controller = _controller;
            // The constructor fills the shared culture table only when it is still empty, so the
            // first instance in the process loads the languages file and later ones reuse that
            // table.
            PreferredLanguage languages = new PreferredLanguage(security);
            // These fields are set by reflection to what the controller's start-up would leave, so
            // its menu and locale methods work without starting it.
            Set("_context", _context);
            Set("_languagesMapper", languages);
            // The default locale carries system language code 0, which GetCulture maps to
            // DefaultCulture; the preferred locale carries code 1 and its culture from the table,
            // which is null if the table has no code 1.
            Set("_defaultLocale", new Locale(PreferredLanguage.SYSTEM_LANGUAGE_CODE, PreferredLanguage.DefaultCulture, ""));
            Set("_userPreferredLocale", new Locale(1, languages.GetCulture(1), ""));
            _groups = _controller.MenuManager.GetNavigatorMenu(
                Common.BusinessManagers.MenuManager.GetFullMenu(security).SystemMenus,
                MenuRestrictionManager.GetMenuRestrictions(security, "GRP1", "DB1", true));
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_dir, true);
        }

        private void Set(string field, object value)
        {
            TestSupport.SetField(_controller, field, value);
        }

        /// <summary>
        /// A saved shortcut as the favourites file holds it (the same text in both languages).
        /// </summary>
        private static NavigatorMenuItem Shortcut(CategoryTypes category, MenuIconType type, string text, string prefix, string suffix)
        {
            // The category and icon type go in as numbers; IconType is then set from the same
            // value.
            NavigatorMenuItem item = new NavigatorMenuItem((int)category, Guid.Empty, (short)type);
            item.IconType = (short)type;
            // Language 1 serves the preferred locale and 0 the default locale; both resources
            // carry the same prefix and suffix, so prefix YUL with suffix EX1 gives the code
            // YULEX1 under either locale.
            foreach (short language in new short[] { 1, 0 })
            {
                MenuResource resource = new MenuResource(language, text);
                resource.CodePrefix = prefix;
                resource.CodeSuffix = suffix;
                item.Resources.Add(resource);
            }
            return item;
        }

        private static NavigatorMenuItem Function(int category, string code)
        {
            // A function favourite holds only its category and function code; its name comes from
            // the menu, e.g. category 10 with SSDE shows as Data Entry in the assertions.
            NavigatorMenuItem item = new NavigatorMenuItem(category, Guid.Empty, 0);
            item.FunctionCode = code;
            return item;
        }

        /// <summary>
        /// The favourites the operator saved: two functions, two URL links and a program link.
        /// </summary>
        private UserFavMenu Saved()
        {
            UserFavMenu favMenu = new UserFavMenu(Guid.NewGuid());
            favMenu.MenuItems.Add(Function(10, "SSDE"));
            favMenu.MenuItems.Add(Function(10, "SSLD"));
            NavigatorMenuItem site = Shortcut(CategoryTypes.UrlLinks, MenuIconType.URLLink, "Example site", "YUL", "EX1");
            site.Uri = "http://localhost:8765/index.html";
            favMenu.MenuItems.Add(site);
            NavigatorMenuItem second = Shortcut(CategoryTypes.UrlLinks, MenuIconType.URLLink, "Second site", "YUL", "EX2");
            second.Uri = "http://localhost:8765/b.html";
            favMenu.MenuItems.Add(second);
            NavigatorMenuItem program = Shortcut(CategoryTypes.ApplicationLinks, MenuIconType.GeneralApplicationLink, "Voucher", "YXA", "AP1");
            program.ExecutableName = "/bin/sh";
            // The shell writes the SUNSYSTEMS_VOUCHER variable into voucher.txt in the test
            // folder, where the shortcut test reads it back.
            program.CommandLine = "-c \"echo $SUNSYSTEMS_VOUCHER > " + Path.Combine(_dir, "voucher.txt") + "\"";
            favMenu.MenuItems.Add(program);
            return favMenu;
        }

        /// <summary>
        /// Starts the menu with these favourites, as the controller does after sign-in, and
        /// returns the favourites group.
        /// </summary>
        private MenuGroup Load(UserFavMenu favMenu)
        {
            // A new model on each call replaces the controller's menu, so a second Load after Save
            // stands for a restart.
            MenuModel model = new MenuModel();
            model.Add(_groups);
            model.Add(_controller.MenuManager.GetPersonalGroups(_groups, favMenu));
            Set("_menuModel", model);
            return _controller.GetFavoriteGroup();
        }

        /// <summary>
        /// What the frame's closing writes to the favourites file.
        /// </summary>
        private UserFavMenu Save(MenuGroup favourites)
        {
            UserFavMenu favMenu = new UserFavMenu(Guid.NewGuid());
            // The builder is private, so it is found by name; a renamed or changed method makes
            // GetMethod return null and this line fail at run time.
            typeof(Common.BusinessManagers.MenuManager).Assembly.GetType("Dorveren.SunSystems.V4.Menu.MenuManager")
                .GetMethod("BuildFavMenu", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_controller.MenuManager, new object[] { favMenu, favourites });
            return favMenu;
        }

        private static string Names(MenuGroup group)
        {
            List<string> names = new List<string>();
            foreach (MenuCategory category in group.Children)
            {
                List<string> items = new List<string>();
                foreach (MenuItem item in category.Children)
                {
                    items.Add(item.GetDisplayName());
                }
                // A category renders as its id, a colon and its item names, e.g. "10:Data
                // Entry,Logon Date"; categories are joined with "|" in group order, so assertions
                // on this text check order as well as content.
                names.Add(category.Id + ":" + String.Join(",", items.ToArray()));
            }
            return String.Join("|", names.ToArray());
        }

        private MenuItem Item(string name)
        {
            // Searches every group of the current user menu and returns the first item with that
            // display name in group, category and item order, or null when none matches.
            foreach (MenuGroup group in _controller.GetCurrentUserMenu().GetMenuGroups())
            {
                foreach (MenuCategory category in group.Children)
                {
                    foreach (MenuItem item in category.Children)
                    {
                        if (item.GetDisplayName() == name)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The function picker lists the menu's visible functions, narrowed by type and by a
        /// text found anywhere in the name, whatever its case.
        /// </summary>
        [Test]
        public void PickerFiltersTheFunctionsByTypeAndText()
        {
            List<MenuItem> candidates = new List<MenuItem>();
            foreach (MenuGroup group in _groups)
            {
                foreach (MenuCategory category in group.Children)
                {
                    foreach (MenuItem item in category.Children)
                    {
                        // Hidden items are left out before the picker sees them; with the rest it
                        // lists 12 functions.
                        if (!item.IsHidden)
                        {
                            candidates.Add(item);
                        }
                    }
                }
            }
            FunctionPickupControl picker = new FunctionPickupControl();
            picker.Initialize(_controller, candidates.ToArray());
            ListView list = TestSupport.GetField<ListView>(picker, "_functionsList");
            ComboBox types = TestSupport.GetField<ComboBox>(picker, "_filterTypeComboBox");
            TextBox text = TestSupport.GetField<TextBox>(picker, "_searchTbx");
            Assert.AreEqual(12, list.Items.Count);

            // The text filter stays set while the type changes: WIN with the fifth type, Report,
            // leaves one function, and type index 0 then shows all types again.
            text.Text = "WIN";
            types.SelectedItem = types.Items[4];
            Assert.AreEqual("Report", types.Text);
            Assert.AreEqual(1, list.Items.Count);
            Assert.AreEqual("Windows Print", list.Items[0].Text);
            types.SelectedIndex = 0;
            List<string> names = new List<string>();
            foreach (ListViewItem item in list.Items)
            {
                names.Add(item.Text + " " + item.SubItems[1].Text);
            }
            // Sorted so the assertion does not depend on the list's order; Window and Windows both
            // match WIN, so the match ignores case.
            names.Sort();
            Assert.AreEqual("Child Window SS CW,Overlay Window SS WN,Windows Print SS PR", String.Join(",", names.ToArray()));
        }

        /// <summary>
        /// A shortcut's code may not repeat one already in favourites, also among favourites
        /// read back after a restart; the item's own code stays allowed.
        /// </summary>
        [Test]
        public void ShortcutCodeMustBeUniqueAmongRestoredFavourites()
        {
            MenuGroup favourites = Load(Saved());
            SunSystems4MenuItem site = (SunSystems4MenuItem)Item("Example site");
            Locale locale = _controller.UserPreferredLocale;

            // EX2 belongs to Second site, so it is refused for Example site; EX1 is Example site's
            // own code and stays allowed, and EX3 is free for an item with a new id.
            Assert.IsFalse(_controller.IsMnemonicCodeUnique(new Mnemonic("YUL", "EX2", locale), site.Function.MenuItemGuid));
            Assert.IsTrue(_controller.IsMnemonicCodeUnique(new Mnemonic("YUL", "EX1", locale), site.Function.MenuItemGuid));
            Assert.IsTrue(_controller.IsMnemonicCodeUnique(new Mnemonic("YUL", "EX3", locale), Guid.NewGuid()));
            // The categories come out as 10, 82, 80, in the order Saved added their items.
            Assert.AreEqual("10:Data Entry,Logon Date|82:Example site,Second site|80:Voucher", Names(favourites));
        }

        /// <summary>
        /// A URL that does not parse, as typed or with the "http://" that saving puts before a
        /// relative one, is refused with a message naming it.
        /// </summary>
        [TestCase("http://[bad")]
        [TestCase("[bad")]
        public void UrlLinkThatDoesNotParseIsNamedInTheError(string typed)
        {
            Load(Saved());
            using (URLLinkPropertyControl control = new URLLinkPropertyControl((SunSystems4MenuItem)Item("Example site"),
                _controller.UserPreferredLocale, _controller.DefaultLocale, _controller, Dorveren.SunSystems.App.ViewMode.New))
            {
                TextBox url = TestSupport.GetField<TextBox>(control, "_urlLinkTbx");
                url.Text = typed;
                // The error is picked by its control, the URL text box; the message must end with
                // the address as typed, in parentheses.
                ValidationError error = Array.Find(control.ValidateContents(), e => e.Control == url);
                StringAssert.EndsWith("(" + typed + ")", error.Message);
            }
        }

        /// <summary>
        /// Copy to favourites adds the selected items of a standard group to favourites, in
        /// their own categories, skipping those already there.
        /// </summary>
        [Test]
        public void CopyToFavouritesAddsTheSelectedItemsOnce()
        {
            MenuGroup favourites = Load(Saved());
            // The action works on what is selected in this node's menu panel.
            MenuPanelNode node = new MenuPanelNode(_context.NavigationContext.AddGroup(), null);
            CopyToFavouritesGroupAction copy = new CopyToFavouritesGroupAction(node, _controller);
            using (Form form = new Form())
            {
                form.Controls.Add(node.MenuPanel.Control);
                form.Show();
                foreach (string name in new string[] { "Data Entry", "Hold Messages", "View Report" })
                {
                    // Data Entry is already a favourite and is skipped; View Report and Hold
                    // Messages land in their own categories, 11 and 12.
                    node.MenuPanel.SelectMenuItem(Item(name), false);
                }
                Assert.IsTrue(copy.Enabled);
                copy.Perform();
            }
            // After the copy the categories read 10, 11, 12, 80, 82, in id order, unlike the 10,
            // 82, 80 that Load gave.
            Assert.AreEqual("10:Data Entry,Logon Date|11:View Report|12:Hold Messages|80:Voucher|82:Example site,Second site", Names(favourites));
        }

        /// <summary>
        /// Favourites are saved in their order, without the deleted ones, and a restart reads
        /// them back so.
        /// </summary>
        [Test]
        public void FavouritesKeepTheirOrderAndDeletionsAcrossARestart()
        {
            MenuGroup favourites = Load(Saved());
            MenuCategory functions = favourites.Children[0];
            List<MenuItem> moved = new List<MenuItem>(functions.Children);
            moved.Reverse();
            // The function category is reversed through Reset, and the first shortcut of category
            // 82, Example site, is removed.
            functions.Reset(moved);
            favourites.Children[1].Remove(favourites.Children[1].Children[0]);

            // Save then Load stands for a restart; the reversed order and the deletion both
            // survive.
            Assert.AreEqual("10:Logon Date,Data Entry|82:Second site|80:Voucher", Names(Load(Save(favourites))));
        }

        /// <summary>
        /// A favourite edited in its properties (a copy saved over the original, as the
        /// Properties action does) shows its new name and code, and keeps them after a restart;
        /// the edits leave the original's texts alone.
        /// </summary>
        [Test]
        public void EditedFavouriteShowsItsNewNameAfterARestartToo()
        {
            MenuGroup favourites = Load(Saved());
            SunSystems4MenuItem site = (SunSystems4MenuItem)Item("Example site");
            // The edits go to a clone, and the assertion that follows shows the original's text
            // unchanged.
            SunSystems4MenuItem edited = site.Clone();
            edited.Parent = site.Parent;
            edited.SetText("Renamed", _controller.UserPreferredLocale);
            edited.SetText("Renamed", _controller.DefaultLocale);
            edited.SetMnemonic(new Mnemonic("YUL", "EX9", _controller.UserPreferredLocale));
            Assert.AreEqual("Example site", site.Function.GetMenuItemText(_controller.UserPreferredLocale.LangCode).Text);
            List<MenuItem> items = new List<MenuItem>(site.Parent.Children);
            // The edited copy takes the original's place, so the item keeps its position in the
            // category.
            items[items.IndexOf(site)] = edited;
            site.Parent.Reset(items);

            Assert.AreEqual("10:Data Entry,Logon Date|82:Renamed,Second site|80:Voucher", Names(favourites));
            Load(Save(favourites));
            // The code is the prefix followed by the suffix, YUL and EX9.
            Assert.AreEqual("YULEX9", ((SunSystems4MenuItem)Item("Renamed")).Code);
        }

        /// <summary>
        /// A URL link opens a web node at its address; an application link runs the program
        /// with the session's voucher in SUNSYSTEMS_VOUCHER.
        /// </summary>
        [Test]
        public void ShortcutsOpenTheirAddressOrRunTheirProgram()
        {
            Load(Saved());
            NavigationGroup group = _context.NavigationContext.AddGroup();
            SunSystems4MenuItem site = (SunSystems4MenuItem)Item("Second site");
            NavigationTarget target = new NavigationTarget(group, site.Name, site.GetUri(_controller.UserPreferredLocale, _controller.DefaultLocale));
            // The handler turns the URL link's target into a web navigation node.
            Assert.IsInstanceOf<WebNavigationNode>(UrlHandler.Initialize(_context, _controller).CreateNode(group, target));
            Assert.AreEqual("http://localhost:8765/b.html", target.Uri.ToString());

            ExternalApplicationHandler.Initialize(_context, _controller);
            Item("Voucher").Execute(group);
            Assert.IsNotEmpty(_context.Voucher);
            // Trim drops the line end the shell's echo adds, so the file holds exactly the
            // session's voucher.
            Assert.AreEqual(_context.Voucher, File.ReadAllText(Path.Combine(_dir, "voucher.txt")).Trim());
        }
    }
}
