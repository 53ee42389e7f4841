/*
 * Drives the calculator controller directly, without any form, to check both its arithmetic and
 * the macro entries it reports. RecordMacro presses keys one at a time in the mode Run uses
 * outside replay, collects the reported entries through MacroTestCalculatorRecorder, and checks
 * the running results and then the whole recorded list. RunMacro switches to replay mode and feeds
 * whole recorded tokens such as "5.5", "100%" and "+M" to check that replayed input gives the same
 * arithmetic. MacroTestCalculatorRecorder repeats the merging rules of the handler's Record, so
 * the expected list can be checked without a macro manager.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI.Calculator
{
	/// <summary>
	/// Since V4.6, to improve the testibility of logic behind GUI.
	/// </summary>
	[TestFixture]
	public class Calculator_Test
	{
		[Test]
		public void RecordMacro()
		{
			CalculatorController controller = CalculatorController.GetInstance();
			controller.SetMode(false);
			MacroTestCalculatorRecorder recorder = new MacroTestCalculatorRecorder();
			controller.SendMacroContent += new RecordMacroDelegate(recorder.Record);
			controller.ExitAction += new ExitDelegate(controller.Exit);
			
			controller.Handle("1");
			controller.Handle(".");
			controller.Handle("6");
			controller.Handle("+");
			controller.Handle("1");
			controller.Handle("=");
			// The digit and point keys are reported as one entry, "1.6" in macros[0], and 1.6 + 1
			// gives 2.6.
			Assert.AreEqual("2.6", controller.Calculator.OutputNum);
			controller.Handle("C");
			
			controller.Handle("1");
			controller.Handle("1");
			controller.Handle("+");
			controller.Handle("1");
			controller.Handle("=");
			Assert.AreEqual("12", controller.Calculator.OutputNum);
			
			// Pressing "-" straight after "+" replaces the operator, so the result is 12 - 2 = 10
			// and the list keeps only "-".
			controller.Handle("+");
			controller.Handle("-");
			controller.Handle("2");
			controller.Handle("=");
			Assert.AreEqual("10", controller.Calculator.OutputNum);
			
			controller.Handle("M+");
			Assert.AreEqual("10", controller.Calculator.MemoryNum);
			// M followed by + adds the displayed 10 to memory, giving 20, and is reported as a
			// single "M+" entry (macros[10]).
			controller.Handle("M");
			controller.Handle("+");
			Assert.AreEqual("20", controller.Calculator.MemoryNum);
			
			// + M = adds memory to the display: 10 + 20 = 30.
			controller.Handle("+");
			controller.Handle("M");
			controller.Handle("=");
			Assert.AreEqual("30",controller.Calculator.OutputNum);
			
			controller.Handle("+");
			controller.Handle("1");
			controller.Handle("0");
			controller.Handle("0");
			// 100% of the current 30 is 30, so the display stays at 30 until = gives 30 + 30 = 60.
			controller.Handle("%");
			Assert.AreEqual("30", controller.Calculator.OutputNum);
			controller.Handle("=");
			Assert.AreEqual("60", controller.Calculator.OutputNum);
			
			// M followed by - subtracts the displayed 60 from memory: 20 - 60 = -40.
			controller.Handle("M");
			controller.Handle("-");
			Assert.AreEqual("-40", controller.Calculator.MemoryNum);
			controller.Handle("MC");
			Assert.AreEqual(string.Empty, controller.Calculator.MemoryNum);
			
			controller.Handle("C");
			Assert.AreEqual("0", controller.Calculator.OutputNum);
			
			controller.Handle("!");
			controller.Handle("ENTER");
			
			List<string> macros = recorder.Records;
			foreach (string s in macros) {
				Console.WriteLine(s);
			}
			// The expected list holds no "=" or "ENTER" entries, so those keys are not reported,
			// while "!" is.
			Assert.AreEqual(19, macros.Count);
			Assert.AreEqual("1.6", macros[0]);
			Assert.AreEqual("+", macros[1]);
			Assert.AreEqual("1", macros[2]);
			Assert.AreEqual("C", macros[3]);
			Assert.AreEqual("11", macros[4]);
			Assert.AreEqual("+", macros[5]);
			Assert.AreEqual("1", macros[6]);
			Assert.AreEqual("-", macros[7]);
			Assert.AreEqual("2", macros[8]);
			Assert.AreEqual("M+", macros[9]);
			Assert.AreEqual("M+", macros[10]);
			Assert.AreEqual("+", macros[11]);
			Assert.AreEqual("M", macros[12]);
			Assert.AreEqual("+", macros[13]);
			Assert.AreEqual("100%", macros[14]);
			Assert.AreEqual("M-", macros[15]);
			Assert.AreEqual("MC", macros[16]);
			Assert.AreEqual("C", macros[17]);
			Assert.AreEqual("!", macros[18]);
		}
		
		[Test]
		public void RunMacro()
		{
			CalculatorController controller = CalculatorController.GetInstance();
			controller.SetMode(true);
			
			// Replay feeds whole tokens, and results appear without "=": 5.5 + 4 shows 9.5.
			controller.Handle("5.5");
			controller.Handle("+");
			controller.Handle("4");
			Assert.AreEqual("9.5", controller.Calculator.OutputNum);
			
			controller.Handle("C");
			Assert.AreEqual("0", controller.Calculator.OutputNum);
			controller.Handle("11");
			controller.Handle("+");
			controller.Handle("1");
			Assert.AreEqual("12", controller.Calculator.OutputNum);
			controller.Handle("-");
			controller.Handle("2");
			Assert.AreEqual("10", controller.Calculator.OutputNum);
			
			controller.Handle("M+");
			Assert.AreEqual("10", controller.Calculator.MemoryNum);
			
			// + M adds the stored 10 to the displayed 10, giving 20.
			controller.Handle("+");
			controller.Handle("M");
			Assert.AreEqual("20",controller.Calculator.OutputNum);
			
			controller.Handle("+");
			// 100% of the displayed 20 is added, giving 40.
			controller.Handle("100%");
			Assert.AreEqual("40", controller.Calculator.OutputNum);
			
			// The combined tokens "+M" and "+MR" each add the stored 10: 40 becomes 50, then 60.
			controller.Handle("+M");
			Assert.AreEqual("50", controller.Calculator.OutputNum);
			controller.Handle("+MR");
			Assert.AreEqual("60", controller.Calculator.OutputNum);
			controller.Handle("MC");
			Assert.AreEqual(string.Empty, controller.Calculator.MemoryNum);
		}
	}
	
	internal class MacroTestCalculatorRecorder
	{
		private List<string> _records = new List<string>();
		private List<string> _mathOperationMarks = new List<string>();
		
		public MacroTestCalculatorRecorder()
		{
			_mathOperationMarks.Add("X");
			_mathOperationMarks.Add("+");
			_mathOperationMarks.Add("-");
			_mathOperationMarks.Add("*");
			_mathOperationMarks.Add("/");
		}
		
		public void Record(string data)
		{
			// Expects at least one earlier record whenever data is an operation mark or "%", since
			// both branches read the last entry.
			int recordsLength = _records.Count;
			if (this.IsOperationMark(data)
			    && this.IsOperationMark(_records[recordsLength - 1]))
			{
				// note: here  just an approximation to the actual MacroManager replace
				Console.WriteLine("Repleace: " + _records[recordsLength - 1] + " To " + data);
				
				_records[recordsLength - 1] = data;
				return;
			}
			else if ("%".Equals(data))
			{
				Console.WriteLine("Append: " + _records[recordsLength - 1] + " To " + _records[recordsLength - 1] + data);
				
				_records[recordsLength - 1] = _records[recordsLength - 1] + data;
				return;
			}
			
			Console.WriteLine("Recorded: " + data);
			_records.Add(data);
		}
		
		public List<string> Records
		{
			get {
				return _records;
			}
		}
		
		public bool IsOperationMark(string data)
		{
			return _mathOperationMarks.Contains(data);
		}
	}
}
