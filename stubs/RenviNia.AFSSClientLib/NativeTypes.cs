// Stand-in declarations of the native types that the mixed-mode image of the client library points at
// (the fingerprint-service client, the C++ runtime, ATL and TinyXML cannot be had here). The library
// reaches them only through pointers and fixed byte offsets, so each is an opaque unmanaged type;
// the enums are int-sized like their native counterparts.
namespace RenviNia.AFSSClientLib
{
    public struct AFSSBiometricConfiguration { }
    public struct AFSSBiometricEvent { }
    public struct AFSSBuffer { }
    public struct AFSSCloneBlob { }
    public struct AFSSDeviceVersionInfo { }
    public struct AFSSDriverVersionInfo { }
    public struct AFSSEvent { }
    public struct AFSSFingerIndexList { }
    public struct AFSSList { }
    public struct AFSSNode { }
    public struct AFSSPayload { }
    public struct AFSSPayloadList { }
    public struct AFSSPolicySettings { }
    public struct AFSSPromptEvent { }
    public struct AFSSSensorDescriptor { }
    public struct AFSSSensorDescriptorList { }
    public struct AFSSSensorDetectedEvent { }
    public struct AFSSSensorImage { }
    public struct AFSSSensorList { }
    public struct AFSSSensorStatusEvent { }
    public struct AFSSServiceStatusEvent { }
    public struct AFSSSoftwareVersionInfo { }
    public struct AFSSSoftwareVersions { }
    public struct AFSSStatus { }
    public struct AFSSTemplate { }
    public struct AFSSTemplateList { }
    public struct AFSSUserInfo { }
    public struct AFSSUserInfoList { }
    public struct AFSSUserObjectBase { }
    public struct Lightshow { }
    public struct LightshowCollection { }

    public enum AT_RESULT
    {
        AT_RESULT_OK = 0,
        AT_RESULT_FUNCTION_FAILED = -1000,
        AT_RESULT_SENSOR_UNAVAILABLE = -998,
        AT_RESULT_INVALID_SENSOR_ID = -988,
        AT_RESULT_CLIENT_NOT_CONNECTED_TO_SERVICE = -981,
        AT_RESULT_FUNCTION_NOT_SUPPORTED = -980,
        AT_RESULT_FUNCTION_CANCELED = -975,
        AT_RESULT_INVALID_FUNCTION_ARGUMENTS = -973,
        AT_RESULT_SENSOR_ALREADY_INITIALIZED_FOR_SECURITY = -970,
        AT_RESULT_SENSOR_NOT_INITIALIZED_FOR_SECURITY = -969,
        AT_RESULT_INVALID_PASS_PHRASE = -967,
        AT_RESULT_DATABASE_FULL = -966,
        AT_RESULT_NO_CACHED_PAYLOAD = -961,
        AT_RESULT_DUPLICATE_ENROLL_TEMPLATE = -950,
        AT_RESULT_NO_MATCHED_PAYLOAD_TAG = -947,
        AT_RESULT_BUFFER_CORRUPT_INVALID_BACKUP_PASSPHRASE = -942,
        AT_RESULT_EMPTY_TEMPLATE_DATABASE = -941,
        AT_RESULT_TEMPLATE_TO_TEMPLATE_MATCH_FAILED = -931,
        AT_RESULT_EMPTY_TEMPLATE_LIST_FOR_VERIFICATION = -930
    }

    public enum BufferType { }
    public enum FingerIndex { }
    public enum PreemptionCause { }
    public enum UsageFeedback { SampleGood = 1 }
    public enum OperationalPrompt { BeginSample = 7, OperationCompleted = 6, OperationCancelled = 4 }
    public enum PayloadType { SensorImage = 1 }
    public enum SensorEvent { ServiceStatus = 9, SensorStatus = 10, OperationalPrompt = 11, BiometricEvent = 12 }
    public enum SensorStatus { FingerOn = 1, FingerOff = 2, SensorAttached = 3, SensorDetached = 4 }
    public enum ServiceStatus { ServiceConnected = 1, ServiceDisconnected = 3 }
}

namespace std
{
    public struct _Container_base_aux { }
    public struct _Fac_node { }
    public struct AnsiString { }
    public struct DomainError { }
    public struct EmptyBase { }
    /// <summary>
    /// std::exception is an empty value type here, so it carries no message and has no what()
    /// accessor, whereas the C++ class is polymorphic and what() returns a description of the
    /// error.
    /// </summary>
    public struct exception { }
    public struct logic_error { }
    public struct runtime_error { }
    public struct StringVal { }

    public struct locale
    {
        public struct facet { }
    }
}

namespace ATL
{
    public struct AnsiCString { }
    public struct AnsiSimpleString { }
    public struct CAtlException { }
    public struct CAtlReleaseManagedClassFactories { }
    public struct CComBSTR { }
    public struct CComCriticalSection { }
    public struct CComVariant { }
    public struct CHandle { }
    public struct ComPtrBaseT { }
    public struct ComPtrBaseUnknown { }
    public struct ComPtrT { }
    public struct ComPtrUnknown { }
    public struct ComQIPtrUnknown { }
    public struct CRegKey { }
    public struct CStringData { }
}

namespace CrtImplementationDetails
{
    public static class Progress
    {
        public enum State { }
    }

    public struct LanguageSupport { }
}

public struct _EXCEPTION_POINTERS { }
public struct _iobuf { }
public struct _RTL_CRITICAL_SECTION { }
public struct _s__ThrowInfo { }
public struct GcRootString { }
public struct HINSTANCE__ { }
public struct HKEY__ { }
public struct IUnknown { }
public struct tagVARIANT { }
public struct TiXmlAttribute { }
public struct TiXmlAttributeSet { }
public struct TiXmlComment { }
public struct TiXmlCursor { }
public struct TiXmlDeclaration { }
/// <summary>
/// TiXmlDocument is an empty value type here that holds no data and cannot load or parse anything,
/// whereas in TinyXML it is a node that owns the parsed tree and records an error flag, error text
/// and error location.
/// </summary>
public struct TiXmlDocument { }
public struct TiXmlElement { }
public struct TiXmlHandle { }
public struct TiXmlNode { }
public struct TiXmlParsingData { }
public struct TiXmlPrinter { }
public struct TiXmlText { }
public struct TiXmlUnknown { }
public struct TiXmlVisitor { }

public struct TiXmlString
{
    public struct Rep { }
}

public enum TiXmlEncoding { TIXML_ENCODING_UNKNOWN, TIXML_ENCODING_UTF8, TIXML_ENCODING_LEGACY }

public enum __enative_startup_state { __uninitialized, __initializing, __initialized }
