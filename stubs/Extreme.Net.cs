// Stand-in for the Extreme.Net proxy library, which no package registry here serves.
// Only the members that HttpProbe uses; the proxy work itself is handed on to .NET's
// SocketsHttpHandler with a WebProxy of scheme http, socks4 or socks5.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Extreme.Net
{
    public abstract class ProxyClient
    {
        private readonly Uri address;

        protected ProxyClient(string scheme, string host, int port) => address = new UriBuilder(scheme, host, port).Uri;

        public string Username { get; set; }
        public string Password { get; set; }
        public int ConnectTimeout { get; set; }
        public int ReadWriteTimeout { get; set; }

        internal WebProxy ToWebProxy() => new WebProxy(address)
        {
            Credentials = string.IsNullOrEmpty(Username) ? null : new NetworkCredential(Username, Password)
        };
    }

    public class HttpProxyClient : ProxyClient
    {
        public HttpProxyClient(string host, int port) : base("http", host, port) { }
    }

    public class Socks4ProxyClient : ProxyClient
    {
        public Socks4ProxyClient(string host, int port) : base("socks4", host, port) { }
    }

    public class Socks5ProxyClient : ProxyClient
    {
        public Socks5ProxyClient(string host, int port) : base("socks5", host, port) { }
    }

    public class ProxyHandler : DelegatingHandler
    {
        private readonly SocketsHttpHandler handler;

        public ProxyHandler(ProxyClient proxyClient, TimeSpan connectTimeout, TimeSpan expect100ContinueTimeout, TimeSpan responseDrainTimeout)
        {
            InnerHandler = handler = new SocketsHttpHandler
            {
                Proxy = proxyClient.ToWebProxy(),
                ConnectTimeout = connectTimeout,
                Expect100ContinueTimeout = expect100ContinueTimeout,
                ResponseDrainTimeout = responseDrainTimeout
            };
        }

        public event EventHandler<MyEventArgs> ReadingEnded;

        public bool AllowAutoRedirect
        {
            get => handler.AllowAutoRedirect;
            set => handler.AllowAutoRedirect = value;
        }

        public RequestData LastRequestData { get; private set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
            TimeSpan firstData = stopwatch.Elapsed;
            await response.Content.LoadIntoBufferAsync(cancellationToken);
            // The handler's cookie container starts empty, so what it holds came from the responses.
            LastRequestData = new RequestData(handler.CookieContainer.GetAllCookies());
            ReadingEnded?.Invoke(this, new MyEventArgs { TimeTakenToReceiveFirstPortionOfData = firstData, TimeTakenToReceiveAllData = stopwatch.Elapsed });
            return response;
        }

        public class MyEventArgs : EventArgs
        {
            public TimeSpan TimeTakenToReceiveFirstPortionOfData { get; init; }
            public TimeSpan TimeTakenToReceiveAllData { get; init; }
        }
    }

    public class RequestData
    {
        private readonly CookieCollection cookies;

        public RequestData(CookieCollection cookies) => this.cookies = cookies;

        public IEnumerable<Cookie> GetNewCookiesIncludingRedirects() => cookies;
    }
}
