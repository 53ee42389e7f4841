/*
 * Drives a calculator dialog through a named state machine and reports its progress as macro
 * content strings. A single lazily created controller owns the Calculator, the StateMachine and,
 * once shown, the CalculatorForm. Key codes arrive through Handle, are trimmed and matched against
 * the current state's transitions, and those transitions run actions that all work on the one
 * shared Calculator. ShowCalculator chooses manual or auto-run state, emits "@", and posts the
 * modal dialog onto UISyncContext, so that context must be assigned first. Closing goes through
 * Exit or CopyResultOut, and the exit code sent as macro content is "!" unless ExitCode was set,
 * as CopyResultOut does with ".".
 */
namespace Dorveren.SunSystems.V4.UI.Calculator
{
	using Action;
	using Matcher;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	/// <summary>
	/// Calculator Control
	/// </summary>
	public class CalculatorController
	{
		/// <summary>
		/// state constants
		/// </summary>
		const string AUTO_RUN_STATE = "AutoRunState";
		/// <summary>
		/// Names under which InitialStateMachine creates each state; SetMode looks states up by
		/// these same strings, so each must stay distinct and identical in both places.
		/// </summary>
		const string START_STATE = "StartState";
		const string ACCL_STATE = "AccumulatingState";
		const string COMPUTE_STATE = "ComputeState";
		const string COMBINE_STATE = "CombiningState";

		/// <summary>
		/// delegate for record macro event.
		/// </summary>
		public RecordMacroDelegate SendMacroContent;

		/// <summary>
		/// delegate for calculator show event
		/// </summary>
		public CalcShownDelegate CalcShown;

		/// <summary>
		/// delegate for calculator exit event
		/// </summary>
		public ExitDelegate ExitAction;

		/// <summary>
		/// delegate for output
		/// </summary>
		public CopyOutDelegate CopyOutAction;

		/// <summary>
		/// calculator state machine.
		/// </summary>
		StateMachine _machine;

		/// <summary>
		/// calculator
		/// </summary>
		Calculator _calc;

		/// <summary>
		/// calculator form UI
		/// </summary>
		CalculatorForm _calcUI;

		/// <summary>
		/// exit code for macro playback
		/// </summary>
		string _exitCode;

		/// <summary>
		/// macro manager
		/// </summary>
		MacroManager _macroManager;

		/// <summary>the number formatting information.</summary>
		private NumberFormatInfo _numberFormatInfo;

		/// <summary>The UI synchronization context.</summary>
		private System.Threading.SynchronizationContext _uiSyncContext;

		/// <summary>
		/// singleton for calculator controller
		/// </summary>
		static CalculatorController _calcController;

		/// <summary>
		/// constructor
		/// </summary>
		CalculatorController()
		{
			// _calc is created first because every matcher and action built in InitialStateMachine
			// is bound to this one instance.
			_calc = new Calculator();
			_calc.Controller = this;
			_machine = new StateMachine();
			// The states must exist before SetMode, which fetches them by name from the machine.
			InitialStateMachine();
			// always start state.
			SetMode(false);
		}

		/// <summary>
		/// macro manager
		/// </summary>
		public MacroManager MacroManager
		{
			get { return _macroManager; }
			set { _macroManager = value; }
		}

		/// <summary>
		/// copy output back to input tb
		/// </summary>
		public void CopyResultOut()
		{
			// InputField is set only when the dialog was shown with a control; with none, the
			// result is copied nowhere but the exit still runs. This method dereferences _calcUI,
			// so the form must already exist; the CopyOutAction subscription added in SetUIEvents
			// only exists after that.
			if (_calcUI.InputField != null)
			{
				_calcUI.InputField.Text = _calc.OutputNum;
			}
			// "." marks a copy-out exit, which SendExitCode reports instead of the default "!".
			ExitCode = ".";
			Exit();
		}

		/// <summary>
		/// get instance of calculator controller
		/// </summary>
		public static CalculatorController GetInstance()
		{
			// The constructor is private, so this is the only way to get a controller, and the
			// first call builds the calculator and the whole state machine.
			if (_calcController == null)
			{
				_calcController = new CalculatorController();
			}
			return _calcController;
		}

