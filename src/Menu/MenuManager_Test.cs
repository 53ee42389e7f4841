/*
 * Checks, per database, which groups and function codes the navigator menu shows for the "GRP1"
 * restrictions of that database. It signs in against a temporary folder's users.xml, loads the
 * system codes, and reads the restrictions and the full menu through the security service. The
 * groups GetNavigatorMenu returns are then flattened into one string and compared with the
 * expected text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Common.BusinessManagers;
using Dorveren.SunSystems.V4.Common.Model.Restriction;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Security.Common;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.Menu
{
    /// <summary>
    /// The navigator menu built from the program's menu and restriction data: a group per system
    /// the user may open, the functions the restrictions allow, and the hidden system group last.
    /// </summary>
    [TestFixture]
    public class MenuManager_Test
    {
        /// <summary>
        /// The two cases differ only in Financials, where DB2 adds LQ, so the database alone
        /// changes which functions appear.
        /// </summary>
        [TestCase("DB1", "System Functions:DE,LD,RP,PR,WN,CW,HM,OB,RX,NL,RU|Financials:JE|SystemMenu(hidden):SS,FN")]
        [TestCase("DB2", "System Functions:DE,LD,RP,PR,WN,CW,HM,OB,RX,NL,RU|Financials:JE,LQ|SystemMenu(hidden):SS,FN")]
        public void OperatorMenuFollowsTheDatabasesRestrictions(string database, string expected)
        {
            string dir = TestSupport.NewFolder("mm");
            try
            {
                Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(dir);
                ISecurityService security = context.SecurityPool.GetService();
                Sun4SystemCodeMapper.LoadSystemCodes();
                SunSystems4Controller controller = new SunSystems4Controller();
                Sun4MenuRestrictions restrictions = MenuRestrictionManager.GetMenuRestrictions(security, "GRP1", database, true);
                MenuGroup[] groups = controller.MenuManager.GetNavigatorMenu(
                    Dorveren.SunSystems.V4.Common.BusinessManagers.MenuManager.GetFullMenu(security).SystemMenus, restrictions);

                List<string> shown = new List<string>();
                foreach (MenuGroup group in groups)
                {
                    List<string> codes = new List<string>();
                    foreach (MenuCategory category in group.Children)
                    {
                        foreach (MenuItem item in category.Children)
                        {
                            // Hidden items are skipped, so a group whose items are all hidden
                            // still prints its name with nothing after the colon.
                            if (!item.IsHidden)
                            {
                                // Keeps the text after the last '/' of the URL, so a URL ending in
                                // "/JE" gives "JE"; with no '/', LastIndexOf gives -1 and the
                                // whole URL is kept.
                                codes.Add(item.Url.Substring(item.Url.LastIndexOf('/') + 1));
                            }
                        }
                    }
                    // A group prints as "Name:code,code", with "(hidden)" after the name of a
                    // hidden group; the string keeps the returned order of the groups, so the
                    // check also fixes that order.
                    shown.Add(group.Name + (group.IsHidden ? "(hidden)" : "") + ":" + String.Join(",", codes.ToArray()));
                }
                Assert.AreEqual(expected, String.Join("|", shown.ToArray()));
            }
            finally
            {
                // Runs even when the assertion fails, so no case leaves its folder behind.
                Directory.Delete(dir, true);
            }
        }
    }
}
