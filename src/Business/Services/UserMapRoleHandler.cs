using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Common.Responses;

namespace GALREVAN.Identity.Business.Services
{
    public class UserMapRoleHandler : IUserMapRoleHandler
    {
        private readonly IdentityDbContext _dbContext;

        public UserMapRoleHandler(IdentityDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<Response> GetRoleMapUserAsync(Guid userId, Guid applicationId)
        {
            var data = await UserRoles(userId).Where(x => x.ApplicationId == applicationId).ToListAsync();
            return new ResponseObject<List<RoleModel>> { Data = data };
        }

        public async Task<Response> GetRoleMapUserIncludeParentAppAsync(Guid userId, Guid applicationId)
        {
            var parentId = _dbContext.Applications.Where(x => x.Id == applicationId).Select(x => x.ParentId);
            var data = await UserRoles(userId)
                .Where(x => x.ApplicationId == applicationId || parentId.Contains(x.ApplicationId))
                .ToListAsync<BaseRoleModel>();
            return new ResponseObject<List<BaseRoleModel>> { Data = data };
        }

        public async Task<Response> AddUserMapRoleAsync(List<Guid> listRoleId, Guid userId, Guid applicationId,
            Guid createdByAppId, Guid createdByUserId)
        {
            var roleIds = await _dbContext.Roles
                .Where(x => x.ApplicationId == applicationId && listRoleId.Contains(x.Id))
                .Select(x => x.Id).ToListAsync();
            if (listRoleId.Except(roleIds).Any())
            {
                return new Response { Code = 400, Message = "Role not in the application" };
            }

            var mappedIds = await UserRoles(userId).Select(x => x.Id).ToListAsync();
            _dbContext.UserMapRoles.AddRange(roleIds.Except(mappedIds).Select(x => new UserMapRole
                { UserId = userId, RoleId = x, CreatedByAppId = createdByAppId, CreatedByUserId = createdByUserId }));
            await _dbContext.SaveChangesAsync();
            return new Response();
        }

        public async Task<Response> DeleteUserMapRoleAsync(List<Guid> listRoleId, Guid userId, Guid applicationId)
        {
            await UserMapRoles(userId, applicationId).Where(x => listRoleId.Contains(x.RoleId)).ExecuteDeleteAsync();
            return new Response();
        }

        public async Task<Response> UpdateUserMapRoleAsync(List<Guid> listRoleId, Guid userId, Guid applicationId,
            Guid createdByAppId, Guid createdByUserId)
        {
            var result = await AddUserMapRoleAsync(listRoleId, userId, applicationId, createdByAppId, createdByUserId);
            if (result.Code == 200)
            {
                await UserMapRoles(userId, applicationId).Where(x => !listRoleId.Contains(x.RoleId))
                    .ExecuteDeleteAsync();
            }

            return result;
        }

        private IQueryable<RoleModel> UserRoles(Guid userId)
        {
            return _dbContext.Roles
                .Where(x => _dbContext.UserMapRoles.Any(m => m.UserId == userId && m.RoleId == x.Id));
        }

        private IQueryable<UserMapRole> UserMapRoles(Guid userId, Guid applicationId)
        {
            return _dbContext.UserMapRoles.Where(x => x.UserId == userId &&
                _dbContext.Roles.Any(r => r.Id == x.RoleId && r.ApplicationId == applicationId));
        }
    }
}
