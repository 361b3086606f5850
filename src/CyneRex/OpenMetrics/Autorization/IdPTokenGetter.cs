using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace CyneRex.OpenMetrics.Autorization
{
    public class IdPOptions
    {
        public Uri Url { get; set; }
    }

    /// <summary>
    /// Asks the IdP for a client credentials token
    /// </summary>
    internal class IdPTokenGetter
    {
        private readonly HttpClient client;
        private readonly IdPOptions options;

        public IdPTokenGetter(HttpClient client, IdPOptions options)
        {
            this.client = client;
            this.options = options;
        }

        public async Task<JwtSecurityToken> GetTokenAsync()
        {
            var content = new FormUrlEncodedContent(new Dictionary<string, string> { ["grant_type"] = "client_credentials" });
            using var response = await client.PostAsync(options.Url, content);
            response.EnsureSuccessStatusCode();
            var reply = await response.Content.ReadFromJsonAsync<JsonElement>();
            return new JwtSecurityToken(reply.GetProperty("access_token").GetString());
        }
    }

    internal static class ServiceCollectionIdPExtension
    {
        public static IServiceCollection AddIdPTokenGetter(this IServiceCollection services, IdPOptions options, Action<IHttpClientBuilder> configure)
        {
            services.AddSingleton(options);
            configure(services.AddHttpClient<IdPTokenGetter>());
            return services;
        }
    }
}
