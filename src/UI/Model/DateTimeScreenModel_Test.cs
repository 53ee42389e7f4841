using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI.Model
{
    /// <summary>
    /// The logon date screen (SG01): the accept of field 1 asks for the date in the logon date
    /// dialog, in the database's date format.
    /// </summary>
    [TestFixture]
    public class DateTimeScreenModel_Test
    {
        private string _dir;
        private MainFrame _frame;
        private SunSystemsInstance _instance;
        private IntPtr _param, _data;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("date");
            Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(_dir);
            SunSystems4Controller controller = TestSupport.PreInitialize(context);
            _frame = new MainFrame(context);
            TestSupport.SetField(controller, "_context", context);
            _instance = new SunSystemsInstance(controller, "V");
            TestSupport.SetField(controller, "_sunSystemsInstance", _instance);
            TestSupport.SetField(controller, "_userPreference", new UserPreference());
            TestSupport.SetField(controller, "_uiSyncContext", new SynchronizationContext());
            SunSystems4Settings.DB_DATE_FORMAT.ValueObject = "dd/MM/yyyy";
            SunSystems4Settings.DATE_SEPARATOR.ValueObject = "/";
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

        /// <summary>
        /// Closes every logon date dialog that opens with the given result and counts them.
        /// </summary>
        private static List<LogonDateDialog> AnswerDialogs(DialogResult result, Func<bool> done)
        {
            List<LogonDateDialog> shown = new List<LogonDateDialog>();
            Thread answering = new Thread(() =>
            {
                while (!done())
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        LogonDateDialog dialog = form as LogonDateDialog;
                        if (dialog != null && dialog.Visible && dialog.IsHandleCreated && !shown.Contains(dialog))
                        {
                            shown.Add(dialog);
                            dialog.BeginInvoke((MethodInvoker)delegate { dialog.DialogResult = result; });
                        }
                    }
                    Thread.Sleep(25);
                }
            });
            answering.IsBackground = true;
            answering.Start();
            return shown;
        }

        /// <summary>
        /// After message 68 (the engine refused the date) the accept of field 1 asks once more in
        /// the dialog: OK sends the date shown (a date not valid is replaced by today's) and goes
        /// on to field 2; Cancel sends "!" and stays on field 1.
        /// </summary>
        [TestCase(DialogResult.OK, " ", 2)]
        [TestCase(DialogResult.Cancel, "!", 1)]
        public void AcceptAfterMessage68AsksForTheDateOnce(DialogResult answer, string status, int nextField)
        {
            TestSupport.SetField(_instance, "_lastMessageNum", 68);
            FieldScreenHandlerParameters field = new FieldScreenHandlerParameters(_param);
            field.FieldNumber = 1;
            ScreenHandlerData data = new ScreenHandlerData(_data, Encoding.Default);
            data.Data = "31/02/2026";

            bool accepted = false;
            List<LogonDateDialog> shown = AnswerDialogs(answer, () => accepted);
            try
            {
                new DateTimeScreenModel(_instance).Accept(field, data);
            }
            finally
            {
                accepted = true;
            }

            Assert.AreEqual(1, shown.Count);
            Assert.AreEqual(status, Marshal.PtrToStringAnsi(_param + 4110, 1));
            Assert.AreEqual(nextField, field.FieldNumber);
            if (answer == DialogResult.OK)
            {
                Assert.AreEqual(DateTime.Now.ToString("dd/MM/yyyy"), data.Data.Trim());
            }
        }
    }
}
