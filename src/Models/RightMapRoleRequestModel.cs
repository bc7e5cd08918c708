/*
 * Carries two GUIDs, a role and a right, for a mapping request.
 */
using System;
namespace GALREVAN.UserMng.Roles.Apis.Models
{
    public class RightMapRoleRequestModel
    {
        public Guid RoleId { get; set; }
        public Guid RightId { get; set; }
    }
}
