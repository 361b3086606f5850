using DllCheckingProcessor.Checking;
using Extreme.Net;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CyneRex.InterfacesLibrary.Enums.Http;

public sealed class HttpProbe : IDisposable
{
    private static Logger logger = LogManager.GetCurrentClassLogger();

    private HttpClient client;

    private ProxyHandler proxyHandler;

    private DnsblChecker dnsblChecker;

    private CurlWrapper wrapper;

    private bool initialized;

    private bool disposed;

    private HttpRequestMessage request;

    private HttpResponseMessage response;

    private TimeSpan? timeToReceiveAllData;

    private TimeSpan? timeToFirstData;

    public HttpProbe(CurlWrapper wrapper)
    {
        this.wrapper = wrapper;
        Initialize();
    }

    public void Dispose()
    {
        // Dispose runs its body once; later calls return immediately.
        if (disposed)
        {
            return;
        }
        disposed = true;
        client?.Dispose();
        dnsblChecker?.Dispose();
    }

    public async Task RunAsync()
    {
        if (!initialized)
        {
            return;
        }
        if (wrapper.IsDnsbl)
        {
            // DnsblTimeout is in seconds here and is passed as milliseconds (×1000) when the
            // checker is created.
            wrapper.HasInDnsbl = await dnsblChecker.IsListedAsync(wrapper.RealIP).WithTimeout(TimeSpan.FromSeconds(wrapper.DnsblTimeout));
            return;
        }
        // A null response means the send failed or threw. That case is reported through IsError.
        response = await SendRequestAsync(request).WithTimeout(TimeSpan.FromMilliseconds(wrapper.Timeout));
        if (response != null)
        {
            // The body is read in full before the timings are used, so the ReadingEnded handler
            // has filled them in. If it never fired, Latency and Speed keep their previous values.
            byte[] body = await response.Content.ReadAsByteArrayAsync();
            if (timeToFirstData.HasValue)
            {
                wrapper.Latency = (int)timeToFirstData.Value.TotalMilliseconds;
            }
            if (timeToReceiveAllData.HasValue)
            {
                // Kilobytes per second over the whole body: 204800 bytes received in 2 s gives
                // 100.
                wrapper.Speed = body.Length / timeToReceiveAllData.Value.TotalSeconds / 1024.0;
            }
            wrapper.Header = response.Headers?.ToString();
            wrapper.Header += string.Join(string.Empty, proxyHandler.LastRequestData.GetNewCookiesIncludingRedirects().Select(cookie => string.Format(hc.cah(1012987391), cookie)));
            wrapper.ResultBytes = new List<byte>(body);
            // Both bounds are inclusive: a body of exactly ResultBytesMin or ResultBytesMax bytes
            // counts as acceptable.
            wrapper.ResultBytesOk = !(body.Length < wrapper.ResultBytesMin || body.Length > wrapper.ResultBytesMax);
            wrapper.IsError = false;
            wrapper.ReturnCode = (int)response.StatusCode;
        }
        else
        {
            wrapper.IsError = true;
        }
    }

    private void Initialize()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;
        if (wrapper.IsDnsbl)
        {
            dnsblChecker = DnsblChecker.Create(wrapper.DnsblBases, wrapper.DnsblTimeout * 1000);
            return;
        }
        ProxyClient proxyClient;
        switch ((ProxyProtocolV4)wrapper.ProxyType)
        {
            case ProxyProtocolV4.SOCKS4:
                proxyClient = new Socks4ProxyClient(wrapper.ProxyAddress, wrapper.Port)
                {
                    Username = wrapper.Login,
                    Password = wrapper.Pass,
                    ConnectTimeout = wrapper.Timeout,
                    ReadWriteTimeout = wrapper.Timeout
                };
                break;
            case ProxyProtocolV4.SOCKS5:
                proxyClient = new Socks5ProxyClient(wrapper.ProxyAddress, wrapper.Port)
                {
                    Username = wrapper.Login,
                    Password = wrapper.Pass,
                    ConnectTimeout = wrapper.Timeout,
                    ReadWriteTimeout = wrapper.Timeout
                };
                break;
            case ProxyProtocolV4.HTTP:
            default:
                proxyClient = new HttpProxyClient(wrapper.ProxyAddress, wrapper.Port)
                {
                    Username = wrapper.Login,
                    Password = wrapper.Pass,
                    ConnectTimeout = wrapper.Timeout,
                    ReadWriteTimeout = wrapper.Timeout
                };
                break;
        }
        TimeSpan timeout = TimeSpan.FromMilliseconds(wrapper.Timeout);
        proxyHandler = new ProxyHandler(proxyClient, timeout, timeout, timeout);
        proxyHandler.ReadingEnded += (sender, args) =>
        {
            timeToReceiveAllData = args.TimeTakenToReceiveAllData;
            timeToFirstData = args.TimeTakenToReceiveFirstPortionOfData;
        };
        if (!string.IsNullOrEmpty(wrapper.POST))
        {
            request = new HttpRequestMessage(HttpMethod.Post, wrapper.TargetAddress);
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // POST is read as "key=value" pairs separated by ';' and sent form-encoded.
            foreach (string pair in wrapper.POST.Split(';'))
            {
                string[] keyValue = pair.Split('=');
                if (keyValue.Length == 2)
                {
                    // Only pieces with exactly one '=' are kept, so a value that itself contains
                    // '=' is dropped. A repeated key makes Add throw, and construction fails.
                    fields.Add(keyValue[0], keyValue[1]);
                }
            }
            request.Content = new FormUrlEncodedContent(fields);
        }
        else
        {
            request = new HttpRequestMessage(HttpMethod.Get, wrapper.TargetAddress);
        }
        if (!string.IsNullOrEmpty(wrapper.Referer))
        {
            request.Headers.Add(hc.cah(1012987367), wrapper.Referer);
        }
        if (!string.IsNullOrEmpty(wrapper.Cookie))
        {
            request.Headers.Add(hc.cah(1012987345), wrapper.Cookie);
        }
        if (!string.IsNullOrEmpty(wrapper.UserAgent))
        {
            request.Headers.Add(hc.cah(1012987330), wrapper.UserAgent);
        }
        if (wrapper.AditionalHeaders != null)
        {
            foreach (string header in wrapper.AditionalHeaders)
            {
                string[] nameValue = header.Split(':');
                // Only lines with exactly one ':' are added, so a value containing ':' is skipped.
                // The value is added untrimmed.
                if (nameValue.Length == 2)
                {
                    request.Headers.Add(nameValue[0], nameValue[1]);
                }
            }
        }
        // Redirects are followed only when FollowLocation is exactly 1.
        proxyHandler.AllowAutoRedirect = wrapper.FollowLocation == 1;
        // Passing true makes the client own the handler, so disposing the client also disposes
        // proxyHandler.
        client = new HttpClient(proxyHandler, true);
    }

    private async Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request)
    {
        HttpResponseMessage result = null;
        try
        {
            result = await client.SendAsync(request).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Exceptions raised after Dispose are not logged.
            if (!disposed)
            {
                logger.Trace(ex);
            }
        }
        return result;
    }
}