		/// <summary>
		/// Gets the calculator.
		/// </summary>
		public Calculator Calculator 
		{
			get { return _calc; }
		}

		/// <summary>Gets or sets the number format information.</summary>
		/// <value>The number format information.</value>
		public System.Globalization.NumberFormatInfo NumberFormatInfo 
		{
			get
			{
				// With no format assigned, or after assigning null, the current UI culture's
				// format is returned; it is read on every get, so a later culture change is picked
				// up.
				if (_numberFormatInfo == null)
				{
					return CultureInfo.CurrentUICulture.NumberFormat;
				}
				return _numberFormatInfo;
			} 
			set
			{
				_numberFormatInfo = value;
			}
		}

		/// <summary>
		/// recive keyboard key to react
		/// </summary>
		public void Handle(string code)
		{
			// The matchers are anchored with ^ and $, so surrounding whitespace must go: " 12 "
			// becomes "12" and then matches the number pattern. Trim on a null code throws
			// NullReferenceException.
			_machine.Handle(code.Trim());
		}

		/// <summary>
		/// set mode, auto run or manual mode
		/// </summary>
		public void SetMode(bool isAutoRun)
		{
			// Only the current state changes; _calc is not touched, so switching mode keeps
			// whatever values and memory the calculator holds.
			if (isAutoRun)
			{
				_machine.CurrentState = _machine.GetState(AUTO_RUN_STATE);
			}
			else
			{
				_machine.CurrentState = _machine.GetState(START_STATE);
			}
		}

		/// <summary>
		/// send macro content
		/// </summary>
		public void SendCalculatorMacroContent(string content)
		{
			// With no subscriber the content is dropped.
			if (SendMacroContent != null)
			{
				SendMacroContent(content);
			}
		}

		/// <summary>
		/// show calculator with nothing as input.
		/// </summary>
		public void ShowCalculator()
		{
			ShowCalculator(null, false);
		}

		/// <summary>
		/// show calculator with value as initial value
		/// if hasNumber is true, send value as macro content; if not, do not send value.
		/// </summary>
		public void ShowCalculator(Control ctl, bool hasNumber)
		{
			// Delegates with auto-run off, so this overload always starts in the start state.
			ShowCalculator(ctl, hasNumber, false);
		}

		/// <summary>
		/// Show calculator.
		/// </summary>
		/// <param name="ctl">INput field.</param>
		/// <param name="hasNumber">If input field has number.</param>
		/// <param name="isAutoMode">If show with auto mode.</param>
		public void ShowCalculator(Control ctl, bool hasNumber, bool isAutoMode)
		{
			// "@" is emitted before the mode switch and before the dialog opens; if hasNumber is
			// true the input text follows from ShowCalculatorDialog, and an exit code ends the
			// sequence, e.g. "@", "12.5", ".".
			SendCalculatorMacroContent("@");
			SetMode(isAutoMode);
            // The dialog is posted rather than shown inline, so this method returns at once and
            // ShowCalculatorDialog runs later on the context's thread. UISyncContext must already
            // be assigned, or the Post call throws.
            System.Threading.SendOrPostCallback post = delegate { ShowCalculatorDialog(ctl, hasNumber); };
            UISyncContext.Post(post, null);
                
		}

        /// <summary>Shows the calculator dialog.</summary>
        /// <param name="ctl">The control.</param>
        /// <param name="hasNumber">if set to <c>true</c> [has number].</param>
        private void ShowCalculatorDialog(Control ctl, bool hasNumber)
        {
            // The form is created once and reused; SetUIEvents runs only on this first creation,
            // so the delegate and event subscriptions are added a single time per controller.
            if (_calcUI == null)
            {
                _calcUI = new CalculatorForm(this);
                SetUIEvents();
            }
            // clear exit code
            ExitCode = null;
            if (ctl == null)
            {
                // ShowDialog is modal and blocks until the form closes.
                _calcUI.ShowDialog();
            }
            else
            {
                _calcUI.InputField = ctl;
                if (hasNumber)
                {
                    // The control's text goes to the display and to the macro recorder as it is;
                    // it is not checked against the number pattern here.
                    _calcUI.InputNum = ctl.Text;
                    SendCalculatorMacroContent(ctl.Text);
                }
                // The input control is passed as the owner window of the modal dialog.
                _calcUI.ShowDialog(ctl);
            }	
        }

