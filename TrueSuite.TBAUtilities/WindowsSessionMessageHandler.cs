// Windows session changes (lock, logoff, console and remote connects), passed on to the programs.
using System;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// The kinds of WM_WTSSESSION_CHANGE (its wParam), under the names both programs use.
    /// </summary>
    public enum WindowsSessionChangeMessages
    {
        WTS_CONSOLE_CONNECT = 1,
        WTS_CONSOLE_DISCONNECT = 2,
        WTS_REMOTE_CONNECT = 3,
        WTS_REMOTE_DISCONNECT = 4,
        WTS_SESSION_LOGOFF = 6,
        WTS_SESSION_LOCK = 7,
        WTS_SESSION_UNLOCK = 8,

        WM_WTSSESSION_CHANGE_CONSOLE_DISCONNECT = 2,
        WM_WTSSESSION_CHANGE_LOGOFF = 6,
        WM_WTSSESSION_CHANGE_LOCK = 7
    }

    /// <summary>
    /// Receives one session change message and its lParam (the session id).
    /// </summary>
    public delegate void WindowsSessionMessageDelegate(WindowsSessionChangeMessages msg, Int64 data);

    /// <summary>
    /// Passes the session messages that the hidden window receives (TouchControlHiddenForm) to
    /// every handler object's WindowsSessionMessageRecieved.
    /// </summary>
    public class WindowsSessionMessageHandler
    {
        private static event WindowsSessionMessageDelegate m_objSessionMessages;

        public event WindowsSessionMessageDelegate WindowsSessionMessageRecieved;

        public WindowsSessionMessageHandler()
        {
            m_objSessionMessages += OnSessionMessage;
        }

        /// <summary>
        /// Called by the window that receives WM_WTSSESSION_CHANGE.
        /// </summary>
        internal static void OnSessionChange(WindowsSessionChangeMessages msg, Int64 data)
        {
            WindowsSessionMessageDelegate objHandlers = m_objSessionMessages;
            if (null != objHandlers)
            {
                objHandlers(msg, data);
            }
        }

        private void OnSessionMessage(WindowsSessionChangeMessages msg, Int64 data)
        {
            WindowsSessionMessageDelegate objHandlers = WindowsSessionMessageRecieved;
            if (null != objHandlers)
            {
                objHandlers(msg, data);
            }
        }
    }
}
