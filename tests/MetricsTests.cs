using System.Net.Http;
using System.Threading.Tasks;
using CyneRex.OpenMetrics.Autorization;
using CyneRex.OpenMetrics.Metrics;
using CyneRex.OpenMetrics.Otlp;
using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Metrics;
using OpenTelemetry.Metrics;
using Xunit;

public class MetricsTests
{
    [Fact]
    public async Task TokenComesFromIdPAndIsCached()
    {
        using var stub = new IdpCollectorStub();
        using var provider = new ServiceCollection().AddOAuth(() => stub.Url + "token").BuildServiceProvider();
        var tokens = provider.GetRequiredService<ITokenGenerator>();

        var token = await tokens.GetToken();

        Assert.Equal(token, await tokens.GetToken());
        Assert.Equal(1, stub.TokenRequests);
    }

    [Fact]
    public async Task IdPErrorStatusFailsGetToken()
    {
        using var stub = new IdpCollectorStub();
        using var provider = new ServiceCollection().AddOAuth(() => stub.Url + "missing").BuildServiceProvider();

        await Assert.ThrowsAsync<HttpRequestException>(() => provider.GetRequiredService<ITokenGenerator>().GetToken());
    }

    [Fact]
    public async Task FlushedMetricsReachCollectorWithBearerToken()
    {
        using var stub = new IdpCollectorStub();
        using var provider = new ServiceCollection()
            .AddOAuth(() => stub.Url + "token")
            .AddOtlpAuth()
            .AddOtlpMetrics(() => stub.Url + "v1/metrics", _ => { })
            .BuildServiceProvider();

        Assert.True(provider.GetRequiredService<MeterProvider>().ForceFlush());

        var export = Assert.Single(stub.Exports);
        Assert.Equal("/v1/metrics", export.Path);
        Assert.True(export.Size > 0);
        Assert.Equal("Bearer " + await provider.GetRequiredService<ITokenGenerator>().GetToken(), export.Authorization);
    }

    [Fact]
    public void UserIdIsStable()
    {
        string UserId() => new ServiceCollection().AddMetricsStaticInfo().BuildServiceProvider().GetRequiredService<IMetricsStaticInfo>().UserId;

        Assert.NotEmpty(UserId());
        Assert.Equal(UserId(), UserId());
    }
}