		/// <summary>
		/// set events for UI
		/// </summary>
		void SetUIEvents()
		{
			// Exit and CopyResultOut become reachable through the public delegates only from here,
			// and the calculator's output and memory changes are pushed straight into the form.
			ExitAction += Exit;
			CopyOutAction += CopyResultOut;
			_calc.OutputChangedEvent += this._calcUI.UpdateDisplayResult;
			_calc.MemoryChangedEvent += this._calcUI.UpdateMemoryContent;
		}

		/// <summary>
		/// initialize state machine
		/// </summary>
		public void InitialStateMachine()
		{
			// define regular matchers
			AbstractMatcher numberMatcher = new RegexMatcher(
				"Number",
				"^(\\d+\\.)?\\d+$");

			// Accepts exactly one of + - * / or X, with x also matching because case is ignored.
			AbstractMatcher opMatcher = new RegexMatcher(
				"Operation_Mark",
				"^((\\+)|(\\-)|(\\*)|(\\/)|(X))$",
				RegexOptions.IgnoreCase);

			// Accepts a number directly followed by %, e.g. "15%" or "2.5%"; only auto-run state
			// uses it.
			AbstractMatcher percentMatcher = new RegexMatcher(
				"Number_Percent",
				"^(\\d+\\.)?\\d+\\%$");

			// Accepts an operator followed by M or MR, e.g. "+M" or "xmr"; only auto-run state
			// uses it.
			AbstractMatcher autoOpMatcher = new RegexMatcher(
				"Auto_Operation_Memory",
				"^((\\+M(R?))|(\\-M(R?))|(\\*M(R?))|(\\/M(R?))|(XM(R?)))$",
				RegexOptions.IgnoreCase);

			// These matchers are constructed with _calc, unlike the plain RegexMatcher ones. All
			// of them are registered on the combining state, except memoryMatcher, which is
			// registered on compute.
			AbstractMatcher memoryAddMatcher = new CalculatorCombinedCodeRegexMatcher(_calc,
                "M+",
                "^M\\+$",
                RegexOptions.IgnoreCase);

			AbstractMatcher memorySubMatcher = new CalculatorCombinedCodeRegexMatcher(_calc,
                "M-",
                "^M\\-$",
                RegexOptions.IgnoreCase);

            AbstractMatcher memoryClearMatcher = new CalculatorCombinedCodeRegexMatcher(_calc,
                "MC",
                "^MC$",
                RegexOptions.IgnoreCase);

            AbstractMatcher memoryRecallMatcher = new CalculatorCombinedCodeRegexMatcher(_calc,
                "MR",
                "^MR$",
                RegexOptions.IgnoreCase);

			AbstractMatcher closeMatcher = new CalculatorCombinedCodeRegexMatcher(_calc,
                "!ENTER",
                "^\\!ENTER$",
                RegexOptions.IgnoreCase);

			// Like autoOpMatcher but without the R form: "+M" matches, "+MR" does not.
			AbstractMatcher memoryMatcher = new CalculatorCombinedCodeRegexMatcher(_calc,
                "Operation_Memory",
                "^((\\+M)|(\\-M)|(\\*M)|(\\/M)|(XM))$",
                RegexOptions.IgnoreCase);

			// define states
			State startState = _machine.CreateState(START_STATE);
			State acclState = _machine.CreateState(ACCL_STATE);
			State computeState = _machine.CreateState(COMPUTE_STATE);
			State combineState = _machine.CreateState(COMBINE_STATE);
			State autoRunState = _machine.CreateState(AUTO_RUN_STATE);

			// SetMode's GetState lookups depend on the states being registered here.
			_machine.AddState(startState);
			_machine.AddState(acclState);
			_machine.AddState(computeState);
			_machine.AddState(combineState);
			_machine.AddState(autoRunState);

			// define actions
			ICalculatorAction resetAction = new ResetCalculatorAction(_calc);
			// One instance of each action is shared by every transition that lists it, in every
			// state.
			ICalculatorAction setOpAction = new SetOperationAction(_calc);
			ICalculatorAction percentOpAction = new PercentOperationAction(_calc);
			ICalculatorAction equalOpAction = new EqualOperationAction(_calc);
			ICalculatorAction resetOpAction = new ResetOperationAction(_calc);
			ICalculatorAction autoPercentAction = new AutoPercentAction(_calc);
			ICalculatorAction memoryRecallAction = new MemoryRecallAction(_calc);
			ICalculatorAction memoryAddAction = new MemoryAddAction(_calc);
			ICalculatorAction memorySubstractAction = new MemorySubstractAction(_calc);
			ICalculatorAction memoryClearAction = new MemoryClearAction(_calc);
			ICalculatorAction acclAction = new AccumulateNumberAction(_calc);
			ICalculatorAction enterAction = new EnterNumberAction(_calc);
			ICalculatorAction prefixAction = new SetPrefixCodeAction(_calc);
			ICalculatorAction closeAction = new CloseAction(_calc);
			ICalculatorAction closeCopyAction = new CloseAndCopyResultAction(_calc);

			// actions001 runs setOpAction then prefixAction. actions002 swaps the first step for
			// resetOpAction and is used only when an operator arrives while already in compute
			// state.
			IList<ICalculatorAction> actions001 = new List<ICalculatorAction>();
			actions001.Add(setOpAction);
			actions001.Add(prefixAction);

			IList<ICalculatorAction> actions002 = new List<ICalculatorAction>();
			actions002.Add(resetOpAction);
			actions002.Add(prefixAction);

            // Transitions

            // start state

            startState.AddTransition(new Transition(startState, "C", resetAction));

			startState.AddMatcher(opMatcher);
			// Any operator moves from start to compute; e.g. "+" runs setOpAction then
			// prefixAction.
			startState.AddTransition(new Transition(computeState, opMatcher.Code, actions001));

            startState.AddTransition(new Transition(startState, "%", percentOpAction));
            startState.AddTransition(new Transition(startState, "=", equalOpAction));
            startState.AddTransition(new Transition(startState, "ENTER", equalOpAction));

            startState.AddTransition(new Transition(startState, "MR", memoryRecallAction));

            // In start, "M" and "!" do not act on memory or close the dialog; they run
            // prefixAction and wait in combining state for the next code.
            startState.AddTransition(new Transition(combineState, "M", prefixAction));

            startState.AddTransition(new Transition(startState, "M+", memoryAddAction));
            startState.AddTransition(new Transition(startState, "M-", memorySubstractAction));
            startState.AddTransition(new Transition(startState, "MC", memoryClearAction));

            startState.AddTransition(new Transition(combineState, "!", prefixAction));

			// numberMatcher accepts "7" or "3.25" but not "3." or ".5", which is why a lone "."
			// needs its own literal transition.
			startState.AddMatcher(numberMatcher);
			// A first number or "." enters a new value and switches to accumulating.
			startState.AddTransition(new Transition(acclState, numberMatcher.Code, enterAction));
			startState.AddTransition(new Transition(acclState, ".", enterAction));

            // accumulating state

            acclState.AddTransition(new Transition(startState, "C", resetAction));

			acclState.AddMatcher(opMatcher);
			acclState.AddTransition(new Transition(computeState, opMatcher.Code, actions001));

            acclState.AddTransition(new Transition(startState, "%", percentOpAction));
			acclState.AddTransition(new Transition(startState, "=", equalOpAction));
			acclState.AddTransition(new Transition(startState, "ENTER", equalOpAction));

            acclState.AddTransition(new Transition(startState, "MR", memoryRecallAction));

            acclState.AddTransition(new Transition(combineState, "M", prefixAction));

            acclState.AddTransition(new Transition(startState, "M+", memoryAddAction));
            acclState.AddTransition(new Transition(startState, "M-", memorySubstractAction));
            acclState.AddTransition(new Transition(startState, "MC", memoryClearAction));

            acclState.AddTransition(new Transition(combineState, "!", prefixAction));

            acclState.AddMatcher(numberMatcher);
			// Here numbers and "." run acclAction and stay put, so "1" then "2" runs enterAction
			// from start and then acclAction in accumulating.
			acclState.AddTransition(new Transition(acclState, numberMatcher.Code, acclAction));
			acclState.AddTransition(new Transition(acclState, ".", acclAction));

            // compute state

            computeState.AddTransition(new Transition(startState, "C", resetAction));

			computeState.AddMatcher(opMatcher);
			// A second operator in a row stays in compute and runs actions002, e.g. "+" followed
			// by "*".
			computeState.AddTransition(new Transition(computeState, opMatcher.Code, actions002));

            computeState.AddTransition(new Transition(startState, "%", percentOpAction));
			computeState.AddTransition(new Transition(startState, "=", equalOpAction));
			computeState.AddTransition(new Transition(startState, "ENTER", equalOpAction));

			computeState.AddTransition(new Transition(startState, "MR", memoryRecallAction));

			// Compute has no "M" prefix transition; codes such as "+M" recall memory directly
			// through memoryMatcher and return to start.
			computeState.AddMatcher(memoryMatcher);
			computeState.AddTransition(new Transition(startState, memoryMatcher.Code, memoryRecallAction));

			computeState.AddTransition(new Transition(startState, "M+", memoryAddAction));
			computeState.AddTransition(new Transition(startState, "M-", memorySubstractAction));
			computeState.AddTransition(new Transition(startState, "MC", memoryClearAction));

			computeState.AddTransition(new Transition(combineState, "!", prefixAction));

			computeState.AddMatcher(numberMatcher);
			computeState.AddTransition(new Transition(acclState, numberMatcher.Code, enterAction));
			computeState.AddTransition(new Transition(acclState, ".", enterAction));

            // combining state

			combineState.AddMatcher(memoryClearMatcher);
			// Combining state has no "C" transition; its memory, close and recall codes are
			// recognised through the matchers built with _calc, and each returns to start.
			combineState.AddTransition(new Transition(startState, memoryClearMatcher.Code, memoryClearAction));

			combineState.AddMatcher(memoryAddMatcher);
			combineState.AddTransition(new Transition(startState, memoryAddMatcher.Code, memoryAddAction));

			combineState.AddMatcher(memorySubMatcher);
			combineState.AddTransition(new Transition(startState, memorySubMatcher.Code, memorySubstractAction));

			// Among operators, only "*" and "/" have transitions here, and both lead to compute
			// through actions001.
			combineState.AddTransition(new Transition(computeState, "*", actions001));
			combineState.AddTransition(new Transition(computeState, "/", actions001));

            combineState.AddTransition(new Transition(startState, "%", percentOpAction));
			combineState.AddTransition(new Transition(startState, "=", equalOpAction));

			combineState.AddMatcher(closeMatcher);
			// "!ENTER" runs closeAction and returns to start.
			combineState.AddTransition(new Transition(startState, closeMatcher.Code, closeAction));

			combineState.AddMatcher(memoryRecallMatcher);
			combineState.AddTransition(new Transition(startState, memoryRecallMatcher.Code, memoryRecallAction));
			// "MR" is handled both by memoryRecallMatcher and as a literal code.
			combineState.AddTransition(new Transition(startState, "MR", memoryRecallAction));

			combineState.AddTransition(new Transition(combineState, "M", prefixAction));
			combineState.AddTransition(new Transition(startState, "M+", memoryAddAction));
			combineState.AddTransition(new Transition(startState, "M-", memorySubstractAction));
			combineState.AddTransition(new Transition(startState, "MC", memoryClearAction));

			combineState.AddMatcher(numberMatcher);
			combineState.AddTransition(new Transition(acclState, numberMatcher.Code, enterAction));
			// Here "." moves to accumulating with prefixAction rather than enterAction.
			combineState.AddTransition(new Transition(acclState, ".", prefixAction));

			// A repeated "!" or "M" keeps the machine in combining state, running prefixAction
			// again each time.
			combineState.AddTransition(new Transition(combineState, "!", prefixAction));

            // auto action

            autoRunState.AddTransition(new Transition(autoRunState, "C", resetAction));

			// Every auto-run transition loops back to auto-run. Each number is entered and
			// evaluated at once, e.g. "12" runs enterAction then equalOpAction.
			List<ICalculatorAction> actions101 = new List<ICalculatorAction>();
			actions101.Add(enterAction);
			actions101.Add(equalOpAction);
			autoRunState.AddMatcher(numberMatcher);
			autoRunState.AddTransition(new Transition(autoRunState, numberMatcher.Code, actions101));

			List<ICalculatorAction> actions102 = new List<ICalculatorAction>();
			// An operator first evaluates, then runs resetOpAction.
			actions102.Add(equalOpAction);
			actions102.Add(resetOpAction);
			autoRunState.AddMatcher(opMatcher);
			autoRunState.AddTransition(new Transition(autoRunState, opMatcher.Code, actions102));

			List<ICalculatorAction> actions103 = new List<ICalculatorAction>();
			// "15%" runs autoPercentAction then equalOpAction.
			actions103.Add(autoPercentAction);
			actions103.Add(equalOpAction);
			autoRunState.AddMatcher(percentMatcher);
			autoRunState.AddTransition(new Transition(autoRunState, percentMatcher.Code, actions103));

			List<ICalculatorAction> actions104 = new List<ICalculatorAction>();
			// "+M" or "+MR" runs resetOpAction, memoryRecallAction and equalOpAction, in that
			// order.
			actions104.Add(resetOpAction);
			actions104.Add(memoryRecallAction);
			actions104.Add(equalOpAction);
			autoRunState.AddMatcher(autoOpMatcher);
			autoRunState.AddTransition(new Transition(autoRunState, autoOpMatcher.Code, actions104));

			autoRunState.AddTransition(new Transition(autoRunState, "MC", memoryClearAction));

			List<ICalculatorAction> actions105 = new List<ICalculatorAction>();
			actions105.Add(memoryRecallAction);
			actions105.Add(equalOpAction);

			// "MR" and a bare "M" share actions105: recall memory, then evaluate.
			autoRunState.AddTransition(new Transition(autoRunState, "MR", actions105));
			autoRunState.AddTransition(new Transition(autoRunState, "M", actions105));
			autoRunState.AddTransition(new Transition(autoRunState, "M+", memoryAddAction));
			autoRunState.AddTransition(new Transition(autoRunState, "M-", memorySubstractAction));

			// "!" closes and "." closes and copies; these are the same strings SendExitCode emits
			// as exit codes.
			autoRunState.AddTransition(new Transition(autoRunState, "!", closeAction));
			autoRunState.AddTransition(new Transition(autoRunState, ".", closeCopyAction));
		}
		
