/*
 * Defines the COM contracts for website log-on. An IDispatch-only interface has one method that
 * carries a profile's site, form, credentials and flags. Two dual interfaces let callers drive
 * fingerprint setup, form filling, profile data and per-site policy. Strings cross as BSTR and
 * integers as 32-bit values. The second module interface repeats most of the first, adds
 * submit-time setup and a registration check, and drops the datagrid save. Members marked
 * ComVisible(false) take a Hashtable and are hidden from COM, so only managed callers can use
 * them.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

using TrueSuite.WDS;

namespace TrueSuite.WLO
{
    /// <summary>
    /// InterfaceIsIDispatch means COM clients can reach this interface only by late binding through
    /// IDispatch::Invoke. The Guid fixes the interface identity, so changing it breaks clients
    /// built against it.
    /// </summary>
    [ComVisible(true)]
    [Guid("8AD9D43C-A8AC-4a6c-9E89-1C83B5860059")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebsiteLogOnEvents
    {
        /// <summary>
        /// Late-bound clients invoke this method by DispId 1, so the id must stay fixed even if the
        /// method is renamed.
        /// </summary>
        [DispId(1)]
        void FillProfile(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.BStr)]
            string strProfileName,
            [MarshalAs(UnmanagedType.BStr)]
            string strFormID,
            [MarshalAs(UnmanagedType.BStr)]
            string strUserId,
            [MarshalAs(UnmanagedType.BStr)]
            string strPassword,
            [MarshalAs(UnmanagedType.I4)]
            int intAutoSubmit,
            [MarshalAs(UnmanagedType.I4)]
            int intCustomData,
            [MarshalAs(UnmanagedType.BStr)]
            string strCustomData);

    }

    /// <summary>
    /// In a dual interface, clients can call through the vtable as well as IDispatch. Member order
    /// therefore fixes the vtable layout, and adding, removing or reordering methods breaks
    /// early-bound clients built against this Guid.
    /// </summary>
    [ComVisible(true)]
    [Guid("4290CA27-61F9-4b4b-A999-82E7162F69EB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWebsiteLogOnModule
    {
        void StartFingerPrintSetup(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.I4)]
            int intTransactionOwner);

        void StartFilling(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.I4)]
            int intTransactionOwner);

        void AbortCurrentTransaction();

        void SendProfileData(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.BStr)]
            string strFormId,
            [MarshalAs(UnmanagedType.BStr)]
            string strUserId,
            [MarshalAs(UnmanagedType.BStr)]
            string strPasswd);

        void UpdateWebLogOnDetails(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void RemoveFingerPrintLogOn(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void SetAutomaticLogon(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void RemoveWebsite(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void RemoveProfile(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.BStr)]
            string strProfile);

        /// <summary>
        /// Hashtable has no direct COM form, so ComVisible(false) hides this member from COM
        /// clients. The policy table comes back through an out parameter.
        /// </summary>
        [ComVisible(false)]
        void GetLogInPolicyForSites(out Hashtable htWebLogInPolicy);

        [ComVisible(false)]
        void SetLogInPolicyForSites(Hashtable htWebLogInPolicy);

        /// <summary>
        /// Takes a WDSUser from TrueSuite.WDS. This method has no counterpart in
        /// IWebsiteLogOnModule2.
        /// </summary>
        void SaveLogInfromDatagrid(WDSUser objWDSUser);

        /// <summary>
        /// Status crosses as a plain int, and GetWebLogOnStatus is the matching read.
        /// </summary>
        void SetWebLogOnStatus(int intStatus);

        int GetWebLogOnStatus();

    }
    /// <summary>
    /// A separate interface with its own Guid, not derived from IWebsiteLogOnModule, so its vtable
    /// order is independent of the first one. It adds StartFingerPrintSetupOnSubmit and
    /// IsAppRegisteredAndUserVerified.
    /// </summary>
    [ComVisible(true)]
    [Guid("FAA7790B-7FB5-4a27-A064-43583962DCF0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWebsiteLogOnModule2
    {
        void StartFingerPrintSetup(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.I4)]
            int intTransactionOwner);

        /// <summary>
        /// Unlike StartFingerPrintSetup, this also takes the form id and credentials together with
        /// the site and owner.
        /// </summary>
        void StartFingerPrintSetupOnSubmit(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.I4)]
            int intTransactionOwner,
            [MarshalAs(UnmanagedType.BStr)]
            string strFormId,
            [MarshalAs(UnmanagedType.BStr)]
            string strUserId,
            [MarshalAs(UnmanagedType.BStr)]
            string strPasswd);

        /// <summary>
        /// The three strings are ref BSTRs. Values can flow in both directions, so the
        /// implementation can hand back form id, user id and password along with the bool result.
        /// </summary>
        bool IsAppRegisteredAndUserVerified(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.I4)]
            int intTransactionOwner,
            [MarshalAs(UnmanagedType.BStr)]
            ref string strFormId,
            [MarshalAs(UnmanagedType.BStr)]
            ref string strUserId,
            [MarshalAs(UnmanagedType.BStr)]
            ref string strPasswd);

        void StartFilling(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.I4)]
            int intTransactionOwner);

        void AbortCurrentTransaction();

        void SendProfileData(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.BStr)]
            string strFormId,
            [MarshalAs(UnmanagedType.BStr)]
            string strUserId,
            [MarshalAs(UnmanagedType.BStr)]
            string strPasswd);

        void UpdateWebLogOnDetails(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void RemoveFingerPrintLogOn(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void SetAutomaticLogon(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void RemoveWebsite(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite);

        void RemoveProfile(
            [MarshalAs(UnmanagedType.BStr)]
            string strWebsite,
            [MarshalAs(UnmanagedType.BStr)]
            string strProfile);

        [ComVisible(false)]
        void GetLogInPolicyForSites(out Hashtable htWebLogInPolicy);

        [ComVisible(false)]
        void SetLogInPolicyForSites(Hashtable htWebLogInPolicy);
        void SetWebLogOnStatus(int intStatus);

        int GetWebLogOnStatus();


    }
}
