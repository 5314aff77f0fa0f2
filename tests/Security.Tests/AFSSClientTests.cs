// Part 001: each job of the fingerprint-service client library, through IAFSSClient as a caller
// uses it, with the service stand-in answering from touches of the stand-in sensor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenviNia.DotNetClientLib;
using Xunit;

namespace Security.Tests
{
    public class AFSSClientTests : IDisposable
    {
        /// <summary>
        /// The owner pass phrase that InitializeSecurity sets; the pass-phrase requests and the
        /// backup present it later, and a wrong phrase gets AT_RESULT_INVALID_PASS_PHRASE from the
        /// backup.
        /// </summary>
        private const string OWNER = "owner-pass";
        /// <summary>
        /// Every event the Startup callback receives, in order of arrival; tests read it by
        /// position, so the first entries are those raised during the constructor.
        /// </summary>
        private readonly List<AFSSEvent> m_lstEvents = new List<AFSSEvent>();
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test has its own client,
        /// event list and user.
        /// </summary>
        private readonly IAFSSClient m_client = new IAFSSClient();
        /// <summary>
        /// A fresh user per instance, "user-" plus 32 hex digits, so that the fingers one test
        /// enrolls are never found by another test's SensorFingers or duplicate checks.
        /// </summary>
        private readonly string m_strUser = "user-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// The user id sent with requests: the UTF-16 bytes of m_strUser, two bytes per character,
        /// so "ab" would give 61 00 62 00.
        /// </summary>
        private readonly byte[] m_UserID;

        public AFSSClientTests()
        {
            m_UserID = Encoding.Unicode.GetBytes(m_strUser);
            // The sensor is marked connected before Startup, so the first event reports an
            // attached sensor.
            TestEnvironment.SetSensorSetting("Connected", "1");
            // The callback checks that it is called with this client and the "context" given to
            // Startup, records the event and answers OK.
            m_client.Startup((client, data, clientEvent) => { Assert.Same(m_client, client); Assert.Equal("context", data); m_lstEvents.Add(clientEvent); return AT_RESULT.AT_RESULT_OK; }, "context");
            // Every test body starts with a connected client; a failure here fails the test before
            // its body runs.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.ConnectToService(1));
        }

        /// <summary>
        /// xUnit calls Dispose after each test, because the class implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            m_client.Dispose();
        }

        // Runs a request while the given word is touched on the sensor.
        private static AT_RESULT Touch(string word, Func<AT_RESULT> request)
        {
            // The word is set up before request() runs, because request() does not return until
            // its work is done, so nothing could be set while it waits.
            TestEnvironment.TouchWhenWaiting(word);
            return request();
        }

        private string Word(string finger)
        {
            // Prints are named by user and finger, such as user-…-FINGER_LEFT_INDEX; the tests
            // rely on the same word matching its enrolled print and on a different word not
            // matching.
            return m_strUser + "-" + finger;
        }

        private void Enroll(eFingerIndex finger, AFSSPayloadList payloads = null)
        {
            // The touched word uses the finger's enum name, so a later Touch(Word("FINGER_…"))
            // with the same name authenticates as this finger.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word(finger.ToString()), () => m_client.ReqFingerEnrollment(finger, m_UserID, payloads)));
        }

