using System;

using LansaRio.Common.Util.Error;
using LansaRio.Security.Common;
using LansaRio.Security.Common.Principals;

using Dorveren.SunSystems.V4.Common;

namespace Dorveren.SunSystems.V4.Model {
   /// <summary>
   /// Encapsulation and easy access to a Sunsystems user
   /// </summary>
   public class SunSystemsUser {

      #region constants

      /// <summary>
      /// SUNSYSTEMS_LANGUAGE_CODE and SUNSYSTEMS_OPERATOR_LANGUAGE_CODE name the same property, so
      /// OperatorLanguageCode and PreferedLanguage read one value; only PreferedLanguage maps the
      /// system code.
      /// </summary>
      private const string SUNSYSTEMS_OPERATOR_CODE = "sun4.operator-id";
      private const string SUNSYSTEMS_LANGUAGE_CODE = "sun4.lang";
      
      private static readonly string DEFAULT_DATABASE = "sun4.default-database";
      private static readonly string SUNSYSTEMS_OPERATOR_LANGUAGE_CODE = "sun4.lang";
      private static readonly string SUNSYSTEMS_SUPERUSER = "sun4.superuser";
      /// <summary>
      /// Id of the global record whose superuser property holds the superuser's operator code.
      /// </summary>
      private static readonly string SUN4_GLOBAL_GUID = "30EC2DD0-93FC-44f2-A9FA-B193F4D0B8A0";
      /// <summary>
      /// Internal so UserPreference can write these through SetProperty.
      /// </summary>
      internal static readonly string SEARCH_MODE = "sun4.nav.searchMode";
      internal static readonly string INITIAL_PANEL = "sun4.nav.initialPanel";
      internal static readonly string OPERATOR_BUTTONS = "sun4.nav.operatorButtons";

      #endregion

      #region instance member variables

      private readonly User _user;
      private SunSystemsUserGroup _sunSystemsUserGroup;

      #endregion

      #region constructors

      /// <summary>
      /// Create a SunSystems user from the specified user
      /// </summary>
      /// <param name="user">a security user</param>
      public SunSystemsUser(User user) {
         ArgumentHelper.CheckNotNull("user", user);
         _user = user;
      }

      #endregion

      #region public functions

