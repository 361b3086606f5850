/*
 * Names the tracked metric events. Values are implicit from zero, so inserting or reordering
 * members changes every number after that point.
 */
namespace Diagnostic.DataCollectors
{
    public enum MetricEvent
    {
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
        ExecuteAction,
        HardwareInfo,
        DeviceInfo,
        HealthCheck,
        ThreadInfo
    }
}
