/*
 * Event names for OTLP metrics. HardwareInfo is 0 here but 14 in MetricEvent, so convert between
 * the enums by name, not by number.
 */
namespace OpenMetrics.Metrics
{
    public enum MetricEventOtlp
    {
        HardwareInfo,
        CreateComponent,
        AddActionFromMenu,
        RecordAction,
        OpenTool,
        BrowserToolClick,
        OpenBlock,
        OpenProject,
        DebugProject,
        SelectActionOption,
        OpenSettingsPage,
        KeepAlive,
        OpenTaskSettings,
        StartDebugProject,
        ExecuteAction
    }
}
