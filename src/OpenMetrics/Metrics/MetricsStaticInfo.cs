using System;
using System.Security.Cryptography;
using System.Text;

namespace OpenMetrics.Metrics
{
    /// <summary>
    /// Global user id: the same for this machine and OS user on every run
    /// </summary>
    public class MetricsStaticInfo : IMetricsStaticInfo
    {
        public string UserId { get; } = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName))).ToString();
    }
}
