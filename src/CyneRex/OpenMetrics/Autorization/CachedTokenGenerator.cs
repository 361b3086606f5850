using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;

namespace CyneRex.OpenMetrics.Autorization
{
    /// <summary>
    /// Keeps the IdP token in the memory cache until it expires
    /// </summary>
    internal class CachedTokenGenerator : ITokenGenerator
    {
        private readonly IMemoryCache cache;
        private readonly IdPTokenGetter tokenGetter;

        public CachedTokenGenerator(IMemoryCache cache, IdPTokenGetter tokenGetter)
        {
            this.cache = cache;
            this.tokenGetter = tokenGetter;
        }

        public Task<string> GetToken() => cache.GetOrCreateAsync(nameof(CachedTokenGenerator), async entry =>
        {
            var token = await tokenGetter.GetTokenAsync();
            entry.AbsoluteExpiration = token.ValidTo;
            return token.RawData;
        });
    }
}
