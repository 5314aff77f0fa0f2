/*
 * Holds the runtime plumbing for this mixed-mode library and the helpers that read and write its
 * native structures. Startup and teardown run in a fixed order: Initialize counts the domain
 * before any work, stores a failure message for each stage in a GC-rooted string, and DomainUnload
 * or Cleanup undoes the count exactly once. Most native helpers reach fields by fixed byte offsets
 * with 4-byte pointers, and each GetSize constant matches the last offset used. The Convert
 * methods read those fields, copy native memory into fresh byte arrays, and build the matching
 * managed objects. Sensor images become Bitmaps from a header followed by a 1024-byte block and
 * the pixel rows; the rest are TinyXML string, node, handle and parsing helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using ATL;
using RenviNia.AFSSClientLib;
using Managed = RenviNia.DotNetClientLib;
using std;
#pragma warning disable 626

internal static partial class Module1
{
    /// <summary>
    /// Set to 1 by the first DomainUnload through Interlocked.Exchange, so later unload
    /// notifications for the same domain do nothing; ResetUninitialized puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int Uninitialized;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedVtablesState;

    [FixedAddressValueType]
    internal static bool IsDefaultDomain;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedNativeState;

    /// <summary>
    /// DomainUnload tears down only while this is nonzero, so an unload that arrives before
    /// initialization finished skips the exit callbacks.
    /// </summary>
    [FixedAddressValueType]
    internal static int Initialized;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedPerProcessState;

    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitializedPerAppDomainState;

    /// <summary>
    /// Capacity of the per-domain exit list in entries; _initatexit_app_domain sets it to 32, which
    /// fills the 128-byte block at 4 bytes per entry.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the per-domain exit list, stored in the form returned by _encode_pointer; when it
    /// equals __onexitend_app_domain the list is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// One past the last registered per-domain exit entry, also encoded; _initatexit_app_domain
    /// sets it equal to the start so a fresh list holds nothing.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw value of the GCHandle for the shared lock object, or null when no lock object exists;
    /// GetLockHandle turns it back into a GCHandle.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void *LockHandle;

    /// <summary>
    /// Number of outstanding EnsureLock or AddLockReference calls; when RemoveLockReference or
    /// ReleaseLock brings it to 0 the lock object is destroyed, and the next reference creates a
    /// new one.
    /// </summary>
    [FixedAddressValueType]
    internal static int LockReferenceCount;

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static unsafe extern void* _getFiberPtrId();

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_amsg_exit"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="Sleep"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    [DllImport("mscoree", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??0Exception@System@@QAE@PBDPAV01@@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void CreateException(string p0, Exception p1);

    [DllImport("mscoree", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??0Exception@System@@QAE@PBD@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void CreateException(string p0);

    [DllImport("mscoree", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??0Exception@System@@QAE@XZ"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void CreateException();

    /// <summary>
    /// Cleanup uses this to attach an exception raised during cleanup to the exception that caused
    /// the failed load.
    /// </summary>
    [DllImport("mscoree", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="?Add@Exception@System@@QAEXPAV12@@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void AddException(Exception p0, Exception p1);

    [DllImport("mscoree", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="?Add@AppDomain@System@@QAEXP6AXPAVObject@2@PAVEventArgs@2@@Z@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void AddDomainUnloadHandler(EventHandler p0);

    [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_cexit"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="terminate"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Decref@facet@locale@std@@QAEPAV123@XZ"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe locale.facet* FacetDecref(locale.facet* p0);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??4?$allocator@D@std@@QAEAAV01@ABV01@@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StringVal* CharAllocatorAssign(StringVal* p0, StringVal* p1);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Copy_from@_String_base@std@@ABEXABT12@I@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringBaseCopyFrom(StringVal* p0);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Myptr@_String_val@std@@QAEPADXZ"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* StringValMyptr(StringVal* p0);

    /// <summary>
    /// FacRegister allocates its 8-byte list nodes here, and FacNodeDelete returns them through
    /// delete.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??2@YAPAXI@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??3@YAXPAX@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    [DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??3@YAXPAX@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="?_lock@@YAXH@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void LockCrt(int p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="?_unlock@@YAXH@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void UnlockCrt(int p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??4exception@std@@QAEAAV01@ABV01@@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe exception* ExceptionAssign(exception* p0, exception* p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??1exception@std@@UAE@XZ"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionDestroy(exception* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="abort"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void abort();

    /// <summary>
    /// The exit-list start pointers are stored only in encoded form; code reading them must decode
    /// with _decode_pointer before use.
    /// </summary>
    [DllImport("KERNEL32.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_encode_pointer"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("kernel32.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_decode_pointer"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("kernel32.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_encoded_null"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="__FrameUnwindFilter"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??4domain_error@std@@QAEAAV01@ABV01@@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe DomainError* DomainErrorAssign(DomainError* p0, DomainError* p1);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?what@exception@std@@UBEPBDXZ"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* ExceptionWhat(exception* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="fclose"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fclose(_iobuf* p0);

    /// <summary>
    /// Returns the number of characters the formatted text needs, not counting the terminator;
    /// AnsiCStringFormatV sizes its buffer from it.
    /// </summary>
    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_vscprintf"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _vscprintf(sbyte* p0, sbyte* p1);

    [DllImport("KERNEL32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="DeleteCriticalSection"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="fseek"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fseek(_iobuf* p0, int p1, int p2);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="strtoul"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strtoul(sbyte* p0, sbyte** p1, int p2);

    [DllImport("OLEAUT32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="SysStringByteLen"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SysStringByteLen(char* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="_CxxThrowException"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="ftell"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ftell(_iobuf* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="fwrite"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="memcpy_s"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memcpy_s(void* p0, uint p1, void* p2, uint p3);

    [DllImport("KERNEL32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="GlobalFree"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GlobalFree(void* p0);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_purecall"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int _purecall();

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="vsprintf_s"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int vsprintf_s(sbyte* p0, uint p1, sbyte* p2, sbyte* p3);

    [DllImport("KERNEL32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="GlobalFlags"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GlobalFlags(void* p0);

    [DllImport("KERNEL32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="GlobalAlloc"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GlobalAlloc(uint p0, uint p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="atoi"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int atoi(sbyte* p0);

    /// <summary>
    /// Copies the given number of bytes into a new BSTR, so embedded zero bytes survive;
    /// CComBSTRCopyString relies on this with the byte length from SysStringByteLen.
    /// </summary>
    [DllImport("OLEAUT32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="SysAllocStringByteLen"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);

    [DllImport("OLEAUT32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="VariantCopy"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="strlen"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="calloc"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* calloc(uint p0, uint p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="free"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);

    [DllImport("KERNEL32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="InterlockedDecrement"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedDecrement(int* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="memcmp"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memcmp(void* p0, void* p1, uint p2);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="fread_s"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint fread_s(void* p0, uint p1, uint p2, uint p3, _iobuf* p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* StringAlloc(uint p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="memcpy"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memcpy(void* p0, void* p1, uint p2);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_wfopen_s"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _wfopen_s(_iobuf** p0, char* p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe IAFSSClient* UnmanagedGetClient();

    [DllImport("KERNEL32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="LoadLibraryW"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DllMain(HINSTANCE__* p0, uint p1, void* p2);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@PBD@Z"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe AnsiString* StdStringConstruct(AnsiString* p0, char* p1);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Tidy@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@IAEXXZ"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StdStringTidy(AnsiString* p0);

    [DllImport("MSVCP80.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* StdStringCStr(AnsiString* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="wcslen"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint wcslen(char* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="__RTDynamicCast"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="memmove"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memmove(void* p0, void* p1, uint p2);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="atof"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe double atof(sbyte* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="ferror"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ferror(_iobuf* p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="strcmp"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strcmp(sbyte* p0, sbyte* p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="fread"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="fopen_s"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fopen_s(_iobuf** p0, sbyte* p1, sbyte* p2);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_vsnprintf_s"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _vsnprintf_s(sbyte* p0, uint p1, uint p2, sbyte* p3, sbyte* p4);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="fputc"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fputc(int p0, _iobuf* p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="isalpha"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int isalpha(int p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="tolower"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int tolower(int p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="isalnum"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int isalnum(int p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="strchr"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strchr(sbyte* p0, int p1);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="isspace"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int isspace(int p0);

    [DllImport("MSVCR80.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="strncmp"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strncmp(sbyte* p0, sbyte* p1, uint p2);

    /// <summary>
    /// __native_dllmain_reason holds uint.MaxValue (every bit set) whenever no DllMain call is in
    /// progress, so any other value means the code is running inside DllMain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        bool result;
        int a;
        if (__native_dllmain_reason == 4294967295u)
        {
            a = 0;
        }
        else
        {
            a = 1;
        }
        result = a != 0;
        return result;
    }

    /// <summary>
    /// A reason value of 1 is treated as process attach.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        return __native_dllmain_reason == 1u;
    }

    /// <summary>
    /// A reason value of 0 is treated as process detach.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        return __native_dllmain_reason == 0u;
    }

    /// <summary>
    /// Same sentinel test as IsInDllMain, applied to __native_vcclrit_reason.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        bool result;
        int a;
        if (__native_vcclrit_reason == 4294967295u)
        {
            a = 0;
        }
        else
        {
            a = 1;
        }
        result = a != 0;
        return result;
    }

    /// <summary>
    /// Returns true outside DllMain, true inside the vcclrit path, and otherwise true only when the
    /// DllMain reason is neither attach (1) nor detach (0). Example: reason 2 with no vcclrit
    /// reason gives true; reason 1 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        bool result;
        int b;
        if (__native_dllmain_reason == 4294967295u)
        {
            b = 0;
        }
        else
        {
            b = 1;
        }
        if ((b == 0))
        {
            result = true;
        }
        else
        {
            int c;
            if (__native_vcclrit_reason == 4294967295u)
            {
                c = 0;
            }
            else
            {
                c = 1;
            }
            if ((c != 0))
            {
                result = true;
            }
            else
            {
                int a;
                if (__native_dllmain_reason == 1u)
                {
                    a = 1;
                }
                else
                {
                    a = 0;
                }
                if ((a == 0))
                {
                    bool detach;
                    if (__native_dllmain_reason == 0u)
                    {
                        detach = true;
                    }
                    else
                    {
                        detach = false;
                    }
                    result = !detach;
                }
                else
                {
                    result = false;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns 0 with no side effects; the KeepAlive call on a constant has no observable effect.
    /// Its signature matches the cookie callback shape of DoUninitialize.
    /// </summary>
    internal static unsafe int DoNothing(void* cookie)
    {
        GC.KeepAlive(2147483647);
        return 0;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is true when the per-process part exists but
    /// is not initialized, or when the native part exists, is not initialized and the native
    /// startup state is still uninitialized.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        bool result;
        int a;
        if (HasPerProcess() && !InitializedPerProcess || HasNative() && !InitializedNative && __native_startup_state == __enative_startup_state.__uninitialized)
        {
            a = 1;
        }
        else
        {
            a = 0;
        }
        result = a != 0;
        return result;
    }

    /// <summary>
    /// Teardown is needed exactly when Entered is set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        return Entered;
    }

    /// <summary>
    /// The Reset methods return single flags and progress states to zero or their default values;
    /// none of them runs any teardown.
    /// </summary>
    internal static void ResetInitialized()
    {
        Initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        Uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        IsDefaultDomain = false;
    }

    internal static void ResetInitializedPerProcessState()
    {
        InitializedPerProcessState = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetInitializedNativeState()
    {
        InitializedNativeState = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetInitializedPerAppDomainState()
    {
        InitializedPerAppDomainState = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetInitializedVtablesState()
    {
        InitializedVtablesState = default(CrtImplementationDetails.Progress.State);
    }

    /// <summary>
    /// The failure message goes into the GC root before the stage runs, so if
    /// InitializeDefaultDomain throws, the catch block in Initialize reports this stage's text
    /// through GcRootGet.
    /// </summary>
    internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* A_0)
    {
        GcRootAssign((GcRootString*)A_0, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
        return;
    }

    /// <summary>
    /// Replaces the stored failure message and then hooks DomainUnload to the domain unload events;
    /// if registration throws, this message is the one reported.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void InitializeUninitializer(CrtImplementationDetails.LanguageSupport* A_0)
    {
        GcRootAssign((GcRootString*)A_0, "The C++ module failed to load during registration for the unload events.\n");
        AddDomainUnloadHandler(DomainUnload);
        return;
    }

    /// <summary>
    /// Runs the callbacks registered on the per-domain exit list.
    /// </summary>
    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
        return;
    }

    /// <summary>
    /// Runs the process exit callbacks and clears the per-process flag. Only when native state was
    /// set up from the class constructor does it call _cexit and reset the native startup state to
    /// uninitialized, so a later load starts native setup from the beginning.
    /// </summary>
    internal static unsafe int DoUninitialize(void* cookie)
    {
        _exit_callback();
        InitializedPerProcess = false;
        if ((InitializedNativeFromCCTOR))
        {
            // _cexit runs the C runtime's exit processing without ending the process.
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            InitializedNativeFromCCTOR = false;
        }
        InitializedNative = false;
        return 0;
    }

    /// <summary>
    /// Runs at most once per domain: only the caller that swaps Uninitialized from 0 to 1 goes on,
    /// and only if Initialized is nonzero.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (Initialized != 0 && Interlocked.Exchange(ref Uninitialized, 1) == 0)
        {
            // The domain count is decremented before the callbacks run. Example with two loaded
            // domains: the first unload takes it from 2 to 1 and skips default-domain teardown;
            // the second takes it to 0 and runs it.
            bool rhs = Interlocked.Decrement(ref DomainCount) == 0;
            _app_exit_callback();
            if ((rhs))
            {
                UninitializeDefaultDomain();
            }
        }
        return;
    }

    /// <summary>
    /// Undoes the DomainCount increment of a failed Initialize, using the same last-domain rule as
    /// DomainUnload. If cleanup itself throws, that exception is attached to innerException and
    /// swallowed, so the original load failure stays the one reported.
    /// </summary>
    [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* A_0, Exception innerException)
    {
        try
        {
            bool rhs = Interlocked.Decrement(ref DomainCount) == 0;
            UninitializeAppDomain();
            if ((rhs))
            {
                UninitializeDefaultDomain();
            }
        }
        catch (Exception value) when (value is Exception)
        {
            AddException(innerException, value);
            return;
        }
        return;
    }

    /// <summary>
    /// Counts the domain first and then runs InitializeCore. Each stage writes its own message into
    /// the GC root, so the root always describes the most recent stage that started.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough]
    internal static unsafe void Initialize(CrtImplementationDetails.LanguageSupport* A_0)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Default message for a failure before any more specific stage message is written.
            GcRootAssign((GcRootString*)A_0, "The C++ module failed to load.\n");
            // The increment sits in the finally of an empty try inside a constrained region, so a
            // thread abort cannot land between incrementing DomainCount and setting flag; flag
            // then tells the catch block whether the increment must be undone.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref DomainCount);
                flag = true;
            }
            InitializeCore(A_0);
        }
        catch (Exception value) when (value is Exception)
        {
            // Cleanup runs only when the increment happened; otherwise the count would drop below
            // the number of loaded domains.
            if ((flag))
            {
                Cleanup(A_0, value);
            }
            // Passes the message from the stage that failed, together with the caught exception as
            // its inner exception, to CreateException.
            CreateException(GcRootGet((GcRootString*)A_0), value);
        }
        return;
    }

    /// <summary>
    /// The language-support block starts with a GC root slot; constructing it means allocating the
    /// handle that later stores the failure messages.
    /// </summary>
    internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* A_0)
    {
        GcRootConstruct((GcRootString*)A_0);
        return A_0;
    }

    /// <summary>
    /// Frees the GCHandle behind the block's first slot.
    /// </summary>
    internal static unsafe void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* A_0)
    {
        GcRootDestroy((GcRootString*)A_0);
        return;
    }

    /// <summary>
    /// Allocates a GCHandle with a null target and writes its raw value into the first
    /// pointer-sized slot of A_0; that slot is the only link from the native block to the managed
    /// string.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootConstruct(GcRootString* A_0)
    {
        nint ptr = (nint)GCHandle.Alloc(null);
        *((void**)A_0) = (void*)ptr;
        return A_0;
    }

    /// <summary>
    /// Reads the slot as a 4-byte value, matching the 4-byte pointer layout used throughout this
    /// file. It frees the handle and nulls the slot, so the block must not be used with the GcRoot
    /// methods afterwards until GcRootConstruct runs again.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void GcRootDestroy(GcRootString* A_0)
    {
        nint addr = new IntPtr(*(int *)A_0);
        GCHandle gCHandle = (GCHandle)addr;
        gCHandle.Free();
        *((void**)A_0) = (void*)null;
        return;
    }

    /// <summary>
    /// Retargets the existing handle rather than allocating a new one, so the value in the native
    /// slot never changes while messages are swapped.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootAssign(GcRootString* A_0, string value)
    {
        nint addr = new IntPtr(*(int *)A_0);
        GCHandle gCHandle = (GCHandle)addr;
        gCHandle.Target = value;
        return A_0;
    }

    /// <summary>
    /// Returns null if no string was ever assigned, because the handle starts with a null target.
    /// </summary>
    internal static unsafe string GcRootGet(GcRootString* A_0)
    {
        nint addr = new IntPtr(*(int *)A_0);
        GCHandle gCHandle = (GCHandle)addr;
        return (string)gCHandle.Target;
    }

    /// <summary>
    /// Returns A_0 unchanged; the type carries no state to copy.
    /// </summary>
    [SpecialName]
    internal static unsafe _Container_base_aux* ContainerBaseAuxAssign(_Container_base_aux* A_0, _Container_base_aux* rhs)
    {
        return A_0;
    }

    /// <summary>
    /// The exception object keeps its message string at byte offset 12; StringValMyptr returns that
    /// string's character pointer, which stays valid only while the exception object is alive.
    /// </summary>
    internal static unsafe sbyte* LogicErrorWhat(logic_error* A_0)
    {
        sbyte* result = StringValMyptr((StringVal*)((nint)A_0 + 12));
        return result;
    }

    /// <summary>
    /// Same layout as LogicErrorWhat: the message string sits 12 bytes into the object.
    /// </summary>
    internal static unsafe sbyte* RuntimeErrorWhat(runtime_error* A_0)
    {
        sbyte* result = StringValMyptr((StringVal*)((nint)A_0 + 12));
        return result;
    }

    /// <summary>
    /// A nonzero result from _atexit_m_appdomain means the function could not be registered, and
    /// the process is aborted at once.
    /// </summary>
    internal static unsafe void _AtModuleExit_m(delegate*<void> pf)
    {
        if (_atexit_m_appdomain(pf) != 0)
        {
            abort();
        }
        return;
    }

    /// <summary>
    /// A facet node is 8 bytes: the next node pointer at offset 0 and the facet pointer at offset
    /// 4.
    /// </summary>
    internal static unsafe _Fac_node* FacNodeConstruct(_Fac_node* A_0, _Fac_node* _Nextarg, locale.facet* _Facptrarg)
    {
        *((int*)A_0) = (int)_Nextarg;
        *((int*)((nint)A_0 + 4)) = (int)_Facptrarg;
        return A_0;
    }

    /// <summary>
    /// Frees every facet node registered by FacRegister under CRT lock 0. It is scheduled at module
    /// exit when the first node is pushed onto an empty list.
    /// </summary>
    internal static unsafe void _Fac_tidy_m()
    {
        bool flag = false;
        _Fac_node* ptr;
        int num = 0;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Taking the lock in the finally of an empty try keeps the acquisition and the
                // setting of flag together, so the outer finally unlocks only a lock that was
                // really taken.
                LockCrt(num);
                flag = true;
            }
            while (FacHead != null)
            {
                ptr = FacHead;
                // The head advances to the next node before the current node is freed, because the
                // next pointer lives inside the node being deleted.
                FacHead = (_Fac_node*)(*(int *)FacHead);
                FacNodeDelete(ptr, 1u);
            }
        }
        finally
        {
            if ((flag))
            {
                UnlockCrt(num);
            }
        }
        return;
    }

    /// <summary>
    /// Runs the node destructor, and frees the memory only when bit 0 of A_1 is set; _Fac_tidy_m
    /// passes 1 so each node is destroyed and released.
    /// </summary>
    internal static unsafe void* FacNodeDelete(_Fac_node* A_0, uint A_1)
    {
        FacNodeDestroy(A_0);
        if ((A_1 & 1u) != 0)
        {
            delete((void*)A_0);
        }
        return (void*)A_0;
    }

    /// <summary>
    /// Pushes a new 8-byte node for the facet onto the head of the global list. Whenever the list
    /// is empty at the time of the call, _Fac_tidy_m is scheduled for module exit first.
    /// </summary>
    internal static unsafe void FacRegister(locale.facet* A_0)
    {
        if (FacHead == null)
        {
            _AtModuleExit_m(&_Fac_tidy_m);
        }
        _Fac_node* ptr = (_Fac_node*)@new(8u);
        bool flag = false;
        _Fac_node* lhs;
        try
        {
            if (ptr != null)
            {
                *((int*)ptr) = (int)FacHead;
                *((int*)((nint)ptr + 4)) = (int)A_0;
                lhs = ptr;
                flag = true;
            }
            else
            {
                lhs = null;
                flag = true;
            }
        }
        finally
        {
            // The node is freed here only if the try block left before flag was set, so a node is
            // not lost when initialization throws.
            if (!(flag))
            {
                delete((void*)ptr);
            }
        }
        // The new node links to the previous head, so the list is last-in first-out.
        FacHead = lhs;
        return;
    }

    /// <summary>
    /// Returns A_0 unchanged; there is nothing to copy.
    /// </summary>
    [SpecialName]
    internal static unsafe EmptyBase* EmptyBaseAssign(EmptyBase* A_0, EmptyBase* rhs)
    {
        return A_0;
    }

    /// <summary>
    /// Returns the lock's GCHandle boxed as a ValueType, or null when LockHandle is null.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle()
    {
        if (LockHandle != null)
        {
            nint addr = new IntPtr(LockHandle);
            return (ValueType)GCHandle.FromIntPtr(addr);
        }
        return null;
    }

    /// <summary>
    /// LockHandle is set to null before SetLockObject stores the new object.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void InitializeLockObject(object value)
    {
        LockHandle = null;
        SetLockObject(value);
        return;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LockExists()
    {
        bool result;
        int a;
        if (GetLockObject() == null)
        {
            a = 0;
        }
        else
        {
            a = 1;
        }
        result = a != 0;
        return result;
    }

    /// <summary>
    /// Creates the lock object on the first reference, resetting the count to 0 first, then
    /// increments it; the first caller therefore leaves the count at 1.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void AddLockReference()
    {
        if (!LockExists())
        {
            object value = new object();
            LockHandle = null;
            SetLockObject(value);
            LockReferenceCount = 0;
        }
        LockReferenceCount = LockReferenceCount + 1;
        return;
    }

    /// <summary>
    /// When the count reaches 0 the lock object is destroyed; a later AddLockReference creates a
    /// fresh one.
    /// </summary>
    [DebuggerStepThrough]
    internal static void RemoveLockReference()
    {
        LockReferenceCount = LockReferenceCount - 1;
        if (LockReferenceCount == 0)
        {
            DestroyLockObject();
        }
        return;
    }

    /// <summary>
    /// Expects the lock object to exist; TryEnterLock is the variant that checks first.
    /// </summary>
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(GetLockObject());
        return;
    }

    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
        return;
    }

    /// <summary>
    /// Returns true only when the lock existed and was entered; a caller should call TryExitLock
    /// only after a true result, so that Enter and Exit stay paired.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (LockExists())
        {
            Monitor.Enter(GetLockObject());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Exits only when the lock object still exists, and reports whether it did.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (LockExists())
        {
            Monitor.Exit(GetLockObject());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds a reference, creating the lock if needed, and reports whether a lock object now exists;
    /// both exit-list initializers allocate only when this returns true.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureLock()
    {
        AddLockReference();
        return LockExists();
    }

    /// <summary>
    /// Same effect as RemoveLockReference: the count goes down by 1 and the lock object is
    /// destroyed at 0.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        LockReferenceCount = LockReferenceCount - 1;
        if (LockReferenceCount == 0)
        {
            DestroyLockObject();
        }
        return;
    }

    /// <summary>
    /// Sets up the process exit list: 128 bytes of unmanaged memory, start and end both at the
    /// encoded start (an empty list) and a capacity of 32 entries of 4 bytes. Returns 1 on success
    /// and 0 when no lock could be obtained.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (EnsureLock() == flag)
        {
            // Marshal.AllocHGlobal throws OutOfMemoryException on failure rather than returning
            // zero, so no null check follows.
            IntPtr hGlobal = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(hGlobal.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup as _initatexit_m for the per-domain list, but it returns 1 whether or not the
    /// lock was obtained.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag = true;
        if (EnsureLock() == flag)
        {
            IntPtr hGlobal = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(hGlobal.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle ThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The incoming function pointer value is really a metadata token of this module; it is
    /// resolved to a method handle and its native entry point is returned as a callable pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        var functionPointer = ThisModuleHandle().ResolveMethodHandle((int)methodToken).GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// Stores hr in the first 4 bytes, which is the whole exception object.
    /// </summary>
    internal static unsafe CAtlException* CAtlExceptionConstruct(CAtlException* A_0, int hr)
    {
        *((int*)A_0) = hr;
        return A_0;
    }

    /// <summary>
    /// Deletes the Win32 critical section that starts at A_0 and always reports 0.
    /// </summary>
    internal static unsafe int CriticalSectionTerm(CComCriticalSection* A_0)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)A_0);
        int result = 0;
        return result;
    }

    /// <summary>
    /// Builds the target from the interface pointer held in the source's first word.
    /// </summary>
    [SpecialName]
    internal static unsafe ComPtrT* ComPtrCopy(ComPtrT* A_0, ComPtrT* lp)
    {
        ComPtrBaseConstruct((ComPtrBaseT*)A_0, *((int*)lp));
        return A_0;
    }

    /// <summary>
    /// Builds the target from the IUnknown pointer held in the source's first word.
    /// </summary>
    [SpecialName]
    internal static unsafe ComQIPtrUnknown* ComQIPtrCopy(ComQIPtrUnknown* A_0, ComQIPtrUnknown* lp)
    {
        ComPtrUnknownConstruct((ComPtrUnknown*)A_0, *((IUnknown**)lp));
        return A_0;
    }

    internal static unsafe void ComPtrUnknownDestroy(ComPtrUnknown* A_0)
    {
        ComPtrBaseUnknownDestroy((ComPtrBaseUnknown*)A_0);
        return;
    }

    /// <summary>
    /// Copies the string into A_0. A null copy from a non-null source means the allocation failed
    /// and AtlThrow is raised; a null source gives a null copy without an error.
    /// </summary>
    [SpecialName]
    internal static unsafe CComBSTR* CComBSTRCopy(CComBSTR* A_0, CComBSTR* src)
    {
        *((int*)A_0) = (int)CComBSTRCopyString(src);
        if (!CComBSTRIsNull(src) && CComBSTRIsNull(A_0))
        {
            AtlThrow(-2147024882);
        }
        CComBSTR* result = A_0;
        return result;
    }

    /// <summary>
    /// Returns null for a null BSTR. A non-null BSTR is duplicated by byte length from
    /// SysStringByteLen, so embedded zero characters and odd byte counts survive the copy.
    /// </summary>
    internal static unsafe char* CComBSTRCopyString(CComBSTR* A_0)
    {
        char* result;
        if (CComBSTRIsNull(A_0))
        {
            result = null;
        }
        else if (*((int*)A_0) != 0)
        {
            result = SysAllocStringByteLen(*((sbyte**)A_0), SysStringByteLen(*((char**)A_0)));
        }
        else
        {
            result = SysAllocStringByteLen(null, 0u);
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CComBSTRIsNull(CComBSTR* A_0)
    {
        int num;
        if (*((sbyte**)A_0) == null)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    /// <summary>
    /// The type word (first 2 bytes) is zeroed first so VariantCopy, which clears the destination
    /// before copying, treats it as empty rather than acting on whatever bytes were there.
    /// </summary>
    [SpecialName]
    internal static unsafe CComVariant* CComVariantCopyConstruct(CComVariant* A_0, CComVariant* varSrc)
    {
        *((short*)A_0) = 0;
        CComVariantInternalCopy(A_0, (tagVARIANT*)varSrc);
        return A_0;
    }

    internal static unsafe int CComVariantCopy(CComVariant* A_0, tagVARIANT* pSrc)
    {
        int num = VariantCopy((tagVARIANT*)A_0, pSrc);
        return num;
    }

    /// <summary>
    /// On a negative result the variant is left holding type 10 with the failing code at offset 8,
    /// and then the error is thrown.
    /// </summary>
    internal static unsafe void CComVariantInternalCopy(CComVariant* A_0, tagVARIANT* pSrc)
    {
        int num = CComVariantCopy(A_0, pSrc);
        if (num < 0)
        {
            *((short*)A_0) = 10;
            *((int*)((nint)A_0 + 8)) = (int)num;
            AtlThrow(num);
        }
        return;
    }

    /// <summary>
    /// Moves ownership: the source is detached and left holding 0, and the handle is attached to
    /// the target, so only one CHandle owns it afterwards.
    /// </summary>
    [SpecialName]
    internal static unsafe CHandle* CHandleCopy(CHandle* A_0, CHandle* h)
    {
        *((int*)A_0) = 0;
        CHandleAttach(A_0, CHandleDetach(h));
        return A_0;
    }

    /// <summary>
    /// Overwrites the stored handle without closing the previous one.
    /// </summary>
    internal static unsafe void CHandleAttach(CHandle* A_0, void* h)
    {
        *((void**)A_0) = h;
        return;
    }

    /// <summary>
    /// Returns the handle and zeroes the field, so the CHandle no longer owns it.
    /// </summary>
    internal static unsafe void* CHandleDetach(CHandle* A_0)
    {
        void* result = *((void**)A_0);
        *((int*)A_0) = 0;
        return result;
    }

    internal static unsafe CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesConstruct(CAtlReleaseManagedClassFactories* A_0)
    {
        return A_0;
    }

    /// <summary>
    /// The second word is copied from key before CRegKeyDetach runs, because detaching zeroes both
    /// words of key; the key handle then moves to the target, leaving the source empty.
    /// </summary>
    [SpecialName]
    internal static unsafe CRegKey* CRegKeyCopy(CRegKey* A_0, CRegKey* key)
    {
        *((int*)A_0) = 0;
        *((int*)((nint)A_0 + 4)) = *((int*)((nint)key + 4));
        CRegKeyAttach(A_0, CRegKeyDetach(key));
        return A_0;
    }

    internal static unsafe HKEY__* CRegKeyDetach(CRegKey* A_0)
    {
        HKEY__* result = *((HKEY__**)A_0);
        *((int*)A_0) = 0;
        *((int*)((nint)A_0 + 4)) = 0;
        return result;
    }

    /// <summary>
    /// Stores the key handle and zeroes the second word, so a value copied there earlier, as
    /// CRegKeyCopy does, is cleared again.
    /// </summary>
    internal static unsafe void CRegKeyAttach(CRegKey* A_0, HKEY__* hKey)
    {
        *((HKEY__**)A_0) = hKey;
        *((int*)((nint)A_0 + 4)) = 0;
        return;
    }

    /// <summary>
    /// String characters start 16 bytes past the CStringData header; SimpleStringGetData subtracts
    /// the same 16 to get back from characters to header.
    /// </summary>
    internal static unsafe void* CStringDataData(CStringData* A_0)
    {
        void* result = (void*)((nint)A_0 + 16);
        return result;
    }

    /// <summary>
    /// The reference count is at offset 12; more than one reference means another string shares the
    /// buffer, and it must be forked before any write.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CStringDataIsShared(CStringData* A_0)
    {
        int num;
        if (*((int*)((nint)A_0 + 12)) > 1)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    /// <summary>
    /// Zeroes the rep pointer so TiXmlStringInit starts from no storage, sizes the new string to
    /// the source length, then copies exactly that many bytes.
    /// </summary>
    [SpecialName]
    internal static unsafe TiXmlString* TiXmlStringCopyConstruct(TiXmlString* A_0, TiXmlString* copy)
    {
        *((int*)A_0) = 0;
        TiXmlStringInit(A_0, TiXmlStringLength(copy));
        memcpy(TiXmlStringStart(A_0), TiXmlStringData(copy), TiXmlStringLength(A_0));
        return A_0;
    }

    /// <summary>
    /// Same as the copy constructor above, but the length comes from strlen, so the source must be
    /// zero-terminated.
    /// </summary>
    internal static unsafe TiXmlString* TiXmlStringCopyConstruct(TiXmlString* A_0, sbyte* copy)
    {
        *((int*)A_0) = 0;
        TiXmlStringInit(A_0, strlen(copy));
        memcpy(TiXmlStringStart(A_0), copy, TiXmlStringLength(A_0));
        return A_0;
    }

    internal static unsafe void TiXmlStringDestroy(TiXmlString* A_0)
    {
        TiXmlStringQuit(A_0);
        return;
    }

    /// <summary>
    /// Takes the length from strlen, so only the bytes before the first zero are assigned.
    /// </summary>
    internal static unsafe TiXmlString* TiXmlStringSet(TiXmlString* A_0, sbyte* copy)
    {
        TiXmlString* result = TiXmlStringAssign(A_0, copy, strlen(copy));
        return result;
    }

    /// <summary>
    /// Characters start 8 bytes past the rep pointer; CStr, Data and Start all return that same
    /// address.
    /// </summary>
    internal static unsafe sbyte* TiXmlStringCStr(TiXmlString* A_0)
    {
        sbyte* result = *((sbyte**)A_0) + 8;
        return result;
    }

    internal static unsafe sbyte* TiXmlStringData(TiXmlString* A_0)
    {
        sbyte* result = *((sbyte**)A_0) + 8;
        return result;
    }

    /// <summary>
    /// Initializes with size and capacity both equal to sz.
    /// </summary>
    internal static unsafe void TiXmlStringInit(TiXmlString* A_0, uint sz)
    {
        TiXmlStringInit(A_0, sz, sz);
        return;
    }

    internal static unsafe sbyte* TiXmlStringStart(TiXmlString* A_0)
    {
        sbyte* result = *((sbyte**)A_0) + 8;
        return result;
    }

    /// <summary>
    /// Default visitor callbacks: each one returns true, so a traversal goes on into and past every
    /// node kind unless a derived visitor says otherwise.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisitEnter(TiXmlVisitor* A_0, TiXmlDocument* A_1)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisitExit(TiXmlVisitor* A_0, TiXmlDocument* A_1)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisitEnter(TiXmlVisitor* A_0, TiXmlElement* A_1, TiXmlAttribute* A_2)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisitExit(TiXmlVisitor* A_0, TiXmlElement* A_1)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisit(TiXmlVisitor* A_0, TiXmlDeclaration* A_1)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisit(TiXmlVisitor* A_0, TiXmlText* A_1)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisit(TiXmlVisitor* A_0, TiXmlComment* A_1)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlVisitorVisit(TiXmlVisitor* A_0, TiXmlUnknown* A_1)
    {
        bool result = true;
        return result;
    }

    /// <summary>
    /// Non-const wrapper over the const lookup, returning the same element.
    /// </summary>
    internal static unsafe TiXmlElement* TiXmlNodeNextSiblingElement(TiXmlNode* A_0)
    {
        TiXmlElement* result = TiXmlNodeNextSiblingElementConst(A_0);
        return result;
    }

    /// <summary>
    /// The base node conversions to a specific kind always return null; the typed versions further
    /// down (for example TiXmlTextToText) return the node itself, so a non-null result identifies
    /// the node's kind.
    /// </summary>
    internal static unsafe TiXmlDocument* TiXmlNodeToDocumentConst(TiXmlNode* A_0)
    {
        TiXmlDocument* result = null;
        return result;
    }

    internal static unsafe TiXmlElement* TiXmlNodeToElementConst(TiXmlNode* A_0)
    {
        TiXmlElement* result = null;
        return result;
    }

    internal static unsafe TiXmlComment* TiXmlNodeToCommentConst(TiXmlNode* A_0)
    {
        TiXmlComment* result = null;
        return result;
    }

    internal static unsafe TiXmlUnknown* TiXmlNodeToUnknownConst(TiXmlNode* A_0)
    {
        TiXmlUnknown* result = null;
        return result;
    }

    internal static unsafe TiXmlText* TiXmlNodeToTextConst(TiXmlNode* A_0)
    {
        TiXmlText* result = null;
        return result;
    }

    internal static unsafe TiXmlDeclaration* TiXmlNodeToDeclarationConst(TiXmlNode* A_0)
    {
        TiXmlDeclaration* result = null;
        return result;
    }

    internal static unsafe TiXmlDocument* TiXmlNodeToDocument(TiXmlNode* A_0)
    {
        TiXmlDocument* result = null;
        return result;
    }

    internal static unsafe TiXmlElement* TiXmlNodeToElement(TiXmlNode* A_0)
    {
        TiXmlElement* result = null;
        return result;
    }

    internal static unsafe TiXmlComment* TiXmlNodeToComment(TiXmlNode* A_0)
    {
        TiXmlComment* result = null;
        return result;
    }

    internal static unsafe TiXmlUnknown* TiXmlNodeToUnknown(TiXmlNode* A_0)
    {
        TiXmlUnknown* result = null;
        return result;
    }

    internal static unsafe TiXmlText* TiXmlNodeToText(TiXmlNode* A_0)
    {
        TiXmlText* result = null;
        return result;
    }

    internal static unsafe TiXmlDeclaration* TiXmlNodeToDeclaration(TiXmlNode* A_0)
    {
        TiXmlDeclaration* result = null;
        return result;
    }

    /// <summary>
    /// A text node converts to itself.
    /// </summary>
    internal static unsafe TiXmlText* TiXmlTextToTextConst(TiXmlText* A_0)
    {
        TiXmlText* result = A_0;
        return result;
    }

    internal static unsafe TiXmlText* TiXmlTextToText(TiXmlText* A_0)
    {
        TiXmlText* result = A_0;
        return result;
    }

    internal static unsafe TiXmlUnknown* TiXmlUnknownToUnknownConst(TiXmlUnknown* A_0)
    {
        TiXmlUnknown* result = A_0;
        return result;
    }

    internal static unsafe TiXmlUnknown* TiXmlUnknownToUnknown(TiXmlUnknown* A_0)
    {
        TiXmlUnknown* result = A_0;
        return result;
    }

    /// <summary>
    /// Flag byte at offset 68 of the document.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlDocumentUseMicrosoftBOM(TiXmlDocument* A_0)
    {
        bool result = *((byte*)A_0 + 68) != 0;
        return result;
    }

    internal static unsafe TiXmlDocument* TiXmlDocumentToDocumentConst(TiXmlDocument* A_0)
    {
        TiXmlDocument* result = A_0;
        return result;
    }

    internal static unsafe TiXmlDocument* TiXmlDocumentToDocument(TiXmlDocument* A_0)
    {
        TiXmlDocument* result = A_0;
        return result;
    }

    /// <summary>
    /// A handle holds one node pointer at offset 0, which may be null; the handle navigation
    /// methods pass a null node on instead of failing.
    /// </summary>
    internal static unsafe TiXmlHandle* TiXmlHandleConstruct(TiXmlHandle* A_0, TiXmlNode* _node)
    {
        *((TiXmlNode**)A_0) = _node;
        return A_0;
    }

    [SpecialName]
    internal static unsafe TiXmlHandle* TiXmlHandleConstruct(TiXmlHandle* A_0, TiXmlHandle* @ref)
    {
        *((TiXmlNode**)A_0) = *((TiXmlNode**)@ref);
        return A_0;
    }

    internal static unsafe TiXmlElement* TiXmlHandleElement(TiXmlHandle* A_0)
    {
        TiXmlElement* result = TiXmlHandleToElement(A_0);
        return result;
    }

    /// <summary>
    /// The printer's output string sits 12 bytes into the printer.
    /// </summary>
    internal static unsafe sbyte* TiXmlPrinterCStr(TiXmlPrinter* A_0)
    {
        sbyte* result = TiXmlStringCStr((TiXmlString*)((nint)A_0 + 12));
        return result;
    }

    /// <summary>
    /// Allocates with GlobalAlloc using flags 64. GlobalAlloc returns null on failure, so the
    /// Buffer, Payload and SensorList setters check the result before copying.
    /// </summary>
    internal static unsafe void* AllocateMemory(uint size)
    {
        void* pMemory = GlobalAlloc(64u, size);
        return pMemory;
    }

    /// <summary>
    /// Frees the block unless GlobalFlags returns exactly 32768, in which case GlobalFree is not
    /// called.
    /// </summary>
    internal static unsafe void FreeMemory(void* pMemory)
    {
        uint result = GlobalFlags(pMemory);
        if (result != 32768u)
        {
            GlobalFree(pMemory);
        }
        return;
    }

    /// <summary>
    /// RtlSecureZeroMemory is not removed by optimization, so buffers and payloads are wiped before
    /// FreeMemory releases them.
    /// </summary>
    internal static unsafe void ClearMemory(void* pMemory, uint size)
    {
        RtlSecureZeroMemory(pMemory, size);
        return;
    }

    /// <summary>
    /// Copies nothing; the 4-byte base (see UserObjectBaseGetSize) is left as it is in the target.
    /// </summary>
    internal static unsafe AFSSUserObjectBase* UserObjectBaseAssign(AFSSUserObjectBase* A_0, AFSSUserObjectBase* rhs)
    {
        AFSSUserObjectBase* result = A_0;
        return result;
    }

    /// <summary>
    /// The GetSize methods return fixed byte sizes that match the accessor offsets, for example
    /// Event: a 4-byte base plus five ints at offsets 4 to 20, giving 24.
    /// </summary>
    internal static unsafe uint UserObjectBaseGetSize(AFSSUserObjectBase* A_0)
    {
        uint result = 4u;
        return result;
    }

    /// <summary>
    /// Objects of these types are placed in memory from AllocateMemory, so they must be released
    /// with UserObjectBaseDelete (FreeMemory), not with another allocator.
    /// </summary>
    internal static unsafe void* UserObjectBaseNew(uint size)
    {
        void* result = AllocateMemory(size);
        return result;
    }

    internal static unsafe void UserObjectBaseDelete(void* pMemory)
    {
        FreeMemory(pMemory);
        return;
    }

    /// <summary>
    /// Copies the five flag bytes at offsets 4 to 8 one by one; PolicySettingsGetSize reports 12
    /// because 9 used bytes round up to a multiple of 4.
    /// </summary>
    internal static unsafe AFSSPolicySettings* PolicySettingsAssign(AFSSPolicySettings* A_0, AFSSPolicySettings* rhs)
    {
        UserObjectBaseAssign((AFSSUserObjectBase*)A_0, (AFSSUserObjectBase*)rhs);
        *((byte*)A_0 + 4) = *((byte*)rhs + 4);
        *((byte*)A_0 + 5) = *((byte*)rhs + 5);
        *((byte*)A_0 + 6) = *((byte*)rhs + 6);
        *((byte*)A_0 + 7) = *((byte*)rhs + 7);
        *((byte*)A_0 + 8) = *((byte*)rhs + 8);
        AFSSPolicySettings* result = A_0;
        return result;
    }

    internal static unsafe uint PolicySettingsGetSize(AFSSPolicySettings* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe void PolicySettingsDestroy(AFSSPolicySettings* A_0)
    {
        UserObjectBaseDestroy((AFSSUserObjectBase*)A_0);
        return;
    }

    /// <summary>
    /// Layout: data pointer at 4, data size at 8, buffer type at 12. Assigning a buffer to itself
    /// has to be skipped, because BufferSetData clears A_0 first and would free the source bytes
    /// before copying them.
    /// </summary>
    internal static unsafe AFSSBuffer* BufferAssign(AFSSBuffer* A_0, AFSSBuffer* rhs)
    {
        if ((void*)A_0 != (void*)rhs)
        {
            UserObjectBaseAssign((AFSSUserObjectBase*)A_0, (AFSSUserObjectBase*)rhs);
            // BufferSetData clears the buffer and so resets the type to 0; the type is copied
            // afterwards for that reason.
            BufferSetData(A_0, *((void**)((nint)rhs + 4)), (uint)(*((int*)((nint)rhs + 8))));
            *((int*)((nint)A_0 + 12)) = *((int*)((nint)rhs + 12));
        }
        AFSSBuffer* result = A_0;
        return result;
    }

    internal static unsafe uint BufferGetSize(AFSSBuffer* A_0)
    {
        uint result = 16u;
        return result;
    }

    /// <summary>
    /// True only when both buffers hold data of the same size with identical bytes. Two empty
    /// buffers compare unequal, because a null data pointer fails the first checks.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool BufferEquals(AFSSBuffer* A_0, AFSSBuffer* rhs)
    {
        bool result = false;
        if (*((void**)((nint)A_0 + 4)) != null && *((void**)((nint)rhs + 4)) != null && *((int*)((nint)A_0 + 8)) == *((int*)((nint)rhs + 8)) && memcmp(*((void**)((nint)A_0 + 4)), *((void**)((nint)rhs + 4)), (uint)(*((int*)((nint)A_0 + 8)))) == 0)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Exact negation of BufferEquals, so two empty buffers count as not equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool BufferNotEquals(AFSSBuffer* A_0, AFSSBuffer* rhs)
    {
        int num;
        if (!BufferEquals(A_0, rhs))
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    internal static unsafe uint BufferGetDataSize(AFSSBuffer* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 8)));
        return result;
    }

    internal static unsafe void* BufferGetData(AFSSBuffer* A_0)
    {
        void* result = *((void**)((nint)A_0 + 4));
        return result;
    }

    /// <summary>
    /// Takes over data without copying it, and only for buffer types 0 to 3; any other type leaves
    /// the buffer untouched. After attaching, BufferClear will wipe and FreeMemory this pointer, so
    /// it must come from AllocateMemory.
    /// </summary>
    internal static unsafe void BufferAttach(AFSSBuffer* A_0, void* data, uint size, BufferType bufferType)
    {
        if (0 <= (int)bufferType && (int)bufferType <= 3)
        {
            BufferClear(A_0);
            *((void**)((nint)A_0 + 4)) = data;
            *((int*)((nint)A_0 + 8)) = (int)size;
            *((int*)((nint)A_0 + 12)) = (int)bufferType;
        }
        return;
    }

    /// <summary>
    /// Stores a private copy of data. Null data, a zero size or a failed allocation leave the
    /// buffer empty with size 0 and type 0.
    /// </summary>
    internal static unsafe void BufferSetData(AFSSBuffer* A_0, void* data, uint size)
    {
        BufferClear(A_0);
        if (data != null && size != 0u)
        {
            *((void**)((nint)A_0 + 4)) = AllocateMemory(size);
            if (*((void**)((nint)A_0 + 4)) != null)
            {
                memcpy(*((void**)((nint)A_0 + 4)), data, size);
                *((int*)((nint)A_0 + 8)) = (int)size;
            }
        }
        return;
    }

    /// <summary>
    /// Wipes and frees any data, then resets pointer, size and type, so the buffer is empty even
    /// when it held no data.
    /// </summary>
    internal static unsafe void BufferClear(AFSSBuffer* A_0)
    {
        if (*((void**)((nint)A_0 + 4)) != null)
        {
            ClearMemory(*((void**)((nint)A_0 + 4)), (uint)(*((int*)((nint)A_0 + 8))));
            FreeMemory(*((void**)((nint)A_0 + 4)));
        }
        *((void**)((nint)A_0 + 4)) = null;
        *((int*)((nint)A_0 + 8)) = 0;
        *((int*)((nint)A_0 + 12)) = 0;
        return;
    }

    /// <summary>
    /// Copies the five int fields at offsets 4 to 20 of the event: sensor id at 4, sensor event at
    /// 12 and result at 20, plus two other words.
    /// </summary>
    internal static unsafe AFSSEvent* EventAssign(AFSSEvent* A_0, AFSSEvent* rhs)
    {
        UserObjectBaseAssign((AFSSUserObjectBase*)A_0, (AFSSUserObjectBase*)rhs);
        *((int*)((nint)A_0 + 4)) = *((int*)((nint)rhs + 4));
        *((int*)((nint)A_0 + 8)) = *((int*)((nint)rhs + 8));
        *((int*)((nint)A_0 + 12)) = *((int*)((nint)rhs + 12));
        *((int*)((nint)A_0 + 16)) = *((int*)((nint)rhs + 16));
        *((int*)((nint)A_0 + 20)) = *((int*)((nint)rhs + 20));
        AFSSEvent* result = A_0;
        return result;
    }

    internal static unsafe uint EventGetSize(AFSSEvent* A_0)
    {
        uint result = 24u;
        return result;
    }

    internal static unsafe void EventDestroy(AFSSEvent* A_0)
    {
        UserObjectBaseDestroy((AFSSUserObjectBase*)A_0);
        return;
    }

    /// <summary>
    /// Copies the base event, then the prompt at 24 and the preemption cause at 28; 32 bytes in
    /// all.
    /// </summary>
    internal static unsafe AFSSPromptEvent* PromptEventAssign(AFSSPromptEvent* A_0, AFSSPromptEvent* rhs)
    {
        EventAssign((AFSSEvent*)A_0, (AFSSEvent*)rhs);
        *((int*)((nint)A_0 + 24)) = *((int*)((nint)rhs + 24));
        *((int*)((nint)A_0 + 28)) = *((int*)((nint)rhs + 28));
        AFSSPromptEvent* result = A_0;
        return result;
    }

    internal static unsafe uint PromptEventGetSize(AFSSPromptEvent* A_0)
    {
        uint result = 32u;
        return result;
    }

    internal static unsafe void PromptEventDestroy(AFSSPromptEvent* A_0)
    {
        EventDestroy((AFSSEvent*)A_0);
        return;
    }

    /// <summary>
    /// Copies the next pointer too, so the target links to the same successor as rhs instead of
    /// getting its own chain.
    /// </summary>
    internal static unsafe AFSSNode* NodeAssign(AFSSNode* A_0, AFSSNode* rhs)
    {
        UserObjectBaseAssign((AFSSUserObjectBase*)A_0, (AFSSUserObjectBase*)rhs);
        *((AFSSNode**)((nint)A_0 + 4)) = *((AFSSNode**)((nint)rhs + 4));
        AFSSNode* result = A_0;
        return result;
    }

    internal static unsafe void NodeSetNext(AFSSNode* A_0, AFSSNode* nextNode)
    {
        *((AFSSNode**)((nint)A_0 + 4)) = nextNode;
        return;
    }

    internal static unsafe AFSSNode* NodeGetNext(AFSSNode* A_0)
    {
        AFSSNode* result = *((AFSSNode**)((nint)A_0 + 4));
        return result;
    }

    internal static unsafe uint NodeGetSize(AFSSNode* A_0)
    {
        uint result = 8u;
        return result;
    }

    internal static unsafe void NodeDestroy(AFSSNode* A_0)
    {
        UserObjectBaseDestroy((AFSSUserObjectBase*)A_0);
        return;
    }

    /// <summary>
    /// Payload layout: type at 8, tag byte at 12, data pointer at 16, data size at 20.
    /// Self-assignment is skipped because PayloadClear would free the source data before it was
    /// copied.
    /// </summary>
    internal static unsafe AFSSPayload* PayloadAssign(AFSSPayload* A_0, AFSSPayload* rhs)
    {
        if ((void*)A_0 != (void*)rhs)
        {
            NodeAssign((AFSSNode*)A_0, (AFSSNode*)rhs);
            PayloadClear(A_0);
            PayloadSetData(A_0, *((void**)((nint)rhs + 16)), (uint)(*((int*)((nint)rhs + 20))));
            *((int*)((nint)A_0 + 8)) = *((int*)((nint)rhs + 8));
            *((byte*)((nint)A_0 + 12)) = *((byte*)((nint)rhs + 12));
        }
        AFSSPayload* result = A_0;
        return result;
    }

    /// <summary>
    /// Wipes and frees the data and resets pointer and size; the type and tag are left as they are.
    /// </summary>
    internal static unsafe void PayloadClear(AFSSPayload* A_0)
    {
        if (*((void**)((nint)A_0 + 16)) != null)
        {
            ClearMemory(*((void**)((nint)A_0 + 16)), (uint)(*((int*)((nint)A_0 + 20))));
            FreeMemory(*((void**)((nint)A_0 + 16)));
        }
        *((void**)((nint)A_0 + 16)) = null;
        *((int*)((nint)A_0 + 20)) = 0;
        return;
    }

    /// <summary>
    /// Returns true only when a non-empty copy was stored; null data, a zero size or a failed
    /// allocation return false and leave the payload empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PayloadSetData(AFSSPayload* A_0, void* data, uint size)
    {
        bool result = false;
        PayloadClear(A_0);
        if (data != null && size != 0u)
        {
            *((void**)((nint)A_0 + 16)) = AllocateMemory(size);
            if (*((void**)((nint)A_0 + 16)) != null)
            {
                memcpy(*((void**)((nint)A_0 + 16)), data, size);
                *((int*)((nint)A_0 + 20)) = (int)size;
                result = true;
            }
        }
        return result;
    }

    internal static unsafe uint PayloadGetSize(AFSSPayload* A_0)
    {
        uint result = 24u;
        return result;
    }

    internal static unsafe AFSSServiceStatusEvent* ServiceStatusEventAssign(AFSSServiceStatusEvent* A_0, AFSSServiceStatusEvent* rhs)
    {
        EventAssign((AFSSEvent*)A_0, (AFSSEvent*)rhs);
        *((int*)((nint)A_0 + 24)) = *((int*)((nint)rhs + 24));
        AFSSServiceStatusEvent* result = A_0;
        return result;
    }

    internal static unsafe uint ServiceStatusEventGetSize(AFSSServiceStatusEvent* A_0)
    {
        uint result = 28u;
        return result;
    }

    internal static unsafe void ServiceStatusEventDestroy(AFSSServiceStatusEvent* A_0)
    {
        EventDestroy((AFSSEvent*)A_0);
        return;
    }

    /// <summary>
    /// The list keeps its head node pointer at offset 4 and its node count at offset 8.
    /// </summary>
    internal static unsafe AFSSNode* ListGetHead(AFSSList* A_0)
    {
        AFSSNode* result = *((AFSSNode**)((nint)A_0 + 4));
        return result;
    }

    /// <summary>
    /// Walks to the last node, which takes time in proportion to the list length, then links node
    /// after it or makes it the head of an empty list. Example: with A then B, appending C walks to
    /// B, sets B's next to C, sets C's next to null and raises the count from 2 to 3.
    /// </summary>
    internal static unsafe void ListAppend(AFSSList* A_0, AFSSNode* node)
    {
        AFSSNode* ptr = *((AFSSNode**)((nint)A_0 + 4));
        while (ptr != null && NodeGetNext(ptr) != null)
        {
            ptr = NodeGetNext(ptr);
        }
        if (ptr != null)
        {
            NodeSetNext(ptr, node);
        }
        else
        {
            *((AFSSNode**)((nint)A_0 + 4)) = node;
        }
        // The appended node's next pointer is cleared, so a chain already hanging from node is cut
        // off rather than joined to the list.
        NodeSetNext(node, (AFSSNode *)null);
        *((int*)((nint)A_0 + 8)) = *((int*)((nint)A_0 + 8)) + 1;
        return;
    }

    internal static unsafe uint ListGetSize(AFSSList* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe AFSSPayloadList* PayloadListAssign(AFSSPayloadList* A_0, AFSSPayloadList* rhs)
    {
        ListAssign((AFSSList*)A_0, (AFSSList*)rhs);
        AFSSPayloadList* result = A_0;
        return result;
    }

    internal static unsafe uint PayloadListGetSize(AFSSPayloadList* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe void PayloadListDestroy(AFSSPayloadList* A_0)
    {
        ListDestroy((AFSSList*)A_0);
        return;
    }

    internal static unsafe uint BiometricEventGetSize(AFSSBiometricEvent* A_0)
    {
        uint result = 44u;
        return result;
    }

    /// <summary>
    /// Sensor entries are 4 bytes each and the count is at offset 8; example: 3 sensors copy 12
    /// bytes. If the allocation fails, the target stays empty with a count of 0.
    /// </summary>
    internal static unsafe AFSSSensorList* SensorListAssign(AFSSSensorList* A_0, AFSSSensorList* rhs)
    {
        if ((void*)A_0 != (void*)rhs)
        {
            UserObjectBaseAssign((AFSSUserObjectBase*)A_0, (AFSSUserObjectBase*)rhs);
            SensorListClear(A_0);
            if (*((int*)((nint)rhs + 8)) != 0)
            {
                uint num = (uint)(*((int*)((nint)rhs + 8)) * 4);
                *((void**)((nint)A_0 + 4)) = AllocateMemory(num);
                if (*((void**)((nint)A_0 + 4)) != null)
                {
                    memcpy(*((void**)((nint)A_0 + 4)), *((void**)((nint)rhs + 4)), num);
                    *((int*)((nint)A_0 + 8)) = *((int*)((nint)rhs + 8));
                }
            }
        }
        AFSSSensorList* result = A_0;
        return result;
    }

    /// <summary>
    /// Frees the entry array and resets pointer, count and the word at offset 12.
    /// </summary>
    internal static unsafe void SensorListClear(AFSSSensorList* A_0)
    {
        if (*((void**)((nint)A_0 + 4)) != null)
        {
            FreeMemory(*((void**)((nint)A_0 + 4)));
        }
        *((void**)((nint)A_0 + 4)) = null;
        *((int*)((nint)A_0 + 8)) = 0;
        *((int*)((nint)A_0 + 12)) = 0;
        return;
    }

    internal static unsafe uint SensorListGetSize(AFSSSensorList* A_0)
    {
        uint result = 16u;
        return result;
    }

    internal static unsafe uint DriverVersionInfoGetSize(AFSSDriverVersionInfo* A_0)
    {
        uint result = 68u;
        return result;
    }

    internal static unsafe AFSSDeviceVersionInfo* DeviceVersionInfoAssign(AFSSDeviceVersionInfo* A_0, AFSSDeviceVersionInfo* rhs)
    {
        UserObjectBaseAssign((AFSSUserObjectBase*)A_0, (AFSSUserObjectBase*)rhs);
        *((int*)((nint)A_0 + 4)) = *((int*)((nint)rhs + 4));
        *((int*)((nint)A_0 + 8)) = *((int*)((nint)rhs + 8));
        *((int*)((nint)A_0 + 12)) = *((int*)((nint)rhs + 12));
        AFSSDeviceVersionInfo* result = A_0;
        return result;
    }

    internal static unsafe uint DeviceVersionInfoGetSize(AFSSDeviceVersionInfo* A_0)
    {
        uint result = 16u;
        return result;
    }

    internal static unsafe void DeviceVersionInfoDestroy(AFSSDeviceVersionInfo* A_0)
    {
        UserObjectBaseDestroy((AFSSUserObjectBase*)A_0);
        return;
    }

    /// <summary>
    /// Two descriptors are equal when their id buffers at offset 16 match by BufferEquals, so two
    /// descriptors with empty ids compare unequal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorEquals(AFSSSensorDescriptor* A_0, AFSSSensorDescriptor* rhs)
    {
        bool result = BufferEquals((AFSSBuffer*)((nint)A_0 + 16), (AFSSBuffer*)((nint)rhs + 16));
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorNotEquals(AFSSSensorDescriptor* A_0, AFSSSensorDescriptor* rhs)
    {
        bool result = BufferNotEquals((AFSSBuffer*)((nint)A_0 + 16), (AFSSBuffer*)((nint)rhs + 16));
        return result;
    }

    internal static unsafe uint SensorDescriptorGetSize(AFSSSensorDescriptor* A_0)
    {
        uint result = 176u;
        return result;
    }

    internal static unsafe uint SensorDetectedEventGetSize(AFSSSensorDetectedEvent* A_0)
    {
        uint result = 200u;
        return result;
    }

    internal static unsafe AFSSSensorStatusEvent* SensorStatusEventAssign(AFSSSensorStatusEvent* A_0, AFSSSensorStatusEvent* rhs)
    {
        EventAssign((AFSSEvent*)A_0, (AFSSEvent*)rhs);
        *((int*)((nint)A_0 + 24)) = *((int*)((nint)rhs + 24));
        AFSSSensorStatusEvent* result = A_0;
        return result;
    }

    internal static unsafe uint SensorStatusEventGetSize(AFSSSensorStatusEvent* A_0)
    {
        uint result = 28u;
        return result;
    }

    internal static unsafe void SensorStatusEventDestroy(AFSSSensorStatusEvent* A_0)
    {
        EventDestroy((AFSSEvent*)A_0);
        return;
    }

    /// <summary>
    /// Template data pointer at offset 8, size at offset 12; both are reset even when nothing was
    /// allocated.
    /// </summary>
    internal static unsafe void TemplateClearData(AFSSTemplate* A_0)
    {
        if (*((void**)((nint)A_0 + 8)) != null)
        {
            FreeMemory(*((void**)((nint)A_0 + 8)));
        }
        *((void**)((nint)A_0 + 8)) = null;
        *((int*)((nint)A_0 + 12)) = 0;
        return;
    }

    internal static unsafe void TemplateSetData(AFSSTemplate* A_0, void* data, uint templateSize)
    {
        TemplateClearData(A_0);
        if (data != null && templateSize != 0u)
        {
            *((void**)((nint)A_0 + 8)) = AllocateMemory(templateSize);
            memcpy(*((void**)((nint)A_0 + 8)), data, templateSize);
            *((int*)((nint)A_0 + 12)) = (int)templateSize;
        }
        return;
    }

    internal static unsafe uint TemplateGetSize(AFSSTemplate* A_0)
    {
        uint result = 40u;
        return result;
    }

    /// <summary>
    /// Replaces the contents with a copy of rhs's indexes; assigning a list to itself is skipped
    /// because SetData clears before copying.
    /// </summary>
    internal static unsafe AFSSFingerIndexList* FingerIndexListAssign(AFSSFingerIndexList* A_0, AFSSFingerIndexList* rhs)
    {
        if ((void*)A_0 != (void*)rhs)
        {
            FingerIndexListSetData(A_0, *((FingerIndex**)((nint)rhs + 4)), (uint)(*((int*)((nint)rhs + 8))));
        }
        AFSSFingerIndexList* result = A_0;
        return result;
    }

    /// <summary>
    /// Frees the array only when both the pointer and the count are nonzero, and resets both fields
    /// in every case.
    /// </summary>
    internal static unsafe void FingerIndexListClear(AFSSFingerIndexList* A_0)
    {
        if (*((void**)((nint)A_0 + 4)) != null && *((int*)((nint)A_0 + 8)) != 0)
        {
            FreeMemory(*((void**)((nint)A_0 + 4)));
        }
        *((void**)((nint)A_0 + 4)) = null;
        *((int*)((nint)A_0 + 8)) = 0;
        return;
    }

    /// <summary>
    /// Each finger index takes 4 bytes; example: 3 indexes allocate and copy 12 bytes. A null list
    /// or a count of 0 leaves the list empty.
    /// </summary>
    internal static unsafe void FingerIndexListSetData(AFSSFingerIndexList* A_0, FingerIndex* fingerIndexList, uint listSize)
    {
        FingerIndexListClear(A_0);
        if (fingerIndexList != null && listSize != 0u)
        {
            *((void**)((nint)A_0 + 4)) = AllocateMemory(listSize * 4u);
            memcpy(*((void**)((nint)A_0 + 4)), fingerIndexList, listSize * 4u);
            *((int*)((nint)A_0 + 8)) = (int)listSize;
        }
        return;
    }

    internal static unsafe uint FingerIndexListGetSize(AFSSFingerIndexList* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe AFSSTemplateList* TemplateListAssign(AFSSTemplateList* A_0, AFSSTemplateList* rhs)
    {
        ListAssign((AFSSList*)A_0, (AFSSList*)rhs);
        AFSSTemplateList* result = A_0;
        return result;
    }

    internal static unsafe uint TemplateListGetSize(AFSSTemplateList* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe void TemplateListDestroy(AFSSTemplateList* A_0)
    {
        ListDestroy((AFSSList*)A_0);
        return;
    }

    /// <summary>
    /// A sensor image is a payload plus one extra int at offset 24, which gives 28 bytes.
    /// </summary>
    internal static unsafe AFSSSensorImage* SensorImageAssign(AFSSSensorImage* A_0, AFSSSensorImage* rhs)
    {
        PayloadAssign((AFSSPayload*)A_0, (AFSSPayload*)rhs);
        *((int*)((nint)A_0 + 24)) = *((int*)((nint)rhs + 24));
        AFSSSensorImage* result = A_0;
        return result;
    }

    internal static unsafe uint SensorImageGetSize(AFSSSensorImage* A_0)
    {
        uint result = 28u;
        return result;
    }

    internal static unsafe void SensorImageDestroy(AFSSSensorImage* A_0)
    {
        PayloadDestroy((AFSSPayload*)A_0);
        return;
    }

    internal static unsafe AFSSSensorDescriptorList* SensorDescriptorListAssign(AFSSSensorDescriptorList* A_0, AFSSSensorDescriptorList* rhs)
    {
        ListAssign((AFSSList*)A_0, (AFSSList*)rhs);
        AFSSSensorDescriptorList* result = A_0;
        return result;
    }

    internal static unsafe uint SensorDescriptorListGetSize(AFSSSensorDescriptorList* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe void SensorDescriptorListDestroy(AFSSSensorDescriptorList* A_0)
    {
        ListDestroy((AFSSList*)A_0);
        return;
    }

    internal static unsafe uint UserInfoGetSize(AFSSUserInfo* A_0)
    {
        uint result = 28u;
        return result;
    }

    internal static unsafe AFSSUserInfoList* UserInfoListAssign(AFSSUserInfoList* A_0, AFSSUserInfoList* rhs)
    {
        ListAssign((AFSSList*)A_0, (AFSSList*)rhs);
        AFSSUserInfoList* result = A_0;
        return result;
    }

    internal static unsafe uint UserInfoListGetSize(AFSSUserInfoList* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe void UserInfoListDestroy(AFSSUserInfoList* A_0)
    {
        ListDestroy((AFSSList*)A_0);
        return;
    }

    internal static unsafe AFSSCloneBlob* CloneBlobAssign(AFSSCloneBlob* A_0, AFSSCloneBlob* rhs)
    {
        PayloadAssign((AFSSPayload*)A_0, (AFSSPayload*)rhs);
        AFSSCloneBlob* result = A_0;
        return result;
    }

    internal static unsafe uint CloneBlobGetSize(AFSSCloneBlob* A_0)
    {
        uint result = 24u;
        return result;
    }

    internal static unsafe void CloneBlobDestroy(AFSSCloneBlob* A_0)
    {
        PayloadDestroy((AFSSPayload*)A_0);
        return;
    }

    internal static unsafe AFSSSoftwareVersionInfo* SoftwareVersionInfoAssign(AFSSSoftwareVersionInfo* A_0, AFSSSoftwareVersionInfo* rhs)
    {
        UserObjectBaseAssign((AFSSUserObjectBase*)A_0, (AFSSUserObjectBase*)rhs);
        *((int*)((nint)A_0 + 4)) = *((int*)((nint)rhs + 4));
        *((int*)((nint)A_0 + 8)) = *((int*)((nint)rhs + 8));
        *((int*)((nint)A_0 + 12)) = *((int*)((nint)rhs + 12));
        *((int*)((nint)A_0 + 16)) = *((int*)((nint)rhs + 16));
        AFSSSoftwareVersionInfo* result = A_0;
        return result;
    }

    internal static unsafe uint SoftwareVersionInfoGetSize(AFSSSoftwareVersionInfo* A_0)
    {
        uint result = 20u;
        return result;
    }

    internal static unsafe void SoftwareVersionInfoDestroy(AFSSSoftwareVersionInfo* A_0)
    {
        UserObjectBaseDestroy((AFSSUserObjectBase*)A_0);
        return;
    }

    internal static unsafe uint SoftwareVersionsGetSize(AFSSSoftwareVersions* A_0)
    {
        uint result = 64u;
        return result;
    }

    /// <summary>
    /// When the loaded flag at offset 4 is set, frees the caller's previous array, then allocates
    /// count times 36 bytes and copies the records. Example: 5 records make 180 bytes. The caller
    /// owns the new array and must release it with free. When not loaded, both outputs stay
    /// untouched and false is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LightshowCollectionGetLightshows(LightshowCollection* A_0, Lightshow** pLightshowArray, uint* lightshowCount)
    {
        if (*((byte*)((nint)A_0 + 4)) != 0)
        {
            uint num = (uint)(*((int*)((nint)A_0 + 12)) * 36);
            free(*((void**)pLightshowArray));
            *((void**)pLightshowArray) = calloc(1u, num);
            memcpy(*((void**)pLightshowArray), *((void**)((nint)A_0 + 8)), num);
            *((int*)lightshowCount) = *((int*)((nint)A_0 + 12));
        }
        bool result = *((byte*)((nint)A_0 + 4)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LightshowCollectionIsLoaded(LightshowCollection* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 4)) != 0;
        return result;
    }

    internal static unsafe ComPtrUnknown* ComPtrUnknownConstruct(ComPtrUnknown* A_0, IUnknown* lp)
    {
        ComPtrBaseUnknownConstruct((ComPtrBaseUnknown*)A_0, lp);
        return A_0;
    }

    /// <summary>
    /// Attaches the string to the default string manager before any use.
    /// </summary>
    internal static unsafe AnsiCString* AnsiCStringConstruct(AnsiCString* A_0)
    {
        SimpleStringConstruct((AnsiSimpleString*)A_0, GetDefaultStringManager());
        return A_0;
    }

    internal static unsafe void AnsiCStringDestroy(AnsiCString* A_0)
    {
        SimpleStringDestroy((AnsiSimpleString*)A_0);
        return;
    }

    internal static unsafe sbyte* SimpleStringGetString(AnsiSimpleString* A_0)
    {
        sbyte* result = *((sbyte**)A_0);
        return result;
    }

    /// <summary>
    /// Releases this string's reference on the shared data block, which may be shared with other
    /// strings.
    /// </summary>
    internal static unsafe void SimpleStringDestroy(AnsiSimpleString* A_0)
    {
        CStringData* tData = SimpleStringGetData(A_0);
        CStringDataRelease(tData);
        return;
    }

    internal static unsafe void SimpleStringAttach(AnsiSimpleString* A_0, CStringData* pData)
    {
        *((void**)A_0) = CStringDataData(pData);
        return;
    }

    /// <summary>
    /// Steps back 16 bytes from the character pointer to the CStringData header, mirroring
    /// CStringDataData.
    /// </summary>
    internal static unsafe CStringData* SimpleStringGetData(AnsiSimpleString* A_0)
    {
        CStringData* result = (CStringData*)(*((sbyte**)A_0) - 16);
        return result;
    }

    /// <summary>
    /// Measures the formatted length first, asks for a buffer of that many characters, formats into
    /// it with one extra slot for the terminator, then records the length. Example: format "%d"
    /// with 42 measures 2 and formats into 3 slots; a null format throws before any of this.
    /// </summary>
    internal static unsafe void AnsiCStringFormatV(AnsiCString* A_0, sbyte* pszFormat, sbyte* args)
    {
        if (pszFormat == null)
        {
            AtlThrow(-2147024809);
        }
        int num = StringTraitsGetFormattedLength(pszFormat, args);
        sbyte* buffer = SimpleStringGetBuffer((AnsiSimpleString*)A_0, num);
        StringTraitsFormat(buffer, (uint)(num + 1), pszFormat, args);
        SimpleStringReleaseBufferSetLength((AnsiSimpleString*)A_0, num);
        return;
    }

    /// <summary>
    /// May fork a shared buffer or grow a short one before returning the writable pointer.
    /// </summary>
    internal static unsafe sbyte* SimpleStringGetBuffer(AnsiSimpleString* A_0, int nMinBufferLength)
    {
        sbyte* result = SimpleStringPrepareWrite(A_0, nMinBufferLength);
        return result;
    }

    internal static unsafe void SimpleStringReleaseBufferSetLength(AnsiSimpleString* A_0, int nNewLength)
    {
        SimpleStringSetLength(A_0, nNewLength);
        return;
    }

    internal static unsafe int StringTraitsGetFormattedLength(sbyte* pszFormat, sbyte* args)
    {
        int num = _vscprintf(pszFormat, args);
        return num;
    }

    internal static unsafe int StringTraitsFormat(sbyte* pszBuffer, uint nlength, sbyte* pszFormat, sbyte* args)
    {
        int num = vsprintf_s(pszBuffer, nlength, pszFormat, args);
        return num;
    }

    /// <summary>
    /// The header holds the length at offset 4, the allocated length at 8 and the reference count
    /// at 12. 1 minus refs is negative when the buffer is shared, and allocated minus needed is
    /// negative when it is too short; OR-ing them is negative if either is. Example: refs 1,
    /// allocated 10, need 20 gives 0 | -10, so the slow path runs.
    /// </summary>
    internal static unsafe sbyte* SimpleStringPrepareWrite(AnsiSimpleString* A_0, int nLength)
    {
        CStringData* tData = SimpleStringGetData(A_0);
        sbyte* result;
        int num;
        int num2 = 1 - *((int*)((nint)tData + 12));
        num = *((int*)((nint)tData + 8)) - nLength;
        if ((num2 | num) < 0)
        {
            SimpleStringPrepareWrite2(A_0, nLength);
        }
        result = *((sbyte**)A_0);
        return result;
    }

    /// <summary>
    /// Never sizes below the current length. A shared buffer is forked; an unshared short buffer
    /// grows by doubling up to 1024 and by 1024 above that, but always to at least nLength.
    /// Examples: allocated 100, need 150 gives 200; allocated 2000, need 2100 gives 3024; allocated
    /// 100, need 500 gives 500.
    /// </summary>
    internal static unsafe void SimpleStringPrepareWrite2(AnsiSimpleString* A_0, int nLength)
    {
        int num;
        CStringData* tData = SimpleStringGetData(A_0);
        if (*((int*)((nint)tData + 4)) > nLength)
        {
            nLength = *((int*)((nint)tData + 4));
        }
        if (CStringDataIsShared(tData))
        {
            SimpleStringFork(A_0, nLength);
        }
        else if (*((int*)((nint)tData + 8)) < nLength)
        {
            num = *((int*)((nint)tData + 8));
            if (num > 1024)
            {
                num = num + 1024;
            }
            else
            {
                num = num * 2;
            }
            if (num < nLength)
            {
                num = nLength;
            }
            SimpleStringReallocate(A_0, num);
        }
        return;
    }

    /// <summary>
    /// memcpy_s refuses to write more than nDestLen bytes into the destination.
    /// </summary>
    internal static unsafe void SimpleStringCopyChars(sbyte* pchDest, uint nDestLen, sbyte* pchSrc, int nChars)
    {
        memcpy_s(pchDest, nDestLen, pchSrc, (uint)nChars);
        return;
    }

    internal static void SimpleStringThrowMemoryException()
    {
        AtlThrow(-2147024882);
        return;
    }

    /// <summary>
    /// Reads the data pointer as UTF-16 characters; this is meaningful only for a buffer filled by
    /// the wide-string BufferAssign, which stores the terminator too.
    /// </summary>
    internal static unsafe char* BufferGetWideString(AFSSBuffer* A_0)
    {
        char* result = *((char**)((nint)A_0 + 4));
        return result;
    }

    /// <summary>
    /// Typed views of the shared list head; they reinterpret the first node without checking its
    /// kind.
    /// </summary>
    internal static unsafe AFSSPayload* PayloadListGetHead(AFSSPayloadList* A_0)
    {
        AFSSPayload* result = (AFSSPayload*)ListGetHead((AFSSList*)A_0);
        return result;
    }

    internal static unsafe AFSSSensorDescriptor* SensorDescriptorListGetHead(AFSSSensorDescriptorList* A_0)
    {
        AFSSSensorDescriptor* result = (AFSSSensorDescriptor*)ListGetHead((AFSSList*)A_0);
        return result;
    }

    internal static unsafe AFSSUserInfo* UserInfoListGetHead(AFSSUserInfoList* A_0)
    {
        AFSSUserInfo* result = (AFSSUserInfo*)ListGetHead((AFSSList*)A_0);
        return result;
    }

    /// <summary>
    /// Status flags are single bytes at offsets 4 to 9 and the status code is an int at 12, which
    /// fills the 16 bytes reported by StatusGetSize.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StatusFlag1(AFSSStatus* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 4)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StatusFlag2(AFSSStatus* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 5)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StatusFlag3(AFSSStatus* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 6)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StatusFlag4(AFSSStatus* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 7)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StatusFlag5(AFSSStatus* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 8)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StatusFlag6(AFSSStatus* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 9)) != 0;
        return result;
    }

    internal static unsafe int StatusGetCode(AFSSStatus* A_0)
    {
        int result = *((int*)((nint)A_0 + 12));
        return result;
    }

    internal static unsafe uint StatusGetSize(AFSSStatus* A_0)
    {
        uint result = 16u;
        return result;
    }

    internal static unsafe void StatusDestroy(AFSSStatus* A_0)
    {
        UserObjectBaseDestroy((AFSSUserObjectBase*)A_0);
        return;
    }

    /// <summary>
    /// Indexes at or above the FAR value count (byte 8) are ignored, so the current index at byte
    /// 10 always stays within range. Example with 5 values: index 4 is stored, index 5 leaves the
    /// old value.
    /// </summary>
    internal static unsafe void BiometricConfigurationSetCurrentFARIndex(AFSSBiometricConfiguration* A_0, byte currentFARIndex)
    {
        if (currentFARIndex < *((byte*)((nint)A_0 + 8)))
        {
            *((byte*)((nint)A_0 + 10)) = currentFARIndex;
        }
        return;
    }

    internal static unsafe uint BiometricConfigurationGetSize(AFSSBiometricConfiguration* A_0)
    {
        uint result = 12u;
        return result;
    }

    internal static unsafe void BiometricConfigurationDestroy(AFSSBiometricConfiguration* A_0)
    {
        UserObjectBaseDestroy((AFSSUserObjectBase*)A_0);
        return;
    }

    /// <summary>
    /// Forwards the native event to the managed client's static dispatcher and returns its result
    /// unchanged.
    /// </summary>
    internal static unsafe AT_RESULT DispatchSensorEvent(void* data, AFSSEvent* clientEvent)
    {
        AT_RESULT result = Managed.IAFSSClient.DispatchSensorEvent(data, clientEvent);
        return result;
    }

    /// <summary>
    /// Each Holder type keeps one native pointer at offset 0: Construct stores it and Get reads it
    /// back, with no copy, release or other ownership step.
    /// </summary>
    internal static unsafe Managed.BufferHolder* BufferHolderConstruct(Managed.BufferHolder* A_0, AFSSBuffer* tempObject)
    {
        *((AFSSBuffer**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSBuffer* BufferHolderGet(Managed.BufferHolder* A_0)
    {
        AFSSBuffer* result = *((AFSSBuffer**)A_0);
        return result;
    }

    internal static unsafe Managed.PayloadListHolder* PayloadListHolderConstruct(Managed.PayloadListHolder* A_0, AFSSPayloadList* tempObject)
    {
        *((AFSSPayloadList**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSPayloadList* PayloadListHolderGet(Managed.PayloadListHolder* A_0)
    {
        AFSSPayloadList* result = *((AFSSPayloadList**)A_0);
        return result;
    }

    internal static unsafe Managed.SensorListHolder* SensorListHolderConstruct(Managed.SensorListHolder* A_0, AFSSSensorList* tempObject)
    {
        *((AFSSSensorList**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSSensorList* SensorListHolderGet(Managed.SensorListHolder* A_0)
    {
        AFSSSensorList* result = *((AFSSSensorList**)A_0);
        return result;
    }

    internal static unsafe Managed.TemplateListHolder* TemplateListHolderConstruct(Managed.TemplateListHolder* A_0, AFSSTemplateList* tempObject)
    {
        *((AFSSTemplateList**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSTemplateList* TemplateListHolderGet(Managed.TemplateListHolder* A_0)
    {
        AFSSTemplateList* result = *((AFSSTemplateList**)A_0);
        return result;
    }

    internal static unsafe Managed.UserInfoHolder* UserInfoHolderConstruct(Managed.UserInfoHolder* A_0, AFSSUserInfo* tempObject)
    {
        *((AFSSUserInfo**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSUserInfo* UserInfoHolderGet(Managed.UserInfoHolder* A_0)
    {
        AFSSUserInfo* result = *((AFSSUserInfo**)A_0);
        return result;
    }

    internal static unsafe Managed.PolicySettingsHolder* PolicySettingsHolderConstruct(Managed.PolicySettingsHolder* A_0, AFSSPolicySettings* tempObject)
    {
        *((AFSSPolicySettings**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSPolicySettings* PolicySettingsHolderGet(Managed.PolicySettingsHolder* A_0)
    {
        AFSSPolicySettings* result = *((AFSSPolicySettings**)A_0);
        return result;
    }

    internal static unsafe Managed.CloneBlobHolder* CloneBlobHolderConstruct(Managed.CloneBlobHolder* A_0, AFSSCloneBlob* tempObject)
    {
        *((AFSSCloneBlob**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSCloneBlob* CloneBlobHolderGet(Managed.CloneBlobHolder* A_0)
    {
        AFSSCloneBlob* result = *((AFSSCloneBlob**)A_0);
        return result;
    }

    internal static unsafe Managed.FingerIndexListHolder* FingerIndexListHolderConstruct(Managed.FingerIndexListHolder* A_0, AFSSFingerIndexList* tempObject)
    {
        *((AFSSFingerIndexList**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSFingerIndexList* FingerIndexListHolderGet(Managed.FingerIndexListHolder* A_0)
    {
        AFSSFingerIndexList* result = *((AFSSFingerIndexList**)A_0);
        return result;
    }

    internal static unsafe Managed.TemplateHolder* TemplateHolderConstruct(Managed.TemplateHolder* A_0, AFSSTemplate* tempObject)
    {
        *((AFSSTemplate**)A_0) = tempObject;
        return A_0;
    }

    internal static unsafe AFSSTemplate* TemplateHolderGet(Managed.TemplateHolder* A_0)
    {
        AFSSTemplate* result = *((AFSSTemplate**)A_0);
        return result;
    }

    /// <summary>
    /// Policy flags are single bytes at offsets 4 to 8, and ConvertPolicySettings passes them to
    /// the managed constructor in this order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PolicySettingsGetPBAEnabled(AFSSPolicySettings* sourceSettings)
    {
        bool result = *((byte*)((nint)sourceSettings + 4)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PolicySettingsGetFullDiskEncryptionEnabled(AFSSPolicySettings* sourceSettings)
    {
        bool result = *((byte*)((nint)sourceSettings + 5)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PolicySettingsGetSSDEnabled(AFSSPolicySettings* sourceSettings)
    {
        bool result = *((byte*)((nint)sourceSettings + 6)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PolicySettingsGetRoamingTemplatesAllowed(AFSSPolicySettings* sourceSettings)
    {
        bool result = *((byte*)((nint)sourceSettings + 7)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PolicySettingsGetEnhancedSecurityMode(AFSSPolicySettings* sourceSettings)
    {
        bool result = *((byte*)((nint)sourceSettings + 8)) != 0;
        return result;
    }

    /// <summary>
    /// Stores a copy of the wide string including its terminator; the size is (characters + 1) × 2
    /// bytes, so "abc" takes 8. A null string leaves the buffer unchanged.
    /// </summary>
    internal static unsafe AFSSBuffer* BufferAssign(AFSSBuffer* A_0, char* wideString)
    {
        AFSSBuffer* result;
        if (wideString != null)
        {
            uint size = (wcslen(wideString) + 1u) * 2u;
            BufferSetData(A_0, wideString, size);
            *((int*)((nint)A_0 + 12)) = 2;
        }
        result = A_0;
        return result;
    }

    /// <summary>
    /// Event fields read here: sensor id at 4, sensor event at 12, result at 20.
    /// </summary>
    internal static unsafe int EventGetSensorId(AFSSEvent* A_0)
    {
        int result = *((int*)((nint)A_0 + 4));
        return result;
    }

    internal static unsafe SensorEvent EventGetSensorEvent(AFSSEvent* A_0)
    {
        SensorEvent result = (SensorEvent)(*((int*)((nint)A_0 + 12)));
        return result;
    }

    internal static unsafe AT_RESULT EventGetResult(AFSSEvent* A_0)
    {
        AT_RESULT result = (AT_RESULT)(*((int*)((nint)A_0 + 20)));
        return result;
    }

    internal static unsafe OperationalPrompt PromptEventGetPrompt(AFSSPromptEvent* A_0)
    {
        OperationalPrompt result = (OperationalPrompt)(*((int*)((nint)A_0 + 24)));
        return result;
    }

    internal static unsafe PreemptionCause PromptEventGetPreemptionCause(AFSSPromptEvent* A_0)
    {
        PreemptionCause result = (PreemptionCause)(*((int*)((nint)A_0 + 28)));
        return result;
    }

    internal static unsafe PayloadType PayloadGetType(AFSSPayload* A_0)
    {
        PayloadType result = (PayloadType)(*((int*)((nint)A_0 + 8)));
        return result;
    }

    internal static unsafe byte PayloadGetTag(AFSSPayload* A_0)
    {
        byte result = *((byte*)((nint)A_0 + 12));
        return result;
    }

    internal static unsafe void* PayloadGetData(AFSSPayload* A_0)
    {
        void* result = *((void**)((nint)A_0 + 16));
        return result;
    }

    internal static unsafe uint PayloadGetDataSize(AFSSPayload* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 20)));
        return result;
    }

    internal static unsafe ServiceStatus ServiceStatusEventGetStatus(AFSSServiceStatusEvent* A_0)
    {
        ServiceStatus result = (ServiceStatus)(*((int*)((nint)A_0 + 24)));
        return result;
    }

    internal static unsafe UsageFeedback BiometricEventGetUsageFeedback(AFSSBiometricEvent* A_0)
    {
        UsageFeedback result = (UsageFeedback)(*((int*)((nint)A_0 + 24)));
        return result;
    }

    internal static unsafe OperationalPrompt BiometricEventGetPrompt(AFSSBiometricEvent* A_0)
    {
        OperationalPrompt result = (OperationalPrompt)(*((int*)((nint)A_0 + 28)));
        return result;
    }

    /// <summary>
    /// Returns the address of the list embedded at offset 32, not a separate object, so it is valid
    /// only while the event lives; 32 plus the 12-byte list gives the 44 bytes of
    /// BiometricEventGetSize.
    /// </summary>
    internal static unsafe AFSSPayloadList* BiometricEventGetPayloadList(AFSSBiometricEvent* A_0)
    {
        AFSSPayloadList* result = (AFSSPayloadList*)((nint)A_0 + 32);
        return result;
    }

    /// <summary>
    /// Driver version: four ints at 4 to 16, then three 16-byte buffers at 20, 36 and 52; 52 + 16
    /// gives the 68 bytes of DriverVersionInfoGetSize.
    /// </summary>
    internal static unsafe int DriverVersionInfoGetMajor(AFSSDriverVersionInfo* A_0)
    {
        int result = *((int*)((nint)A_0 + 4));
        return result;
    }

    internal static unsafe int DriverVersionInfoGetMinor(AFSSDriverVersionInfo* A_0)
    {
        int result = *((int*)((nint)A_0 + 8));
        return result;
    }

    internal static unsafe int DriverVersionInfoGetBuild(AFSSDriverVersionInfo* A_0)
    {
        int result = *((int*)((nint)A_0 + 12));
        return result;
    }

    internal static unsafe int DriverVersionInfoGetRevision(AFSSDriverVersionInfo* A_0)
    {
        int result = *((int*)((nint)A_0 + 16));
        return result;
    }

    internal static unsafe AFSSBuffer* DriverVersionInfoGetText1(AFSSDriverVersionInfo* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 20);
        return result;
    }

    internal static unsafe AFSSBuffer* DriverVersionInfoGetText2(AFSSDriverVersionInfo* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 36);
        return result;
    }

    internal static unsafe AFSSBuffer* DriverVersionInfoGetText3(AFSSDriverVersionInfo* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 52);
        return result;
    }

    /// <summary>
    /// Device version: three ints at 4, 8 and 12, 16 bytes in all.
    /// </summary>
    internal static unsafe int DeviceVersionInfoGetMajor(AFSSDeviceVersionInfo* A_0)
    {
        int result = *((int*)((nint)A_0 + 4));
        return result;
    }

    internal static unsafe int DeviceVersionInfoGetMinor(AFSSDeviceVersionInfo* A_0)
    {
        int result = *((int*)((nint)A_0 + 8));
        return result;
    }

    internal static unsafe int DeviceVersionInfoGetRevision(AFSSDeviceVersionInfo* A_0)
    {
        int result = *((int*)((nint)A_0 + 12));
        return result;
    }

    /// <summary>
    /// Descriptor layout: index at 8, type at 12, id buffer at 16, text buffers at 32 and 48,
    /// driver version embedded at 64 (68 bytes, ending at 132), device version at 132 (ending at
    /// 148), flag bytes 148 to 154, a third text buffer at 156 (ending at 172) and flag bytes 172
    /// and 173; 176 bytes in all.
    /// </summary>
    internal static unsafe int SensorDescriptorGetType(AFSSSensorDescriptor* A_0)
    {
        int result = *((int*)((nint)A_0 + 12));
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag1(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 148)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag2(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 149)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag3(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 150)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag4(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 151)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag5(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 152)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag6(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 153)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag7(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 154)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag8(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 172)) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SensorDescriptorFlag9(AFSSSensorDescriptor* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 173)) != 0;
        return result;
    }

    /// <summary>
    /// Returns a pointer into the descriptor itself, not a copy; the same goes for the other buffer
    /// and version accessors.
    /// </summary>
    internal static unsafe AFSSBuffer* SensorDescriptorGetId(AFSSSensorDescriptor* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 16);
        return result;
    }

    internal static unsafe int SensorDescriptorGetIndex(AFSSSensorDescriptor* A_0)
    {
        int result = *((int*)((nint)A_0 + 8));
        return result;
    }

    internal static unsafe AFSSBuffer* SensorDescriptorGetText1(AFSSSensorDescriptor* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 32);
        return result;
    }

    internal static unsafe AFSSBuffer* SensorDescriptorGetText2(AFSSSensorDescriptor* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 48);
        return result;
    }

    internal static unsafe AFSSBuffer* SensorDescriptorGetText3(AFSSSensorDescriptor* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 156);
        return result;
    }

    internal static unsafe AFSSDeviceVersionInfo* SensorDescriptorGetDeviceVersion(AFSSSensorDescriptor* A_0)
    {
        AFSSDeviceVersionInfo* result = (AFSSDeviceVersionInfo*)((nint)A_0 + 132);
        return result;
    }

    internal static unsafe AFSSDriverVersionInfo* SensorDescriptorGetDriverVersion(AFSSSensorDescriptor* A_0)
    {
        AFSSDriverVersionInfo* result = (AFSSDriverVersionInfo*)((nint)A_0 + 64);
        return result;
    }

    /// <summary>
    /// The descriptor is embedded at offset 24; 24 + 176 gives the 200 bytes of
    /// SensorDetectedEventGetSize.
    /// </summary>
    internal static unsafe AFSSSensorDescriptor* SensorDetectedEventGetDescriptor(AFSSSensorDetectedEvent* A_0)
    {
        AFSSSensorDescriptor* result = (AFSSSensorDescriptor*)((nint)A_0 + 24);
        return result;
    }

    internal static unsafe SensorStatus SensorStatusEventGetStatus(AFSSSensorStatusEvent* A_0)
    {
        SensorStatus result = (SensorStatus)(*((int*)((nint)A_0 + 24)));
        return result;
    }

    /// <summary>
    /// Template layout: data pointer at 8, data size at 12, user id buffer at 16 (ending at 32),
    /// finger index at 32, inside a 40-byte object.
    /// </summary>
    internal static unsafe void* TemplateGetData(AFSSTemplate* A_0)
    {
        void* result = *((void**)((nint)A_0 + 8));
        return result;
    }

    internal static unsafe uint TemplateGetDataSize(AFSSTemplate* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 12)));
        return result;
    }

    internal static unsafe FingerIndex TemplateGetFingerIndex(AFSSTemplate* A_0)
    {
        FingerIndex result = (FingerIndex)(*((int*)((nint)A_0 + 32)));
        return result;
    }

    internal static unsafe AFSSBuffer* TemplateGetUserId(AFSSTemplate* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 16);
        return result;
    }

    /// <summary>
    /// Templates are list nodes, so the next template comes from the node's next pointer at offset
    /// 4.
    /// </summary>
    internal static unsafe AFSSTemplate* TemplateGetNext(AFSSTemplate* A_0)
    {
        AFSSTemplate* result = (AFSSTemplate*)NodeGetNext((AFSSNode*)A_0);
        return result;
    }

    internal static unsafe uint FingerIndexListGetCount(AFSSFingerIndexList* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 8)));
        return result;
    }

    internal static unsafe AFSSTemplate* TemplateListGetHead(AFSSTemplateList* A_0)
    {
        AFSSTemplate* result = (AFSSTemplate*)ListGetHead((AFSSList*)A_0);
        return result;
    }

    /// <summary>
    /// User info layout: user id buffer at 8 (ending at 24), finger index at 24, 28 bytes in all.
    /// </summary>
    internal static unsafe AFSSBuffer* UserInfoGetUserId(AFSSUserInfo* A_0)
    {
        AFSSBuffer* result = (AFSSBuffer*)((nint)A_0 + 8);
        return result;
    }

    internal static unsafe FingerIndex UserInfoGetFingerIndex(AFSSUserInfo* A_0)
    {
        FingerIndex result = (FingerIndex)(*((int*)((nint)A_0 + 24)));
        return result;
    }

    /// <summary>
    /// Software version: four ints at 4 to 16, 20 bytes; the Software Versions object holds three
    /// of these at 4, 24 and 44, ending at its 64-byte size.
    /// </summary>
    internal static unsafe uint SoftwareVersionInfoGetMajor(AFSSSoftwareVersionInfo* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 4)));
        return result;
    }

    internal static unsafe uint SoftwareVersionInfoGetMinor(AFSSSoftwareVersionInfo* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 8)));
        return result;
    }

    internal static unsafe uint SoftwareVersionInfoGetBuild(AFSSSoftwareVersionInfo* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 12)));
        return result;
    }

    internal static unsafe uint SoftwareVersionInfoGetRevision(AFSSSoftwareVersionInfo* A_0)
    {
        uint result = (uint)(*((int*)((nint)A_0 + 16)));
        return result;
    }

    internal static unsafe AFSSSoftwareVersionInfo* SoftwareVersionsGetFirst(AFSSSoftwareVersions* A_0)
    {
        AFSSSoftwareVersionInfo* result = (AFSSSoftwareVersionInfo*)((nint)A_0 + 4);
        return result;
    }

    internal static unsafe AFSSSoftwareVersionInfo* SoftwareVersionsGetSecond(AFSSSoftwareVersions* A_0)
    {
        AFSSSoftwareVersionInfo* result = (AFSSSoftwareVersionInfo*)((nint)A_0 + 24);
        return result;
    }

    internal static unsafe AFSSSoftwareVersionInfo* SoftwareVersionsGetThird(AFSSSoftwareVersions* A_0)
    {
        AFSSSoftwareVersionInfo* result = (AFSSSoftwareVersionInfo*)((nint)A_0 + 44);
        return result;
    }

    /// <summary>
    /// Configuration bytes: FAR value count at 8, default index at 9, current index at 10.
    /// </summary>
    internal static unsafe byte BiometricConfigurationGetFARValueCount(AFSSBiometricConfiguration* A_0)
    {
        byte result = *((byte*)((nint)A_0 + 8));
        return result;
    }

    internal static unsafe byte BiometricConfigurationGetDefaultFARIndex(AFSSBiometricConfiguration* A_0)
    {
        byte result = *((byte*)((nint)A_0 + 9));
        return result;
    }

    internal static unsafe uint BiometricConfigurationGetCurrentFARIndex(AFSSBiometricConfiguration* A_0)
    {
        uint result = *((byte*)((nint)A_0 + 10));
        return result;
    }

    /// <summary>
    /// Copies characters up to the first zero character into a new managed string.
    /// </summary>
    internal static unsafe string ToManagedString(AnsiString* str)
    {
        string result = new string(StdStringCStr(str));
        return result;
    }

    /// <summary>
    /// Only 8-bit indexed bitmaps are changed: entry i becomes grey (i, i, i), so a 256-entry
    /// palette runs from black at 0 to white at 255. Image.Palette returns a copy, so the edited
    /// palette must be assigned back to take effect.
    /// </summary>
    internal static void ForceGreyscalePalette(ref Bitmap bitmapReference)
    {
        int num;
        if (bitmapReference.PixelFormat == PixelFormat.Format8bppIndexed)
        {
            ColorPalette palette = bitmapReference.Palette;
            for (num = 0; num < palette.Entries.Length; num++)
            {
                Color value = Color.FromArgb(num, num, num);
                palette.Entries[num] = value;
            }
            bitmapReference.Palette = palette;
        }
        return;
    }

    /// <summary>
    /// Expects a header followed by a 1024-byte block and then the pixel rows; bmInfo must be a
    /// non-null instance because PtrToStructure fills it in place. Inputs of 44 bytes or fewer give
    /// null.
    /// </summary>
    internal static unsafe Bitmap GenerateBitmapFromPayload(byte[] data, ref Managed.BITMAPINFOHEADER bmInfo)
    {
        PixelFormat format;
        Bitmap result;
        int num;
        IntPtr hGlobal;
        Bitmap bitmap = null;
        if (data != null && (uint)data.Length > 44u)
        {
            // The unmanaged copy is not released here: the bitmap built below reads its pixels
            // straight from this block, so freeing it while the bitmap is alive would corrupt the
            // image.
            hGlobal = Marshal.AllocHGlobal(data.Length);
            if (hGlobal != IntPtr.Zero)
            {
                Marshal.Copy(data, 0, hGlobal, data.Length);
                Marshal.PtrToStructure(hGlobal, bmInfo);
                // Pixel rows start right after the header and the 1024-byte block.
                void* ptr = (byte*)hGlobal.ToPointer() + (Marshal.SizeOf(bmInfo) + 1024);
                // Row stride in bytes is bits per pixel times width divided by 8, rounded up to a
                // multiple of 4: 8 bits at width 256 gives 256, and 1 bit at width 100 gives 16.
                // The Bitmap constructor requires a stride that is a multiple of 4.
                num = ((bmInfo.biBitCount * bmInfo.biWidth + 31) >> 5) << 2;
                // Switching on bit count minus 1 maps depths 1, 4, 8, 16, 24 and 32 to pixel
                // formats; any other depth returns null.
                switch ((bmInfo.biBitCount - 1))
                {
                case 0:
                    format = PixelFormat.Format1bppIndexed;
                    break;
                case 3:
                    format = PixelFormat.Format4bppIndexed;
                    break;
                case 7:
                    format = PixelFormat.Format8bppIndexed;
                    break;
                case 15:
                    format = PixelFormat.Format16bppRgb555;
                    break;
                case 23:
                    format = PixelFormat.Format24bppRgb;
                    break;
                case 31:
                    format = PixelFormat.Format32bppArgb;
                    break;
                default:
                    Marshal.FreeHGlobal(hGlobal);
                    result = null;
                    return result;
                }
                nint scan0 = new IntPtr(ptr);
                // This Bitmap constructor wraps scan0 without copying the pixels.
                bitmap = new Bitmap(bmInfo.biWidth, bmInfo.biHeight, num, format, scan0);
                // Rotating 180 degrees and then flipping horizontally equals a vertical flip,
                // which turns the header's bottom-up row order into top-down.
                bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                ForceGreyscalePalette(ref bitmap);
            }
            result = bitmap;
            return result;
        }
        result = null;
        return result;
    }

    /// <summary>
    /// Returns a resized copy of sourceBM with the rectangle's width and height; the rectangle's
    /// position is not used. A null source gives null.
    /// </summary>
    internal static Bitmap GenerateBitmapFromPayload(Bitmap sourceBM, Rectangle destRec)
    {
        Bitmap result;
        if (sourceBM != null)
        {
            result = new Bitmap((Image)sourceBM, destRec.Width, destRec.Height);
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Reads the header in place from data and always builds an 8-bit indexed bitmap over the same
    /// memory, whatever biBitCount says; no palette change or flip is done here. data must stay
    /// valid while the bitmap is used.
    /// </summary>
    internal static unsafe Bitmap GenerateBitmapFromPayload(IntPtr data, uint size)
    {
        Managed.BITMAPINFOHEADER bitmapInfoHeader;
        Bitmap bitmap = null;
        bitmapInfoHeader = null;
        bitmap = null;
        Bitmap result;
        if (data != IntPtr.Zero && size > 0u)
        {
            bitmapInfoHeader = new Managed.BITMAPINFOHEADER();
            Marshal.PtrToStructure(data, bitmapInfoHeader);
            void* ptr = (byte*)data.ToPointer() + (Marshal.SizeOf(bitmapInfoHeader) + 1024);
            int num = ((bitmapInfoHeader.biBitCount * bitmapInfoHeader.biWidth + 31) >> 5) << 2;
            nint scan0 = new IntPtr(ptr);
            bitmap = new Bitmap(bitmapInfoHeader.biWidth, bitmapInfoHeader.biHeight, num, PixelFormat.Format8bppIndexed, scan0);
        }
        result = bitmap;
        return result;
    }

    /// <summary>
    /// Returns a new managed copy of the bytes; null data or a size of 0 give null, not an empty
    /// array.
    /// </summary>
    internal static unsafe byte[] CopyBuffer(void* data, uint size)
    {
        byte[] result = null;
        result = null;
        byte[] copy;
        if (data != null && size != 0u)
        {
            result = new byte[(int)size];
            nint source = new IntPtr(data);
            Marshal.Copy(source, result, 0, (int)size);
        }
        copy = result;
        return copy;
    }

    /// <summary>
    /// A null blob gives null; a blob with no data gives a managed blob whose byte array is null.
    /// </summary>
    internal static unsafe Managed.AFSSCloneBlob ConvertCloneBlob(AFSSCloneBlob* sourceBlob)
    {
        Managed.AFSSCloneBlob result = null;
        result = null;
        if (sourceBlob != null)
        {
            result = new Managed.AFSSCloneBlob(CopyBuffer(PayloadGetData((AFSSPayload*)sourceBlob), PayloadGetDataSize((AFSSPayload*)sourceBlob)));
        }
        Managed.AFSSCloneBlob result2 = result;
        return result2;
    }

    /// <summary>
    /// A null pointer gives null; otherwise the five policy flag bytes go to the constructor in
    /// offset order.
    /// </summary>
    internal static unsafe Managed.AFSSPolicySettings ConvertPolicySettings(AFSSPolicySettings* sourceSettings)
    {
        Managed.AFSSPolicySettings result = null;
        result = null;
        if (sourceSettings != null)
        {
            result = new Managed.AFSSPolicySettings(PolicySettingsGetPBAEnabled(sourceSettings), PolicySettingsGetFullDiskEncryptionEnabled(sourceSettings), PolicySettingsGetSSDEnabled(sourceSettings), PolicySettingsGetRoamingTemplatesAllowed(sourceSettings), PolicySettingsGetEnhancedSecurityMode(sourceSettings));
        }
        Managed.AFSSPolicySettings result2 = result;
        return result2;
    }

    /// <summary>
    /// sourceEvent must not be null. Payloads are converted in list order by following each node's
    /// next pointer until null, so the managed list keeps the native order.
    /// </summary>
    internal static unsafe Managed.AFSSBiometricEvent ConvertBiometricEvent(AFSSBiometricEvent* sourceEvent)
    {
        Managed.AFSSBiometricEvent result = null;
        result = new Managed.AFSSBiometricEvent(EventGetSensorId((AFSSEvent*)sourceEvent), (Managed.eOperationalPrompt)BiometricEventGetPrompt(sourceEvent), (Managed.eUsageFeedback)BiometricEventGetUsageFeedback(sourceEvent), (Managed.AT_RESULT)EventGetResult((AFSSEvent*)sourceEvent));
        Managed.AFSSBiometricEvent result2;
        AFSSPayloadList* tempObject2 = BiometricEventGetPayloadList(sourceEvent);
        for (AFSSPayload* ptr = PayloadListGetHead(tempObject2); ptr != null; ptr = (AFSSPayload*)NodeGetNext((AFSSNode*)ptr))
        {
            result.PayloadList.Add(ConvertPayload(ptr));
        }
        result2 = result;
        return result2;
    }

    /// <summary>
    /// Enum values are cast by number, so the native and managed prompt, result and preemption
    /// enums must keep identical numeric values.
    /// </summary>
    internal static unsafe Managed.AFSSPromptEvent ConvertPromptEvent(AFSSPromptEvent* sourceEvent)
    {
        Managed.AFSSPromptEvent result = new Managed.AFSSPromptEvent(EventGetSensorId((AFSSEvent*)sourceEvent), (Managed.eOperationalPrompt)PromptEventGetPrompt(sourceEvent), (Managed.AT_RESULT)EventGetResult((AFSSEvent*)sourceEvent), (Managed.ePreemptionCause)PromptEventGetPreemptionCause(sourceEvent));
        return result;
    }

    internal static unsafe Managed.AFSSSensorDetectedEvent ConvertSensorDetectedEvent(AFSSSensorDetectedEvent* sourceEvent)
    {
        Managed.AFSSSensorDetectedEvent result = new Managed.AFSSSensorDetectedEvent((Managed.eSensorEvent)EventGetSensorEvent((AFSSEvent*)sourceEvent), EventGetSensorId((AFSSEvent*)sourceEvent), ConvertDescriptor(SensorDetectedEventGetDescriptor(sourceEvent)));
        return result;
    }

    /// <summary>
    /// Service status and result are cast numerically into the managed enums; no sensor id is
    /// carried.
    /// </summary>
    internal static unsafe Managed.AFSSServiceStatusEvent ConvertServiceStatusEvent(AFSSServiceStatusEvent* sourceEvent)
    {
        Managed.AFSSServiceStatusEvent result = new Managed.AFSSServiceStatusEvent((Managed.eServiceStatus)ServiceStatusEventGetStatus(sourceEvent), (Managed.AT_RESULT)EventGetResult((AFSSEvent*)sourceEvent));
        return result;
    }

    internal static unsafe Managed.AFSSSensorStatusEvent ConvertSensorStatusEvent(AFSSSensorStatusEvent* sourceEvent)
    {
        Managed.AFSSSensorStatusEvent result = new Managed.AFSSSensorStatusEvent(EventGetSensorId((AFSSEvent*)sourceEvent), (Managed.eSensorStatus)SensorStatusEventGetStatus(sourceEvent));
        return result;
    }

    internal static unsafe Managed.AFSSDeviceVersionInfo ConvertDeviceVersion(AFSSDeviceVersionInfo* devVersion)
    {
        Managed.AFSSDeviceVersionInfo result = new Managed.AFSSDeviceVersionInfo(DeviceVersionInfoGetMajor(devVersion), DeviceVersionInfoGetMinor(devVersion), DeviceVersionInfoGetRevision(devVersion));
        return result;
    }

    /// <summary>
    /// Passing true to ConvertString means an empty user id becomes a zero-length array rather than
    /// null.
    /// </summary>
    internal static unsafe Managed.AFSSUserInfo ConvertUserInfo(AFSSUserInfo* sourceInfo)
    {
        Managed.AFSSUserInfo result = null;
        result = null;
        if (sourceInfo != null)
        {
            AFSSBuffer* userId = UserInfoGetUserId(sourceInfo);
            result = new Managed.AFSSUserInfo(ConvertString(userId, true), (Managed.eFingerIndex)UserInfoGetFingerIndex(sourceInfo));
        }
        Managed.AFSSUserInfo result2 = result;
        return result2;
    }

    /// <summary>
    /// Sensor-image payloads become AFSSSensorImage objects holding only the copied bytes, so their
    /// tag is dropped; every other type keeps its type and tag. A null payload gives null.
    /// </summary>
    internal static unsafe Managed.AFSSPayload ConvertPayload(AFSSPayload* payload)
    {
        Managed.AFSSPayload result = null;
        result = null;
        Managed.AFSSPayload result2;
        if (payload != null)
        {
            if (PayloadGetType(payload) == PayloadType.SensorImage)
            {
                result = new Managed.AFSSSensorImage(CopyBuffer(PayloadGetData(payload), PayloadGetDataSize(payload)));
            }
            else
            {
                result = new Managed.AFSSPayload((Managed.ePayloadType)PayloadGetType(payload), CopyBuffer(PayloadGetData(payload), PayloadGetDataSize(payload)), PayloadGetTag(payload));
            }
        }
        result2 = result;
        return result2;
    }

    /// <summary>
    /// The template data array is null when the template holds no data, but the user id is always
    /// an array, possibly empty.
    /// </summary>
    internal static unsafe Managed.AFSSTemplate ConvertTemplate(AFSSTemplate* pTemplate)
    {
        Managed.AFSSTemplate result = null;
        result = null;
        Managed.AFSSTemplate result2;
        if (pTemplate != null)
        {
            AFSSBuffer* userId = TemplateGetUserId(pTemplate);
            result = new Managed.AFSSTemplate(CopyBuffer(TemplateGetData(pTemplate), TemplateGetDataSize(pTemplate)), ConvertString(userId, true), (Managed.eFingerIndex)TemplateGetFingerIndex(pTemplate), (uint)(*((int*)((nint)pTemplate + 36))));
        }
        result2 = result;
        return result2;
    }

    /// <summary>
    /// A null list gives null; a list with no templates gives an empty managed list.
    /// </summary>
    internal static unsafe Managed.AFSSTemplateList ConvertTemplateList(AFSSTemplateList* pTemplateList)
    {
        AFSSTemplate* ptr;
        Managed.AFSSTemplateList result = null;
        result = null;
        if (pTemplateList != null)
        {
            result = new Managed.AFSSTemplateList();
            for (ptr = TemplateListGetHead(pTemplateList); ptr != null; ptr = TemplateGetNext(ptr))
            {
                result.Add(ConvertTemplate(ptr));
            }
        }
        Managed.AFSSTemplateList result2 = result;
        return result2;
    }

    /// <summary>
    /// A null image gives null; otherwise the image bytes are copied into the managed object.
    /// </summary>
    internal static unsafe Managed.AFSSSensorImage ConvertBitmap(AFSSSensorImage* sensorImage)
    {
        Managed.AFSSSensorImage result = null;
        result = null;
        if (sensorImage != null)
        {
            result = new Managed.AFSSSensorImage(CopyBuffer(PayloadGetData((AFSSPayload*)sensorImage), PayloadGetDataSize((AFSSPayload*)sensorImage)));
        }
        Managed.AFSSSensorImage result2 = result;
        return result2;
    }

    /// <summary>
    /// Same as the two-argument overload called with alwaysCreate set to false.
    /// </summary>
    internal static unsafe AFSSBuffer* ConvertString(byte[] buffer)
    {
        AFSSBuffer* result = ConvertString(buffer, false);
        return result;
    }

    /// <summary>
    /// Copies the raw bytes with no text decoding. Example: a 6-byte buffer yields a 6-byte array;
    /// an empty or null buffer yields an empty array when alwaysCreate is true and null otherwise.
    /// </summary>
    internal static unsafe byte[] ConvertString(AFSSBuffer* pBuffer, [MarshalAs(UnmanagedType.U1)] bool alwaysCreate)
    {
        byte[] copy;
        byte[] result = null;
        result = null;
        if (pBuffer != null && BufferGetDataSize(pBuffer) != 0u)
        {
            result = new byte[(int)BufferGetDataSize(pBuffer)];
            nint source = new IntPtr(BufferGetData(pBuffer));
            Marshal.Copy(source, result, 0, (int)BufferGetDataSize(pBuffer));
        }
        else if (alwaysCreate)
        {
            result = new byte[0];
        }
        copy = result;
        return copy;
    }

    /// <summary>
    /// Reads count entries through FingerIndexListGetAt and casts each index to the managed enum in
    /// order; a null list gives null.
    /// </summary>
    internal static unsafe Managed.AFSSFingerIndexList ConvertFingerIndexList(AFSSFingerIndexList* unManagedList)
    {
        uint num;
        Managed.AFSSFingerIndexList result = null;
        result = null;
        if (unManagedList != null)
        {
            result = new Managed.AFSSFingerIndexList();
            for (num = 0u; num < FingerIndexListGetCount(unManagedList); num += 1u)
            {
                result.Add((Managed.eFingerIndex)FingerIndexListGetAt(unManagedList, num));
            }
        }
        Managed.AFSSFingerIndexList result2 = result;
        return result2;
    }

    /// <summary>
    /// The loop counter is a byte, which is enough because the count is itself a byte: at most 255
    /// values, and the counter stops at the count without wrapping.
    /// </summary>
    internal static unsafe Managed.AFSSBiometricConfiguration ConvertBiometricConfiguration(AFSSBiometricConfiguration* btcConfiguration)
    {
        Managed.AFSSBiometricConfiguration result = null;
        byte b;
        List<uint> list = null;
        result = null;
        if (btcConfiguration != null)
        {
            result = new Managed.AFSSBiometricConfiguration();
            list = new List<uint>();
            for (b = 0; b < BiometricConfigurationGetFARValueCount(btcConfiguration); b = (byte)(b + 1))
            {
                list.Add(BiometricConfigurationGetFARValue(btcConfiguration, b));
            }
            result.M_FARValue = list;
            result.m_FARValueCount = BiometricConfigurationGetFARValueCount(btcConfiguration);
            result.m_DefaultFARIndex = BiometricConfigurationGetDefaultFARIndex(btcConfiguration);
            // The current index is widened to uint by its getter and narrowed back here; it came
            // from a single byte, so nothing is lost.
            result.m_CurrentFARIndex = (byte)BiometricConfigurationGetCurrentFARIndex(btcConfiguration);
        }
        Managed.AFSSBiometricConfiguration result2 = result;
        return result2;
    }

    internal static unsafe AFSSBuffer* BufferHolderValue(Managed.BufferHolder* A_0)
    {
        AFSSBuffer* result = *((AFSSBuffer**)A_0);
        return result;
    }

    internal static unsafe TiXmlString* TiXmlStringAppend(TiXmlString* A_0, TiXmlString* suffix)
    {
        TiXmlString* result = TiXmlStringAppendChars(A_0, TiXmlStringData(suffix), TiXmlStringLength(suffix));
        return result;
    }

    /// <summary>
    /// Exchanges only the rep pointers, so no characters are copied or freed.
    /// </summary>
    internal static unsafe void TiXmlStringSwap(TiXmlString* A_0, TiXmlString* other)
    {
        TiXmlString.Rep* ptr = *((TiXmlString.Rep**)A_0);
        *((TiXmlString.Rep**)A_0) = *((TiXmlString.Rep**)other);
        *((TiXmlString.Rep**)other) = ptr;
        return;
    }

    /// <summary>
    /// When the new length exceeds the capacity, reserves new length plus old capacity. Example:
    /// length 10, capacity 12, appending 5 reserves 27. memmove is used so appending part of the
    /// string to itself still copies correctly.
    /// </summary>
    internal static unsafe TiXmlString* TiXmlStringAppendChars(TiXmlString* A_0, sbyte* str, uint len)
    {
        uint num = TiXmlStringLength(A_0) + len;
        if (num > TiXmlStringCapacity(A_0))
        {
            TiXmlStringReserve(A_0, num + TiXmlStringCapacity(A_0));
        }
        memmove(TiXmlStringFinish(A_0), str, len);
        TiXmlStringSetSize(A_0, num);
        TiXmlString* result = A_0;
        return result;
    }

    internal static unsafe TiXmlString* TiXmlStringSet(TiXmlString* A_0, TiXmlString* copy)
    {
        TiXmlString* result = TiXmlStringAssign(A_0, TiXmlStringStart(copy), TiXmlStringLength(copy));
        return result;
    }

    internal static unsafe TiXmlString* TiXmlStringAppend(TiXmlString* A_0, sbyte* suffix)
    {
        TiXmlString* result = TiXmlStringAppendChars(A_0, suffix, strlen(suffix));
        return result;
    }

    /// <summary>
    /// The index is not range-checked; callers must keep it below the length.
    /// </summary>
    internal static unsafe sbyte* TiXmlStringAt(TiXmlString* A_0, uint index)
    {
        sbyte* result = *((sbyte**)A_0) + 8 + index;
        return result;
    }

    internal static unsafe uint TiXmlStringFind(TiXmlString* A_0, sbyte lookup)
    {
        uint result = TiXmlStringFind(A_0, lookup, 0u);
        return result;
    }

    /// <summary>
    /// An offset at or past the length returns npos. The scan stops at the first zero byte, so
    /// characters after an embedded zero are never found; a match is reported as a position from
    /// the start of the string.
    /// </summary>
    internal static unsafe uint TiXmlStringFind(TiXmlString* A_0, sbyte tofind, uint offset)
    {
        sbyte* ptr;
        if (offset >= TiXmlStringLength(A_0))
        {
            return TiXmlStringNpos;
        }
        for (ptr = TiXmlStringCStr(A_0) + offset; *ptr != 0; ptr = ptr + 1)
        {
            if (*ptr == tofind)
            {
                return (uint)(ptr - TiXmlStringCStr(A_0));
            }
        }
        return TiXmlStringNpos;
    }

    internal static unsafe TiXmlCursor* TiXmlCursorConstruct(TiXmlCursor* A_0)
    {
        TiXmlCursorClear(A_0);
        return A_0;
    }

    /// <summary>
    /// Row at offset 0 and column at offset 4 are both set to -1, meaning no position is known.
    /// </summary>
    internal static unsafe void TiXmlCursorClear(TiXmlCursor* A_0)
    {
        *((int*)((nint)A_0 + 4)) = -1;
        *((int*)A_0) = -1;
        return;
    }

    /// <summary>
    /// Node layout: type at 20, first child at 24, last child at 28, value string at 32, previous
    /// sibling at 36, next sibling at 40.
    /// </summary>
    internal static unsafe sbyte* TiXmlNodeValue(TiXmlNode* A_0)
    {
        sbyte* result = TiXmlStringCStr((TiXmlString*)((nint)A_0 + 32));
        return result;
    }

    internal static unsafe TiXmlString* TiXmlNodeValueStr(TiXmlNode* A_0)
    {
        TiXmlString* result = (TiXmlString*)((nint)A_0 + 32);
        return result;
    }

    internal static unsafe void TiXmlNodeSetValue(TiXmlNode* A_0, sbyte* _value)
    {
        TiXmlStringSet((TiXmlString*)((nint)A_0 + 32), _value);
        return;
    }

    internal static unsafe TiXmlNode* TiXmlNodeFirstChildConst(TiXmlNode* A_0)
    {
        TiXmlNode* result = *((TiXmlNode**)((nint)A_0 + 24));
        return result;
    }

    internal static unsafe TiXmlNode* TiXmlNodeFirstChild(TiXmlNode* A_0)
    {
        TiXmlNode* result = *((TiXmlNode**)((nint)A_0 + 24));
        return result;
    }

    internal static unsafe TiXmlNode* TiXmlNodeFirstChild(TiXmlNode* A_0, sbyte* _value)
    {
        TiXmlNode* result = TiXmlNodeFirstChildConst(A_0, _value);
        return result;
    }

    internal static unsafe TiXmlNode* TiXmlNodeLastChildConst(TiXmlNode* A_0)
    {
        TiXmlNode* result = *((TiXmlNode**)((nint)A_0 + 28));
        return result;
    }

    internal static unsafe TiXmlNode* TiXmlNodeNextSiblingConst(TiXmlNode* A_0)
    {
        TiXmlNode* result = *((TiXmlNode**)((nint)A_0 + 40));
        return result;
    }

    internal static unsafe TiXmlNode* TiXmlNodeNextSibling(TiXmlNode* A_0)
    {
        TiXmlNode* result = *((TiXmlNode**)((nint)A_0 + 40));
        return result;
    }

    internal static unsafe TiXmlNode* TiXmlNodeNextSibling(TiXmlNode* A_0, sbyte* _next)
    {
        TiXmlNode* result = TiXmlNodeNextSiblingConst(A_0, _next);
        return result;
    }

    internal static unsafe TiXmlElement* TiXmlNodeNextSiblingElement(TiXmlNode* A_0, sbyte* _next)
    {
        TiXmlElement* result = TiXmlNodeNextSiblingElementConst(A_0, _next);
        return result;
    }

    internal static unsafe TiXmlElement* TiXmlNodeFirstChildElement(TiXmlNode* A_0)
    {
        TiXmlElement* result = TiXmlNodeFirstChildElementConst(A_0);
        return result;
    }

    internal static unsafe TiXmlElement* TiXmlNodeFirstChildElement(TiXmlNode* A_0, sbyte* _value)
    {
        TiXmlElement* result = TiXmlNodeFirstChildElementConst(A_0, _value);
        return result;
    }

    internal static unsafe int TiXmlNodeType(TiXmlNode* A_0)
    {
        int result = *((int*)((nint)A_0 + 20));
        return result;
    }

    internal static unsafe TiXmlDocument* TiXmlNodeGetDocument(TiXmlNode* A_0)
    {
        TiXmlDocument* result = TiXmlNodeGetDocumentConst(A_0);
        return result;
    }

    internal static unsafe sbyte* TiXmlAttributeName(TiXmlAttribute* A_0)
    {
        sbyte* result = TiXmlStringCStr((TiXmlString*)((nint)A_0 + 20));
        return result;
    }

    internal static unsafe sbyte* TiXmlAttributeValue(TiXmlAttribute* A_0)
    {
        sbyte* result = TiXmlStringCStr((TiXmlString*)((nint)A_0 + 24));
        return result;
    }

    internal static unsafe void TiXmlAttributeSetValue(TiXmlAttribute* A_0, sbyte* _value)
    {
        TiXmlStringSet((TiXmlString*)((nint)A_0 + 24), _value);
        return;
    }

    internal static unsafe void TiXmlAttributePrint(TiXmlAttribute* A_0, _iobuf* cfile, int depth)
    {
        TiXmlAttributePrint(A_0, cfile, depth, 0);
        return;
    }

    /// <summary>
    /// The attribute set is a circular list in which the set itself is the sentinel; when its next
    /// pointer at 32 points back to the set, the set is empty and null is returned.
    /// </summary>
    internal static unsafe TiXmlAttribute* TiXmlAttributeSetFirst(TiXmlAttributeSet* A_0)
    {
        TiXmlAttribute* result;
        if ((nint)(*((TiXmlAttribute**)((nint)A_0 + 32))) == (nint)A_0)
        {
            result = null;
        }
        else
        {
            result = *((TiXmlAttribute**)((nint)A_0 + 32));
        }
        return result;
    }

    internal static unsafe TiXmlAttribute* TiXmlAttributeSetFirstConst(TiXmlAttributeSet* A_0)
    {
        TiXmlAttribute* result;
        if ((nint)(*((TiXmlAttribute**)((nint)A_0 + 32))) == (nint)A_0)
        {
            result = null;
        }
        else
        {
            result = *((TiXmlAttribute**)((nint)A_0 + 32));
        }
        return result;
    }

    internal static unsafe TiXmlAttribute* TiXmlAttributeSetFind(TiXmlAttributeSet* A_0, sbyte* _name)
    {
        TiXmlAttribute* result = TiXmlAttributeSetFindConst(A_0, _name);
        return result;
    }

    internal static unsafe TiXmlElement* TiXmlElementToElementConst(TiXmlElement* A_0)
    {
        TiXmlElement* result = A_0;
        return result;
    }

    internal static unsafe TiXmlElement* TiXmlElementToElement(TiXmlElement* A_0)
    {
        TiXmlElement* result = A_0;
        return result;
    }

    internal static unsafe TiXmlComment* TiXmlCommentToCommentConst(TiXmlComment* A_0)
    {
        TiXmlComment* result = A_0;
        return result;
    }

    internal static unsafe TiXmlComment* TiXmlCommentToComment(TiXmlComment* A_0)
    {
        TiXmlComment* result = A_0;
        return result;
    }

    /// <summary>
    /// CDATA flag byte at offset 44 of the text node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlTextCDATA(TiXmlText* A_0)
    {
        bool result = *((byte*)((nint)A_0 + 44)) != 0;
        return result;
    }

    internal static unsafe TiXmlDeclaration* TiXmlDeclarationToDeclarationConst(TiXmlDeclaration* A_0)
    {
        TiXmlDeclaration* result = A_0;
        return result;
    }

    internal static unsafe TiXmlDeclaration* TiXmlDeclarationToDeclaration(TiXmlDeclaration* A_0)
    {
        TiXmlDeclaration* result = A_0;
        return result;
    }

    /// <summary>
    /// Appends the indent string (offset 16) to the output (offset 12) once per depth level (offset
    /// 4). Example: depth 3 with a two-space indent adds 6 spaces.
    /// </summary>
    internal static unsafe void TiXmlPrinterDoIndent(TiXmlPrinter* A_0)
    {
        for (int num = 0; num < *((int*)((nint)A_0 + 4)); num++)
        {
            TiXmlStringAppend((TiXmlString*)((nint)A_0 + 12), (TiXmlString *)((nint)A_0 + 16));
        }
        return;
    }

    /// <summary>
    /// Appends the line-break string stored at offset 20.
    /// </summary>
    internal static unsafe void TiXmlPrinterDoLineBreak(TiXmlPrinter* A_0)
    {
        TiXmlStringAppend((TiXmlString*)((nint)A_0 + 12), (TiXmlString*)((nint)A_0 + 20));
        return;
    }

    /// <summary>
    /// Copies only the value string and the word at offset 12; children and siblings are not
    /// copied.
    /// </summary>
    internal static unsafe void TiXmlNodeCopyTo(TiXmlNode* A_0, TiXmlNode* target)
    {
        TiXmlNodeSetValue(target, TiXmlStringCStr((TiXmlString*)((nint)A_0 + 32)));
        *((int*)((nint)target + 12)) = *((int*)((nint)A_0 + 12));
        return;
    }

    /// <summary>
    /// Linear scan of the children from the first one, following next pointers and comparing values
    /// exactly with strcmp; returns the first match or null.
    /// </summary>
    internal static unsafe TiXmlNode* TiXmlNodeFirstChildConst(TiXmlNode* A_0, sbyte* value)
    {
        for (TiXmlNode* ptr = *((TiXmlNode**)((nint)A_0 + 24)); ptr != null; ptr = *((TiXmlNode**)((nint)ptr + 40)))
        {
            if (strcmp(TiXmlNodeValue(ptr), value) == 0)
            {
                return ptr;
            }
        }
        return null;
    }

    /// <summary>
    /// Same as the forward search, but starts at the last child and follows previous pointers, so
    /// it finds the last match.
    /// </summary>
    internal static unsafe TiXmlNode* TiXmlNodeLastChildConst(TiXmlNode* A_0, sbyte* value)
    {
        for (TiXmlNode* ptr = *((TiXmlNode**)((nint)A_0 + 28)); ptr != null; ptr = *((TiXmlNode**)((nint)ptr + 36)))
        {
            if (strcmp(TiXmlNodeValue(ptr), value) == 0)
            {
                return ptr;
            }
        }
        return null;
    }

    /// <summary>
    /// Calling it first with previous null and then with each result visits every child in order,
    /// ending with null.
    /// </summary>
    internal static unsafe TiXmlNode* TiXmlNodeIterateChildren(TiXmlNode* A_0, TiXmlNode* previous)
    {
        TiXmlNode* result;
        if (previous == null)
        {
            result = TiXmlNodeFirstChildConst(A_0);
        }
        else
        {
            result = TiXmlNodeNextSiblingConst(previous);
        }
        return result;
    }

    internal static unsafe TiXmlNode* TiXmlNodeIterateChildren(TiXmlNode* A_0, sbyte* value, TiXmlNode* previous)
    {
        TiXmlNode* result;
        if (previous == null)
        {
            result = TiXmlNodeFirstChildConst(A_0, value);
        }
        else
        {
            result = TiXmlNodeNextSiblingConst(previous, value);
        }
        return result;
    }

    /// <summary>
    /// The search starts at the sibling after A_0, so A_0 itself is never returned.
    /// </summary>
    internal static unsafe TiXmlNode* TiXmlNodeNextSiblingConst(TiXmlNode* A_0, sbyte* b)
    {
        for (TiXmlNode* ptr = *((TiXmlNode**)((nint)A_0 + 40)); ptr != null; ptr = *((TiXmlNode**)((nint)ptr + 40)))
        {
            if (strcmp(TiXmlNodeValue(ptr), b) == 0)
            {
                return ptr;
            }
        }
        return null;
    }

    /// <summary>
    /// Walks backwards from the sibling before A_0, returning the nearest earlier sibling with a
    /// matching value.
    /// </summary>
    internal static unsafe TiXmlNode* TiXmlNodePreviousSiblingConst(TiXmlNode* A_0, sbyte* b)
    {
        for (TiXmlNode* ptr = *((TiXmlNode**)((nint)A_0 + 36)); ptr != null; ptr = *((TiXmlNode**)((nint)ptr + 36)))
        {
            if (strcmp(TiXmlNodeValue(ptr), b) == 0)
            {
                return ptr;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears the target's own content first, then copies base's content into it.
    /// </summary>
    internal static unsafe void TiXmlElementAssign(TiXmlElement* A_0, TiXmlElement* @base)
    {
        TiXmlElementClearThis(A_0);
        TiXmlElementCopyTo(@base, A_0);
        return;
    }

    /// <summary>
    /// The attribute set is embedded at offset 44 of the element; an absent attribute returns null.
    /// </summary>
    internal static unsafe sbyte* TiXmlElementAttribute(TiXmlElement* A_0, sbyte* name)
    {
        sbyte* result;
        TiXmlAttribute* tiXmlAttribute = TiXmlAttributeSetFindConst((TiXmlAttributeSet*)((nint)A_0 + 44), name);
        if (tiXmlAttribute != null)
        {
            result = TiXmlAttributeValue(tiXmlAttribute);
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Also writes the value as parsed by atoi, or 0 when the attribute is absent, so a missing
    /// attribute and a literal "0" store the same number; the returned string tells them apart.
    /// </summary>
    internal static unsafe sbyte* TiXmlElementAttribute(TiXmlElement* A_0, sbyte* name, int* i)
    {
        sbyte* result = TiXmlElementAttribute(A_0, name);
        if (i != null)
        {
            if (result != null)
            {
                *((int*)i) = atoi(result);
            }
            else
            {
                *((int*)i) = 0;
            }
        }
        return result;
    }

    /// <summary>
    /// Same as the int version, parsing with atof and storing 0.0 when the attribute is absent.
    /// </summary>
    internal static unsafe sbyte* TiXmlElementAttribute(TiXmlElement* A_0, sbyte* name, double* d)
    {
        sbyte* result = TiXmlElementAttribute(A_0, name);
        if (d != null)
        {
            if (result != null)
            {
                *((double*)d) = atof(result);
            }
            else
            {
                *((double*)d) = 0.0;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns 1 when the attribute is absent; otherwise returns whatever the attribute's own query
    /// returns.
    /// </summary>
    internal static unsafe int TiXmlElementQueryIntAttribute(TiXmlElement* A_0, sbyte* name, int* _value)
    {
        int result;
        TiXmlAttribute* tiXmlAttribute = TiXmlAttributeSetFindConst((TiXmlAttributeSet*)((nint)A_0 + 44), name);
        if (tiXmlAttribute == null)
        {
            result = 1;
        }
        else
        {
            result = TiXmlAttributeQueryIntValue(tiXmlAttribute, _value);
        }
        return result;
    }

    internal static unsafe int TiXmlElementQueryDoubleAttribute(TiXmlElement* A_0, sbyte* name, double* _value)
    {
        int result;
        TiXmlAttribute* tiXmlAttribute = TiXmlAttributeSetFindConst((TiXmlAttributeSet*)((nint)A_0 + 44), name);
        if (tiXmlAttribute == null)
        {
            result = 1;
        }
        else
        {
            result = TiXmlAttributeQueryDoubleValue(tiXmlAttribute, _value);
        }
        return result;
    }

    internal static unsafe void TiXmlDocumentAssign(TiXmlDocument* A_0, TiXmlDocument* copy)
    {
        TiXmlNodeClear((TiXmlNode*)A_0);
        TiXmlDocumentCopyTo(copy, A_0);
        return;
    }

    /// <summary>
    /// Passes the document's own value string as the file name.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlDocumentLoadFile(TiXmlDocument* A_0, TiXmlEncoding encoding)
    {
        bool result = TiXmlDocumentLoadFile(A_0, TiXmlNodeValue((TiXmlNode*)A_0), encoding);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlDocumentSaveFile(TiXmlDocument* A_0)
    {
        bool result = TiXmlDocumentSaveFile(A_0, TiXmlNodeValue((TiXmlNode*)A_0));
        return result;
    }

    /// <summary>
    /// The next pointer is at offset 32. A neighbour whose value (24) and name (20) are both empty
    /// is how the sentinel looks, so reaching one yields null.
    /// </summary>
    internal static unsafe TiXmlAttribute* TiXmlAttributeNext(TiXmlAttribute* A_0)
    {
        TiXmlAttribute* result;
        nint next = (nint)(*((TiXmlAttribute**)((nint)A_0 + 32)));
        if (TiXmlStringEmpty((TiXmlString*)(next + 24)) && TiXmlStringEmpty((TiXmlString*)(next + 20)))
        {
            result = null;
        }
        else
        {
            result = *((TiXmlAttribute**)((nint)A_0 + 32));
        }
        return result;
    }

    /// <summary>
    /// Same end test as TiXmlAttributeNext, applied to the previous pointer at offset 28.
    /// </summary>
    internal static unsafe TiXmlAttribute* TiXmlAttributePrevious(TiXmlAttribute* A_0)
    {
        TiXmlAttribute* result;
        nint prev = (nint)(*((TiXmlAttribute**)((nint)A_0 + 28)));
        if (TiXmlStringEmpty((TiXmlString*)(prev + 24)) && TiXmlStringEmpty((TiXmlString*)(prev + 20)))
        {
            result = null;
        }
        else
        {
            result = *((TiXmlAttribute**)((nint)A_0 + 28));
        }
        return result;
    }

    /// <summary>
    /// atoi stops at the first non-digit, so "12px" gives 12 and text with no leading number gives
    /// 0.
    /// </summary>
    internal static unsafe int TiXmlAttributeIntValue(TiXmlAttribute* A_0)
    {
        int result = atoi(TiXmlStringCStr((TiXmlString *)((nint)A_0 + 24)));
        return result;
    }

    internal static unsafe double TiXmlAttributeDoubleValue(TiXmlAttribute* A_0)
    {
        double result = atof(TiXmlStringCStr((TiXmlString *)((nint)A_0 + 24)));
        return result;
    }

    internal static unsafe void TiXmlCommentAssign(TiXmlComment* A_0, TiXmlComment* @base)
    {
        TiXmlNodeClear((TiXmlNode*)A_0);
        TiXmlCommentCopyTo(@base, A_0);
        return;
    }

    internal static unsafe void TiXmlCommentCopyTo(TiXmlComment* A_0, TiXmlComment* target)
    {
        TiXmlNodeCopyTo((TiXmlNode*)A_0, (TiXmlNode*)target);
        return;
    }

    /// <summary>
    /// Copies the node part and then the CDATA flag at offset 44, so a CDATA section stays CDATA in
    /// the copy.
    /// </summary>
    internal static unsafe void TiXmlTextCopyTo(TiXmlText* A_0, TiXmlText* target)
    {
        TiXmlNodeCopyTo((TiXmlNode*)A_0, (TiXmlNode*)target);
        *((byte*)((nint)target + 44)) = *((byte*)((nint)A_0 + 44));
        return;
    }

    internal static unsafe void TiXmlDeclarationAssign(TiXmlDeclaration* A_0, TiXmlDeclaration* copy)
    {
        TiXmlNodeClear((TiXmlNode*)A_0);
        TiXmlDeclarationCopyTo(copy, A_0);
        return;
    }

    /// <summary>
    /// Copies the node part and the three declaration strings at offsets 44, 48 and 52; the one at
    /// 48 is the encoding read by TiXmlDeclarationEncoding.
    /// </summary>
    internal static unsafe void TiXmlDeclarationCopyTo(TiXmlDeclaration* A_0, TiXmlDeclaration* target)
    {
        TiXmlNodeCopyTo((TiXmlNode*)A_0, (TiXmlNode*)target);
        TiXmlStringSet((TiXmlString*)((nint)target + 44), (TiXmlString*)((nint)A_0 + 44));
        TiXmlStringSet((TiXmlString*)((nint)target + 48), (TiXmlString*)((nint)A_0 + 48));
        TiXmlStringSet((TiXmlString*)((nint)target + 52), (TiXmlString*)((nint)A_0 + 52));
        return;
    }

    internal static unsafe void TiXmlUnknownCopyTo(TiXmlUnknown* A_0, TiXmlUnknown* target)
    {
        TiXmlNodeCopyTo((TiXmlNode*)A_0, (TiXmlNode*)target);
        return;
    }

    internal static unsafe void TiXmlAttributeSetDestroy(TiXmlAttributeSet* A_0)
    {
        TiXmlAttributeDestroy((TiXmlAttribute*)A_0);
        return;
    }

    /// <summary>
    /// Walks the circular list from the first attribute until it comes back to the set; names are
    /// at offset 20 and are compared exactly, so case matters.
    /// </summary>
    internal static unsafe TiXmlAttribute* TiXmlAttributeSetFindConst(TiXmlAttributeSet* A_0, sbyte* _name)
    {
        for (TiXmlAttribute* ptr = *((TiXmlAttribute**)((nint)A_0 + 32)); (nint)ptr != (nint)A_0; ptr = *((TiXmlAttribute**)((nint)ptr + 32)))
        {
            if (strcmp(TiXmlStringCStr((TiXmlString*)((nint)ptr + 20)), _name) == 0)
            {
                return ptr;
            }
        }
        return null;
    }

    /// <summary>
    /// Writes the result into the handle the caller supplies and returns it. A null node in A_0 or
    /// a missing child gives a null handle, so chained lookups need no checks in between.
    /// </summary>
    internal static unsafe TiXmlHandle* TiXmlHandleFirstChild(TiXmlHandle* A_0, TiXmlHandle* copy)
    {
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            TiXmlNode* tiXmlNode = TiXmlNodeFirstChild(*((TiXmlNode**)A_0));
            if (tiXmlNode != null)
            {
                TiXmlHandleConstruct(copy, tiXmlNode);
                result = copy;
                return result;
            }
        }
        TiXmlHandleConstruct(copy, (TiXmlNode*)null);
        result = copy;
        return result;
    }

    internal static unsafe TiXmlHandle* TiXmlHandleFirstChild(TiXmlHandle* A_0, TiXmlHandle* handle, sbyte* value)
    {
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            TiXmlNode* tiXmlNode = TiXmlNodeFirstChild(*((TiXmlNode**)A_0), value);
            if (tiXmlNode != null)
            {
                TiXmlHandleConstruct(handle, tiXmlNode);
                result = handle;
                return result;
            }
        }
        TiXmlHandleConstruct(handle, (TiXmlNode*)null);
        result = handle;
        return result;
    }

    internal static unsafe TiXmlHandle* TiXmlHandleFirstChildElement(TiXmlHandle* A_0, TiXmlHandle* copy)
    {
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            TiXmlElement* tiXmlElement = TiXmlNodeFirstChildElement(*((TiXmlNode**)A_0));
            if (tiXmlElement != null)
            {
                TiXmlHandleConstruct(copy, (TiXmlNode*)tiXmlElement);
                result = copy;
                return result;
            }
        }
        TiXmlHandleConstruct(copy, (TiXmlNode*)null);
        result = copy;
        return result;
    }

    internal static unsafe TiXmlHandle* TiXmlHandleFirstChildElement(TiXmlHandle* A_0, TiXmlHandle* handle, sbyte* value)
    {
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            TiXmlElement* tiXmlElement = TiXmlNodeFirstChildElement(*((TiXmlNode**)A_0), value);
            if (tiXmlElement != null)
            {
                TiXmlHandleConstruct(handle, (TiXmlNode*)tiXmlElement);
                result = handle;
                return result;
            }
        }
        TiXmlHandleConstruct(handle, (TiXmlNode*)null);
        result = handle;
        return result;
    }

    /// <summary>
    /// Steps index times from the first child, so index 2 picks the third child; if the children
    /// run out first, the handle holds null.
    /// </summary>
    internal static unsafe TiXmlHandle* TiXmlHandleChild(TiXmlHandle* A_0, TiXmlHandle* copy, int index)
    {
        TiXmlNode* tiXmlNode;
        int num;
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            tiXmlNode = TiXmlNodeFirstChild(*((TiXmlNode**)A_0));
            for (num = 0; num < index; num++)
            {
                if (tiXmlNode == null)
                {
                    break;
                }
                tiXmlNode = TiXmlNodeNextSibling(tiXmlNode);
            }
            if (tiXmlNode != null)
            {
                TiXmlHandleConstruct(copy, tiXmlNode);
                result = copy;
                return result;
            }
        }
        TiXmlHandleConstruct(copy, (TiXmlNode*)null);
        result = copy;
        return result;
    }

    /// <summary>
    /// Same as above, but counts only children whose value matches.
    /// </summary>
    internal static unsafe TiXmlHandle* TiXmlHandleChild(TiXmlHandle* A_0, TiXmlHandle* handle, sbyte* value, int index)
    {
        TiXmlNode* tiXmlNode;
        int num;
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            tiXmlNode = TiXmlNodeFirstChild(*((TiXmlNode**)A_0), value);
            for (num = 0; num < index; num++)
            {
                if (tiXmlNode == null)
                {
                    break;
                }
                tiXmlNode = TiXmlNodeNextSibling(tiXmlNode, value);
            }
            if (tiXmlNode != null)
            {
                TiXmlHandleConstruct(handle, tiXmlNode);
                result = handle;
                return result;
            }
        }
        TiXmlHandleConstruct(handle, (TiXmlNode*)null);
        result = handle;
        return result;
    }

    /// <summary>
    /// Same as TiXmlHandleChild, counting only element children.
    /// </summary>
    internal static unsafe TiXmlHandle* TiXmlHandleChildElement(TiXmlHandle* A_0, TiXmlHandle* copy, int index)
    {
        TiXmlElement* tiXmlElement;
        int num;
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            tiXmlElement = TiXmlNodeFirstChildElement(*((TiXmlNode**)A_0));
            for (num = 0; num < index; num++)
            {
                if (tiXmlElement == null)
                {
                    break;
                }
                tiXmlElement = TiXmlNodeNextSiblingElement((TiXmlNode*)tiXmlElement);
            }
            if (tiXmlElement != null)
            {
                TiXmlHandleConstruct(copy, (TiXmlNode*)tiXmlElement);
                result = copy;
                return result;
            }
        }
        TiXmlHandleConstruct(copy, (TiXmlNode*)null);
        result = copy;
        return result;
    }

    /// <summary>
    /// Counts only element children whose value matches.
    /// </summary>
    internal static unsafe TiXmlHandle* TiXmlHandleChildElement(TiXmlHandle* A_0, TiXmlHandle* handle, sbyte* value, int index)
    {
        TiXmlElement* tiXmlElement;
        int num;
        TiXmlHandle* result;
        if (*((TiXmlNode**)A_0) != null)
        {
            tiXmlElement = TiXmlNodeFirstChildElement(*((TiXmlNode**)A_0), value);
            for (num = 0; num < index; num++)
            {
                if (tiXmlElement == null)
                {
                    break;
                }
                tiXmlElement = TiXmlNodeNextSiblingElement((TiXmlNode*)tiXmlElement, value);
            }
            if (tiXmlElement != null)
            {
                TiXmlHandleConstruct(handle, (TiXmlNode*)tiXmlElement);
                result = handle;
                return result;
            }
        }
        TiXmlHandleConstruct(handle, (TiXmlNode*)null);
        result = handle;
        return result;
    }

    /// <summary>
    /// The printer does no work when entering or leaving the document, so both return true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlPrinterVisitEnter(TiXmlPrinter* A_0, TiXmlDocument* doc)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlPrinterVisitExit(TiXmlPrinter* A_0, TiXmlDocument* doc)
    {
        bool result = true;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TiXmlBaseIsWhiteSpaceCondensed()
    {
        bool result = CondenseWhiteSpace;
        return result;
    }

    /// <summary>
    /// The char is cast to an unsigned byte before isspace, because the C classification functions
    /// accept only unsigned-char values or EOF and bytes at 128 and above would otherwise arrive
    /// negative. Newline and carriage return are also accepted explicitly.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TiXmlBaseIsWhiteSpace(sbyte c)
    {
        int num;
        if (isspace((int)(byte)c) != 0 || c == 10 || c == 13)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    /// <summary>
    /// With UTF-8, only values below 128 are lowered, so bytes that belong to multi-byte sequences
    /// pass unchanged; other encodings lower every value.
    /// </summary>
    internal static int TiXmlBaseToLower(int v, TiXmlEncoding encoding)
    {
        int result;
        if (encoding == TiXmlEncoding.TIXML_ENCODING_UTF8)
        {
            if (v < 128)
            {
                result = tolower(v);
            }
            else
            {
                result = v;
            }
        }
        else
        {
            result = tolower(v);
        }
        return result;
    }

    /// <summary>
    /// The owning document pointer sits at offset 16 of the attribute.
    /// </summary>
    internal static unsafe void TiXmlAttributeSetDocument(TiXmlAttribute* A_0, TiXmlDocument* doc)
    {
        *((TiXmlDocument**)((nint)A_0 + 16)) = doc;
        return;
    }

    internal static unsafe void TiXmlTextSetCDATA(TiXmlText* A_0, [MarshalAs(UnmanagedType.U1)] bool _cdata)
    {
        *((bool*)((nint)A_0 + 44)) = _cdata;
        return;
    }

    internal static unsafe sbyte* TiXmlDeclarationEncoding(TiXmlDeclaration* A_0)
    {
        sbyte* result = TiXmlStringCStr((TiXmlString*)((nint)A_0 + 48));
        return result;
    }

    /// <summary>
    /// Tab size for column counting, at offset 56 of the document.
    /// </summary>
    internal static unsafe int TiXmlDocumentTabSize(TiXmlDocument* A_0)
    {
        int result = *((int*)((nint)A_0 + 56));
        return result;
    }

    /// <summary>
    /// Bytes of 127 and above always count as letters, so non-ASCII name characters are accepted;
    /// the encoding argument is not consulted.
    /// </summary>
    internal static int TiXmlBaseIsAlpha(byte anyByte, TiXmlEncoding encoding)
    {
        int result;
        if (anyByte < 127)
        {
            result = isalpha((int)anyByte);
        }
        else
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same rule as TiXmlBaseIsAlpha, with isalnum for bytes below 127.
    /// </summary>
    internal static int TiXmlBaseIsAlphaNum(byte anyByte, TiXmlEncoding encoding)
    {
        int result;
        if (anyByte < 127)
        {
            result = isalnum((int)anyByte);
        }
        else
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// The cursor is the first 8 bytes of the parsing data (row at 0, column at 4); the start
    /// pointer is at 8 and the tab size at 12.
    /// </summary>
    internal static unsafe TiXmlCursor* TiXmlParsingDataCursor(TiXmlParsingData* A_0)
    {
        TiXmlCursor* result = (TiXmlCursor*)A_0;
        return result;
    }

    internal static unsafe TiXmlParsingData* TiXmlParsingDataConstruct(TiXmlParsingData* A_0, sbyte* start, int _tabsize, int row, int col)
    {
        // The cursor is cleared to -1 first and then overwritten with the given row and column.
        TiXmlCursorConstruct((TiXmlCursor*)A_0);
        *((sbyte**)((nint)A_0 + 8)) = start;
        *((int*)((nint)A_0 + 12)) = _tabsize;
        *((int*)A_0) = row;
        *((int*)((nint)A_0 + 4)) = col;
        return A_0;
    }

    /// <summary>
    /// Null or empty input returns null rather than a pointer to the terminator. Otherwise returns
    /// the first byte that is not skipped; example: "  &lt;a" returns a pointer to the '&lt;'.
    /// </summary>
    internal static unsafe sbyte* TiXmlBaseSkipWhiteSpace(sbyte* p, TiXmlEncoding encoding)
    {
        byte* ptr;
        sbyte* result;
        if (p != null && *p != 0)
        {
            if (encoding == TiXmlEncoding.TIXML_ENCODING_UTF8)
            {
                while (*p != 0)
                {
                    ptr = (byte*)p;
                    // In UTF-8 mode, the three-byte sequences 239,187,191, then 239,191,190 and
                    // 239,191,191 are skipped like whitespace.
                    if (*ptr == 239 && ptr[1] == 187 && ptr[2] == 191)
                    {
                        p += 3;
                    }
                    else
                    {
                        if (!(*ptr == 239 && ptr[1] == 191 && ptr[2] == 190))
                        {
                            if (!(*ptr == 239 && ptr[1] == 191 && ptr[2] == 191))
                            {
                                if (!TiXmlBaseIsWhiteSpace(*p) && *p != 10 && *p != 13)
                                {
                                    break;
                                }
                                p += 1;
                                continue;
                            }
                        }
                        p += 3;
                    }
                }
            }
            else
            {
                while (*p != 0 && TiXmlBaseIsWhiteSpace(*p) || (*p == 10 || *p == 13))
                {
                    p += 1;
                }
            }
            result = p;
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// A prefix test: true once every character of endTag has matched, even if p goes on. Example:
    /// p "&lt;!--x" with endTag "&lt;!--" gives true. An empty p gives false even when endTag is
    /// empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlBaseStringEqual(sbyte* p, sbyte* endTag, [MarshalAs(UnmanagedType.U1)] bool ignoreCase, TiXmlEncoding encoding)
    {
        sbyte* ptr;
        bool result;
        if (p == null || *p == 0)
        {
            result = false;
        }
        else
        {
            ptr = p;
            if (ignoreCase)
            {
                while (*ptr != 0 && *endTag != 0 && TiXmlBaseToLower((int)(*ptr), encoding) == TiXmlBaseToLower((int)(*endTag), encoding))
                {
                    ptr += 1;
                    endTag += 1;
                }
                if (*endTag == 0)
                {
                    result = true;
                    return result;
                }
            }
            else
            {
                while (*ptr != 0 && *endTag != 0 && *ptr == *endTag)
                {
                    ptr += 1;
                    endTag += 1;
                }
                if (*endTag == 0)
                {
                    result = true;
                    return result;
                }
            }
            result = false;
        }
        return result;
    }

    /// <summary>
    /// The text value is at offset 32; a text with no characters counts as blank and returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TiXmlTextBlank(TiXmlText* A_0)
    {
        uint index = 0u;
        while (index < TiXmlStringLength((TiXmlString*)((nint)A_0 + 32)))
        {
            if (!TiXmlBaseIsWhiteSpace(*TiXmlStringAt((TiXmlString*)((nint)A_0 + 32), index)))
            {
                bool result = false;
                return result;
            }
            index += 1u;
        }
        return true;
    }
}
