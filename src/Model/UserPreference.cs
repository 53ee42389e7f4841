using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Win32;

using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Logging;
using LansaRio.Security.Client;
using LansaRio.Security.Common;

using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.V4.Exceptions;
using Dorveren.SunSystems.V4.Common;

namespace Dorveren.SunSystems.V4.Model {
   /// <summary>
   /// Represent the user preference setting for SunSystems 4.  The user peference settings are stored in the
   /// SunSystems 4 database as properties of the user, or in the registry depending on its type. User Preference
   /// setting in the database will made available to the user wherever he or she logs onto the system.  The user
   /// settings in the registry will only be available from the local machine the settings is from.
   /// Call
   /// <ol><li>Save() to save a new user setting</li>
   ///     <li>Load() to read in the last saved settings</li></ol>
   /// </summary>
   [Serializable]
   public class UserPreference {

      #region Registry Constants

      /// <summary>
      /// Values are read from HKEY_CURRENT_USER with HKEY_LOCAL_MACHINE as fallback, and written
      /// only to HKEY_CURRENT_USER, under this path plus a subkey.
      /// </summary>
      private const string NAVIGATION_MANAGER_KEY_PATH = @"SOFTWARE\SunSystems\4.4\";
      private const string REGISTRY_MAXNOOFSESSIONS = "MaxNoOfSessions";
      private const string REGISTRY_NOMINAL_FONT = "NominalFont";
      private const string REGISTRY_NOMINAL_FIXED_FONT = "NominalFixedFont";
      /// <summary>
      /// Stored value name as spelled here; changing it stops existing saved values from being
      /// found.
      /// </summary>
      private const string REGISTRY_CATEGORYCOLUMNS = "CategoryColums";

      private const string REGISTRY_UISETTINGS = "UISettings";
      
      #endregion

      #region User Preference Constants
      /// <summary>
      /// Initial Panel values that can be set by customer during the installation process.
      /// </summary>
      public enum InitialPanels {
         MenuPanel,
         DorverenHome
      };

      #region Max Session Constants

      /// <summary>
      /// The maximum equals MINIMUM_MAX_SESSIONS, so MaxSessions only ever accepts 1.
      /// </summary>
      public static readonly int MAX_SESSIONS = 1;
      private static readonly int MINIMUM_MAX_SESSIONS = 1;

      #endregion

      #region Operator Buttons Constants

      #endregion       

      #region Expand Navigation Constants

      public static readonly SearchMode SEARCH_MODE_VALUE_FUNCTIONLOOKUP = SearchMode.FunctionAndLookup;

      #endregion

      #region Your Panel Constants

      public static readonly InitialPanels INITIAL_PANEL_VALUE_MENUPANEL = InitialPanels.MenuPanel;

      #endregion

      #region Category colum constants

      /// <summary>
      /// Accepted range is 1 to 6 inclusive; 4 is used when the registry holds no usable value.
      /// </summary>
      public static readonly int CATEGORY_COLUMNS_DEFAULT_VALUE = 4;
      private static readonly int MINIMUM_CATEGORY_COLUMNS = 1;
      private static readonly int MAXIMUM_CATEGORY_COLUMNS = 6;

      #endregion
      #endregion User Preference Constants

      #region Events

      /// <summary>
      /// Event that's fired when it's time to reconfigure the category columns
      /// </summary>
      public event EventHandler CategoryColumnsChanged;

      /// <summary>
      /// Event that's fired when it's time to reconfigure the visiblity of group menu items
      /// </summary>
      public event EventHandler GroupVisibilitiesChanged;

      /// <summary>
      /// Event that's fired when it's time to reconfigure the cache of number of sessions allowed
      /// </summary>
      public event EventHandler MaxSessionsChanged;

      /// <summary>
      /// Event that's fired when it's time to reconfigure the toolbar settings
      /// </summary>
      public event EventHandler OperatorButtonsSwitchChanged;
      #endregion Events

      #region Member Variables

      private readonly ISSLog log = new SSLog(typeof(UserPreference));

      private SearchMode _menuSearchMode;
      private InitialPanels _initialPanel;
      private int _maxSessions;
      private int _categoryColums;

