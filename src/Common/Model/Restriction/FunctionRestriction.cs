/*
 * Keeps a function code, its enable state and a list of per-action restrictions.
 * GetActionRestriction searches the list in order and, when asked, appends a new entry. Since the
 * list only grows through it, each action code appears at most once.
 */
using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.Common.Model.Restriction
{
    /// <summary>
    /// The restriction of one function of a system, with its action restrictions.
    /// </summary>
    public class FunctionRestriction
    {
        private readonly string _functionCode;
        private EnableState _enableState = EnableState.NotSet;
        private readonly List<ActionRestriction> _actionRestrictions = new List<ActionRestriction>();

        public FunctionRestriction(string functionCode)
        {
            _functionCode = functionCode;
        }

        public string FunctionCode
        {
            get { return _functionCode; }
        }

        public EnableState EnableState
        {
            get { return _enableState; }
            set { _enableState = value; }
        }

        public IEnumerable<ActionRestriction> ActionRestrictions
        {
            get { return _actionRestrictions; }
        }

        /// <summary>
        /// With create, a missing action gets a new, enabled restriction; otherwise null.
        /// </summary>
        public ActionRestriction GetActionRestriction(int actionCode, bool create)
        {
            // Codes are compared as whole ints, so 2010005 matches only 2010005 and not action
            // 201. The first match found is returned.
            foreach (ActionRestriction restriction in _actionRestrictions)
            {
                if (restriction.ActionCode == actionCode)
                {
                    return restriction;
                }
            }
            if (!create)
            {
                return null;
            }
            // A new restriction starts enabled, so creating one during a lookup does not by itself
            // block the action.
            ActionRestriction newRestriction = new ActionRestriction(actionCode);
            _actionRestrictions.Add(newRestriction);
            return newRestriction;
        }
    }
}
