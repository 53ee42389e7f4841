using System;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.App;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.Util.Error;

namespace Dorveren.SunSystems.V4.UI
{
	/// <summary>
	/// Shows a message on the UI thread and blocks the calling thread until it is answered. While a
	/// macro runs, the answer can come from the macro's next command.
	/// </summary>
	public class MessageReporter
	{
		private string _msg;		// Holds message text
		private string _holdType;		// Holds message hold type
		private string _resultStatus;	// Holds entered response character
		private string _defaultResult;	// Holds default entered response character
		private string _icon;			// Holds type of message
		private string _buttons = Sun4MessageDialog.NoneButton;		// Holds reponses
		private Sun4MessageDialog _dialog; // Dialog to show a message.
		private SunSystemsInstance _sunSystemsInstance; // current SunSystems Instance
		/// <summary>
		/// Created is set once _dialog is assigned, shown once it is on screen, and closed when the
		/// user's answer is final.
		/// </summary>
		private ManualResetEvent _dialogClosed = new ManualResetEvent(false);
        private ManualResetEvent _dialogShown = new ManualResetEvent(false);
        private ManualResetEvent _dialogCreated = new ManualResetEvent(false);
		
		
		public MessageReporter(SunSystemsInstance sunSystemsInstance, string msg, string severityChar, string responses, string holdType)
		{
			ArgumentHelper.CheckNotNull("sunSystemsInstance", sunSystemsInstance);
			ArgumentHelper.CheckNotNullOrEmpty("message", msg);
			// Severity defaults to "I".
			if (string.IsNullOrEmpty(severityChar))
			{
				severityChar = "I";
			}
			this._sunSystemsInstance = sunSystemsInstance;
			this._msg = msg.Trim();
			this._holdType = holdType;
			this._icon = severityChar;
			this.InitializeButtons(responses);
		}
	
		private void InitializeButtons(string responseStr)
		{
			// Null or blank responses leave NoneButton and a null default. The default is the
			// first character, so "YN" gives "Y".
			if (!string.IsNullOrEmpty(responseStr))
			{
				responseStr = responseStr.Trim();
				if (responseStr.Length > 0)
				{
					this._defaultResult = responseStr.Substring(0, 1);
					this._buttons = responseStr;
				}
				else
				{
					this._buttons = Sun4MessageDialog.NoneButton;
				}
			}
		}
	
		private bool IsKeyBoardMessage
		{
			get
			{
				// Hold type "K", in any case, means the user must answer even while a macro runs.
				return "K".Equals(this._holdType, StringComparison.InvariantCultureIgnoreCase);
			}
		}
	
		/// <summary>
		/// Holds value of button that was pressed
		/// </summary>
		public string ResultStatus
		{
			get
			{
				return this._resultStatus;
			}
		}
		
		/// <summary>
		/// Method to show the message
		/// </summary>
		public void ShowMessage()
		{	
			SendOrPostCallback showMessageAction = delegate(object o) {
				this.ShowMessageDialog();
			};
			
			// Send returns only after the delegate finishes. Post returns at once, so this thread
			// can go on to supply the macro's answer.
			if (this._sunSystemsInstance.MacroManager.IsMacroRunning)
			{
				this._sunSystemsInstance.UISyncContext.Post(showMessageAction, null);
			}
			else
			{
				this._sunSystemsInstance.UISyncContext.Send(showMessageAction, null);
			}
			
			// Check whether macro is running and message hold is automatic or timed
			if (this._sunSystemsInstance.MacroManager.IsMacroRunning && IsKeyBoardMessage == false)
			{
				// Get entered text and close dialog
				string pauseCommand = this._sunSystemsInstance.MacroManager.GetCommandValue(false);
				// Only the first character is used. An empty command becomes a single space.
				pauseCommand = this._sunSystemsInstance.MacroManager.SubstringCommand(pauseCommand, 1);
				if (string.IsNullOrEmpty(pauseCommand))
					pauseCommand = " ";
				else
					pauseCommand = pauseCommand.ToUpper();
				if (this._sunSystemsInstance.MacroManager.IsMacroRunning)
				{
					// After a pause, the pause line is skipped and the user answers the dialog.
					if (Macro.IsPauseCommand(pauseCommand))
					{
						this._sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
						this._sunSystemsInstance.MacroManager.PauseMacro();
						this._sunSystemsInstance.MacroManager.UpdateStatusBarMessage(this._sunSystemsInstance.MacroManager.ResumeMacroMessage);
                        this._dialogClosed.WaitOne();
                        this._dialogCreated.WaitOne();
					}
					else
					{
						Sun4MessageDialogResult result = new Sun4MessageDialogResult();
						result.MessageDialogResult = MessageDialogResult.UserSuppliedKeyResult;
						result.KeyValue = pauseCommand;
						// The dialog is built on the UI thread, so Result is set only after
						// creation and closing waits until it is shown.
						this._dialogCreated.WaitOne();
						this._dialog.Result = result;
						this._dialogShown.WaitOne();
						this.CloseMessageDialog();
					}
					// This moves past the consumed line. On the pause path this is the second
					// NextLine.
					this._sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
				}
				// We should wait until dialog is closed otherwise the method execution 
				// is not waiting of closing dialog.
				else
				{
					_dialogClosed.WaitOne();
				}
			}
			// We should wait until dialog is closed otherwise the method execution 
			// is not waiting of closing dialog.
			else
				this._dialogClosed.WaitOne();
			this.SetMessageStatus();
			// Keyboard-hold answers are not recorded into the macro.
			if (!IsKeyBoardMessage)
				this._sunSystemsInstance.MacroManager.RecordMacroCommand(ResultStatus);
		}
		