        private eFingerIndex[] SensorFingers()
        {
            AFSSTemplateList templates;
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.GetSensorTemplates(out templates, m_UserID));
            // The fingers are sorted, so assertions compare arrays whatever order the templates
            // come in.
            return templates.Select(t => t.FingerIndex).OrderBy(f => f).ToArray();
        }

        private static AFSSPayloadList Payloads(params string[] texts)
        {
            AFSSPayloadList payloads = new AFSSPayloadList();
            // Tags count from 1 in argument order: Payloads("ein", "zwei", "drei") gets tags 1, 2
            // and 3, which the delete and size checks use.
            payloads.AddRange(texts.Select((text, i) => new AFSSPayload(ePayloadType.PayloadType_ApplicationPayload, Encoding.UTF8.GetBytes(text), (byte)(i + 1))));
            return payloads;
        }

        private static void InitializeSecurity(IAFSSClient client)
        {
            AT_RESULT result = client.InitializeSecurity(OWNER, "SN1");
            // ALREADY_INITIALIZED is accepted as well as OK, so the helper passes whether or not
            // security was set before this call.
            Assert.True(result == AT_RESULT.AT_RESULT_OK || result == AT_RESULT.AT_RESULT_SENSOR_ALREADY_INITIALIZED_FOR_SECURITY);
        }

        [Fact]
        public void StartupAndConnectDeliverSensorEventsThroughTheCallback()
        {
            // Entries 0 and 1 come from Startup and ConnectToService, since no other request has
            // run yet.
            Assert.Equal(eSensorStatus.SensorStatus_SensorAttached, Assert.IsType<AFSSSensorStatusEvent>(m_lstEvents[0]).SensorStatus);
            Assert.Equal(eServiceStatus.ServiceStatus_ServiceConnected, Assert.IsType<AFSSServiceStatusEvent>(m_lstEvents[1]).ServiceStatus);

            using (IAFSSClient other = new IAFSSClient())
            {
                AFSSTemplateList templates;
                // A client that was never started or connected refuses requests.
                Assert.Equal(AT_RESULT.AT_RESULT_CLIENT_NOT_CONNECTED_TO_SERVICE, other.GetSensorTemplates(out templates));
            }
        }

        [Fact]
        public void EnrollStoresTheTouchedFingerAndRefusesADuplicatePrint()
        {
            Enroll(eFingerIndex.FINGER_LEFT_INDEX);
            Assert.Equal(new[] { eFingerIndex.FINGER_LEFT_INDEX }, SensorFingers());
            Assert.Contains(m_lstEvents, e => e is AFSSBiometricEvent && ((AFSSBiometricEvent)e).UsageFeedback == eUsageFeedback.UsageFeedback_SampleGood);

            // The print already enrolled for the left index is refused as a duplicate, even when
            // it is offered as another finger.
            Assert.Equal(AT_RESULT.AT_RESULT_DUPLICATE_ENROLL_TEMPLATE, Touch(Word("FINGER_LEFT_INDEX"), () => m_client.ReqFingerEnrollment(eFingerIndex.FINGER_LEFT_THUMB, m_UserID)));
        }

        [Fact]
        public void SelfStoreEnrollmentReturnsTheTemplateAndInsertStoresIt()
        {
            AFSSTemplate template = null;
            // Self-store enrollment hands the template back without storing it, so the sensor list
            // stays empty until the insert.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("self"), () => m_client.ReqSelfStoreFingerEnrollment(eFingerIndex.FINGER_RIGHT_RING, m_UserID, out template)));
            Assert.Empty(SensorFingers());
            AFSSTemplate copy = new AFSSTemplate((byte[])template.TemplateData.Clone(), (byte[])m_UserID.Clone(), eFingerIndex.FINGER_RIGHT_RING, template.TemplateType);
            // The copy is built from cloned arrays, so Equals must compare by content and not by
            // reference.
            Assert.True(copy.Equals(template) && copy.IsSameUserAndFinger(template));

            AFSSTemplateList templates = new AFSSTemplateList { template };
            // The insert needs authentication, touched with the same word the template was
            // enrolled with.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("self"), () => m_client.ReqTemplateInsertWithAuthentication(ref templates)));
            Assert.Equal(new[] { eFingerIndex.FINGER_RIGHT_RING }, SensorFingers());
        }

        [Fact]
        public void AuthenticationGivesThePayloadThenTheCacheDoes()
        {
            Enroll(eFingerIndex.FINGER_RIGHT_INDEX, Payloads("secret"));
            AFSSPayload payload = null;
            AFSSUserInfo userInfo = null;
            // The cache is empty until an authentication succeeds.
            Assert.Equal(AT_RESULT.AT_RESULT_NO_CACHED_PAYLOAD, m_client.ReqPayloadFromCache(out payload));
            // A non-matching touch fails and leaves nothing cached.
            Assert.Equal(AT_RESULT.AT_RESULT_TEMPLATE_TO_TEMPLATE_MATCH_FAILED, Touch(Word("other"), () => m_client.ReqPayloadFromAuthentication(out payload, out userInfo, null, m_UserID)));

            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_RIGHT_INDEX"), () => m_client.ReqPayloadFromAuthentication(out payload, out userInfo, null, m_UserID)));
            Assert.Equal("secret", Encoding.UTF8.GetString(payload.PayloadData));
            Assert.Equal(eFingerIndex.FINGER_RIGHT_INDEX, userInfo.FingerIndex);
            // After the successful touch, the cache gives the same payload without another touch.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.ReqPayloadFromCache(out payload));
            Assert.Equal("secret", Encoding.UTF8.GetString(payload.PayloadData));
        }

        [Fact]
        public void IdentifyFindsTheUserWhoseFingerIsTouched()
        {
            Enroll(eFingerIndex.FINGER_LEFT_THUMB);
            Enroll(eFingerIndex.FINGER_RIGHT_THUMB);
            AFSSUserInfo userInfo = null;
            AFSSTemplateList templates = null;
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_RIGHT_THUMB"), () => m_client.ReqIdentifyUser(out userInfo, out templates)));
            Assert.Equal(m_UserID, userInfo.UserID);
            Assert.Equal(eFingerIndex.FINGER_RIGHT_THUMB, userInfo.FingerIndex);
            // Both fingers enrolled for this user come back with the identified user.
            Assert.Equal(2, templates.Count);
        }

        [Fact]
        public void RequestImageGivesABitmapOfTheTouch()
        {
            AFSSSensorImage image = null, other = null;
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch("image-a", () => m_client.RequestImage(out image)));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch("image-b", () => m_client.RequestImage(out other)));
            // 2088 bytes: a 40-byte BITMAPINFOHEADER, a 256-entry palette of 4 bytes each and one
            // byte per pixel of a 32 by 32 image; offset 14 of that header is biBitCount, here 8.
            Assert.Equal(40 + 1024 + 32 * 32, image.PayloadData.Length);
            Assert.Equal(8, BitConverter.ToUInt16(image.PayloadData, 14));
            // Different words give different images.
            Assert.NotEqual(image.PayloadData, other.PayloadData);
            Assert.Equal(AT_RESULT.AT_RESULT_FUNCTION_NOT_SUPPORTED, m_client.RequestImage(out image, ImageType.ImageType_NIST378));
        }

        [Fact]
        public void DeleteRemovesTheFingerOfTheAuthenticatedUser()
        {
            Enroll(eFingerIndex.FINGER_LEFT_RING);
            Enroll(eFingerIndex.FINGER_LEFT_PINKIE);
            // Touching the enrolled pinkie authenticates the user, and the ring finger is deleted
            // without being touched.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_LEFT_PINKIE"), () => m_client.ReqTemplateDeleteWithAuthentication(eFingerIndex.FINGER_LEFT_RING, m_UserID)));
            Assert.Equal(new[] { eFingerIndex.FINGER_LEFT_PINKIE }, SensorFingers());
        }

        [Fact]
        public void BackupRestoresTheTemplatesOnlyWithItsPassPhrase()
        {
            InitializeSecurity(m_client);
            // Once security is set, a second call with another phrase is refused, so OWNER stays
            // the phrase.
            Assert.Equal(AT_RESULT.AT_RESULT_SENSOR_ALREADY_INITIALIZED_FOR_SECURITY, m_client.InitializeSecurity("another", "SN1"));
            Enroll(eFingerIndex.FINGER_RIGHT_MIDDLE);
            byte[] backup;
            // The backup needs the owner phrase; "backup" is the phrase that protects the backup
            // buffer and that the restore asks for.
            Assert.Equal(AT_RESULT.AT_RESULT_INVALID_PASS_PHRASE, m_client.ReqTemplateBackupMigrating("wrong", "backup", "SN2", out backup, m_UserID));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.ReqTemplateBackupMigrating(OWNER, "backup", "SN2", out backup, m_UserID));
            // FINGER_ALL_FINGERS removes every finger of the authenticated user, as the empty list
            // below shows.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_RIGHT_MIDDLE"), () => m_client.ReqTemplateDeleteWithAuthentication(eFingerIndex.FINGER_ALL_FINGERS)));
            Assert.Empty(SensorFingers());

            AFSSTemplateList templates;
            // A restore with the wrong backup phrase is refused, and the right phrase brings the
            // right middle finger back.
            Assert.Equal(AT_RESULT.AT_RESULT_BUFFER_CORRUPT_INVALID_BACKUP_PASSPHRASE, m_client.ReqTemplateRestoreMigrating(OWNER, "guess", "SN2", backup, out templates));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.ReqTemplateRestoreMigrating(OWNER, "backup", "SN2", backup, out templates));
            Assert.Equal(new[] { eFingerIndex.FINGER_RIGHT_MIDDLE }, SensorFingers());
        }

        [Fact]
        public void PayloadsAreReadUpdatedAndDeleted()
        {
            InitializeSecurity(m_client);
            Enroll(eFingerIndex.FINGER_LEFT_MIDDLE, Payloads("one", "two"));
            AFSSPayloadList payloads = null;
            AFSSUserInfo userInfo = null;
            AFSSTemplateList templates = null;
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_LEFT_MIDDLE"), () => m_client.ReqFullPayloadListWithAuthentication(out payloads, out userInfo)));
            Assert.Equal(new[] { "one", "two" }, payloads.Select(p => Encoding.UTF8.GetString(p.PayloadData)));

            // Each update replaces the whole list: after ein, zwei and drei get tags 1 to 3,
            // deleting tags 1 and 3 leaves only zwei.
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_LEFT_MIDDLE"), () => m_client.ReqPayloadUpdateWithAuthentication(Payloads("uno"), out templates)));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.ReqPayloadUpdateWithPassPhrase(OWNER, m_UserID, Payloads("ein", "zwei", "drei")));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_LEFT_MIDDLE"), () => m_client.ReqPayloadDeleteWithAuthentication(new byte[] { 1 }, m_UserID)));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.ReqPayloadDeleteWithPassPhrase(OWNER, m_UserID, new byte[] { 3 }));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.ReqFullPayloadListWithPassPhrase(OWNER, m_UserID, out payloads));
            Assert.Equal(new[] { "zwei" }, payloads.Select(p => Encoding.UTF8.GetString(p.PayloadData)));

            ushort size, remaining;
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.GetPayloadSize(m_UserID, 2, out size));
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.GetTotalPayloadSpaceRemaining(m_UserID, out remaining));
            // zwei is 4 UTF-8 bytes, and the space left is 2048 - 4 = 2044, so the user has 2048
            // bytes of payload space in all.
            Assert.Equal(4, size);
            Assert.Equal(2048 - 4, remaining);
            // Tag 1 was deleted above, so no payload matches it.
            Assert.Equal(AT_RESULT.AT_RESULT_NO_MATCHED_PAYLOAD_TAG, m_client.GetPayloadSize(m_UserID, 1, out size));
            // A single 2049-byte payload exceeds the 2048 bytes and is refused.
            Assert.Equal(AT_RESULT.AT_RESULT_DATABASE_FULL, m_client.ReqPayloadUpdateWithPassPhrase(OWNER, m_UserID, Payloads(new string('x', 2049))));
        }

        [Fact]
        public void BatchUpdateAcceptsOnlyTheListedFingers()
        {
            Enroll(eFingerIndex.FINGER_RIGHT_PINKIE);
            AFSSFingerIndexList fingers = new AFSSFingerIndexList { eFingerIndex.FINGER_RIGHT_THUMB };
            // The list names only the right thumb, which is not enrolled, so the request fails
            // before any touch is set up.
            Assert.Equal(AT_RESULT.AT_RESULT_EMPTY_TEMPLATE_DATABASE, m_client.ReqBatchUpdateWithAuthentication(m_UserID, Payloads("a"), fingers));
            fingers.Add(eFingerIndex.FINGER_RIGHT_PINKIE);
            Assert.Equal(AT_RESULT.AT_RESULT_OK, Touch(Word("FINGER_RIGHT_PINKIE"), () => m_client.ReqBatchUpdateWithAuthentication(m_UserID, Payloads("batch"), fingers)));
            ushort size;
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.GetPayloadSize(m_UserID, 1, out size));
            // Tag 1 now holds "batch", which is 5 bytes.
            Assert.Equal(5, size);
        }

        [Fact]
        public void FarConfigurationMustNameOneOfItsValues()
        {
            // Index 1 picks 1000 of the three values; valid indexes are 0 to 2, so the index 3
            // below is past the end.
            AFSSBiometricConfiguration configuration = new AFSSBiometricConfiguration { M_FARValue = new List<uint> { 100, 1000, 10000 }, m_FARValueCount = 3, m_CurrentFARIndex = 1 };
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.SetBiometricConfiguration(configuration));
            configuration.m_CurrentFARIndex = 3;
            Assert.Equal(AT_RESULT.AT_RESULT_INVALID_FUNCTION_ARGUMENTS, m_client.SetBiometricConfiguration(configuration));
        }

        [Fact]
        public void ShutdownDisconnectsTheClient()
        {
            Assert.Equal(AT_RESULT.AT_RESULT_OK, m_client.AFSSShutdownClient());
            // The last event reports the disconnect, and requests afterwards are refused as for a
            // client that never connected.
            Assert.Equal(eServiceStatus.ServiceStatus_ServiceDisconnected, Assert.IsType<AFSSServiceStatusEvent>(m_lstEvents.Last()).ServiceStatus);
            AFSSTemplateList templates;
            Assert.Equal(AT_RESULT.AT_RESULT_CLIENT_NOT_CONNECTED_TO_SERVICE, m_client.GetSensorTemplates(out templates));
        }
    }
}
