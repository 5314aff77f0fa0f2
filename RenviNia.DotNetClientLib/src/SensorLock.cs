/*
 * Lists sensor lock levels, from read-only at zero to exclusive at two.
 */
namespace RenviNia.DotNetClientLib
{
    public enum SensorLock
    {
        SensorLock_ReadOnly = 0,

        SensorLock_Polling = 1,

        SensorLock_Exclusive = 2,
    }
}
