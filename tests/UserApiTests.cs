using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using GALREVAN.Framework.Common.Responses;
using GALREVAN.Identity.Business;
using Xunit;

namespace GALREVAN.UserMng.Roles.Apis.Tests
{
    public class UserApiTests
    {
        private static readonly Guid AppId = Guid.NewGuid(), ParentAppId = Guid.NewGuid(), UserId = Guid.NewGuid(),
            First = Guid.NewGuid(), Second = Guid.NewGuid(), InParent = Guid.NewGuid(), InOther = Guid.NewGuid();

        private readonly WebApplicationFactory<Program> _factory = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:Identity", $"Data Source={Guid.NewGuid()}.db"));
        private readonly HttpClient _client;

        public UserApiTests()
        {
            _client = _factory.CreateClient();
            var key = Encoding.UTF8.GetBytes(_factory.Services.GetRequiredService<IConfiguration>()["Jwt:Key"]);
            var claims = $"{{\"sub\":\"{UserId}\",\"ApplicationId\":\"{AppId}\",\"permission\":[40961,41990,41735]," +
                         $"\"exp\":{DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()}}}";
            var credentials = new SigningCredentials(new SymmetricSecurityKey(key), "HS256");
            var token = new JsonWebTokenHandler().CreateToken(claims, credentials);
            _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
            using var scope = _factory.Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<IdentityDbContext>();
            db.Add(new Application { Id = AppId, ParentId = ParentAppId });
            foreach (var (id, applicationId) in new[]
                         { (First, AppId), (Second, AppId), (InParent, ParentAppId), (InOther, Guid.Empty) })
            {
                db.AddRange(new RoleModel { Id = id, ApplicationId = applicationId },
                    new Right { Id = id, ApplicationId = applicationId });
            }

            db.AddRange(new[] { First, InParent }.Select(x => new UserMapRole { UserId = UserId, RoleId = x }));
            db.AddRange(new RightMapUser { UserId = UserId, RightId = Second },
                new RightMapUser { UserId = UserId, RightId = InOther, IsEnable = true });
            db.SaveChanges();
        }

        private async Task SendAsync(int code, string method, string url, params Guid[] ids)
        {
            var request = new HttpRequestMessage(new HttpMethod(method), $"/v1/users/{UserId}/{url}")
                { Content = JsonContent.Create(ids) };
            Assert.Equal(code, (int)(await _client.SendAsync(request)).StatusCode);
        }

        private async Task<T> GetAsync<T>(string url)
        {
            return (await _client.GetFromJsonAsync<ResponseObject<T>>($"/v1/users/{url}")).Data;
        }

        private async Task<Guid[]> IdsAsync(string url)
        {
            return (await GetAsync<BaseRoleModel[]>(url)).Select(x => x.Id).ToArray();
        }

        [Fact]
        public async Task WithoutToken_IsUnauthorized()
        {
            var response = await _factory.CreateClient().GetAsync($"/v1/users/{UserId}/roles");
            Assert.Equal(401, (int)response.StatusCode);
        }

        [Fact]
        public async Task Rights_AreGrantedListedAndRevoked()
        {
            await SendAsync(400, "POST", "rights", First, InOther);
            Assert.Empty(await IdsAsync($"{UserId}/rights"));
            await SendAsync(200, "POST", "rights", First, Second);
            Assert.Equal(new[] { First }, await IdsAsync($"{UserId}/rights"));
            await SendAsync(200, "DELETE", "rights", First, InOther);
            Assert.Empty(await IdsAsync($"{UserId}/rights"));
            Assert.True(await GetAsync<bool>($"{UserId}/rights/check?rightId={InOther}"));
        }

        [Fact]
        public async Task Rights_AreEnabledDisabledAndChecked()
        {
            await SendAsync(404, "DELETE", $"rights/enable/{InOther}");
            await SendAsync(200, "DELETE", $"rights/enable/{First}");
            Assert.True(await GetAsync<bool>($"{UserId}/rights/check?rightId={First}"));
            await SendAsync(200, "DELETE", $"rights/disable/{First}");
            Assert.False(await GetAsync<bool>($"{UserId}/rights/check?rightId={First}"));
        }

        [Fact]
        public async Task Roles_AreRemovedAssignedAndListed()
        {
            await SendAsync(200, "DELETE", "roles", First, InParent);
            await SendAsync(400, "POST", "roles", First, InOther);
            Assert.Equal(new[] { InParent }, await IdsAsync($"{UserId}/roles/include-by-parent-app"));
            await SendAsync(200, "POST", "roles", First);
            var roles = await GetAsync<RoleModel[]>($"{UserId}/roles");
            Assert.Equal(new[] { (First, AppId) }, roles.Select(x => (x.Id, x.ApplicationId)));
        }

        [Fact]
        public async Task Roles_AreReplaced()
        {
            await SendAsync(400, "PUT", "roles", Second, InOther);
            Assert.Equal(new[] { First }, await IdsAsync($"{UserId}/roles"));
            await SendAsync(200, "PUT", "roles", Second);
            Assert.Equivalent(new[] { Second, InParent },
                await IdsAsync($"{UserId}/roles/include-by-parent-app"), true);
            await SendAsync(200, "PUT", "roles");
            Assert.Equal(new[] { InParent }, await IdsAsync($"{UserId}/roles/include-by-parent-app"));
        }
    }
}
