/*
 * Menu group whose system code is normalised once at construction. A non-null code is trimmed and
 * upper-cased, so " gl " is stored as "GL". A null code, which the two-argument constructor
 * passes, stays null.
 */
using System;

using Dorveren.SunSystems.App.Model;

namespace Dorveren.SunSystems.V4.Menu.Model
{

    public class SunSystems4MenuGroup : MenuGroup
    {
        private GroupType _groupType;
        private string _systemCode;
         
        
        public SunSystems4MenuGroup(string name, string sysName, string systemCode): base(name, sysName)
        {
            if (systemCode != null)
            {
                _systemCode = systemCode.Trim().ToUpper();
            }
        }

        public SunSystems4MenuGroup(string name, string sysName)
            : this(name, sysName, null)
        {
            
        }
        
        public override string SystemCode
        {
            get
            {
                return _systemCode;
            }
        }
    } 
}
