namespace Dorveren.SunSystems.V4.Common.Model
{
    /// <summary>
    /// An operator button sent by the back end: the caption and the macro the button runs.
    /// </summary>
    public class OperatorButton
    {
        private readonly string _buttonName;
        private readonly string _macroName;

        public OperatorButton(string buttonName, string macroName)
        {
            _buttonName = buttonName;
            _macroName = macroName;
        }

        public string ButtonName
        {
            get { return _buttonName; }
        }

        public string MacroName
        {
            get { return _macroName; }
        }
    }
}
