using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Restriction
{
    /// <summary>
    /// The restriction of one system (by its default code), with its function restrictions.
    /// </summary>
    public class SystemRestriction
    {
        private readonly string _systemCode;
        private bool _isEnabled = true;
        private readonly List<FunctionRestriction> _functionRestrictions = new List<FunctionRestriction>();

        public SystemRestriction(string systemCode)
        {
            _systemCode = systemCode;
        }

        public string SystemCode
        {
            get { return _systemCode; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        public IEnumerable<FunctionRestriction> FunctionRestrictions
        {
            get { return _functionRestrictions; }
        }

        /// <summary>
        /// Function codes are matched without case. With create, a missing function gets a new
        /// restriction in state NotSet; otherwise null.
        /// </summary>
        public FunctionRestriction GetFunctionRestriction(string functionCode, bool create)
        {
            foreach (FunctionRestriction restriction in _functionRestrictions)
            {
                if (string.Equals(restriction.FunctionCode, functionCode, System.StringComparison.OrdinalIgnoreCase))
                {
                    return restriction;
                }
            }
            if (!create)
            {
                return null;
            }
            FunctionRestriction newRestriction = new FunctionRestriction(functionCode);
            _functionRestrictions.Add(newRestriction);
            return newRestriction;
        }
    }
}
