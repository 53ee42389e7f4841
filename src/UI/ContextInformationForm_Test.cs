/*
 * Sets up a controller and engine instance over a new folder and shows three lines through the
 * logon date screen model as fields 18 to 20. It then sets the session's database, date, period
 * and ledger name and runs the Context info action. While that action runs, a background thread
 * polls the open forms for the info form, copies its list rows on the form's thread and closes the
 * form with F9. The assertions then check the copied rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Actions;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// The toolbar's Context info: a list of the session's settings, some of them shown by the
    /// engine on the logon date screen.
    /// </summary>
    [TestFixture]
    public class ContextInformationForm_Test
    {
        /// <summary>
        /// The list shows date, period and database from the session, and version, registered
        /// usage and the serial number (the last word of field 20) from the logon date screen;
        /// F9 closes it.
        /// </summary>
        [Test]
        public void ContextInfoListsTheSessionAndTheLogonScreenValues()
        {
            // The two unmanaged buffers are filled with blanks (5000 bytes for parameters, 160 for
            // field text) and are freed in the finally block along with the folder.
            string dir = TestSupport.NewFolder("ctx");
            IntPtr param = TestSupport.Blanks(5000);
            IntPtr data = TestSupport.Blanks(160);
            try
            {
                SunSystems4Controller controller = TestSupport.PreInitialize(TestSupport.NewContext(dir));
                SunSystemsInstance instance = new SunSystemsInstance(controller, "V");
                // The instance is stored in the controller's private field by reflection, so the
                // controller holds this instance.
                TestSupport.SetField(controller, "_sunSystemsInstance", instance);

                // The logon date screen displays fields 18 to 20.
                DateTimeScreenModel logonScreen = new DateTimeScreenModel(instance);
                FieldScreenHandlerParameters field = new FieldScreenHandlerParameters(param);
                ScreenHandlerData text = new ScreenHandlerData(data, Encoding.Default);
                string[] shown = { "Version 4.4", "Registered usage: 5 operators", "Serial No 440001" };
                for (int i = 0; i < shown.Length; i++)
                {
                    // The loop index maps the three texts to fields 18, 19 and 20 in order.
                    field.FieldNumber = 18 + i;
                    // Each text is written into a cleared buffer, so no part of an earlier field's
                    // text stays behind.
                    text.ClearData();
                    text.Data = shown[i];
                    logonScreen.Display(field, text);
                }
                SunSystems4Settings.DATABASE_CODE.ValueObject = "DB1";
                SunSystems4Settings.CURRENT_DATE.ValueObject = "14/12/2026";
                SunSystems4Settings.SYSTEM_PERIOD.ValueObject = "2026/012";
                // The ledger name becomes a row of its own: the check below looks it up by this
                // text and expects an empty value.
                SunSystems4Settings.LEDGER_NAME.ValueObject = "Stand-in ledger one";

                Dictionary<string, string> rows = new Dictionary<string, string>();
                Thread reading = new Thread(() =>
                {
                    // The thread polls up to 400 times at 25 ms, which gives the form about ten
                    // seconds to appear and fill.
                    for (int i = 0; i < 400; i++)
                    {
                        foreach (Form form in Application.OpenForms)
                        {
                            ContextInformationForm info = form as ContextInformationForm;
                            if (info != null && info.Visible && info.IsHandleCreated)
                            {
                                bool read = false;
                                // Invoke runs the delegate on the form's UI thread and waits for
                                // it, so the list is read where its controls live.
                                info.Invoke((MethodInvoker)delegate
                                {
                                    ListView list = TestSupport.GetField<ListView>(info, "_listView");
                                    foreach (ListViewItem item in list.Items)
                                    {
                                        rows[item.Text] = item.SubItems[1].Text;
                                    }
                                    // The list is read once it is filled down to its last row,
                                    // the registered usage.
                                    if (!rows.ContainsKey(Messages.ContextInformationForm_RegisteredUsage))
                                    {
                                        // This leaves only the delegate, and the outer loop polls
                                        // again until the registered usage row is there.
                                        return;
                                    }
                                    read = true;
                                    // 0x100 is the Windows key-down message; passing it with F9 to
                                    // the form's ProcessCmdKey is the key that closes the form.
                                    Message f9 = Message.Create(info.Handle, 0x100, (IntPtr)Keys.F9, IntPtr.Zero);
                                    typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)
                                        .Invoke(info, new object[] { f9, Keys.F9 });
                                });
                                // Invoke has finished the delegate by now, so this flag shows
                                // whether the list was read and F9 sent.
                                if (read)
                                {
                                    return;
                                }
                            }
                        }
                        Thread.Sleep(25);
                    }
                });
                // As a background thread it cannot keep the test process alive if the form never
                // appears.
                reading.IsBackground = true;
                reading.Start();

                new ContextInfoAction(null, controller).Perform();

                Assert.AreEqual("DB1", rows[Messages.ContextInformationForm_DatabaseCode]);
                Assert.AreEqual("14/12/2026", rows[Messages.ContextInformationForm_Date]);
                Assert.AreEqual("2026/012", rows[Messages.ContextInformationForm_CurrentPeriod]);
                Assert.AreEqual("", rows["Stand-in ledger one"]);
                Assert.AreEqual("Version 4.4", rows[Messages.ContextInformationForm_Version]);
                Assert.AreEqual("Registered usage: 5 operators", rows[Messages.ContextInformationForm_RegisteredUsage]);
                // The serial number row holds only the last word of field 20, so "Serial No
                // 440001" becomes "440001".
                Assert.AreEqual("440001", rows[Messages.ContextInformationForm_SerialNumber]);
            }
            finally
            {
                Marshal.FreeHGlobal(param);
                Marshal.FreeHGlobal(data);
                Directory.Delete(dir, true);
            }
        }
    }
}
