using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Dorveren.SunSystems.V4.Actions;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.GUI.Action;
using NUnit.Framework;

namespace Dorveren.SunSystems.V4.UI.Model
{
    /// <summary>
    /// The screen model of a back-end function while the engine waits in a field accept.
    /// </summary>
    [TestFixture]
    public class InteractiveScreenModel_Test
    {
        /// <summary>
        /// The toolbar's Duplicate and Dup-to-end answer the pending accept with their marks:
        /// Duplicate "." (copy from the previous entry, go on to the next field), Dup-to-end ":"
        /// (the back end asks for the same field again). Back ("B", no action) on field 1 stays there.
        /// </summary>
        [TestCase(typeof(DuplicateAction), ".", 2)]
        [TestCase(typeof(DuptoEndAction), ":", 1)]
        [TestCase(null, "B", 1)]
        public void ToolbarDuplicateActionsAnswerTheFieldAccept(Type actionType, string status, int nextField)
        {
            string dir = TestSupport.NewFolder("ism");
            IntPtr param = TestSupport.Blanks(5000);
            IntPtr data = TestSupport.Blanks(160);
            try
            {
                SunSystems4Controller controller = TestSupport.PreInitialize(TestSupport.NewContext(dir));
                SunSystemsInstance instance = new SunSystemsInstance(controller, "V");
                TestSupport.SetField(controller, "_sunSystemsInstance", instance);
                // A function screen is active (as after its template), shown in a window that
                // displays nothing.
                InteractiveScreenModel model = instance.InteractiveScreenModel;
                TestSupport.SetField(instance, "_activeScreenModel", model);
                TestSupport.SetField(model, "_activeWindow", new DummyWindow());

                FieldScreenHandlerParameters field = new FieldScreenHandlerParameters(param);
                field.FieldNumber = 1;
                ScreenHandlerData accepted = new ScreenHandlerData(data, Encoding.Default);

                // The engine thread waits in the accept of field 1.
                SunSystemsInstance.IsActionInProgress = true;
                Thread engine = new Thread(() => model.Accept(field, accepted));
                engine.IsBackground = true;
                engine.Start();
                for (int i = 0; i < 200 && SunSystemsInstance.IsActionInProgress; i++)
                {
                    Thread.Sleep(25);
                }

                if (actionType == null)
                {
                    model.CompleteAccept(status, "", 2);
                }
                else
                {
                    AbstractAction action = (AbstractAction)Activator.CreateInstance(actionType, null, controller);
                    action.Perform();
                }
                Assert.IsTrue(engine.Join(10000), "the accept was not answered");
                Assert.AreEqual(status, Marshal.PtrToStringAnsi(param + 4110, 1));
                Assert.AreEqual(nextField.ToString("000"), Marshal.PtrToStringAnsi(param + 4100, 3));
            }
            finally
            {
                SunSystemsInstance.IsActionInProgress = false;
                Marshal.FreeHGlobal(param);
                Marshal.FreeHGlobal(data);
                Directory.Delete(dir, true);
            }
        }
    }
}
