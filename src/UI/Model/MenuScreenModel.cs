/*
 * Drives a menu screen by feeding the screen handler selection commands from a locked queue,
 * rather than only through an interactive window. Commands come from ss4 URIs, response lists,
 * Exit and AbortAccept requests, and CompleteAccept. Each is appended to _commands, and
 * _commandHasContents is then set. Accept on the selection field blocks in GetNextCommandValue
 * until a command is queued, or takes the next macro line while a macro runs unpaused. In
 * default-database mode OpenWindow installs a DummyWindow so that Accept fills the database field
 * itself, and CloseWindow ends that mode. While a real window is active, the overridden calls pass
 * straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util;

namespace Dorveren.SunSystems.V4.UI.Model
{
	public class MenuScreenModel : InteractiveScreenModel
	{
		/// <summary>
		/// Set by any non-interactive Accept in default-database mode; once set, a later pass over
		/// field 12 clears the field and the DATABASE_CODE setting instead of filling in the
		/// default database again.
		/// </summary>
		private bool _hasSetDefaultDatabase;
		/// <summary>
		/// Manual-reset event that stays signalled while _commands holds entries, so repeated waits
		/// return at once until the list is drained or cleared.
		/// </summary>
		private ManualResetEvent _commandHasContents = new ManualResetEvent( false );
		/// <summary>
		/// FIFO of pending command strings shared between threads; every read and write locks on
		/// this list.
		/// </summary>
		private List<string> _commands = new List<string>();

		public MenuScreenModel( SunSystemsInstance sunSystemsInstance ) : base( sunSystemsInstance )
		{
		}

		/// <summary>
		/// Turns the path segments of an ss4 URI into queued responses. The first segment is queued
		/// only when it differs from the current back end's fore-module code; a second segment is
		/// queued whenever present. With fore module XX, segments XX and F1 queue only F1, while YY
		/// and F1 queue YY then F1; other schemes queue nothing.
		/// </summary>
		public override void ExecuteFunction( Uri uri )
		{
			try
			{
				List<string> messages = new List<string>();

				if( uri.Scheme.Equals( "ss4" ) )
				{
					string codeSubstring = uri.LocalPath;
					StringTokeniser st = new StringTokeniser( codeSubstring, "/" );
					if( st.HasMoreTokens() )
					{
						string moduleOrModuleFunctionCode = st.NextToken();
						string backendSystemCode = _sunSystemsInstance.CurrentBackendSystem;
						backendSystemCode = Sun4SystemCodeMapper.GetForeModuleCode( backendSystemCode );

						if( !( moduleOrModuleFunctionCode.Equals( backendSystemCode ) ) )
						{ //we have moduleCode in URI
							messages.Add( moduleOrModuleFunctionCode );
						}
					}
					if( st.HasMoreTokens() )
					{
						string moduleFunctionCode = st.NextToken();

						messages.Add( moduleFunctionCode );
					}
				}
				// A URI with no usable segments pushes nothing, so no waiter is woken.
				if( messages.Count > 0 )
				{
					PushReponses( messages );
				}
			}
			catch( UriFormatException )
			{
			}
		}

		/// <summary>
		/// Only records the template ID; the return value is a literal 1, not a TES_RetVal code.
		/// </summary>
		public override int Template( TemplateScreenHandlerParameters pars, ScreenHandlerData data )
		{
			this._templateID = pars.TemplateID;
			return 1;
		}

		/// <summary>
		/// Accepts a selection only if the operation is authorized and the template named by the
		/// current system code plus "MM01" has an entry for it. On success the first 19 characters
		/// go into shData and the status becomes "R"; every other path shows message SS/6 and sets
		/// error status. Both paths return TES_RV_OK, so callers must read param's status.
		/// </summary>
		public override int ValidateSelection( ScreenHandlerData shData, ScreenHandlerParams param )
		{
			string functionCode = param.SelectionCode.ToUpper();
			string _currentSystem = _sunSystemsInstance.CurrentBackendSystem;

			// Stored before the authorization check, so it holds the attempted function even when
			// the selection is rejected.
			_sunSystemsInstance.CurrentFunction = functionCode;

			if( _sunSystemsInstance.IsOperationAuthorized( Sun4SystemCodeMapper.GetForeModuleCode( _currentSystem ), functionCode ) )
			{
				string CMCtemplateID = _currentSystem + "MM01";
				Template cmcTemplate = _sunSystemsInstance.GetTemplate( CMCtemplateID );

				string selText = cmcTemplate.GetSelection( functionCode );

				if( String.IsNullOrEmpty( selText ) )
				{
					// No template entry: the group strip is refreshed, then control falls through
					// to the not-permitted message.
					_sunSystemsInstance.UpdateGroupStrip();
				}
				else
				{
					// Precondition: the entry has at least 19 characters, or Substring throws;
					// characters 7–8 give the function type.
					selText = selText.Substring( 0, 19 );
					string functionType = selText.Substring( 7, 2 );

					// Non-super users pass on authorization alone; super users pass only for
					// entries of type "SS".
					if( !( _sunSystemsInstance.Controller.IsSuperUser ) || ( functionType == "SS" ) )
					{
						shData.Data = selText;

						param.Status = "R";
						_sunSystemsInstance.UpdateStatusBarMessage( string.Empty );
						// Without a database code the fore module is forced to "SS"; otherwise it
						// changes only to a fore-module code that differs from the current one.
						if( string.IsNullOrEmpty( SunSystems4Settings.DATABASE_CODE.ValueString ) )
						{
							SunSystems4Settings.CURRENT_FORE_MODULE.ValueObject = "SS";
						}
						else if( Sun4SystemCodeMapper.IsForeModuleCode( functionCode ) && !( functionCode.Equals( SunSystems4Settings.CURRENT_FORE_MODULE.ValueString ) ) )
						{
							SunSystems4Settings.CURRENT_FORE_MODULE.ValueObject = functionCode;
						}

						return (int)TES_RetVal.TES_RV_OK;
					}
				}
			}
			string loginMessage = _sunSystemsInstance.GetMessage(
				"SS", "6" );  //function not permitted
			_sunSystemsInstance.UpdateStatusBarMessage( loginMessage );
			param.SetErrorStatus();
			return (int)TES_RetVal.TES_RV_OK;
		}

		#region SC-681 Support Macro
		/// <summary>
		/// In default-database mode no form is shown; the DummyWindow makes IsInteractive false,
		/// which routes Accept into its automatic database branch.
		/// </summary>
		public override int OpenWindow( WindowScreenParameters windowParams, ScreenHandlerData data )
		{
			if( _sunSystemsInstance.IsHandlingDefaultDatabase )
			{
				_activeWindow = new DummyWindow();
				return (int)TES_RetVal.TES_RV_OK;
			}

			return base.OpenWindow( windowParams, data );
		}

		/// <summary>
		/// Send runs the lambda synchronously on UISyncContext and blocks until it finishes, so the
		/// form is built on that context; the holder object carries the form back to this thread.
		/// </summary>
		protected override OverlayForm CreateOverlayForm( Window window, WindowScreenParameters windowParams, ScreenHandlerData data )
		{
			OverlayObject overlayObj = new OverlayObject();
			SendOrPostCallback action = o =>
				{
					overlayObj.Value = CreateSecondaryPopupWindow( window, windowParams, data );
				};

			_sunSystemsInstance.UISyncContext.Send( action, overlayObj );

			return overlayObj.Value;
		}

		/// <summary>
		/// Ending default-database mode here means the next OpenWindow shows a real window.
		/// </summary>
		public override int CloseWindow( WindowScreenParameters param )
		{
			//Navigate to SS40 main frame screen after handling login screen for default database
			if( _sunSystemsInstance.IsHandlingDefaultDatabase )
			{
				_sunSystemsInstance.IsHandlingDefaultDatabase = false;
			}

			base.CloseWindow( param );

			return (int)TES_RetVal.TES_RV_OK;
		}

		/// <summary>
		/// Non-interactive field handling. In default-database mode with a DummyWindow, field 12
		/// receives the user's default database on the first pass; on a repeat pass it gets status
		/// "!" and is cleared instead. On the selection field, the value comes from the macro or
		/// the queue and is recorded. Every path except the repeat pass moves on to the next field
		/// with success status.
		/// </summary>
		public override int Accept( FieldScreenHandlerParameters pars, ScreenHandlerData data )
		{
			if( IsInteractive )
			{
				return base.Accept( pars, data );
			}

			if( _sunSystemsInstance.IsHandlingDefaultDatabase &&
				_activeWindow is DummyWindow )
			{
				//Handle username and password automatically 
				if( pars.FieldNumber == 12 )
				{
					if( _hasSetDefaultDatabase )
					{
						//Do not modify database code
						pars.Status = "!";
						data.ClearData();
						SunSystems4Settings.DATABASE_CODE.ValueObject = "";
						return (int)TES_RetVal.TES_RV_OK;
					}

					data.Data = _sunSystemsInstance.Controller.CurrentUser.DefaultDatabase;
				}

				// Set for whichever field arrives first in this mode, not only field 12.
				_hasSetDefaultDatabase = true;
			}
			else if( pars.FieldNumber == InteractiveScreenModel.SELECTION_FIELD_NUM )
			{
				string commandValue = string.Empty;

				// The screen node is closed only when nothing is queued, just before the read
				// below may block.
				if( !( IsCommandAvailable() )
					&& _sunSystemsInstance.ScreenNode != null )
				{
					_sunSystemsInstance.ScreenNode.Close();
				}

				// Macro lines are used only while the macro runs and is neither paused nor
				// error-paused; otherwise the value is taken from the queue.
				if( _sunSystemsInstance.MacroManager.IsMacroRunning &&
					!( _sunSystemsInstance.MacroManager.IsMacroErrorPaused ) &&
					!( _sunSystemsInstance.MacroManager.IsMacroPaused ) )
				{
					commandValue = RunMacro();
				}
				else
				{
					commandValue = GetNextCommandValue();
				}

				data.Data = commandValue;
				// Every chosen value is recorded, including one typed while a macro is paused.
				_sunSystemsInstance.MacroManager.RecordMacroCommand( data.Data );
			}

			// Fields advance one at a time; accepting field 12 sets up field 13.
			int nextFieldNum = pars.FieldNumber + 1;
			_sunSystemsInstance.SetNextFieldParameters( pars, nextFieldNum );
			pars.SetSuccessStatus();
			return (int)TES_RetVal.TES_RV_OK;
		}

		/// <summary>
		/// With no real window, aborting queues a single Exit response for the next selection
		/// Accept to consume.
		/// </summary>
		public override void AbortAccept()
		{
			if( IsInteractive )
			{
				base.AbortAccept();
				return;
			}

			IList<string> responses = new List<string>();
			responses.Add( BaseResponseTable.Exit );
			PushReponses( responses );
		}

		public override void AddResponses( IList<string> responses )
		{
			if( IsInteractive )
			{
				base.AddResponses( responses );
				return;
			}

			PushReponses( responses );
		}

		/// <summary>
		/// Queues two Exit responses, so the next two selection Accepts each receive Exit.
		/// </summary>
		public override int Exit()
		{
			if( IsInteractive )
			{
				return base.Exit();
			}

			string[] exitResponses = new string[] { BaseResponseTable.Exit, BaseResponseTable.Exit };
			PushReponses( exitResponses );

			return (int)TES_RetVal.TES_RV_OK;
		}

		#region Macro Facility

		/// <summary>
		/// Reads the current macro line through GetMacroCommand. A pause command advances the
		/// macro, pauses it, shows the resume hint and then blocks for a queued command. Any other
		/// line advances the macro and is returned, creating the screen node if none exists. If
		/// IsMacroRunning is false after the read, search control is re-enabled and the queue
		/// supplies the value.
		/// </summary>
		private String RunMacro()
		{
			string commandValue = GetMacroCommand();

			if( _sunSystemsInstance.MacroManager.IsMacroRunning )
			{
				if( Macro.IsPauseCommand( commandValue ) )
				{
					// Advancing before pausing means the pause line is not read again on resume.
					_sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
					_sunSystemsInstance.MacroManager.PauseMacro();
					_sunSystemsInstance.MacroManager.UpdateStatusBarMessage( _sunSystemsInstance.MacroManager.ResumeMacroMessage );
					commandValue = GetNextCommandValue();
				}
				else
				{
					_sunSystemsInstance.MacroManager.ActiveMacro.NextLine();

					if( _sunSystemsInstance.ScreenNode == null )
					{
						_sunSystemsInstance.InitializeScreenNode();
					}
				}
			}
			else
			{
				_sunSystemsInstance.MacroManager.EnableSearchControl( true );
				commandValue = GetNextCommandValue();
			}
			return commandValue;
		}


		#endregion Macro Facility


		/// <summary>
		/// Only status " " queues the entered value. While a macro runs, a resume command is
		/// swapped for the current macro line and clears whichever pause state is set. The macro
		/// then advances one line for every accepted value, resume or not.
		/// </summary>
		public override void CompleteAccept( string status, string value, int cursorTo )
		{
			if( IsInteractive )
			{
				base.CompleteAccept( status, value, cursorTo );
				return;
			}

			if( status == " " )
			{
				if( _sunSystemsInstance.MacroManager.IsMacroRunning )
				{
					bool isResumeCommand = _sunSystemsInstance.MacroManager.IsMacroResumeCommand( value );

					if( isResumeCommand )
					{
						value = GetMacroCommand();

						if( _sunSystemsInstance.MacroManager.IsMacroPaused )
						{
							_sunSystemsInstance.MacroManager.ResumeMacro();
						}

						if( _sunSystemsInstance.MacroManager.IsMacroErrorPaused )
						{
							_sunSystemsInstance.MacroManager.ResumeMacroFromErrorPause();
						}
					}
					_sunSystemsInstance.MacroManager.ActiveMacro.NextLine();

					if( _sunSystemsInstance.ScreenNode == null )
					{
						_sunSystemsInstance.InitializeScreenNode();
					}
				}

				AddCommandValue( value );
			}
		}

		/// <summary>
		/// RunMacro and CompleteAccept both read macro lines through this, so both pass through
		/// SubstringCommand with argument 2.
		/// </summary>
		private string GetMacroCommand()
		{
			string commandValue =
				_sunSystemsInstance.MacroManager.GetCommandValue( true );

			return _sunSystemsInstance.MacroManager.SubstringCommand( commandValue, 2 );
		}
		#endregion SC-681 Support Macro

		/// <summary>
		/// A null window and a DummyWindow both count as non-interactive; such calls go to the
		/// queue-based paths.
		/// </summary>
		private bool IsInteractive
		{
			get
			{
				return ( _activeWindow != null ) &&
					!( _activeWindow is DummyWindow );
			}
		}

		#region Commands
		/// <summary>
		/// The event is set inside the lock, so it cannot be left out of step with the list.
		/// </summary>
		private void AddCommandValue( string command )
		{
			lock( _commands )
			{
				_commands.Add( command );
				_commandHasContents.Set();
			}
		}

		/// <summary>
		/// Marks the instance idle and clears the wait cursor, then blocks the caller until a
		/// command is queued and removes the oldest one.
		/// </summary>
		protected string GetNextCommandValue()
		{
			SunSystemsInstance.IsActionInProgress = false;
			_sunSystemsInstance.UserWaitCursor = false;
			_commandHasContents.WaitOne();

			lock( _commands )
			{
				string commandValue = _commands[ 0 ];
				_commands.RemoveAt( 0 );

				// Resetting only once the list is empty keeps the event set while commands remain,
				// so the next call returns without waiting.
				if( _commands.Count == 0 )
				{
					_commandHasContents.Reset();
				}

				return commandValue;
			}
		}

		/// <summary>
		/// Later GetNextCommandValue calls block until new commands arrive.
		/// </summary>
		public void ClearCommands()
		{
			lock( _commands )
			{
				_commands.Clear();
				_commandHasContents.Reset();
			}
		}

		protected bool IsCommandAvailable()
		{
			bool isAvail = false;
			lock( _commands )
			{
				isAvail = _commands.Count > 0;
			}

			return isAvail;
		}

		/// <summary>
		/// Appends all responses in order. While a macro runs outside default-database mode, the
		/// screen node is created first if it is missing.
		/// </summary>
		protected void PushReponses( IList<string> responses )
		{
			if( _sunSystemsInstance.MacroManager.IsMacroRunning &&
				_sunSystemsInstance.ScreenNode == null && !( _sunSystemsInstance.IsHandlingDefaultDatabase ) )
			{
				_sunSystemsInstance.InitializeScreenNode();
			}
			lock( _commands )
			{
				_commands.AddRange( responses );
				_commandHasContents.Set();
			}
		}
		#endregion Commands

		/// <summary>
		/// Scales the window's 1-based row and column placement onto the main frame, treating the
		/// frame as 24 rows by 80 columns, with integer division. A 480-pixel-high frame with Top 3
		/// gives top = 480*2/24 = 40; an 800-pixel-wide frame with Left 11 gives left = 800*10/80 =
		/// 100.
		/// </summary>
		public OverlayForm CreateSecondaryPopupWindow( Window window, WindowScreenParameters windowParams, ScreenHandlerData data )
		{
			var mainFrame = _sunSystemsInstance.MainFrame;

			var top = mainFrame.Height * ( window.Position.Top - 1 ) / 24;
			var height = mainFrame.Height * window.Position.Height / 24;
			var left = mainFrame.Width * ( window.Position.Left - 1 ) / 80;
			var width = mainFrame.Width * window.Position.Width / 80;

			var location = new System.Drawing.Rectangle( left, top, width, height );
			// Offsets the rectangle by the frame's Location and every ancestor's Location,
			// starting with the frame itself.
			for( var parent = mainFrame as Control; parent != null; parent = parent.Parent )
			{
				location.Offset( parent.Location );
			}

			OverlayForm form = new OverlayForm( null, this, window, windowParams, data, location );
			// Called through CreateOverlayForm on the UI sync context; the main frame owns the
			// form.
			form.Show( mainFrame );

			return form;
		}

		#region OverlayObject Class

		/// <summary>
		/// Mutable holder that lets the lambda run through UISyncContext hand the created form
		/// back.
		/// </summary>
		private class OverlayObject
		{
			public OverlayForm Value;
		}
		#endregion OverlayObject Class
	}
}
