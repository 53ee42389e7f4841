/*
 * Exercises the Manage user preferences action against a real controller and main frame. SetUp
 * saves the current CategoryColums registry value, builds a context in a new folder and signs in,
 * then loads a UserPreference and puts context, user and preference into the controller's private
 * fields. The test queues a delegate on the frame that edits the open dialog and clicks OK, then
 * checks the event, the preference, the registry and users.xml. TearDown disposes the frame,
 * deletes the folder and puts the registry value back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.CommandLine;
using Microsoft.Win32;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.Actions
{
    /// <summary>
    /// Tools menu, Manage user preferences: the dialog edits a copy, and OK applies it to the
    /// program's preference and saves it.
    /// </summary>
    [TestFixture]
    public class ManageUserPreferenceAction_Test
    {
        /// <summary>
        /// This key is the current user's real settings key, so the test saves and restores the
        /// value it overwrites.
        /// </summary>
        private const string UI_SETTINGS = @"SOFTWARE\SunSystems\4.4\UISettings";
        private string _dir;
        /// <summary>
        /// Holds the CategoryColums value from before the test, or null when the key or the value
        /// did not exist; TearDown writes it back.
        /// </summary>
        private object _savedColumns;
        private MainFrame _frame;
        private SunSystems4Controller _controller;
        private UserPreference _preference;

        [SetUp]
        public void SetUp()
        {
            // OpenSubKey returns null when the key is missing, which is why the conditional is
            // needed.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(UI_SETTINGS))
            {
                _savedColumns = key == null ? null : key.GetValue("CategoryColums");
            }
            _dir = TestSupport.NewFolder("pref");
            Dorveren.SunSystems.App.ApplicationContext context = TestSupport.NewContext(_dir);
            _controller = new SunSystems4Controller();
            CommandLine commandLine = new CommandLine();
            _controller.AddCommandLineArguments(commandLine);
            commandLine.Parse(new string[0]);
            Assert.IsTrue(_controller.PreInitialize(context));
            Assert.IsTrue(context.SecurityPool.Authenticate("OPERATOR", "operator"));
            // As Initialize loads them for the signed-in user.
            SunSystemsUser user = new SunSystemsUser(context.User);
            _preference = new UserPreference();
            _preference.Load(user);
            // These private fields are set by reflection, so the action reads the same preference
            // object whose event and properties the test checks.
            SetField("_context", context);
            SetField("_sunSystemsUser", user);
            SetField("_userPreference", _preference);
            _frame = new MainFrame(context);
        }

        [TearDown]
        public void TearDown()
        {
            _frame.Dispose();
            Directory.Delete(_dir, true);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(UI_SETTINGS))
            {
                // A null means there was no value before the test, so the one the test wrote is
                // deleted; the false argument keeps an absent value from throwing.
                if (_savedColumns == null)
                {
                    key.DeleteValue("CategoryColums", false);
                }
                else
                {
                    // The value is written back as a DWord, the kind the test expects to read back
                    // as the int 2.
                    key.SetValue("CategoryColums", _savedColumns, RegistryValueKind.DWord);
                }
            }
        }

        private void SetField(string name, object value)
        {
            TestSupport.SetField(_controller, name, value);
        }

        /// <summary>
        /// The columns and operator buttons set in the dialog reach the program's preference at
        /// once (the menu follows CategoryColumnsChanged), and are saved: the columns to the
        /// registry, the operator buttons to the user's properties.
        /// </summary>
        [Test]
        public void PreferencesChangedInTheDialogApplyAtOnceAndAreSaved()
        {
            int columnsShown = 0;
            // The value is read when the event fires, so 2 shows the event was raised after the
            // new column count was already in the preference.
            _preference.CategoryColumnsChanged += delegate { columnsShown = _preference.CategoryColums; };
            // The delegate is declared before it is assigned so that it can queue itself again.
            MethodInvoker edit = null;
            edit = delegate
            {
                SunSystemsPreferenceDialog dialog = Application.OpenForms.OfType<SunSystemsPreferenceDialog>().FirstOrDefault();
                // The first run can come before the dialog exists or is visible; the delegate then
                // posts itself again until the dialog can be edited.
                if (dialog == null || !dialog.Visible)
                {
                    _frame.BeginInvoke(edit);
                    return;
                }
                TestSupport.GetField<NumericUpDown>(dialog, "_categoryColumnsCtrol").Value = 2;
                TestSupport.GetField<CheckBox>(dialog, "_operatorButtonsCtrol").Checked = false;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            // The delegate is queued on the frame and runs during Perform, while the dialog is
            // shown.
            _frame.BeginInvoke(edit);
            new ManageUserPreferenceAction(_controller, _frame).Perform();

            Assert.AreEqual(2, columnsShown);
            Assert.IsFalse(_preference.OperatorButtons);
            // IsDirty is false because saving the edited preference clears the pending change.
            Assert.IsFalse(_preference.IsDirty);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(UI_SETTINGS))
            {
                Assert.AreEqual(2, key.GetValue("CategoryColums"));
            }
            // The operator buttons setting is saved as a user property in users.xml, in the
            // context folder.
            StringAssert.Contains("name=\"sun4.nav.operatorButtons\" value=\"False\"", File.ReadAllText(Path.Combine(_dir, "users.xml")));
        }
    }
}
