using System;

namespace RenviNia.DotNetClientLib
{
    // Delegate prototype of "Notify Callback"
    public delegate AT_RESULT NotifyCallbackDelegate(IAFSSClient client, Object data, AFSSEvent clientEvent);
}
