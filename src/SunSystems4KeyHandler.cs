/*
 * Maps function keys and typed commands to host actions. F4, F9 and F8 go to the macro manager, a
 * context dialog and the shared calculator. Escape pauses a running macro and ends a paused one.
 * On Enter, the typed Input is read as a macro resume reply, a "\" macro request or an "@"
 * calculator request. Input is cleared after each command it triggers. BuildMenuItem turns typed
 * text into a hidden menu item whose Url comes from SunSystems4Controller.URL_FORMAT.
 */
using System;
using System.Windows.Forms;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.UI.Calculator;
using Dorveren.SunSystems.V4.App.Resources;
using MenuItem = Dorveren.SunSystems.App.Model.MenuItem;

namespace Dorveren.SunSystems.V4
{
    /// <summary>
    /// This handler is used to handle Sunsystems 4 key inputs
    /// </summary>
    public class SunSystems4KeyHandler : IKeyHandler
    {
        private static int NEXT_CURSOR = 81;
        /// <summary>
        /// Exposed through AcceptedKeysLength, and picks the two-part branch in BuildMenuItem.
        /// </summary>
        private const int _maxKeysLength = 4;
        /// <summary>
        /// Text typed so far. It is set through Input by the caller and reset to empty once a
        /// command consumes it.
        /// </summary>
        private String _input;
        private SunSystems4Controller _controller;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controller"></param>
        public SunSystems4KeyHandler(SunSystems4Controller controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Handle the Sunsystems 4 key event
        /// </summary>
        /// <param name="keyArgs"></param>
        public void Handle(KeyEventArgs keyArgs)
        {
            if (keyArgs.KeyCode == Keys.F4)
            {
                _controller.SunSystemsInstance.MacroManager.HandleMacroRequest(2);
                keyArgs.Handled = true;
            }
            else if (keyArgs.KeyCode == Keys.F8)
            {
                CalculatorController.GetInstance().ShowCalculator();
                keyArgs.Handled = true;
            }
            else if (keyArgs.KeyCode == Keys.Enter)
            {
                // While a macro runs, only input matching the resume pattern is passed to the
                // active screen. Anything else leaves Enter unhandled.
                if (_controller.SunSystemsInstance.MacroManager.IsMacroRunning)
                {
                    if (!String.IsNullOrEmpty(Input) && Macro.RESUME_REGEX.IsMatch(Input))
                    {
                        _controller.SunSystemsInstance.ActiveScreenModel.CompleteAccept(" ", Input, NEXT_CURSOR);
                        Input = String.Empty;
                        keyArgs.Handled = true;
                    }
                }
                else
                {
                    // With no macro running, a lone "\" sends the same macro request as F4.
                    if (!String.IsNullOrEmpty(Input) && Input.Equals("\\"))
                    {
                        _controller.SunSystemsInstance.MacroManager.HandleMacroRequest(2);
                        Input = String.Empty;
                        keyArgs.Handled = true;
                    }
                }

                // Checked after both macro branches, so "@" opens the calculator whether or not a
                // macro runs. Input already consumed above is empty by now and cannot match.
                if (!String.IsNullOrEmpty(Input) && Input.Equals("@"))
                {
                    CalculatorController.GetInstance().ShowCalculator();
                    Input = String.Empty;
                    keyArgs.Handled = true;
                    return;
                }
            }
            else if (keyArgs.KeyCode == Keys.F9)
            {
                ContextInformationForm form = new ContextInformationForm(_controller);
                form.ShowDialog();
                keyArgs.Handled = true;
            }
            else if (keyArgs.KeyCode == Keys.Escape)
            {
                // The first Escape pauses the macro and a second one ends it. With no macro
                // running, Escape is left unhandled so it reaches other handlers.
                if (_controller.SunSystemsInstance.MacroManager.IsMacroRunning)
                {
                    if (_controller.SunSystemsInstance.MacroManager.IsMacroPaused)
                    {
                        _controller.SunSystemsInstance.MacroManager.EndRunning();
                    }
                    else
                    {
                        _controller.SunSystemsInstance.MacroManager.PauseMacro();
                    }
                    keyArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Getter and Setter for the input
        /// </summary>
        public String Input
        {
            get
            {
                return _input;
            }
            set
            {
                _input = value;
            }
        }

        /// <summary>
        /// Getter for the accepted key length
        /// </summary>
        public int AcceptedKeysLength
        {
            get
            {
                return _maxKeysLength;
            }
        }

        /// <summary>
        /// Build a Sunsystems 4 SunSystems4MenuItem. If the input is
        /// a combination code then  combine URLs differently than
        /// just a 4 length code. Note the length 4 code is maybe screen naviagate code.
        /// </summary>
        /// <param name="text"></param>
        public MenuItem BuildMenuItem(String text)
        {
            MenuItem menuItem;
            // text must not be null. Example: "ABCD" gives cmdCode1 "AB" and cmdCode2 "CD", and
            // the Url is URL_FORMAT filled with "AB" and "CD". Any other length, such as "GL",
            // goes to the else branch with an empty first part.
            if (text.Length == _maxKeysLength)
            {
                String cmdCode1 = text.Substring(0, 2);
                    String cmdCode2 = text.Substring(2, 2);
                    menuItem = new SunSystems4MenuItem(_controller, cmdCode2, cmdCode2, cmdCode2, MenuIconType.SCREEN);
                menuItem.Url = String.Format(SunSystems4Controller.URL_FORMAT, cmdCode1, cmdCode2);
                menuItem.IsHidden = true;
            }
            else
            {
                menuItem = new SunSystems4MenuItem(_controller, text, text, text, MenuIconType.SCREEN);
                menuItem.Url = String.Format(SunSystems4Controller.URL_FORMAT, String.Empty, text);
                menuItem.IsHidden = true;
            }
            return menuItem;
        }
    }
}
