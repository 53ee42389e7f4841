/*
 * Launches external programs for menu items reached through the application-link URI scheme.
 * Initialize builds the handler, and its constructor registers it with the context's node factory
 * for that scheme, so the factory routes such targets to CreateNode. CreateNode looks up the menu
 * item, builds a start request from its executable, working directory and arguments, adds the
 * context voucher as an environment variable, and runs the program through StartProcess, showing
 * an error box if it cannot start. It never returns a node; running the program is its only
 * effect.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.Util.I18N;
using Dorveren.SunSystems.V4.Menu.Model; 
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Logging;
using NavigationTarget = Dorveren.SunSystems.App.Model.NavigationTarget;
using ApplicationContext = Dorveren.SunSystems.App.ApplicationContext;

namespace Dorveren.SunSystems.V4.FunctionHandlers {

	/// <summary>
	/// Handles the menu items which links to external applications.
	/// </summary>
    public class ExternalApplicationHandler : BaseMenuItemHandler { 
        private static readonly string ExternalApplicationCategory = NamespaceResources.GetText(typeof(ExternalApplicationHandler), "external_application_category", "External Application Link");
        private static readonly string RunApplicationFail = NamespaceResources.GetText(typeof(ExternalApplicationHandler), "run_application_fail", "FILE LINK");   

        private ExternalApplicationHandler(ApplicationContext context, Model.SunSystems4Controller sunSystems4Controller) : base(context,sunSystems4Controller){
            var nodeFactory = context.Nodefactory;
            nodeFactory.RegisterNodeCreator(Model.SunSystems4Controller.SUNSYSTEMS_APPLINK_URI_SCHEME, this);
        }

        public static INavigationNodeCreator Initialize(ApplicationContext context, Model.SunSystems4Controller sunSystems4Controller) {
            return new ExternalApplicationHandler(context, sunSystems4Controller);
        }

        public override NavigationNode CreateNode(NavigationGroup containerGroup, NavigationTarget target) {
            var menuItem = SunSystems4Controller.FindMenuItem(target.Uri);
            // Only a found item whose menu item type is 5 is launched; anything else is logged as
            // a warning and skipped.
            if (null != menuItem && 5 == menuItem.Function.MenuItemType) {
                ProcessStartInfo psInfo = new ProcessStartInfo();

                string executableName = menuItem.Function.ExecutableName;
                // Executable name and working directory go through EnvironmentVariableParser; the
                // arguments are only trimmed and passed as they are.
                psInfo.FileName = Dorveren.SunSystems.App.Util.EnvironmentVariableParser.Parse(executableName);
                
                string workingDir = menuItem.Function.WorkingDir;
                // A null working directory becomes an empty string before parsing.
                workingDir = (null == workingDir ?"" :workingDir.Trim());
                psInfo.WorkingDirectory = Dorveren.SunSystems.App.Util.EnvironmentVariableParser.Parse(workingDir);
                
                string cmdLineArg = menuItem.Function.CmdLineArg;
                cmdLineArg = (null == cmdLineArg ? "" :cmdLineArg.Trim());
                psInfo.Arguments = cmdLineArg;
                
                if (psInfo.EnvironmentVariables != null) {
                    psInfo.EnvironmentVariables["SUNSYSTEMS_VOUCHER"] = this.Context.Voucher;
                    // UseShellExecute must be false for the added environment variable to reach
                    // the child; with it true, Process.Start refuses a start request that carries
                    // environment variables. The file name is then run directly rather than opened
                    // through the shell.
                    psInfo.UseShellExecute = false;
                }

                if (!StartProcess(psInfo)) { 
                    var caption = ExternalApplicationCategory;
                    var msggg = RunApplicationFail; 
                    // string.Format only inserts the executable name if the localized text has a
                    // {0} placeholder; the fallback text has none, so it is shown unchanged.
                    msggg = string.Format(msggg, menuItem.Function.ExecutableName);
                    MessageBox.Show(msggg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);  
                } 
            } else {
                log.Warn("Application menu item not found for {0}", target.Uri);
            }
            // The launch is a side effect only; callers always receive null.
            return null;
        }

        #region Data members
        private static ISSLog log = new SSLog(typeof(ExternalApplicationHandler));
        #endregion
    }
}
