/*
 * Enables OpenTelemetry metrics exported over OTLP, adds hardware and software diagnostic meters
 * by default, and then hands the builder to the caller.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Meters;
using OpenMetrics.Metrics;
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;

namespace CyneRex.OpenMetrics.Otlp
{
    public static class ServiceCollectionOtlpExtension
    {
        /// <summary>
        /// Add OTLP metrics vith diagnostics hardware metrics as default
        /// </summary>
        /// <param name="configure">MeterProviderBuilder configuration delegent</param>
        public static IServiceCollection AddOtlpMetrics(this IServiceCollection services, Func<string> url, Action<MeterProviderBuilder> configure)
        {
            services.AddOpenTelemetry()
                .WithMetrics(a =>
                {
                    // Runs the url delegate inside the exporter callback rather than at
                    // registration, so a null delegate fails there when the Uri constructor gets
                    // null.
                    a.AddOtlpExporter((b, r) =>
                    {
                        // Uses protobuf over HTTP instead of the exporter's default gRPC
                        // transport.
                        b.Protocol = OtlpExportProtocol.HttpProtobuf;
                        b.Endpoint = new Uri(url?.Invoke());
                    })
                    .AddDiagnosticsHardwareInfoMetrics()
                    .AddDiagnosticsSoftwareMetrics();
                    // Runs after the defaults, so the caller's additions come on top of them; a
                    // null delegate throws here.
                    configure(a);
                });
            
            return services;
        }
    }
}
