using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Restriction
{
    /// <summary>
    /// The menu restrictions of a user group in one database: system, function and action
    /// restrictions. Anything without an entry is not restricted.
    /// </summary>
    public class Sun4MenuRestrictions
    {
        private readonly List<SystemRestriction> _restrictions = new List<SystemRestriction>();

        /// <summary>
        /// Number of system restrictions.
        /// </summary>
        public int Count
        {
            get { return _restrictions.Count; }
        }

        public IEnumerable<SystemRestriction> Restrictions
        {
            get { return _restrictions; }
        }

        /// <summary>
        /// A restriction for a system already present is merged into it: its functions and actions
        /// are added where the existing one has none, and a disabled system stays disabled.
        /// </summary>
        public void Add(SystemRestriction restriction)
        {
            SystemRestriction existing = GetSystemRestriction(restriction.SystemCode, false);
            if (existing == null)
            {
                _restrictions.Add(restriction);
                return;
            }
            existing.IsEnabled = existing.IsEnabled && restriction.IsEnabled;
            foreach (FunctionRestriction function in restriction.FunctionRestrictions)
            {
                FunctionRestriction existingFunction = existing.GetFunctionRestriction(function.FunctionCode, false);
                if (existingFunction == null)
                {
                    existingFunction = existing.GetFunctionRestriction(function.FunctionCode, true);
                    existingFunction.EnableState = function.EnableState;
                }
                foreach (ActionRestriction action in function.ActionRestrictions)
                {
                    if (existingFunction.GetActionRestriction(action.ActionCode, false) == null)
                    {
                        existingFunction.GetActionRestriction(action.ActionCode, true).Enabled = action.Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// System codes are matched without case. With create, a missing system gets a new,
        /// enabled restriction; otherwise null.
        /// </summary>
        public SystemRestriction GetSystemRestriction(string systemCode, bool create)
        {
            foreach (SystemRestriction restriction in _restrictions)
            {
                if (string.Equals(restriction.SystemCode, systemCode, System.StringComparison.OrdinalIgnoreCase))
                {
                    return restriction;
                }
            }
            if (!create)
            {
                return null;
            }
            SystemRestriction newRestriction = new SystemRestriction(systemCode);
            _restrictions.Add(newRestriction);
            return newRestriction;
        }

        public FunctionRestriction GetFunctionRestriction(string systemCode, string functionCode, bool create)
        {
            SystemRestriction system = GetSystemRestriction(systemCode, create);
            return system == null ? null : system.GetFunctionRestriction(functionCode, create);
        }

        public ActionRestriction GetActionRestriction(string systemCode, string functionCode, int actionCode, bool create)
        {
            FunctionRestriction function = GetFunctionRestriction(systemCode, functionCode, create);
            return function == null ? null : function.GetActionRestriction(actionCode, create);
        }
    }
}
