// The rest of the partial IAFSSClient: the full overloads that the short ones call, and the
// shutdown. Each passes its request to the native client; the results are built here from what the
// native client returns (Module1's template and payload converters read 32-bit layouts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using RenviNia.AFSSClientLib;

namespace RenviNia.DotNetClientLib
{
    public partial class IAFSSClient
    {
        /// <summary>
        /// The delegate and context are stored before the native call, so they are already set when
        /// DoHandleSensorEvent reads them for an event routed to this instance. Calling Startup
        /// again replaces both, and later events go to the new delegate with the new context.
        /// </summary>
        public unsafe AT_RESULT Startup(NotifyCallbackDelegate delCallback, object pvContext, uint uiFlags)
        {
            _callbackDelegate = delCallback;
            m_ClientData = pvContext;
            // The instance's ID is the native callback context, which DispatchSensorEvent maps back.
            return (AT_RESULT)_clientObject->Startup(&Module1.DispatchSensorEvent, (void*)m_ObjectID, uiFlags);
        }

        /// <summary>
        /// The security ID, timeout and port are passed through unchanged. The shorter overloads in
        /// the other part of the class fill in the default timeout and port before reaching this
        /// method.
        /// </summary>
        public unsafe AT_RESULT ConnectToService(byte ucClientSecurityID, uint uiConnectionTimeout, ushort uwPort)
        {
            return (AT_RESULT)_clientObject->ConnectToService(ucClientSecurityID, uiConnectionTimeout, uwPort);
        }

        /// <summary>
        /// Dispose(true) calls this method and ignores its result, so the native code of the
        /// shutdown is seen only when a caller invokes it directly.
        /// </summary>
        public unsafe AT_RESULT AFSSShutdownClient()
        {
            return (AT_RESULT)_clientObject->ShutdownClient();
        }

