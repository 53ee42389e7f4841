/*
 * Hosts a SunSystems 4 session inside the navigation framework and keeps the UI, the back end and
 * background menu loading in step. PreInitialize reads the command-line switches and may start a
 * command-line macro, consuming its login lines. Initialize then runs on the controller's
 * initialization thread: it checks the user, starts the SunSystems instance, blocks until the back
 * end reports the base language, sets the locale, loads the databases and queues the permission
 * and menu loads on a background activity queue. The UI thread calls OnFrameCreated, which
 * captures the UI synchronization context and sets _frameCreated, releasing threads waiting in
 * MainFrame and UISyncContext. Setting-change events redo the date format and menu permissions,
 * and Dispose shuts the instance down and stops the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Actions;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.Navigation;
using Dorveren.SunSystems.App.Navigation.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Actions;
using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.App.Resources;
using Dorveren.SunSystems.V4.Common;
using Dorveren.SunSystems.V4.Common.BusinessManagers;
using Dorveren.SunSystems.V4.Common.Model;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.V4.Common.Model.Restriction;
using Dorveren.SunSystems.V4.FunctionHandlers;
using Dorveren.SunSystems.V4.Menu;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.UI;
using Dorveren.SunSystems.V4.UI.Calculator;
using Dorveren.SunSystems.V4.UI.Model;
using LansaRio.Common.GUI.Action;
using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.GUI.Application;
using LansaRio.Common.Util;
using LansaRio.Common.Util.CommandLine;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Logging;
using LansaRio.Common.Util.Threads;
using LansaRio.Security.Common;

namespace Dorveren.SunSystems.V4.Model
{
    /// <summary>
    /// Encapsulates the control functions required to launch SunSystems 4.x navigator.
    /// </summary>
    public class SunSystems4Controller : IApplicationController, IDisposable
    {
        #region LOGGING
        private static readonly ISSLog log = new SSLog(typeof(SunSystems4Controller));
        #endregion
        #region CONSTANTS
        private const string DOC_FOLDER = "docs";
        private const string HELP_FILE_NAME = "SS4SystemBasics.chm";
        /// <summary>
        /// Builds the help path as folder, slash, then language prefix glued to the file name; with
        /// language code 3 the result is "docs/03SS4SystemBasics.chm".
        /// </summary>
        private const string HELP_FILE_PATH_FORMAT = "{0}/{1}{2}";

        /// <summary>
        /// A macro whose first two lines are both this value is treated as a startup macro:
        /// PreInitialize skips its user and password lines without trying to authenticate.
        /// </summary>
        private const string APP_STARTUP_MACRO = "*";
        /// <summary>
        /// MainFrame waits up to this many times for the frame, each wait lasting
        /// WAIT_FOR_FRAME_CREATED_TIMEOUT, so 30 × 100 ms gives the 3 second limit named in its log
        /// message.
        /// </summary>
        private const int RETRY_CREATING_FRAME_COUNT = 30;
        /// <summary>
        /// Milliseconds per wait on _frameCreated; UISyncContext repeats the wait without limit,
        /// while MainFrame stops after RETRY_CREATING_FRAME_COUNT tries.
        /// </summary>
        private const int WAIT_FOR_FRAME_CREATED_TIMEOUT = 100;
        /// <summary>
        /// Milliseconds per wait on _groupInitial inside InitializeScreenNode, which keeps looping
        /// until an active navigation group exists.
        /// </summary>
        private const int GROUP_INITIAL_TIMEOUT = 500;
        /// <summary>
        /// Splits the positional macro argument into file name, mode and macro name, e.g.
        /// "DAILY.MAC,E,START".
        /// </summary>
        private const char SEPERATOR_OF_MACRO_FILE_NAME_AND_MODE_AND_MACRO_NAME = ',';
        /// <summary>
        /// Mode letters are compared after trimming and upper-casing, so "e" selects Echo; an empty
        /// or unrecognized letter falls back to Interactive.
        /// </summary>
        private const string Mode_Interactive = "I";
        private const string Mode_Echo = "E";
        private const string Mode_Background = "B";

        /// <summary>
        /// Three spaces marks "no database chosen"; it is stored as DATABASE_CODE when the user has
        /// no default database, and while it is current no permission loader is created and a
        /// database change does not reload menus.
        /// </summary>
        private static readonly string DEFAULT_DATABASE_CODE = "   ";

        public static readonly String SUNSYSTEMS_APP_NAME ="Dorveren SunSystems v4";

        public static readonly String SUN4_THEME = "ss4";
        public static readonly string URL_FORMAT = SUN4_THEME + "://./{0}/{1}";

        /// <summary>
        /// URI schemes for the kinds of navigation targets and menu links this controller's
        /// handlers recognize.
        /// </summary>
        public static readonly String SUNSYSTEMS_FUNCTION_URI_SCHEME = "v4function";
        public static readonly String SUNSYSTEMS_URLLINK_URI_SCHEME = "v4urllink";
        public static readonly String SUNSYSTEMS_FILELINK_URI_SCHEME = "v4filelink";
        public static readonly String SUNSYSTEMS_REPORTLINK_URI_SCHEME = "v4rptlink";
        public static readonly String SUNSYSTEMS_APPLINK_URI_SCHEME = "v4applink";
        public static readonly String SUNSYSTEMS_MENU_GROUP_URI_SCHEME = "v4menugroup";
        public static readonly String SUNSYSTEMS_MENU_CATEGORY_URI_SCHEME = "v4menucategory";

        #region fields for supporting localization
        //This field stores the Application Owner code for the controller application
        public static readonly Int16 APPLICATION_OWNER = 2;
        public static readonly Guid IDENTITY = new Guid("DAB31261-A230-46d4-BE81-06CCFC528D30");
        public static readonly Int16 SUNSYSTEMS_SYSTEM_LANG_CODE = 0;
        #endregion

        #region others
        /// <summary>
        /// Set once the user preference exists during Initialize; the UserPreference getter polls
        /// in 1 ms slices until the field is assigned, so UI code running before that point blocks
        /// rather than seeing null.
        /// </summary>
        private readonly ManualResetEvent _userPreferenceLoaded = new ManualResetEvent(false);
        /// <summary>
        /// Cache for InstallDirectory, filled on its first read.
        /// </summary>
        private String _installDir;
        #endregion

        #endregion

        /// <summary>
        /// Runs before Initialize and needs AddCommandLineArguments to have created the switches,
        /// because CheckStartMode and SetMacroCommandLine read them. When a command-line macro is
        /// active, its first line is taken as a user name and its second as a password. Any
        /// exception is logged and rethrown, though errors inside SetMacroCommandLine are caught
        /// there and never reach this handler.
        /// </summary>
        public bool PreInitialize(Dorveren.SunSystems.App.ApplicationContext context)
        {
            #region Load Resource Names
            try
            {
                #region check macro flag
                CheckStartMode();
                #endregion 

                // These three managers must exist before SetMacroCommandLine, which reloads the
                // macro file through SunSystemsFiles and selects the macro through MacroManager.
                _sunSystemsFiles = new SunSystemsFiles(this);
                _macroManager = new MacroManager(this);
                _operatorButtonManager = new OperatorButtonManager(this);
                
                #region handle macro called by command line
                SetMacroCommandLine();

                // ActiveMacro is non-null only when SetMacroCommandLine found the named macro and
                // the parameter dialog, if shown, was not cancelled.
                if (this.MacroManager.ActiveMacro != null)
                {
                    string command = this.MacroManager.ActiveMacro.CurrentLine;
                    string user = this.MacroManager.FilterCommand(command).Trim();
                    // NextLine advances the macro and returns the new current line, so after this
                    // call the macro sits on its password line.
                    command = this.MacroManager.ActiveMacro.NextLine();
                    string password = this.MacroManager.FilterCommand(command).Trim();

                    if (context.SecurityPool.Authenticate(user, password))
                    {
                        // Only the user line is logged verbatim; the password line is written as
                        // asterisks so the macro log never contains it.
                        if (this.MacroManager.IsLogging)
                        {
                            this.MacroManager.ActiveLog.AddMacroLog(this.MacroManager.ActiveMacro.LineIndex, user);
                            this.MacroManager.ActiveLog.AddMacroLog(this.MacroManager.ActiveMacro.LineIndex + 1, "********");
                        }
                        // Moves past the password line, so the macro resumes at its third line
                        // once the session starts.
                        this.MacroManager.ActiveMacro.NextLine();
                    }
                    else if (APP_STARTUP_MACRO.Equals(user) && APP_STARTUP_MACRO.Equals(password))
                    {
                        //skip app startup special macro which intentionally set to *
                        if (this.MacroManager.IsLogging)
                        {
                            this.MacroManager.ActiveLog.AddMacroLog(this.MacroManager.ActiveMacro.LineIndex, user);
                            this.MacroManager.ActiveLog.AddMacroLog(this.MacroManager.ActiveMacro.LineIndex + 1, password);
                        }
                        this.MacroManager.ActiveMacro.NextLine();
                    }
                    else
                    {
                        //rest macro if security login failed or special macro skip failed
                        this.MacroManager.ActiveMacro.ResetLineIndex();
                    }
                }
                #endregion 

                return true;
            }
            catch (Exception e)
            {
                log.Error("Caught an exception trying to initialize SunSystems4Controller:{0}", e.Message);
                throw;
            }
            #endregion 
        }

        /// <summary>
        /// Runs the start-up steps in a fixed order because each one depends on the previous: user
        /// info, instance start, the blocking wait for the base language, locale set-up, databases,
        /// date format, menu loading, preferences and finally the handlers. A start result code of
        /// 1 returns false; any exception disposes the controller and is rethrown. The security
        /// service taken here goes back to the pool in the finally block whether or not start-up
        /// succeeds.
        /// </summary>
        public bool Initialize(Dorveren.SunSystems.App.ApplicationContext context)
        {
            _context = context;

            ISecurityService security = _context.SecurityPool.GetService();
            try
            {
                #region init user
                // Throws InsufficientPermissionException for a user who is not a SunSystems 4
                // user; that exception lands in the catch below, which disposes and rethrows.
                InitUserInfo(security);
                #endregion 
                
                #region Initialize and Start SunSystems 4.4
                _sunSystemsInstance = new SunSystemsInstance(this, context.Voucher);
                int resultCode = _sunSystemsInstance.Start();
                // A result code of 1 ends start-up with false and, unlike the exception path,
                // without calling Dispose.
                if (resultCode == 1)
                {
                    return false;
                }
                #endregion

                #region wait for default system language (base language) to retrieved from SunSystem back-end.
                // Blocks without a timeout until the back end calls
                // CompleteBaseLanguageRetrievement; BaseLanguageCode must be set by then, because
                // SetBaseLanguage copies it next.
                DemandBaseLanguage();
                #endregion

                #region Initialize information about information
                SetBaseLanguage();
                // Runs after SetBaseLanguage so that PreferredLanguage.DEFAULT_LANGUAGE_CODE
                // already holds the back end's base language when the language mapper is built.
                InitLocaleInfo(security);
                #endregion

                #region tell SunSystem server that UI initialization is done
                // Releases any thread blocked in WaitLocaleInitial, now that the thread culture
                // and the default and preferred locales are fixed.
                CompleteLocaleInitial();
                #endregion

                #region SunSystem4.4 start routine
                // Passes the culture that InitLocaleInfo may have just changed on to the instance.
                _sunSystemsInstance.SetCulture(Thread.CurrentThread.CurrentCulture);
                Sun4SystemCodeMapper.LoadSystemCodes();

                // Needs the user group from InitUserInfo; fills _databases and sets DATABASE_CODE
                // either to the user's default database or to the three-space code.
                SetDatabases(security, _sunSystemsUserGroup.GroupCode);
                // Reads the database code SetDatabases just stored; for the three-space code no
                // database matches and DB_DATE_FORMAT stays unchanged.
                SetDateFormat(SunSystems4Settings.DATABASE_CODE.ValueString);

                // The queue is started before LoadMenus so the loaders it enqueues can run while
                // start-up continues.
                _activityQueue.Start();
                LoadMenus(security);
                #endregion

                #region SunSystem 4.4 settings
                // Subscribed only after SetDatabases has set the initial database, so that first
                // assignment does not trigger OnCurrentDatabaseChanged and a menu reload.
                SunSystems4Settings.DATABASE_CODE.ValueChangedEvent += OnCurrentDatabaseChanged;
                SunSystems4Settings.CURRENT_FORE_MODULE.ValueChangedEvent += OnCurrentForeModuleChanged;
                #endregion

                #region User preference
                // The field is assigned before Load runs, and assigning it is what ends the wait
                // in the UserPreference getter.
                _userPreference = new UserPreference();
                _userPreference.Load(_sunSystemsUser);
                _userPreference.MaxSessionsChanged += OnMaxSessionsChanged;
                _userPreference.OperatorButtonsSwitchChanged += OnOperatorButtonsSwitchChanged;
                _userPreferenceLoaded.Set();
                // Seeds the group limit from the loaded preference; OnMaxSessionsChanged keeps it
                // in step afterwards.
                _context.NavigationContext.MaxGroups = _userPreference.MaxSessions;
                #endregion
                
                #region Enable alert message when SunSystems client is executing any AJAX activity.
                HintErrorReporter.Initialize(this);
                #endregion
                
                new ScreenNodeCreator(this);
                _keyHandler = new SunSystems4KeyHandler(this);
                // From here navigation, node-added and group-activation events reach this
                // controller; CustomizeMenuPanelNode, the key handler and the screen-node wait
                // depend on them.
                RegisterNavigationContextEvents();
                UrlHandler.Initialize(context, this);
                ExternalFileHandler.Initialize(context, this);
                ExternalApplicationHandler.Initialize(context, this);

                return true;
            }
            catch (Exception e)
            {
                log.Error("Caught an exception trying to initialize SunSystems4Controller:{0}", e.Message);
                // Shuts down the instance, writes the macro log and stops the queue before the
                // exception continues to the caller.
                Dispose();
                throw;
            }
            finally
            {
                // The service may be null if the pool returned none; only a service actually
                // obtained is released.
                if (security != null)
                {
                    _context.SecurityPool.Release(security);
                }
            }
        }

        /// <summary>
        /// Copies the code the back end stored in BaseLanguageCode into the static default, which
        /// GetHelpFile later uses as its fallback language.
        /// </summary>
        private void SetBaseLanguage()
        {
            PreferredLanguage.DEFAULT_LANGUAGE_CODE = BaseLanguageCode;
        }

        /// <summary>
        /// Resolved once, from the folder of the entry assembly; GetEntryAssembly returns null when
        /// called from unmanaged code, so the executing assembly's folder is used instead. The
        /// cache is not locked, so two first reads may both compute the same value.
        /// </summary>
        public String InstallDirectory
        {
            get
            {
                if (_installDir == null)
                {
                    Assembly entryAssembly = Assembly.GetEntryAssembly();
                    if (entryAssembly == null)
                    {
                        entryAssembly = Assembly.GetExecutingAssembly();
                    }
                    _installDir = Path.GetDirectoryName(entryAssembly.Location); 
                }
                return _installDir;
            }
        }

        /// <summary>
        /// Gets the SunSystems 4 user's preferred locale.
        /// </summary>
        /// <returns>The user's preferred locale if it has been set; otherwise the default application locale is
        /// returned.</returns>
        /// <remarks>The user preferred locale is set when the user selects a different language using the 
        /// Manage user preferences action. The default application locale is defined as that set by the
        /// application startup process (in Main()) and when it cannot be determined this property returns the
        /// current culture's locale (derived from <see cref="CultureInfo.CurrentCulture"/>)
        /// </remarks>
        public Dorveren.SunSystems.App.Model.Locale UserPreferredLocale
        {
            get
            {
                if(_userPreferredLocale == null)
                {
                    return DefaultLocale;
                }
                return _userPreferredLocale;
            }
        }

        /// <summary>
        /// Gets the default locale for the application.
        /// </summary>
        public Dorveren.SunSystems.App.Model.Locale DefaultLocale
        {
            get { return _defaultLocale; }
        }

        public MainFrame MainFrame
        {
            get
            {
                
                // Each pass waits up to 100 ms on _frameCreated; because that event is
                // manual-reset, once the frame exists the loop exits at once and the property
                // returns without waiting.
                for (int i = 0; Context.Frame == null && i < RETRY_CREATING_FRAME_COUNT; i++)
                {
                    DemandFrameCreated();
                }
                // After 30 failed waits the property logs and returns null, so callers must cope
                // with no frame.
                if (Context.Frame == null)
                {
                    log.Debug("Main frame is not created after 3s timeout.");
                }
                return Context.Frame;
            }
        }

        /// <summary>
        /// The default locale always uses the system language code and default culture; the
        /// preferred locale is set only when the user's preferred language maps to a culture, and
        /// then the thread's culture and UI culture switch to it. The user encoding comes from an
        /// appSettings entry keyed by the two-digit LanguageCode, e.g. "03", whose value is a code
        /// page.
        /// </summary>
        private void InitLocaleInfo(ISecurityService security)
        {
            _languagesMapper = new PreferredLanguage(security);
            // default locale is the locale given by the system
            _defaultLocale = new Dorveren.SunSystems.App.Model.Locale(PreferredLanguage.SYSTEM_LANGUAGE_CODE, PreferredLanguage.DefaultCulture, "");
            CultureInfo culture = _languagesMapper.GetCulture(_sunSystemsUser.PreferedLanguage);
            // With no mapped culture, _userPreferredLocale stays null and UserPreferredLocale
            // returns DefaultLocale.
            if (culture != null)
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                //here we distinguish the UI culture from the application's culture which is 
                //indicated by the locale1 as indicated by the SS4 user preference
                _userPreferredLocale = new Dorveren.SunSystems.App.Model.Locale(_sunSystemsUser.PreferedLanguage, culture, "");
            }

            try
            {
                string userLanguageCode = ConfigurationManager.AppSettings[LanguageCode];
                int lcode;
                // A missing or non-numeric setting leaves lcode at 0, and GetEncoding(0) returns
                // the system default encoding.
                Int32.TryParse(userLanguageCode, out lcode);
                _userEncoding = Encoding.GetEncoding(lcode);
            }
            catch (Exception e)
            {
                log.Error(e);
                // An unknown code page makes GetEncoding throw, and the encoding falls back to
                // Encoding.Default.
                _userEncoding = Encoding.Default;
            }
        }

        /// <summary>
        /// Applies a new session limit from the preference and lets the frame decide whether a
        /// blank tab is now needed; the frame may not exist yet, hence the null check.
        /// </summary>
        private void OnMaxSessionsChanged(object sender, EventArgs e)
        {
            _context.NavigationContext.MaxGroups = _userPreference.MaxSessions;
            MainFrame frame = _context.NavigationContext.Frame;
            if (frame != null)
            {
                frame.CheckBlankTabNeeded();
            }
        }

        private void OnOperatorButtonsSwitchChanged(object sender, EventArgs e)
        {
            // Rebuilds the operator toolbar from the preference's current button setting.
            _operatorButtonManager.ResetToolbar(_userPreference.OperatorButtons);
        }

        private void RegisterNavigationContextEvents()
        {
            _context.NavigationContext.Navigated += OnNavigated;
            _context.NavigationContext.NodeAdded += OnNodeAdded;
            _context.NavigationContext.GroupActivated += OnGroupActivated;
        }
       
        /// <summary>
        /// Every navigation to a menu panel node tries to customize it, but CustomizeMenuPanelNode
        /// does the work once per node.
        /// </summary>
        private void OnNavigated(object sender, NavigatedArgs e)
        {
            MenuPanelNode node = e.Node as MenuPanelNode;
            if (node != null)
            {
                CustomizeMenuPanelNode(node);
            }
        }
        /// <summary>
        /// Gives the search box of each new menu panel's container the controller's key handler and
        /// follows the node's menu group changes.
        /// </summary>
        private void OnNodeAdded(object sender, NavigatedArgs args)
        {
            MenuPanelNode node = args.Node as MenuPanelNode;
            if (node != null)
            {
                node.ParentContainer.Frame.CurrentNavContainer.SearchControl.KeyHandler = _keyHandler;

                if (node.Menu != null)
                {
                    node.Menu.MenuGroupSelectionChanged += OnMenuGroupSelectionChanged;
                }
            }
        }
        private void OnMenuGroupSelectionChanged(Object sender, MenuGroupChangedEventArgs args)
        {

            if (_sunSystemsInstance.IsMenuActive && Context.NavigationContext.ActiveGroup != null)
            {
                SunSystems4MenuGroup menuGroup = args.SelectedMenuGroup as SunSystems4MenuGroup;
                if (menuGroup != null
                    && menuGroup.GroupType != GroupType.Favourites && menuGroup.GroupType != GroupType.Personalised && menuGroup.SystemCode != SunSystems4Settings.CURRENT_FORE_MODULE.ValueString)
                {
                    //Process for special logic - POM01 - User selects a Menu from the System drop down like “Invester Portfolio Management” 
                    //the Fore Module should be default to “Portfolio Management” for both Fore and Back Module
                    String systemCode = menuGroup.SystemCode;//Fore Module
                    if (!String.IsNullOrEmpty(systemCode) && systemCode != SunSystems4Settings.CURRENT_FORE_MODULE.ValueString)
                    {
                        string systemUri = SUN4_THEME + "://./" + systemCode;
                        _sunSystemsInstance.Execute(new Uri(systemUri));
                    }
                }
            }
        }
        #region bug 39377 -	Enter [MNU] in Search Field Defaults to SS rather than Current Fore Module
        /// <summary>
        /// BUG: Select Ancillary_Finance from the drop down
        ///1. Go to [MNU] and hit enter in the search field. Note that it defaults to the SS menu because 
        ///Default Accounting is set to SS
        ///2. Change Default Accounting to another Module
        ///3. Go to [MNU] and hit enter in the search field again. It still defaults to the SS menu. 
        ///Instead it should now default to the new selected module
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnGroupActivated(Object sender, GroupActivatedArgs args)
        {
            // Releases InitializeScreenNode, which waits on _groupInitial until some group is
            // active.
            CompleteGroupInitial();
        }
        #endregion
        
        #region bug 39371 - [DUP] issues when choose a product from a different portfolio or menu.
        /// <summary>
        /// Fix the issue found in bug 39371
        /// 1.	Fore_Module is set to PORTMAN = “Portfolio Management” in Fasttrack.
        /// 2.	Select [OP1] above and enter [DUP] to brings up the “Select System Product” window
        /// 3.	Select a System from another portfolio like “PDTSYS” (in the left panel – “Investment Products”) with the following sub menu functions 
        /// 4.	Right click on [OP3] from this menu and choose Copy “Function to Shortcuts”.
        /// 5.	Under Settings and Shortcuts, you can see the copied function is under FAVOURITES
        /// 
        /// Question: the [OP3] in the shortcuts points to front module PORTMAN and back module PORTMAN.
        ///           When invoking the OP3, it just invoke the lever one shortcut and pop up "select System Product" window.
        /// As wanted: When clicking the [OP3] under favourites, the current active tab from the left panel should be switched to "Investment Products".
        /// </summary>
        private void UpdateGroupStrip(NavigationNode node)
        {
            // After the instance has closed, the group strip is left alone.
            if (_sunSystemsInstance.ClosedownState == ClosedownState.Closed)
            {
                return;
            }
            MenuPanel panel = node.Panel as MenuPanel;
            //Need to check current menu group is the same as the current Fore Module
            if (panel != null && panel.Menu != null && panel.Menu.SelectedMenuGroup.SystemCode != SunSystems4Settings.CURRENT_FORE_MODULE.ValueString)
            {
                IList<MenuGroup> menuGroups = panel.Menu.GetMenuGroups();
                if (menuGroups != null && menuGroups.Count > 0)
                {
                    foreach (MenuGroup menuGroup in menuGroups)
                    {
                        SunSystems4MenuGroup sguGroup = menuGroup as SunSystems4MenuGroup;
                        if (sguGroup != null
                            && sguGroup.SystemCode != null
                            && sguGroup.SystemCode.Equals(SunSystems4Settings.CURRENT_FORE_MODULE.ValueString))
                        {
                            panel.Menu.SelectedMenuGroup = sguGroup; //Set the current active tab based on Fore Module
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the node whose group strip should follow the fore module: with several nodes in
        /// the active group it is the node just before the screen node, e.g. a screen node at index
        /// 2 gives group[1]; with a single node it is used only if it is a menu panel node.
        /// </summary>
        public void UpdateGroupStrip()
        {
            if (Context.NavigationContext.ActiveGroup != null)
            {
                NavigationGroup group = Context.NavigationContext.ActiveGroup;
                if (group.Count > 1)
                {
                    if (SunSystemsInstance.ScreenNode != null)
                    {
                        // The bounds check keeps a screen node at index 0, or an index past the
                        // group's end, from being used.
                        int index = SunSystemsInstance.ScreenNode.Index - 1;
                        if (index >= 0 && index < group.Count)
                        {
                            UpdateGroupStrip(group[index]);
                        }
                    }
                }
                else if (group.Count == 1)
                {
                    MenuPanelNode node = group[0] as MenuPanelNode;
                    if (node != null)
                    {
                        UpdateGroupStrip(node);
                    }
                }
            }   
        }
        #endregion
        /// <summary>
        /// Chooses which full menu UserFullMenuDemandLoadable fetches: the super-user menu or the
        /// normal full menu.
        /// </summary>
        private enum MenuLoadMode
        {
            SuperUserMenu,
            NormalMenu
        }
        /// <summary>
        /// Queues four background loads on _activityQueue. The permission loader is created only
        /// when a real database is current; otherwise _permissionLoadable stays null, and the
        /// authorization checks then allow everything. The user-menu loader goes in last and
        /// demands the other three inside its own LoadData, so it waits for them whatever order the
        /// queue runs them in.
        /// </summary>
        private void LoadMenus(ISecurityService security)
        {
                MenuLoadMode loadMode = MenuLoadMode.NormalMenu;
                if (_sunSystemsUser.IsSuperUser(security))
                {
                    loadMode = MenuLoadMode.SuperUserMenu;
                }
                if (!DEFAULT_DATABASE_CODE.Equals(SunSystems4Settings.DATABASE_CODE.ValueString))
                {
                    _permissionLoadable = new PermissionDemandLoadable(
                           this,
                         _sunSystemsUserGroup.GroupCode,
                        SunSystems4Settings.DATABASE_CODE.ValueString);
                    _permissionLoadable.LoadDataActivity.Enqueue(_activityQueue, ActivityPriority.DataRetrieval);
                }
                
                // The full menu does not depend on the database, so ReloadMenu reuses this loader
                // rather than creating a new one.
                _fullMenuLoadable = new UserFullMenuDemandLoadable(
                        this,
                        loadMode
                        );
                _fullMenuLoadable.LoadDataActivity.Enqueue(_activityQueue, ActivityPriority.DataRetrieval);

                _favMenuDemandLoadable = new FavoriteMenuDemandLoadable(
                                                    this,
                                                    _sunSystemsUser.UserId
                                                    );
                _favMenuDemandLoadable.LoadDataActivity.Enqueue(_activityQueue, ActivityPriority.DataRetrieval);

                _userMenuModelLoadable = new UserMenuDemandLoadable(this,
                         _permissionLoadable,
                         _fullMenuLoadable,
                         _favMenuDemandLoadable
                         );
                _userMenuModelLoadable.LoadDataActivity.Enqueue(_activityQueue, ActivityPriority.DataRetrieval);
        }

        /// <summary>
        /// Log on date dialog.
        /// </summary>
        /// <param name="date"></param>
        public LogonDateResult SetLogonDate(String date)
        {
            LogonDateResult result = new LogonDateResult();

            String dateFormat = "dd/MM/yyyy";
            if (!String.IsNullOrEmpty(SunSystems4Settings.DB_DATE_FORMAT.ValueString))
            {
                dateFormat = SunSystems4Settings.DB_DATE_FORMAT.ValueString;

                DateTime todayDate;
                if (!DateTime.TryParseExact(date, dateFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out todayDate))
                {
                    DateTime nowDateTime = DateTime.Now;
                    date = nowDateTime.Date.ToString(dateFormat);
                }
            }

            LogonDateDialog dialog = new LogonDateDialog(dateFormat, date, this);
            // UserPreference blocks until the preference exists, so the dialog cannot get a font
            // before it is loaded.
            dialog.Font = UserPreference.NominalFont;

            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                result.IsSuccess = true;
                result.SelectedDate = dialog.SelectedDate;
            }
            return result;
        }

        /// <summary>
        /// Runs when DATABASE_CODE changes after Initialize: it switches the date format to the new
        /// database's format and, unless the new code is the three-space "no database" code,
        /// rebuilds permissions and menus.
        /// </summary>
        private void OnCurrentDatabaseChanged(Object sender, SettingChangedEventArgs e)
        {
            String databaseCode = SunSystems4Settings.DATABASE_CODE.ValueString;
            if (databaseCode != null)
            {
                //change date format
                SetDateFormat(databaseCode);
                //apply new permission to menu
                if (!DEFAULT_DATABASE_CODE.Equals(databaseCode))
                {
                    ReloadMenu(databaseCode); 
                }
            }
        }

        /// <summary>
        /// Recomputes CURRENT_SYSTEM from the fore module by mapping it to its back-end module and
        /// then to that module's system code; an empty fore module is treated as "SS".
        /// </summary>
        private void OnCurrentForeModuleChanged(Object sender, SettingChangedEventArgs e)
        {
            String foreModuleCode = SunSystems4Settings.CURRENT_FORE_MODULE.ValueString;
            if (String.IsNullOrEmpty(foreModuleCode))
            {
                foreModuleCode = "SS"; 
            }
            //Get the Backend module code e.g. NAV in case of LOG
            //foreModuleCode = LOG
            String backModuleCode = Sun4SystemCodeMapper.GetBackendModuleCode(foreModuleCode);
            SunSystems4Settings.CURRENT_SYSTEM.ValueObject = Sun4SystemCodeMapper.GetSystemCodeByBackendModule(backModuleCode);
        }

        /// <summary>
        /// Writes the preference only when one is loaded, a user exists and something changed;
        /// IsDirty is cleared only after Save returns, so a failed save leaves it dirty for the
        /// next call, and the security service goes back to the pool either way.
        /// </summary>
        public void SaveUserPreference()
        {
            if (_userPreference != null && _sunSystemsUser != null && _userPreference.IsDirty)
            {
                ISecurityService security = _context.SecurityPool.GetService();
                try
                {
                    _userPreference.Save(_sunSystemsUser, security);
                    _userPreference.IsDirty = false;
                }
                finally 
                {
                    _context.SecurityPool.Release(security);
                }
            }
        }

        /// <summary>
        /// Polls in 1 ms waits until Initialize assigns the field, so the UI can ask for the
        /// preference while start-up is still running on the controller thread; if Initialize never
        /// reaches that point the getter keeps waiting.
        /// </summary>
        public UserPreference UserPreference
        {
            get
            {
                //load user preference in controller initialization thread. during that thread, this getter will be called by ui
                //initialization process. so just wait a little.
                while(_userPreference == null)
                {
                    log.Debug("Waiting user preference initialization...");
                    _userPreferenceLoaded.WaitOne(1);
                }
                return _userPreference;
            }
        }

        public IDictionary<string, Sun4Database> Databases
        {
            get { return _databases; }
        }

        public string LanguageCode
        {
            get
            {
                // Pads the preferred language to two digits, so 3 gives "03" and 12 gives "12";
                // this string keys the encoding setting and prefixes the help file name.
                return String.Format("{0:00}", _sunSystemsUser.PreferedLanguage);
            }
        }

        public int OperatorLanguageCode
        {
            get
            {
                return _sunSystemsUser.PreferedLanguage;
            }
        }

        public Encoding UserEncoding
        {
            get
            {
                return _userEncoding;
            }
        }
        
        /// <summary>
        /// Amend the action model defined in the associated form with actions belonging to the controller
        /// </summary>
        /// <param name="actionModel"></param>
        public void AmendBaseActionModel(ActionModel actionModel)
        {
            String toolsMenuName = Messages.SunSystems4Controller_menu_tools_title;
            ActionModelMenu toolsMenu = new ActionModelMenu(toolsMenuName);
            if (_manageUserPreferenceAction == null)
            {
                _manageUserPreferenceAction = new ManageUserPreferenceAction(this, _context.NavigationContext.Frame);
            }
            toolsMenu.Add(_manageUserPreferenceAction);
            
            actionModel.Add(toolsMenu);
            ActionModelMenu actionMenu = new ActionModelMenu(Messages.SunSystems4Controller_menu_actions_title);
            actionModel.Add(actionMenu);

            //Remove the un needed features from the toolbar.
            ActionModelToolbar toolbarActionModel = actionModel.GetToolbar(_context.Frame.DefaultToolbarName);
            AbstractAction lookupAction = new LookupAction(_context.Frame, this);
            AbstractAction duplicateAction = new DuplicateAction(_context.Frame, this);
            AbstractAction freeFormatAction = new FreeFormatAction(_context.Frame, this);
            AbstractAction duptoEndAction = new DuptoEndAction(_context.Frame, this);
            AbstractAction calculatorAction = new CalculatorAction(_context.Frame, this);
            AbstractAction contextInfoAction = new ContextInfoAction(_context.Frame, this);
            // The toolbar may be missing from the model; the new actions are built in any case but
            // are added only when it exists.
            if (toolbarActionModel != null)
            {
                toolbarActionModel.Remove(_context.NavigationContext.Frame.Actions.HomeAction);
                toolbarActionModel.Remove(_context.NavigationContext.Frame.Actions.ForwardAction);
                toolbarActionModel.Remove(_context.NavigationContext.Frame.Actions.BackAction);
                toolbarActionModel.Add(lookupAction);
                toolbarActionModel.Add(duplicateAction);
                toolbarActionModel.Add(freeFormatAction);
                toolbarActionModel.Add(duptoEndAction);
                toolbarActionModel.Add(calculatorAction);
                toolbarActionModel.Add(contextInfoAction);
            }            
            
            ActionModelMenu viewMenu = actionModel.GetMenu(MenuId.VIEW);
            viewMenu.Remove(_context.NavigationContext.Frame.Actions.HomeAction);
            viewMenu.Remove(_context.NavigationContext.Frame.Actions.ForwardAction);
            viewMenu.Remove(_context.NavigationContext.Frame.Actions.BackAction);
            viewMenu.Remove(_context.NavigationContext.Frame.Actions.NewTabAction);
            viewMenu.Remove(_context.NavigationContext.Frame.Actions.CloseTabAction);
            viewMenu.Remove(_context.NavigationContext.Frame.Actions.ForwardTabAction);
            viewMenu.Remove(_context.NavigationContext.Frame.Actions.BackwardTabAction);
        }

        /// <summary>
        /// Exit is allowed at once if the instance is already closed. Otherwise it is only
        /// attempted when the accept field is the selection field: outside the menu the current
        /// function is closed and exit is refused, so the user has to exit again from the menu; on
        /// the menu the whole application is closed. Any other screen state shows a message and
        /// refuses.
        /// </summary>
        public bool IsOkToExit()
        {
            if (ClosedownState.Closed == _sunSystemsInstance.ClosedownState)
                return true;

            if (_sunSystemsInstance.AcceptField == InteractiveScreenModel.SELECTION_FIELD_NUM)
            {
                
                if (!_sunSystemsInstance.IsMenuActive)
                {
                    _sunSystemsInstance.Close(ClosedownState.CloseFunction);
                    return false;
                }
                
                bool success = false;
                // The loop body returns on the first failed Close, so closing the application is
                // attempted once and a timeout only logs and refuses the exit.
                while (!success)
                {
                    success = _sunSystemsInstance.Close(ClosedownState.CloseApplication);
                    if (!success)
                    {
                        string message = Messages.Closedown_Timeout_Message;
                        log.Info(message);
                        return false;
                    }
                }
            }
            else
            {
                string message = Messages.Cannot_Closedown_Message;
                string caption = Messages.Message_Caption;
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each new navigation group starts with a menu panel node whose URI is the menu panel
        /// scheme followed by "://"; that node is returned to the caller.
        /// </summary>
        public NavigationNode InitializeNavGroup(NavigationGroup navGroup)
        {
            Uri menuPageUri = new Uri(MenuPanelNodeCreator.MENU_PANEL_URI_SCHEME + "://");
            NavigationTarget menuTarget = new NavigationTarget(navGroup, SUNSYSTEMS_APP_NAME, menuPageUri);
            MenuPanelNode menuPanelNode = new MenuPanelNode(navGroup, menuTarget);

            navGroup.NavigateNew(menuPanelNode);

            return menuPanelNode;
        }
        /// <summary>
        /// Runs on the UI thread, so SynchronizationContext.Current here is the UI context that
        /// later cross-thread calls post to. It uses _userPreference directly and assumes
        /// Initialize has already loaded it. _frameCreated is set only after the context and status
        /// bar exist, so threads released by it find them ready.
        /// </summary>
        public void OnFrameCreated(INavigationFrame frame)
        {
            frame.FrameClosing += frame_FrameClosing;
            frame.SetFonts(_userPreference.NominalFont);
            MainFrame mainFrame = frame as MainFrame;
            if (mainFrame != null)
            {
                mainFrame.Text = SUNSYSTEMS_APP_NAME;
                mainFrame.IsNeedTabActions = false;
                mainFrame.KeyHandler = _keyHandler;
            }
            _uiSyncContext = SynchronizationContext.Current;
            CalculatorController.GetInstance().UISyncContext = _uiSyncContext;
            Dorveren.SunSystems.App.UI.StatusBar statusBarImpl = frame.StatusBar;
            _statusBarController = new StatusBarController(statusBarImpl, this);
            SunSystems4Settings.CURRENT_FORE_MODULE.ValueChangedEvent += OnSystemCodeChanged;
            // The status bar shows the user's default database only when one is configured.
            if (!String.IsNullOrEmpty(_sunSystemsUser.DefaultDatabase))
            {
                _statusBarController.UpdateStatus(SunSystems4Settings.DATABASE_CODE, _sunSystemsUser.DefaultDatabase);
            }

            //tell controller initial thread that frame has been created, and controller can access some ui sync context properties. so release the controller thread
            _frameCreated.Set();
            _isFrameCreated = true;
        }
        /// <summary>
        /// Re-aligns the group strip on the UI thread whenever the fore module changes: normally
        /// with Send, which waits for the update, but while the application is closing down with
        /// Post, which returns without waiting for the UI thread.
        /// </summary>
        private void OnSystemCodeChanged(object sender, SettingChangedEventArgs args)
        {
            SendOrPostCallback onUpdateGroupStrip = delegate
                                                        {
                                                            UpdateGroupStrip();
                                                        };
            if (SunSystemsInstance.ClosedownState != ClosedownState.CloseApplication)
            {
                UISyncContext.Send(onUpdateGroupStrip, null);
                return;
            }
            UISyncContext.Post(onUpdateGroupStrip, null);
        }
        /// <summary>
        /// Favourites are saved back before Dispose shuts the instance down.
        /// </summary>
        private void frame_FrameClosing(object sender, EventArgs e)
        {
            UpdateFavoriteMenu();
            Dispose();
        }
        /// <summary>
        /// Update favourite menu if any change happens
        /// </summary>
        /// <returns>Indicate whether favourite menu is changed</returns>
        private bool UpdateFavoriteMenu()
        {
            bool updated = _isUserFavouritesChanged;
            if (_isUserFavouritesChanged)
            {
                 MenuManager.UpdateFavoriteMenu(GetCurrentUserMenu(), _sunSystemsUser);
                 _isUserFavouritesChanged = false;
            }
            return updated;
        }
        /// <summary>
        /// Retrieves the user's preferred help file for the language
        /// </summary>
        /// <returns></returns>
        public string GetHelpFile()
        {
            string fileName = String.Format(HELP_FILE_PATH_FORMAT, DOC_FOLDER, LanguageCode, HELP_FILE_NAME);
            if (!File.Exists(fileName))
            {
                string languageCode = String.Format("{0:00}", PreferredLanguage.DEFAULT_LANGUAGE_CODE);
                fileName = String.Format(HELP_FILE_PATH_FORMAT, DOC_FOLDER, languageCode, HELP_FILE_NAME);
            }
            return fileName;
        }

        /// <summary>
        /// Builds the menu model once under _modelLocker, blocking on the user-menu loader until
        /// its groups are ready; ReloadMenu sets the model back to null so the next call rebuilds
        /// it from the new loaders.
        /// </summary>
        public MenuModel GetCurrentUserMenu()
        {
            lock (_modelLocker)
            {
                if (_menuModel == null)
                {
                    _menuModel = new MenuModel();
                    //the both should wait for sunsystm 4.4 init base language
                    _userMenuModelLoadable.Demand();
                    _menuModel.Add(_userMenuModelLoadable.DefaultGroups);
                    _menuModel.Add(_userMenuModelLoadable.PersonalGroups);
                    // Changes to the model mark favourites as changed, and search results are
                    // filtered by IsMenuItemSeachable.
                    _menuModel.ElementsChanged += new MenuModelEvent(userFavrourites_Updated);
                    _menuModel.IsSearchableMenuItem += IsMenuItemSeachable;
                }
                return _menuModel;
            }
        }

        /// <summary>
        /// With fore module "SS" every item is searchable; with another module, e.g. "LOG", only
        /// SunSystems 4 items whose system code is exactly "LOG" are, and items of another type or
        /// with no code are excluded.
        /// </summary>
        private bool IsMenuItemSeachable(Dorveren.SunSystems.App.Model.MenuItem item)
        {
            bool result = true;
            if (!"SS".Equals(SunSystems4Settings.CURRENT_FORE_MODULE.ValueString))
                //For "SS" module, there are two items which can be search, where its fore module is empty.
            {
                SunSystems4MenuItem ss4Item = item as SunSystems4MenuItem;
                if (ss4Item == null)
                {
                    result = false;
                }
                else if (String.IsNullOrEmpty(ss4Item.SystemCode))
                {
                    result = false;
                }
                else
                {
                    result = ss4Item.SystemCode.Equals(SunSystems4Settings.CURRENT_FORE_MODULE.ValueString);
                }
            }
            return result;
        }

        public SunSystemsUser CurrentUser
        {
            get { return _sunSystemsUser; }
        }

        #region bug 38346 - Use fasttrack to Access Service/Breakdowns exclusively,No Access Privileges Error
        /// <summary>
        /// If system code is the same as function code, and the function code exists,
        /// Need to look the corresponding system code
        /// </summary>
        /// <param name="systemCode"></param>
        /// <param name="operationCode"></param>
        /// <returns></returns>
        public bool IsOperationAuthorized(string systemCode, string operationCode)
        {
            if(_permissionLoadable == null)
            {
                return true;
            }
            //the both should wait for sunsystm 4.4 init base language
            _permissionLoadable.Demand();
            _userMenuModelLoadable.Demand();
            Sun4MenuRestrictions permissions = _permissionLoadable.Permisstions;
            if (permissions == null)
            {
                return true;
            }
            // An operation counts as a system operation when its code is itself a system code and
            // differs from the given system code; the comparison is case-sensitive, before any
            // upper-casing.
            bool isSystemOperation = !operationCode.Equals(systemCode) && FunctionCodeMapper.IsSystemCode(operationCode);

            if (isSystemOperation)
            {
                // The operation code is mapped to its default fore module; when that mapping gives
                // "SS" access is granted without checking restrictions.
                string defaultSystemCode = GetDefaultSystemCode(operationCode.ToUpper());
                if ("SS".Equals(defaultSystemCode))
                {
                    return true;
                }
                //one is vertical system (ENV), one is operation (ENV), both are exsiting
                //system (ENV): it is hidden, its no excess
                
                //function (SS):   who sent this request? the code depend on it. 
                //if is SS module, return if function get excess, 
                //else return system get excess or proper operations get excess

                bool isFunSysAuthExcess = IsFunctionAuthorized(permissions, "SS", operationCode);
                SystemRestriction sysRes = permissions.GetSystemRestriction(defaultSystemCode, false);
                bool isSysAuthExcess = false;
                if (sysRes == null)
                {
                    //no restriction found, customer eagly to this system, 
                    //still able to access (although it is disabled), VSOPEN
                    isSysAuthExcess = true;
                }
                else if (sysRes.IsEnabled)
                {
                    isSysAuthExcess = true;
                }
                else //means not dsiplay system menu group (Level 01), 
                {
                    //vertical system disabled at level 01, but proper business operations has
                    //been checked at level 02 (based on SS)
                    foreach (FunctionRestriction fctRest in sysRes.FunctionRestrictions)
                    {
                        if (EnableState.Disable != fctRest.EnableState)
                        {
                            isSysAuthExcess = true;
                            break;
                        }
                    }
                }

                if (isFunSysAuthExcess)
                {
                    return isSysAuthExcess;
                }
                return false;
            }
            // Ordinary operations are checked under the given system code with the operation code
            // upper-cased.
            return IsFunctionAuthorized(permissions, systemCode, operationCode.ToUpper());
        }
        /// <summary>
        /// Check whether function is authorized
        /// </summary>
        /// <param name="restrictions"></param>
        /// <param name="systemCode">Its Fore module, can't be 'SS'</param>
        /// <param name="functionCode"></param>
        /// <returns></returns>
        public bool IsFunctionAuthorized(Sun4MenuRestrictions restrictions, string systemCode, string functionCode)
        {
            //deal with the vertical system cause the function code equals its system code (they use ENV)
            string defaultSystemCode =GetDefaultSystemCode(systemCode);
            string defaultFunctionCode = FunctionCodeMapper.GetDefaultFunctionCode(defaultSystemCode, functionCode);
            if (!IsSuperUser && _menuManager.IsSuperUserFunction(systemCode, functionCode))
            {
                return false;
            }
            else if (IsSuperUser && _menuManager.IsNonSuperUserFunction(systemCode, functionCode))  
            {
                return false;
            }
            //PERM is setting to all, but not exsit in the resitriction, true it.
            if (restrictions == null)
            {
                return true;
            }
            //exit, F0 and any Source error will not be filtered
            if (BaseResponseTable.Exit == functionCode || BaseResponseTable.Main == functionCode)
            {
                return true;
            }
            SystemRestriction sysRes = restrictions.GetSystemRestriction(defaultSystemCode, false);
            FunctionRestriction fctRes = restrictions.GetFunctionRestriction(defaultSystemCode, defaultFunctionCode, false);

            if (fctRes != null && (fctRes.EnableState == EnableState.FullAccess || fctRes.EnableState == EnableState.NotSet))
            {
                return true;
            }
            else if ((sysRes == null || sysRes.IsEnabled) && (fctRes == null || fctRes.EnableState == EnableState.Enabled))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Maps the codes first, then allows the action when no permission loader or permissions
        /// exist, or when there is no restriction for this action, or the restriction is enabled.
        /// </summary>
        public bool IsActionAuthorized(string systemCode, string functionCode, int actionCode)
        {
            //deal with the vertical system cause the function code equals its system code (they use ENV)
            string defaultSystemCode = GetDefaultSystemCode(systemCode);
            string defaultFunctionCode = FunctionCodeMapper.GetDefaultFunctionCode(defaultSystemCode, functionCode);
            if (_permissionLoadable == null)
            {
                return true;
            }
            //the both should wait for sunsystm 4.4 init base language
            _permissionLoadable.Demand();
            _userMenuModelLoadable.Demand();
            Sun4MenuRestrictions permissions = _permissionLoadable.Permisstions;
            if (permissions == null)
            {
                return true;
            }
            ActionRestriction actRes = permissions.GetActionRestriction(defaultSystemCode, defaultFunctionCode, actionCode, false);
            return (actRes == null || actRes.Enabled);
        }

        /// <summary>
        /// Upper-cases the code, maps it to its back-end module and back to that module's default
        /// fore module, so different fore modules sharing a back end share one restriction key; a
        /// null code throws.
        /// </summary>
        private string GetDefaultSystemCode(string systemCode)
        {
            string backModuleCode = Sun4SystemCodeMapper.GetBackendModuleCode(systemCode.ToUpper());
            return Sun4SystemCodeMapper.GetDefaultForeModuleCode(backModuleCode);
        }
        #endregion

        /// <summary>
        /// Favourites case: When user added the clicked menu item to favourites, here will detect 
        /// 1,	Left Side own menu
        /// 2,	Source AJAX menu
        /// When wants to know if OP1 is added to favourites.
        /// extra enhancement, expand at that OP.
        /// </summary>
        ///  <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private int userFavrourites_Updated(object sender, MenuModelEventArgs e)
        {
            //Favortite menu changes,
            //Side bar changes || AJAX menu changes
            if (e.Groups != null)
            {
                List<MenuGroup> favMenuGroups = new List<MenuGroup>(e.Groups);
                MenuGroup favMenuGroup = favMenuGroups.Find(IsFavouriteGroup);
                if (favMenuGroup != null)
                { 
                    _isUserFavouritesChanged = true;       
                }
            }
            return 0;
        }

        /// <summary>
        /// True only for SunSystems 4 groups of type Favourites.
        /// </summary>
        public bool IsFavouriteGroup(MenuGroup menuGroup)
        {
            SunSystems4MenuGroup ssGroup = menuGroup as SunSystems4MenuGroup;
            return (ssGroup != null) && (ssGroup.GroupType == GroupType.Favourites);
        }

        /// <summary>
        /// Returns the first favourites group in the current user menu, or null; GetCurrentUserMenu
        /// may block until the menus have loaded.
        /// </summary>
        public MenuGroup GetFavoriteGroup()
        {
            IList<MenuGroup> menuGroups = GetCurrentUserMenu().GetMenuGroups();
            MenuGroup favGroup = null;
            foreach (MenuGroup group in menuGroups)
            {
                if (IsFavouriteGroup(group))
                {
                    favGroup = group;
                    break;
                }
            }
            return favGroup;
        }
        
        /// <summary>
        /// Searches only two levels deep, groups and then their first-level categories, comparing
        /// the URI each item builds for the current locales with Uri's value equality; the first
        /// match wins, and if none matches the miss is logged and null returned.
        /// </summary>
        public SunSystems4MenuItem FindMenuItem(Uri uri)
        {
            IList<MenuGroup> rootGroups = GetCurrentUserMenu().GetMenuGroups();
            if (rootGroups != null)
            {
                foreach (MenuGroup rootGroup in rootGroups)
                {
                    foreach (MenuCategory firstCatagory in rootGroup.Children)
                    {
                        foreach (SunSystems4MenuItem sun4MenuItem in firstCatagory.Children)
                        {
                            if (sun4MenuItem.GetUri(UserPreferredLocale, DefaultLocale) == uri)
                            {
                                return sun4MenuItem;
                            }
                        }
                    }
                }
            }
            //If hit this code, must have some issue, like configuration is lost
            log.Debug(String.Format("menu item not find, url:{0}", uri.ToString()));
            return null;
        }

        /// <summary>
        /// Gets the host aliases to be used by the navigation framework to classify URL's.
        /// </summary>
        /// <returns></returns>
        public HostData[] GetHostAliases()
        {
            // No host aliases are declared, so the navigation framework gets an empty array.
            return new HostData[0];
        }

        /// <summary>
        /// Declares the optional positional macro argument "file,mode,name", the list of macro
        /// parameter values enclosed in "(" and ")", and the switches d (debug the start macro), l
        /// (log it) and c (client mode). PreInitialize reads these objects, so this method has to
        /// run first.
        /// </summary>
        public void AddCommandLineArguments(CommandLine cmdLine)
        {
            #region Macro Settings
            _macroArgs = new PositionalArgument();
            _macroArgs.IsMandatory = false;
            _macroArgs.LookupCode = "MacroInfo";
            _macroArgs.Description = "Indicate the macro file, mode and name to use.";
            cmdLine.AddPostionalArgument(_macroArgs);

            _paramtersArg = new ParenthesisArgument('(', ')');
            cmdLine.ParenthesisArgument = _paramtersArg;
            _paramtersArg.LookupCode = "MarcoParamters";
            _paramtersArg.Description = "Indicate Marco Parameters";

            _debugMacroArgs = new Switch("d");
            _debugMacroArgs.Description = "Whether to run the start macro in debug mode";
            cmdLine.AddSwitch(_debugMacroArgs);

            _logMacroArgs = new Switch("l");
            _logMacroArgs.Description = "Whether to log the start macro";
            cmdLine.AddSwitch(_logMacroArgs);

            _clientModeArgs = new Switch("c");
            _clientModeArgs.Description = "Whether to start in a client mode";
            cmdLine.AddSwitch(_clientModeArgs);
            #endregion
        }

        private void CheckStartMode()
        {
            // Client mode is fixed once, from whether the c switch appeared.
            _isClientMode = _clientModeArgs.IsPresent;
        }

        public bool isClientMode
        {
            get { return _isClientMode; }
        }

        #region Macro call by command line
        /// <summary>
        /// Parses the positional argument, e.g. "DAILY.MAC, e ,start" gives file "DAILY.MAC", mode
        /// "E" (Echo) and macro "START", looked up upper-cased. With fewer than three
        /// comma-separated parts the array access throws. Any failure, including an unknown macro
        /// name, is caught and logged rather than rethrown, so start-up continues; state assigned
        /// before the failure, such as ActiveMacro, stays as it was set.
        /// </summary>
        private void SetMacroCommandLine()
        {
            try
            {
                if (MacroArgs.IsPresent)
                {
                    string[] values = MacroArgs.Value.Split(new char[] { SEPERATOR_OF_MACRO_FILE_NAME_AND_MODE_AND_MACRO_NAME });
                    _macroFileName = values[0].Trim();
                    if (_macroFileName == null)
                    {
                        log.Error("Macro file name is null");
                        throw new Exception("Macro file name is null");
                    }
                    //reload the correct macro file according the user preference
                    SunSystemsFiles.MacroFile.Reload();

                    // Both the Interactive letter and any unrecognized letter select Interactive,
                    // so the final else equals the first branch.
                    string macroMode = values[1].Trim().ToUpper();
                    if (String.IsNullOrEmpty(macroMode) || Mode_Interactive.Equals(macroMode))
                    {
                        this.MacroManager.Mode = MacroMode.Interactive;
                    }
                    else if (Mode_Echo.Equals(macroMode))
                    {
                        this.MacroManager.Mode = MacroMode.Echo;
                    }
                    else if (Mode_Background.Equals(macroMode))
                    {
                        this.MacroManager.Mode = MacroMode.Background;
                    }
                    else
                    {
                        this.MacroManager.Mode = MacroMode.Interactive;
                    }
                    string macroName = values[2].Trim();
                    if(String.IsNullOrEmpty(macroName))
                    {
                        log.Error("Macro name is null");
                        throw new Exception("Macro name is null");
                    }
                    Macro macro = this.MacroManager.GetMacro(macroName.ToUpper());
                    if(macro == null)//macro's name is not found in macro file
                    {
                        log.Error("Macro is not found in macro file");
                        throw new Exception("Macro is not found in macro file");
                    }
                    this.MacroManager.ActiveMacro = macro;
                    this.MacroManager.IsCommandLineStart = true;
                    macro.IsRunning = true;
                    macro.IsDebugging = DebugMacroArgs.IsPresent;

                    // A macro log is kept only in Echo or Background mode and only with the l
                    // switch; an interactive macro is never logged, even when l is given.
                    if (MacroMode.Interactive != this.MacroManager.Mode && LogMacroArgs.IsPresent)
                    {
                        this.MacroManager.IsLogging = LogMacroArgs.IsPresent;
                        this.MacroManager.InitializeMacroLog(InstallDirectory, macro);
                    }

                    if (macro.GetParamList().Count > 0)
                    {
                        // Values given on the command line are used only when their count equals
                        // the macro's parameter count; otherwise the splash screen is closed so
                        // the modal free-format dialog can be seen, and the user enters the
                        // parameters there.
                        if (_paramtersArg.IsPresent && macro.GetParamList().Count == _paramtersArg.Values.Count)
                        {
                            macro.SetParams(_paramtersArg.Values.ToArray());
                        }
                        else
                        {
                            SplashManager.CloseSplash();
                            FreeFormatDialog ffDialog = new FreeFormatDialog(this.MacroManager, 0, macro.Name, true);
                            ffDialog.StartPosition = FormStartPosition.CenterScreen;
                            DialogResult dialogResult = ffDialog.ShowDialog();

                            //cancel incomplete parameter input, so reset to normal status
                            if (DialogResult.Cancel == dialogResult)
                            {
                                macro.IsRunning = false;
                                this.MacroManager.ActiveMacro = null;
                            } 
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message);
            }
        }
        #endregion

        public string MacroFileName
        {
            get
            {
                return _macroFileName;
            }
        }

        public SunSystemsFiles SunSystemsFiles
        {
            get 
            {
                return _sunSystemsFiles;
            }
        }

        public MacroManager MacroManager
        {
            get
            {
                return _macroManager;

            }
        }

        public OperatorButtonManager OperatorButtonManager
        {
            get
            {
                return _operatorButtonManager;
            }
        }

        /// <summary>
        /// Adds nothing to a selectable item's menu.
        /// </summary>
        public void AmendSelectabeActionModelMenu(ActionModelMenu actionModelMenu, Dorveren.SunSystems.App.Model.ISelectable target)
        {
           
        }
        
        /// <summary>
        /// Called both when the frame closes and when Initialize fails. It disposes the status bar,
        /// shuts down the instance, writes the macro log, then stops the activity queue, passing a
        /// 120000 ms limit to Stop. MacroManager is used without a null check, so PreInitialize
        /// must have created it.
        /// </summary>
        public void Dispose()
        {
            //makesure to invoke
            if (_statusBarController != null)
            {
                _statusBarController.Dispose();
            }
            if (_sunSystemsInstance != null)
            {
                _sunSystemsInstance.Shutdown();
            }

            this.MacroManager.WriteMacroLog();
            
            if (_activityQueue != null)
            {
                _activityQueue.Stop(120000);
            }
        }

        public Dorveren.SunSystems.App.ApplicationContext Context
        {
            get { return _context; }
        }
        
        /// <summary>
        /// Rejects users who are not SunSystems 4 users with InsufficientPermissionException, then
        /// records the user name in USER_NAME and caches the user group and super-user flag that
        /// the database, permission and menu loading use later.
        /// </summary>
        private void InitUserInfo(ISecurityService security)
        {
            User user = _context.User;

            if (!SunSystemsUser.IsSunSystems4User(user))
            {
                log.Debug(String.Format("Failed to validate user '{0}' credentials." +
                    "User '{0}' will not be permitted to run SunSystems navigator.", _context.User.UserName));
                throw new InsufficientPermissionException(user.UserName, SUNSYSTEMS_APP_NAME);
            }
            _sunSystemsUser = new SunSystemsUser(_context.User);
            SunSystems4Settings.USER_NAME.ValueObject = _sunSystemsUser.UserName;
            
            _sunSystemsUserGroup = _sunSystemsUser.GetSunSystemsUserGroup(security);
            _isSuperUser = CurrentUser.IsSuperUser(security);
        }

        /// <summary>
        /// Retrieves databases available for the operator group of the currently logged in user
        /// whose user id has been retrieved using IUserDetails.
        /// </summary>
        /// <param name="security">Application-provided ISecurityService for accessing business entities.</param>
        /// <param name="groupCode">The SunSystems user group code</param>
        /// <exception cref="InfrastructureException"></exception>
        private void SetDatabases(ISecurityService security, string groupCode)
        {
            IList<Sun4Database> databaseList = DatabaseManager.RetrieveSun4DatabaseList(security);
            foreach (Sun4Database database in databaseList)
            {
                _databases[database.Code] = database;
            }

            if(String.IsNullOrEmpty(_sunSystemsUser.DefaultDatabase))
            {
                SunSystems4Settings.DATABASE_CODE.ValueObject = DEFAULT_DATABASE_CODE;
            }
            else
            {
                SunSystems4Settings.DATABASE_CODE.ValueObject = _sunSystemsUser.DefaultDatabase;
                //Fix issue 36169 - code changed in here
                _sunSystemsInstance.IsHandlingDefaultDatabase = true;
                _sunSystemsInstance.AddResponse("SS", "CD");
            }
        }

        /// <summary>
        /// An unknown or null code leaves the previous DB_DATE_FORMAT in place.
        /// </summary>
        private void SetDateFormat(String databaseCode)
        {
            if (databaseCode != null && Databases.ContainsKey(databaseCode))
            {
                Sun4Database database = Databases[databaseCode];
                SunSystems4Settings.DB_DATE_FORMAT.ValueObject = database.DateFormat; 
            }
        }

        /// <summary>
        /// Saves favourites first; if they changed, a fresh favourites loader is queued so the
        /// rebuilt menu reads the saved version. Clearing _menuModel under the lock forces
        /// GetCurrentUserMenu to rebuild. New permission and user-menu loaders are queued for the
        /// new database while the existing full-menu loader is reused. Active menu panels reload
        /// through a post to the UI thread, and inactive ones are only marked dirty.
        /// </summary>
        private void ReloadMenu(String databaseCode)
        {
            //always save the favourite settings firstly
            bool updateFavToSource = UpdateFavoriteMenu();
            if (updateFavToSource)
            {
                _favMenuDemandLoadable = new FavoriteMenuDemandLoadable(
                    this,
                    _sunSystemsUser.UserId
                    );
                _favMenuDemandLoadable.LoadDataActivity.Enqueue(_activityQueue, ActivityPriority.DataRetrieval);
            }

            lock (_modelLocker)
            {
                _menuModel = null;
            }
            _permissionLoadable = new PermissionDemandLoadable(
                        this,
                         _sunSystemsUserGroup.GroupCode,
                        databaseCode);
            _permissionLoadable.LoadDataActivity.Enqueue(_activityQueue, ActivityPriority.DataRetrieval);
            
            _userMenuModelLoadable =  new UserMenuDemandLoadable(this,
                                    _permissionLoadable,
                                    _fullMenuLoadable,
                                    _favMenuDemandLoadable
                                    );
            _userMenuModelLoadable.LoadDataActivity.Enqueue(_activityQueue, ActivityPriority.DataRetrieval);
            //using the favourite change to source and new permission to reload menu
            log.Debug("Load menu starts; group count is " + _context.NavigationContext.Groups.Count);
            foreach (NavigationGroup group in _context.NavigationContext.Groups)
            {
                foreach (NavigationNode node in group.Nodes())
                {
                    MenuPanelNode menuNode = node as MenuPanelNode;
                    if (menuNode != null)
                    {
                        if (menuNode.IsActive)
                        {
                            //otherwise, menu won't be complete initailized
                            SendOrPostCallback onLoadMenu = delegate
                            {
                                menuNode.ReloadMenu();
                                menuNode.ParentContainer.Frame.CurrentNavContainer.SearchControl.Focus();
                            };
                            UISyncContext.Post(onLoadMenu, null);
                        }
                        else
                        {
                            menuNode.IsMenuDirty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per node, which is recorded in _customizedMenuPanelNodes. It replaces the
        /// node's Data menu with add, shortcut, delete, move, copy-to-favourites and properties
        /// actions, shares those same action objects with the categories panel menu, and persists
        /// the search mode and category columns through the user preference. When no menu group is
        /// selected, the first visible standard group with system code "SS" is chosen.
        /// </summary>
        private void CustomizeMenuPanelNode(MenuPanelNode node)
        {
            if (node == null || _customizedMenuPanelNodes.Contains(node))
            {
                return;
            }
            //data strip actions
            ActionModel actions = node.ActionModel;
            ActionModelMenu dataMenu = actions.GetMenu(MenuId.DATA);
            dataMenu.RemoveAll();
            AddFunctionAction addFunctionAct = new AddFunctionAction(node, this);
            dataMenu.Add(addFunctionAct);
            dataMenu.AddSeparator();
            ActionModelMenu addShortcutMenu = new ActionModelMenu(Messages.SunSystems4Controller_add_shortcut_text);
            dataMenu.Add(addShortcutMenu);
            dataMenu.AddSeparator();
            AddUrlLinkAction addUrlAction = new AddUrlLinkAction(node, this);
            addShortcutMenu.Add(addUrlAction);
            AddExternalFileAction addFileAction = new AddExternalFileAction(node, this);
            addShortcutMenu.Add(addFileAction);
            AddExternalAppAction addAppAction = new AddExternalAppAction(node, this);
            addShortcutMenu.Add(addAppAction);
            DeleteItemAction deleteItemAction = new DeleteItemAction(node);
            dataMenu.Add(deleteItemAction);
            dataMenu.AddSeparator();
            MoveMenuItemUpAction moveupAction = new MoveMenuItemUpAction(node);
            dataMenu.Add(moveupAction);
            MoveMenuItemDownAction moveDownAction = new MoveMenuItemDownAction(node);
            dataMenu.Add(moveDownAction);
            dataMenu.AddSeparator();
            CopyToFavouritesGroupAction copyToFavActions = new CopyToFavouritesGroupAction(node, this);
            dataMenu.Add(copyToFavActions);
            dataMenu.AddSeparator();
            ViewPropertyAction viewAction = new ViewPropertyAction(node, this);
            dataMenu.Add(viewAction);
            node.ActionModel = actions;           
            node.SelectedSearchMode = UserPreference.MenuSearchMode;
            // Each change of search mode is written to the preference and saved at once.
            node.SearchModeChanged += delegate
                                          {
                                              UserPreference.MenuSearchMode = node.SelectedSearchMode;
                                              SaveUserPreference();
                                          };
            //right
            if (node.MenuPanel != null)
            {
                ActionModelMenu modCategory = new ActionModelMenu("_categoriesPanel_");
                modCategory.Add(addFunctionAct);
                modCategory.Add(addShortcutMenu);
                modCategory.AddSeparator();
                modCategory.Add(deleteItemAction);
                modCategory.AddSeparator();
                modCategory.Add(moveupAction);
                modCategory.Add(moveDownAction);
                modCategory.AddSeparator();
                modCategory.Add(copyToFavActions);
                modCategory.AddSeparator();
                modCategory.Add(viewAction);
                modCategory.AddSeparator();
                node.MenuPanel.CategoriesActionModel = modCategory;
            }
            if (node.MenuPanel != null)
            {
                node.MenuPanel.CategoryColumns = _userPreference.CategoryColums;
                // The column handler stays subscribed for the life of the preference, so every
                // customized panel follows later column changes.
                _userPreference.CategoryColumnsChanged += delegate
                                                              {
                                                                  node.MenuPanel.CategoryColumns =
                                                                      _userPreference.CategoryColums;
                                                              };
            }

            if (node.Menu.SelectedMenuGroup == null)
            {
                List<MenuGroup> groups = new List<MenuGroup>(node.Menu.GetMenuGroups());
                foreach (MenuGroup group in groups)
                {
                    SunSystems4MenuGroup ss4Group = group as SunSystems4MenuGroup;
                    bool isDefaultGroup = ss4Group != null 
                                            && !ss4Group.IsHidden
                                            && ss4Group.GroupType == GroupType.Standard
                                            && ss4Group.SystemCode == "SS";
                    if (isDefaultGroup)
                    {
                        node.Menu.SelectedMenuGroup = ss4Group;
                        break;
                    }
                }
                // With no visible standard "SS" group, the first group is picked only when there
                // are at least two groups; a menu with one group keeps no selection.
                if (node.Menu.SelectedMenuGroup == null && groups.Count > 1)
                {
                    //System Management, Lease Management or Financial Management not as selected one, just pick up the first one.
                    node.Menu.SelectedMenuGroup = groups[0];
                }
            }
            _customizedMenuPanelNodes.Add(node);
        }

        /// <summary>
        /// Check Mnemonic code, whether it is uqnie (except a few function exception for this function, 
        /// as bug 39425, this function still needs to add the functions)
        /// </summary>
        /// <param name="code">Mnemonic</param>
        /// <param name="menuItemGuid">Multiple functions exlude this map.</param>
        /// <returns></returns>
        public bool IsMnemonicCodeUnique(Mnemonic code, Guid menuItemGuid)
        {
            ArgumentHelper.CheckNotNull("code", code);
            MenuGroup group = GetFavoriteGroup();

            if (group != null)
            {
                foreach (MenuCategory category in group.Children)
                {
                    foreach (SunSystems4MenuItem item in category.Children)
                    {
                        Mnemonic oldCode = item.GetMnemonic(code.Locale,null);
                        
                        if (code.Equals(oldCode) && item.Function.MenuItemGuid != menuItemGuid)
                        {
                            //Under 'Favourite' group, found that both same Mnemonic and different guid
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        
        public SunSystemsInstance SunSystemsInstance
        {
            get { return _sunSystemsInstance; }
        }

        public PositionalArgument MacroArgs
        {
            get { return _macroArgs; }
        }

        public Switch DebugMacroArgs
        {
            get { return _debugMacroArgs; }
        }

        public Switch LogMacroArgs
        {
            get { return _logMacroArgs; }
        }

        /// <summary>
        /// Polls _frameCreated in 100 ms waits until OnFrameCreated has stored the UI context, with
        /// no overall limit, so a call made before the frame exists blocks the calling thread until
        /// it does.
        /// </summary>
        public SynchronizationContext UISyncContext
        {
            get
            {
                //this protection is used in case in controller initialize is earlier
                //than form.onLoad event.
                while (_uiSyncContext == null)
                {
                    DemandFrameCreated();
                }
                return _uiSyncContext;
            }
        }

        private void DemandFrameCreated()
        {
            _frameCreated.WaitOne(WAIT_FOR_FRAME_CREATED_TIMEOUT);
        }

        /// <summary>
        /// Created on first read without locking; IsFunctionAuthorized reads the field directly and
        /// relies on it having been created through this property.
        /// </summary>
        public Dorveren.SunSystems.V4.Menu.MenuManager MenuManager
        {
            get
            {
                if (_menuManager == null)
                {
                    _menuManager = new Dorveren.SunSystems.V4.Menu.MenuManager(this);
                }
                return _menuManager;
            }
        }

        public PreferredLanguage LanguagesMapper
        {
            get { return _languagesMapper; }
        }

        /// <summary>
        /// End group initialization phase, called by group Actived event
        /// </summary>
        private void CompleteGroupInitial()
        {
            // Sets _groupInitial only once a group is actually active, so InitializeScreenNode's
            // loop can see it.
            if (Context.NavigationContext.ActiveGroup != null)
            {
                _groupInitial.Set();
            }
        }

        /// <summary>
        /// Create ScreenNode. This method need to be call afer SunSystem 4.4 opened and 
        /// NavGroup has been created.
        /// </summary>
        public void InitializeScreenNode()
        {
            NavigationGroup navGroup = Context.NavigationContext.ActiveGroup;
            //wait for group initialization is complete in OnGroupActive event. 
            while (navGroup == null)
            {
                _groupInitial.WaitOne(GROUP_INITIAL_TIMEOUT);
                navGroup = Context.NavigationContext.ActiveGroup;
            }

            //create screen node
            Uri screenUri = new Uri(SUN4_THEME + "://");
            NavigationTarget sunSystemsScreenTarget = new NavigationTarget(navGroup, SUNSYSTEMS_APP_NAME, screenUri);
            ScreenNavigationNode screenNavigationNode = new ScreenNavigationNode(this, navGroup, sunSystemsScreenTarget);
            navGroup.NavigateNew(screenNavigationNode);
        }

        /// <summary>
        /// Wait for base language to be retrieved from Sun 4.4 backend
        /// </summary>
        private void DemandBaseLanguage()
        {
            log.Info("Waiting for base language retrieved from SunSystem call back in controller initial thread.");
            _baseLanguageEvent.WaitOne();
        }

        /// <summary>
        /// Called by Sun 4.4, to indicate that base language code been retrieved
        /// </summary>
        public void CompleteBaseLanguageRetrievement()
        {
            log.Info("Retrieve base language, release controller initial thread.");
            _baseLanguageEvent.Set();
        }

        public Int16 BaseLanguageCode
        {
            get { return _baseLanguageCode; }
            set { _baseLanguageCode = value; }
        }

        /// <summary>
        /// Blocks the caller without a timeout until Initialize has finished locale set-up.
        /// </summary>
        public void WaitLocaleInitial()
        {
            log.Info("Wait local Initialization in controller initial thread.");
            _localeInitial.WaitOne();
        }

        private void CompleteLocaleInitial()
        {
            log.Info("Complete local Initialization in controller initial thread.");
            _localeInitial.Set();
        }

        public FunctionCodeMapper FunctionCodeMapper
        {
            get { return _functionCodeMapper; }
        }

        public bool IsSuperUser
        {
            get
            {
                return _isSuperUser;
            }
        }

        public bool IsFrameCreated
        {
            get
            {
                return _isFrameCreated;
            }
        }

        private Encoding _userEncoding;

        private ManageUserPreferenceAction _manageUserPreferenceAction;

        private SunSystemsFiles _sunSystemsFiles;

        private MacroManager _macroManager;

        private Dorveren.SunSystems.App.ApplicationContext _context;

        private bool _isSuperUser;

        private bool _isFrameCreated;

        private Int16 _baseLanguageCode;

        private Dorveren.SunSystems.V4.Menu.MenuManager _menuManager;

        private IKeyHandler _keyHandler;

        private Dorveren.SunSystems.App.Model.Locale _userPreferredLocale;

        private Dorveren.SunSystems.App.Model.Locale _defaultLocale;

        private bool _isUserFavouritesChanged;

        private SunSystemsUserGroup _sunSystemsUserGroup;

        private SunSystemsUser _sunSystemsUser;

        private SunSystemsInstance _sunSystemsInstance;

        private MenuModel _menuModel;

        private PermissionDemandLoadable _permissionLoadable;

        private UserFullMenuDemandLoadable _fullMenuLoadable;

        private UserMenuDemandLoadable _userMenuModelLoadable;

        private StatusBarController _statusBarController;

        private OperatorButtonManager _operatorButtonManager;

        private FavoriteMenuDemandLoadable _favMenuDemandLoadable;

        private PositionalArgument _macroArgs;

        private ParenthesisArgument _paramtersArg;

        private Switch _debugMacroArgs;

        private Switch _logMacroArgs;

        private string _macroFileName;

        private Switch _clientModeArgs;

        private bool _isClientMode;

        private UserPreference _userPreference;

        private PreferredLanguage _languagesMapper;

        /// <summary>
        /// Menu panel nodes already customized; entries are only ever added, so each node is
        /// customized once.
        /// </summary>
        private List<MenuPanelNode> _customizedMenuPanelNodes = new List<MenuPanelNode>();

        private SynchronizationContext _uiSyncContext;

        /// <summary>
        /// The four events are manual-reset: once set they stay set, and every later wait returns
        /// immediately.
        /// </summary>
        private ManualResetEvent _frameCreated = new ManualResetEvent(false);

        private ManualResetEvent _baseLanguageEvent = new ManualResetEvent(false);

        private ManualResetEvent _localeInitial = new ManualResetEvent(false);

        private ManualResetEvent _groupInitial = new ManualResetEvent(false);

        private FunctionCodeMapper _functionCodeMapper = new FunctionCodeMapper();

        /// <summary>
        /// Key is database code, value is Sun4Database object.
        /// </summary>
        private IDictionary<String, Sun4Database> _databases = new Dictionary <String, Sun4Database>();
        
        /// <summary>
        /// Runs the permission and menu loaders in the background; it is created for the
        /// single-threaded apartment and started in Initialize.
        /// </summary>
        private readonly BackgroundActivityQueue _activityQueue = new BackgroundActivityQueue(ApartmentState.STA);

        /// <summary>
        /// Guards creation and clearing of _menuModel between GetCurrentUserMenu and ReloadMenu.
        /// </summary>
        private object _modelLocker = new object();

        /// <summary>
        /// Security permission info, non configurabled dlg.
        /// </summary>
        private sealed class PermissionDemandLoadable : IDemandLoadable
        {
            /// <summary>
            /// Database code whose restrictions are always merged into the result, and which is
            /// used on its own when the system code itself is this value and no database is given.
            /// </summary>
            private const string MenuDatabaseCode = "***";//indicate that menu is default only

            public readonly BackgroundActivity LoadDataActivity;

            /// <summary>
            /// Security permissions 
            /// </summary>
            private Sun4MenuRestrictions _permisstions;
            /// <summary>
            /// sun4controller
            /// </summary>
            private SunSystems4Controller _controller;
            /// <summary>
            /// User's group name
            /// </summary>
            private string _groupCode;
            /// <summary>
            /// current database (operations of categories of menu items)
            /// </summary>
            private string _databaseCode;

            public PermissionDemandLoadable(SunSystems4Controller controller, String groupCode, string databaseCode)
            {
                _controller = controller;
                _groupCode = groupCode;
                _databaseCode = databaseCode;
                LoadDataActivity = new BackgroundActivity(LoadData);
            }

            public void Demand()
            {
                LoadDataActivity.Complete(_timeout);
            }

            /// <summary>
            /// Security permisions
            /// </summary>
            public Sun4MenuRestrictions Permisstions
            {
                get
                {
                    lock (_mutex)
                    {
                        return _permisstions;
                    }
                }
            }

            /// <summary>
            /// Trims the database code, so a code of only spaces counts as empty. With an empty
            /// code the default code's restrictions are used; with a real code that has no
            /// restrictions, the default set is used instead. In both cases the "***" restrictions
            /// are then appended, e.g. database "ABC" with none of its own gives the default set
            /// plus the "***" entries. The special first branch skips that merge.
            /// </summary>
            private void LoadData()
            { 
                lock (_mutex)
                {
                    ISecurityService security = _controller.Context.SecurityPool.GetService();
                    try
                    {
                        string dbCode = _databaseCode.Trim();
                        if(MenuDatabaseCode.Equals(SunSystem4Code.Instance.Code) && String.IsNullOrEmpty(dbCode))
                            //self blank operation, generated by back end, means that can access menu whatever
                            //default or the database.
                        {
                            _permisstions = MenuRestrictionManager.GetMenuRestrictions(security, _groupCode, SunSystem4Code.Instance.Code, false);
                        }
                        else 
                        {
                            {
                                if (String.IsNullOrEmpty(dbCode))
                                {
                                    _permisstions =
                                        MenuRestrictionManager.GetMenuRestrictions(security, _groupCode,
                                                                                      SunSystem4DefaultCode.Instance.Code,
                                                                                      false);
                                }
                                else
                                {
                                    //check current database permission.
                                    _permisstions =
                                        MenuRestrictionManager.GetMenuRestrictions(security, _groupCode, dbCode, false);
                                    //if current database is not authorized, show all the menu with lowest permission.
                                    if (_permisstions == null || _permisstions.Count == 0)
                                    {
                                        _permisstions =
                                            MenuRestrictionManager.GetMenuRestrictions(security, _groupCode,
                                                                                          SunSystem4DefaultCode.Instance.Code,
                                                                                          false);
                                    }
                                }
                                //hide sun4 default single menu items
                                Sun4MenuRestrictions ss4Menus = MenuRestrictionManager.GetMenuRestrictions(security,
                                                                                                              _groupCode,
                                                                                                              MenuDatabaseCode,
                                                                                                              false);
                                if (ss4Menus != null && _permisstions != null)
                                foreach (SystemRestriction restriction in ss4Menus.Restrictions)
                                {
                                    _permisstions.Add(restriction);
                                }
                            }
                        }
                    }
                    finally
                    {
                        _controller.Context.SecurityPool.Release(security);
                    }
                }
            }

            readonly int _timeout = 120000;
            
            /// <summary>
            /// Static, so every instance shares one lock: a load for a new database serializes with
            /// an older one, and Permisstions blocks while any instance is loading.
            /// </summary>
            private static object _mutex = new object();
        }

        /// <summary>
        /// All menu database / full menu 
        /// </summary>
        private sealed class UserFullMenuDemandLoadable : IDemandLoadable
        {
            public readonly BackgroundActivity LoadDataActivity;
            /// <summary>
            /// Administration for default, User menu for the rest
            /// </summary>
            private MenuLoadMode _loadMode;
            /// <summary>
            /// fullMenu
            /// </summary>
            private RootMenu _fullMenu;
            /// <summary>
            /// sun4controller
            /// </summary>
            private SunSystems4Controller _controller;

            /// <summary>
            /// Passed to Complete by Demand; 120000 ms is two minutes.
            /// </summary>
            private readonly int _timeout = 120000;

            public UserFullMenuDemandLoadable(SunSystems4Controller controller, MenuLoadMode loadMode)
            {
                _controller = controller;
                _loadMode = loadMode;
                LoadDataActivity = new BackgroundActivity(LoadData);
            }

            public void Demand()
            {
                LoadDataActivity.Complete(_timeout);
            }

            public RootMenu FullMenu
            {
                get 
                {
                    lock (_mutex)
                    {
                        return _fullMenu;
                    }
                }
            } 

            private void LoadData()
            {
                lock (_mutex)
                {
                    ISecurityService security = _controller.Context.SecurityPool.GetService();
                    try
                    {
                        if(MenuLoadMode.SuperUserMenu == _loadMode)
                        {
                            _fullMenu = Dorveren.SunSystems.V4.Common.BusinessManagers.MenuManager.GetSuperUserMenu(security);
                        }
                        else
                        {
                            _fullMenu = Dorveren.SunSystems.V4.Common.BusinessManagers.MenuManager.GetFullMenu(security);
                        }
                    }
                    finally 
                    {
                        _controller.Context.SecurityPool.Release(security);
                    }
                }
            }
        
            private static object _mutex = new object();
        }

        /// <summary>
        /// Combines the other three loaders into the navigator's default groups, filtered by
        /// permissions when a permission loader exists, and the personal groups derived from them
        /// and the favourites. Its LoadData demands each dependency before reading it, so it
        /// produces a consistent result whichever order the queue runs the loads in.
        /// </summary>
        private sealed class UserMenuDemandLoadable 
        {
            public readonly BackgroundActivity LoadDataActivity;

            private MenuGroup[] _defaultGroups;
            private MenuGroup[] _personalGroups;

            private PermissionDemandLoadable _permissionLoadable;
            private UserFullMenuDemandLoadable _fullMenuLoadable;
            private FavoriteMenuDemandLoadable _favMenuLoadable;
            private SunSystems4Controller _controller;

            readonly int _timeout = 120000;
        
            public UserMenuDemandLoadable(
                SunSystems4Controller controller,
                PermissionDemandLoadable permissionLoadable,
                UserFullMenuDemandLoadable fullMenuLoadable,
                FavoriteMenuDemandLoadable favMenuLoadable)
            {
                _controller = controller;
                _permissionLoadable = permissionLoadable;
                _fullMenuLoadable = fullMenuLoadable;
                _favMenuLoadable = favMenuLoadable;
                LoadDataActivity = new BackgroundActivity(LoadData);
            }

            public void Demand()
            {
                LoadDataActivity.Complete(_timeout);
            }

            /// <summary>
            /// Not locked; GetCurrentUserMenu calls Demand before reading these arrays.
            /// </summary>
            public MenuGroup[] DefaultGroups
            {
                get { return _defaultGroups; }
            }

            public MenuGroup[] PersonalGroups
            {
                get { return _personalGroups; }
            }

            private static object _mutex = new object();

            private void LoadData()
            {
                lock (_mutex)
                {
                    _fullMenuLoadable.Demand();
                    _favMenuLoadable.Demand();
                    Sun4MenuRestrictions permission = null;
                    // A null permission loader, as when no real database is current, leaves
                    // permissions null and the navigator menu is built without restrictions.
                    if (_permissionLoadable != null)
                    {
                        _permissionLoadable.Demand();
                        permission = _permissionLoadable.Permisstions;
                    }
                    _defaultGroups
                        = _controller.MenuManager.GetNavigatorMenu(_fullMenuLoadable.FullMenu.SystemMenus, permission);

                    _personalGroups
                        = _controller.MenuManager.GetPersonalGroups(_defaultGroups, _favMenuLoadable.UserFavMenu);
                }
            }
        }
        
        /// <summary>
        /// user preferred groups, non configurabled dlg.
        /// </summary>
        private sealed class FavoriteMenuDemandLoadable
        {
            public readonly BackgroundActivity LoadDataActivity;

            private UserFavMenu _favMenu;
            private SunSystems4Controller _controller;
            private Guid _userId;

            readonly int _timeout = 120000;

            public FavoriteMenuDemandLoadable(SunSystems4Controller controller, Guid userId)
            {
                _controller = controller;
                _userId = userId;
                LoadDataActivity = new BackgroundActivity(LoadData);
            }

            public void Demand()
            {
                LoadDataActivity.Complete(_timeout);
            }

            public UserFavMenu UserFavMenu
            {
                get
                {
                    lock (_mutex)
                    {
                        return _favMenu;
                    }
                }
            }

            private void LoadData()
            {
                lock (_mutex)
                {
                    ISecurityService security = _controller.Context.SecurityPool.GetService();
                    try
                    {
                        _favMenu = FavoriteMenuMenager.GetFavMenu(security, _userId);
                    }
                    finally
                    {
                        _controller.Context.SecurityPool.Release(security);
                    }
                }
            }

            /// <summary>
            /// Shared by all instances, so favourites loads serialize and UserFavMenu waits while
            /// any of them is running.
            /// </summary>
            private static object _mutex = new object();
        }
    }
}
