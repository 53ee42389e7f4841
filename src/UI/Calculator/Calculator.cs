/*
 * Holds calculator state shared by the action classes. That state is the left operand, the
 * displayed output string, memory, a pending operation and a flag marking a typed number not yet
 * sent to the macro recorder. Actions change this state through the public properties.
 * DoPendingOperation applies the pending operation to FirstNum and the output. Output and memory
 * changes raise events for listeners. Controller must be assigned before any parse or format step,
 * because NumberFormatInfo is read from it.
 */
using System;
using System.Collections.Generic;
using Dorveren.SunSystems.V4.UI.Calculator.MathOperation;

namespace Dorveren.SunSystems.V4.UI.Calculator
{
    /// <summary>
    /// Calculator
    /// </summary>
    public class Calculator
    {
        /// <summary>
        /// Left operand of the pending operation, or the last result.
        /// </summary>
        private double _firstNum;
        /// <summary>
        /// Empty or null means no value is stored in memory.
        /// </summary>
        private string _memoryNum;
        /// <summary>
        /// Kept as a string so typing can append digits and a separator.
        /// </summary>
        private string _outputNum = CalculatorCodes.Num0;
        /// <summary>
        /// Read by the combined-code matcher, which prepends it to the input before matching.
        /// </summary>
        private string _codePrefix;
        private bool _isFirstNum;
        /// <summary>
        /// True while the output holds a typed number not yet sent to the macro recorder.
        /// </summary>
        private bool _isNeedRecord;
        /// <summary>
        /// Null when no binary operation awaits its right operand.
        /// </summary>
        private IMathOperation _pendingOp;
        /// <summary>
        /// Keyed by operator code, each code once. Add throws on a duplicate key.
        /// </summary>
        private Dictionary<string, IMathOperation> _mathOperations = new Dictionary<string, IMathOperation>();
        private CalculatorController _controller;

        /// <summary>
        /// Constructor
        /// </summary>
        public Calculator()
        {            
            InitialMathOperations();
        }

        /// <summary>
        /// Initial math operations
        /// </summary>
        private void InitialMathOperations()
        {
            _mathOperations.Add(CalculatorCodes.Add, new AddOperation());
            _mathOperations.Add(CalculatorCodes.Substract, new SubstractOperation());
            _mathOperations.Add(CalculatorCodes.Multiply, new MultiplyOperation());
            _mathOperations.Add(CalculatorCodes.Divide, new DivideOperation());
            _mathOperations.Add(CalculatorCodes.Percent, new PercentOperation());
            // "X" is a second key for multiplication.
            _mathOperations.Add(CalculatorCodes.XMultiply, new MultiplyOperation());
        }

        /// <summary>
        /// Controller
        /// </summary>
        public CalculatorController Controller
        {
            get
            {
                return _controller;
            }
            set
            {
                _controller = value;
            }
        }

        /// <summary>
        /// First number
        /// </summary>
        public double FirstNum
        {
            get
            {
                return _firstNum;
            }
            set
            {
                _firstNum = value;
            }
        }

        /// <summary>
        /// Output number
        /// </summary>
        public string OutputNum
        {
            get
            {
                return _outputNum;
            }
            set
            {
                // Null or empty becomes "0", so later parsing always has a digit.
                if (string.IsNullOrEmpty(value))
                {
                    _outputNum = CalculatorCodes.Num0;
                }
                else
                {
                    _outputNum = value;
                }
                // Fires on every assignment, even when the value is unchanged.
                FireOutputChanged();
            }
        }

        /// <summary>
        /// Memory number
        /// </summary>
        public string MemoryNum
        {
            get
            {
                return _memoryNum;
            }
            set
            {
                // Empty is allowed here and means no stored value.
                _memoryNum = value;
                FireMemoryChanged();
            }
        }

        /// <summary>
        /// Pending math operation
        /// </summary>
        public IMathOperation PendingMathOperation
        {
            get
            {
                return _pendingOp;
            }
            set
            {
                _pendingOp = value;
            }
        }

        /// <summary>
        /// Judge if there is pending operation
        /// </summary>
        /// <returns></returns>
        public bool HasPendingOperation()
        {
            return !(PendingMathOperation == null);
        }