		/// <summary>
		/// Method to show message that was configured
		/// </summary>
		private void ShowMessageDialog()
		{
			MainFrame mainFrame = this._sunSystemsInstance.MainFrame;
			this._dialog = new Sun4MessageDialog(mainFrame, this._msg, SunSystems4Controller.SUNSYSTEMS_APP_NAME, this._buttons, this._defaultResult, this._icon);
			this._dialog.Font = this._sunSystemsInstance.Controller.UserPreference.NominalFont; 
			// Created is signalled before the dialog is shown, so a waiting thread can set Result.
			this._dialogCreated.Set();
			this._dialog.Shown += new EventHandler(this.OnDialogShown);
			this._dialog.ShowMessage();

			// Don't close dialog in this thread. it would be closed in the main UI thread by other method.
			// A paused macro still counts as running, but the user answers the dialog.
			if(!this._sunSystemsInstance.MacroManager.IsMacroRunning || this._sunSystemsInstance.MacroManager.IsMacroPaused || IsKeyBoardMessage)
			{
				// A resume answer is replaced by the first character of the next macro line, and
				// that line is consumed.
				if (this._sunSystemsInstance.MacroManager.IsMacroResumeCommand(this._dialog.Result.KeyValue))
				{
					string nextLine = this._sunSystemsInstance.MacroManager.GetCommandValue(false);
					this._dialog.Result.KeyValue = this._sunSystemsInstance.MacroManager.SubstringCommand(nextLine, 1);
					this._sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
				}
				this._dialogClosed.Set();
			}
		}
		
		public void ShowAsyncMessage()
		{
            // This has no owner, no waiting and no signalled events.
            this._dialog = new Sun4MessageDialog(null, this._msg, SunSystems4Controller.SUNSYSTEMS_APP_NAME, this._buttons, this._defaultResult, this._icon);
            this._dialog.ShowMessage();
		}
		
		/// <summary>
		/// Occurs after the dialog is rendered on the screen.
		/// </summary>
		private void OnDialogShown(object sender, EventArgs e)
		{
			// The dialog is shown now. We should change the cursor state to Arrow.
			this._sunSystemsInstance.UserWaitCursor = false;
            this._dialogShown.Set();
		}
		
		/// <summary>
		/// Sets value for message status
		/// </summary>
		private void SetMessageStatus()
		{
			switch (this._dialog.Result.MessageDialogResult)
			{
			    // NoResult maps to a space. A typed key (result None) is returned as typed, and any
			    // other unmapped result maps to "!".
			    case MessageDialogResult.NoResult:
			        this._resultStatus = " ";
			        break;
			    case MessageDialogResult.Yes:
			        this._resultStatus = BaseResponseTable.Yes;
			        break;
			    case MessageDialogResult.No:
			        this._resultStatus = BaseResponseTable.No;
			        break;
			    case MessageDialogResult.UserSuppliedKeyResult:
			        this._resultStatus = this._dialog.Result.KeyValue;
			        break;
			    default:
			        this._resultStatus = this._dialog.Result.KeyValue ?? "!";
			        break;
			}
		}
		
		private void CloseMessageDialog()
		{
			SendOrPostCallback closeAction = delegate(object o) {
				this._dialog.Close();
			};
			// Send makes the close finish on the UI thread before this returns.
			this._sunSystemsInstance.UISyncContext.Send(closeAction, null);
		}
	}
}
