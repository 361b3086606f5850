using System.Collections.Generic;

namespace DllCheckingProcessor.Checking
{
    /// <summary>
    /// Settings and results of one HttpProbe check
    /// </summary>
    public class CurlWrapper
    {
        public int ProxyType { get; set; }
        public string ProxyAddress { get; set; }
        public int Port { get; set; }
        public string Login { get; set; }
        public string Pass { get; set; }
        public string TargetAddress { get; set; }
        public string POST { get; set; }
        public string Referer { get; set; }
        public string Cookie { get; set; }
        public string UserAgent { get; set; }
        public string[] AditionalHeaders { get; set; }
        public int FollowLocation { get; set; }
        public int Timeout { get; set; }
        public int ResultBytesMin { get; set; }
        public int ResultBytesMax { get; set; }

        public bool IsDnsbl { get; set; }
        public string RealIP { get; set; }
        public string[] DnsblBases { get; set; }
        public int DnsblTimeout { get; set; }

        public bool IsError { get; set; }
        public long ReturnCode { get; set; }
        public List<byte> ResultBytes { get; set; }
        public bool ResultBytesOk { get; set; }
        public int Latency { get; set; }
        public double Speed { get; set; }
        public string Header { get; set; }
        public bool HasInDnsbl { get; set; }
    }
}
