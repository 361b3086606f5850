/*
 * Fixed identity and environment strings: user, product, app version, platform, OS and language,
 * all read-only.
 */
namespace CyneRex.OpenMetrics.Amplitude
{
    public interface IAmplitudeStaticInfo
    {
        string UserId { get; }
        string ProductId { get; }
        string ProductName { get; }
        string ProductLocale { get; }
        string AppVersion { get; }
        string Platform { get; }
        string OsName { get; }
        string OsVersion { get; }
        string Language { get; }
    }
}
