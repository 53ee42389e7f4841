/*
 * Reports UI hint errors in a modal dialog, but only when a registry setting turns reporting on.
 * Initialize stores the controller and reads that setting once, so no dialog appears until it has
 * run. ShowHintErrorDialog moves to the controller's UI synchronization context when a controller
 * is set. ShowHintError then builds the dialog, blanks the field number for labels and parents the
 * dialog to the main frame when one exists. The public string constants are message texts and
 * formats for callers.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.UI
{
    public class HintErrorReporter
    {
        /// <summary>
        /// Private constructor: every member is static, so no instance is needed.
        /// </summary>
        private HintErrorReporter()
        {
        }

        /// <summary>
        /// Set by Initialize. While null, dialogs open on the calling thread with no owner window.
        /// </summary>
        private static SunSystems4Controller _controller;

        /// <summary>
        /// Gate for all reporting. It stays false until Initialize finds a registry value above
        /// zero.
        /// </summary>
        private static bool _isDebug = false;

        private static readonly string REGISTRY_HINT_KEY_PATH = @"SOFTWARE\Dorveren\SunSystems\4.4\";
        private static readonly string REGISTRY_HINT_ERROR_REPORT = "HintErrorReport";
        private static readonly string REGISTRY_UISETTINGS = @"UISettings";

        /// <summary>
        /// Field number callers pass for a label hint; ShowHintError turns it into an empty field
        /// box.
        /// </summary>
        public static int LABEL_FIELD_NUM = -1;

        public const String INVAILD_FIELD_CONFLICT_MSG = "Invalid UI Field Hint";
        public const String INVALID_FIELD_DESC_FORMAT = "Hint : '{0}', field hint ignored";
        public const String INVALID_COMBOBOX_CONFLICT_FORMAT = "Invalid ComboBox reference '{0}'";
        public const String INVALID_COMBOBOX_DESC_FORMAT = "ComboBox content was not supplied for ComboBox reference {0}; hint ignored/control removed";
        public const String INVALID_CHECKBOX_CONFLICT_FORMAT = "Invalid CheckBox hint string '{0}'";
        public const String INVALID_CHECKBOX_DESC_MSG = "CheckBox hint has not supplied the required 2 return values; hint ignored/control removed";


        public const String INVALID_UI_TEXT_CONFLICT_MSG = "Invalid UI text string hint";
        public const String INVALID_UI_TEXT_DESC_FORMAT = "Hint detail: '{0}'";
        public const String INVALID_UI_TEXT_CONFLICT_FORMAT = "Erroneous existing text string co-ordinate '{0}'";
        public const String INVALID_UI_TEXT_VALUE_DESC_MSG = "The first byte of the specified text string is blank; UI Text string hint applied regardless";
        public const String INVALID_UI_TEXT_COORDINATE_DESC_MSG = "Co-ordinate does not match 1st byte of a text string/label; UI Text string hint ignored";

        public const String INVALID_SUPPLIED_VALUE_CONFLICT_FORMAT = "Invalid Code '{0}' supplied by application";
        public const String INVALID_SUPPLIED_COMBOBOX_DESC_FORMAT = "The code supplied is not recognised by ComboBox Reference {0}";
        public const String INVALID_SUPPLIED_CHECKBOX_DESC_FORMAT = "The value supplied does not match CheckBox state values '{0}' (checked) or '{1}' (unchecked)";

        private static readonly ISSLog log = new SSLog(typeof(HintErrorReporter));
        /// <summary>
        /// Initialize the HintErrorReporter class with a controller to be interacted with.
        /// </summary>
        /// <param name="controller"></param>
        public static void Initialize(SunSystems4Controller controller)
        {
            _controller = controller;
            // The default 0 fixes T as int, so only an integer registry value above zero enables
            // reporting. A missing or empty value, or one stored as a string, keeps it off.
            _isDebug = GetValueFromRegistry(REGISTRY_UISETTINGS, REGISTRY_HINT_ERROR_REPORT, 0) > 0;
        }

        /// <summary>
        /// Create and show a hint error dialog.
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="windowNum"></param>
        /// <param name="fieldNum"></param>
        /// <param name="conflict"></param>
        /// <param name="desc"></param>
        public static void ShowHintErrorDialog(String templateId, int windowNum, int fieldNum,
        String conflict, String desc)
        {
            if (! _isDebug)
            {
                return;
            }

            // Without a controller there is no context to move to, so the dialog opens directly on
            // the calling thread.
            if (_controller == null)
            {
                ShowHintError(templateId, windowNum, fieldNum, conflict, desc);
                return;
            }

            // This invoke ensures that the show operation is processed on the UI thread, avoiding parent window/thread issues.

            _controller.UISyncContext.Send(delegate
            {
                // Send runs the delegate synchronously on the UI thread, so the caller waits until
                // the modal dialog is closed.
                ShowHintError(templateId, windowNum, fieldNum, conflict, desc);
            }, null);
        }

        /// <summary>
        /// Shows the hint error dialog
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="windowNum"></param>
        /// <param name="fieldNum"></param>
        /// <param name="conflict"></param>
        /// <param name="desc"></param>
        private static void ShowHintError(String templateId, int windowNum, int fieldNum,
        String conflict, String desc)
        {
            // For example, fieldNum -1 gives an empty box and 24 gives "24". Either way the
            // designer's placeholder text is replaced.
            String field = fieldNum == LABEL_FIELD_NUM ? String.Empty : (fieldNum).ToString();
            HintErrorDialog dlg = new HintErrorDialog(templateId, windowNum, field, conflict, desc);

            // With MainFrame as owner, the dialog's CenterParent start position centres it over
            // the main frame.
            if (_controller != null && _controller.MainFrame != null)
                dlg.ShowDialog(_controller.MainFrame);
            else
                dlg.ShowDialog();
        }

        /// <summary>
        /// Gets the value from registry.
        /// </summary>
        /// <param name="subKey"></param>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private static T GetValueFromRegistry<T>(String subKey, String name, T defaultValue)
        {
            RegistryKey localMachine = Registry.LocalMachine;
            T result = defaultValue;
            String keyPath = REGISTRY_HINT_KEY_PATH + subKey;
            RegistryKey localMachineKey = null;
            try
            {
                // OpenSubKey opens the key read-only and returns null for a missing key, which
                // IsEntryEmpty treats as empty.
                localMachineKey = localMachine.OpenSubKey(keyPath);

                if (!IsEntryEmpty(localMachineKey, name))
                {               
                    var o = localMachineKey.GetValue(name);

                    // A value of any other type than T is ignored and the default kept, rather
                    // than cast and thrown.
                    if (o is T)
                    {
                        result = (T)localMachineKey.GetValue(name);
                    }
                }
            }
            catch (Exception e)
            {
                // Any registry failure, such as denied access, is logged and the default is
                // returned.
                log.Error("Exception when getting Hint Error Reporter Settings {0} from registry", name);
                log.Error(e);
            }
            finally
            {
                // Closing here releases the key on every path, including after an exception.
                if (localMachineKey != null)
                    localMachineKey.Close();
            }
            return result;
        }

        private static bool IsEntryEmpty(RegistryKey key, String name)
        {
            // A null key, an absent value and a value whose text is empty all count as empty.
            return key == null || key.GetValue(name) == null || String.IsNullOrEmpty(key.GetValue(name).ToString());
        }
    }
}
