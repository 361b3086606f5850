/*
 * Registers authentication services. AddOAuth wires a token getter whose HTTP pipeline runs
 * AuthMessageHandler, and a cached token generator. AddOtlpAuth attaches HttpAuthHandler to a
 * named HTTP client.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace CyneRex.OpenMetrics.Autorization
{
    public static class ServiceCollectionAuthExtension
    {
        /// <summary>
        /// Adds OAuth token
        /// </summary>
        public static IServiceCollection AddOAuth(this IServiceCollection services, Func<string> url)
        {
            services.AddSingleton<IUriResolver, UriResolver>();
            services.AddTransient<AuthMessageHandler>();

            // The url delegate runs once, here at registration; a null delegate gives a null
            // string, which the Uri constructor rejects.
            services.AddIdPTokenGetter(new IdPOptions()
            {
                Url = new Uri(url?.Invoke())
            }, a => a.AddHttpMessageHandler<AuthMessageHandler>());

            services.AddMemoryCache();

            services.AddSingleton<ITokenGenerator, CachedTokenGenerator>();

            return services;
        }

        public static IServiceCollection AddOtlpAuth(this IServiceCollection services)
        {
            services.AddTransient<HttpAuthHandler>();
            // Only clients created under this name pass through HttpAuthHandler.
            services.AddHttpClient(OtlpTokenGenerator.ClientName).AddHttpMessageHandler<HttpAuthHandler>();
            return services;
        }
    }
}
