/*
 * Builds a real controller and instance over a scratch folder and two blank unmanaged blocks (5000
 * bytes of parameters, 160 of data), then checks that the code given to the screen node's search
 * provider is what the active screen model writes when field 80 is accepted. The finally block
 * frees both blocks and deletes the folder whatever the outcome.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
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
            string dir = TestSupport.NewFolder("snn");
            IntPtr param = TestSupport.Blanks(5000);
            IntPtr data = TestSupport.Blanks(160);
            try
            {
                Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(dir);
                SunSystems4Controller controller = TestSupport.PreInitialize(context);
                SunSystemsInstance instance = new SunSystemsInstance(controller, "V");
                // Set before the node is made, because the node's constructor reads the
                // controller's SunSystemsInstance to claim ScreenNode.
                TestSupport.SetField(controller, "_sunSystemsInstance", instance);
                // The final Accept is made on ActiveScreenModel, which is set up here by
                // activating the menu screen model.
                instance.ActivateMenuScreenModel();

                NavigationGroup group = context.NavigationContext.AddGroup();
                // A null target is enough here, since the constructor only passes it on to the
                // base.
                NavigationNode node = new ScreenNavigationNode(controller, group, null);
                ISearchProvider provider = node.SearchProvider;
                Assert.IsNotNull(provider, "the shell finds no search provider on the screen node");

                // Only an item-code search is recorded; executing nothing sends nothing.
                provider.Search(SearchMode.FunctionAndLookup, "X");
                provider.Execute(null);
                provider.Search(SearchMode.MENUITEMID, "M");
                provider.Execute(null);
                Assert.IsFalse(node.SearchEnabled);

                // Field 80 goes into the parameter block, and the accepted text lands in the data
                // block; Trim drops the blanks left in the rest of its 160 bytes.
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
