/*
 * Defines the numeric codes this library exchanges with callers: AT_RESULT for call outcomes and
 * callback replies, BufferType for how a buffer's contents are typed, and ImageType for the image
 * form requested from the sensor. The numbers themselves carry meaning across the boundary,
 * because IAFSSClient casts a callback's return value into RenviNia.AFSSClientLib.AT_RESULT by
 * value, so renumbering a member changes what the other side receives.
 */
using RenviNia.AFSSClientLib;
namespace RenviNia.DotNetClientLib
{	
	/// <summary>
	/// Zero is the only success value and every other member is negative. Failure codes fill the
	/// block from -926 to -1000 without gaps, and the three callback replies sit apart at -700,
	/// -800 and -900. Declaration order is not numeric order, so -937 appears beside OK; look codes
	/// up by value, not position.
	/// </summary>
	public enum AT_RESULT 
	{
        AT_RESULT_NO_SENSORS_AVAILABLE = -983,
        AT_RESULT_SENSOR_UNAVAILABLE_FOR_EXCLUSIVE = -984,
        AT_RESULT_SENSOR_BUSY = -985,
        AT_RESULT_FUNCTION_PENDING = -986,
        AT_RESULT_SENSOR_NOT_OPENED_BY_CLIENT = -987,
        AT_RESULT_INVALID_SENSOR_ID = -988,
        AT_RESULT_CATALOG_STACK_NOT_WALKED = -989,
        AT_RESULT_CATALOG_HASH_MISMATCH = -990,
        AT_RESULT_CATALOG_MODULE_NOT_OPENED = -991,
        AT_RESULT_CATALOG_ATTRIBUTES_INVALID = -992,
        AT_RESULT_CATALOG_WRONG_VERSION = -993,
        AT_RESULT_CATALOG_NOT_READ = -994,
        AT_RESULT_CATALOG_NOT_OPENED = -995,
        AT_RESULT_CATALOG_SIGNATURE_INVALID = -996,
        AT_RESULT_SERVICE_UNAVAILABLE = -997,
        AT_RESULT_SENSOR_UNAVAILABLE = -998,
        AT_RESULT_PROGRAM_ERROR = -999,
		AT_RESULT_FUNCTION_FAILED = -1000,
        /// <summary>
        /// DoHandleSensorEvent also yields the number 0 when no delegate is set or an event fails
        /// to convert, so on that path "nothing handled" and this member share a value.
        /// </summary>
        AT_RESULT_OK = 0,
        AT_RESULT_ENROLL_NOT_ALLOWED_THROUGH_LOCK = -937,
        /// <summary>
        /// These are answers a callback delegate can return rather than call results;
        /// DoHandleSensorEvent passes whatever the delegate returns back to the native side by
        /// numeric cast.
        /// </summary>
        AT_CALLBACK_PREEMPT_DENIED = -700,
        AT_CALLBACK_PREEMPT_APPROVED = -800,
        AT_CALLBACK_CANCEL_REQUEST = -900,
        AT_RESULT_SENSOR_STACK_NOT_READY = -926,
        AT_RESULT_SENSOR_NOT_INITIALIZED_FOR_LEGACY_PBA = -927,
        AT_RESULT_FUNCTION_INVALID_FOR_ENHANCED_MODE = -928,
        AT_RESULT_SENSOR_DOES_NOT_HAVE_FLASH = -929,
        AT_RESULT_EMPTY_TEMPLATE_LIST_FOR_VERIFICATION = -930,
        AT_RESULT_TEMPLATE_TO_TEMPLATE_MATCH_FAILED = -931,
        AT_RESULT_ENCRYPT_TEMPLATE_WITH_SENSOR_FAILED = -932,
        AT_RESULT_DECRYPT_TEMPLATE_WITH_SENSOR_FAILED = -933,
        AT_RESULT_ENROLL_FAILED_OVER_MAX_ENROLL_SWIPES = -934,
        AT_RESULT_FUNCTION_INVALID_FOR_UNINITIALIZED_MODE = -935,
        AT_RESULT_SENSOR_UNPLUGGED_OR_NO_COMMUNICATION = -936,
        AT_RESULT_SENSOR_BIOS_CLEARED = -938,
        AT_RESULT_SENSOR_NOT_SECURE = -939,
        AT_RESULT_DECRYPT_TEMPLATE_WITH_HOSTKEY_FAILED = -940,
        AT_RESULT_EMPTY_TEMPLATE_DATABASE = -941,
        AT_RESULT_BUFFER_CORRUPT_INVALID_BACKUP_PASSPHRASE = -942,
        AT_RESULT_INVALID_BUFFER_SPECIFIED_USER = -943,
        AT_RESULT_INVALID_PATCH = -944,
        AT_RESULT_OLD_PBA_BIN = -945,
        AT_RESULT_INVALID_TEMPLATE_TYPE = -946,
        AT_RESULT_NO_MATCHED_PAYLOAD_TAG = -947,
        AT_RESULT_INVALID_USERID = -948,
        AT_RESULT_STANDARD_TEMPLATE = -949,
        AT_RESULT_DUPLICATE_ENROLL_TEMPLATE = -950,
        AT_RESULT_TEMPLATE_LIST_EMPTY = -951,
        AT_RESULT_FLASH_IO_FUNCTION_FAILED = -952,
        AT_RESULT_INVALID_PBA_BIN = -953,
        AT_RESULT_NO_PBA_BIN = -954,
        AT_RESULT_UNSUPPORTED_TEMPLATE = -955,
        AT_RESULT_TEMPLATE_CORRUPT = -956,
        AT_RESULT_TEMPLATE_LIST_CORRUPT = -957,
        AT_RESULT_FLASH_CORRUPT = -958,
        AT_RESULT_FLASH_INITIALIZED_BY_OLD_SYSTEM = -959,
        AT_RESULT_FLASH_UNAVAILABLE = -960,
        AT_RESULT_NO_CACHED_PAYLOAD = -961,
        AT_RESULT_LOAD_TEMPLATE_FAILED = -962,
        AT_RESULT_INVALID_AUTH_MODE = -963,
        AT_RESULT_INVALID_PAYLOAD = -964,
        AT_RESULT_INVALID_DATABASE = -965,
        AT_RESULT_DATABASE_FULL = -966,
        AT_RESULT_INVALID_PASS_PHRASE = -967,
        AT_RESULT_SENSOR_NOT_PRIMARY = -968,
        AT_RESULT_SENSOR_NOT_INITIALIZED_FOR_SECURITY = -969,
        AT_RESULT_SENSOR_ALREADY_INITIALIZED_FOR_SECURITY = -970,
        AT_RESULT_NO_SECURE_SENSORS_INSTALLED = -971,        
        AT_RESULT_USER_CANCELED = -972,
		AT_RESULT_INVALID_FUNCTION_ARGUMENTS = -973,
		AT_RESULT_INVALID_CALL_SEQUENCE = -974,
		AT_RESULT_FUNCTION_CANCELED = -975,
        AT_RESULT_PROGRAM_EXCEPTION = -976,
        AT_RESULT_SYNCHRONOUS_REQUEST_PENDING = -977,
        AT_RESULT_NO_CLIENT_REQUESTS_PENDING = -978,
        AT_RESULT_FUNCTION_NOT_IMPLEMENTED = -979,
        AT_RESULT_FUNCTION_NOT_SUPPORTED = -980,
        AT_RESULT_CLIENT_NOT_CONNECTED_TO_SERVICE = -981,
        AT_RESULT_UNABLE_TO_CONNECT_TO_SERVICE = -982

    };

    /// <summary>
    /// First and Last bound the range 0 to 3 and share their values with None and NarrowString, so
    /// an int can be range-checked against them. Converting 0 or 3 back to a name may give either
    /// alias.
    /// </summary>
    public enum BufferType
    {
        BufferType_Last = 3,
        BufferType_First = 0,
        BufferType_NarrowString = 3,
        BufferType_WideString = 2,
        BufferType_Data = 1,
        BufferType_None = 0
    };

    /// <summary>
    /// Selects the image form that RequestImage asks for. Values 0 to 5 run in sequence while
    /// FooseMatchTemplate stands apart from them; the shortest RequestImage overload uses
    /// ImageType_DIB.
    /// </summary>
    public enum ImageType
    {
        ImageType_FooseMatchTemplate = 160, // 0xA0
        ImageType_MatchTemplateAndDisplayableImage = 5,
        ImageType_EncryptedSwipeBuffer = 4,
        ImageType_NIST378 = 3,
        ImageType_RawSwipeBuffer = 2,
        ImageType_UnpackedImageSlices = 1,
        ImageType_DIB = 0
    };

} // namespace
