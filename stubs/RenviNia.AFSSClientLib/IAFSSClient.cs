// Stand-in for the native fingerprint-service client object (part of a native library that cannot
// be had here). The .NET library holds it as IAFSSClient*; each request is answered by the service
// stand-in (CAFSSService) from the enrolled data and from touches of the stand-in sensor, and the
// sensor events go to the callback given at Startup as native event blocks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TrueSuite.OAE;

namespace RenviNia.AFSSClientLib
{
    /// <summary>
    /// What one client keeps between its requests.
    /// </summary>
    internal unsafe class CClientSession
    {
        internal delegate*<void*, AFSSEvent*, AT_RESULT> m_pCallback;
        internal IntPtr m_pContext;
        internal bool m_bConnected;
        internal byte[] m_LastUserID;
        internal readonly Dictionary<string, PayloadRecord> m_mapCache = new Dictionary<string, PayloadRecord>();
    }

    public unsafe struct IAFSSClient
    {
        private static readonly Dictionary<int, CClientSession> m_mapSessions = new Dictionary<int, CClientSession>();
        private static int m_nNextSession = 0;

        private int m_nSession;

        /// <summary>
        /// Creates a client object in native memory.
        /// </summary>
        public static IAFSSClient* GetClient()
        {
            IAFSSClient* client = (IAFSSClient*)Marshal.AllocHGlobal(sizeof(IAFSSClient)).ToPointer();
            lock (m_mapSessions)
            {
                client->m_nSession = ++m_nNextSession;
                m_mapSessions[client->m_nSession] = new CClientSession();
            }
            return client;
        }

        private CClientSession Session
        {
            get { lock (m_mapSessions) { return m_mapSessions[m_nSession]; } }
        }

        private static CAFSSService Service
        {
            get { return CAFSSService.GetInstance(); }
        }

        /// <summary>
        /// Sends one event through the callback: an int block with the sensor id at 4, the event at
        /// 12, the result at 20 and the event's own values at 24 and 28; a biometric event's payload
        /// list (from 32) stays empty.
        /// </summary>
        private AT_RESULT Raise(SensorEvent sensorEvent, int value1, int value2 = 0, AT_RESULT result = AT_RESULT.AT_RESULT_OK)
        {
            CClientSession session = Session;
            if (session.m_pCallback == null)
            {
                return AT_RESULT.AT_RESULT_OK;
            }
            IntPtr block = Marshal.AllocHGlobal(64);
            try
            {
                Marshal.Copy(new byte[64], 0, block, 64);
                int* fields = (int*)block.ToPointer();
                fields[1] = CAFSSService.SENSOR_ID;
                fields[3] = (int)sensorEvent;
                fields[5] = (int)result;
                fields[6] = value1;
                fields[7] = value2;
                return session.m_pCallback(session.m_pContext.ToPointer(), (AFSSEvent*)fields);
            }
            finally
            {
                Marshal.FreeHGlobal(block);
            }
        }

        /// <summary>
        /// The checks every request makes: a connected client and a sensor list naming this sensor.
        /// </summary>
        private AT_RESULT Check(int[] sensors)
        {
            if (!Session.m_bConnected)
            {
                return AT_RESULT.AT_RESULT_CLIENT_NOT_CONNECTED_TO_SERVICE;
            }
            if (sensors != null && sensors.Length > 0 && !sensors.Any(s => s == CAFSSService.SENSOR_ID || s == -1 || s == -2))
            {
                return AT_RESULT.AT_RESULT_INVALID_SENSOR_ID;
            }
            return AT_RESULT.AT_RESULT_OK;
        }

