using System;

namespace CyneRex.OpenMetrics.Autorization
{
    internal class UriResolver : IUriResolver
    {
        public Uri ResolveUri(UrlContext context) => new Uri(context.BaseUri, context.RequestUri);
    }
}
