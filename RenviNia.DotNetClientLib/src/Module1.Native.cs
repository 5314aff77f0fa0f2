// The members of Module1 that its own code calls and no file holds: the runtime state of the
// mixed-mode image, its native functions (declared like the other natives of the image), and the
// four helpers on the conversion path, written out in managed code.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using ATL;
using RenviNia.AFSSClientLib;
using Managed = RenviNia.DotNetClientLib;
using std;

internal static partial class Module1
{
    /// <summary>
    /// Starts at uint.MaxValue. FixedAddressValueType keeps this static at one address for its
    /// whole lifetime, so a pointer taken to it stays valid; the same holds for each field below
    /// that carries the attribute.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __native_dllmain_reason = uint.MaxValue;

    [FixedAddressValueType]
    internal static uint __native_vcclrit_reason = uint.MaxValue;

    /// <summary>
    /// Has no initializer, so it starts at the enum's zero value, and unlike the fields around it,
    /// it is not pinned to a fixed address.
    /// </summary>
    internal static __enative_startup_state __native_startup_state;

    /// <summary>
    /// These four flags start false; each is kept at a fixed address like the reason fields above.
    /// </summary>
    [FixedAddressValueType]
    internal static bool InitializedPerProcess;

    [FixedAddressValueType]
    internal static bool InitializedNative;

    [FixedAddressValueType]
    internal static bool InitializedNativeFromCCTOR;

    [FixedAddressValueType]
    internal static bool Entered;

    internal static int DomainCount;

    /// <summary>
    /// Starts as null; it has the node type that FacNodeDestroy takes.
    /// </summary>
    internal static unsafe _Fac_node* FacHead;

    /// <summary>
    /// Each of these two points at a slot holding a pointer to a parameterless static void method,
    /// the same kind _atexit_m_appdomain takes; both start as null.
    /// </summary>
    internal static unsafe delegate*<void>* __onexitbegin_m;

    internal static unsafe delegate*<void>* __onexitend_m;

    internal static uint __exit_list_size;

    internal static bool CondenseWhiteSpace = true;

    /// <summary>
    /// Set to uint.MaxValue, the largest value a uint position or length can hold, so no position
    /// below it can compare equal to it.
    /// </summary>
    internal static uint TiXmlStringNpos = uint.MaxValue;

    /// <summary>
    /// Unmanaged marks the body as native code rather than IL, and PreserveSig keeps the signature
    /// exactly as written. SuppressUnmanagedCodeSecurity lets calls skip the code-access security
    /// stack walk. Every extern below is declared the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void _app_exit_callback();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void _exit_callback();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _atexit_m_appdomain(delegate*<void> p0);

    /// <summary>
    /// MarshalAs U1 makes the return a one-byte bool, with any nonzero byte read as true. Without
    /// it, the default four-byte BOOL marshalling would apply and could misread the upper bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool HasPerProcess();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool HasNative();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeCore(CrtImplementationDetails.LanguageSupport* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void InitializeDefaultDomain();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void UninitializeDefaultDomain();

    /// <summary>
    /// The lock object crosses the boundary as a managed object reference in both directions.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern object GetLockObject();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void SetLockObject(object p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void DestroyLockObject();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FacNodeDestroy(_Fac_node* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void AtlThrow(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ComPtrBaseConstruct(ComPtrBaseT* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ComPtrBaseUnknownConstruct(ComPtrBaseUnknown* p0, IUnknown* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ComPtrBaseUnknownDestroy(ComPtrBaseUnknown* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CStringDataRelease(CStringData* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GetDefaultStringManager();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SimpleStringConstruct(AnsiSimpleString* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SimpleStringFork(AnsiSimpleString* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SimpleStringReallocate(AnsiSimpleString* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SimpleStringSetLength(AnsiSimpleString* p0, int p1);

