/*
 * Role-to-right mapping as returned, with a long numeric key beside both GUIDs.
 */
using System;
namespace GALREVAN.UserMng.Roles.Apis.Models
{
    public class RightMapRoleResponseModel
    {
        public long Id { get; set; }
        public Guid RoleId { get; set; }
        public Guid RightId { get; set; }
    }
}
