/*
 * Role summary of GUID, code and name; validation caps Code at 64 characters and Name at 128.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace GALREVAN.UserMng.Roles.Apis.Models
{
    public class RoleSimpleInfoResponseModel
    { 
        public Guid Id { get; set; }
        [MaxLength(64)]
        public string Code { get; set; }
        [MaxLength(128)]
        public string Name { get; set; }
    }
}
