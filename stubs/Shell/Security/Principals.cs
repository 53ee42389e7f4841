// Stand-in for the sign-in service's principals (LansaRio.Security.Common and
// LansaRio.Security.Common.Principals, called SystemsUnion.Security.* in older code): users, user
// groups, globals and their properties, as kept in the users file (see UserStore).
using System;
using System.Collections;
using System.Collections.Generic;

namespace LansaRio.Security.Common
{
    /// <summary>
    /// How much of a principal a load brings in.
    /// </summary>
    public enum DetailLevel
    {
        ALL
    }

    /// <summary>
    /// A signed-in or stored user: id, names, properties and group memberships.
    /// </summary>
    public class User
    {
        private readonly Principals.SecurityId _id;
        private readonly string _userName;
        private readonly string _fullName;
        private readonly Principals.PropertyCollection _properties = new Principals.PropertyCollection();
        private readonly Principals.GroupsProperty _groupsProp = new Principals.GroupsProperty();

        internal User(Principals.SecurityId id, string userName, string fullName)
        {
            _id = id;
            _userName = userName;
            _fullName = fullName;
        }

        public Principals.SecurityId Id
        {
            get { return _id; }
        }

        public string UserName
        {
            get { return _userName; }
        }

        public string FullName
        {
            get { return _fullName; }
        }

        public Principals.PropertyCollection Properties
        {
            get { return _properties; }
        }

        public Principals.GroupsProperty GroupsProp
        {
            get { return _groupsProp; }
        }
    }

    /// <summary>
    /// Thrown when a signed-in user may not run an application.
    /// </summary>
    public class InsufficientPermissionException : Exception
    {
        public InsufficientPermissionException(string userName, string applicationName)
            : base(String.Format("User '{0}' is not permitted to run {1}.", userName, applicationName))
        {
        }
    }
}

namespace LansaRio.Security.Common.Principals
{
    public enum PrincipalType
    {
        User,
        UserGroup,
        Global
    }

    /// <summary>
    /// The id of a principal; two ids are equal when their GUIDs are.
    /// </summary>
    public class SecurityId
    {
        private readonly Guid _guid;

        public SecurityId(string id)
        {
            _guid = new Guid(id);
        }

        public Guid Guid
        {
            get { return _guid; }
        }

        public static explicit operator Guid(SecurityId id)
        {
            return id._guid;
        }

        public override bool Equals(object obj)
        {
            SecurityId other = obj as SecurityId;
            return other != null && other._guid == _guid;
        }

        public override int GetHashCode()
        {
            return _guid.GetHashCode();
        }

        public override string ToString()
        {
            return _guid.ToString();
        }
    }

    /// <summary>
    /// Describes a property that principals of one type may hold.
    /// </summary>
    public class PropertyTemplate
    {
        private readonly string _name;

        internal PropertyTemplate(PrincipalType type, string name)
        {
            _name = name;
        }

        internal string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// A named value held by a principal.
    /// </summary>
    public class Property
    {
        private readonly string _name;
        private string _value;

        internal Property(string name, string value)
        {
            _name = name;
            _value = value;
        }

        /// <summary>
        /// A new property made from a template joins the owner's properties at once; it reaches
        /// the store when the owner is updated.
        /// </summary>
        public Property(User owner, PropertyTemplate template)
            : this(template.Name, null)
        {
            owner.Properties.Add(this);
        }

        public string Name
        {
            get { return _name; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Properties by name; an absent name gives null.
    /// </summary>
    public class PropertyCollection : IEnumerable<Property>
    {
        private readonly Dictionary<string, Property> _properties = new Dictionary<string, Property>();

        public Property this[string name]
        {
            get
            {
                Property property;
                _properties.TryGetValue(name, out property);
                return property;
            }
        }

        internal void Add(Property property)
        {
            _properties[property.Name] = property;
        }

        public IEnumerator<Property> GetEnumerator()
        {
            return _properties.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The groups a user is a direct member of.
    /// </summary>
    public class GroupsProperty
    {
        private readonly List<SecurityId> _groupIds = new List<SecurityId>();

        public ICollection<SecurityId> GroupIds
        {
            get { return _groupIds; }
        }
    }

    public class UserGroup
    {
        private readonly SecurityId _id;
        private readonly string _name;
        private readonly PropertyCollection _properties = new PropertyCollection();
        private UserGroup _parent;

        internal UserGroup(SecurityId id, string name)
        {
            _id = id;
            _name = name;
        }

        public SecurityId Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public UserGroup Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        public PropertyCollection Properties
        {
            get { return _properties; }
        }
    }

    /// <summary>
    /// A settings record shared by every user of an application.
    /// </summary>
    public class Global
    {
        private readonly SecurityId _id;
        private readonly PropertyCollection _properties = new PropertyCollection();

        internal Global(SecurityId id)
        {
            _id = id;
        }

        public PropertyCollection Properties
        {
            get { return _properties; }
        }
    }

    /// <summary>
    /// The users of the store. Load reads them afresh; Update writes a user's properties back.
    /// </summary>
    public class UserCollection : IEnumerable<User>
    {
        private readonly UserStore _store;
        private List<User> _users;

        internal UserCollection(UserStore store)
        {
            _store = store;
        }

        public void Load(DetailLevel level)
        {
            _users = _store.ReadUsers();
        }

        public void Update(User user)
        {
            _store.WriteUserProperties(user);
        }

        public IEnumerator<User> GetEnumerator()
        {
            if (_users == null)
            {
                Load(DetailLevel.ALL);
            }
            return _users.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The user groups of the store, read on first use or by Load.
    /// </summary>
    public class UserGroupCollection : IEnumerable<UserGroup>
    {
        private readonly UserStore _store;
        private Dictionary<SecurityId, UserGroup> _groups;

        internal UserGroupCollection(UserStore store)
        {
            _store = store;
        }

        public void Load(DetailLevel level)
        {
            _groups = new Dictionary<SecurityId, UserGroup>();
            foreach (UserGroup group in _store.ReadGroups())
            {
                _groups[group.Id] = group;
            }
        }

        public UserGroup this[SecurityId id]
        {
            get
            {
                if (_groups == null)
                {
                    Load(DetailLevel.ALL);
                }
                UserGroup group;
                _groups.TryGetValue(id, out group);
                return group;
            }
        }

        public IEnumerator<UserGroup> GetEnumerator()
        {
            if (_groups == null)
            {
                Load(DetailLevel.ALL);
            }
            return _groups.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The globals of the store; each is read by Load with its id.
    /// </summary>
    public class GlobalCollection
    {
        private readonly UserStore _store;
        private readonly Dictionary<SecurityId, Global> _globals = new Dictionary<SecurityId, Global>();

        internal GlobalCollection(UserStore store)
        {
            _store = store;
        }

        public void Load(DetailLevel level, SecurityId id)
        {
            Global global = _store.ReadGlobal(id);
            if (global != null)
            {
                _globals[id] = global;
            }
            else
            {
                _globals.Remove(id);
            }
        }

        public Global this[SecurityId id]
        {
            get
            {
                Global global;
                _globals.TryGetValue(id, out global);
                return global;
            }
        }
    }
}
