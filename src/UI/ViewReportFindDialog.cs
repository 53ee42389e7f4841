/*
 * A find dialog for a ViewReport. The two-argument constructor pre-fills the search box and keeps
 * the report. The Find Next button and the Enter key both send the text, the match-case flag and
 * the direction to ViewReport.SearchText, always with true as the second argument. Find Next is
 * enabled only while the search box holds text, and Enter searches only then. The parameterless
 * constructor leaves _viewReport null, so searching needs the two-argument constructor.
 */
using System;
using System.Windows.Forms;
using LansaRio.Common.GUI.Controls;
using Dorveren.SunSystems.App.UI;

namespace Dorveren.SunSystems.V4.UI
{
    public partial class ViewReportFindDialog : Form
    {
        ViewReport _viewReport = null;

        public ViewReportFindDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Centring runs after InitializeComponent, so it uses the StartPosition loaded from
        /// resources. When textToFind is non-empty, all of it is selected, so typing replaces it.
        /// </summary>
        public ViewReportFindDialog(ViewReport viewReport, string textToFind) : this()
        {
            if (StartPosition == FormStartPosition.CenterParent)
            {
                CenterToParent();                
            }
            else if (StartPosition == FormStartPosition.CenterScreen)
            {
                CenterToScreen();
            }
      
            if (!String.IsNullOrEmpty(textToFind))
            {
                searchTextBox.Text = textToFind;
                searchTextBox.SelectionStart = 0;
                searchTextBox.SelectionLength = textToFind.Length;
            }
            _viewReport = viewReport;
        }

        public string SearchText { get { return searchTextBox.Text; } }
        public bool MatchCase { get { return matchCaseCheckbox.Checked; } }

        // We defautl to searching down
        public bool DownDirection { get { return downRadioButton.Checked; } }

        /// <summary>
        /// Wired to both the search box and the form. Enter is marked handled whether or not a
        /// search ran, because a disabled Find Next skips the search but still consumes the key.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) //Enter key
            {
                if (findNextButton.Enabled == true)
                {
                    _viewReport.SearchText(searchTextBox.Text, true, matchCaseCheckbox.Checked, downRadioButton.Checked);
                    this.Focus();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drops the key-press character whenever KeyBoardHelper reports Enter as pressed.
        /// </summary>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyBoardHelper.IsKeyPressed(VirtualKeys.ENTER))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Brings the dialog to the front and gives the search box input focus on load.
        /// </summary>
        private void ViewReportFindDialog_Load(object sender, EventArgs e)
        {
            this.BringToFront();
            this.Activate();
            this.ActiveControl = this.searchTextBox;
        }

        private void findNextButton_Click(object sender, EventArgs e)
        {
            _viewReport.SearchText(searchTextBox.Text, true, matchCaseCheckbox.Checked, downRadioButton.Checked);
            this.Focus();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Ties Find Next to non-empty text. For example, clearing the box to "" disables the
        /// button, and Enter then does nothing but get consumed.
        /// </summary>
        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(searchTextBox.Text))
            {
                findNextButton.Enabled = true;
            }
            else
            {
                findNextButton.Enabled = false;
            }
        }
    }
}
