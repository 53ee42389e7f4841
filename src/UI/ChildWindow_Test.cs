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
    /// A child window with scroll bars while the engine waits for a key in it (FW).
    /// </summary>
    [TestFixture]
    public class ChildWindow_Test
    {
        /// <summary>
        /// The keys scroll by a line, a page or to either end, and Esc switches out of the window;
        /// each answers the engine's wait with the window status the engine reads.
        /// </summary>
        [TestCase(Keys.Down, (byte)0x00)]
        [TestCase(Keys.Up, (byte)0xff)]
        [TestCase(Keys.PageDown, (byte)'D')]
        [TestCase(Keys.Home, (byte)'O')]
        [TestCase(Keys.End, (byte)'N')]
        [TestCase(Keys.Escape, (byte)'w')]
        public void KeyAnswersTheWindowWait(Keys key, byte status)
        {
            string dir = TestSupport.NewFolder("cw");
            IntPtr param = TestSupport.Blanks(5000);
            IntPtr data = TestSupport.Blanks(160);
            try
            {
                SunSystems4Controller controller = TestSupport.PreInitialize(TestSupport.NewContext(dir));
                SunSystemsInstance instance = new SunSystemsInstance(controller, "V");
                InteractiveScreenModel model = instance.InteractiveScreenModel;
                ChildWindow window = new ChildWindow();
                TestSupport.SetField(model, "_activeWindow", window);

                WindowScreenParameters windowParams = new WindowScreenParameters(param);
                ScreenHandlerData windowData = new ScreenHandlerData(data, Encoding.Default);

                // The engine thread waits for a key in window 2.
                SunSystemsInstance.IsActionInProgress = true;
                Thread engine = new Thread(() => model.WinAcceptFunction(windowParams, windowData));
                engine.IsBackground = true;
                engine.Start();
                for (int i = 0; i < 200 && SunSystemsInstance.IsActionInProgress; i++)
                {
                    Thread.Sleep(25);
                }

                typeof(ChildWindow).GetMethod("OnContainer_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(window, new object[] { window, new PreviewKeyDownEventArgs(key) });
                Assert.IsTrue(engine.Join(10000), "the key did not answer the wait");
                Assert.AreEqual(status, Marshal.ReadByte(param, 4100));
            }
            finally
            {
                SunSystemsInstance.IsActionInProgress = false;
                Marshal.FreeHGlobal(param);
                Marshal.FreeHGlobal(data);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Esc before the engine waits in the window has nothing to answer, so the window stays
        /// focused and a click on it afterwards is no switch.
        /// </summary>
        [Test]
        public void EscapeBeforeTheWindowWaitsKeepsItFocused()
        {
            ChildWindow window = new ChildWindow();
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(ChildWindow).GetMethod("OnContainer_KeyDown", flags)
                .Invoke(window, new object[] { window, new PreviewKeyDownEventArgs(Keys.Escape) });
            typeof(ChildWindow).GetMethod("ChildWindow_MouseDown", flags)
                .Invoke(window, new object[] { window, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            Assert.IsTrue(TestSupport.GetField<bool>(window, "_focused"));
        }
    }
}
