/*
 * Lets the user pick a report page in a modal dialog and then moves the report viewer to that
 * page. The action is enabled on construction and is bound to a control.
 */
using System;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Actions
{
	public class ViewReportPageSelectAction : LansaRio.Common.GUI.Action.AbstractAction
	{
		ViewReport _viewReport;

		public ViewReportPageSelectAction(Control control, ViewReport viewReport)
			: base(control)
		{
			_viewReport = viewReport;
			Enabled = true;
		}

		protected override void ExecuteAction()
		{
			ViewReportPageSelectionDialog pageDialog = new ViewReportPageSelectionDialog();

			DialogResult result = pageDialog.ShowDialog();
			// The dialog's page number is one-based and SelectPage gets it less one, so page 3
			// becomes 2. Cancelling leaves the report as it is.
			if (result == DialogResult.OK)
				_viewReport.SelectPage(pageDialog.PageNumber - 1);
		}
	}
}