        /// <summary>
        /// Do pending operation
        /// </summary>
        public void DoPendingOperation()
        {
            if (PendingMathOperation != null)
            {
                // Parsed before anything changes, so a bad output string throws with the state
                // untouched.
                double numOutput = Double.Parse(OutputNum, _controller.NumberFormatInfo);
                if (IsNeedRecord)
                {
                    // The typed right operand is recorded before the result replaces it.
                    Controller.SendCalculatorMacroContent(OutputNum);
                }
                // Example: FirstNum 8, pending divide and output "2" give 4. FirstNum and the
                // output both become 4, and the operation is cleared.
                FirstNum = PendingMathOperation.Operate(_firstNum, numOutput);
                OutputNum = FirstNum.ToString(_controller.NumberFormatInfo);
                IsNeedRecord = false;
                PendingMathOperation = null;
            }
        }

        /// <summary>
        /// Get math operation strageti by code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public IMathOperation GetMathOperation(string code)
        {
            // Upper-casing lets "x" find "X". A code with no registered operation throws
            // KeyNotFoundException.
            return _mathOperations[code.ToUpper()];
        }

        /// <summary>
        /// For output number changed event
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> OutputChangedEvent;

        /// <summary>
        /// For memory number changed event
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> MemoryChangedEvent;

        /// <summary>
        /// Fire output changed event
        /// </summary>
        private void FireOutputChanged()
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null delegate.
            EventHandler<ValueChangedEventArgs> handler = OutputChangedEvent;
            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs(OutputNum));
            }
        }

        /// <summary>
        /// Fire memory changed event
        /// </summary>
        private void FireMemoryChanged()
        {
            EventHandler<ValueChangedEventArgs> handler = MemoryChangedEvent;
            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs(MemoryNum));
            }
        }

        /// <summary>
        /// Is the first number or not
        /// </summary>
        public bool IsFirstNumber
        {
            get
            {
                return this._isFirstNum;
            }
            set
            {
                this._isFirstNum = value;
            }
        }

        /// <summary>
        /// Is need record or not
        /// </summary>
        public bool IsNeedRecord
        {
            get
            {
                return this._isNeedRecord;
            }
            set
            {
                this._isNeedRecord = value;
            }
        }

        /// <summary>
        /// Combined code prefix
        /// </summary>
        public string CombinedCodePrefix
        {
            get
            {
                return _codePrefix;
            }
            set
            {
                _codePrefix = value;
            }
        }
    }

    /// <summary>
    /// Value changed event argument
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the new output or memory string raised with the change events.
        /// </summary>
        private string _value;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value"></param>
        public ValueChangedEventArgs(string value)
        {
            _value = value;
        }

        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
        }
    }

    /// <summary>
    /// Calculator codes
    /// </summary>
    public class CalculatorCodes
    {
        /// <summary>
        /// These strings are both the operation keys and the tokens sent to the macro recorder.
        /// </summary>
        public const String Add = "+";
        public const String Substract = "-";
        public const String Multiply = "*";
        public const String XMultiply = "X";
        public const String Divide = "/";
        /// <summary>
        /// AutoPercentAction splits its input on the first character of this code.
        /// </summary>
        public const String Percent = "%";
        public const String Clear = "C";
        /// <summary>
        /// Also used by CloseAndCopyResultAction as its exit code.
        /// </summary>
        public const String Point = ".";
        public const String Equal = "=";
        public const String Memory = "M";
        public const String MemoryRecall = "MR";
        public const String MemoryAdd = "M+";
        public const String MemorySubstract = "M-";
        public const String MemoryClear = "MC";
        /// <summary>
        /// ResetOperationAction keeps only the first character, so "+M" or "+MR" selects the "+"
        /// operation.
        /// </summary>
        public const String AddMemory = "+M";
        public const String SubstractMemory = "-M";
        public const String MultiplyMemory = "*M";
        public const String XMultiplyMemory = "XM";
        public const String DivideMemory = "/M";
        public const String AddMemoryRecall = "+MR";
        public const String SubstractMemoryRecall = "-MR";
        public const String MultiplyMemoryRecall = "*MR";
        public const String XMultiplyMemoryRecall = "XMR";
        public const String DivideMemoryRecall = "/MR";
        public const String Num1 = "1";
        public const String Num2 = "2";
        public const String Num3 = "3";
        public const String Num4 = "4";
        public const String Num5 = "5";
        public const String Num6 = "6";
        public const String Num7 = "7";
        public const String Num8 = "8";
        public const String Num9 = "9";
        public const String Num0 = "0";
        /// <summary>
        /// Used by CloseAction as its exit code.
        /// </summary>
        public const String Exclamation = "!";
        public const String Enter = "ENTER";
    }
}