		/// <summary>
		/// Exit calculator UI.
		/// </summary>
		public void Exit()
		{
            // Exit may be called off the form's thread. Invoke re-enters this method on the form's
            // thread and blocks until the close has run. Before ShowCalculatorDialog has run once
            // there is no form to close, and the exit code is reported here instead.
            if (_calcUI == null)
            {
                SendExitCode();
                return;
            }
            if (_calcUI.InvokeRequired)
            {
                LansaRio.Common.Util.Generic.VoidDelegate exit = new LansaRio.Common.Util.Generic.VoidDelegate(Exit);
                _calcUI.Invoke(exit);
            }
            else
            {
                _calcUI.CloseCalculator();
            }    
		}

        /// <summary>Sends the exit code.</summary>
		public void SendExitCode()
		{
			// Null and empty both fall back to "!"; any other value, such as "." from
			// CopyResultOut, is sent as it is.
			if (string.IsNullOrEmpty(ExitCode))
			{
				SendCalculatorMacroContent("!");
			}
			else
			{
				SendCalculatorMacroContent(ExitCode);
			}
			
		}

		/// <summary>
		/// resume Macro
		/// </summary>
		public void ResumeMacro()
		{
			// Emits "<" through the same macro channel as "@" and the exit codes.
			SendCalculatorMacroContent("<");
		}

		/// <summary>
		/// exit code for macro playback
		/// </summary>
		public string ExitCode
		{
			// Cleared by each ShowCalculatorDialog and set to "." by CopyResultOut; within this
			// class only SendExitCode reads it.
			get 
			{
				return _exitCode;
			}
			set
			{
				_exitCode = value;
			}
		}

		/// <summary>
		/// Must be assigned before any ShowCalculator call, because the dialog is posted to this
		/// context.
		/// </summary>
		public System.Threading.SynchronizationContext UISyncContext
		{
			get { return _uiSyncContext; }
			set { _uiSyncContext = value; }
		}

	}

}
