namespace CyneRex.OpenMetrics.Autorization
{
    public static class OtlpTokenGenerator
    {
        /// <summary>
        /// Name of the HttpClient that the OTLP metrics exporter asks IHttpClientFactory for
        /// </summary>
        public const string ClientName = "OtlpMetricExporter";
    }
}
