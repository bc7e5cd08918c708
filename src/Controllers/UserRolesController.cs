/*
 * Exposes HTTP endpoints that list, add, remove and update the roles mapped to a user, and each
 * one forwards to the user-to-role handler through the base class's ExecuteFunction. Each callback
 * resolves the application id as the supplied id or, when that is null, the caller's
 * ApplicationId. The add and update actions also pass the caller's UserId as the acting user. The
 * read actions require permission 40961 and the write actions 41735, and every action route begins
 * with "/", so none of them uses the class-level prefix.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.ApiUtils;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.Common.Responses;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.Business.Services;

#endregion

namespace GALREVAN.UserMng.Roles.Apis.Controllers
{
    /// <summary>
    /// The prefix declared here does not apply to any action below, because each action's route
    /// starts with "/" and is therefore absolute.
    /// </summary>
    [ApiVersion("1.0")]
    [ApiController]
    [Route("v{api-version:apiVersion}/users/roles")]
    public class UserRolesController : ApiControllerBase
    {
        private readonly IUserRepository _userRepository;
        private readonly IUserHandler _userHandler;
        private readonly IRightMapUserHandler _rightMapUserHandler;
        private readonly IUserMapRoleHandler _userMapRoleHandler;

        #region Ctor

        /// <summary>
        /// The dependencies come in through constructor injection, and the logger goes to
        /// ApiControllerBase.
        /// </summary>
        public UserRolesController(IUserRepository userRepository, IUserHandler userHandler,
            IRightMapUserHandler rightMapUserHandler
            , IUserMapRoleHandler userMapRoleHandler,
            ILogger<UserRolesController> logger) : base(logger)
        {
            _userRepository = userRepository;
            _userHandler = userHandler;
            _rightMapUserHandler = rightMapUserHandler;
            _userMapRoleHandler = userMapRoleHandler;
        }

        #endregion

        #region Get

        [Authorize]
        [HttpGet]
        [Route("/v{api-version:apiVersion}/users/{userId}/roles")]
        [PermissionJWT(40961)]
        [ProducesResponseType(typeof(ResponseObject<List<RoleModel>>), 200)]
        public async Task<IActionResult> GetRoleMapUserAsync(Guid userId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                // For example, a null applicationId from a caller whose ApplicationId is A returns
                // the user's roles looked up in application A.
                var appId = applicationId ?? u.ApplicationId;

                return await _userMapRoleHandler.GetRoleMapUserAsync(userId, appId);
            });
        }

        /// <summary>
        /// This action takes the same inputs as the plain role lookup but calls
        /// GetRoleMapUserIncludeParentAppAsync. It is also declared to return BaseRoleModel items
        /// rather than RoleModel.
        /// </summary>
        [Authorize]
        [HttpGet]
        [Route("/v{api-version:apiVersion}/users/{userId}/roles/include-by-parent-app")]
        [PermissionJWT(40961)]
        [ProducesResponseType(typeof(ResponseObject<List<BaseRoleModel>>), 200)]
        public async Task<IActionResult> GetRoleMapUserIncludeParentAppAsync(Guid userId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                var appId = applicationId ?? u.ApplicationId;

                return await _userMapRoleHandler.GetRoleMapUserIncludeParentAppAsync(userId, appId);
            });
        }

        #endregion

        #region Post

        /// <summary>
        /// The write routes bind the user from the {id} segment, not {userId} as in the read
        /// routes, so this parameter name must stay in step with the template.
        /// </summary>
        [Authorize]
        [HttpPost]
        [Route("/v{api-version:apiVersion}/users/{id}/roles")]
        [PermissionJWT(41735)]
        [ProducesResponseType(typeof(Response), 200)]
        public async Task<IActionResult> AddUserMapRoleAsync(Guid id, [FromBody] List<Guid> listRoleId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                Guid createdByUserId = u.UserId;
                var appId = applicationId ?? u.ApplicationId;

                // The argument order differs from the rights handler: the role list comes first,
                // then the user id, then the resolved application id twice, then the acting user.
                return await _userMapRoleHandler.AddUserMapRoleAsync(listRoleId, id, appId, appId,
                    createdByUserId);
            });
        }

        #endregion

        #region Delete

        /// <summary>
        /// The role ids are read from the DELETE request body as a JSON array of GUIDs. Only the
        /// resolved application id is passed with them, with no acting user.
        /// </summary>
        [Authorize]
        [HttpDelete]
        [Route("/v{api-version:apiVersion}/users/{id}/roles")]
        [PermissionJWT(41735)]
        [ProducesResponseType(typeof(Response), 200)]
        public async Task<IActionResult> DeleteUserMapRoleAsync([FromBody] List<Guid> listRoleId, Guid id)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                var appId = applicationId ?? u.ApplicationId;

                return await _userMapRoleHandler.DeleteUserMapRoleAsync(listRoleId, id, appId);
            });
        }

        #endregion

        #region Put

        /// <summary>
        /// This action shares its route and body with the add action but uses PUT and calls the
        /// handler's update method. The arguments passed are the same as in the add call, acting
        /// user included.
        /// </summary>
        [Authorize]
        [HttpPut]
        [Route("/v{api-version:apiVersion}/users/{id}/roles")]
        [PermissionJWT(41735)]
        [ProducesResponseType(typeof(Response), 200)]
        public async Task<IActionResult> UpdateUserMapRoleAsync(Guid id, [FromBody] List<Guid> listRoleId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                Guid createdByUserId = u.UserId;
                var appId = applicationId ?? u.ApplicationId;

                return await _userMapRoleHandler.UpdateUserMapRoleAsync(listRoleId, id, appId, appId,
                    createdByUserId);
            });
        }

        #endregion
    }
}
