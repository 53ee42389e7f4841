// Stand-in for the host navigator shell's application context (Dorveren.SunSystems.App): what the
// shell hands to the application controller - the sign-in service pool, the signed-in user and
// its voucher, the navigation context with the main frame, and the node factory.
using System;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.UI;
using LansaRio.Security.Client;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.App
{
    public class ApplicationContext
    {
        private readonly SecurityServicePool _securityPool;
        private readonly NavigationContext _navigationContext;
        private readonly NodeFactory _nodeFactory = new NodeFactory();
        private User _user;
        private string _voucher;

        /// <summary>
        /// A context whose sign-in service reads the given users file.
        /// </summary>
        public ApplicationContext(string usersFile)
        {
            _securityPool = new SecurityServicePool(this, usersFile);
            _navigationContext = new NavigationContext(this);
        }

        public SecurityServicePool SecurityPool
        {
            get { return _securityPool; }
        }

        /// <summary>
        /// The signed-in user; null before sign-in.
        /// </summary>
        public User User
        {
            get { return _user; }
        }

        /// <summary>
        /// The token of the signed-in session, handed on to the engine and to started programs.
        /// </summary>
        public string Voucher
        {
            get { return _voucher; }
        }

        public NavigationContext NavigationContext
        {
            get { return _navigationContext; }
        }

        public MainFrame Frame
        {
            get { return _navigationContext.Frame; }
        }

        public NodeFactory Nodefactory
        {
            get { return _nodeFactory; }
        }

        /// <summary>
        /// The application controller the shell runs.
        /// </summary>
        public IApplicationController Controller { get; set; }

        internal void SignIn(User user, string voucher)
        {
            _user = user;
            _voucher = voucher;
        }
    }
}
