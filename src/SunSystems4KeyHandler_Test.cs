using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// Codes typed in the navigator's search box and the keys the key handler takes, as they
    /// reach the menu model's selection field (80) that the back end waits on.
    /// </summary>
    [TestFixture]
    public class SunSystems4KeyHandler_Test
    {
        private string _dir;
        private IntPtr _param;
        private IntPtr _data;
        private SunSystems4Controller _controller;
        private SunSystemsInstance _instance;
        private SunSystems4KeyHandler _handler;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("kh");
            _param = TestSupport.Blanks(5000);
            _data = TestSupport.Blanks(160);
            Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(_dir);
            _controller = TestSupport.PreInitialize(context);
            _instance = new SunSystemsInstance(_controller, "V");
            // What Initialize sets before it starts the engine.
            TestSupport.SetField(_controller, "_context", context);
            TestSupport.SetField(_controller, "_sunSystemsInstance", _instance);
            _instance.ActivateMenuScreenModel();
            _instance.IsMenuActive = true;
            _instance.CurrentBackendSystem = "SS";
            new ScreenNavigationNode(_controller, context.NavigationContext.AddGroup(), null);
            Sun4SystemCodeMapper.LoadSystemCodes();
            _handler = new SunSystems4KeyHandler(_controller);
        }

        [TearDown]
        public void TearDown()
        {
            Marshal.FreeHGlobal(_param);
            Marshal.FreeHGlobal(_data);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The next code the menu's selection field accepts (blocks until one is queued).
        /// </summary>
        private string AcceptSelection()
        {
            TestSupport.Blank(_param, 5000);
            TestSupport.Blank(_data, 160);
            FieldScreenHandlerParameters field = new FieldScreenHandlerParameters(_param);
            field.FieldNumber = 80;
            ScreenHandlerData data = new ScreenHandlerData(_data, Encoding.Default);
            _instance.ActiveScreenModel.Accept(field, data);
            return data.Data.Trim();
        }

        /// <summary>
        /// A 4-character code is a system and a function; the system is sent first unless it is
        /// the current one. Shorter codes are sent whole.
        /// </summary>
        [Timeout(10000)]
        [TestCase("FNLQ", new string[] { "FN", "LQ" })]
        [TestCase("SSDE", new string[] { "DE" })]
        [TestCase("ZZ", new string[] { "ZZ" })]
        public void TypedCodeIsQueuedForTheSelectionField(string typed, string[] sent)
        {
            _instance.Execute(new Uri(_handler.BuildMenuItem(typed).Url));
            List<string> accepted = new List<string>();
            foreach (string code in sent)
            {
                accepted.Add(AcceptSelection());
            }
            CollectionAssert.AreEqual(sent, accepted);
        }

        /// <summary>
        /// With no macro running, Esc and Enter after "<" are left to the search box. While a
        /// macro runs, Esc pauses it and a second Esc ends it.
        /// </summary>
        [Test]
        public void EscapePausesThenEndsARunningMacroOnly()
        {
            KeyEventArgs esc = new KeyEventArgs(Keys.Escape);
            _handler.Handle(esc);
            _handler.Input = "<";
            KeyEventArgs enter = new KeyEventArgs(Keys.Enter);
            _handler.Handle(enter);
            Assert.IsFalse(esc.Handled || enter.Handled);
            Assert.AreEqual("<", _handler.Input);

            Macro macro = new Macro("T");
            macro.AddLine("DE");
            macro.IsRunning = true;
            MacroManager macros = _controller.MacroManager;
            macros.ActiveMacro = macro;
            esc = new KeyEventArgs(Keys.Escape);
            _handler.Handle(esc);
            Assert.IsTrue(esc.Handled);
            Assert.IsTrue(macros.IsMacroRunning && macros.IsMacroPaused);
            esc = new KeyEventArgs(Keys.Escape);
            _handler.Handle(esc);
            Assert.IsTrue(esc.Handled);
            Assert.IsFalse(macros.IsMacroRunning);
        }
    }
}
