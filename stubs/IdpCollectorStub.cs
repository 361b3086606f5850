// Stand-in for the IdP and the OTLP collector, servers that this machine lacks; the example and
// the tests start it. An HttpListener on 127.0.0.1: POST /token answers with a JWT that it makes,
// expiring in an hour; a POST under /v1/ is recorded as an OTLP export; anything else is 404.
using System;
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class IdpCollectorStub : IDisposable
{
    private readonly HttpListener listener = new HttpListener();

    public IdpCollectorStub()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        _ = Task.Run(Serve);
    }

    public string Url { get; }

    public int TokenRequests { get; private set; }

    public ConcurrentQueue<(string Path, long Size, string Authorization)> Exports { get; } = new();

    public void Dispose() => listener.Close();

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            var request = context.Request;
            var response = context.Response;
            using var body = new MemoryStream();
            await request.InputStream.CopyToAsync(body);
            if (request.Url.AbsolutePath == "/token")
            {
                TokenRequests++;
                var token = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("idp-stub", expires: DateTime.UtcNow.AddHours(1)));
                response.ContentType = "application/json";
                await JsonSerializer.SerializeAsync(response.OutputStream, new { access_token = token });
            }
            else if (request.Url.AbsolutePath.StartsWith("/v1/"))
            {
                Exports.Enqueue((request.Url.AbsolutePath, body.Length, request.Headers["Authorization"]));
            }
            else
            {
                response.StatusCode = 404;
            }
            response.Close();
        }
    }
}
