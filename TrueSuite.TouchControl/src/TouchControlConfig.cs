// Touch control's configuration: what the enrollment datastore says (anyone enrolled, touch control
// on for the session user, the enrolled prints) and the sensor's finger-on, watched for changes.
using System;
using System.Text;
using System.Threading;
using NLog;
using TrueSuite.EDS;
using TrueSuite.OAE;
using TrueSuite.TBAUtilities;

namespace TrueSuite.TouchControl
{
    /// <summary>
    /// Reads the configuration when made and again every m_nPollMs, and raises ConfigUpdatedEvent
    /// once for each value that changed. A datastore that does not exist yet reads as nobody
    /// enrolled; a new touch that the sensor counts is a finger-on.
    /// </summary>
    class TouchControlConfig
    {
        private const int m_nPollMs = 250;

        static Logger m_Logger = LogManager.GetLogger("TrueSuite.TouchControl.Log");

        private string m_strUserName = "";
        private string m_strDomainName = "";
        private volatile bool m_bAnyUserEnrolled = false;
        private volatile bool m_bTouchControlEnabled = false;
        private string m_strPrints = "";
        private volatile bool m_bFingerOn = false;
        private int m_nTouchCount = 0;
        private int m_nPolling = 0;
        private readonly Timer m_objTimer;

        public event ConfigUpdatedEventDelegate ConfigUpdatedEvent;

        public TouchControlConfig()
        {
            new CLoginUserUtilities().GetSessionUser(ref m_strUserName, ref m_strDomainName);
            ReadDatastore();
            m_nTouchCount = COAE.GetInstance().GetTouchCount();
            m_objTimer = new Timer(OnPoll, null, m_nPollMs, m_nPollMs);
        }

        /// <summary>
        /// True when any user has an enrolled print.
        /// </summary>
        public bool IsAnyUserEnrolled
        {
            get { return m_bAnyUserEnrolled; }
        }

        /// <summary>
        /// True when the session user's touch-control mode is not off.
        /// </summary>
        public bool IsTouchControlEnabled
        {
            get { return m_bTouchControlEnabled; }
        }

        /// <summary>
        /// True from a touch on the sensor until set back to false; each change raises
        /// SensorFingerOn or SensorFingerOff.
        /// </summary>
        public bool IsFingerOn
        {
            get { return m_bFingerOn; }
            set
            {
                if (m_bFingerOn != value)
                {
                    m_bFingerOn = value;
                    Raise(value ? eConfigUpdatedEventType.ConfigUpdated_Event_SensorFingerOn : eConfigUpdatedEventType.ConfigUpdated_Event_SensorFingerOff);
                }
            }
        }

        /// <summary>
        /// Reads the datastore into the fields; returns the events of the values that changed.
        /// </summary>
        private eConfigUpdatedEventType[] ReadDatastore()
        {
            EDSUserCollection objUsers = null;
            if (1 != CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref objUsers))
            {
                return new eConfigUpdatedEventType[0];
            }
            bool bAnyUserEnrolled = false;
            bool bTouchControlEnabled = false;
            StringBuilder objPrints = new StringBuilder();
            foreach (EDSUser objUser in objUsers)
            {
                bAnyUserEnrolled |= objUser.Fingers.Count > 0;
                if (objUser.Is(m_strUserName, m_strDomainName))
                {
                    bTouchControlEnabled = 0 != objUser.TouchCtrl;
                }
                foreach (EDSFinger objFinger in objUser.Fingers)
                {
                    objPrints.Append(objUser.UserName).Append('\\').Append(objUser.DomainName).Append(':')
                             .Append(objFinger.FingerID).Append(':').Append(Convert.ToBase64String(objFinger.Template ?? new byte[0])).Append(';');
                }
            }

            eConfigUpdatedEventType[] arrEvents =
            {
                bAnyUserEnrolled == m_bAnyUserEnrolled ? eConfigUpdatedEventType.ConfigUpdated_Event_None :
                    (bAnyUserEnrolled ? eConfigUpdatedEventType.ConfigUpdated_Event_AnyUserEnrolled : eConfigUpdatedEventType.ConfigUpdated_Event_NoUserEnrolled),
                bTouchControlEnabled == m_bTouchControlEnabled ? eConfigUpdatedEventType.ConfigUpdated_Event_None :
                    (bTouchControlEnabled ? eConfigUpdatedEventType.ConfigUpdated_Event_TouchControlEnabled : eConfigUpdatedEventType.ConfigUpdated_Event_TouchControlDisabled),
                objPrints.ToString() == m_strPrints ? eConfigUpdatedEventType.ConfigUpdated_Event_None : eConfigUpdatedEventType.ConfigUpdated_Event_FingerTemplateUpdated
            };
            m_bAnyUserEnrolled = bAnyUserEnrolled;
            m_bTouchControlEnabled = bTouchControlEnabled;
            m_strPrints = objPrints.ToString();
            return arrEvents;
        }

        private void OnPoll(object objState)
        {
            // A poll that takes longer than the period is not overlapped by the next one.
            if (0 != Interlocked.CompareExchange(ref m_nPolling, 1, 0))
            {
                return;
            }
            try
            {
                foreach (eConfigUpdatedEventType eEvent in ReadDatastore())
                {
                    Raise(eEvent);
                }
                int nTouchCount = COAE.GetInstance().GetTouchCount();
                bool bTouched = nTouchCount > m_nTouchCount;
                m_nTouchCount = nTouchCount;
                if (bTouched && !m_bFingerOn)
                {
                    IsFingerOn = true;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Error("Exception Occured in TouchControlConfig.OnPoll(): " + e.Message);
            }
            finally
            {
                m_nPolling = 0;
            }
        }

        private void Raise(eConfigUpdatedEventType eEvent)
        {
            ConfigUpdatedEventDelegate objHandlers = ConfigUpdatedEvent;
            if (eConfigUpdatedEventType.ConfigUpdated_Event_None != eEvent && null != objHandlers)
            {
                if (m_Logger != null)
                    m_Logger.Trace("Config updated: " + eEvent);
                objHandlers(eEvent);
            }
        }
    }
}
