using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// The standard query pop-up (F5, "&amp;" or the toolbar Lookup on a field) while the engine
    /// waits for its answer (AW).
    /// </summary>
    [TestFixture]
    public class QueryPopupForm_Test
    {
        /// <summary>
        /// OK takes the highlighted row (" "), Cancel gives up ("!"); the lookup button asks again
        /// with the typed key ("K" + key), and choosing Lookup asks again by name ("L"). The
        /// engine reads the answer from the start of the data block.
        /// </summary>
        [TestCase("ok", " ")]
        [TestCase("cancel", "!")]
        [TestCase("key", "K12")]
        [TestCase("lookup", "L")]
        public void ChoiceAnswersTheQueryWait(string choice, string answer)
        {
            string dir = TestSupport.NewFolder("qpf");
            IntPtr param = TestSupport.Blanks(5000);
            IntPtr data = TestSupport.Blanks(160);
            try
            {
                SunSystems4Controller controller = TestSupport.PreInitialize(TestSupport.NewContext(dir));
                TestSupport.SetField(controller, "_userPreference", new UserPreference());
                SunSystemsInstance instance = new SunSystemsInstance(controller, "V");
                InteractiveScreenModel model = instance.InteractiveScreenModel;

                WindowScreenParameters windowParams = new WindowScreenParameters(param);
                WindowScreenHandlerData windowData = new WindowScreenHandlerData(data, Encoding.Default);
                QueryPopupForm form = new QueryPopupForm(model, windowParams, windowData, null);
                TestSupport.SetField(model, "_activeWindow", form);

                // The engine thread waits for the pop-up's answer.
                SunSystemsInstance.IsActionInProgress = true;
                Thread engine = new Thread(() => model.WinAccept(windowParams, windowData));
                engine.IsBackground = true;
                engine.Start();
                for (int i = 0; i < 200 && SunSystemsInstance.IsActionInProgress; i++)
                {
                    Thread.Sleep(25);
                }

                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                switch (choice)
                {
                    case "ok":
                        typeof(QueryPopupForm).GetMethod("HandleOk", flags).Invoke(form, new object[] { null, EventArgs.Empty });
                        break;
                    case "cancel":
                        typeof(QueryPopupForm).GetMethod("HandleCancel", flags).Invoke(form, new object[] { null, EventArgs.Empty });
                        break;
                    case "key":
                        TestSupport.GetField<TextBox>(form, "_KeyText").Text = "12";
                        typeof(QueryPopupForm).GetMethod("_lookupButton_Click", flags).Invoke(form, new object[] { null, EventArgs.Empty });
                        break;
                    case "lookup":
                        TestSupport.GetField<RadioButton>(form, "_lookupRadio").Checked = true;
                        break;
                }
                Assert.IsTrue(engine.Join(10000), "the choice did not answer the wait");
                Assert.AreEqual(answer, Marshal.PtrToStringAnsi(data, 80).TrimEnd().PadRight(1));
                form.Dispose();
            }
            finally
            {
                SunSystemsInstance.IsActionInProgress = false;
                Marshal.FreeHGlobal(param);
                Marshal.FreeHGlobal(data);
                Directory.Delete(dir, true);
            }
        }
    }
}
