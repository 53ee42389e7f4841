/*
 * Modal dialog that reads a page number; PageNumber holds the value parsed on the last exit
 * attempt.
 */
using System;
using System.Windows.Forms;
using LansaRio.Common.GUI.Controls;

namespace Dorveren.SunSystems.V4.UI
{
    public partial class ViewReportPageSelectionDialog : BaseModalDialog
    {
        int _page;

        public ViewReportPageSelectionDialog()
        {
            InitializeComponent();
            ActiveControl = this._pageNumberTextbox;
        }

        protected override bool OkToExitDialog()
        {
            // The base check runs only after a successful parse, and a failed parse resets _page
            // to 0.
            return (Int32.TryParse(_pageNumberTextbox.Text, out _page) && base.OkToExitDialog());
        }

        public int PageNumber { get { return _page; } }
    }
}
