/*
 * Exposes the unmanaged AFSS client to .NET: each instance holds a pointer to a native client
 * object obtained in its constructor and reports outcomes as this library's AT_RESULT codes. Most
 * public methods here are convenience overloads that fill trailing arguments with nulls, false
 * flags, a constant or Constants.DEFAULT_PRIORITY and forward to the overload that takes every
 * argument. Sensor events return through the static DispatchSensorEvent, which reads an object ID
 * out of an opaque data pointer, finds the instance in the shared m_ObjectMap and hands the event
 * to DoHandleSensorEvent, which converts it and calls the client's delegate with the stored client
 * data. The constructor registers the instance in the map before fetching the native client, and
 * Dispose(true) ends the session through AFSSShutdownClient.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using RenviNia.AFSSClientLib;
using System.Threading;
namespace RenviNia.DotNetClientLib
{
	//
	// The IAFSSClient class implements the top-level API that is available to the client software.
	// This class maps all the FingerLoc functions to corresponding methods.
	//
	public partial class IAFSSClient : AFSSUserObjectBase, IDisposable
	{

		//
		// **** Unmanaged data and callback wrapper. Allocated for each instance of IAFSSClient. ****
		//

		// Internal pointer to the unmanaged client object.
		// This is the address of the C++ client object which the methods of this class expose to the .NET environment.
		internal unsafe RenviNia.AFSSClientLib.IAFSSClient* _clientObject = (RenviNia.AFSSClientLib.IAFSSClient*)0;

		// Internal ID attributed to this instance of IAFSSClient. Used in the sensor event callback.
		private int m_ObjectID = 0;

		// Client data object passed when calling the session startup method.
		private object m_ClientData = null;

		// Client event callback delegate.
		private NotifyCallbackDelegate _callbackDelegate = null;

        // Interlocked integer used to create and track unique ObjectID numbers for all instances of the IAFSSClient class
        internal static int m_NextObjectID = 1;

        // Dictionary used to track all active instances of the IAFSSClient class. Needed to route event callbacks.
        internal static Dictionary<int, IAFSSClient> m_ObjectMap = new Dictionary<int, IAFSSClient>();
		
		/// <summary>
		/// Assigns a fresh ID and registers the instance in m_ObjectMap before the native client is
		/// fetched, so the ID is already routable by the time _clientObject is set.
		/// </summary>
		public unsafe IAFSSClient()
        {
			// These resets repeat what the field initializers already set; m_ObjectID stays 0 only
			// until the next step, since the first ID issued is 2.
			_clientObject = (RenviNia.AFSSClientLib.IAFSSClient*)0;
			m_ObjectID = 0;
			m_ClientData = null;
			_callbackDelegate = null;
            
            // The counter starts at 1 and Interlocked.Increment returns the new value, so the
            // first instance gets ID 2, the second 3, and so on; after int.MaxValue the counter
            // wraps to negative numbers.
            m_ObjectID = GetNextObjectID();
            // Takes the same monitor that DispatchSensorEvent locks, because a Dictionary cannot
            // take a write concurrent with a lookup. The indexer replaces any entry already stored
            // under this ID instead of throwing.
            Monitor.Enter(m_ObjectMap);
            m_ObjectMap[m_ObjectID] = this;
            Monitor.Exit(m_ObjectMap);
            
			// Stores the address of the native client object; if this call throws, _clientObject
			// remains the zero pointer while the instance is already in the map.
			_clientObject = Interop.UnmanagedGetClient();
        }

        //
        // **** End of unmanaged data and callback wrapper. ****
        //

        //
        // **** Members of the .NET interface ****
        //

		// StartupSession / StartupClient
		public AT_RESULT Startup(NotifyCallbackDelegate delCallback)
		{
			// Passes no client context and the STARTUP_FLAG_AUTO_SESSION_SWITCH flag; the
			// two-argument form below differs only by keeping the caller's context.
			return Startup(delCallback, null, Constants.STARTUP_FLAG_AUTO_SESSION_SWITCH);
		}

		public AT_RESULT Startup(NotifyCallbackDelegate delCallback, object pvContext)
		{
			return Startup(delCallback, pvContext, Constants.STARTUP_FLAG_AUTO_SESSION_SWITCH);
		}

        // ConnectToService
        public AT_RESULT ConnectToService(byte ucClientSecurityID)
        {
            // Fills in Constants.DEFAULT_CONNECTION_TIMEOUT and Constants.DEFAULT_SERVICE_PORT;
            // the next overload keeps the caller's timeout but still uses the default port.
            return ConnectToService(ucClientSecurityID, Constants.DEFAULT_CONNECTION_TIMEOUT, Constants.DEFAULT_SERVICE_PORT);
        }

        public AT_RESULT ConnectToService(byte ucClientSecurityID, uint uiConnectionTimeout)
        {
            return ConnectToService(ucClientSecurityID, uiConnectionTimeout, Constants.DEFAULT_SERVICE_PORT);
        }

		// AFSSExplicitEnroll
		public AT_RESULT ReqFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID)
		{
			// Each enrollment overload adds one trailing argument; the missing ones become a null
			// payload list, a null sensor list, roaming off and Constants.DEFAULT_PRIORITY cast to
			// uint.
			return ReqFingerEnrollment(eWhichFinger, userID, null, null, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, AFSSPayloadList payloadList)
		{
			return ReqFingerEnrollment(eWhichFinger, userID, payloadList, null, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, AFSSPayloadList payloadList, AFSSSensorList sensorList)
		{
			return ReqFingerEnrollment(eWhichFinger, userID, payloadList, sensorList, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, AFSSPayloadList payloadList, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)]bool bRoaming)
		{
			return ReqFingerEnrollment(eWhichFinger, userID, payloadList, sensorList, bRoaming, (uint)Constants.DEFAULT_PRIORITY);
		}

        public AT_RESULT ReqSelfStoreFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, out AFSSTemplate afssTemplate)
        {
			// Self-store enrollment hands the template back through afssTemplate; the defaults
			// leave payload and sensor lists null and set both bStoreBoth and bRoaming to false.
			return ReqSelfStoreFingerEnrollment(eWhichFinger, userID, out afssTemplate, null, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqSelfStoreFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, out AFSSTemplate afssTemplate, AFSSPayloadList payloadList)
		{
			return ReqSelfStoreFingerEnrollment(eWhichFinger, userID, out afssTemplate, payloadList, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqSelfStoreFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, out AFSSTemplate afssTemplate, AFSSPayloadList payloadList, AFSSSensorList sensorList)
		{
			return ReqSelfStoreFingerEnrollment(eWhichFinger, userID, out afssTemplate, payloadList, sensorList, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqSelfStoreFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, out AFSSTemplate afssTemplate, AFSSPayloadList payloadList, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)] bool bStoreBoth)
		{
			return ReqSelfStoreFingerEnrollment(eWhichFinger, userID, out afssTemplate, payloadList, sensorList, bStoreBoth, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqSelfStoreFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, out AFSSTemplate afssTemplate, AFSSPayloadList payloadList, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)] bool bStoreBoth, [MarshalAs(UnmanagedType.U1)] bool bRoaming)
		{
			return ReqSelfStoreFingerEnrollment(eWhichFinger, userID, out afssTemplate, payloadList, sensorList, bStoreBoth, bRoaming, (uint)Constants.DEFAULT_PRIORITY);
		}


		// AFSSPayload*

		public AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload)
		{
			// userInfo is a local that only satisfies the full overload's out parameter; that
			// overload fills it, but this form returns the payload alone.
			AFSSUserInfo userInfo = null;
			return ReqPayloadFromAuthentication(out payload, out userInfo, null, null, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload, out AFSSUserInfo userInfo)
		{
			return ReqPayloadFromAuthentication(out payload, out userInfo, null, null, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload, out AFSSUserInfo userInfo, AFSSTemplateList templateList)
		{
			return ReqPayloadFromAuthentication(out payload, out userInfo, templateList, null, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID)
		{
			return ReqPayloadFromAuthentication(out payload, out userInfo, templateList, userID, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList)
		{
			return ReqPayloadFromAuthentication(out payload, out userInfo, templateList, userID, sensorList, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)]bool bListOnly)
		{
			return ReqPayloadFromAuthentication(out payload, out userInfo, templateList, userID, sensorList, bListOnly, false, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)]bool bListOnly, [MarshalAs(UnmanagedType.U1)] bool bRoamTemplates)
		{
			return ReqPayloadFromAuthentication(out payload, out userInfo, templateList, userID, sensorList, bListOnly, bRoamTemplates, (uint)Constants.DEFAULT_PRIORITY);
		}


		public AT_RESULT ReqPayloadFromCache(out AFSSPayload payload)
		{
			// Unlike the authentication overloads, userInfo is an input here, not an out argument,
			// and null is forwarded when the caller gives none.
			return ReqPayloadFromCache(out payload, null, null, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqPayloadFromCache(out AFSSPayload payload, AFSSUserInfo userInfo)
		{
			return ReqPayloadFromCache(out payload, userInfo, null, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqPayloadFromCache(out AFSSPayload payload, AFSSUserInfo userInfo, AFSSSensorList sensorList)
		{
			return ReqPayloadFromCache(out payload, userInfo, sensorList, (uint)Constants.DEFAULT_PRIORITY);
		}



		// * 5 *** A U X I L I A R Y I N F O R M A T I O N ***
		// AFSSRequestImage

		public AT_RESULT RequestImage(out AFSSSensorImage bitmap)
		{
			// Defaults to ImageType_DIB with no sensor list and no encryption key, both passed as
			// null.
			return RequestImage(out bitmap, ImageType.ImageType_DIB, null, null, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT RequestImage(out AFSSSensorImage bitmap, ImageType imageType)
		{
			return RequestImage(out bitmap, imageType, null, null, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT RequestImage(out AFSSSensorImage bitmap, ImageType imageType, AFSSSensorList sensorList)
		{
			return RequestImage(out bitmap, imageType, sensorList, null, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT RequestImage(out AFSSSensorImage bitmap, ImageType imageType, AFSSSensorList sensorList, byte[] encryptionKey)
		{
			return RequestImage(out bitmap, imageType, sensorList, encryptionKey, (uint)Constants.DEFAULT_PRIORITY);
		}


		public AT_RESULT ReqIdentifyUser(out AFSSUserInfo userInfo, out AFSSTemplateList templateList)
		{
			// Identification defaults to bListOnly false, a null user ID and a null sensor list,
			// and always returns both the user information and the template list to the caller.
			return ReqIdentifyUser(out userInfo, out templateList, false, null, null, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqIdentifyUser(out AFSSUserInfo userInfo, out AFSSTemplateList templateList, [MarshalAs(UnmanagedType.U1)] bool bListOnly)
		{
			return ReqIdentifyUser(out userInfo, out templateList, bListOnly, null, null, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqIdentifyUser(out AFSSUserInfo userInfo, out AFSSTemplateList templateList, [MarshalAs(UnmanagedType.U1)] bool bListOnly, byte[] userID)
		{
			return ReqIdentifyUser(out userInfo, out templateList, bListOnly, userID, null, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqIdentifyUser(out AFSSUserInfo userInfo, out AFSSTemplateList templateList, [MarshalAs(UnmanagedType.U1)] bool bListOnly, byte[] userID, AFSSSensorList sensorList)
		{
			return ReqIdentifyUser(out userInfo, out templateList, bListOnly, userID, sensorList, (uint)Constants.DEFAULT_PRIORITY);
		}


		//
		// ** Utility methods used by authentication, enrollment, and imaging functions.
		//

		public AT_RESULT InitializeSecurity(string ownerPassPhrase, string primarySensorSN)
		{
			// Forwards null as the third argument; SetBiometricConfiguration below fills its
			// trailing argument the same way.
			return InitializeSecurity(ownerPassPhrase, primarySensorSN, null);
		}
		public AT_RESULT SetBiometricConfiguration(AFSSBiometricConfiguration biometricConfiguration)
		{
			return SetBiometricConfiguration(biometricConfiguration, null);
		}

		//
		// **** Template management functions ****
		//

		public AT_RESULT ReqTemplateDeleteWithAuthentication(eFingerIndex eWhichFinger)
		{
			// Forwards a null user ID, and the user information the full overload produces is
			// dropped.
			AFSSUserInfo userInfo = null;
			return ReqTemplateDeleteWithAuthentication(eWhichFinger, null, out userInfo);
		}
		public AT_RESULT ReqTemplateDeleteWithAuthentication(eFingerIndex eWhichFinger, byte[] userID)
		{
			AFSSUserInfo userInfo = null;
			return ReqTemplateDeleteWithAuthentication(eWhichFinger, userID, out userInfo);
		}

		/// <summary>
		/// templateList is passed by ref, so the full overload can read the caller's list and hand
		/// back a different one in its place.
		/// </summary>
		public AT_RESULT ReqTemplateInsertWithAuthentication(ref AFSSTemplateList templateList)
		{
			AFSSUserInfo userInfo = null;
			return ReqTemplateInsertWithAuthentication(ref templateList, out userInfo);
		}

		public AT_RESULT ReqTemplateBackupMigrating(string rcOwnerPassPhrase, string rcBackupPassPhrase, string rcSensorSN, out byte[] rBackupData)
		{
			// Forwards null for both trailing arguments; rBackupData is filled by the full
			// overload, and the next form supplies only the user ID.
			return ReqTemplateBackupMigrating(rcOwnerPassPhrase, rcBackupPassPhrase, rcSensorSN, out rBackupData, null, null);
		}
		public AT_RESULT ReqTemplateBackupMigrating(string rcOwnerPassPhrase, string rcBackupPassPhrase, string rcSensorSN, out byte[] rBackupData, byte[] pUserID)
		{
			return ReqTemplateBackupMigrating(rcOwnerPassPhrase, rcBackupPassPhrase, rcSensorSN, out rBackupData, pUserID, null);
		}
		public AT_RESULT ReqTemplateRestoreMigrating(string rcOwnerPassPhrase, string rcBackupPassPhrase, string rcSensorSN, byte[] rBackupData, out AFSSTemplateList rTemplateList)
		{
			return ReqTemplateRestoreMigrating(rcOwnerPassPhrase, rcBackupPassPhrase, rcSensorSN, rBackupData, out rTemplateList, null);
		}

		//
		// **** Payload management methods ****
		//

		public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList)
		{
			// Follows the same defaults as ReqPayloadFromAuthentication: null template list, user
			// ID and sensor list, both flags false and default priority; this form discards
			// userInfo.
			AFSSUserInfo userInfo = null;
			return ReqFullPayloadListWithAuthentication(out payloadList, out userInfo, null, null, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList, out AFSSUserInfo userInfo)
		{
			return ReqFullPayloadListWithAuthentication(out payloadList, out userInfo, null, null, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList, out AFSSUserInfo userInfo, AFSSTemplateList templateList)
		{
			return ReqFullPayloadListWithAuthentication(out payloadList, out userInfo, templateList, null, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID)
		{
			return ReqFullPayloadListWithAuthentication(out payloadList, out userInfo, templateList, userID, null, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList)
		{
			return ReqFullPayloadListWithAuthentication(out payloadList, out userInfo, templateList, userID, sensorList, false, false, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)]bool bListOnly)
		{
			return ReqFullPayloadListWithAuthentication(out payloadList, out userInfo, templateList, userID, sensorList, bListOnly, false, (uint)Constants.DEFAULT_PRIORITY);
		}
		public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)]bool bListOnly, [MarshalAs(UnmanagedType.U1)]bool bRoamTemplates)
		{
			return ReqFullPayloadListWithAuthentication(out payloadList, out userInfo, templateList, userID, sensorList, bListOnly, bRoamTemplates, (uint)Constants.DEFAULT_PRIORITY);
		}

		public AT_RESULT ReqFullPayloadListWithPassPhrase(string ownerPassPhrase, byte[] userID, out AFSSPayloadList payloadList)
		{
			return ReqFullPayloadListWithPassPhrase(ownerPassPhrase, userID, out payloadList, null);
		}


		//
		// **** Payload Update Methods ****
		//
		
		public AT_RESULT ReqPayloadUpdateWithAuthentication(AFSSPayloadList payloadList)
		{
			// The locals exist only to satisfy the full overload's out parameters and their
			// results are dropped; the null assignment is overwritten by the call.
			AFSSTemplateList templateList;
			AFSSUserInfo userInfo = null;

			templateList = null;

			return ReqPayloadUpdateWithAuthentication(payloadList, out templateList, out userInfo);
		}

		public AT_RESULT ReqPayloadUpdateWithAuthentication(AFSSPayloadList payloadList, out AFSSTemplateList templateList)
		{
			AFSSUserInfo userInfo = null;
			return ReqPayloadUpdateWithAuthentication(payloadList, out templateList, out userInfo);
		}

		public AT_RESULT ReqPayloadUpdateWithPassPhrase(string ownerPassPhrase, byte[] userID, AFSSPayloadList payloadList)
		{
			AFSSTemplateList templateList;

			templateList = null;

			return ReqPayloadUpdateWithPassPhrase(ownerPassPhrase, userID, payloadList, out templateList);
		}

		/// <summary>
		/// Forwards the caller's user ID and drops only userInfo; the two shorter forms below also
		/// drop templateList, and the shortest forwards a null user ID.
		/// </summary>
		public AT_RESULT ReqPayloadDeleteWithAuthentication(byte[] payloadIDArray, byte[] userID, out AFSSTemplateList templateList)
		{
			AFSSUserInfo userInfo = null;
			return ReqPayloadDeleteWithAuthentication(payloadIDArray, userID, out templateList, out userInfo);
		}

		public AT_RESULT ReqPayloadDeleteWithAuthentication(byte[] payloadIDArray, byte[] userID)
		{
			AFSSTemplateList templateList;
			AFSSUserInfo userInfo = null;

			templateList = null;

			return ReqPayloadDeleteWithAuthentication(payloadIDArray, userID, out templateList, out userInfo);
		}

		public AT_RESULT ReqPayloadDeleteWithAuthentication(byte[] payloadIDArray)
		{
			AFSSTemplateList templateList;
			AFSSUserInfo userInfo = null;

			templateList = null;

			return ReqPayloadDeleteWithAuthentication(payloadIDArray, null, out templateList, out userInfo);
		}

		public AT_RESULT ReqPayloadDeleteWithPassPhrase(string ownerPassPhrase, byte[] userID, byte[] clientIDList)
		{
			AFSSTemplateList templateList;

			templateList = null;

			return ReqPayloadDeleteWithPassPhrase(ownerPassPhrase, userID, clientIDList, out templateList);
		}
		
		/// <summary>
		/// Forwards null as the final argument, as GetTotalPayloadSpaceRemaining does below.
		/// </summary>
		public AT_RESULT GetPayloadSize(byte[] userID, byte ucClientID, out ushort ruwPayloadSize)
		{
			return GetPayloadSize(userID, ucClientID, out ruwPayloadSize, null);
		}

		public AT_RESULT GetTotalPayloadSpaceRemaining(byte[] userID, out ushort ruwPayloadSize)
		{
			return GetTotalPayloadSpaceRemaining(userID, out ruwPayloadSize, null);
		}

		/// <summary>
		/// Batch update forwards null for the payload list, the finger index list and the final
		/// argument until the caller supplies each in turn.
		/// </summary>
		public AT_RESULT ReqBatchUpdateWithAuthentication(byte[] userID)
		{
			return ReqBatchUpdateWithAuthentication(userID, null, null, null);
		}
		public AT_RESULT ReqBatchUpdateWithAuthentication(byte[] userID, AFSSPayloadList payloadList)
		{
			return ReqBatchUpdateWithAuthentication(userID, payloadList, null, null);
		}
		public AT_RESULT ReqBatchUpdateWithAuthentication(byte[] userID, AFSSPayloadList payloadList, AFSSFingerIndexList fingerIndexList)
		{
			return ReqBatchUpdateWithAuthentication(userID, payloadList, fingerIndexList, null);
		}


		//
		// ** Synchronous diagnostics functions **
		// Read the sensor and return template data.
		//

		public AT_RESULT GetSensorTemplates(out AFSSTemplateList sensorTemplates)
		{
			// Forwards null for poUserID and for the final argument; the next form supplies only
			// the user ID.
			return GetSensorTemplates(out sensorTemplates, null, null);
		}

		public AT_RESULT GetSensorTemplates(out AFSSTemplateList sensorTemplates, byte[] poUserID)
		{
			return GetSensorTemplates(out sensorTemplates, poUserID, null);
		}

		/// <summary>
		/// Runs for one instance once DispatchSensorEvent has found it in the map. The event is
		/// converted to a managed AFSSEvent only when a delegate is set; with no delegate, or when
		/// conversion returns null, the result is 0. Otherwise the delegate's return value is cast
		/// by number into the library's AT_RESULT, which lets a callback answer with values such as
		/// AT_CALLBACK_CANCEL_REQUEST.
		/// </summary>
		internal unsafe RenviNia.AFSSClientLib.AT_RESULT DoHandleSensorEvent(RenviNia.AFSSClientLib.AFSSEvent *sourceEvent)
		{
            AFSSEvent clientEvent = null;
            RenviNia.AFSSClientLib.AT_RESULT result = 0;

			if (_callbackDelegate != null)
			{
                clientEvent = Interop.ConvertEvent(sourceEvent);
                if (clientEvent != null)
				{
					// The delegate receives this instance and m_ClientData along with the
					// converted event; an exception the delegate throws propagates out through
					// this method and DispatchSensorEvent.
					result = (RenviNia.AFSSClientLib.AT_RESULT)_callbackDelegate(this, m_ClientData, clientEvent);
				}
			}

			return result;
		}
		
        //
        // **** End of members of the .NET interface ****
        //
        
		//
		// **** Static members ****
		//

		// GetNextObjectID
		internal static int GetNextObjectID()
		{
			// Interlocked makes the increment and the read of the new value one atomic step, so
			// constructors running on different threads get distinct IDs.
			return Interlocked.Increment(ref m_NextObjectID);
		}

		// DispatchSensorEvent
		internal unsafe static RenviNia.AFSSClientLib.AT_RESULT DispatchSensorEvent(void *data, RenviNia.AFSSClientLib.AFSSEvent* clientEvent)
        {
            // The opaque pointer carries the object ID as its numeric value and is never
            // dereferenced.
            int objectID = (int)data;
            RenviNia.AFSSClientLib.AT_RESULT result;
            
            // The lookup takes the map's monitor; the handler runs outside it. An unknown ID, for example
            // one from an instance never registered, yields 0 rather than an exception.
            IAFSSClient target;
            bool found;
            lock (m_ObjectMap)
                found = m_ObjectMap.TryGetValue(objectID, out target);
            if (found)
                result = target.DoHandleSensorEvent(clientEvent);
            else
                result = 0;

            return result;
		}
		
        //
        // **** End of static members ****
        //

        //
		// **** Implement IDisposable. ****
		//

		// Dispose
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// With disposing false nothing is done here; with true the client session is ended
			// through AFSSShutdownClient.
			if (disposing)
			{
                AFSSShutdownClient();
            }
		}
		
		// Dispose
		public void Dispose()
		{
			Dispose(true);
			// Tells the runtime not to run a finalizer for this object, since its cleanup has
			// already happened through Dispose(true).
			GC.SuppressFinalize(this);
		}

		//
		// **** End of IDisposable implementation. ****
		//

    } // class IAFSSClient

} // namespace
