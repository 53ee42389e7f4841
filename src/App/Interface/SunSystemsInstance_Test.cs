using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Dorveren.SunSystems.V4.Model;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.App.Interface
{
    /// <summary>
    /// Engine callbacks of a back-end screen, made the way the engine makes them: the action code,
    /// the parameter block and the data block go to the instance's callback.
    /// </summary>
    [TestFixture]
    public class SunSystemsInstance_Test
    {
        private string _dir;
        private SunSystemsInstance _instance;
        private IntPtr _action, _param, _data;

        [SetUp]
        public void SetUp()
        {
            _dir = TestSupport.NewFolder("ssi");
            _instance = new SunSystemsInstance(TestSupport.PreInitialize(TestSupport.NewContext(_dir)), "V");
            _action = TestSupport.Blanks(2);
            _param = TestSupport.Blanks(5000);
            _data = TestSupport.Blanks(160);
        }

        [TearDown]
        public void TearDown()
        {
            SunSystemsInstance.IsActionInProgress = false;
            Marshal.FreeHGlobal(_action);
            Marshal.FreeHGlobal(_param);
            Marshal.FreeHGlobal(_data);
            Directory.Delete(_dir, true);
        }

        private static void Write(IntPtr block, int offset, string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                Marshal.WriteByte(block, offset + i, (byte)text[i]);
            }
        }

        private void Call(string action)
        {
            Write(_action, 0, action.PadRight(2));
            typeof(SunSystemsInstance).GetMethod("Callback", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(_instance, new object[] { _action, _param, _data });
        }

        /// <summary>
        /// F formats the amount area of a numeric amount field (type 9, justification A) for the
        /// screen: grouped with the field's decimals and right-aligned in the field. A value too
        /// long for the field keeps its rightmost characters and reports an error; other field
        /// types come back empty.
        /// </summary>
        [TestCase("9", 14, "      1,234.56", " ")]
        [TestCase("9", 6, "234.56", "E")]
        [TestCase("X", 14, "", " ")]
        public void FormatCallFormatsTheAmountForTheField(string type, int length, string expected, string status)
        {
            // Field 3, its length, type, justification A, decimals 2; amount 1234.56.
            Write(_param, 4100, "003" + length.ToString("00") + type + "A  2");
            Write(_data, 62, "000000000001234560");
            // The separators the engine's open (O) gives the session.
            SunSystems4Settings.DECIMAL_SEPARATOR.ValueObject = ".";
            SunSystems4Settings.THOUDSAND_SEPARATOR.ValueObject = ",";
            Call("F");
            Assert.AreEqual(expected, new ScreenHandlerData(_data, Encoding.Default).Data.Substring(0, 62).TrimEnd());
            Assert.AreEqual(status, Marshal.PtrToStringAnsi(_param + 4110, 1));
        }

        /// <summary>
        /// RX runs the .exe or .bat program named after the two-character code, with the
        /// arguments after it; code "09" returns while the program still runs, other codes wait
        /// for it to end.
        /// </summary>
        [TestCase("01", true)]
        [TestCase("09", false)]
        public void ReturnsExchangesCallRunsTheProgram(string code, bool waits)
        {
            string dir = Path.Combine(Path.GetTempPath(), "rx" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            try
            {
                // The program waits until it may go on, then writes its argument.
                string program = Path.Combine(dir, "rx.bat");
                File.WriteAllText(program, "#!/bin/sh\nwhile [ ! -f " + dir + "/go ]; do sleep 0.1; done\necho \"$1\" > " + dir + "/done\n");
                System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
                string done = Path.Combine(dir, "done");
                if (waits)
                {
                    File.WriteAllText(Path.Combine(dir, "go"), "");
                }
                Write(_data, 0, (code + program + "RETURN42").PadRight(160));
                Call("RX");
                Assert.AreEqual(" ", Marshal.PtrToStringAnsi(_param + 4110, 1));
                Assert.AreEqual(waits, File.Exists(done));
                File.WriteAllText(Path.Combine(dir, "go"), "");
                for (int i = 0; i < 100 && !File.Exists(done); i++)
                {
                    System.Threading.Thread.Sleep(50);
                }
                Assert.AreEqual("RETURN42", File.ReadAllText(done).Trim());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
