using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// The report view of the engine's VR records: lines, pages, and finding a text.
    /// </summary>
    [TestFixture]
    public class ViewReport_Test
    {
        private string _dir;
        private MainFrame _frame;
        private SunSystemsInstance _instance;
        private IntPtr _param, _data;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("vr");
            Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(_dir);
            SunSystems4Controller controller = TestSupport.PreInitialize(context);
            _frame = new MainFrame(context);
            TestSupport.SetField(controller, "_context", context);
            _instance = new SunSystemsInstance(controller, "V");
            TestSupport.SetField(controller, "_sunSystemsInstance", _instance);
            _param = TestSupport.Blanks(5000);
            _data = TestSupport.Blanks(160);
        }

        [TearDown]
        public void TearDown()
        {
            Marshal.FreeHGlobal(_param);
            Marshal.FreeHGlobal(_data);
            _frame.Dispose();
            Directory.Delete(_dir, true);
        }

        private static void Write(IntPtr block, int offset, string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                Marshal.WriteByte(block, offset + i, (byte)text[i]);
            }
        }

        /// <summary>
        /// One VR record as the engine sends it: line and block number, 160 bytes of text, and
        /// the report action keys of the session.
        /// </summary>
        private ScreenHandlerReportParams Record(int line, int block, string text)
        {
            Write(_param, 0, new string(' ', 5000));
            Write(_param, 3294, "C ");
            Write(_param, 3326, "F ");
            Write(_param, 3382, "P ");
            Write(_param, 3520, "G ");
            Write(_param, 4100, line.ToString("000000000") + block);
            Write(_data, 0, text.PadRight(160));
            return new ScreenHandlerReportParams(_param);
        }

        private ScreenHandlerData Data()
        {
            return new ScreenHandlerData(_data, Encoding.Default);
        }

        private ViewReport Open(Form form)
        {
            ViewReport view = new ViewReport();
            view.Size = new Size(600, 200);
            form.Controls.Add(view);
            form.Show();
            view.Initialize(_instance.InteractiveScreenModel, Record(1, 1, "/66"), new Font(FontFamily.GenericMonospace, 9));
            return view;
        }

        /// <summary>
        /// Sends a report as the engine does: the page length, one record a line ("/" ends a
        /// page), the default printer; then waits until the view has taken it all.
        /// </summary>
        private void Send(ViewReport view, params string[] texts)
        {
            view.InsertToQueue(Record(1, 1, "/66"), Data());
            for (int i = 0; i < texts.Length; i++)
            {
                view.InsertToQueue(Record(2 + i, 1, texts[i]), Data());
            }
            view.InsertToQueue(Record(0, 0, "Default printer"), Data());
            for (int i = 0; i < 400 && view.DefaultPrinter == null; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Find from the top scrolls a match that lies below the rows in view to the top of the
        /// view and selects it; a match on the first row below the view counts as out of view.
        /// </summary>
        [Test]
        public void FindScrollsToAMatchBelowTheView()
        {
            using (Form form = new Form())
            {
                ViewReport view = Open(form);
                int rows = TestSupport.GetField<int>(view, "_lineCaptivity");
                Assert.Greater(rows, 1);

                string[] texts = new string[rows + 5];
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i] = i == rows ? "Target line" : "Line " + i;
                }
                Send(view, texts);
                Assert.AreEqual(rows + 5, TestSupport.GetField<List<string>>(view, "_lines").Count);

                view.SearchText("Target", true, false, true);
                Assert.AreEqual(rows, TestSupport.GetField<VScrollBar>(view, "_vScrollBar").Value);
                Assert.AreEqual("Target", TestSupport.GetField<TextBox>(view, "_contentsDisplay").SelectedText);
                view.PerformClose();
            }
        }

        /// <summary>
        /// Page Down shows the next page at the top of the view, also when the view was scrolled
        /// into the middle of a page.
        /// </summary>
        [Test]
        public void PageDownGoesToTheNextPage()
        {
            using (Form form = new Form())
            {
                ViewReport view = Open(form);
                Send(view, "Page 1 a", "Page 1 b", "/", "Page 2 a", "Page 2 b", "/", "Page 3 a", "Page 3 b");
                VScrollBar bar = TestSupport.GetField<VScrollBar>(view, "_vScrollBar");
                TextBox display = TestSupport.GetField<TextBox>(view, "_contentsDisplay");
                MethodInfo onKeyDown = typeof(ViewReport).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new Type[] { typeof(object), typeof(KeyEventArgs) }, null);
                foreach (int top in new int[] { 0, 1 })
                {
                    bar.Value = top;
                    onKeyDown.Invoke(view, new object[] { display, new KeyEventArgs(Keys.Next) });
                    StringAssert.StartsWith("Page 2 a", display.Text.TrimStart(), "from line " + top);
                }
                view.PerformClose();
            }
        }
    }
}
