using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.Util.CommandLine;
using LansaRio.Security.Common;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.Model
{
    /// <summary>
    /// The host's start of the controller: sign-in (also by a command-line macro), the user
    /// check before the engine starts, and the exit request.
    /// </summary>
    [TestFixture]
    public class SunSystems4Controller_Test
    {
        private const string ROOT_MEMBER = "<member group=\"E0EDD07C-642F-4FDF-ADF1-7A394D66D6D3\" />";
        private string _dir;
        private Dorveren.SunSystems.App.ApplicationContext _context;
        private SunSystems4Controller _controller;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("ctl");
            File.WriteAllText(Path.Combine(_dir, "T.MDF"),
                "[AUTO]01 =\r\nOPERATOR\r\noperator\r\nDE\r\n\r\n[BADPW]01 =\r\nOPERATOR\r\nwrong\r\nDE\r\n\r\n[STAR]01 =\r\n*\r\n*\r\nRP\r\n");
            _controller = new SunSystems4Controller();
            // The install directory is the host program's folder; here it is the temporary one.
            TestSupport.SetField(_controller, "_installDir", _dir);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_dir, true);
        }

        private void PreInitialize(params string[] args)
        {
            _context = TestSupport.NewContext(_dir);
            CommandLine commandLine = new CommandLine();
            _controller.AddCommandLineArguments(commandLine);
            commandLine.Parse(args);
            Assert.IsTrue(_controller.PreInitialize(_context));
        }

        /// <summary>
        /// The macro's first two lines sign in ("*" twice skips the sign-in) and the macro goes on
        /// after them; lines that fail to sign in leave the user to the sign-in dialog and the
        /// macro at its start. An unknown macro is not started.
        /// </summary>
        [TestCase("AUTO", "OPERATOR", "DE")]
        [TestCase("BADPW", null, "OPERATOR")]
        [TestCase("STAR", null, "RP")]
        [TestCase("NOSUCH", null, null)]
        public void CommandLineMacroSignsInWithItsFirstTwoLines(string name, string user, string nextLine)
        {
            PreInitialize("T.MDF,I," + name);
            Assert.AreEqual(user, _context.User == null ? null : _context.User.UserName);
            Assert.AreEqual(nextLine, _controller.MacroManager.ActiveMacro == null ? null : _controller.MacroManager.ActiveMacro.CurrentLine);
        }

        /// <summary>
        /// A signed-in user who is not a direct member of the program's users group is refused
        /// before the engine is started.
        /// </summary>
        [Test]
        public void InitializeRefusesAUserOutsideTheProgramsGroup()
        {
            string users = Path.Combine(_dir, "users.xml");
            string text = File.ReadAllText(users);
            int first = text.IndexOf(ROOT_MEMBER);
            File.WriteAllText(users, text.Remove(first, ROOT_MEMBER.Length));
            PreInitialize();
            Assert.IsTrue(_context.SecurityPool.Authenticate("OPERATOR", "operator"));
            Assert.Throws<InsufficientPermissionException>(delegate { _controller.Initialize(_context); });
            Assert.IsNull(_controller.SunSystemsInstance);
        }

        /// <summary>
        /// The host's start with the engine stand-in (its data in the build output): sign-in,
        /// Initialize, the frame and its first group. Once the engine waits in the menu,
        /// whenShown runs; the frame runs until it closes.
        /// </summary>
        private void Start(string user, string password, Action<MainFrame> whenShown)
        {
            PreInitialize();
            TestSupport.SetField(_controller, "_installDir", AppDomain.CurrentDomain.BaseDirectory);
            _context.Controller = _controller;
            Assert.IsTrue(_context.SecurityPool.Authenticate(user, password));
            Assert.IsTrue(_controller.Initialize(_context));
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            MainFrame frame = new MainFrame(_context);
            _controller.OnFrameCreated(frame);
            _controller.AmendBaseActionModel(frame.BaseActionModel);
            NavigationGroup group = _context.NavigationContext.AddGroup();
            _controller.InitializeNavGroup(group);
            _context.NavigationContext.ActivateGroup(group);
            frame.FormClosing += delegate(object sender, FormClosingEventArgs e) { e.Cancel = !_controller.IsOkToExit(); };
            frame.Shown += delegate
            {
                // The engine's first menu waits on its function field.
                while (_controller.SunSystemsInstance.AcceptField != 80)
                {
                    Application.DoEvents();
                }
                whenShown(frame);
            };
            Application.Run(frame);
        }

        /// <summary>
        /// A super user without a default database signs in, the engine starts with the
        /// three-space database code, and the frame closes.
        /// </summary>
        [Test]
        public void SuperUserWithoutDefaultDatabaseStartsTheEngine()
        {
            string database = null;
            Start("ADMIN", "admin", delegate(MainFrame frame)
            {
                database = SunSystems4Settings.DATABASE_CODE.ValueString;
                frame.Close();
            });
            Assert.AreEqual("   ", database);
            Assert.AreEqual(ClosedownState.Closed, _controller.SunSystemsInstance.ClosedownState);
        }

        /// <summary>
        /// Switching operator buttons off in the preferences removes the bar at once.
        /// </summary>
        [Test]
        public void OperatorButtonsSwitchedOffRemoveTheBarAtOnce()
        {
            bool shown = false, visible = true;
            Start("ADMIN", "admin", delegate(MainFrame frame)
            {
                // The bar as the engine's "2" shows it with the switch on.
                _controller.UserPreference.OperatorButtons = true;
                _controller.OperatorButtonManager.ResetToolbar(true);
                Application.DoEvents();
                ActionModelToolbar bar = frame.BaseActionModel.GetToolbar(OperatorButtonManager.OPERATOR_BUTTON_TOOLBAR);
                shown = bar.Visible;
                _controller.UserPreference.OperatorButtons = false;
                Application.DoEvents();
                visible = bar.Visible;
                frame.Close();
            });
            Assert.IsTrue(shown);
            Assert.IsFalse(visible);
        }

        /// <summary>
        /// With a function open at its action field, an exit request closes only the function and
        /// the frame stays open.
        /// </summary>
        [Test]
        public void ExitWithAFunctionOpenClosesOnlyTheFunction()
        {
            PreInitialize();
            SunSystemsInstance instance = new SunSystemsInstance(_controller, "V");
            TestSupport.SetField(_controller, "_sunSystemsInstance", instance);
            // The engine has opened and waits on the function's action field (80).
            TestSupport.SetField(instance, "_closedownState", ClosedownState.Open);
            TestSupport.SetField(instance, "_acceptField", 80);
            instance.ActivateMenuScreenModel();
            instance.IsMenuActive = false;
            SunSystemsInstance.IsActionInProgress = false;
            ScreenNavigationNode node = new ScreenNavigationNode(_controller, _context.NavigationContext.AddGroup(), null);

            Assert.IsFalse(_controller.IsOkToExit());
            Assert.AreEqual(ClosedownState.CloseFunction, instance.ClosedownState);
            Assert.IsTrue(node.IsClosing);
        }
    }
}
