using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Actions;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.Util.CommandLine;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// The engine's operator-button calls (2 create the bar, 4 add a button, 3 remove the bar)
    /// and a button press, which runs its macro from the macro file.
    /// </summary>
    [TestFixture]
    public class OperatorButtonManager_Test
    {
        private string _dir;
        private MainFrame _frame;
        private SunSystems4Controller _controller;
        private SunSystemsInstance _instance;
        private UserPreference _preference;
        private IntPtr _action, _param, _data;

        /// <summary>
        /// Runs posted work at once, on the calling thread.
        /// </summary>
        private class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                d(state);
            }
        }

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("opb");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MacroFile.PREDEFINED_MACRO_FILE), Path.Combine(_dir, MacroFile.PREDEFINED_MACRO_FILE));
            _controller = new SunSystems4Controller();
            TestSupport.SetField(_controller, "_installDir", _dir);
            _controller.AddCommandLineArguments(new CommandLine());
            Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(_dir);
            Assert.IsTrue(_controller.PreInitialize(context));
            _frame = new MainFrame(context);
            TestSupport.SetField(_controller, "_context", context);
            _instance = new SunSystemsInstance(_controller, "V");
            TestSupport.SetField(_controller, "_sunSystemsInstance", _instance);
            _preference = new UserPreference();
            TestSupport.SetField(_controller, "_userPreference", _preference);
            TestSupport.SetField(_controller, "_uiSyncContext", new InlineContext());
            // The engine waits in the menu.
            TestSupport.SetField(_instance, "_activeScreenModel", TestSupport.GetField<object>(_instance, "_menuScreenModel"));
            _action = TestSupport.Blanks(2);
            _param = TestSupport.Blanks(5000);
            _data = TestSupport.Blanks(160);
        }

        [TearDown]
        public void TearDown()
        {
            SunSystemsInstance.IsActionInProgress = false;
            Marshal.FreeHGlobal(_action);
            Marshal.FreeHGlobal(_param);
            Marshal.FreeHGlobal(_data);
            _frame.Dispose();
            Directory.Delete(_dir, true);
        }

        private static void Write(IntPtr block, int length, string text)
        {
            text = text.PadRight(length);
            for (int i = 0; i < length; i++)
            {
                Marshal.WriteByte(block, i, (byte)text[i]);
            }
        }

        private void Call(string action, string data)
        {
            Write(_action, 2, action);
            Write(_param, 5000, "");
            Write(_data, 160, data);
            typeof(SunSystemsInstance).GetMethod("Callback", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_instance, new object[] { _action, _param, _data });
        }

        private ActionModelToolbar Bar
        {
            get { return _frame.BaseActionModel.GetToolbar(OperatorButtonManager.OPERATOR_BUTTON_TOOLBAR); }
        }

        /// <summary>
        /// With the preference on, the bar is shown with one button per call 4 (macro name in
        /// bytes 0-19, text after); a press runs that macro of the macro file, and call 3 removes
        /// the bar.
        /// </summary>
        [Test]
        public void ButtonCallsBuildABarWhoseButtonsRunTheirMacros()
        {
            _preference.OperatorButtons = true;
            Call("2", "");
            Call("4", "MACRO2".PadRight(20) + "Run the report");
            Assert.IsTrue(Bar.Visible);
            OperatorButtonAction button = (OperatorButtonAction)Bar.Items.Single().Action;
            Assert.AreEqual("Run the report", button.ButtonName);
            Assert.AreEqual("MACRO2", button.MacroName);

            // The macro's first line goes to the menu accept, where the engine waits (the screen
            // tab a running macro opens is left out: no navigation group here).
            SunSystemsInstance.IsActionInProgress = false;
            _instance.IsHandlingDefaultDatabase = true;
            button.Perform();
            Assert.AreEqual("MACRO2", _controller.MacroManager.ActiveMacro.Name);
            CollectionAssert.AreEqual(new[] { "RP" }, TestSupport.GetField<System.Collections.IEnumerable>(_instance.ActiveScreenModel, "_commands"));

            Call("3", "");
            Assert.IsFalse(Bar.Visible);
            Assert.IsEmpty(Bar.Items);
        }

        /// <summary>
        /// With the preference off, the bar stays hidden and no button is added.
        /// </summary>
        [Test]
        public void ButtonsAreNotAddedWhenThePreferenceIsOff()
        {
            _preference.OperatorButtons = false;
            Call("2", "");
            Call("4", "MACRO1".PadRight(20) + "Data entry");
            Assert.IsFalse(Bar.Visible);
            Assert.IsEmpty(Bar.Items);
        }
    }
}
