/*
 * Lists sensor status values, implicitly numbered: FingerOn 1, FingerOff 2, SensorAttached 3,
 * SensorDetached 4.
 */
namespace RenviNia.DotNetClientLib
{
    public enum eSensorStatus
    {
        SensorStatus_None = 0,

        SensorStatus_FingerOn,

        SensorStatus_FingerOff,

        SensorStatus_SensorAttached,

        SensorStatus_SensorDetached,
    }
}
