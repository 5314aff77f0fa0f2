/*
 * Holds one enrolled user's identity and feature settings as a plain mutable record. Each property
 * reads or writes only its own backing field, with no validation, change notice or link between
 * properties. Strings start empty, flags start false and five of the six number settings start at
 * 1, so a fresh instance has no identity and every feature off. Setting one flag never changes
 * another, so callers that treat settings as dependent must keep them consistent themselves. No
 * locking is done, so sharing an instance across threads is left to the caller.
 */
using System;
using System.Windows;
using System.Windows.Media;


namespace TrueSuite.FPR
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and visible only inside this
    /// assembly.
    /// </summary>
    class EnrolledUserData
    {
        #region "Description"

        #region "Member Variables"

            /// <summary>
            /// Starting with empty strings rather than null means UserName, Domain, TileImagePath
            /// and Theme read as empty on a fresh instance. They can still become null, because the
            /// setters accept null.
            /// </summary>
            private string m_strUserName = "";
            private string m_strDomain = "";
            private string m_strTileImagePath = "";
            private string m_strTheme = "";

            private bool m_bFLOActive = false;
            private bool m_bWLOActive = false;
            private bool m_bFPLActive = false;
            private bool m_bSSLActive = false;
            private bool m_bGinaActive = false;
            private bool m_bPBAActive = false;
            private bool m_bSSOActive = false;
            private bool m_bRequireFingerprintLogOnActive = false;

            private bool m_bFUSActive = false;
            private bool m_bQLActive = false;
            private bool m_bFUSAndQLActive = false;
            private bool m_bNavActive = false;
            private bool m_bScrollActive = false;
            private bool m_bPageActive = false;
            /// <summary>
            /// These hold int values even though they share the m_b prefix of the flag fields. Any
            /// int is stored as given, including zero or negative values.
            /// </summary>
            private int m_bMotionSensitivity = 1;
            private int m_bRepeatDelay = 1;
            /// <summary>
            /// Starts at 0, while the other number settings start at 1.
            /// </summary>
            private int m_bDegrees = 0;
            private bool m_bTouchCtrlActive = false;
            private bool m_bLockAPPActive = false;
            private int m_bLockAPPDuration = 1;
            private bool m_bSwipLockActive = false;
            private int m_bSwipLockMaxTrialTimes = 1;
            private int m_bSwipLockDuration = 1;
            private bool m_bPWDRecoveryActive = false;
            /// <summary>
            /// Has no initializer, so it is null until a caller assigns a Brush. Code that draws
            /// with BrushSSLActive must handle the null case.
            /// </summary>
            private Brush m_BrushSSLActive;
            private bool m_bOtherFeaturesEnabled = false;
        #endregion
      
        #region"Properties"
            /// <summary>
            /// The setter stores any value as given, including null or empty, with no trimming or
            /// checking.
            /// </summary>
            public string UserName
            {
                get { return m_strUserName; }
                set { m_strUserName = value; }
            }
                
            public string Domain
            {
                get { return m_strDomain; }
                set { m_strDomain = value; }
            }
            
            public string TileImagePath
            {
                get { return m_strTileImagePath; }
                set { m_strTileImagePath = value; }
            }

            /// <summary>
            /// Stored exactly as set. An empty value stays empty here, and no default theme name is
            /// filled in.
            /// </summary>
            public string Theme
            {
                get { return m_strTheme; }
                set { m_strTheme = value; }
            }

            
                
            #region "Fingerprint Logon"

            public bool IsFLOActive
            {
                get { return m_bFLOActive; }
                set { m_bFLOActive = value; }
            }

            public bool IsWLOActive
            {
                get { return m_bWLOActive; }
                set { m_bWLOActive = value; }
            }
            #endregion

            #region "Fingerprint Protection"
            public bool IsFPLActive
            {
                get { return m_bFPLActive; }
                set { m_bFPLActive = value; }
            }
            #endregion

            #region "Screen Saver Settings"
            public bool IsSSLActive
            {
                get { return m_bSSLActive; }
                set { m_bSSLActive = value; }
            }

            #endregion

            #region "Global Settings"
            public bool IsGinaActive
            {
                get { return m_bGinaActive; }
                set { m_bGinaActive = value; }
            }

            public bool IsRequireFingerprintLogOnActive
            {
                get { return m_bRequireFingerprintLogOnActive; }
                set { m_bRequireFingerprintLogOnActive = value; }
            }
            #endregion

            #region "Power Button Access"

                public bool IsPBAActive
                {
                    get { return m_bPBAActive; }
                    set { m_bPBAActive = value; }
                }
            #endregion
            #region "Single Sign On"
                public bool IsSSOActive
                {
                    get { return m_bSSOActive; }
                    set { m_bSSOActive = value; }
                }
            #endregion

            #region "Touch Control"
                #region "Fling-N-Scroll"
                    public bool IsFUSActive
                    {
                        get { return m_bFUSActive; }
                        set { m_bFUSActive = value; }
                    }
                    public bool IsQLActive
                    {
                        get { return m_bQLActive; }
                        set { m_bQLActive = value; }
                    }
                    /// <summary>
                    /// Kept in its own field and not computed from IsFUSActive and IsQLActive. All
                    /// three can disagree unless the caller sets them together.
                    /// </summary>
                    public bool IsFUSAndQLActive
                    {
                        get { return m_bFUSAndQLActive; }
                        set { m_bFUSAndQLActive = value; }
                    }
                    public bool IsNavActive
                    {
                        get { return m_bNavActive; }
                        set { m_bNavActive = value; }
                    }
                    public bool IsScrollActive
                    {
                        get { return m_bScrollActive; }
                        set { m_bScrollActive = value; }
                    }
                    public bool IsPageActive
                    {
                        get { return m_bPageActive; }
                        set { m_bPageActive = value; }
                    }
                    /// <summary>
                    /// No range is enforced, so a value set here is returned unchanged on the next
                    /// read.
                    /// </summary>
                    public int ValueMotionSensitivity
                    {
                        get { return m_bMotionSensitivity; }
                        set { m_bMotionSensitivity = value; }
                    }
                    public int ValueRepeatDelay
                    {
                        get { return m_bRepeatDelay; }
                        set { m_bRepeatDelay = value; }
                    }
                    public int ValueDegrees
                    {
                        get { return m_bDegrees; }
                        set { m_bDegrees = value; }
                    }
                    /// <summary>
                    /// An independent flag, so turning it off does not clear the Fling-N-Scroll,
                    /// Lock App or Swipe Lock settings stored beside it.
                    /// </summary>
                    public bool IsTouchCtrlActive
                    {
                        get { return m_bTouchCtrlActive; }
                        set { m_bTouchCtrlActive = value; }
                    }
                #endregion

                #region "Lock App"
                    public bool IsLockAPPActive
                    {
                        get { return m_bLockAPPActive; }
                        set { m_bLockAPPActive = value; }
                    }
                    /// <summary>
                    /// Stored without checking. With its start value of 1, a fresh instance reports
                    /// a duration of 1.
                    /// </summary>
                    public int ValueLockAPPDuration
                    {
                        get { return m_bLockAPPDuration; }
                        set { m_bLockAPPDuration = value; }
                    }
                #endregion

                #region "Swipe Lock"
                    public bool IsSwipLockActive
                    {
                        get { return m_bSwipLockActive; }
                        set { m_bSwipLockActive = value; }
                    }
                    /// <summary>
                    /// Any int is accepted, including 0 or a negative count. How the value is used
                    /// depends on the reader.
                    /// </summary>
                    public int ValueSwipLockMaxTrialTimes
                    {
                        get { return m_bSwipLockMaxTrialTimes; }
                        set { m_bSwipLockMaxTrialTimes = value; }
                    }
                    public int ValueSwipLockDuration
                    {
                        get { return m_bSwipLockDuration; }
                        set { m_bSwipLockDuration = value; }
                    }
                #endregion
            #endregion
        
            #region "Password Recovery Lock"
                public bool IsPWDRecoveryActive
                {
                    get { return m_bPWDRecoveryActive; }
                    set { m_bPWDRecoveryActive = value; }
                }
            #endregion            
        #endregion

        #region "MISC"

        /// <summary>
        /// Returns the same Brush reference that was set, because brushes are reference types.
        /// Changes made elsewhere to a shared, unfrozen brush show through here.
        /// </summary>
        public Brush BrushSSLActive
        {
            get { return m_BrushSSLActive; }
            set { m_BrushSSLActive = value; }
        }
        /// <summary>
        /// A plain flag that is not derived from the feature flags above. Setting it neither
        /// enables nor disables any of them.
        /// </summary>
        public bool IsOtherFeaturesEnabled
        {
            get { return m_bOtherFeaturesEnabled; }
            set { m_bOtherFeaturesEnabled = value; }
        }
        #endregion

        #region "Utility functions"
            /// <summary>
            /// Calls object's ToString, so it returns the type's full name,
            /// TrueSuite.FPR.EnrolledUserData, rather than any user data. Logging an instance
            /// therefore shows no name or settings.
            /// </summary>
            public override string ToString()
            {
                return base.ToString();

            }

        #endregion

        #endregion
        
    }
}
