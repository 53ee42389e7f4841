using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.CommandLine;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// Macros of the signed-in program: recording into STANDARD.MDF (seeded from the issued
    /// SSISSUE.MDF), the macro log and the macro list of template SSRU01.
    /// </summary>
    [TestFixture]
    public class MacroManager_Test
    {
        private const string PARM = "\r\n[PARM] =\r\nDE\r\n(ACCT)\r\nParam test\r\n(AMOUNT)\r\nN\r\n";
        private string _dir;
        private MainFrame _frame;
        private SunSystems4Controller _controller;
        private MacroManager _manager;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("macro");
            File.WriteAllText(Path.Combine(_dir, MacroFile.PREDEFINED_MACRO_FILE),
                File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MacroFile.PREDEFINED_MACRO_FILE)) + PARM);
            _controller = new SunSystems4Controller();
            TestSupport.SetField(_controller, "_installDir", _dir);
            Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(_dir);
            CommandLine commandLine = new CommandLine();
            _controller.AddCommandLineArguments(commandLine);
            commandLine.Parse(new string[0]);
            Assert.IsTrue(_controller.PreInitialize(context));
            _frame = new MainFrame(context);
            // As Initialize sets it.
            TestSupport.SetField(_controller, "_context", context);
            TestSupport.SetField(_controller, "_sunSystemsInstance", new SunSystemsInstance(_controller, "V"));
            _manager = _controller.MacroManager;
            Assert.IsTrue(_manager.LoadMacroFile());
        }

        [TearDown]
        public void TearDown()
        {
            _frame.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The recorded lines are appended as a "[NAME] =" block to STANDARD.MDF, which starts as
        /// a copy of SSISSUE.MDF; the value typed for a parameter is not kept, and the macro is
        /// read back with its parameter.
        /// </summary>
        [Test]
        public void RecordingIsAppendedToTheStandardFileSeededFromTheIssuedOne()
        {
            _manager.StartRecording("REC");
            _manager.RecordMacroCommand("DE");
            _manager.RecordMacroCommand("1000 ");
            _manager.ActiveMacro.AddParameter("(amount)");
            _manager.RecordMacroCommand("12.50");
            _manager.RecordMacroCommand("N");
            _manager.EndRecording();

            string[] issued = File.ReadAllLines(Path.Combine(_dir, MacroFile.PREDEFINED_MACRO_FILE));
            string[] lines = File.ReadAllLines(Path.Combine(_dir, MacroFile.STANDARD_MACRO_FILE));
            CollectionAssert.AreEqual(issued, lines.Take(issued.Length));
            CollectionAssert.AreEqual(new[] { "", "[REC] =", "DE", "1000", "(AMOUNT)", "N" }, lines.Skip(issued.Length));
            Assert.AreEqual("Macro \"REC\" recorded.", _frame.StatusBar.Items[0].Text);
            Assert.IsNull(_manager.ActiveMacro);
            CollectionAssert.AreEqual(new[] { "AMOUNT" }, _manager.GetMacro("rec").GetParamList());
        }

        /// <summary>
        /// With logging on, the run's commands (parameters filled in) and messages go to
        /// "&lt;macro&gt;.Lnn", numbered one above the highest log there; the file is written
        /// when the run ends, which also turns logging off.
        /// </summary>
        [Test]
        public void LogIsNumberedAfterTheHighestAndWrittenWhenTheRunEnds()
        {
            File.WriteAllText(Path.Combine(_dir, "PARM.L01"), "");
            File.WriteAllText(Path.Combine(_dir, "PARM.L04"), "");
            Macro macro = _manager.GetMacro("PARM");
            macro.SetParams(new[] { "1200", "77.25" });
            macro.ResetLineIndex();
            macro.IsRunning = true;
            _manager.ActiveMacro = macro;
            _manager.IsLogging = true;
            _manager.InitializeMacroLog(_dir, macro);

            Assert.AreEqual("DE", _manager.GetFirstCommand());
            Assert.AreEqual("1200", _manager.GetNextCommandValue());
            _manager.ActiveLog.AddMessageLog("Save this entry?", "N");
            _manager.EndRunning();

            string[] lines = File.ReadAllLines(Path.Combine(_dir, "PARM.L05"));
            CollectionAssert.AreEqual(new[] { "000000PARM", "000001DE", "0000021200" }, lines.Take(3));
            StringAssert.StartsWith("Save this entry?", lines[3]);
            Assert.AreEqual(80, lines[3].Length);
            Assert.AreEqual('N', lines[3][79]);
            Assert.IsFalse(_manager.IsLogging);
            Assert.IsFalse(macro.IsRunning);
        }

        /// <summary>
        /// A macro whose line calls a macro the file lacks stops there, and the run ends.
        /// </summary>
        [Test]
        public void CallOfAnUnknownMacroEndsTheRun()
        {
            File.AppendAllText(Path.Combine(_dir, MacroFile.STANDARD_MACRO_FILE), "\r\n[CALLER] =\r\n[NOSUCH]\r\nDE\r\n");
            Assert.IsTrue(_manager.LoadMacroFile());
            _manager.RunMacro(_manager.GetMacro("CALLER"), 0);
            Assert.IsFalse(_manager.IsMacroRunning);
        }

        /// <summary>
        /// The macro list of template SSRU01 (F5 on field 4 or later) shows the macro names
        /// sorted; Enter takes the selected one, Escape leaves without a result.
        /// </summary>
        [Test]
        public void MacroListIsSortedAndEnterTakesTheSelectedName()
        {
            MethodInfo keyDown = typeof(MacroQueryForm).GetMethod("HandleGridKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            using (MacroQueryForm form = new MacroQueryForm())
            {
                form.Initialize(_controller.SunSystemsInstance);
                form.Show();
                DataGridView grid = TestSupport.GetField<DataGridView>(form, "_gridCtrl");
                Assert.AreEqual("AUTO,MACRO1,MACRO2,PARM",
                    string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value)));
                keyDown.Invoke(form, new object[] { grid, new KeyEventArgs(Keys.Escape) });
                Assert.IsNull(form.Result);
                Assert.AreNotEqual(DialogResult.OK, form.DialogResult);
            }
            using (MacroQueryForm form = new MacroQueryForm())
            {
                form.Initialize(_controller.SunSystemsInstance);
                form.Show();
                DataGridView grid = TestSupport.GetField<DataGridView>(form, "_gridCtrl");
                grid.CurrentCell = grid.Rows[1].Cells[0];
                keyDown.Invoke(form, new object[] { grid, new KeyEventArgs(Keys.Enter) });
                Assert.AreEqual("MACRO1", form.Result);
                Assert.AreEqual(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
