/*
 * Plain data holders bound by the settings screens. GeneralSetupData carries user details and
 * logon status, WinLogonExpanderData holds one feature row with a pair of visibilities, and
 * GeneralSetupPasswordFieldData holds the password marker pair. None of them raises change
 * notifications, so a bound view sees new values only when given a new object, which is how
 * GeneralSetup supplies them.
 */
using System;
using System.Windows;

namespace TrueSuite.FPR
{
    public class GeneralSetupData
    {
        private String m_strUserName;
        /// <summary>
        /// Administrator and StandardUser default to Visible, the enum's zero value, until a caller
        /// sets them.
        /// </summary>
        private Visibility m_Administrator;
        private Visibility m_StandardUser;
        private String m_strUserGroup;
        /// <summary>
        /// true means Windows logon is enabled, as filled by GeneralSetup.GetLogonActiveData.
        /// </summary>
        private bool m_iLogonStatus;
        private String m_strTilePath;

        public String UserName
        {
            get
            {
                return m_strUserName;
            }
            set
            {
                m_strUserName = value;
            }
        }

        public Visibility Administrator
        {
            get
            {
                return m_Administrator;
            }
            set
            {
                m_Administrator = value;
            }
        }

        public Visibility StandardUser
        {
            get
            {
                return m_StandardUser;
            }
            set
            {
                m_StandardUser = value;
            }
        }

        public String UserGroup
        {
            get
            {
                return m_strUserGroup;
            }
            set
            {
                m_strUserGroup = value;
            }
        }

        public bool LogonStatus
        {
            get
            {
                return m_iLogonStatus;
            }
            set
            {
                m_iLogonStatus = value;
            }
        }


        public String TilePath
        {
            get
            {
                return m_strTilePath;
            }
            set
            {
                m_strTilePath = value;
            }
        }

        /// <summary>
        /// Defers to object.ToString, so a view that displays the object directly shows the full
        /// type name.
        /// </summary>
        public override String ToString()
        {
            return base.ToString();
        }

    }

    public class WinLogonExpanderData
    {
        private String m_strFeature = null;
        private String m_strFeatureStatus = null;
        /// <summary>
        /// Both visibilities start Visible, so a row shows both markers until a caller hides one,
        /// as GeneralSetup does for every row.
        /// </summary>
        private Visibility m_Active = System.Windows.Visibility.Visible;
        private Visibility m_NotActive = System.Windows.Visibility.Visible;

        public WinLogonExpanderData() { }

        public WinLogonExpanderData(String strFeature, String strFeatureStatus)
        {
            m_strFeature = strFeature;
            m_strFeatureStatus = strFeatureStatus;
        }

        public String Feature
        {
            get
            {
                return m_strFeature;
            }
            set
            {
                m_strFeature = value;
            }
        }

        public Visibility Active
        {
            get
            {
                return m_Active;
            }
            set
            {
                m_Active = value;
            }
        }

        public Visibility NotActive
        {
            get
            {
                return m_NotActive;
            }
            set
            {
                m_NotActive = value;
            }
        }

        public String FeatureStatus
        {
            get
            {
                return m_strFeatureStatus;
            }
            set
            {
                m_strFeatureStatus = value;
            }
        }
        public override string ToString()
        {
            return base.ToString();
        }
    }

    public class GeneralSetupPasswordFieldData
    {
        /// <summary>
        /// GeneralSetup.GetPasswordFieldData always sets these two opposite; both default to
        /// Visible otherwise.
        /// </summary>
        private Visibility m_PasswordProtected;
        private Visibility m_PasswordNotSet;
        public Visibility PasswordProtected
        {
            get
            {
                return m_PasswordProtected;
            }
            set
            {
                m_PasswordProtected = value;
            }
        }
        public Visibility PasswordNotSet
        {
            get
            {
                return m_PasswordNotSet;
            }
            set
            {
                m_PasswordNotSet = value;
            }
        }
    }
}