        /// <summary>
        /// Asks for a finger and waits for its touch, telling the callback about both.
        /// </summary>
        private AT_RESULT Touch(bool bEnrollment, out byte[] template)
        {
            template = null;
            if (!COAE.GetInstance().IsSensorConnected())
            {
                return AT_RESULT.AT_RESULT_SENSOR_UNAVAILABLE;
            }
            Raise(SensorEvent.OperationalPrompt, (int)OperationalPrompt.BeginSample);
            template = CAFSSService.Touch(bEnrollment);
            if (null == template)
            {
                Raise(SensorEvent.OperationalPrompt, (int)OperationalPrompt.OperationCancelled, 0, AT_RESULT.AT_RESULT_FUNCTION_CANCELED);
                return AT_RESULT.AT_RESULT_FUNCTION_CANCELED;
            }
            Raise(SensorEvent.BiometricEvent, (int)UsageFeedback.SampleGood, (int)OperationalPrompt.OperationCompleted);
            return AT_RESULT.AT_RESULT_OK;
        }

        /// <summary>
        /// Verifies a touch against the given templates, or else against the enrolled ones (of
        /// userID when given, of the listed fingers when given).
        /// </summary>
        private AT_RESULT Verify(List<TemplateRecord> templates, byte[] userID, int[] fingers, int[] sensors, out TemplateRecord matched)
        {
            matched = null;
            byte[] touched;
            List<TemplateRecord> candidates = (templates ?? Service.GetTemplates(userID)).Where(t => fingers == null || fingers.Contains(t.m_nFinger)).ToList();
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK != result)
            {
                return result;
            }
            if (0 == candidates.Count)
            {
                return null == templates ? AT_RESULT.AT_RESULT_EMPTY_TEMPLATE_DATABASE : AT_RESULT.AT_RESULT_EMPTY_TEMPLATE_LIST_FOR_VERIFICATION;
            }
            result = Touch(false, out touched);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                matched = candidates.FirstOrDefault(t => COAE.GetInstance().MatchTemplate(t.m_Data, touched));
                result = null == matched ? AT_RESULT.AT_RESULT_TEMPLATE_TO_TEMPLATE_MATCH_FAILED : AT_RESULT.AT_RESULT_OK;
            }
            return result;
        }

        /// <summary>
        /// Admits a request by the owner's pass phrase, or else by a touch of an enrolled finger of
        /// userID; gives the user the request acts for.
        /// </summary>
        private AT_RESULT Admit(string strOwnerPassPhrase, byte[] userID, List<TemplateRecord> templates, int[] sensors, out TemplateRecord user)
        {
            user = null;
            if (null == strOwnerPassPhrase)
            {
                return Verify(templates, userID, null, sensors, out user);
            }
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                result = null == Service.m_strOwnerPassPhrase ? AT_RESULT.AT_RESULT_SENSOR_NOT_INITIALIZED_FOR_SECURITY
                    : Service.m_strOwnerPassPhrase != strOwnerPassPhrase ? AT_RESULT.AT_RESULT_INVALID_PASS_PHRASE
                    : null == userID ? AT_RESULT.AT_RESULT_INVALID_FUNCTION_ARGUMENTS : AT_RESULT.AT_RESULT_OK;
                user = new TemplateRecord { m_UserID = userID, m_nFinger = 0 };
            }
            return result;
        }

        public AT_RESULT Startup(delegate*<void*, AFSSEvent*, AT_RESULT> pCallback, void* pContext, uint unFlags)
        {
            Session.m_pCallback = pCallback;
            Session.m_pContext = new IntPtr(pContext);
            Raise(SensorEvent.SensorStatus, (int)(COAE.GetInstance().IsSensorConnected() ? SensorStatus.SensorAttached : SensorStatus.SensorDetached));
            return AT_RESULT.AT_RESULT_OK;
        }

        public AT_RESULT ConnectToService(byte ucClientSecurityID, uint uiConnectionTimeout, ushort uwPort)
        {
            Session.m_bConnected = true;
            Raise(SensorEvent.ServiceStatus, (int)ServiceStatus.ServiceConnected);
            return AT_RESULT.AT_RESULT_OK;
        }

        public AT_RESULT ShutdownClient()
        {
            if (Session.m_bConnected)
            {
                Raise(SensorEvent.ServiceStatus, (int)ServiceStatus.ServiceDisconnected);
            }
            Session.m_bConnected = false;
            Session.m_pCallback = null;
            return AT_RESULT.AT_RESULT_OK;
        }

        /// <summary>
        /// Enrolls a finger from one touch. A print already enrolled (for any user) is refused. The
        /// service keeps the template when bStoreInService is set; the payloads are kept either way.
        /// </summary>
        public AT_RESULT ReqFingerEnrollment(int nFinger, byte[] userID, List<PayloadRecord> payloads, int[] sensors, bool bStoreInService, out TemplateRecord template)
        {
            template = null;
            byte[] touched;
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result && (null == userID || 0 == userID.Length || nFinger < 1 || nFinger > 10))
            {
                result = AT_RESULT.AT_RESULT_INVALID_FUNCTION_ARGUMENTS;
            }
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                result = Touch(true, out touched);
                if (AT_RESULT.AT_RESULT_OK == result && Service.GetTemplates(null).Any(t => COAE.GetInstance().MatchTemplate(t.m_Data, touched)))
                {
                    result = AT_RESULT.AT_RESULT_DUPLICATE_ENROLL_TEMPLATE;
                }
                if (AT_RESULT.AT_RESULT_OK == result)
                {
                    template = new TemplateRecord { m_Data = touched, m_UserID = userID, m_nFinger = nFinger, m_unType = CAFSSService.TEMPLATE_TYPE };
                    if (bStoreInService)
                    {
                        Service.StoreTemplates(new[] { template });
                    }
                    result = Service.UpdatePayloads(userID, payloads);
                }
            }
            return result;
        }

        /// <summary>
        /// Authenticates and gives the user's first payload, which the client then keeps as its
        /// cached payload.
        /// </summary>
        public AT_RESULT ReqPayloadFromAuthentication(List<TemplateRecord> templates, byte[] userID, int[] sensors, out PayloadRecord payload, out TemplateRecord user)
        {
            payload = null;
            AT_RESULT result = Verify(templates, userID, null, sensors, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                payload = Service.GetPayloads(user.m_UserID).FirstOrDefault();
                result = null == payload ? AT_RESULT.AT_RESULT_NO_MATCHED_PAYLOAD_TAG : AT_RESULT.AT_RESULT_OK;
                Session.m_LastUserID = user.m_UserID;
                Session.m_mapCache[BitConverter.ToString(user.m_UserID)] = payload;
            }
            return result;
        }

        /// <summary>
        /// The payload of the last authentication, of userID when given; no touch.
        /// </summary>
        public AT_RESULT ReqPayloadFromCache(byte[] userID, int[] sensors, out PayloadRecord payload)
        {
            payload = null;
            AT_RESULT result = Check(sensors);
            byte[] user = userID ?? Session.m_LastUserID;
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                if (null == user || !Session.m_mapCache.TryGetValue(BitConverter.ToString(user), out payload) || null == payload)
                {
                    result = AT_RESULT.AT_RESULT_NO_CACHED_PAYLOAD;
                }
            }
            return result;
        }

        /// <summary>
        /// Takes a touch and gives its image; only device-independent bitmaps (type 0) are made.
        /// </summary>
        public AT_RESULT RequestImage(int nImageType, int[] sensors, byte[] encryptionKey, out byte[] image)
        {
            image = null;
            byte[] touched;
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result && (0 != nImageType || null != encryptionKey))
            {
                result = AT_RESULT.AT_RESULT_FUNCTION_NOT_SUPPORTED;
            }
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                result = Touch(false, out touched);
                if (AT_RESULT.AT_RESULT_OK == result)
                {
                    image = CAFSSService.MakeImage(touched);
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the enrolled user (among userID's fingers when given) whose finger was touched,
        /// and gives that user's templates.
        /// </summary>
        public AT_RESULT ReqIdentifyUser(byte[] userID, int[] sensors, out TemplateRecord user, out List<TemplateRecord> templates)
        {
            templates = null;
            AT_RESULT result = Verify(null, userID, null, sensors, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                templates = Service.GetTemplates(user.m_UserID);
            }
            return result;
        }

        /// <summary>
        /// Sets the owner pass phrase once; it guards the pass-phrase requests from then on.
        /// </summary>
        public AT_RESULT InitializeSecurity(string strOwnerPassPhrase, string strPrimarySensorSN, int[] sensors)
        {
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                lock (Service.m_objLock)
                {
                    result = string.IsNullOrEmpty(strOwnerPassPhrase) ? AT_RESULT.AT_RESULT_INVALID_FUNCTION_ARGUMENTS
                        : null != Service.m_strOwnerPassPhrase ? AT_RESULT.AT_RESULT_SENSOR_ALREADY_INITIALIZED_FOR_SECURITY : AT_RESULT.AT_RESULT_OK;
                    if (AT_RESULT.AT_RESULT_OK == result)
                    {
                        Service.m_strOwnerPassPhrase = strOwnerPassPhrase;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the FAR values and the index in use, which must name one of them.
        /// </summary>
        public AT_RESULT SetBiometricConfiguration(uint[] farValues, byte ucCurrentIndex, int[] sensors)
        {
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                if (null == farValues || ucCurrentIndex >= farValues.Length)
                {
                    return AT_RESULT.AT_RESULT_INVALID_FUNCTION_ARGUMENTS;
                }
                Service.m_FARValues = farValues;
                Service.m_CurrentFARIndex = ucCurrentIndex;
            }
            return result;
        }

        /// <summary>
        /// After a touch of one of userID's fingers, deletes the given finger of that user (0: all).
        /// </summary>
        public AT_RESULT ReqTemplateDeleteWithAuthentication(int nFinger, byte[] userID, out TemplateRecord user)
        {
            AT_RESULT result = Verify(null, userID, null, null, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                byte[] matchedUser = user.m_UserID;
                lock (Service.m_objLock)
                {
                    Service.m_lstTemplates.RemoveAll(t => CAFSSService.SameUser(t.m_UserID, matchedUser) && (0 == nFinger || t.m_nFinger == nFinger));
                }
            }
            return result;
        }

        /// <summary>
        /// After a touch that matches one of the given templates, the service keeps them all.
        /// </summary>
        public AT_RESULT ReqTemplateInsertWithAuthentication(List<TemplateRecord> templates, out TemplateRecord user)
        {
            AT_RESULT result = Verify(templates ?? new List<TemplateRecord>(), null, null, null, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                Service.StoreTemplates(templates);
            }
            return result;
        }

        /// <summary>
        /// Backs up the enrolled templates (of userID when given), protected by the backup pass phrase.
        /// </summary>
        public AT_RESULT ReqTemplateBackupMigrating(string strOwnerPassPhrase, string strBackupPassPhrase, string strSensorSN, byte[] userID, int[] sensors, out byte[] backup)
        {
            backup = null;
            TemplateRecord owner;
            AT_RESULT result = Admit(strOwnerPassPhrase ?? "", userID ?? new byte[0], null, sensors, out owner);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                backup = CAFSSService.Backup(Service.GetTemplates(userID), strBackupPassPhrase);
            }
            return result;
        }

        public AT_RESULT ReqTemplateRestoreMigrating(string strOwnerPassPhrase, string strBackupPassPhrase, string strSensorSN, byte[] backup, int[] sensors, out List<TemplateRecord> templates)
        {
            TemplateRecord owner;
            AT_RESULT result = Admit(strOwnerPassPhrase ?? "", new byte[0], null, sensors, out owner);
            templates = null;
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                templates = CAFSSService.Restore(backup, strBackupPassPhrase);
                if (null == templates)
                {
                    return AT_RESULT.AT_RESULT_BUFFER_CORRUPT_INVALID_BACKUP_PASSPHRASE;
                }
                Service.StoreTemplates(templates);
            }
            return result;
        }

        /// <summary>
        /// All payloads of the user, admitted by the owner pass phrase (when given) or a touch.
        /// </summary>
        public AT_RESULT ReqFullPayloadList(string strOwnerPassPhrase, List<TemplateRecord> templates, byte[] userID, int[] sensors, out List<PayloadRecord> payloads, out TemplateRecord user)
        {
            payloads = null;
            AT_RESULT result = Admit(strOwnerPassPhrase, userID, templates, sensors, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                lock (Service.m_objLock)
                {
                    payloads = Service.GetPayloads(user.m_UserID).ToList();
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces or adds payloads by tag; gives the user's templates.
        /// </summary>
        public AT_RESULT ReqPayloadUpdate(string strOwnerPassPhrase, byte[] userID, List<PayloadRecord> payloads, out List<TemplateRecord> templates, out TemplateRecord user)
        {
            templates = null;
            AT_RESULT result = Admit(strOwnerPassPhrase, userID, null, null, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                result = Service.UpdatePayloads(user.m_UserID, payloads);
                templates = Service.GetTemplates(user.m_UserID);
            }
            return result;
        }

        /// <summary>
        /// Deletes the payloads with the given tags (null: all); gives the user's templates.
        /// </summary>
        public AT_RESULT ReqPayloadDelete(string strOwnerPassPhrase, byte[] userID, byte[] tags, out List<TemplateRecord> templates, out TemplateRecord user)
        {
            templates = null;
            AT_RESULT result = Admit(strOwnerPassPhrase, userID, null, null, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                lock (Service.m_objLock)
                {
                    Service.GetPayloads(user.m_UserID).RemoveAll(p => null == tags || tags.Contains(p.m_Tag));
                }
                templates = Service.GetTemplates(user.m_UserID);
            }
            return result;
        }

        public AT_RESULT GetPayloadSize(byte[] userID, byte ucClientID, int[] sensors, out ushort uwSize)
        {
            uwSize = 0;
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                lock (Service.m_objLock)
                {
                    PayloadRecord payload = Service.GetPayloads(userID).FirstOrDefault(p => p.m_Tag == ucClientID);
                    if (null == payload)
                    {
                        return AT_RESULT.AT_RESULT_NO_MATCHED_PAYLOAD_TAG;
                    }
                    uwSize = (ushort)payload.m_Data.Length;
                }
            }
            return result;
        }

        public AT_RESULT GetTotalPayloadSpaceRemaining(byte[] userID, int[] sensors, out ushort uwSize)
        {
            uwSize = 0;
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                lock (Service.m_objLock)
                {
                    uwSize = (ushort)(CAFSSService.PAYLOAD_SPACE - Service.GetPayloads(userID).Sum(p => p.m_Data.Length));
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the payloads after a touch of one of the listed fingers (any when null) of userID.
        /// </summary>
        public AT_RESULT ReqBatchUpdateWithAuthentication(byte[] userID, List<PayloadRecord> payloads, int[] fingers, int[] sensors)
        {
            TemplateRecord user;
            AT_RESULT result = Verify(null, userID, fingers, sensors, out user);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                result = Service.UpdatePayloads(user.m_UserID, payloads);
            }
            return result;
        }

        /// <summary>
        /// The templates the sensor keeps, of userID when given; no touch.
        /// </summary>
        public AT_RESULT GetSensorTemplates(byte[] userID, int[] sensors, out List<TemplateRecord> templates)
        {
            templates = null;
            AT_RESULT result = Check(sensors);
            if (AT_RESULT.AT_RESULT_OK == result)
            {
                templates = Service.GetTemplates(userID);
            }
            return result;
        }
    }
}
