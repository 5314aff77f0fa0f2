// Example: a caller of the fingerprint-service client library. It enrolls a finger for a user,
// identifies the user from a touch, takes a sensor image and reads the user's payloads back.
using System;
using System.Text;
using RenviNia.DotNetClientLib;

/// <summary>
/// Enrolls the right index finger for a user id taken from the first argument, then identifies a
/// user from a touch, takes a sensor image and reads back the user's payloads, asking for a touch
/// before each step. The callback given to Startup prints every event through Describe, and each
/// request's result goes through Check, so the first step that does not return OK throws and ends
/// the run.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        // The id is UTF-16 bytes, and the later prints decode it with the same encoding.
        byte[] userID = Encoding.Unicode.GetBytes(args.Length > 0 ? args[0] : "alice");
        using (IAFSSClient client = new IAFSSClient())
        {
            client.Startup((sender, data, clientEvent) =>
            {
                Console.WriteLine("  event: " + Describe(clientEvent));
                return AT_RESULT.AT_RESULT_OK;
            });
            Check("connect", client.ConnectToService(1));

            AFSSPayloadList payloads = new AFSSPayloadList();
            // The note is UTF-8 encoded and is decoded the same way when the payloads are printed.
            payloads.Add(new AFSSPayload(ePayloadType.PayloadType_ApplicationPayload, Encoding.UTF8.GetBytes("note for " + Encoding.Unicode.GetString(userID)), 1));
            Console.WriteLine("Enrolling the right index finger: touch the sensor.");
            Check("enroll", client.ReqFingerEnrollment(eFingerIndex.FINGER_RIGHT_INDEX, userID, payloads));

            AFSSUserInfo userInfo;
            AFSSTemplateList templates;
            Console.WriteLine("Identifying: touch the sensor.");
            Check("identify", client.ReqIdentifyUser(out userInfo, out templates));
            Console.WriteLine("Identified " + Encoding.Unicode.GetString(userInfo.UserID) + ", " + userInfo.FingerIndex + ", " + templates.Count + " template(s) enrolled");

            AFSSSensorImage image;
            Console.WriteLine("Taking an image: touch the sensor.");
            Check("image", client.RequestImage(out image));
            // Width and height are the ints at offsets 4 and 8 of a device-independent bitmap
            // header, right after its 4-byte header size.
            Console.WriteLine("Image: " + BitConverter.ToInt32(image.PayloadData, 4) + "x" + BitConverter.ToInt32(image.PayloadData, 8) + " pixels, " + image.PayloadSize + " bytes");

            AFSSPayloadList stored;
            Console.WriteLine("Reading the payloads: touch the sensor.");
            // userInfo is reused here and now holds the user who authenticated for this read.
            Check("payloads", client.ReqFullPayloadListWithAuthentication(out stored, out userInfo));
            foreach (AFSSPayload payload in stored)
            {
                Console.WriteLine("Payload " + payload.ClientPayloadTag + ": " + Encoding.UTF8.GetString(payload.PayloadData));
            }
        }
        return 0;
    }

    private static string Describe(AFSSEvent clientEvent)
    {
        // The first type that matches decides which value is shown; an event of none of the four
        // types shows its EventType.
        AFSSPromptEvent prompt = clientEvent as AFSSPromptEvent;
        AFSSBiometricEvent biometric = clientEvent as AFSSBiometricEvent;
        AFSSServiceStatusEvent service = clientEvent as AFSSServiceStatusEvent;
        AFSSSensorStatusEvent sensor = clientEvent as AFSSSensorStatusEvent;
        return prompt != null ? prompt.OperationalPrompt.ToString()
            : biometric != null ? biometric.UsageFeedback.ToString()
            : service != null ? service.ServiceStatus.ToString()
            : sensor != null ? sensor.SensorStatus.ToString() : clientEvent.EventType.ToString();
    }

    private static void Check(string step, AT_RESULT result)
    {
        if (result != AT_RESULT.AT_RESULT_OK)
        {
            throw new InvalidOperationException(step + " failed: " + result);
        }
    }
}
