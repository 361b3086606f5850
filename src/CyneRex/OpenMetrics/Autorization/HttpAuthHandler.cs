using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace CyneRex.OpenMetrics.Autorization
{
    internal class HttpAuthHandler : DelegatingHandler
    {
        private readonly ITokenGenerator tokenGenerator;

        public HttpAuthHandler(ITokenGenerator tokenGenerator) => this.tokenGenerator = tokenGenerator;

        protected override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokenGenerator.GetToken().GetAwaiter().GetResult());
            return base.Send(request, cancellationToken);
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await tokenGenerator.GetToken());
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