    /// <summary>
    /// The byte count is a uint, so no single call can cover more than uint.MaxValue bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RtlSecureZeroMemory(void* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFSSList* ListAssign(AFSSList* p0, AFSSList* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ListDestroy(AFSSList* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void PayloadDestroy(AFSSPayload* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void UserObjectBaseDestroy(AFSSUserObjectBase* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint TiXmlStringLength(TiXmlString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool TiXmlStringEmpty(TiXmlString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint TiXmlStringCapacity(TiXmlString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlStringReserve(TiXmlString* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* TiXmlStringFinish(TiXmlString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlStringSetSize(TiXmlString* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlStringQuit(TiXmlString* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe TiXmlString* TiXmlStringAssign(TiXmlString* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlStringInit(TiXmlString* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlNodeClear(TiXmlNode* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe TiXmlElement* TiXmlNodeFirstChildElementConst(TiXmlNode* p0);

    /// <summary>
    /// Overloads the declaration above with an extra sbyte* argument, and C# picks between the two
    /// by the number of arguments. The sbyte* points at 8-bit characters, not at a .NET string.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe TiXmlElement* TiXmlNodeFirstChildElementConst(TiXmlNode* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe TiXmlElement* TiXmlNodeNextSiblingElementConst(TiXmlNode* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe TiXmlElement* TiXmlNodeNextSiblingElementConst(TiXmlNode* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe TiXmlDocument* TiXmlNodeGetDocumentConst(TiXmlNode* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe TiXmlElement* TiXmlHandleToElement(TiXmlHandle* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlElementClearThis(TiXmlElement* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlElementCopyTo(TiXmlElement* p0, TiXmlElement* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlDocumentCopyTo(TiXmlDocument* p0, TiXmlDocument* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int TiXmlAttributeQueryIntValue(TiXmlAttribute* p0, int* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int TiXmlAttributeQueryDoubleValue(TiXmlAttribute* p0, double* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlAttributeDestroy(TiXmlAttribute* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void TiXmlAttributePrint(TiXmlAttribute* p0, _iobuf* p1, int p2, nint p3);

    /// <summary>
    /// The TiXmlEncoding enum is passed by value, and the result comes back as a one-byte bool. The
    /// sbyte* argument is a raw byte pointer, so a .NET string has to be turned into bytes before
    /// the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool TiXmlDocumentLoadFile(TiXmlDocument* p0, sbyte* p1, TiXmlEncoding p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool TiXmlDocumentSaveFile(TiXmlDocument* p0, sbyte* p1);

    /// <summary>
    /// Builds a native data buffer (data pointer at 4, size at 8, type at 12) holding a copy of the
    /// bytes. An empty or null array gives null, or an empty buffer when alwaysCreate is true.
    /// </summary>
    internal static unsafe AFSSBuffer* ConvertString(byte[] buffer, [MarshalAs(UnmanagedType.U1)] bool alwaysCreate)
    {
        // Stays null when the condition below fails, which is what callers get for a null or empty
        // array with alwaysCreate false.
        AFSSBuffer* result = null;
        // Example cases: {1,2,3} with false builds a full buffer; null or an empty array with true
        // builds an empty buffer; null or an empty array with false skips straight to the return.
        if ((buffer != null && buffer.Length != 0) || alwaysCreate)
        {
            // Allocates a 16-byte header with Marshal.AllocHGlobal. The three stores after it set
            // the data pointer, size and type to the empty state, so an empty buffer reads as null
            // data, size 0 and type 0.
            result = (AFSSBuffer*)Marshal.AllocHGlobal(16).ToPointer();
            *((void**)((nint)result + 4)) = null;
            *((int*)((nint)result + 8)) = 0;
            *((int*)((nint)result + 12)) = 0;
            // The array is checked again because alwaysCreate can bring a null or empty array this
            // far, and such a buffer must keep the empty values set above.
            if (buffer != null && buffer.Length != 0)
            {
                // This is a second AllocHGlobal block, separate from the header, so the managed
                // array can be collected or changed afterwards without affecting the native copy.
                // Each of the two blocks has to be freed on its own.
                IntPtr data = Marshal.AllocHGlobal(buffer.Length);
                // Copies all buffer.Length bytes. For a 5-byte array, the header ends up with the
                // new block's address, size 5 and type 1.
                Marshal.Copy(buffer, 0, data, buffer.Length);
                *((void**)((nint)result + 4)) = data.ToPointer();
                *((int*)((nint)result + 8)) = buffer.Length;
                *((int*)((nint)result + 12)) = 1;
            }
        }
        // Returns either null, an empty header, or a header plus a data block, all in unmanaged
        // memory that the garbage collector never frees.
        return result;
    }

