using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Metrics;

namespace CyneRex.OpenMetrics.Metrics
{
    public static class ServiceCollectionExtension
    {
        /// <summary>
        /// Add metrics static info, that include global userId
        /// </summary>
        public static IServiceCollection AddMetricsStaticInfo(this IServiceCollection services) => services.AddSingleton<IMetricsStaticInfo, MetricsStaticInfo>();
    }
}
