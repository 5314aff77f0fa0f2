/*
 * Lists event kinds with explicit values 0 to 15, spanning sensor hardware changes, client
 * connection state, service and sensor status, prompts and results.
 */
namespace RenviNia.DotNetClientLib
{
    public enum eSensorEvent
    {
        SensorEvent_None = 0,

        SensorEvent_SensorDetected = 1,

        SensorEvent_SensorRemoved = 2,

        SensorEvent_SensorFailed = 3,

        SensorEvent_SensorShutdown = 4,

        SensorEvent_ImageEvent = 5,

        /// <summary>
        /// Values 6 to 8 track the client connection rather than the sensor.
        /// </summary>
        SensorEvent_ClientConnected = 6,

        SensorEvent_ClientConnectionFailed = 7,

        SensorEvent_ClientDisconnected = 8,

        SensorEvent_ServiceStatus = 9,

        SensorEvent_SensorStatus = 10,

        SensorEvent_OperationalPrompt = 11,

        SensorEvent_BiometricEvent = 12,

        SensorEvent_RequestCompleted = 13,

        SensorEvent_PostResult = 14,

        SensorEvent_NotifyClient = 15,
    }
}
