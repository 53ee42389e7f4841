using System;

using LansaRio.Common.Util.Error;
using LansaRio.Security.Common;
using LansaRio.Security.Common.Principals;

namespace Dorveren.SunSystems.V4.Model {
   /// <summary>
   /// A sunsystem user group.  A user group must be a child of the SunSystems 4
   /// user group to be deemed a sunsystems user group.
   /// </summary>
   public class SunSystemsUserGroup {

      /// <summary>
      /// The id of the root sunssyems user group.  Any user group that is a child of 
      /// this group will also be a sunsystems user group.
      /// </summary>
      public static readonly string SUNSYSTEMS4_USERS_GROUP = "E0EDD07C-642F-4FDF-ADF1-7A394D66D6D3";
      /// <summary>
      /// Property of each group holding its code, matched by GetUserGroupByCode.
      /// </summary>
      private static readonly string GROUP_CODE = "sun4.group-code";

      private readonly UserGroup _group;

      /// <summary>
      /// Create a sunsystems user group
      /// </summary>
      /// <param name="group">the security user group</param>
      public SunSystemsUserGroup(UserGroup group) {
         ArgumentHelper.CheckNotNull("group", group);
         _group = group;
      }

      #region Properties

      /// <summary>
      /// Get the id of the group
      /// </summary>
      public Guid GroupId {
         get { return _group.Id.Guid; }
      }
      
      /// <summary>
      /// Gets the user group name
      /// </summary>
      public string GroupName {
         get { return _group.Name; }
      }

      /// <summary>
      /// Gets the user group code
      /// </summary>
      public string GroupCode {
         get { return _group.Properties[GROUP_CODE].Value; }
      }

      #endregion

      #region static functions

      /// <summary>
      /// Check if the user group is a user group of SunSystems
      /// </summary>
      /// <param name="group">the user group from security server</param>
      /// <returns>true if it is one of sunSystem user group, false otherwise</returns>
      public static bool IsSunSystems4UserGroup(UserGroup group) {
         // Only a direct child of the root group qualifies; a grandchild, or the root group
         // itself, gives false. The id is compared as upper-case text because the constant is
         // upper case.
         if (group != null && group.Parent != null && group.Parent.Id.ToString().ToUpper() == SunSystemsUserGroup.SUNSYSTEMS4_USERS_GROUP) {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Check if the user group with the specified id is a member of a SunSystems 4
      /// user group.  A user can only be a member of a SunSystems group if they are 
      /// in the SunSystems 4 users group or a group which is a descendant
      /// of the SunSystems 4 users group.
      /// </summary>
      /// <param name="groupId">the id of the group to check the membership of</param>
      /// <param name="securityService">the security service to check against</param>
      /// <returns>true if it is one of the SunSystems user group, false otherwise</returns>
      public static bool IsSunSystems4UserGroup(Guid groupId, ISecurityService securityService) {
         ArgumentHelper.CheckNotNull("securityService", securityService);
         return IsSunSystems4UserGroup(GetUserGroupById(groupId, securityService));
      }

      /// <summary>
      /// Gets the user group with the specified id
      /// </summary>
      /// <param name="groupId">the id of the group to get</param>
      /// <param name="securityService">the security service </param>
      /// <returns> the user group with the specified id or null if no such user group exits</returns>
      public static UserGroup GetUserGroupById(Guid groupId, ISecurityService securityService) {
         ArgumentHelper.CheckNotNull("securityService", securityService);
         // Loads all groups with full detail on every call and scans linearly.
         securityService.Groups.Load(DetailLevel.ALL);
         foreach (UserGroup userGroup in securityService.Groups) {
            // Only SunSystems groups are returned, so the id of any other group gives null.
            if (IsSunSystems4UserGroup(userGroup) && userGroup.Id.Guid == groupId) {
               return userGroup;
            }
         }
         return null;
      }

      /// <summary>
      /// Gets the user group with the specified code
      /// </summary>
      /// <param name="groupCode">the code of the group to get</param>
      /// <param name="securityService">the securityService to adopt</param>
      /// <returns>the user group with the specified code or null if no such user group exits</returns>
      public static UserGroup GetUserGroupByCode(string groupCode, ISecurityService securityService) {
         ArgumentHelper.CheckNotNull("securityService", securityService);
         securityService.Groups.Load(DetailLevel.ALL);
         foreach (UserGroup userGroup in securityService.Groups) {
            // Codes are trimmed and compared case-insensitively; the first matching SunSystems
            // group is returned.
            if (IsSunSystems4UserGroup(userGroup) &&
               userGroup.Properties[GROUP_CODE].Value.Trim().ToUpper() == groupCode.Trim().ToUpper()) {
               return userGroup;
            }
         }
         return null;
      }

      #endregion
   }
}
