/*
 * Lets the user edit two display preferences held in a UserPreference: the number of category
 * columns and whether operator buttons are shown. The constructor copies the stored values into
 * the controls. The restore-defaults button changes only the controls, and the values are written
 * back through Save when OkToExitDialog runs. F1 opens the navigator help file at this dialog's
 * topic.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics.CodeAnalysis;

using LansaRio.Common.Util.Error;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.Util.Logging;

using LansaRio.Security.Common;

using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Summary description for SunSystemsPreferenceDialog.
    /// </summary>
    public partial class SunSystemsPreferenceDialog : BaseModalDialog
    {
        #region Members
        private static readonly string s_help_topic = @"Display_Options.htm";

        private UserPreference _userPreference;
        #endregion

        #region Methods
        public SunSystemsPreferenceDialog(UserPreference userPreference)
        {
            // Rejected before any use, since Initialize reads from the preference.
            ArgumentHelper.CheckNotNull("userPreference", userPreference);

            _userPreference = userPreference;

            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            // The designer limits this control to the range 1 through 6, and NumericUpDown throws
            // if it is assigned a value outside that range.
            _categoryColumnsCtrol.Value = _userPreference.CategoryColums;
            _operatorButtonsCtrol.Checked = _userPreference.OperatorButtons;
        }

        private void Reset()
        {
            // The stored preference is untouched until Save runs.
            _categoryColumnsCtrol.Value = UserPreference.CATEGORY_COLUMNS_DEFAULT_VALUE;
            _operatorButtonsCtrol.Checked = true;
        }

        /// <summary>
        /// Writes straight into the instance passed to the constructor.
        /// </summary>
        public void Save()
        {
            _userPreference.CategoryColums = (int)_categoryColumnsCtrol.Value;
            _userPreference.OperatorButtons = _operatorButtonsCtrol.Checked;
        }
        #endregion

        protected void OnF1Press(object sender, HelpEventArgs e)
        {
            // Skips showing help if another handler has already marked the request as handled.
            if (!e.Handled)
            {
                Help.ShowHelp(this, GetHelpFile(), GetHelpTopic());
            }
        }

        private void RestoreDefaultsButton_Click(object sender, EventArgs e)
        {
            Reset();
        }

        protected override bool OkToExitDialog()
        {
            // Writes the edited values before the base class decides whether the dialog may close.
            Save();

            return base.OkToExitDialog();
        }

        protected override string GetHelpTopic()
        {
            return s_help_topic;
        }

        protected override string GetHelpFile()
        {
            return Dorveren.SunSystems.App.UI.MainFrame.NAVIGATOR_HELP_FILE;
        }
    }
}
