/*
 * Bridges the macro manager and the shared calculator controller in both directions. While a macro
 * is recorded, every entry the controller reports goes through Record and becomes a macro line.
 * While a macro runs, Run replays commands into the controller one at a time. An "@" command shows
 * the calculator and switches to calculator mode, after which Run blocks on _calcShown until the
 * controller raises CalcShown. A "<<" command blocks on _calcPause until the controller next sends
 * macro content, and "!" or "." leave calculator mode.
 */
using Dorveren.SunSystems.V4.UI.Calculator;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.UI.Calculator
{
	public class CalculatorMacroHandler
	{
		private MacroManager _macroManager;
		private static CalculatorController _calcController = CalculatorController.GetInstance();
		private bool _isCalc = false;
		private bool _isPaused = false;
		private bool _isCopyout = false;
		private ManualResetEvent _calcShown = new ManualResetEvent(false);
		private AutoResetEvent _calcPause = new AutoResetEvent(false);
		/// <summary>
		/// Matches an operator directly followed by a number, as in "+12.5" or "x3" (case is
		/// ignored), so Run can feed the operator and the number as two inputs.
		/// </summary>
		private Regex _opMarkNumberRegex = new Regex(@"^((\+)|(\-)|(\*)|(\/)|(X))(\d+\.)?\d+$", RegexOptions.IgnoreCase);
		
		private List<string> _mathOperationMarks = new List<string>();
		
		public CalculatorMacroHandler(MacroManager macroManager)
		{
			_macroManager = macroManager;
			_calcController.MacroManager = macroManager;
			// Both handlers receive every entry the controller sends: Record stores it while
			// recording, and OnMacroResume treats it as the signal that ends a "<<" pause.
			_calcController.SendMacroContent += new RecordMacroDelegate(Record);
			_calcController.SendMacroContent += new RecordMacroDelegate(OnMacroResume);
			_calcController.CalcShown += new CalcShownDelegate(OnCalcShown);
			
			_mathOperationMarks.Add("X");
			_mathOperationMarks.Add("+");
			_mathOperationMarks.Add("-");
			_mathOperationMarks.Add("*");
			_mathOperationMarks.Add("/");
		}
		
		public bool IsCopyout
		{
			get {
				return _isCopyout;
			}
			set {
				_isCopyout = value;
			}
		}
			
		private void Record(string data)
		{
			if (_macroManager.IsMacroRecording)
			{
				// Two operators in a row keep only the newer one, so recording "+" then "-" leaves
				// "-" as the last line.
				if (this.IsOperationMark(data) && this.IsOperationMark(_macroManager.ActiveMacro.LastLine))
				{
					_macroManager.ActiveMacro.LastLine = data;
					return;
				}
				else if ("%".Equals(data))
				{
					// A percent sign joins the previous line, so "100" then "%" becomes "100%".
					_macroManager.ActiveMacro.LastLine += data;
                    return;
				}
				else if (".".Equals(data))
				{
					_macroManager.RecordMacroCommand(data);
					this.IsCopyout = true;
					return;
				}
				else
				{
					_macroManager.RecordMacroCommand(data);
				}
			}
		}
		
		private void OnMacroResume(string data)
		{
			if (_macroManager.IsMacroRunning && _isPaused)
			{
				_isPaused = true;
				_calcPause.Set();
			}
		}
		
		public void Run(ref string value)
		{
			if (_macroManager.IsMacroRunning)
			{
				_macroManager.SubstringCommand(value, 19);
			
				CheckCalcStart(ref value);
			
				if (_isCalc) {
					_calcShown.WaitOne();		// wait until the calculator is shown
				} else {
					return;
				}

				if ("!".Equals(value)) {
					_calcController.Handle(value);
					_isCalc = false;
					value = _macroManager.GetNextCommandValue();
				} else if (".".Equals(value)) {
					_calcController.Handle(value);
					_isCalc = false;
					// The calculator's displayed result is handed back to the caller instead of
					// the next macro command.
					value = _calcController.Calculator.OutputNum;
					_isCopyout = true;
				} else if ("<<".Equals(value)) {
					_calcController.SetMode(false);
					_isPaused = true;
					// macro has to wait until user operation is done and clicks done button on screen or execute user operation
					// since user operation should not be recorded
					_calcPause.Reset();
					_calcPause.WaitOne();

					_calcController.SetMode(true);	// rest isRunningMacro mode	
					value = _macroManager.GetNextCommandValue();
				} else if (_opMarkNumberRegex.IsMatch(value)) {
					// For "+12.5", first is "+" and second is "12.5".
					string first = value.Substring(0, 1);
					string second = value.Substring(1, value.Length - 1);
					_calcController.Handle(first);
					_calcController.Handle(second);
					value = _macroManager.GetNextCommandValue();
				} else {
					_calcController.Handle(value);
					value = _macroManager.GetNextCommandValue();
				}
			} 
			else //Macro finished
			{
				// With no macro running, the controller goes back to the mode it uses outside
				// replay.
				_calcController.SetMode(false);
			}
				
		}
		
		private void CheckCalcStart(ref string value)
		{
			if ("@".Equals(value)) {
				_calcShown.Reset();
				_calcController.ShowCalculator(null, false, true);
				value = _macroManager.GetNextCommandValue();
				_isCalc = true;
				// The recursive call handles the first command after "@" with _isCalc already set,
				// and writes its next value back through value.
				this.Run(ref value);
			}
		}
		
		/**
		 * @since 4.6
		 * Check whether or not is one of [+-*\/X]
		 */
		private bool IsOperationMark(string data)
		{
			// Null or empty input, including an empty last macro line, never counts as an
			// operator.
			if (string.IsNullOrEmpty(data))
				return false;

			return _mathOperationMarks.Contains(data);
		}
		
		/*
		 * @since 4.6
		 */
		private void OnCalcShown()
		{
			// when calculator shows, notify CalculatorMacroHandler to continue.
			_calcShown.Set();
		}
	}
}
