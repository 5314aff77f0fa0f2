using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RenviNia.DotNetClientLib
{
    #region Constants

    /// <summary>
    /// Global constants
    /// </summary>
    public sealed class Constants
    {
        /// <summary>
        /// Negative values are reserved for these two selectors. A real sensor ID passed alongside
        /// them must not be -1 or -2, or it is read as a selector.
        /// </summary>
        public static readonly int SENSORID_ANY_SENSOR          = -1;   //!< Use a sensor for this operation. The sensor is not specified.
        public static readonly int SENSORID_DEFAULT_SENSOR      = -2;	//!< Use the default sensor for this operation.
        public static readonly ushort DEFAULT_SERVICE_PORT      = 5550;	//!< Default port number that the service listens on

        public static readonly UInt32 HEADER_VERSION                      = 19;	//!< Packet header version number
        public static readonly UInt32 API_VERSION                         = 15;	//!< API Version number
        /// <summary>
        /// A bit flag, so it is meant to be OR-ed with any other startup flags, not compared for
        /// equality.
        /// </summary>
        public static readonly UInt32 STARTUP_FLAG_AUTO_SESSION_SWITCH    = 0x1;	//!< Passed in flags at startup that turns on automatic session switching
        public static readonly UInt32 DEFAULT_CONNECTION_TIMEOUT          = 30;	//!< Default connection timeout
        public static readonly byte DEFAULT_PRIORITY                      = 50;  //!< Default message priority, for applications that don't really care about priority

        /// <summary>
        /// The enrollment flow needs 3 good swipes and gives up after 8 attempts. The maximum must
        /// stay at or above the required count, or enrollment can never succeed.
        /// </summary>
        public static readonly UInt32 GOOD_SWIPES_REQUIRED_FOR_ENROLLMENT = 3;	//!< Good swipes required to enroll a user
        public static readonly UInt32 MAXIMUM_SWIPES_DURING_ENROLLMENT    = 8;	//!< Maximum swipes that should be allowed to enroll a user

        public static readonly UInt32 MINIMUM_USER_ID_SIZE                = 1;

        //  Specify maximum size of UserID in bytes (we use Unicode, so num chars will be half, and be sure to allow 1 for the trailing null
        public static readonly UInt32 MAXIMUM_USER_ID_SIZE                = 128;
        public static readonly UInt32 MINIMUM_USER_ID_LENGTH              = 1;
        /// <summary>
        /// Integer division: (128 / 2) - 1 = 63 characters, leaving one 2-byte slot of the 128-byte
        /// buffer for the trailing null. Changing the SIZE changes this limit with it.
        /// </summary>
        public static readonly UInt32 MAXIMUM_USER_ID_LENGTH              = ( ( MAXIMUM_USER_ID_SIZE / 2 ) - 1 );

        public static readonly UInt32 MINIMUM_OWNER_PASSPHRASE_SIZE              = 1; 

        //  Specify maximum size of OwnerPassphrase in bytes (we use Unicode, so num chars will be half, and be sure to allow 1 for the trailing null
        public static readonly UInt32 MAXIMUM_OWNER_PASSPHRASE_SIZE              = 128;
        public static readonly UInt32 MINIMUM_OWNER_PASSPHRASE_LENGTH            = 1;
        /// <summary>
        /// (128 / 2) - 1 = 63 characters, one fewer than the 64 Unicode units the byte buffer
        /// holds, so the null terminator still fits.
        /// </summary>
        public static readonly UInt32 MAXIMUM_OWNER_PASSPHRASE_LENGTH            = ( ( MAXIMUM_OWNER_PASSPHRASE_SIZE / 2 ) - 1 );

        public static readonly UInt32 MINIMUM_SECURE_PAYLOAD_SIZE              = 1;

        //  Specify maximum size of SecurePayload in bytes (we use Unicode, so num chars will be half, and be sure to allow 1 for the trailing null
        public static readonly UInt32 MAXIMUM_SECURE_PAYLOAD_SIZE              = 128;
        public static readonly UInt32 MINIMUM_SECURE_PAYLOAD_LENGTH            = 1;
        /// <summary>
        /// (128 / 2) - 1 = 63 characters for a secure payload.
        /// </summary>
        public static readonly UInt32 MAXIMUM_SECURE_PAYLOAD_LENGTH            = ( ( MAXIMUM_SECURE_PAYLOAD_SIZE / 2 ) - 1 );

        /// <summary>
        /// A client ID of 0 falls outside this range. Events use 0 for standard responses, so 0
        /// tells them apart from client-specific ones.
        /// </summary>
        public static readonly byte MINIMUM_CLIENT_ID = 0x01;
        public static readonly byte MAXIMUM_CLIENT_ID = 0xFF;

        public static readonly UInt32 MINIMUM_OVERRIDE_PASSWORD_SIZE              = 4;

        //  Specify maximum size of OverridePassword in bytes (we use Unicode, so num chars will be half, and be sure to allow 1 for the trailing null
        public static readonly UInt32 MAXIMUM_OVERRIDE_PASSWORD_SIZE              = 128;
        public static readonly UInt32 MINIMUM_OVERRIDE_PASSWORD_LENGTH            = 1;
        /// <summary>
        /// (128 / 2) - 1 = 63 characters. The minimum is stated separately for bytes (4) and
        /// characters (1), and the two are not tied to each other here.
        /// </summary>
        public static readonly UInt32 MAXIMUM_OVERRIDE_PASSWORD_LENGTH            = ( ( MAXIMUM_OVERRIDE_PASSWORD_SIZE / 2 ) - 1 );

        public static readonly UInt32 MINIMUM_OVERRIDE_PASSWORD_HINT_SIZE              = 1; 

        //  Specify maximum size of OverridePasswordHint in bytes (we use Unicode, so num chars will be half, and be sure to allow 1 for the trailing null
        public static readonly UInt32 MAXIMUM_OVERRIDE_PASSWORD_HINT_SIZE              = 228;
        public static readonly UInt32 MINIMUM_OVERRIDE_PASSWORD_HINT_LENGTH            = 1;
        /// <summary>
        /// The hint buffer is larger than the others: (228 / 2) - 1 = 113 characters.
        /// </summary>
        public static readonly UInt32 MAXIMUM_OVERRIDE_PASSWORD_HINT_LENGTH            = ( ( MAXIMUM_OVERRIDE_PASSWORD_HINT_SIZE / 2 ) - 1 );

        public static readonly UInt32 MINIMUM_CREDENTIAL_BLOB_SIZE              = 1;

        //  Specify maximum size of CredentialBlob in bytes (we use Unicode, so num chars will be half, and be sure to allow 1 for the trailing null
        public static readonly UInt32 MAXIMUM_CREDENTIAL_BLOB_SIZE              = 2048;

        public static readonly UInt32 MINIMUM_CREDENTIAL_BLOB_LENGTH            = 1;
        /// <summary>
        /// (2048 / 2) - 1 = 1023 characters for a credential blob of 2048 bytes.
        /// </summary>
        public static readonly UInt32 MAXIMUM_CREDENTIAL_BLOB_LENGTH            = ( ( MAXIMUM_CREDENTIAL_BLOB_SIZE / 2 ) - 1 );

        /// <summary>
        /// A negative sentinel, so it cannot collide with a valid auth index, which starts at
        /// MINIMUM_AUTH_INDEX (0).
        /// </summary>
        public static readonly int PBA_MATCH_FAILED = -1;

        public static readonly int MINIMUM_AUTH_INDEX = 0;
    }
    #endregion

    /// <summary>
    /// Base for objects that cross to the service. Subclasses override ClassSize with the fixed
    /// byte size of their counterpart. A value of 0 here means the base itself has no layout of its
    /// own.
    /// </summary>
    public class AFSSUserObjectBase
    {
        /// <summary>
        /// Derived classes hard-code their size. When fields are added or removed in a subclass,
        /// its ClassSize must be updated to match the layout on the other side.
        /// </summary>
        public virtual UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 0;

                return( unObjSize );
            }
        }

        /// <summary>
        /// No subclass here overrides this property, so every object reports version 0.
        /// </summary>
        public virtual UInt32 ClassVersion
        {
            get
            {
                UInt32 unClassVersion = 0;

                return( unClassVersion );
            }
        }
    }

    /// <summary>
    /// AFSS Policy settings used during startup.
    /// 
    /// Use DefaultInitForClient to initialize the structure to default for
    /// the client.
    /// </summary>
    public class AFSSPolicySettings : AFSSUserObjectBase
    {
        protected static byte FAR_COUNT   = 8;
        protected static byte DEFAULT_FAR = 4;

        protected bool                          m_PBAEnabled;
        protected bool                          m_FullDiskEncryptionEnabled;
        protected bool                          m_SSDEnabled;
        protected bool                          m_RoamingTemplatesAllowed;

        protected bool                          m_EnhancedSecurityMode;     //!< True to make it more difficult for intruders to identify the logged in user.
                                                                            //   If this flag is set to TRUE, subsequent authenticates will target the same userid, and if
                                                                            //   the wrong user is being targeted then the AUTHENTICATE_BIOMETRIC message will return SwipeResult = AuthenticateFailMismatch,
                                                                            //   which should be interpreted as a mismatch when performing one of the special operations like account access or identity logon,
                                                                            //   when a wrong finger is used.

        protected byte                          m_CurrentFAR;
        protected UInt32[]                      m_FARList;

        /// <summary>
        /// The U1 attributes marshal each bool as a single byte rather than the default 4-byte
        /// BOOL. Callers across the boundary must use 1-byte booleans.
        /// </summary>
        public AFSSPolicySettings([MarshalAs(UnmanagedType.U1)] bool  bPBAEnabled, [MarshalAs(UnmanagedType.U1)] bool bFullDiskEncryptionEnabled, [MarshalAs(UnmanagedType.U1)] bool bSSDEnabled, [MarshalAs(UnmanagedType.U1)] bool bRoamingTemplatesAllowed, [MarshalAs(UnmanagedType.U1)] bool bEnhancedSecurityMode)
        {
            this.m_PBAEnabled                    = bPBAEnabled;
            this.m_FullDiskEncryptionEnabled     = bFullDiskEncryptionEnabled;
            this.m_SSDEnabled                    = bSSDEnabled;
            this.m_RoamingTemplatesAllowed       = bRoamingTemplatesAllowed;
            this.m_EnhancedSecurityMode          = bEnhancedSecurityMode;
        }

        /// <summary>
        /// Every flag defaults to off except EnhancedSecurityMode, which defaults to on. The FAR
        /// fields are left at their zero/null defaults.
        /// </summary>
        public AFSSPolicySettings()
        {
            this.m_PBAEnabled = false;
            this.m_FullDiskEncryptionEnabled = false;
            this.m_SSDEnabled = false;
            this.m_RoamingTemplatesAllowed = false;
            // On by default, so repeated authenticates stay on the same user ID. A wrong finger
            // then shows up as a mismatch instead of matching some other enrolled user.
            this.m_EnhancedSecurityMode = true;
        }

        /// <summary>
        /// Is power-on authentication enabled.
        /// </summary>
        public bool PBAEnabled
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( this.m_PBAEnabled ); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_PBAEnabled = value; }
        }

        /// <summary>
        /// Is Full-disk Encryption mode enabled?
        /// </summary>
        public bool FullDiskEncryptionEnabled
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( this.m_FullDiskEncryptionEnabled ); } 
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_FullDiskEncryptionEnabled = value; }
        }

        /// <summary>
        /// Are Self-encrypting Devices mode enabled?
        /// </summary>
        public bool SSDEnabled
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( this.m_SSDEnabled ); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_SSDEnabled = value; }
        }

        /// <summary>
        /// Are roaming templates allowed.
        /// </summary>
        public bool RoamingTemplatesAllowed
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( this.m_RoamingTemplatesAllowed ); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_RoamingTemplatesAllowed = value; }
        }

        /// <summary>
        /// True to make it more difficult for intruders to identify the logged in user.
        /// If this flag is set to true, subsequent authenticates will target the same userid, and if
        /// the wrong user is being targeted then the AUTHENTICATE_BIOMETRIC message will return SwipeResult = AuthenticateFailMismatch,
        /// which should be interpreted as a mismatch when performing one of the special operations like account access or identity logon,
        /// when a wrong finger is used.
        /// </summary>
        public bool EnhancedSecurityMode
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ( this.m_EnhancedSecurityMode ); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_EnhancedSecurityMode = value; } 
        }

        /// <summary>
        /// Only the five flags and the FAR settings make up the marshalled form. This value must
        /// follow that layout, not the managed field list.
        /// </summary>
        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 12;
                return( unObjSize );
            }
        }
    }

    /// <summary>
    /// Events that are send as result of certain service actions. IDs are
    /// examined by the registered callback implementions.
    /// </summary>
    public class AFSSEvent : AFSSUserObjectBase
    {
        protected int m_SensorID;
        protected int m_ClientID;
        protected eSensorEvent m_EventType;
        protected int m_RequestID;
        protected AT_RESULT m_ResultCode;

        public AFSSEvent()
        {
            m_SensorID = 0;
            m_ClientID = 0;
            m_EventType = eSensorEvent.SensorEvent_None;
            m_RequestID = 0;
            m_ResultCode = AT_RESULT.AT_RESULT_OK;
        }

        /// <summary>
        /// RequestID is always set to 0 here. The code matching the event to its request assigns it
        /// later through the setter.
        /// </summary>
        public AFSSEvent(int sensorID, eSensorEvent eventType, int clientID, AT_RESULT resultCode)
        {
            m_SensorID = sensorID;
            m_ClientID = clientID;
            m_EventType = eventType;
            m_RequestID = 0;
            m_ResultCode = resultCode;
        }

        /// <summary>
        /// ID of the sensor where the event occurred
        /// </summary>
        public int SensorID { get { return m_SensorID; } }

        /// <summary>
        /// ID of the ClientID (0 for standard responses)
        /// </summary>
        public int ClientID
        {
            get
            {
                return m_ClientID;
            }

            set
            {
                m_ClientID = value;
            }
        }

        /// <summary>
        /// Type of event that occurred
        /// </summary>
        public eSensorEvent EventType { get { return m_EventType; } }

        /// <summary>
        /// ID of the request that is being responded to
        /// </summary>
        public int RequestID
        {
            get
            {
                return m_RequestID;
            }

            set
            {
                m_RequestID = value;
            }
        }

        /// <summary>
        /// Result of the event
        /// </summary>
        public AT_RESULT ResultCode
        {
            get
            {
                return m_ResultCode;
            }

            set
            {
                m_ResultCode = value;
            }
        }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 24;
                return( unObjSize );
            }
        }
    }

    #region Events
    /// <summary>
    /// EventType is always SensorEvent_OperationalPrompt and ClientID starts at 0. PreemptionCause
    /// is meaningful only when the prompt reports a preemption.
    /// </summary>
    public class AFSSPromptEvent : AFSSEvent
    {
        protected eOperationalPrompt m_eOperationalPrompt;
        protected ePreemptionCause m_PreemptionCause;

        public AFSSPromptEvent() : base( 0, eSensorEvent.SensorEvent_OperationalPrompt, 0, AT_RESULT.AT_RESULT_OK )
        {
            m_eOperationalPrompt = eOperationalPrompt.OpPrompt_None;
            m_PreemptionCause = ePreemptionCause.PreemptionCause_None;
        }

        public AFSSPromptEvent(int sensorID, eOperationalPrompt prompt, AT_RESULT resultCode, ePreemptionCause preemptionCause) : 
            base( sensorID, eSensorEvent.SensorEvent_OperationalPrompt, 0, resultCode )
        {
            m_eOperationalPrompt = prompt;
            m_PreemptionCause = preemptionCause;
        }

        public eOperationalPrompt OperationalPrompt { get { return m_eOperationalPrompt; } }
        public ePreemptionCause PreemptionCause { get { return m_PreemptionCause; } }

        public override UInt32 ClassSize
        {
            get
            {
                // 24 bytes of the AFSSEvent base plus two 4-byte enums = 32.
                UInt32 unObjSize = 32;
                return( unObjSize );
            }
        }
    }

    public class AFSSPayload : AFSSUserObjectBase
    {
        protected ePayloadType m_PayloadType;
        protected byte[] m_PayloadData;
        protected byte m_ClientPayloadTag;

        /// <summary>
        /// A null payload is stored as an empty array, so PayloadSize is 0 rather than the getter
        /// throwing.
        /// </summary>
        public AFSSPayload(ePayloadType payloadType, byte[] payloadData, byte clientPayloadTag)
        {
            m_PayloadType = payloadType;
            if (payloadData == null)
            {
                m_PayloadData = new byte[0];
            }
            else
            {
                m_PayloadData = payloadData;
            }

            m_ClientPayloadTag = clientPayloadTag;
        }

        public AFSSPayload()
        {
            m_PayloadType = ePayloadType.PayloadType_None;
            // Unlike the other constructor, this leaves the data null. Readers must check
            // PayloadData for null. PayloadSize already handles it and reports 0.
            m_PayloadData = null;
            m_ClientPayloadTag = 0;
        }

        /// <summary>
        /// Type of payload being retrieved securely
        /// </summary>
        public ePayloadType PayloadType
        {
            get { return m_PayloadType; }
            set { m_PayloadType = value; }
        }

        /// <summary>
        /// Payload size
        /// </summary>
        public UInt32 PayloadSize
        {
            get
            {
                // Derived from the array length on every call, so it cannot drift from
                // PayloadData. A 16-byte array reports 16.
                UInt32 ulResult = (UInt32)(null == m_PayloadData ? 0 : m_PayloadData.Length);
                return ulResult;
            }
        }

        /// <summary>
        /// Payload data
        /// </summary>
        public byte[] PayloadData
        {
            get { return m_PayloadData; }
            set { m_PayloadData = value; }
        }

        /// <summary>
        /// Tag used by the client. Read only from SDK prospective.
        /// This attribute needs to be marshalled from SDK to C/C++ client.
        /// </summary>
        public byte ClientPayloadTag
        {
            get { return m_ClientPayloadTag; }
            set { m_ClientPayloadTag = value; }
        }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 24;
                return( unObjSize );
            }
        }
    }

    public class AFSSServiceStatusEvent : AFSSEvent
    {
        protected eServiceStatus m_eServiceStatus;

        public AFSSServiceStatusEvent() : base(0, eSensorEvent.SensorEvent_ServiceStatus, 0, AT_RESULT.AT_RESULT_OK)
        {
            m_eServiceStatus = eServiceStatus.ServiceStatus_None;
        }

        public AFSSServiceStatusEvent(eServiceStatus serviceStatus, AT_RESULT resultCode) :
            base( 0, eSensorEvent.SensorEvent_ServiceStatus, 0, resultCode )
        {
            m_eServiceStatus = serviceStatus;
        }

        public eServiceStatus ServiceStatus { get { return m_eServiceStatus; } }

        public override UInt32 ClassSize
        {
            get
            {
                // 24 bytes of the AFSSEvent base plus a 4-byte status enum = 28.
                UInt32 unObjSize = 28;
                return( unObjSize );
            }
        }
    }

    /// <summary>
    /// DefaultMember("Item") exposes the List indexer as the default member to COM and late-bound
    /// callers.
    /// </summary>
    [DefaultMember("Item")]
    public class AFSSPayloadList : List<AFSSPayload> 
    {
        public AFSSPayloadList() : base()
        {
        }
    }

    public class AFSSBiometricEvent : AFSSEvent
    {
        protected eUsageFeedback m_UsageFeedback;
        protected eOperationalPrompt m_OperationalPrompt;
        protected AFSSPayloadList m_PayloadList;

        public AFSSBiometricEvent() : base(0, eSensorEvent.SensorEvent_BiometricEvent, 0, AT_RESULT.AT_RESULT_OK)
        {
            m_UsageFeedback = eUsageFeedback.UsageFeedback_None;
            m_OperationalPrompt = eOperationalPrompt.OpPrompt_None;
            // Both constructors create an empty list, so PayloadList is never null. Callers add
            // payloads to it, since it has no setter.
            m_PayloadList = new AFSSPayloadList();
        }

        public AFSSBiometricEvent(int sensorID, eOperationalPrompt prompt, eUsageFeedback usageFeedback, AT_RESULT resultCode) :
            base( sensorID, eSensorEvent.SensorEvent_BiometricEvent, 0, resultCode )
        {
            m_UsageFeedback = usageFeedback;
            m_OperationalPrompt = prompt;
            m_PayloadList = new AFSSPayloadList();
        }

        public eUsageFeedback UsageFeedback { get { return m_UsageFeedback; } }
        public eOperationalPrompt Prompt { get { return m_OperationalPrompt; } }
        public AFSSPayloadList PayloadList { get { return m_PayloadList; } }

        public override UInt32 ClassSize
        {
            get
            {
                // 24-byte base, two 4-byte enums, and the payload list reference and count on the
                // marshalled side = 44.
                UInt32 unObjSize = 44;
                return( unObjSize );
            }
        }
    }
    #endregion
    #region Generic object definitions
    /// <summary>
    /// Used to request a list of sensors connected to the system.
    /// </summary>
    public class AFSSSensorList : AFSSUserObjectBase
    {
        protected UInt32 m_Flags;
        protected List<int> m_SensorList;

        public AFSSSensorList(UInt32 flags)
        {
            m_Flags = flags;
            m_SensorList = new List<int>();
        }

        public AFSSSensorList()
        {
            m_Flags = 0;
            m_SensorList = new List<int>();
        }

        public List<int> SensorList { get { return m_SensorList;} }

        /// <summary>
        /// The null check is defensive, since both constructors create the list. An empty list
        /// reports 0.
        /// </summary>
        public UInt32 NumItems { get { return m_SensorList == null ? 0 : (UInt32)m_SensorList.Count; } }
        public UInt32 Flags
        {
            get { return m_Flags;}
            set { m_Flags = value;}
        }

        /// <summary>
        /// Duplicates are not rejected. The same sensor ID added twice is counted twice in
        /// NumItems.
        /// </summary>
        public void AddSensorID(int sensorID)
        {
            m_SensorList.Add(sensorID);
        }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 16;
                return( unObjSize );
            }
        }
    }

    /// <summary>
    /// AFSS driver version information that the driver implementation is required
    /// to provide. The driver is free to expose additional data using the generic
    /// DeviceDataRequest message.
    /// </summary>
    public class AFSSDriverVersionInfo : AFSSUserObjectBase
    {
        protected int m_MajorVersion;
        protected int m_MinorVersion;
        protected int m_BugFixVersion;
        protected int m_BuildVersion;
        protected string m_Company;
        protected string m_Description;
        protected string m_BuildDate;

        public AFSSDriverVersionInfo()
        {
            m_MajorVersion = 0;
            m_MinorVersion = 0;
            m_BugFixVersion = 0;
            m_BuildVersion = 0;
            m_Company = string.Empty;
            m_Description = string.Empty;
            m_BuildDate = string.Empty;
        }

        /// <summary>
        /// The strings are stored as given, so null is possible here, unlike the parameterless
        /// constructor, which uses string.Empty.
        /// </summary>
        public AFSSDriverVersionInfo(int majorVersion, int minorVersion, int bugFixVersion, int buildVersion, string company, string description, string buildDate)
        {
            m_MajorVersion = majorVersion;
            m_MinorVersion = minorVersion;
            m_BugFixVersion = bugFixVersion;
            m_BuildVersion = buildVersion;
            m_Company = company;
            m_Description = description;
            m_BuildDate = buildDate;
        }

        /// <summary>
        /// Device driver major version
        /// </summary>
        public int Version { get { return m_MajorVersion; } }

        /// <summary>
        /// Device driver minor version
        /// </summary>
        public int SubVersion { get { return m_MinorVersion; } }

        /// <summary> 
        /// Device driver build
        /// </summary>
        public int Build { get { return m_BuildVersion; } }

        //
        // New-style versioning information
        //
        public int MajorVersion { get { return m_MajorVersion; } }
        public int MinorVersion { get { return m_MinorVersion; } }
        public int BugFixVersion { get { return m_BugFixVersion; } }
        public int BuildVersion { get { return m_BuildVersion; } }

        /// <summary>
        /// Driver company
        /// </summary>
        public string Company { get { return m_Company; } }

        /// <summary>
        /// Driver description
        /// </summary>
        public string Description { get { return m_Description; } }

        /// <summary>
        /// Driver internal build data and time
        /// </summary>
        public string BuildDate { get { return m_BuildDate; } }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 68;
                return( unObjSize );
            }
        }
    }

    /// <summary>
    /// AFSS Device version information that the driver implementation is required
    /// to provide. The driver is free to expose additional data using the generic
    /// DeviceDataRequest message.
    /// </summary>
    public class AFSSDeviceVersionInfo : AFSSUserObjectBase
    {
        protected int m_VendorVersion;
        protected int m_ProductVersion;
        protected int m_DeviceVersion;

        public AFSSDeviceVersionInfo()
        {
            m_VendorVersion = 0;
            m_ProductVersion = 0;
            m_DeviceVersion = 0;
        }

        public AFSSDeviceVersionInfo(int vendorVersion, int productVersion, int deviceVersion)
        {
            m_VendorVersion = vendorVersion;
            m_ProductVersion = productVersion;
            m_DeviceVersion = deviceVersion;
        }

        /// <summary>
        /// Vendor version of the device
        /// </summary>
        public Int32 VendorVersion { get { return m_VendorVersion; } }

        /// <summary>
        /// Product version of the device
        /// </summary>
        public Int32 ProductVersion { get { return m_ProductVersion; } }

        /// <summary>
        /// Verison of the device
        /// </summary>
        public Int32 DeviceVersion { get { return m_DeviceVersion; } }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 16;
                return( unObjSize );
            }
        }
    }

    /// <summary>
    /// Object used to provide sensor details for a sensor that has been detected.
    /// </summary>
    public class AFSSSensorDescriptor : AFSSUserObjectBase
    {
        protected int m_SensorID;
        protected int m_SensorType;
        protected string m_SensorName;
        protected string m_Description;
        protected string m_SensorSerialNumber;
        protected AFSSDriverVersionInfo m_DriverVersionInfo;
        protected AFSSDeviceVersionInfo m_DeviceVersionInfo;
        protected bool m_IsPrimarySensor;
        protected bool m_IsSecureSensor;
        protected bool m_IsSecurityInitialized;
        protected bool m_IsMalfunctioning;
        protected bool m_IsInternalSensor;
        protected bool m_IsForeignSensor;
        protected bool m_IsForceCleared;
        protected string m_SensorHashValue;
        protected bool m_IsFlashCorrupt;
        protected bool m_IsFlashAvailable;

        /// <summary>
        /// Parameter order differs from field order: the serial number comes before the version
        /// objects. Positional callers must follow the signature.
        /// </summary>
        public AFSSSensorDescriptor(int sensorID, int sensorType, string sensorName, string description, string sensorSerialNumber, AFSSDriverVersionInfo driverVersionInfo, AFSSDeviceVersionInfo deviceVersionInfo, [MarshalAs(UnmanagedType.U1)] bool bIsPrimarySensor, [MarshalAs(UnmanagedType.U1)] bool bIsSecureSensor, [MarshalAs(UnmanagedType.U1)] bool bIsSecurityInitialized, [MarshalAs(UnmanagedType.U1)] bool bIsMalfunctioning, [MarshalAs(UnmanagedType.U1)] bool bIsInternalSensor, [MarshalAs(UnmanagedType.U1)] bool bIsForeignSensor, [MarshalAs(UnmanagedType.U1)] bool bIsForceCleared, string sensorHashValue, [MarshalAs(UnmanagedType.U1)] bool bIsFlashCorrupt, [MarshalAs(UnmanagedType.U1)] bool bIsFlashAvailable)
        {
            m_SensorID              = sensorID;
            m_SensorType            = sensorType;
            m_SensorName            = sensorName;
            m_Description           = description;
            m_DriverVersionInfo     = driverVersionInfo;
            m_DeviceVersionInfo     = deviceVersionInfo;
            m_SensorSerialNumber    = sensorSerialNumber;
            m_IsPrimarySensor       = bIsPrimarySensor;
            m_IsSecureSensor        = bIsSecureSensor;
            m_IsSecurityInitialized = bIsSecurityInitialized;
            m_IsMalfunctioning      = bIsMalfunctioning;
            m_IsInternalSensor      = bIsInternalSensor;
            m_IsForeignSensor       = bIsForeignSensor;
            m_IsForceCleared        = bIsForceCleared;
            m_SensorHashValue       = sensorHashValue;
            m_IsFlashCorrupt        = bIsFlashCorrupt;
            m_IsFlashAvailable      = bIsFlashAvailable;
        }

        /// <summary>
        /// ID of the sensor.  This value is not maintained across restarts.
        /// </summary>
        public int SensorID { get { return m_SensorID; } }

        /// <summary>
        /// Type of sensor detected.
        /// </summary>
        public int SensorType { get { return m_SensorType; } }

        /// <summary>
        /// Is this sensor the primary sensor?
        /// </summary>
        public bool IsPrimarySensor { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsPrimarySensor; } }

        /// <summary>
        /// Is this sensor the secure sensor?
        /// </summary>
        public bool IsSecureSensor { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsSecureSensor; } }

        /// <summary>
        /// Is sensor security initialized?
        /// </summary>
        public bool IsSensorSecurityInitialized { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsSecurityInitialized; } }

        /// <summary>
        /// Is sensor malfunctioning?
        /// </summary>
        public bool IsMalfunctioning { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsMalfunctioning; } }

        /// <summary>
        /// Is sensor internal sensor (in enclosure)?
        /// </summary>
        public bool IsInternalSensor { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsInternalSensor; } }

        /// <summary>
        /// Is sensor foreisn sensor (not in enclosure)?
        /// </summary>
        public bool IsForeignSensor { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsForeignSensor; } }

        /// <summary>
        /// Is sensor's internal data store corrupted?
        /// </summary>
        public bool IsInternalDataStoreCorrupt { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsFlashCorrupt; } }

        /// <summary>
        /// Is sensor's internal data store available?
        /// </summary>
        public bool IsInternalDataStoreAvailable { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsFlashAvailable; } }

        /// <summary>
        /// Is sensor force cleared?
        /// </summary>
        public bool IsForceCleared { [return: MarshalAs(UnmanagedType.U1)] get { return m_IsForceCleared; } }

        /// <summary>
        /// Name of the sensor.
        /// </summary>
        public string SensorName { get { return m_SensorName; } }

        /// <summary>
        /// Description of the sensor (may be null)
        /// </summary>
        public string Description { get { return m_Description; } }

        /// <summary>
        /// Serial number of the sensor (may be null)
        /// </summary>
        public string SensorSerialNumber { get { return m_SensorSerialNumber; } }

        /// <summary>
        /// Hash value of sensor (may be null)
        /// </summary>
        public string SensorHashValue { get { return m_SensorHashValue; } }

        public AFSSDeviceVersionInfo DeviceVersion { get { return m_DeviceVersionInfo; } }

        public AFSSDriverVersionInfo DriverVersion { get { return m_DriverVersionInfo; } }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 176;
                return( unObjSize );
            }
        }

    }

    [DefaultMember("Item")]
    public class AFSSSensorDescriptorList : List<AFSSSensorDescriptor>
    {
        public AFSSSensorDescriptorList()
        {
        }
    }

    public class AFSSSensorDetectedEvent : AFSSEvent
    {
        protected AFSSSensorDescriptor m_Descriptor;

        /// <summary>
        /// No base constructor is named, so EventType is SensorEvent_None and Descriptor is null
        /// until it is built with the other overload.
        /// </summary>
        public AFSSSensorDetectedEvent(){
            m_Descriptor = null;
        }

        /// <summary>
        /// Unlike its sibling events, the caller supplies the event type here. This lets one class
        /// carry both detection and removal kinds of sensor events.
        /// </summary>
        public AFSSSensorDetectedEvent(eSensorEvent eventType, int sensorID, AFSSSensorDescriptor descriptor):
            base( sensorID, eventType, 0, AT_RESULT.AT_RESULT_OK )
        {
            m_Descriptor = descriptor;
        }

        public AFSSSensorDescriptor Descriptor { get { return m_Descriptor; } }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 200;
                return( unObjSize );
            }
        }
    }

    public class AFSSSensorStatusEvent : AFSSEvent
    {
        protected eSensorStatus m_SensorStatus;

        public AFSSSensorStatusEvent() : base(0, eSensorEvent.SensorEvent_SensorStatus, 0, AT_RESULT.AT_RESULT_OK)
        {
            m_SensorStatus = eSensorStatus.SensorStatus_None;
        }

        /// <summary>
        /// ResultCode is always AT_RESULT_OK for this event. Only the status carries the outcome.
        /// </summary>
        public AFSSSensorStatusEvent(int sensorID, eSensorStatus sensorStatus ):
            base( sensorID, eSensorEvent.SensorEvent_SensorStatus, 0, AT_RESULT.AT_RESULT_OK )
        {
            m_SensorStatus = sensorStatus;
        }

        public eSensorStatus SensorStatus { get { return m_SensorStatus; } }

        public override UInt32 ClassSize
        {
            get
            {
                UInt32 unObjSize = 28;
                return( unObjSize );
            }
        }
    }

    /// <summary>
    /// Object is used on submission/retrieval of templates.
    /// </summary>
    public class AFSSTemplate : AFSSUserObjectBase
    {
        protected byte[] m_pTemplateData;
        protected byte[] m_UserID;
        protected eFingerIndex m_FingerIndex;
        protected UInt32 m_TemplateType;

        public AFSSTemplate(byte[] pTemplateData, byte[] userID, eFingerIndex fingerIndex, UInt32 templateType)
        {
            m_FingerIndex = fingerIndex;
            m_TemplateType = templateType;

            // Without template data, the finger is forced to FINGER_INVALID whatever index was
            // passed, so an empty template can never pass for an enrolled finger.
            if (pTemplateData == null)
            {
                m_pTemplateData = new byte[0];
                m_FingerIndex = eFingerIndex.FINGER_INVALID; // This finger is invalid if the template data is NULL
            }
            else
            {
                m_pTemplateData = pTemplateData;
            }

            if (userID == null)
            {
                m_UserID = new byte[0];
            }
            else
            {
                m_UserID = userID;
            }
        }

        public AFSSTemplate()
        {
            // The fields are always null at this point in the constructor, so both arrays are
            // always replaced with empty ones.
            if (null == m_pTemplateData)
            {
                m_pTemplateData = new byte[0];
            }

            if (null == m_UserID)
            {
                m_UserID = new byte[0];
            }

            m_FingerIndex = eFingerIndex.FINGER_INVALID; // This finger is invalid if the template data is 0
            m_TemplateType = 0;
        }

        /// <summary>
        /// returns true if the user IDs are the same and the finger indices are the same
        /// </summary>
        /// <param name="destTemplate"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSameUserAndFinger(AFSSTemplate destTemplate)
        {
            bool bResult;
            if (destTemplate != null)
            {
                // The user IDs are compared by content.
                if (System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(m_UserID, destTemplate.UserID) && (m_FingerIndex == destTemplate.FingerIndex))
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// returns true if the most significant data in the templates are the same
        /// </summary>
        /// <param name="destObject">Must be a AFSSTemplate and not an inherited object</param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object destObject)
        {
            AFSSTemplate destTemplate = null;
            bool  bResult;
            if ( destObject != null )
            {
                // The "as" cast also accepts derived types, even though the documentation says the
                // argument must be an AFSSTemplate and not an inherited object.
                destTemplate = destObject as AFSSTemplate;
                if ( destTemplate != null )
                {
                    // The arrays are compared by content.
                    if (System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(m_UserID, destTemplate.UserID) && (m_FingerIndex == destTemplate.FingerIndex) && System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(m_pTemplateData, destTemplate.TemplateData))
                    {
                        bResult = true;
                    }
                    else
                    {
                        bResult = false;
                    }
                }
                else
                {
                    bResult = false;
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// This throws if TemplateData was set to null through the setter. The constructors alone
        /// never leave it null.
        /// </summary>
        public UInt32 TemplateSize { get { return (UInt32)m_pTemplateData.Length; } }
        public byte[] UserID { get { return m_UserID; } set { m_UserID = value; } }
        /// <summary>
        /// The setter does not reset FingerIndex. Assigning null here does not mark the finger
        /// invalid the way the constructor does.
        /// </summary>
        public byte[] TemplateData { get { return m_pTemplateData; } set { m_pTemplateData = value; } }
        public eFingerIndex FingerIndex { get { return m_FingerIndex; } set { m_FingerIndex = value; } }
        public UInt32 TemplateType { get { return m_TemplateType; } set { m_TemplateType = value; } }
        public override UInt32 ClassSize
        {
            get
            {
                // Fixed marshalled size: two array references with their lengths, the finger
                // index, and the template type = 40.
                UInt32 unObjSize = 40;
                return( unObjSize );
            }
        }
    }

    [DefaultMember("Item")]
    public class AFSSTemplateList : List<AFSSTemplate> 
    {
        public AFSSTemplateList() : base()
        {
        }
    }

    [DefaultMember("Item")]
    public class AFSSFingerIndexList : List<eFingerIndex>
    {
        public AFSSFingerIndexList() : base()
        {
        }
    }
    #endregion
}
