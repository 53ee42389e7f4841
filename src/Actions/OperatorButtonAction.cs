using System;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI;
using LansaRio.Common.Util.Error;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.Actions
{
	/// <summary>
	/// Performs an action to run the macro assigned to an operator button.
	/// </summary>
	public class OperatorButtonAction : LansaRio.Common.GUI.Action.AbstractAction
	{
		/// <summary>
		/// Both names are fixed at construction; the button's name also becomes the action's Name.
		/// </summary>
		string _buttonName;
		string _macroName;
		SunSystems4Controller _controller;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controller">the controller giving access to the macro manager.</param>
		/// <param name="buttonName">Name of the operator button</param>
		/// <param name="macroName">Name of the macro to be run</param>
		/// <param name="control">the Control object that the action is to work with.</param>
		public OperatorButtonAction(SunSystems4Controller controller, string buttonName, string macroName, Control control)
			: base(control)
		{
			_buttonName = buttonName;
			Name = buttonName;
			_macroName = macroName;
			Enabled = true;
			_controller = controller;
		}


		/// <summary>
		/// Carries out the action required of this object, i.e. loads 
		/// the macro file and runs the button's macro
		/// </summary>
		protected override void ExecuteAction()
		{
			//If a prior action is still in progress then exit without doing anything
			if (SunSystemsInstance.IsActionInProgress)
				return;

			//Indicate that an action is in progress
			SunSystemsInstance.IsActionInProgress = true;

			// The macro file is loaded again on every press, before the macro runs, so each press
			// works from the file as it stands then.
			_controller.SunSystemsInstance.MacroManager.LoadMacroFile();
			_controller.SunSystemsInstance.MacroManager.RunMacro(_macroName);
		}

		public string ButtonName {
			get { return _buttonName; }
		}

		public string MacroName {
			get { return _macroName; }
		}


	}
}