      private bool _operatorButtons;
      private bool _isDirty;

      private Font _nominalFont;
      private Font _nominalFixedFont;
      private const string SUNINI = "SUN.INI";
      private const string SunIniKey = "SUNINI";

      #endregion Member Variables
      #region GetPrivateProfileString

      /// <summary>
      /// Reads one key from an INI file into the supplied buffer; the return value is not used
      /// here.
      /// </summary>
      [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
      private static extern long GetPrivateProfileString(
          string lpApplicationName,
          string lpKeyName,
          string lpDefault,
          System.Text.StringBuilder lpReturnedString,
          int nSize,
          string lpFileName);

      #endregion
      #region Constructors

      /// <summary>
      /// Create and initialize the user setting bean to the default settings.
      /// </summary>
      public UserPreference() {
         Initialize();
      }
      #endregion Constructors
      #region Properties

      #region your panel initial panel

      /// <summary>
      /// Get or Set Your Panel setting.  This is a more like a constant value, customer
      /// can only choose from one of the values listed in INITIAL_PANEL_VALUES.
      /// </summary>
      public InitialPanels InitialPanel {
         get { return _initialPanel; }
         set {
            // IsDirty is only raised on a real change; assigning the current value does nothing.
            if (value != _initialPanel) {
               _initialPanel = value;
               IsDirty = true;
            }
         }
      }

      #endregion your panel initial panel

      #region expand navigation menu search mode

      /// <summary>
      /// Get or set the Expand Navigation setting.  This is a more like a constant value, customer can
      /// only consider from one of the values listed in EXPAND_NAVIGATION_VALUES.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public SearchMode MenuSearchMode {
         get { return _menuSearchMode; }
         set {
            if (value != _menuSearchMode) {
               _menuSearchMode = value;
               IsDirty = true;
            }
         }
      }

      #endregion expand navigation menu search mode


      #region category page columns
      /// <summary>
      /// Get or set the number of columns used for category page menu.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public int CategoryColums {
         get { return _categoryColums; }
         set {
            if (value != _categoryColums) {
               // An out-of-range value is logged and ignored, keeping the current column count;
               // for example 7 or 0 leaves it unchanged.
               if (IsValueValid(value, MINIMUM_CATEGORY_COLUMNS, MAXIMUM_CATEGORY_COLUMNS)) {
                  _categoryColums = value;
                  // Handlers run before IsDirty is set and receive null event args.
                  if (CategoryColumnsChanged != null) {
                     CategoryColumnsChanged(this, null);
                  }
                  IsDirty = true;
               }
               else {
                  log.Warn("The value for category columns is invalid. The system will use the default value {0} instead.",
                           CATEGORY_COLUMNS_DEFAULT_VALUE);
               }
            }
         }
      }

      #endregion category page columns


      #region maximum concurrent sessions

