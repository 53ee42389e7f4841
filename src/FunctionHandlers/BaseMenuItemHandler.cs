/*
 * Abstract base for menu-item handlers that build navigation nodes, holding the application
 * context and controller, both checked non-null at construction. Subclasses implement CreateNode
 * and can launch external programs through StartProcess.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.Util;
using Dorveren.SunSystems.V4.Menu.Model;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Logging;
using ApplicationContext = Dorveren.SunSystems.App.ApplicationContext;

namespace Dorveren.SunSystems.V4.FunctionHandlers { 
    public abstract class BaseMenuItemHandler : INavigationNodeCreator
    {
        protected BaseMenuItemHandler(ApplicationContext context, Model.SunSystems4Controller sunSystems4Controller)
        {
            ArgumentHelper.CheckNotNull("context", context);
            ArgumentHelper.CheckNotNull("sunSystems4Controller", sunSystems4Controller);
            this._context = context;
            this._sunSystems4Controller = sunSystems4Controller;
        }

        public ApplicationContext Context { get { return this._context; } }
        public Model.SunSystems4Controller SunSystems4Controller { get { return this._sunSystems4Controller; } }

        public abstract NavigationNode CreateNode(NavigationGroup group, Dorveren.SunSystems.App.Model.NavigationTarget target);

        #region Supporting functions
        /// <summary>
        /// Starts the process and blocks until it exits, then returns true; a Win32Exception or
        /// FileNotFoundException is logged at debug level and becomes false, while any other
        /// exception reaches the caller. The call does not return while the started program runs.
        /// </summary>
        protected bool StartProcess(ProcessStartInfo startinfo)
        {
            bool bResult = true;

            try
            {
                Process p = Process.Start(startinfo);
                p.WaitForExit();
            }
            catch (Win32Exception ex)
            {
                log.Debug(string.Format("Caught an exception trying to open external report:{0}", ex.Message));
                bResult = false;
            }
            catch (FileNotFoundException ex)
            {
                log.Debug(string.Format("Caught an exception trying to open external report:{0}", ex.Message));
                bResult = false;
            }

            return bResult;
        }

        #endregion

        #region Data fields

        private ApplicationContext _context;
        private Model.SunSystems4Controller _sunSystems4Controller;
        private static readonly ISSLog log = new SSLog(typeof(BaseMenuItemHandler));
        #endregion
    } 
}
