/*
 * Exposes HTTP endpoints that list, add, remove, enable, disable and check the rights linked
 * directly to a user, and each one forwards to the rights-to-user handler. Every action does its
 * work inside the base class's ExecuteFunction, whose callback supplies the caller (u) and, for
 * most actions, an optional application id. All actions except the check resolve the application
 * id the same way: the supplied id if present, otherwise the caller's own ApplicationId. The add,
 * enable and disable actions also pass the caller's UserId as the acting user.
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
    /// This class-level template only prefixes actions with relative routes. Every action here
    /// declares a route starting with "/", which ASP.NET Core treats as absolute, so this prefix is
    /// not applied to them.
    /// </summary>
    [ApiVersion("1.0")]
    [ApiController]
    [Route("v{api-version:apiVersion}/users/rights")]
    public class UserRightsController : ApiControllerBase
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
        public UserRightsController(IUserRepository userRepository, IUserHandler userHandler,
            IRightMapUserHandler rightMapUserHandler
            , IUserMapRoleHandler userMapRoleHandler,
            ILogger<UserRightsController> logger) : base(logger)
        {
            _userRepository = userRepository;
            _userHandler = userHandler;
            _rightMapUserHandler = rightMapUserHandler;
            _userMapRoleHandler = userMapRoleHandler;
        }

        #endregion

        #region Get

        /// <summary>
        /// The read action requires permission 40961, while the add, delete, enable and disable
        /// actions require 41990. Read and write access are therefore granted separately.
        /// </summary>
        [Authorize]
        [HttpGet]
        [Route("/v{api-version:apiVersion}/users/{userId}/rights")]
        [PermissionJWT(40961)]
        [ProducesResponseType(typeof(ResponseObject<List<BaseRightModel>>), 200)]
        public async Task<IActionResult> GetRightMapUserAsync(Guid userId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                // This falls back to the caller's ApplicationId when ExecuteFunction supplies no
                // application id. For example, a null id from a caller whose ApplicationId is A
                // looks up the user's rights in A.
                var appId = applicationId ?? u.ApplicationId;

                return await _rightMapUserHandler.GetRightMapUserAsync(userId, appId);
            });
        }

        #endregion

        #region Post

        [Authorize]
        [HttpPost]
        [Route("/v{api-version:apiVersion}/users/{userId}/rights")]
        [PermissionJWT(41990)]
        [ProducesResponseType(typeof(Response), 200)]
        public async Task<IActionResult> AddRightMapUserAsync(Guid userId, [FromBody] List<Guid> listRightId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                var appId = applicationId ?? u.ApplicationId;

                // The resolved application id fills both application arguments, and the caller's
                // UserId is passed as the user making the change.
                return await _rightMapUserHandler.AddRightMapUserAsync(userId, listRightId, appId, appId,
                    u.UserId);
            });
        }

        #endregion

        #region Delete

        /// <summary>
        /// The right ids are bound from the request body even though the verb is DELETE, so clients
        /// must send a JSON array of GUIDs in the body.
        /// </summary>
        [Authorize]
        [HttpDelete]
        [Route("/v{api-version:apiVersion}/users/{userId}/rights")]
        [PermissionJWT(41990)]
        [ProducesResponseType(typeof(Response), 200)]
        public async Task<IActionResult> DeleteRightMapUserAsync([FromBody] List<Guid> listRightId, Guid userId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                var appId = applicationId ?? u.ApplicationId;

                // Unlike the add call, this call passes no acting-user id to the handler.
                return await _rightMapUserHandler.DeleteRightMapUserAsync(userId, listRightId, appId);
            });
        }

        #endregion

        #region Enable

        /// <summary>
        /// Enable and disable share one handler method, ToggleRightMapUserAsync, and differ only in
        /// the boolean they pass: true here, false in the disable action. The right id comes from
        /// the route, so each call targets exactly one right.
        /// </summary>
        [Authorize]
        [HttpDelete]
        [Route("/v{api-version:apiVersion}/users/{userId}/rights/enable/{rightId}")]
        [PermissionJWT(41990)]
        [ProducesResponseType(typeof(Response), 200)]
        public async Task<IActionResult> EnableRightMapUserAsync(Guid userId, Guid rightId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                var createdByUserId = u.UserId;

                var appId = applicationId ?? u.ApplicationId;

                return await _rightMapUserHandler.ToggleRightMapUserAsync(userId, rightId, appId,
                    true, appId, createdByUserId);
            });
        }

        #endregion

        #region Disable

        [Authorize]
        [HttpDelete]
        [Route("/v{api-version:apiVersion}/users/{userId}/rights/disable/{rightId}")]
        [PermissionJWT(41990)]
        [ProducesResponseType(typeof(Response), 200)]
        public async Task<IActionResult> DisableRightMapUserAsync(Guid userId, Guid rightId)
        {
            return await ExecuteFunction(async (u, applicationId) =>
            {
                var appId = applicationId ?? u.ApplicationId;
                Guid createdByUserId = u.UserId;

                return await _rightMapUserHandler.ToggleRightMapUserAsync(userId, rightId, appId,
                    false, appId, createdByUserId);
            });
        }

        #endregion

        #region Check

        /// <summary>
        /// This action has Authorize but no PermissionJWT, so any authenticated caller can reach
        /// it. Because rightId is not in the route template, [ApiController] binding reads it from
        /// the query string.
        /// </summary>
        [Authorize]
        [HttpGet]
        [Route("/v{api-version:apiVersion}/users/{userId}/rights/check")]
        [ProducesResponseType(typeof(ResponseObject<bool>), 200)]
        public async Task<IActionResult> CheckRightMapUserAsync(Guid userId, Guid rightId)
        {
            // This uses the single-argument ExecuteFunction callback, so no application id is
            // resolved or passed. The check depends only on the user id and the right id.
            return await ExecuteFunction(async (u) =>
            {
                return await _rightMapUserHandler.CheckRightMapUserAsync(userId, rightId);
            });
        }

        #endregion
    }
}
