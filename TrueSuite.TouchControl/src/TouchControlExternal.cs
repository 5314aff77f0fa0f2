using System;
using System.Security.Principal;

namespace TrueSuite.TouchControl
{
    // Configuration File Update Notification Delegate
    public delegate void ConfigUpdatedEventDelegate(eConfigUpdatedEventType ConfigUpdatedEvent);

    /// <summary>
    /// Kinds of configuration or sensor change passed to ConfigUpdatedEventDelegate. Values are
    /// explicit, so existing numbers must stay fixed.
    /// </summary>
    public enum eConfigUpdatedEventType
    {
        ConfigUpdated_Event_None = 0,
        ConfigUpdated_Event_SensorFingerOn = 1,
        ConfigUpdated_Event_SensorDetected = 2,
        ConfigUpdated_Event_SensorRemoved = 3,
        ConfigUpdated_Event_TouchControlEnabled = 4,
        ConfigUpdated_Event_TouchControlDisabled = 5,
        ConfigUpdated_Event_FUSEnabled = 6,
        ConfigUpdated_Event_FUSDisabled = 7,
        ConfigUpdated_Event_QLEnabled = 8,
        ConfigUpdated_Event_QLDisabled = 9,
        ConfigUpdated_Event_AnyUserEnrolled = 10,
        ConfigUpdated_Event_NoUserEnrolled = 11,
        ConfigUpdated_Event_FingerTemplateUpdated = 12,
        ConfigUpdated_Event_SensorFingerOff = 13
    };

    //The TouchControlTransaction result with either that the user support or not.
    public enum eTouchControlTransactionIdentifiedResult
    {
        /// <summary>
        /// Default result, also used when the reply failed, decryption failed or the account no
        /// longer exists.
        /// </summary>
        TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL = 0,
        TOUCHCONTROLTRANSACTION_IDENTIFIED_CURRENTUSER = 1, //current user touch in verify
        TOUCHCONTROLTRANSACTION_IDENTIFIED_NOTCURRENTUSER = 2, //Not current user touch in verify
        /// <summary>
        /// Another user whose logon details were saved for fast user switching.
        /// </summary>
        TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER = 3
    }

    // Event Transaction Struct
#if false // the fuller copy in sTouchControlTransactionEvent.cs is the one built
    public struct sTouchControlTransactionEvent
    {
        public eTouchControlTransactionIdentifiedResult TransactionResult;
        /// <summary>
        /// -1 when no finger was identified.
        /// </summary>
        public int FingerID;
       
    }
#endif
}
