using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.CommandLine;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// The screen tab's search box: the shell asks the node on screen for its search provider, and
    /// a code typed there is accepted in the selection field (80) the back end waits on.
    /// </summary>
    [TestFixture]
    public class ScreenNavigationNode_Test
    {
        [Test, Timeout(10000)]
        public void SearchBoxCodeReachesTheSelectionFieldAccept()
        {
            string dir = Path.Combine(Path.GetTempPath(), "snn_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string users = Path.Combine(dir, "users.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.xml"), users);
            IntPtr param = Marshal.AllocHGlobal(5000);
            IntPtr data = Marshal.AllocHGlobal(160);
            try
            {
                Dorveren.SunSystems.App.ApplicationContext context = new Dorveren.SunSystems.App.ApplicationContext(users);
                SunSystems4Controller controller = new SunSystems4Controller();
                controller.AddCommandLineArguments(new CommandLine());
                controller.PreInitialize(context);
                SunSystemsInstance instance = new SunSystemsInstance(controller, "V");
                typeof(SunSystems4Controller).GetField("_sunSystemsInstance", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(controller, instance);
                instance.ActivateMenuScreenModel();

                NavigationGroup group = context.NavigationContext.AddGroup();
                NavigationNode node = new ScreenNavigationNode(controller, group, null);
                ISearchProvider provider = node.SearchProvider;
                Assert.IsNotNull(provider, "the shell finds no search provider on the screen node");

                // Only an item-code search is recorded; executing nothing sends nothing.
                provider.Search(SearchMode.FunctionAndLookup, "X");
                provider.Execute(null);
                provider.Search(SearchMode.MENUITEMID, "M");
                provider.Execute(null);
                Assert.IsFalse(node.SearchEnabled);

                for (int i = 0; i < 5000; i++) Marshal.WriteByte(param, i, (byte)' ');
                for (int i = 0; i < 160; i++) Marshal.WriteByte(data, i, (byte)' ');
                FieldScreenHandlerParameters field = new FieldScreenHandlerParameters(param);
                field.FieldNumber = 80;
                ScreenHandlerData accepted = new ScreenHandlerData(data, Encoding.Default);
                instance.ActiveScreenModel.Accept(field, accepted);
                Assert.AreEqual("M", accepted.Data.Trim());
            }
            finally
            {
                Marshal.FreeHGlobal(param);
                Marshal.FreeHGlobal(data);
                Directory.Delete(dir, true);
            }
        }
    }
}
