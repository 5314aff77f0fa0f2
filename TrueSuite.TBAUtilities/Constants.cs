// Codes and constants that the programs pass between their windows and modules.
namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Pages of the manager that the feature menu opens.
    /// </summary>
    public enum MenuItems
    {
        MENUITEM_MYSETTINGS = 1,
        MENUITEM_SCROLLWHEEL = 2,
        MENUITEM_WEBSITELOGON = 3,
        MENUITEM_FILELOCK = 4
    }

    /// <summary>
    /// Manager pages by number.
    /// </summary>
    public static class APPLICATION_WINDOWS
    {
        /// <summary>The administration page (the page the manager opens with).</summary>
        public const int ADMINISTRATION = 5;
    }

    /// <summary>
    /// Message-box styles (TrueSuiteMessageBox.ShowMyDialog): the Windows MB_OK and MB_YESNO.
    /// </summary>
    public enum ButtonType
    {
        BTN_OK = 0x00,
        BTN_YESNO = 0x04
    }

    /// <summary>
    /// Message-box styles (TrueSuiteMessageBox.ShowMyDialog): the Windows MB_OK and MB_YESNO.
    /// </summary>
    public enum MESSAGE
    {
        STATUS_OK = 0x00,
        STATUS_YESNO = 0x04
    }

    /// <summary>
    /// Custom builds (InstallationUtilities.GetCustomID) whose sensors keep the password on the
    /// sensor's flash (with the same custom id as eCustomIDType.Talnevel).
    /// </summary>
    public enum CustomCode
    {
        DalnoVik_MCO = 1
    }

    /// <summary>
    /// Custom build ids (InstallationUtilities.GetCustomID).
    /// </summary>
    public static class CUSTOM_ID
    {
        /// <summary>The corporate build that keeps every administration setting.</summary>
        public const int UBC = 253;
    }

    /// <summary>
    /// Website log-on status of a user (CWebsiteLogOnModule: 0 is off).
    /// </summary>
    public enum WLO_STATUS
    {
        WLO_STATUS_DISABLE = 0,
        WLO_STATUS_ENABLED = 1
    }

    /// <summary>
    /// Windows log-on with a fingerprint, per user.
    /// </summary>
    public enum WINDOWS_LOGON_STATUS
    {
        WINDOWS_LOGON_STATUS_DISABLED = 0,
        WINDOWS_LOGON_STATUS_ENABLED = 1
    }

    /// <summary>
    /// Codes of the enrollment view.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Statuses the enrollment view reports to its presenter.
        /// </summary>
        public static class nGUI_Enum
        {
            /// <summary>The user cancelled the enrollment: it is aborted and its presenter let go.</summary>
            public const int GUI_Cancelled = 0;
        }
    }
}
