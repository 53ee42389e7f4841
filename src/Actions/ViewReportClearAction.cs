/*
 * Binds the report viewer's clear operation to a control as an action that is enabled on
 * construction. Running it forwards straight to ClearReport and does no checks of its own.
 */
using System;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.Actions
{
	public class ViewReportClearAction : LansaRio.Common.GUI.Action.AbstractAction
	{
		ViewReport _viewReport;

		public ViewReportClearAction(Control control, ViewReport viewReport)
			: base(control)
		{
			_viewReport = viewReport;
			Enabled = true;
		}

		protected override void ExecuteAction()
		{
			_viewReport.ClearReport();
		}
	}
}
