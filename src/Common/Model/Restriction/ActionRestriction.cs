namespace Dorveren.SunSystems.V4.Common.Model.Restriction
{
    /// <summary>
    /// Whether one screen action of a function may be used. ActionCode is the full action code,
    /// e.g. 2010005 for sub-action 5 of action 201.
    /// </summary>
    public class ActionRestriction
    {
        private readonly int _actionCode;
        private bool _enabled = true;

        public ActionRestriction(int actionCode)
        {
            _actionCode = actionCode;
        }

        public int ActionCode
        {
            get { return _actionCode; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }
}
