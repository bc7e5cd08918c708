// Stand-in for the maker's framework (GALREVAN.Framework).
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Common.Responses;

namespace GALREVAN.Framework.Common.Responses
{
    public class Response
    {
        public int Code { get; set; } = 200;
        public string Message { get; set; }
    }

    public class ResponseObject<T> : Response
    {
        public T Data { get; set; }
    }
}

namespace GALREVAN.Framework.ApiUtils
{
    public class PermissionJWTAttribute : Attribute, IAuthorizationFilter
    {
        private readonly string _permission;

        public PermissionJWTAttribute(int permission)
        {
            _permission = permission.ToString();
        }

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (!context.HttpContext.User.HasClaim("permission", _permission))
            {
                context.Result = new StatusCodeResult(403);
            }
        }
    }
}

namespace GALREVAN.Framework.ApiUtils.Controllers
{
    public record ApiCaller(Guid UserId, Guid ApplicationId);

    public class ApiControllerBase : ControllerBase
    {
        private readonly ILogger _logger;

        public ApiControllerBase(ILogger logger)
        {
            _logger = logger;
        }

        protected Task<IActionResult> ExecuteFunction(Func<ApiCaller, Task<Response>> function) =>
            ExecuteFunction((u, applicationId) => function(u));

        protected async Task<IActionResult> ExecuteFunction(Func<ApiCaller, Guid?, Task<Response>> function)
        {
            try
            {
                string header = Request.Headers["ApplicationId"];
                var response = await function(new ApiCaller(Guid.Parse(User.FindFirst("sub").Value),
                    Guid.Parse(User.FindFirst("ApplicationId").Value)), header == null ? null : Guid.Parse(header));
                return StatusCode(response.Code, response);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return StatusCode(500, new Response { Code = 500, Message = ex.Message });
            }
        }
    }
}
