// Ids of user-interface strings (see Mui) that the windows look up by name.
namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Ids of the Windows log-on messages.
    /// </summary>
    public enum MUI_STRING_ID : uint
    {
        MUI_REBOOT_MSG = 4101,
        MUI_DISABLE_REBOOT_MSG = 4102
    }

    /// <summary>
    /// The message-box style of a message of MUI_STRING_ID (an OK box).
    /// </summary>
    public enum MUI_STRING_TYPE : uint
    {
        MUI_STRING_TITLE = 0
    }

    /// <summary>
    /// Ids of the strings of the start, navigation and finger controls.
    /// </summary>
    public enum eResourseStrings
    {
        TS_PASSWORD_VAULT_SWIPE_NOW_TO_REVEAL_YOUR_PASSWORD = 4201,
        STR_SETUP_ABOUT_YOUR_READER_BRING_YOUR_WORLD = 4202,
        TS_GETTING_STARTED_USE_YOUR_FP_SENSOR = 4203,
        TS_GETTING_STARTED_SIGN_IN = 4204,
        TS_GETTING_STARTED_FILE_LOCK = 4205,
        TS_GETTING_STARTED_FILE_FOLDER_LOCK = 4206,
        TS_GETTING_STARTED_MANAGE_YOUR_LIFESTYLE = 4207,
        TS_GETTING_STARTED_MANAGE_EASY_TO_USE = 4208,
        TS_GetStarted = 4209,
        TS_GETTING_STARTED_MANAGE_ITS_ALL_AT_TIP_OF_FINGER = 4210,
        TS_GETTING_STARTED_MANAGE_DO_YOU_LEARN_MORE = 4211,
        TS_Getting_Started = 4212,
        TS_ENROLL_TUTOR = 4213,
        TS_ENROLL_ENROLLMENT = 4214,
        TS_SELECT_FINGER = 4215,
        TS_WEBLOGON_PERSONALIZE = 4216,
        TS_SETTING_LIFESTYLE = 4217,
        TS_DELETE = 4218,
        TS_WEBLOGON = 4219,
        TS_FILE_LOCK = 4220,
        TS_Admin = 4221
    }

    /// <summary>
    /// Ids of the strings of the password dialog.
    /// </summary>
    public enum enmLabelValues
    {
        ID_LABEL_OK_BUTTON = 4301,
        ID_LABEL_CANCEL_BUTTON = 4302,
        ID_LABEL_CONFIRM_CHANGES = 4303,
        ID_LABEL_PASSWORD = 4304,
        ID_LABEL_CONFIRM_COLON = 4305,
        ID_LABEL_PASSWORD_MISMATCH = 4306,
        ID_LABEL_PASSWORD_REQUIRED = 4307,
        ID_LABEL_AUTHSERVER_NULL_PASSWORD = 4308,
        ID_LABEL_LOGIN_FAILED_ACCOUNT_LOGON_TIME_RESTRICTION_VIOLATION = 4309,
        ID_LABEL_PASSWORD_INCORRECT = 4310
    }

    /// <summary>
    /// String ids shared by the windows.
    /// </summary>
    public static class CommonGlobal
    {
        /// <summary>
        /// Ids of the strings of the About window.
        /// </summary>
        public enum eMuiStringID
        {
            eMui_Global_Label_Legal = 4401,
            eMui_SetupForm_Label_About_Yor_Readers = 4402,
            eMui_GlobalButton_Close = 4403,
            eMui_AboutYouReaderPanel_TextBlock_BringYourWolrd_Together = 4404,
            eMui_AboutYourReader_Panel_TextBlock_WarningMSG = 4405,
            eMui_AboutForm_Label_FingprintReader_Version = 4406
        }
    }
}
