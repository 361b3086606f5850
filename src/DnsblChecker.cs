using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// DNSBL checker: an IP is listed when its reversed octets resolve under any of the zones
/// </summary>
internal sealed class DnsblChecker : IDisposable
{
    private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

    private string[] bases;

    private int timeout;

    public static DnsblChecker Create(string[] bases, int timeout) => new DnsblChecker { bases = bases, timeout = timeout };

    public async Task<bool> IsListedAsync(string ip)
    {
        string reversed = string.Join(".", ip.Split('.').Reverse());
        bool[] listed = await Task.WhenAll(bases.Select(async zone =>
        {
            using var lookup = CancellationTokenSource.CreateLinkedTokenSource(cancellation.Token);
            lookup.CancelAfter(timeout);
            try
            {
                return (await Dns.GetHostAddressesAsync(reversed + "." + zone, lookup.Token)).Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }));
        return listed.Contains(true);
    }

    public void Dispose()
    {
        cancellation.Cancel();
        cancellation.Dispose();
    }
}
