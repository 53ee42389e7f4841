// Stand-in for the sign-in service (LansaRio.Security.Client / LansaRio.Security.Common, called
// SystemsUnion.Security.* in older code): a pool of services that signs users in and reads and
// writes users, groups, globals and property templates kept in a small users file (users.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LansaRio.Security.Common;
using LansaRio.Security.Common.Principals;

namespace LansaRio.Security.Common
{
    public interface ISecurityService
    {
        UserCollection Users { get; }
        UserGroupCollection Groups { get; }
        GlobalCollection Globals { get; }
        PropertyTemplate GetTemplate(PrincipalType type, string propertyName);
    }
}

namespace LansaRio.Security.Client
{
    /// <summary>
    /// Hands out security services over one users file and signs users in for the application
    /// context.
    /// </summary>
    public class SecurityServicePool
    {
        private readonly UserStore _store;
        private readonly Dorveren.SunSystems.App.ApplicationContext _context;
        private readonly Stack<ISecurityService> _free = new Stack<ISecurityService>();

        public SecurityServicePool(Dorveren.SunSystems.App.ApplicationContext context, string usersFile)
        {
            _context = context;
            _store = new UserStore(usersFile);
        }

        public ISecurityService GetService()
        {
            lock (_free)
            {
                if (_free.Count > 0)
                {
                    return _free.Pop();
                }
            }
            return new SecurityService(_store);
        }

        public void Release(ISecurityService service)
        {
            if (service == null)
            {
                return;
            }
            lock (_free)
            {
                _free.Push(service);
            }
        }

        /// <summary>
        /// Checks the name (any case) and password against the users file. On success the user
        /// becomes the context's signed-in user and a new voucher is issued for the session.
        /// </summary>
        public bool Authenticate(string user, string password)
        {
            User signedIn = _store.Authenticate(user, password);
            if (signedIn == null)
            {
                return false;
            }
            _context.SignIn(signedIn, Guid.NewGuid().ToString("N").ToUpper());
            return true;
        }
    }

    internal class SecurityService : ISecurityService
    {
        private readonly UserStore _store;
        private readonly UserCollection _users;
        private readonly UserGroupCollection _groups;
        private readonly GlobalCollection _globals;

        internal SecurityService(UserStore store)
        {
            _store = store;
            _users = new UserCollection(store);
            _groups = new UserGroupCollection(store);
            _globals = new GlobalCollection(store);
        }

        public UserCollection Users
        {
            get { return _users; }
        }

        public UserGroupCollection Groups
        {
            get { return _groups; }
        }

        public GlobalCollection Globals
        {
            get { return _globals; }
        }

        public PropertyTemplate GetTemplate(PrincipalType type, string propertyName)
        {
            PropertyTemplate template = _store.ReadTemplate(type, propertyName);
            if (template == null)
            {
                throw new ArgumentException(String.Format("No {0} property '{1}' is defined.", type, propertyName));
            }
            return template;
        }
    }
}

namespace LansaRio.Security.Common.Principals
{
    /// <summary>
    /// The users file: &lt;security&gt; with &lt;templates&gt;, &lt;globals&gt;, &lt;groups&gt; and
    /// &lt;users&gt;. Every read parses the file afresh; writes go back to it at once.
    /// </summary>
    internal class UserStore
    {
        private readonly string _path;
        private readonly object _lock = new object();

        internal UserStore(string path)
        {
            _path = path;
        }

        private XmlDocument Open()
        {
            XmlDocument document = new XmlDocument();
            document.Load(_path);
            return document;
        }

        private static void ReadProperties(XmlNode node, PropertyCollection properties)
        {
            foreach (XmlElement element in node.SelectNodes("property"))
            {
                properties.Add(new Property(element.GetAttribute("name"), element.GetAttribute("value")));
            }
        }

        private static User ReadUser(XmlElement element)
        {
            User user = new User(new SecurityId(element.GetAttribute("id")), element.GetAttribute("name"), element.GetAttribute("fullName"));
            foreach (XmlElement member in element.SelectNodes("member"))
            {
                user.GroupsProp.GroupIds.Add(new SecurityId(member.GetAttribute("group")));
            }
            ReadProperties(element, user.Properties);
            return user;
        }

        internal User Authenticate(string userName, string password)
        {
            lock (_lock)
            {
                foreach (XmlElement element in Open().SelectNodes("/security/users/user"))
                {
                    if (String.Equals(element.GetAttribute("name"), userName, StringComparison.OrdinalIgnoreCase)
                        && element.GetAttribute("password") == password)
                    {
                        return ReadUser(element);
                    }
                }
            }
            return null;
        }

        internal List<User> ReadUsers()
        {
            List<User> users = new List<User>();
            lock (_lock)
            {
                foreach (XmlElement element in Open().SelectNodes("/security/users/user"))
                {
                    users.Add(ReadUser(element));
                }
            }
            return users;
        }

        internal List<UserGroup> ReadGroups()
        {
            Dictionary<SecurityId, UserGroup> groups = new Dictionary<SecurityId, UserGroup>();
            Dictionary<UserGroup, string> parents = new Dictionary<UserGroup, string>();
            lock (_lock)
            {
                foreach (XmlElement element in Open().SelectNodes("/security/groups/group"))
                {
                    UserGroup group = new UserGroup(new SecurityId(element.GetAttribute("id")), element.GetAttribute("name"));
                    ReadProperties(element, group.Properties);
                    groups[group.Id] = group;
                    parents[group] = element.GetAttribute("parent");
                }
            }
            foreach (KeyValuePair<UserGroup, string> pair in parents)
            {
                if (pair.Value.Length > 0)
                {
                    UserGroup parent;
                    groups.TryGetValue(new SecurityId(pair.Value), out parent);
                    pair.Key.Parent = parent;
                }
            }
            return new List<UserGroup>(groups.Values);
        }

        internal Global ReadGlobal(SecurityId id)
        {
            lock (_lock)
            {
                foreach (XmlElement element in Open().SelectNodes("/security/globals/global"))
                {
                    if (new SecurityId(element.GetAttribute("id")).Equals(id))
                    {
                        Global global = new Global(id);
                        ReadProperties(element, global.Properties);
                        return global;
                    }
                }
            }
            return null;
        }

        internal PropertyTemplate ReadTemplate(PrincipalType type, string name)
        {
            lock (_lock)
            {
                foreach (XmlElement element in Open().SelectNodes("/security/templates/template"))
                {
                    if (element.GetAttribute("type") == type.ToString() && element.GetAttribute("name") == name)
                    {
                        return new PropertyTemplate(type, name);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the stored properties of the user with the same id by the user's properties.
        /// </summary>
        internal void WriteUserProperties(User user)
        {
            lock (_lock)
            {
                XmlDocument document = Open();
                foreach (XmlElement element in document.SelectNodes("/security/users/user"))
                {
                    if (!new SecurityId(element.GetAttribute("id")).Equals(user.Id))
                    {
                        continue;
                    }
                    foreach (XmlNode old in element.SelectNodes("property"))
                    {
                        element.RemoveChild(old);
                    }
                    foreach (Property property in user.Properties)
                    {
                        XmlElement child = document.CreateElement("property");
                        child.SetAttribute("name", property.Name);
                        child.SetAttribute("value", property.Value ?? String.Empty);
                        element.AppendChild(child);
                    }
                    document.Save(_path);
                    return;
                }
            }
            throw new ArgumentException(String.Format("User '{0}' is not in the users file.", user.UserName));
        }
    }
}
