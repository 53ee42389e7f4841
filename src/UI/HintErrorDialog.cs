/*
 * Read-only dialog that shows one hint error: template id, field number, conflict and description.
 * OK closes it and gets focus on load.
 */
using System;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI
{
    public partial class HintErrorDialog : Form
    {
        private const String TEMPLATE_ID_FORMAT = "{0}{1:00}";

        public HintErrorDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Construct a hint error dialog.
        /// </summary>
        /// <param name="windowNum">Set to 0 to prevent window num showing.</param>
        public HintErrorDialog(String templateId, int windowNum, String fieldNum,
                               String conflictInfo, String desc)
            : this()
        {
            // For example, templateId "AB" with windowNum 3 shows "AB03", while 0 shows "AB"
            // alone. The format only pads to at least two digits, so 123 gives "AB123".
            if (windowNum == 0)
            {
                _tempIdTextBox.Text = templateId;
            }
            else
            {
                _tempIdTextBox.Text = String.Format(TEMPLATE_ID_FORMAT, templateId,
                    windowNum);
            }
            _fieldNoTextBox.Text = fieldNum;
            _conflictTextBox.Text = conflictInfo;
            _descTextBox.Text = desc;
        }

        /// <summary>
        /// Runs on Load so keyboard focus starts on OK.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            _okButton.Focus();
            _okButton.Select();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
