using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.UI.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.App.Resources
{
    /// <summary>
    /// Hint records (H) of the engine's templates, read through the engine's template call.
    /// </summary>
    [TestFixture]
    public class Template_Test
    {
        private static void SetStatic(string name, object value)
        {
            typeof(HintErrorReporter).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        private static string Text(Form form, string name)
        {
            return ((TextBox)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text;
        }

        /// <summary>
        /// With hint error reports on (registry HintErrorReport &gt; 0), a field hint naming a
        /// combo box that no C record supplies opens the hint error dialog (template, field,
        /// conflict) and is ignored; a hint whose combo box is supplied gives the field its
        /// choices without a report.
        /// </summary>
        [TestCase("SSHM01", 4, "Invalid ComboBox reference 'ZZZZ'", 0)]
        [TestCase("FNJE01", 5, null, 2)]
        public void FieldHintsNeedTheirComboBoxContent(string name, int fieldNumber, string conflict, int choices)
        {
            string dir = TestSupport.NewFolder("hint");
            string cwd = Environment.CurrentDirectory;
            object controllerBefore = typeof(HintErrorReporter).GetField("_controller", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            List<string[]> reports = new List<string[]>();
            // A closed modal dialog may stay in OpenForms for a moment; each is answered once.
            List<Form> answered = new List<Form>();
            bool loaded = false;
            Thread answering = new Thread(() =>
            {
                while (!loaded)
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        HintErrorDialog dialog = form as HintErrorDialog;
                        if (dialog != null && dialog.Visible && dialog.IsHandleCreated && !answered.Contains(dialog))
                        {
                            answered.Add(dialog);
                            dialog.Invoke((MethodInvoker)delegate
                            {
                                reports.Add(new[] { Text(dialog, "_tempIdTextBox"), Text(dialog, "_fieldNoTextBox"), Text(dialog, "_conflictTextBox") });
                                dialog.Close();
                            });
                        }
                    }
                    Thread.Sleep(25);
                }
            });
            answering.IsBackground = true;
            try
            {
                SunSystems4Controller controller = TestSupport.PreInitialize(TestSupport.NewContext(dir));
                // The engine reads its templates from the install folder, the program's working
                // directory.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                SetStatic("_isDebug", true);
                SetStatic("_controller", null);
                answering.Start();

                Template template = new Template(controller.SunSystemsFiles, name, "01", Encoding.Default);

                FieldParameters field;
                Assert.IsTrue(template.GetWindowContents(0).TryGetFieldParams(fieldNumber, out field));
                Assert.AreEqual(choices, field.ComboChoices == null ? 0 : field.ComboChoices.Count);
                if (conflict == null)
                {
                    Assert.IsEmpty(reports);
                }
                else
                {
                    Assert.AreEqual(1, reports.Count);
                    CollectionAssert.AreEqual(new[] { name, fieldNumber.ToString(), conflict }, reports[0]);
                }
            }
            finally
            {
                loaded = true;
                Environment.CurrentDirectory = cwd;
                SetStatic("_isDebug", false);
                SetStatic("_controller", controllerBefore);
                Directory.Delete(dir, true);
            }
        }
    }
}
