using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Common.Responses;

namespace GALREVAN.Identity.Business.Services
{
    public class RightMapUserHandler : IRightMapUserHandler
    {
        private readonly IdentityDbContext _dbContext;

        public RightMapUserHandler(IdentityDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<Response> GetRightMapUserAsync(Guid userId, Guid applicationId)
        {
            var data = await _dbContext.Rights.Where(x => x.ApplicationId == applicationId &&
                    _dbContext.RightMapUsers.Any(m => m.UserId == userId && m.RightId == x.Id && m.IsEnable))
                .ToListAsync<BaseRightModel>();
            return new ResponseObject<List<BaseRightModel>> { Data = data };
        }

        public async Task<Response> AddRightMapUserAsync(Guid userId, List<Guid> listRightId, Guid applicationId,
            Guid createdByAppId, Guid createdByUserId)
        {
            var rightIds = await _dbContext.Rights
                .Where(x => x.ApplicationId == applicationId && listRightId.Contains(x.Id))
                .Select(x => x.Id).ToListAsync();
            if (listRightId.Except(rightIds).Any())
            {
                return new Response { Code = 400, Message = "Right not in the application" };
            }

            var mappedIds = await _dbContext.RightMapUsers.Where(x => x.UserId == userId).Select(x => x.RightId)
                .ToListAsync();
            _dbContext.RightMapUsers.AddRange(rightIds.Except(mappedIds).Select(x => new RightMapUser
            {
                UserId = userId, RightId = x, IsEnable = true, CreatedByAppId = createdByAppId,
                CreatedByUserId = createdByUserId
            }));
            await _dbContext.SaveChangesAsync();
            return new Response();
        }

        public async Task<Response> DeleteRightMapUserAsync(Guid userId, List<Guid> listRightId, Guid applicationId)
        {
            await _dbContext.RightMapUsers.Where(x => x.UserId == userId && listRightId.Contains(x.RightId) &&
                    _dbContext.Rights.Any(r => r.Id == x.RightId && r.ApplicationId == applicationId))
                .ExecuteDeleteAsync();
            return new Response();
        }

        public async Task<Response> ToggleRightMapUserAsync(Guid userId, Guid rightId, Guid applicationId,
            bool isEnable, Guid createdByAppId, Guid createdByUserId)
        {
            var result = await AddRightMapUserAsync(userId, new List<Guid> { rightId }, applicationId, createdByAppId,
                createdByUserId);
            if (result.Code != 200)
            {
                return new Response { Code = 404, Message = result.Message };
            }

            await _dbContext.RightMapUsers.Where(x => x.UserId == userId && x.RightId == rightId)
                .ExecuteUpdateAsync(x => x.SetProperty(m => m.IsEnable, isEnable));
            return result;
        }

        public async Task<Response> CheckRightMapUserAsync(Guid userId, Guid rightId)
        {
            var data = await _dbContext.RightMapUsers
                .AnyAsync(x => x.UserId == userId && x.RightId == rightId && x.IsEnable);
            return new ResponseObject<bool> { Data = data };
        }
    }
}
