/*
 * Carries two GUIDs, a role and a user, for a mapping request.
 */
using System;
namespace GALREVAN.UserMng.Roles.Apis.Models
{
    public class UserMapRoleRequestModel
    {
        public Guid RoleId { get; set; }
        public Guid UserId { get; set; }
    }
}