      /// <summary>
      /// Get or set the maximum number of session a user can have concurrently.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public int MaxSessions {
         get { return _maxSessions; }
         set {
            if (value != _maxSessions) {
               // With both bounds at 1, any value other than 1 is logged and ignored.
               if (IsValueValid(value, MINIMUM_MAX_SESSIONS, MAX_SESSIONS)) {
                  _maxSessions = value;
                  if (MaxSessionsChanged != null) {
                     MaxSessionsChanged(this, null);
                  }
                  IsDirty = true;
               }
               else {
                  log.Warn("The value for maximum sessions is invalid. The system will use the default value {0} instead.",
                           MAX_SESSIONS);
               }
            }
         }
      }

      #endregion maximum concurrent sessions

      #region operator buttons switch
      /// <summary>
      /// Get and set the operator buttons switch between on and off
      /// </summary>
      public bool OperatorButtons {
         get { return _operatorButtons; }
         set {
            if (value != _operatorButtons) {
               _operatorButtons = value;
               // Also fires during Load, because LoadPrefFromDB assigns through this setter.
               if (OperatorButtonsSwitchChanged != null) {
                  OperatorButtonsSwitchChanged(this, null);
               }
               IsDirty = true;
            }
         }
      }
      #endregion operator buttons switch

      #region IsDirty

      /// <summary>
      /// Get and set the flag to indicate when any setting value has been changed.  True indicates user preference has been
      /// changed since last save.
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public bool IsDirty {
         get { return _isDirty; }
         set { _isDirty = value; }
      }

      #endregion
      
      #region nominal font

      /// <summary>
      /// Gets the nominal font
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public Font NominalFont {
         get { return _nominalFont; }
      }

      /// <summary>
      /// Gets the figures font
      /// </summary>
      [System.Xml.Serialization.XmlIgnore]
      public Font NominalFixedFont {
         get { return _nominalFixedFont; }
      }

      #endregion
      #endregion Properties

      #region Public Mutators

      /// <summary>
      /// Create a deep copy of this user preference.
      /// </summary>
      /// <returns>a deep copy of this user preference</returns>
      public UserPreference Clone() {
         // Values go through the setters, so the clone is marked dirty when any value differs from
         // the defaults (e.g. 5 columns). The clone's change events fire with no handlers
         // attached. The fonts are the same Font objects, not copies.
         return new UserPreference() {
            InitialPanel = _initialPanel,
            MaxSessions = _maxSessions,
            CategoryColums = _categoryColums,
            OperatorButtons = _operatorButtons,
            MenuSearchMode = _menuSearchMode,
            _nominalFont = _nominalFont,
            _nominalFixedFont = _nominalFixedFont
         };
      }

      /// <summary>
      /// Initialize the user preference bean to default settings.
      /// </summary>
      private void Initialize() {
         // Fields are set directly, so no change events fire and IsDirty stays false.
         _initialPanel = INITIAL_PANEL_VALUE_MENUPANEL;
         _maxSessions = MINIMUM_MAX_SESSIONS;
         _categoryColums = CATEGORY_COLUMNS_DEFAULT_VALUE;
         _operatorButtons = true;
         _nominalFont = null;
         _nominalFixedFont = null;
      }

      /// <summary>
      /// Checks to see weather the specified value falls within the min and max bound
      /// </summary>
      /// <param name="value">the value to test</param>
      /// <param name="minimum">the minimum value</param>
      /// <param name="maximum">the maximum value</param>
      private bool IsValueValid(int value, int minimum, int maximum) {
         // Both bounds are inclusive: with 1 and 6, values 1 and 6 pass, while 0 and 7 fail.
         bool isValid = value <= maximum;
         if (isValid) {
            isValid = (value >= minimum);
         }
         return isValid;
      }
      #endregion Public Mutators

      #region public persistence layer call

      #region save
      /// <summary>
      /// Save the current settings into the database and registry.  Settings wil be saved into the database
      /// if the setting is on the user basis.  Settings will be save into the registry if the settings are on
      /// the machine basis.
      /// This function will change the dirty status of the user preference.
      /// </summary>
      public void Save(SunSystemsUser sunSystemsUser, ISecurityService securityService) {
         ArgumentHelper.CheckNotNull("sunSystemsUser", sunSystemsUser);
         ArgumentHelper.CheckNotNull("securityService", securityService);

         // The database is written first; if that update throws, the registry is not written.
         SavePrefToDB(sunSystemsUser, securityService);
         SavePrefToRegistry();
      }
      #endregion save

      #region load

      /// <summary>
      /// Read in the last saved settings from the database and registry and set the settings.
      /// This function will change the dirty status of the user preference to false.
      /// </summary>
      public void Load(SunSystemsUser sunSystemsUser) {
         ArgumentHelper.CheckNotNull("sunSystemsUser", sunSystemsUser);

         LoadPrefFromDB(sunSystemsUser);
         LoadPrefFromRegistry();
         // Cleared after both loads, because the setters they use mark the preference dirty.
         IsDirty = false;
      }

      /// <summary>
      /// Load up the user preference from the database
      /// </summary>
      private void LoadPrefFromDB(SunSystemsUser sunSystemsUser) {
         OperatorButtons = sunSystemsUser.OperatorButtons;

         string value = sunSystemsUser.SearchMode;
         // Enum.Parse is case-sensitive and throws ArgumentException for a name not in SearchMode.
         if (value != null)
            _menuSearchMode = (SearchMode)Enum.Parse(typeof(SearchMode), value);
         else
            _menuSearchMode = SearchMode.FunctionAndLookup;
      }

      /// <summary>
      /// Load up the user preference from the registry
      /// </summary>
      private void LoadPrefFromRegistry() {
         // Only a DWORD value is used. A stored value outside 1 to 6 is logged and the current
         // value kept.
         CategoryColums = GetValueFromRegistry(REGISTRY_UISETTINGS,
                                               REGISTRY_CATEGORYCOLUMNS, CATEGORY_COLUMNS_DEFAULT_VALUE);
         //Load fonts
         var nominalFont = GetValueFromRegistry<string>(REGISTRY_UISETTINGS, REGISTRY_NOMINAL_FONT, null);
         if (nominalFont != null) {
            _nominalFont = ParseFont(nominalFont);
         }
         else {
            // The INI key "P" is used for the nominal font and "M" for the fixed font; the
            // built-in font is used when the INI lookup returns false.
            if (!LoadFontStyle("P")) {
               _nominalFont = new Font("Microsoft Sans Serif", 9.75f);
            }
         }
         var figuresFont = GetValueFromRegistry<string>(REGISTRY_UISETTINGS, REGISTRY_NOMINAL_FIXED_FONT, null);
         if (figuresFont != null) {
            _nominalFixedFont = ParseFont(figuresFont);
         }
         else {
            if (!LoadFontStyle("M")) {
               _nominalFixedFont = new Font(FontFamily.GenericMonospace, 9.75f);
            }
         }
      }

      private bool LoadFontStyle(string fontStyle) {
         var sunIniFile = GetSunIniFilePath();
         if (File.Exists(sunIniFile)) {
            log.Debug("Load Sun.ini file from " + sunIniFile);
            // Expects "face,size" under the section, e.g. "Courier New,10"; the result is cut to
            // 1023 characters.
            string parameterString = GetIniKeyValue("SunSystem initialisation", fontStyle, "", 1024, sunIniFile);
            if (string.IsNullOrEmpty(parameterString)) return false;
            var parameters = parameterString.Split(',');
            if (parameters.Length <= 0) return true;
            // A value without a comma throws on parameters[1]; that and an unparsable size are
            // caught and give false. float.Parse uses the current culture.
            try {
               if (fontStyle == "M") {
                  _nominalFixedFont = new Font(parameters[0], float.Parse(parameters[1]));
                  return true;
               }
               if (fontStyle == "P") {
                  _nominalFont = new Font(parameters[0], float.Parse(parameters[1]));
                  return true;
               }
               return false;
            }
            catch {
               return false;
            }
         }
         log.Debug("Not load Sun.ini file from "+ sunIniFile);
         // Without the file the caller falls back to its built-in font.
         return false;
      }

      private string GetSunIniFilePath() {
         // The SUNINI machine environment variable names the folder holding SUN.INI. When it is
         // unset or the file is not there, the application base directory is used, whether or not
         // the file exists there.
         var sunProgDir = Environment.GetEnvironmentVariable(SunIniKey, EnvironmentVariableTarget.Machine);
         var sunIniFilePath = string.Empty;
         if(!string.IsNullOrEmpty(sunProgDir))
            sunIniFilePath = Path.Combine(sunProgDir, SUNINI);
         if(!File.Exists(sunIniFilePath)) {
            sunProgDir = AppDomain.CurrentDomain.BaseDirectory;
            sunIniFilePath = Path.Combine(sunProgDir, SUNINI);
         }
         return sunIniFilePath;
      }

      private string GetIniKeyValue(string section, string key, string defaultValue, int capacity, string filePath) {
         // A blank section or key returns the default without touching the file.
         if (section.Trim().Length <= 0 || key.Trim().Length <= 0)
            return defaultValue;
         System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(capacity);
         GetPrivateProfileString(section, key, defaultValue, stringBuilder, capacity, filePath);
         return stringBuilder.ToString().Trim();
      }

      /// <summary>
      /// Get the value for the specified subkey\name from registry
      /// </summary>
      /// <param name="subKey">the subkey</param>
      /// <param name="name">the entry name</param>
      /// <param name="defaultValue">the default value to return if there is no such subkey\entry</param>
      private T GetValueFromRegistry<T>(string subKey, string name, T defaultValue) {
         RegistryKey key = Registry.CurrentUser;
         T returnObject = defaultValue;

         string subKeyName = NAVIGATION_MANAGER_KEY_PATH + subKey;
         RegistryKey regKey = null;
         try {
            regKey = key.OpenSubKey(subKeyName);
            // A missing key, a missing value or an empty string in HKEY_CURRENT_USER falls through
            // to HKEY_LOCAL_MACHINE, then to the default.
            if (IsEntryEmpty(regKey, name)) {
               key = Registry.LocalMachine;
               regKey = key.OpenSubKey(subKeyName);
               if (IsEntryEmpty(regKey, name)) {
                  return defaultValue;
               }
            }

            object value = regKey.GetValue(name);
            // The stored type must be exactly T: a DWORD comes back as int and a string value as
            // string; any other type gives the default.
            if (value is T) {
               returnObject = (T)regKey.GetValue(name);
            }

            return returnObject;
         }
         catch (Exception e) {
            log.Error("Exception when getting user preference settings {0} from registry", name);
            log.Error(e);
            // Any registry error, such as denied access, is logged and rethrown wrapped with the
            // value name.
            throw new UserPreferenceAccessException(e, name);
         }
         finally {
            if (regKey != null)
               regKey.Close();
         }
      }

      private bool IsEntryEmpty(RegistryKey key, string name) {
         // An empty value counts as absent, so the machine-wide value can supply it.
         return key == null || key.GetValue(name) == null || string.IsNullOrEmpty(key.GetValue(name).ToString());
      }

      #endregion load

      #region write preference to registry

      /// <summary>
      /// Save user preference to database
      /// </summary>
      private void SavePrefToDB(SunSystemsUser sunSystemsUser, ISecurityService securityService) {
         sunSystemsUser.SetProperty(securityService, SunSystemsUser.OPERATOR_BUTTONS, OperatorButtons.ToString());
         sunSystemsUser.SetProperty(securityService, SunSystemsUser.SEARCH_MODE, _menuSearchMode.ToString());
         // One update sends both properties to the server.
         securityService.Users.Update(sunSystemsUser.User);
      }

      /// <summary>
      /// Write the user preference to registry
      /// </summary>
      private void SavePrefToRegistry() {
         #region UI Setting section

         // Only the column count is written to the registry.
         SetValueToRegistry(REGISTRY_UISETTINGS, REGISTRY_CATEGORYCOLUMNS, CategoryColums,
                            RegistryValueKind.DWord);
         #endregion UI Setting section

      }

      #endregion write preference to registry

      private void SetValueToRegistry(string subKey, string name, object value, RegistryValueKind valueKind = RegistryValueKind.DWord) {
         string subKeyName = NAVIGATION_MANAGER_KEY_PATH + subKey;
         RegistryKey key = Registry.CurrentUser;
         RegistryKey regKey = null;

         try {
            // CreateSubKey opens the key for writing, creating it when missing.
            regKey = key.CreateSubKey(subKeyName);
            if (regKey != null)
               regKey.SetValue(name, value, valueKind);
         }
         catch (Exception e) {
            log.Error("Exception when saving user preference settings {0} into registry", name);
            log.Error(e);

            throw new UserPreferenceAccessException(e, name);
         }
         finally {
            if (regKey != null)
               regKey.Close();
         }
      }
      #endregion public persistence layer call

      #region Protected and Private Methods
      private Font ParseFont(string fontString) {
         Font font = null;
         if (!string.IsNullOrEmpty(fontString)) {
            string[] values = fontString.Split(',');
            // Exactly two parts are required, so "Arial,10,Bold" gives null. An unparsable size is
            // logged and also gives null.
            if (values.Length == 2) {

               try {
                  string name = values[0];
                  string size = values[1];
                  font = new Font(name, float.Parse(size));
               }
               catch (Exception e) {
                  log.Warn(e);
               }
            }
         }
         return font;
      }

      

      #endregion
   }
}
