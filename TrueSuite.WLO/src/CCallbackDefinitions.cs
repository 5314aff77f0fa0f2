/*
 * Declares delegate types for callbacks: one that carries a log-on profile as BSTR strings and
 * 32-bit integers, one with no arguments, and one that passes an integer code.
 */
using System.Runtime.InteropServices;

using TrueSuite.WDS;

namespace TrueSuite.WLO
{
    #region Delegates for IE Plug-in
    /// <summary>
    /// ComVisible(false) keeps this delegate out of COM export. Its parameters and marshaling match
    /// IWebsiteLogOnEvents.FillProfile, so a handler can forward that call without converting
    /// anything.
    /// </summary>
    [ComVisible(false)]
    public delegate void FillProfileDelegate([MarshalAs(UnmanagedType.BStr)]string strWebsite,
                                            [MarshalAs(UnmanagedType.BStr)]string strProfileName,
                                            [MarshalAs(UnmanagedType.BStr)]string strFormID,
                                            [MarshalAs(UnmanagedType.BStr)]string strUserId,
                                            [MarshalAs(UnmanagedType.BStr)]string strPassword,
                                            [MarshalAs(UnmanagedType.I4)]int intAutoSubmit,
                                            [MarshalAs(UnmanagedType.I4)]int intCustomData,
                                            [MarshalAs(UnmanagedType.BStr)]string strCustomData);
    public delegate void ThreadSwitchDelegate();
    public delegate void GUIEventHandler(int code);
    #endregion
}
