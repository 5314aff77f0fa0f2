/*
 * Lists service connection states, implicitly numbered from None at zero up to
 * ServiceConnectionFailure at four.
 */
namespace RenviNia.DotNetClientLib
{
    public enum eServiceStatus
    {
        ServiceStatus_None = 0,

        ServiceStatus_ServiceConnected,

        ServiceStatus_ServiceStopping,

        ServiceStatus_ServiceDisconnected,

        ServiceStatus_ServiceConnectionFailure,
    }
}