        /// <summary>
        /// Payload and sensor lists go through ToNative, where a null managed list becomes a null
        /// native list. The template that the native call writes to its out record is not converted
        /// or handed back to the caller.
        /// </summary>
        public unsafe AT_RESULT ReqFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, AFSSPayloadList payloadList, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)] bool bRoaming, uint uiPriority)
        {
            TemplateRecord template;
            return (AT_RESULT)_clientObject->ReqFingerEnrollment((int)eWhichFinger, userID, ToNative(payloadList), ToNative(sensorList), true, out template);
        }

        /// <summary>
        /// afssTemplate is assigned from the native out record whatever AT_RESULT comes back. It is
        /// null whenever that record is null, so a caller should look at the result before using
        /// the template.
        /// </summary>
        public unsafe AT_RESULT ReqSelfStoreFingerEnrollment(eFingerIndex eWhichFinger, byte[] userID, out AFSSTemplate afssTemplate, AFSSPayloadList payloadList, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)] bool bStoreBoth, [MarshalAs(UnmanagedType.U1)] bool bRoaming, uint uiPriority)
        {
            TemplateRecord template;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqFingerEnrollment((int)eWhichFinger, userID, ToNative(payloadList), ToNative(sensorList), bStoreBoth, out template);
            afssTemplate = ToManaged(template);
            return result;
        }

        /// <summary>
        /// This shows the pattern of most request methods here: call the native client, then
        /// convert each out record. ToManaged and ToUserInfo both map null to null, so payload and
        /// userInfo can each be null after a call.
        /// </summary>
        public unsafe AT_RESULT ReqPayloadFromAuthentication(out AFSSPayload payload, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)] bool bListOnly, [MarshalAs(UnmanagedType.U1)] bool bRoamTemplates, uint uiPriority)
        {
            PayloadRecord nativePayload;
            TemplateRecord user;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqPayloadFromAuthentication(ToNative(templateList), userID, ToNative(sensorList), out nativePayload, out user);
            payload = ToManaged(nativePayload);
            userInfo = ToUserInfo(user);
            return result;
        }

        /// <summary>
        /// Only the UserID of userInfo reaches the native call. A null userInfo sends a null ID,
        /// which is what the short overloads pass.
        /// </summary>
        public unsafe AT_RESULT ReqPayloadFromCache(out AFSSPayload payload, AFSSUserInfo userInfo, AFSSSensorList sensorList, uint uiPriority)
        {
            PayloadRecord nativePayload;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqPayloadFromCache(userInfo == null ? null : userInfo.UserID, ToNative(sensorList), out nativePayload);
            payload = ToManaged(nativePayload);
            return result;
        }

        /// <summary>
        /// The raw image bytes are wrapped in an AFSSSensorImage. A null byte array gives a null
        /// bitmap rather than an empty image.
        /// </summary>
        public unsafe AT_RESULT RequestImage(out AFSSSensorImage bitmap, ImageType imageType, AFSSSensorList sensorList, byte[] encryptionKey, uint uiPriority)
        {
            byte[] image;
            AT_RESULT result = (AT_RESULT)_clientObject->RequestImage((int)imageType, ToNative(sensorList), encryptionKey, out image);
            bitmap = image == null ? null : new AFSSSensorImage(image);
            return result;
        }

        /// <summary>
        /// The user record and the template list are converted separately. A null native list gives
        /// a null AFSSTemplateList, while an empty native list gives an empty one.
        /// </summary>
        public unsafe AT_RESULT ReqIdentifyUser(out AFSSUserInfo userInfo, out AFSSTemplateList templateList, [MarshalAs(UnmanagedType.U1)] bool bListOnly, byte[] userID, AFSSSensorList sensorList, uint uiPriority)
        {
            TemplateRecord user;
            List<TemplateRecord> templates;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqIdentifyUser(userID, ToNative(sensorList), out user, out templates);
            userInfo = ToUserInfo(user);
            templateList = ToManaged(templates);
            return result;
        }

        public unsafe AT_RESULT InitializeSecurity(string ownerPassPhrase, string primarySensorSN, AFSSSensorList sensorList)
        {
            return (AT_RESULT)_clientObject->InitializeSecurity(ownerPassPhrase, primarySensorSN, ToNative(sensorList));
        }

        /// <summary>
        /// Only the first m_FARValueCount entries of M_FARValue are sent. For example, with a count
        /// of 3 and ten stored values, Take yields a three-element array. A count above the array
        /// length yields the whole array. A null configuration sends a null array and index 0.
        /// </summary>
        public unsafe AT_RESULT SetBiometricConfiguration(AFSSBiometricConfiguration biometricConfiguration, AFSSSensorList sensorList)
        {
            return (AT_RESULT)_clientObject->SetBiometricConfiguration(biometricConfiguration == null ? null : biometricConfiguration.M_FARValue.Take(biometricConfiguration.m_FARValueCount).ToArray(), biometricConfiguration == null ? (byte)0 : biometricConfiguration.m_CurrentFARIndex, ToNative(sensorList));
        }

        /// <summary>
        /// The native call reports the authenticated user through a TemplateRecord. ToUserInfo
        /// keeps only its user ID and finger.
        /// </summary>
        public unsafe AT_RESULT ReqTemplateDeleteWithAuthentication(eFingerIndex eWhichFinger, byte[] userID, out AFSSUserInfo userInfo)
        {
            TemplateRecord user;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqTemplateDeleteWithAuthentication((int)eWhichFinger, userID, out user);
            userInfo = ToUserInfo(user);
            return result;
        }

        /// <summary>
        /// templateList is declared ref but is only read here. The caller's reference is never
        /// replaced.
        /// </summary>
        public unsafe AT_RESULT ReqTemplateInsertWithAuthentication(ref AFSSTemplateList templateList, out AFSSUserInfo userInfo)
        {
            TemplateRecord user;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqTemplateInsertWithAuthentication(ToNative(templateList), out user);
            userInfo = ToUserInfo(user);
            return result;
        }

        /// <summary>
        /// The backup bytes are written by the native call straight into rBackupData, with no
        /// conversion.
        /// </summary>
        public unsafe AT_RESULT ReqTemplateBackupMigrating(string rcOwnerPassPhrase, string rcBackupPassPhrase, string rcSensorSN, out byte[] rBackupData, byte[] pUserID, AFSSSensorList sensorList)
        {
            return (AT_RESULT)_clientObject->ReqTemplateBackupMigrating(rcOwnerPassPhrase, rcBackupPassPhrase, rcSensorSN, pUserID, ToNative(sensorList), out rBackupData);
        }

        /// <summary>
        /// The restored templates are converted with the same null-to-null rule as ReqIdentifyUser.
        /// </summary>
        public unsafe AT_RESULT ReqTemplateRestoreMigrating(string rcOwnerPassPhrase, string rcBackupPassPhrase, string rcSensorSN, byte[] rBackupData, out AFSSTemplateList rTemplateList, AFSSSensorList sensorList)
        {
            List<TemplateRecord> templates;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqTemplateRestoreMigrating(rcOwnerPassPhrase, rcBackupPassPhrase, rcSensorSN, rBackupData, ToNative(sensorList), out templates);
            rTemplateList = ToManaged(templates);
            return result;
        }

        /// <summary>
        /// This overload forwards to ReqFullPayloadList with a null pass phrase, which selects the
        /// touch form.
        /// </summary>
        public AT_RESULT ReqFullPayloadListWithAuthentication(out AFSSPayloadList payloadList, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList, [MarshalAs(UnmanagedType.U1)] bool bListOnly, [MarshalAs(UnmanagedType.U1)] bool bRoamTemplates, uint uiPriority)
        {
            return ReqFullPayloadList(null, out payloadList, out userInfo, templateList, userID, sensorList);
        }

        /// <summary>
        /// The pass-phrase form sends no template list. It drops the user info that the shared
        /// helper returns, because this overload has no out parameter for it.
        /// </summary>
        public AT_RESULT ReqFullPayloadListWithPassPhrase(string ownerPassPhrase, byte[] userID, out AFSSPayloadList payloadList, AFSSSensorList sensorList)
        {
            AFSSUserInfo userInfo;
            return ReqFullPayloadList(ownerPassPhrase, out payloadList, out userInfo, null, userID, sensorList);
        }

        /// <summary>
        /// A null pass phrase and a null user ID are sent. The template list and user info come
        /// back from ReqPayloadUpdate.
        /// </summary>
        public AT_RESULT ReqPayloadUpdateWithAuthentication(AFSSPayloadList payloadList, out AFSSTemplateList templateList, out AFSSUserInfo userInfo)
        {
            return ReqPayloadUpdate(null, null, payloadList, out templateList, out userInfo);
        }

        public AT_RESULT ReqPayloadUpdateWithPassPhrase(string ownerPassPhrase, byte[] userID, AFSSPayloadList payloadList, out AFSSTemplateList templateList)
        {
            AFSSUserInfo userInfo;
            return ReqPayloadUpdate(ownerPassPhrase, userID, payloadList, out templateList, out userInfo);
        }

        /// <summary>
        /// The argument order changes here: this public method takes the payload IDs first, while
        /// ReqPayloadDelete takes the user ID before them.
        /// </summary>
        public AT_RESULT ReqPayloadDeleteWithAuthentication(byte[] payloadIDArray, byte[] userID, out AFSSTemplateList templateList, out AFSSUserInfo userInfo)
        {
            return ReqPayloadDelete(null, userID, payloadIDArray, out templateList, out userInfo);
        }

        /// <summary>
        /// clientIDList fills the same payload-ID slot of ReqPayloadDelete that payloadIDArray
        /// fills in the authentication form.
        /// </summary>
        public AT_RESULT ReqPayloadDeleteWithPassPhrase(string ownerPassPhrase, byte[] userID, byte[] clientIDList, out AFSSTemplateList templateList)
        {
            AFSSUserInfo userInfo;
            return ReqPayloadDelete(ownerPassPhrase, userID, clientIDList, out templateList, out userInfo);
        }

        public unsafe AT_RESULT GetPayloadSize(byte[] userID, byte ucClientID, out ushort ruwPayloadSize, AFSSSensorList sensorList)
        {
            return (AT_RESULT)_clientObject->GetPayloadSize(userID, ucClientID, ToNative(sensorList), out ruwPayloadSize);
        }

        public unsafe AT_RESULT GetTotalPayloadSpaceRemaining(byte[] userID, out ushort ruwPayloadSize, AFSSSensorList sensorList)
        {
            return (AT_RESULT)_clientObject->GetTotalPayloadSpaceRemaining(userID, ToNative(sensorList), out ruwPayloadSize);
        }

        /// <summary>
        /// Finger indices are sent as their int values. For example, a list holding two fingers
        /// becomes a two-element int array. A null list stays null.
        /// </summary>
        public unsafe AT_RESULT ReqBatchUpdateWithAuthentication(byte[] userID, AFSSPayloadList payloadList, AFSSFingerIndexList fingerIndexList, AFSSSensorList sensorList)
        {
            return (AT_RESULT)_clientObject->ReqBatchUpdateWithAuthentication(userID, ToNative(payloadList), fingerIndexList == null ? null : fingerIndexList.Select(f => (int)f).ToArray(), ToNative(sensorList));
        }

        public unsafe AT_RESULT GetSensorTemplates(out AFSSTemplateList sensorTemplates, byte[] poUserID, AFSSSensorList sensorList)
        {
            List<TemplateRecord> templates;
            AT_RESULT result = (AT_RESULT)_clientObject->GetSensorTemplates(poUserID, ToNative(sensorList), out templates);
            sensorTemplates = ToManaged(templates);
            return result;
        }

        // The pass-phrase and authentication forms of a payload request share one native request;
        // a null pass phrase asks for a touch.
        private unsafe AT_RESULT ReqFullPayloadList(string ownerPassPhrase, out AFSSPayloadList payloadList, out AFSSUserInfo userInfo, AFSSTemplateList templateList, byte[] userID, AFSSSensorList sensorList)
        {
            // payloadList is created only when the native list is non-null, so the
            // null-conditional AddRange skips the case where payloads is null. Each entry goes
            // through ToManaged(PayloadRecord), so sensor images come back as AFSSSensorImage
            // objects.
            List<PayloadRecord> payloads;
            TemplateRecord user;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqFullPayloadList(ownerPassPhrase, ToNative(templateList), userID, ToNative(sensorList), out payloads, out user);
            payloadList = payloads == null ? null : new AFSSPayloadList();
            payloadList?.AddRange(payloads.Select(ToManaged));
            userInfo = ToUserInfo(user);
            return result;
        }

        /// <summary>
        /// This helper is shared by both update forms. A null pass phrase and user ID come from the
        /// authentication overload, and real values come from the pass-phrase overload.
        /// </summary>
        private unsafe AT_RESULT ReqPayloadUpdate(string ownerPassPhrase, byte[] userID, AFSSPayloadList payloadList, out AFSSTemplateList templateList, out AFSSUserInfo userInfo)
        {
            List<TemplateRecord> templates;
            TemplateRecord user;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqPayloadUpdate(ownerPassPhrase, userID, ToNative(payloadList), out templates, out user);
            templateList = ToManaged(templates);
            userInfo = ToUserInfo(user);
            return result;
        }

        /// <summary>
        /// This helper is shared by both delete forms, and the same null-pass-phrase rule applies
        /// as for updates.
        /// </summary>
        private unsafe AT_RESULT ReqPayloadDelete(string ownerPassPhrase, byte[] userID, byte[] payloadIDs, out AFSSTemplateList templateList, out AFSSUserInfo userInfo)
        {
            List<TemplateRecord> templates;
            TemplateRecord user;
            AT_RESULT result = (AT_RESULT)_clientObject->ReqPayloadDelete(ownerPassPhrase, userID, payloadIDs, out templates, out user);
            templateList = ToManaged(templates);
            userInfo = ToUserInfo(user);
            return result;
        }

        /// <summary>
        /// The sensor IDs are copied into a new int array. A null list stays null, and every short
        /// overload passes null as its default.
        /// </summary>
        private static int[] ToNative(AFSSSensorList sensorList)
        {
            return sensorList == null ? null : sensorList.SensorList.ToArray();
        }

        /// <summary>
        /// Each payload becomes a PayloadRecord. A null PayloadData is replaced with an empty
        /// array, so no record carries a null data field. The type is cast to int, and the tag is
        /// copied unchanged.
        /// </summary>
        private static List<PayloadRecord> ToNative(AFSSPayloadList payloadList)
        {
            return payloadList == null ? null : payloadList.Select(p => new PayloadRecord { m_nType = (int)p.PayloadType, m_Tag = p.ClientPayloadTag, m_Data = p.PayloadData ?? new byte[0] }).ToList();
        }

        private static List<TemplateRecord> ToNative(AFSSTemplateList templateList)
        {
            // The template fields are copied one-to-one. Unlike payload data, a null TemplateData
            // stays null.
            return templateList == null ? null : templateList.Select(t => new TemplateRecord { m_Data = t.TemplateData, m_UserID = t.UserID, m_nFinger = (int)t.FingerIndex, m_unType = t.TemplateType }).ToList();
        }

        // Sensor images become AFSSSensorImage objects, as in Module1.ConvertPayload.
        private static AFSSPayload ToManaged(PayloadRecord payload)
        {
            // The native type is compared with PayloadType.SensorImage as an int. Image records
            // keep only their data and drop m_Tag. Any other value is cast to ePayloadType without
            // a range check.
            return payload == null ? null : payload.m_nType == (int)PayloadType.SensorImage ? new AFSSSensorImage(payload.m_Data) : new AFSSPayload((ePayloadType)payload.m_nType, payload.m_Data, payload.m_Tag);
        }

        private static AFSSTemplate ToManaged(TemplateRecord template)
        {
            return template == null ? null : new AFSSTemplate(template.m_Data, template.m_UserID, (eFingerIndex)template.m_nFinger, template.m_unType);
        }

        private static AFSSTemplateList ToManaged(List<TemplateRecord> templates)
        {
            // Null versus empty is kept apart. A null native list gives null, while a list of zero
            // records gives an empty AFSSTemplateList.
            AFSSTemplateList templateList = templates == null ? null : new AFSSTemplateList();
            templateList?.AddRange(templates.Select(ToManaged));
            return templateList;
        }

        private static AFSSUserInfo ToUserInfo(TemplateRecord user)
        {
            // Only m_UserID and m_nFinger are used. The record's template data and type are not
            // used.
            return user == null ? null : new AFSSUserInfo(user.m_UserID, (eFingerIndex)user.m_nFinger);
        }
    }
}
