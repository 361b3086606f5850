using System;

namespace CyneRex.OpenMetrics.Autorization
{
    internal class UriResolver : IUriResolver
    {
        public Uri ResolveUri(UrlContext context) => context.RequestUri == null ? context.BaseUri : new Uri(context.BaseUri, context.RequestUri);
    }
}
