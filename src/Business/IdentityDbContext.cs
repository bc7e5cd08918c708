using System;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Identity.Business
{
    public class IdentityDbContext : DbContext
    {
        public IdentityDbContext(DbContextOptions<IdentityDbContext> options) : base(options)
        {
        }

        public DbSet<Application> Applications { get; set; }
        public DbSet<RoleModel> Roles { get; set; }
        public DbSet<Right> Rights { get; set; }
        public DbSet<UserMapRole> UserMapRoles { get; set; }
        public DbSet<RightMapUser> RightMapUsers { get; set; }
    }

    public class Application
    {
        public Guid Id { get; set; }
        public Guid? ParentId { get; set; }
    }

    public class Right : BaseRightModel
    {
        public Guid ApplicationId { get; set; }
    }

    public class UserMapRole
    {
        public long Id { get; set; }
        public Guid UserId { get; set; }
        public Guid RoleId { get; set; }
        public Guid CreatedByAppId { get; set; }
        public Guid CreatedByUserId { get; set; }
    }

    public class RightMapUser
    {
        public long Id { get; set; }
        public Guid UserId { get; set; }
        public Guid RightId { get; set; }
        public bool IsEnable { get; set; }
        public Guid CreatedByAppId { get; set; }
        public Guid CreatedByUserId { get; set; }
    }
}
