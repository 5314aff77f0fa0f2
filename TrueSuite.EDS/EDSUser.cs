// One user of the enrollment datastore, the prints they enrolled, and the collection of all users.
using System;
using System.Collections.Generic;

namespace TrueSuite.EDS
{
    /// <summary>
    /// One enrolled print: the finger (an eFingerType number) and the engine's template of it.
    /// </summary>
    public class EDSFinger
    {
        public int FingerID;
        public byte[] Template;
    }

    /// <summary>
    /// A user, their Windows log-on and their per-user settings.
    /// </summary>
    public class EDSUser
    {
        public string UserName = "";
        public string DomainName = "";
        public string Password = "";
        public List<EDSFinger> Fingers = new List<EDSFinger>();
        /// <summary>
        /// Touch-control mode: 0 off, 1 fast user switching, 2 quick launch, 3 both, 4 scroll, 5 page.
        /// </summary>
        public int TouchCtrl;
        /// <summary>
        /// 0 when a touch may open the start window (touch-to-launch).
        /// </summary>
        public int TouchToLaunch;
        /// <summary>
        /// 0 when the start window is still to be shown.
        /// </summary>
        public int ShowStartWindowAgain;
        /// <summary>
        /// 1 while the start window runs because of a touch.
        /// </summary>
        public int RunFromTTL;
        /// <summary>
        /// The account that the next fast user switch logs on.
        /// </summary>
        public bool AutoLogon;
        public string Theme = "";
        public string TileImagePath = "";
        /// <summary>
        /// The screen saver (.scr path) to put back when the screen-saver lock is turned on again.
        /// </summary>
        public string SavedScreenSaver = "";
        /// <summary>
        /// 1 when the user logs on to Windows with a finger, else 0.
        /// </summary>
        public int WinLogOn;

        /// <summary>
        /// True when this is the given user (names compared ignoring case).
        /// </summary>
        public bool Is(string strUserName, string strDomainName)
        {
            return string.Equals(UserName, strUserName, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(DomainName, strDomainName, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// All users of the datastore.
    /// </summary>
    public class EDSUserCollection : List<EDSUser>
    {
    }
}
