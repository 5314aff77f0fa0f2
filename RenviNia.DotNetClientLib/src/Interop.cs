// The missing half of the library's plumbing: the bridge to the native client (Interop), the holder
// structs that keep one native pointer each, and the managed objects that Module1 builds.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Native = RenviNia.AFSSClientLib;

namespace RenviNia.DotNetClientLib
{
    /// <summary>
    /// Entry points of the native client and the sensor-event conversion.
    /// </summary>
    internal static class Interop
    {
        internal static unsafe Native.IAFSSClient* UnmanagedGetClient()
        {
            return Native.IAFSSClient.GetClient();
        }

        /// <summary>
        /// Builds the managed event that matches the native event's type; types without a managed
        /// class of their own become a plain AFSSEvent.
        /// </summary>
        internal static unsafe AFSSEvent ConvertEvent(Native.AFSSEvent* sourceEvent)
        {
            switch ((int)Module1.EventGetSensorEvent(sourceEvent))
            {
            case 1:
            case 2:
                return Module1.ConvertSensorDetectedEvent((Native.AFSSSensorDetectedEvent*)sourceEvent);
            case 9:
                return Module1.ConvertServiceStatusEvent((Native.AFSSServiceStatusEvent*)sourceEvent);
            case 10:
                return Module1.ConvertSensorStatusEvent((Native.AFSSSensorStatusEvent*)sourceEvent);
            case 11:
                return Module1.ConvertPromptEvent((Native.AFSSPromptEvent*)sourceEvent);
            case 12:
                return Module1.ConvertBiometricEvent((Native.AFSSBiometricEvent*)sourceEvent);
            default:
                return new AFSSEvent(Module1.EventGetSensorId(sourceEvent), (eSensorEvent)Module1.EventGetSensorEvent(sourceEvent), 0, (AT_RESULT)Module1.EventGetResult(sourceEvent));
            }
        }
    }

    // Each holder keeps one native object pointer at offset 0.
    internal unsafe struct BufferHolder { private Native.AFSSBuffer* m_pObject; }
    internal unsafe struct PayloadListHolder { private Native.AFSSPayloadList* m_pObject; }
    internal unsafe struct SensorListHolder { private Native.AFSSSensorList* m_pObject; }
    internal unsafe struct TemplateListHolder { private Native.AFSSTemplateList* m_pObject; }
    internal unsafe struct UserInfoHolder { private Native.AFSSUserInfo* m_pObject; }
    internal unsafe struct PolicySettingsHolder { private Native.AFSSPolicySettings* m_pObject; }
    internal unsafe struct CloneBlobHolder { private Native.AFSSCloneBlob* m_pObject; }
    internal unsafe struct FingerIndexListHolder { private Native.AFSSFingerIndexList* m_pObject; }
    internal unsafe struct TemplateHolder { private Native.AFSSTemplate* m_pObject; }

    /// <summary>
    /// The user and finger that a request matched.
    /// </summary>
    public class AFSSUserInfo : AFSSUserObjectBase
    {
        protected byte[] m_UserID;
        protected eFingerIndex m_FingerIndex;

        public AFSSUserInfo(byte[] userID, eFingerIndex fingerIndex)
        {
            m_UserID = userID;
            m_FingerIndex = fingerIndex;
        }

        public byte[] UserID { get { return m_UserID; } }
        public eFingerIndex FingerIndex { get { return m_FingerIndex; } }
    }

    /// <summary>
    /// A sensor image: a bitmap header, a 1024-byte palette and the pixel rows.
    /// </summary>
    public class AFSSSensorImage : AFSSPayload
    {
        public AFSSSensorImage(byte[] imageData) : base(ePayloadType.PayloadType_DisplayImage, imageData, 0)
        {
        }
    }

    public class AFSSCloneBlob : AFSSPayload
    {
        public AFSSCloneBlob(byte[] blobData) : base(ePayloadType.PayloadType_CloneBlob, blobData, 0)
        {
        }
    }

    /// <summary>
    /// The false-accept-rate values a sensor offers and which one is in use.
    /// </summary>
    public class AFSSBiometricConfiguration : AFSSUserObjectBase
    {
        public List<uint> M_FARValue;
        public byte m_FARValueCount;
        public byte m_DefaultFARIndex;
        public byte m_CurrentFARIndex;

        public AFSSBiometricConfiguration()
        {
            M_FARValue = new List<uint>();
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public class BITMAPINFOHEADER
    {
        public uint biSize;
        public int biWidth;
        public int biHeight;
        public ushort biPlanes;
        public ushort biBitCount;
        public uint biCompression;
        public uint biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public uint biClrUsed;
        public uint biClrImportant;
    }
}

namespace CrtImplementationDetails
{
    /// <summary>
    /// Marks this module, whose metadata tokens Module1.ResolveMethod resolves.
    /// </summary>
    internal class ThisModule
    {
    }
}
