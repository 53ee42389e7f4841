using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Hold messages of the engine (V) shown in the SunSystems dialog, and the answer that goes
    /// back to the engine.
    /// </summary>
    [TestFixture]
    public class MessageReporter_Test
    {
        private string _dir;
        private MainFrame _frame;
        private SunSystems4Controller _controller;
        private SunSystemsInstance _instance;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("msg");
            Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(_dir);
            _controller = TestSupport.PreInitialize(context);
            _frame = new MainFrame(context);
            TestSupport.SetField(_controller, "_context", context);
            _instance = new SunSystemsInstance(_controller, "V");
            TestSupport.SetField(_controller, "_sunSystemsInstance", _instance);
            TestSupport.SetField(_controller, "_userPreference", new UserPreference());
            // Send runs on the calling thread, Post on a pool thread.
            TestSupport.SetField(_controller, "_uiSyncContext", new SynchronizationContext());
        }

        [TearDown]
        public void TearDown()
        {
            _frame.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Answers the next message dialog that opens: a typed character, or a click on the
        /// button with the given text.
        /// </summary>
        private static Thread AnswerDialog(string answer)
        {
            Thread answering = new Thread(() =>
            {
                for (int i = 0; i < 400; i++)
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        Sun4MessageDialog dialog = form as Sun4MessageDialog;
                        if (dialog != null && dialog.Visible && dialog.IsHandleCreated)
                        {
                            dialog.BeginInvoke((MethodInvoker)delegate { Answer(dialog, answer); });
                            return;
                        }
                    }
                    Thread.Sleep(25);
                }
            });
            answering.IsBackground = true;
            answering.Start();
            return answering;
        }

        private static void Answer(Sun4MessageDialog dialog, string answer)
        {
            Button button = FindButton(dialog, answer);
            if (button != null)
            {
                button.PerformClick();
                return;
            }
            typeof(Sun4MessageDialog).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { typeof(object), typeof(KeyPressEventArgs) }, null)
                .Invoke(dialog, new object[] { dialog, new KeyPressEventArgs(answer[0]) });
        }

        private static Button FindButton(Control parent, string text)
        {
            foreach (Control child in parent.Controls)
            {
                Button button = child as Button;
                if (button != null && button.Text.Replace("&", "") == text)
                {
                    return button;
                }
                button = FindButton(child, text);
                if (button != null)
                {
                    return button;
                }
            }
            return null;
        }

        /// <summary>
        /// A Yes/No hold message returns the button's response letter, a typed character (in
        /// upper case) for the engine to check, and Esc as "!".
        /// </summary>
        [TestCase("No", "N")]
        [TestCase("x", "X")]
        [TestCase("\u001b", "!")]
        public void HoldMessageReturnsTheButtonOrTheTypedKey(string answer, string status)
        {
            AnswerDialog(answer);
            Assert.AreEqual(status, _instance.ShowMessageDialog("Continue?", Sun4MessageDialog.WarningSeverity,
                Sun4MessageDialog.YesNoResponseButton, Sun4MessageDialog.HOLD_TYPE));
        }

        /// <summary>
        /// A macro line "&lt;&lt;" at a message pauses the macro and the user answers the dialog;
        /// the answer goes back to the engine.
        /// </summary>
        [Test]
        public void MacroPauseAtAMessageLetsTheUserAnswer()
        {
            Macro macro = new Macro("PAUSE");
            macro.AddLine("<<");
            macro.AddLine("M");
            _controller.MacroManager.ActiveMacro = macro;
            macro.IsRunning = true;

            string status = null;
            Thread engine = new Thread(() => status = _instance.ShowMessageDialog("Continue?",
                Sun4MessageDialog.WarningSeverity, Sun4MessageDialog.YesNoResponseButton, Sun4MessageDialog.HOLD_TYPE));
            engine.IsBackground = true;
            engine.Start();
            AnswerDialog("No");
            Assert.IsTrue(engine.Join(10000), "the engine thread still waits for the dialog");
            Assert.AreEqual("N", status);
            Assert.IsTrue(macro.IsPaused);
        }
    }
}
