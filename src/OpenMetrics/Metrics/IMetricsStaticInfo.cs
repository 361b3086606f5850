/*
 * Exposes one read-only string user identifier for metrics.
 */
namespace OpenMetrics.Metrics
{
    public interface IMetricsStaticInfo
    {
        string UserId { get; }
    }
}
