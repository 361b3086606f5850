/*
 * Sends one event, named by a type string, with its properties.
 */
using System.Collections.Generic;

namespace CyneRex.OpenMetrics.Amplitude
{
    public interface IAmplitudeProducer
    {
        void SendMessage(string eventType, IReadOnlyDictionary<string, object> eventProperties);
    }
}
