// Types of the web log-on verification: its result event and the codes its callers compare.
namespace TrueSuite.AUTH
{
    /// <summary>
    /// Result of VerifyUserForWebLogon: code 1 verified, -1 no print of the user matched, -2
    /// aborted; bAutoLogin is false, since the user was checked with a finger.
    /// </summary>
    public delegate void VerificationForWebLogonDelegate(int intAuthenticationCode, bool bAutoLogin);

    /// <summary>
    /// Verification result codes.
    /// </summary>
    public enum EVerificationErrorCode
    {
        eVrfySuccessful = 1
    }

    /// <summary>
    /// Codes of authentication feedback and of dialog events.
    /// </summary>
    public class CEventTypeManager
    {
        public enum nAuthentication
        {
            AUTHFEEDBACK_VERIFICATION_SUCCESSFULL = 1
        }

        /// <summary>
        /// Close is the dialog's Done button (it raises 1); cancel closes it without an event.
        /// </summary>
        public enum nGUIEventCode
        {
            GUIEVENT_CANCELBUTTONPRESSED = 0,
            GUIEVENT_CLOSEBUTTONPRESSED = 1
        }
    }
}