    /// <summary>
    /// Builds the managed descriptor from the layout given at SensorDescriptorGetType; the text
    /// buffers hold wide strings.
    /// </summary>
    internal static unsafe Managed.AFSSSensorDescriptor ConvertDescriptor(AFSSSensorDescriptor* descriptor)
    {
        // A local helper shared by all seven text fields, so that each buffer is converted the
        // same way.
        string Text(AFSSBuffer* buffer)
        {
            // A data size of 0 gives null rather than an empty string. Otherwise the characters
            // are copied into a new managed string up to the first null character, so the native
            // buffer is no longer referenced afterwards.
            return BufferGetDataSize(buffer) == 0u ? null : new string(BufferGetWideString(buffer));
        }
        // The driver version pointer is fetched once and reused for its four numbers and three
        // texts.
        AFSSDriverVersionInfo* driver = SensorDescriptorGetDriverVersion(descriptor);
        // Arguments are positional: major, minor, build and revision, then the three texts in
        // order. Swapping two arguments of the same type would still compile.
        Managed.AFSSDriverVersionInfo driverVersion = new Managed.AFSSDriverVersionInfo(DriverVersionInfoGetMajor(driver), DriverVersionInfoGetMinor(driver), DriverVersionInfoGetBuild(driver), DriverVersionInfoGetRevision(driver), Text(DriverVersionInfoGetText1(driver)), Text(DriverVersionInfoGetText2(driver)), Text(DriverVersionInfoGetText3(driver)));
        // Also positional: Text3 sits between Flag7 and Flag8, and the device version goes through
        // ConvertDeviceVersion rather than Text. Each text whose buffer has size 0 appears as null
        // in the managed descriptor.
        return new Managed.AFSSSensorDescriptor(SensorDescriptorGetIndex(descriptor), SensorDescriptorGetType(descriptor), Text(SensorDescriptorGetText1(descriptor)), Text(SensorDescriptorGetText2(descriptor)), Text(SensorDescriptorGetId(descriptor)), driverVersion, ConvertDeviceVersion(SensorDescriptorGetDeviceVersion(descriptor)), SensorDescriptorFlag1(descriptor), SensorDescriptorFlag2(descriptor), SensorDescriptorFlag3(descriptor), SensorDescriptorFlag4(descriptor), SensorDescriptorFlag5(descriptor), SensorDescriptorFlag6(descriptor), SensorDescriptorFlag7(descriptor), Text(SensorDescriptorGetText3(descriptor)), SensorDescriptorFlag8(descriptor), SensorDescriptorFlag9(descriptor));
    }

    /// <summary>
    /// Finger index list: array pointer at 4, count at 8.
    /// </summary>
    internal static unsafe FingerIndex FingerIndexListGetAt(AFSSFingerIndexList* A_0, uint index)
    {
        // Reads the array pointer stored at offset 4 of the native list; the count at offset 8 is
        // not read here.
        FingerIndex* list = *((FingerIndex**)((nint)A_0 + 4));
        // Indexing the raw pointer does no bounds check, so index must be below that count. For
        // example, index 2 returns the third FingerIndex.
        return list[index];
    }

    /// <summary>
    /// Biometric configuration: FAR value array pointer at 4.
    /// </summary>
    internal static unsafe uint BiometricConfigurationGetFARValue(AFSSBiometricConfiguration* A_0, byte index)
    {
        // Reads the FAR value array pointer stored at offset 4 of the native configuration.
        uint* values = *((uint**)((nint)A_0 + 4));
        // index is a byte, so it can be at most 255, and the raw pointer is not range-checked. For
        // example, index 3 reads the uint 12 bytes past the array's start.
        return values[index];
    }
}