      /// <summary>
      /// Derive the group for the user
      /// </summary>
      /// <param name="securityService">the service to use</param>
      /// <returns>Get the SunSystems user group</returns>
      public SunSystemsUserGroup GetSunSystemsUserGroup(ISecurityService securityService) {
         ArgumentHelper.CheckNotNull("securityService", securityService);
         // The group is cached only once found. When none of the user's groups qualifies, the
         // result stays null and the next call scans again. The first qualifying group in GroupIds
         // order wins.
         if (_sunSystemsUserGroup == null) {
            foreach (SecurityId securityId in _user.GroupsProp.GroupIds) {
               UserGroup userGroup = securityService.Groups[securityId];
               if (SunSystemsUserGroup.IsSunSystems4UserGroup(userGroup)) {
                  _sunSystemsUserGroup = new SunSystemsUserGroup(userGroup);
                  break;
               }
            }
         }
         return _sunSystemsUserGroup;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Get the Language Code for the SunSystems operator
      /// </summary>
      public short OperatorLanguageCode {
         // Int16.Parse throws on a non-numeric value or one outside -32768 to 32767.
         get { return Int16.Parse(_user.Properties[SUNSYSTEMS_OPERATOR_LANGUAGE_CODE].Value); }
      }

      /// <summary>
      /// Get the code for this SunSystems operator
      /// </summary>
      public string OperatorCode {
         get { return _user.Properties[SUNSYSTEMS_OPERATOR_CODE].Value; }
      }

      /// <summary>
      /// Get the code for the user's default database
      /// </summary>
      public String DefaultDatabase {
         get { return _user.Properties[DEFAULT_DATABASE].Value; }
      }

      /// <summary>
      /// Get the id for this user
      /// </summary>
      public Guid UserId {
         get { return (Guid)_user.Id; }
      }

      /// <summary>
      /// Get the user name
      /// </summary>
      public String UserName {
         get { return _user.UserName; }
      }

      /// <summary>
      /// Gets the full name of the user
      /// </summary>
      public string FullName {
         get { return _user.FullName; }
      }

      /// <summary>
      /// Get the language code of the user to be used for translating value descriptions into the user's
      /// desired language.
      /// </summary>
      public short PreferedLanguage {
         get {
            // A stored code equal to SYSTEM_LANGUAGE_CODE is returned as DEFAULT_LANGUAGE_CODE;
            // any other code is returned as stored.
            short preferredLanguageCode = short.Parse(_user.Properties[SUNSYSTEMS_LANGUAGE_CODE].Value);
            if (preferredLanguageCode == PreferredLanguage.SYSTEM_LANGUAGE_CODE) {
               preferredLanguageCode = PreferredLanguage.DEFAULT_LANGUAGE_CODE;
            }
            return preferredLanguageCode;
         }
      }

      /// <summary>
      /// Gets the search mode of the user
      /// </summary>
      public string SearchMode {
         get {
            // Null when the user has no such property; LoadPrefFromDB then uses FunctionAndLookup.
            if (_user.Properties[SEARCH_MODE] != null)
               return _user.Properties[SEARCH_MODE].Value;
            return null;
         }
      }

      /// <summary>
      /// Gets the user
      /// </summary>
      public User User {
         get { return _user; }
      }

      #endregion

      #region super user

      /// <summary>
      /// Checks if the SunSystems4 user is the super user
      /// </summary>
      /// <param name="securityService">the security service to use</param>
      /// <returns>weather the user is superuser</returns>
      public bool IsSuperUser(ISecurityService securityService) {
         SecurityId sunSystemsGlobalId = new SecurityId(SUN4_GLOBAL_GUID);
         // Loads the global with full detail on every call, so each check asks the server again.
         securityService.Globals.Load(DetailLevel.ALL, sunSystemsGlobalId);
         Global systemsGlobal = securityService.Globals[sunSystemsGlobalId];
         string superUser = systemsGlobal.Properties[SUNSYSTEMS_SUPERUSER].Value;
         // Both sides are trimmed and upper-cased with the current culture, so " abc" matches
         // "ABC".
         return superUser.Trim().ToUpper() == OperatorCode.Trim().ToUpper();
      }

      #endregion

      #region static functions

      /// <summary>
      /// Check if the utser is a Sun 4 user
      /// </summary>
      /// <param name="user">the user to test against</param>
      /// <returns>weather the user is a sunsystem user</returns>
      public static bool IsSunSystems4User(User user) {
         // Only direct membership of the root users group counts; a user who is only in a child
         // group gets false.
         return user.GroupsProp.GroupIds.Contains(new SecurityId(SunSystemsUserGroup.SUNSYSTEMS4_USERS_GROUP));
      }

      /// <summary>
      /// Check if the user with the specified user id is a member of a SunSystems 4
      /// user group.  A user can only be a member of a SunSystems group if they are 
      /// a member of the SunSystems 4 users group or a group which is a descendant
      /// of the SunSystems 4 users group.
      /// </summary>
      /// <param name="userId">the id of the user to test against</param>
      /// <param name="securityService">the security service to check against</param>
      public static bool IsSunSystems4User(Guid userId, ISecurityService securityService) {
         ArgumentHelper.CheckNotNull("securityService", securityService);
         User user = GetUserByUserId(userId, securityService);
         return user != null && IsSunSystems4User(user);
      }

      #region get user by user id

      /// <summary>
      /// Gets the user with the specified user id
      /// </summary>
      /// <param name="userId">the id of the user to get</param>
      /// <param name="securityService">the security service to get the users from</param>
      /// <returns>the user with the specified user id or null if no such user exits</returns>
      public static User GetUserByUserId(Guid userId, ISecurityService securityService) {
         ArgumentHelper.CheckNotNull("securityService", securityService);
         // Loads every user with full detail on each call and scans linearly; the first user with
         // a matching id is returned.
         securityService.Users.Load(DetailLevel.ALL);
         foreach (User user in securityService.Users) {
            if (user.Id.Guid == userId) {
               return user;
            }
         }
         return null;
      }

      #endregion

      #region your panel

      public string InitialPanel {
         get {
            // Null when the user has no such property.
            if (_user.Properties[INITIAL_PANEL] != null)
               return _user.Properties[INITIAL_PANEL].Value;
            return null;
         }
      }

      #endregion

      #region operator buttons

      /// <summary>
      /// Get the operator buttons switch status
      /// </summary>
      public bool OperatorButtons {
         get {
            // An absent property or a null value gives true. bool.TryParse sets result to false
            // when it fails, so "True" or "true" give true but "yes" gives false.
            bool result = true;
            bool propertyExisted = _user.Properties[OPERATOR_BUTTONS] != null && _user.Properties[OPERATOR_BUTTONS].Value != null;
            if(propertyExisted)
               bool.TryParse(_user.Properties[OPERATOR_BUTTONS].Value, out result);
            return result;
         }
      }

      #endregion

      #region property setters

      /// <summary>
      /// Only changes the user object in memory. The change reaches the server when Users.Update is
      /// called with this user, as SavePrefToDB does. A null value is allowed.
      /// </summary>
      public void SetProperty(ISecurityService securityService, string propName, string propValue) {
         ArgumentHelper.CheckNotNull("securityService", securityService);
         ArgumentHelper.CheckNotNull("propName", propName);

         Property prop = GetProperty(securityService, propName);
         if (prop != null) {
            prop.Value = propValue;
         }         
      }

      private Property GetProperty(ISecurityService securityService, string propertyName) {
         ArgumentHelper.CheckNotNull("propertyName", propertyName);
         ArgumentHelper.CheckNotNull("securityService", securityService);

         Property property = _user.Properties[propertyName];
         if (property == null) {
            // When the user has no such property yet, a new one is built from the server's user
            // template for that name.
            PropertyTemplate template = securityService.GetTemplate(PrincipalType.User, propertyName);
            property = new Property(_user, template);
         }

         return property;
      }

      #endregion

      #endregion
   }
}
