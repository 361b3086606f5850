using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// DNSBL checker: an IP is listed when its reversed octets resolve under any of the zones
/// </summary>
internal sealed class gg : IDisposable
{
    private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

    private string[] bases;

    private int timeout;

    public static gg bvq(string[] a, int b) => new gg { bases = a, timeout = b };

    public async Task<bool> bvi(string a)
    {
        string reversed = string.Join(".", a.Split('.').Reverse());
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
