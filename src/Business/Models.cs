using System;

namespace GALREVAN.Identity.Business
{
    public class BaseRightModel
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class BaseRoleModel
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class RoleModel : BaseRoleModel
    {
        public Guid ApplicationId { get; set; }
    }
}
