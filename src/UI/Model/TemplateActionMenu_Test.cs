using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.GUI.Action.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI.Model
{
    /// <summary>
    /// The screen node's Actions menu, built from the template the engine sends and the action
    /// texts of its messages.
    /// </summary>
    [TestFixture]
    public class TemplateActionMenu_Test
    {
        private class NodePanel : INavigationPanel
        {
            public Control Control
            {
                get { return null; }
            }
        }

        /// <summary>
        /// The template's actions come with their hot-key letters, View (101) only on a screen
        /// whose action field has a query, then Exit (103). An action the engine has removed
        /// (U) is left out when the menu is built again.
        /// </summary>
        [TestCase("SSDE01", null, "&Amend|&Create|&Delete|&Examine|&Next|Exit")]
        [TestCase("SSDE01", "D", "&Amend|&Create|&Examine|&Next|Exit")]
        [TestCase("FNLQ01", null, "&Query|&View|Exit")]
        public void PopulateListsTheTemplateActionsThenViewAndExit(string templateName, string removed, string expected)
        {
            string dir = TestSupport.NewFolder("tam");
            string cwd = Environment.CurrentDirectory;
            try
            {
                // The engine reads its templates and messages from the install folder.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(dir);
                SunSystems4Controller controller = TestSupport.PreInitialize(context);
                // The user signed in, whose language the templates are asked in.
                context.SecurityPool.Authenticate("OPERATOR", "operator");
                TestSupport.SetField(controller, "_sunSystemsUser", new SunSystemsUser(context.User));
                SunSystemsInstance instance = new SunSystemsInstance(controller, "V");
                TestSupport.SetField(controller, "_sunSystemsInstance", instance);
                SunSystems4Settings.CURRENT_FORE_MODULE.ValueObject = templateName.Substring(0, 2);

                ScreenNavigationNode node = new ScreenNavigationNode(controller, context.NavigationContext.AddGroup(), null);
                typeof(NavigationNode).GetField("_panel", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(node, new NodePanel());
                Template template = instance.GetTemplate(templateName);
                TemplateActionMenu menu = new TemplateActionMenu(instance, node.GetActionsMenu());
                menu.Populate(node, template);
                if (removed != null)
                {
                    template.RemoveAction(removed);
                    menu.Populate(node, template);
                }

                List<string> names = new List<string>();
                foreach (ActionModelMenuItem entry in node.GetActionsMenu().MenuItems)
                {
                    names.Add(entry.Action.Name);
                }
                Assert.AreEqual(expected, String.Join("|", names.ToArray()));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }
    }
}
