using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Common.Responses;

namespace GALREVAN.Identity.Business
{
    public interface IUserRepository
    {
    }

    public interface IUserHandler
    {
    }

    public interface IRightMapUserHandler
    {
        Task<Response> GetRightMapUserAsync(Guid userId, Guid applicationId);
        Task<Response> AddRightMapUserAsync(Guid userId, List<Guid> listRightId, Guid applicationId,
            Guid createdByAppId, Guid createdByUserId);
        Task<Response> DeleteRightMapUserAsync(Guid userId, List<Guid> listRightId, Guid applicationId);
        Task<Response> ToggleRightMapUserAsync(Guid userId, Guid rightId, Guid applicationId, bool isEnable,
            Guid createdByAppId, Guid createdByUserId);
        Task<Response> CheckRightMapUserAsync(Guid userId, Guid rightId);
    }

    public interface IUserMapRoleHandler
    {
        Task<Response> GetRoleMapUserAsync(Guid userId, Guid applicationId);
        Task<Response> GetRoleMapUserIncludeParentAppAsync(Guid userId, Guid applicationId);
        Task<Response> AddUserMapRoleAsync(List<Guid> listRoleId, Guid userId, Guid applicationId,
            Guid createdByAppId, Guid createdByUserId);
        Task<Response> DeleteUserMapRoleAsync(List<Guid> listRoleId, Guid userId, Guid applicationId);
        Task<Response> UpdateUserMapRoleAsync(List<Guid> listRoleId, Guid userId, Guid applicationId,
            Guid createdByAppId, Guid createdByUserId);
    }
}
