using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// The engine's windows print (WP records) gathered into pages for the print dialog.
    /// </summary>
    [TestFixture]
    public class WindowsPrint_Test
    {
        /// <summary>
        /// Keeps the work sent to the UI thread (the print dialog) instead of running it.
        /// </summary>
        private class CapturingContext : SynchronizationContext
        {
            public readonly List<SendOrPostCallback> Sent = new List<SendOrPostCallback>();

            public override void Send(SendOrPostCallback d, object state)
            {
                Sent.Add(d);
            }
        }

        private string _dir;
        private CapturingContext _ui;
        private WindowsPrint _print;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("wp");
            SunSystems4Controller controller = TestSupport.PreInitialize(TestSupport.NewContext(_dir));
            _ui = new CapturingContext();
            TestSupport.SetField(controller, "_uiSyncContext", _ui);
            _print = new SunSystemsInstance(controller, "V").WindowsPrint;
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The records of a two-page report (page length, lines from line 3, "/" page break) end
        /// with the printer record (0,0), which opens the print dialog with the page range preset
        /// to all pages; without a page length a page has 66 lines.
        /// </summary>
        [TestCase("20", 20)]
        [TestCase("", 66)]
        public void PrinterRecordOpensTheDialogWithAllPages(string pageLength, int linesPerPage)
        {
            _print.AppendText(1, 1, pageLength);
            _print.AppendText(3, 1, "Ledger report");
            _print.AppendText(4, 1, "1000    Opening balance");
            _print.AppendText(5, 1, "/");
            _print.AppendText(6, 1, "Ledger total");
            Assert.IsEmpty(_ui.Sent);
            _print.AppendText(0, 0, "");

            Assert.AreEqual(1, _ui.Sent.Count);
            PrintService service = (PrintService)_ui.Sent[0].Target;
            IList<string> pages = TestSupport.GetField<IList<string>>(service, "_pagesToPrint");
            Assert.AreEqual(2, pages.Count);
            CollectionAssert.AreEqual(new[] { "Ledger report", "1000    Opening balance" },
                pages[0].Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.AreEqual("Ledger total", pages[1].Trim());
            PrinterSettings settings = TestSupport.GetField<PrintDocument>(service, "_docToPrint").PrinterSettings;
            Assert.AreEqual(1, settings.FromPage);
            Assert.AreEqual(2, settings.ToPage);
            Assert.AreEqual(2, settings.MaximumPage);
            Assert.AreEqual(linesPerPage, TestSupport.GetField<int>(service, "_linesPerPage"));
        }

        /// <summary>
        /// A report of one line prints that line; a block skipped between its pieces is a blank of
        /// 160 characters between them.
        /// </summary>
        [Test]
        public void OneLineReportKeepsItsLineAndColumns()
        {
            _print.AppendText(1, 1, "20");
            _print.AppendText(3, 1, "Account");
            _print.AppendText(3, 3, "Balance");
            _print.AppendText(0, 0, "");

            PrintService service = (PrintService)_ui.Sent[0].Target;
            IList<string> pages = TestSupport.GetField<IList<string>>(service, "_pagesToPrint");
            Assert.AreEqual(1, pages.Count);
            Assert.AreEqual("Account" + new string(' ', 160) + "Balance", pages[0].TrimEnd());
        }
    }
}
