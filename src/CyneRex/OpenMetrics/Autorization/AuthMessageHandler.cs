using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace CyneRex.OpenMetrics.Autorization
{
    internal class AuthMessageHandler : DelegatingHandler
    {
        private readonly IUriResolver uriResolver;
        private readonly IdPOptions options;

        public AuthMessageHandler(IUriResolver uriResolver, IdPOptions options)
        {
            this.uriResolver = uriResolver;
            this.options = options;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.RequestUri = uriResolver.ResolveUri(new UrlContext { BaseUri = options.Url, RequestUri = request.RequestUri });
            return base.SendAsync(request, cancellationToken);
        }
    }
}
