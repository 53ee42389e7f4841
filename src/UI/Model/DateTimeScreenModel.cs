/*
 * Handles the screen that collects the logon date and shows version details. Accept acts only on
 * field 1: it submits the typed date through SetLogonDate unless a running macro supplies a
 * command instead, and then advances FieldNumber. Display copies the version, serial number and
 * registered usage fields into the shared settings as the screen shows them.
 */
using System;
using Dorveren.SunSystems.V4.App;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.UI.Model
{
    public class DateTimeScreenModel : ScreenModel
    {
        private static ISSLog log = new SSLog(typeof(DateTimeScreenModel));
        private const char SPACE = ' ';
        private static int VERSION_FIELD = 18;
        private static int SERIAL_NUMBER_FIELD = 20;
        private static int REGISTER_USAGE_FIELD = 19;

        private SunSystemsInstance _sunSystemsInstance;

        /// <summary>
        /// Passes 0 as the default status, so every ScreenModel callback not overridden here
        /// returns 0 instead of throwing.
        /// </summary>
        public DateTimeScreenModel(SunSystemsInstance sunSystemsInstance)
            : base(0)
        {
            _sunSystemsInstance = sunSystemsInstance;
        }

        public override int Accept(FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            // Every other field number is only skipped over by the increment below.
            if (pars.FieldNumber == 1)
            {
                // After message 68 the logon date comes from the dialog only. A failed one ends
                // the request here; FieldNumber is not advanced, so field 1 is accepted again.
                if (_sunSystemsInstance.LastMessageNum == 68)
                {
                    if (!SetLogonDate(pars, data))
                    {
                        log.Warn("User cancel on the logon date form!");
                        return 0;
                    }
                }
                else if (_sunSystemsInstance.MacroManager.IsMacroRunning)
                {
                    string command = _sunSystemsInstance.MacroManager.GetCommandValue(false);
                    // Checked again after the command is fetched: if the macro is no longer
                    // running, the field's own data is submitted as the logon date instead.
                    if (_sunSystemsInstance.MacroManager.IsMacroRunning)
                    {
                        if (App.Resources.Macro.IsCarriageReturn(command))
                        {
                            // A carriage-return command leaves the data as typed and sets the
                            // status to a NUL character.
                            pars.Status = "\0";
                        }
                        else
                        {
                            // Any other command replaces the field data with the command from
                            // offset 10 onward and switches the instance to the menu screen model.
                            data.ClearData();
                            data.Data = _sunSystemsInstance.MacroManager.SubstringCommand(command, 10);
                            _sunSystemsInstance.ActivateMenuScreenModel();
                        }
                        // Moves the macro on one line, whichever kind of command was consumed.
                        _sunSystemsInstance.MacroManager.ActiveMacro.NextLine();
                    }
                    else
                    {
                        SetLogonDate(pars, data);
                    }
                }
                else
                {
                    // The result is ignored here, so a rejected date still advances FieldNumber,
                    // unlike the message 68 path.
                    SetLogonDate(pars, data);
                }
            }
            pars.FieldNumber++;
            return 0;
        }

        public override int Display(FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            int fieldNum = pars.FieldNumber;
            if (fieldNum == VERSION_FIELD)
            {
                SunSystems4Settings.VERSION.ValueObject = data.Data.Trim();
            }
            else if (fieldNum == SERIAL_NUMBER_FIELD)
            {
                string dd = data.Data.Trim();
                // The serial number is the last space-separated word of the trimmed data, e.g.
                // "Serial 4711" gives "4711".
                string[] ss = dd.Split(SPACE);
                int num = ss.Length;
                if (num > 0)
                {
                    SunSystems4Settings.SERIAL_NUMBER.ValueObject = ss[num - 1].Trim();
                }
            }

            if (fieldNum == REGISTER_USAGE_FIELD)
            {
                SunSystems4Settings.REGISTERED_USAGE.ValueObject = data.Data.Trim();
            }
            return 0;
        }

        /// <summary>
        /// Submits the trimmed field data. On success it sets the status to a space and replaces
        /// the data with the date the instance selected; on failure it sets the status to "!".
        /// Returns whether the date was accepted.
        /// </summary>
        private bool SetLogonDate(FieldScreenHandlerParameters pars, ScreenHandlerData data)
        {
            string dateStr = data.Data.Trim();

            LogonDateResult result = _sunSystemsInstance.SetLogonDate(dateStr);
            if (result.IsSuccess)
            {
                pars.Status = " ";
                data.ClearData();
                data.Data = result.SelectedDate;
            }
            else
            {
                pars.Status = "!";
            }

            return result.IsSuccess;
        }
    }
}
