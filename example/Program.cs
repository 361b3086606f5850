using System;
using System.Linq;
using CyneRex.OpenMetrics.Autorization;
using CyneRex.OpenMetrics.Metrics;
using CyneRex.OpenMetrics.Otlp;
using DllCheckingProcessor.Checking;
using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Metrics;
using OpenTelemetry.Metrics;

if (args[0] == "metrics")
{
    using var stub = new IdpCollectorStub();
    using var provider = new ServiceCollection()
        .AddMetricsStaticInfo()
        .AddOAuth(() => stub.Url + "token")
        .AddOtlpAuth()
        .AddOtlpMetrics(() => stub.Url + "v1/metrics", _ => { })
        .BuildServiceProvider();
    Console.WriteLine($"UserId: {provider.GetRequiredService<IMetricsStaticInfo>().UserId}");
    Console.WriteLine($"Token: {await provider.GetRequiredService<ITokenGenerator>().GetToken()}");
    provider.GetRequiredService<MeterProvider>().ForceFlush();
    foreach (var export in stub.Exports)
    {
        Console.WriteLine($"Collector received {export.Size} bytes at {export.Path}, Authorization: {export.Authorization}");
    }
    return;
}

var wrapper = args[0] == "dnsbl"
    ? new CurlWrapper { IsDnsbl = true, RealIP = args[1], DnsblBases = args[2].Split(','), DnsblTimeout = 5 }
    : new CurlWrapper { ProxyType = int.Parse(args[1]), ProxyAddress = args[2], Port = int.Parse(args[3]), TargetAddress = args[4], POST = args.ElementAtOrDefault(5), Timeout = 10000, ResultBytesMax = int.MaxValue };
using (var probe = new HttpProbe(wrapper))
{
    await probe.RunAsync();
}
Console.WriteLine(wrapper.IsDnsbl
    ? $"HasInDnsbl: {wrapper.HasInDnsbl}"
    : $"IsError: {wrapper.IsError}\nReturnCode: {wrapper.ReturnCode}\nLatency: {wrapper.Latency}\nSpeed: {wrapper.Speed}\nResultBytesOk: {wrapper.ResultBytesOk}\nBody: {wrapper.ResultBytes?.Count} bytes\nHeader:\n{wrapper.Header}");
