using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI.Calculator
{
    /// <summary>
    /// The shared calculator opened from a field and replayed from macro lines. The controller is
    /// a singleton, so each test leaves it in the start state with empty memory and its delegates
    /// as found.
    /// </summary>
    [TestFixture]
    public class CalculatorForm_Test
    {
        private CalculatorController _controller;
        private ExitDelegate _exit;
        private CopyOutDelegate _copyOut;
        private SynchronizationContext _uiContext;

        [SetUp]
        public void SetUp()
        {
            _controller = CalculatorController.GetInstance();
            _exit = _controller.ExitAction;
            _copyOut = _controller.CopyOutAction;
            _uiContext = _controller.UISyncContext;
        }

        [TearDown]
        public void TearDown()
        {
            _controller.ExitAction = _exit;
            _controller.CopyOutAction = _copyOut;
            _controller.UISyncContext = _uiContext;
            _controller.SetMode(false);
            _controller.Handle("C");
            _controller.Handle("MC");
        }

        /// <summary>
        /// Shift+F8 seeds the calculator with the field's number; the result copied out (F3)
        /// lands in the field, the calculator closes with the exit code "." sent once, and the
        /// window it was opened over takes input again.
        /// </summary>
        [Test]
        public void ResultIsCopiedIntoTheFieldAndTheWindowTakesInputAgain()
        {
            Form owner = new Form();
            TextBox field = new TextBox();
            field.Text = "200";
            owner.Controls.Add(field);
            List<string> sent = new List<string>();
            RecordMacroDelegate record = sent.Add;
            CalcShownDelegate shown = null;
            bool isOwnerEnabled = false;
            shown = delegate
            {
                owner.BeginInvoke(new MethodInvoker(delegate
                {
                    foreach (string key in new[] { "+", "1", "0", "%", "=" })
                    {
                        _controller.Handle(key);
                    }
                    _controller.CopyResultOut();
                    owner.BeginInvoke(new MethodInvoker(delegate
                    {
                        isOwnerEnabled = owner.Enabled && field.Enabled && owner.CanFocus;
                        owner.Close();
                    }));
                }));
            };
            owner.Shown += delegate
            {
                _controller.UISyncContext = new WindowsFormsSynchronizationContext();
                _controller.ShowCalculator(field, true);
            };
            _controller.SendMacroContent += record;
            _controller.CalcShown += shown;
            try
            {
                owner.ShowDialog();
            }
            finally
            {
                _controller.SendMacroContent -= record;
                _controller.CalcShown -= shown;
                owner.Dispose();
            }

            Assert.AreEqual("220", field.Text);
            Assert.IsTrue(isOwnerEnabled);
            Assert.AreEqual("@", sent[0]);
            Assert.AreEqual(".", sent[sent.Count - 1]);
            Assert.AreEqual(1, sent.FindAll(s => s == ".").Count);
        }

        /// <summary>
        /// A replayed "10%" line after "50" and "+" adds ten percent of 50.
        /// </summary>
        [Test]
        public void ReplayedPercentLineTakesThatPercentOfTheFirstNumber()
        {
            _controller.SetMode(true);
            _controller.Handle("50");
            _controller.Handle("+");
            _controller.Handle("10%");
            Assert.AreEqual("55", _controller.Calculator.OutputNum);
        }
    }
}
