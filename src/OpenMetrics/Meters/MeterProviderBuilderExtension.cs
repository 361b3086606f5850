using System;
using System.Diagnostics;
using System.Diagnostics.Metrics;
using OpenMetrics.Metrics;
using OpenTelemetry.Metrics;

namespace OpenMetrics.Meters
{
    public static class MeterProviderBuilderExtension
    {
        private static readonly Meter HardwareMeter = new Meter(nameof(MetricEventOtlp.HardwareInfo));
        private static readonly Meter SoftwareMeter = new Meter("SoftwareInfo");

        static MeterProviderBuilderExtension()
        {
            HardwareMeter.CreateObservableGauge("processor.count", () => Environment.ProcessorCount);
            HardwareMeter.CreateObservableGauge("memory.total", () => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes, "By");
            SoftwareMeter.CreateObservableGauge("process.working_set", () => Environment.WorkingSet, "By");
            SoftwareMeter.CreateObservableGauge("process.thread.count", () => Process.GetCurrentProcess().Threads.Count);
        }

        public static MeterProviderBuilder AddDiagnosticsHardwareInfoMetrics(this MeterProviderBuilder builder) => builder.AddMeter(HardwareMeter.Name);

        public static MeterProviderBuilder AddDiagnosticsSoftwareMetrics(this MeterProviderBuilder builder) => builder.AddMeter(SoftwareMeter.Name);
    }
}
