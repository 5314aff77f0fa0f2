/*
 * Launches a user's configured quick-launch items after a fingerprint match. StartQuickLaunch
 * checks that the quick-launch flag is on for the account running this process and that the given
 * user passes the enrollment check. It then fetches that user's item list for the finger and
 * splits it into websites and local files. Websites go to the default browser, which is found
 * through registry lookups that differ between pre-Vista and later systems; Internet Explorer is
 * driven either by starting its executable or through COM automation, chosen by the two version
 * checks, and a COM failure falls back to Firefox. Local items start only if the file exists.
 */
using System;
using System.Collections.Generic;
using SHDocVw;
using NLog;
using System.Diagnostics;

using TrueSuite.OAE;
using TrueSuite.OAE.Domain;
using TrueSuite.EDS;
using TrueSuite.Icons;
using TrueSuite.TBAUtilities;

namespace TrueSuite.TouchControl
{
    /// <summary>
    /// Holds no per-instance state; the logger is static and shared by every instance, so each
    /// construction replaces it.
    /// </summary>
    class QuickLaunch
    {
        static Logger m_Logger = null;

        /// <summary>
        /// If the logger cannot be obtained it is left null, and every logging call in the class
        /// checks for null first, so the class works without logging.
        /// </summary>
        public QuickLaunch()
        {
            try
            {
                m_Logger = LogManager.GetLogger("TrueSuite.TouchControl.Log");
            }
            catch (Exception)
            {
                m_Logger = null;
            }
        }

        ~QuickLaunch()
        {
        }


        /// <summary>
        /// On systems with major version 6 or above this returns true without reading anything.
        /// Below that it reads the Internet Explorer Version value and compares the digits before
        /// the first dot. For example, "8.0.6001" gives iPos 1 and "8", and 8 &gt; 6, so the result
        /// is true, while "6.0.2900" gives 6 and false. A missing value or a leading dot gives
        /// false. A value with no dot makes IndexOf return -1, Substring throws, and the catch
        /// returns the initial true; a non-numeric prefix also returns true.
        /// </summary>
        public  bool IsIEVersionAbove6() 
        {
            bool bRet = true;
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering IsIEVersion6()"); }
                if (Environment.OSVersion.Version.Major < 6)
                {
                    if (m_Logger != null)
                    { m_Logger.Trace("OS Version is Windows XP"); }

                    CRegistryServices RegistryService = new CRegistryServices();

                    string m_strIEVersion = 
                        RegistryService.GetValue(
                        0, 
                        "Software\\Microsoft\\Internet Explorer", 
                        "Version");

                    if (m_strIEVersion != null)
                    {
                        int iPos = 0;
                        iPos = m_strIEVersion.IndexOf('.');

                        // IndexOf never returns more than Length - 1, so this test only rejects a
                        // value that starts with a dot.
                        if (iPos == 0 || iPos > m_strIEVersion.Length -1)
                        {
                            bRet = false;
                        }
                        else
                        {
                            string strDest = m_strIEVersion.Substring(0, iPos);
                            // Only the major part is compared, so "10.0" counts as above 6 while
                            // "6.5" does not.
                            if (Convert.ToInt32(strDest) > 6)
                            {
                                if (m_Logger != null)
                                { m_Logger.Trace("IE Version is above 6"); }    

                                bRet = true;
                            }
                            else
                            {
                                bRet = false;
                            }
                        }
                    }
                    else
                    {
                        bRet = false;
                    }
                }               
                // The finally block logs before this value is returned; the return after the catch
                // is reached only when an exception was thrown.
                return bRet;
            }

            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in IsIEVersion6(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting IsIEVersion6() with bRet= " + bRet.ToString()); }
            }
            // Reached only after an exception; bRet holds whatever was set before the throw.
            return bRet;
        }

        /// <summary>
        /// Returns true only on OS version 6.0 with a Version value whose part before the first dot
        /// is 7, for example "7.0.6000"; a value that starts with a dot also yields true. Every
        /// other OS version, a missing value, or another major version gives false, and exceptions
        /// (no dot, a non-numeric prefix) leave the initial false. StartQuickLaunch uses the result
        /// to hide the COM browser window.
        /// </summary>
        public bool IsVistaAndIE7()
        {
            bool bRet = false;
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering IsVistaAndIE7()"); }
                if (Environment.OSVersion.Version.Major == 6 && 
                    Environment.OSVersion.Version.Minor == 0)
                {
                    if (m_Logger != null)
                    { m_Logger.Trace("OS version is Vista."); }

                    CRegistryServices RegistryService = new CRegistryServices();

                    string m_strIEVersion = 
                        RegistryService.GetValue(
                        0,
                        "Software\\Microsoft\\Internet Explorer",
                        "Version");

                    if (m_strIEVersion != null)
                    {
                        int iPos = 0;
                        iPos = m_strIEVersion.IndexOf('.');

                        // Unlike IsIEVersionAbove6, a leading dot here gives true.
                        if (iPos == 0 || iPos > m_strIEVersion.Length - 1)
                        {
                            bRet = true;
                        }
                        else 
                        {
                            string strDest = m_strIEVersion.Substring(0, iPos);
                            if (Convert.ToInt32(strDest) == 7)
                            {
                                if (m_Logger != null)
                                { m_Logger.Trace("IE Version is 7"); }
                                bRet = true;
                            }
                            else
                            {
                                bRet = false;
                            }
                        }                        
                     }
                }
                return bRet;
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in IsVistaAndIE7(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting IsVistaAndIE7() with bRet= " + bRet.ToString()); }
            }
            return bRet;
        }

        /// <summary>
        /// Runs the whole launch and logs and swallows any exception, so callers never see a
        /// failure. Websites are handled before local items, so an exception in the browser steps
        /// (for example a null item list or an unquoted browser command) also stops the local items
        /// from starting. intFingerID is cast to eFingerType with no range check.
        /// </summary>
        public void StartQuickLaunch(string strUserName, string strDomainName, int intFingerID)
        {
            try
            {
                bool bIEDisabled = false;
                if (m_Logger != null)
                { m_Logger.Trace("Entering StartQuickLaunch()"); }
                if (m_Logger != null)
                { m_Logger.Trace("UserName = {0}; DomainName = {1}; FingerID = {2}", strUserName, strDomainName, intFingerID.ToString()); }

                // The enabled flag is read for the account running this process, while the
                // enrollment check and the item lookup use the passed names, and both conditions
                // must hold. Enrollment must return nonzero here, whereas TouchToLaunch requires
                // zero.
                if (IsQuickLaunchEnabled() && 
                    CEnrollmentDatastore.GetInstance().IsUserEnrolled(strUserName, strDomainName) != 0)
                {
                    if (m_Logger != null)
                    { m_Logger.Trace("Prepare to launch Application"); }

                    List<QLData> QLDataList = null;

                    // The list is filled through the ref parameter; if it is left null, the Count
                    // on the next line throws and the outer catch ends the method.
                    QuickLaunchModule.GetInstance().GetQLDataForUser(
                        strUserName, strDomainName, (eFingerType)intFingerID,
                        ref QLDataList);
                    if (QLDataList.Count > 0)
                    {
                        if (m_Logger != null)
                        { m_Logger.Trace("Item is not Zero, Launch Item"); }

                        List<QLData> QLWebsiteDataList = new List<QLData>();
                        List<QLData> QLLocalItemDataList = new List<QLData>();
                        // Items with an empty or null path, or with a type other than local item
                        // or website, are dropped; each list keeps the order of the source list.
                        foreach (QLData qldata in QLDataList)
                        {
                            if (qldata.QLIconLaunchPath != "" && qldata.QLIconLaunchPath != null)
                            {
                                if (m_Logger != null)
                                { m_Logger.Trace("Launch: " + qldata.QLIconLaunchPath); }

                                if (qldata.QLDataBaseType == eQLIconDataBaseType.eLocalItem)
                                {
                                    QLLocalItemDataList.Add(qldata);
                                }
                                else if (qldata.QLDataBaseType == eQLIconDataBaseType.eWebsite)
                                {
                                    QLWebsiteDataList.Add(qldata);
                                }
                            }
                        }
                        // The website block always runs before the local items, whatever the
                        // browser outcome.
                        if (QLWebsiteDataList.Count > 0)
                        {
                            if (m_Logger != null)
                            { m_Logger.Trace("Website Count: " + QLWebsiteDataList.Count.ToString()); }

                            // strFFPath stays empty unless a Firefox branch fills it, and it is
                            // only used when bBrowserIsFF is true or the IE fallback looks it up
                            // again.
                            bool bBrowserIsFF = false;
                            string strFFPath = "";

                            CRegistryServices RegistryService = new CRegistryServices();
                            // A major version above 5 means Vista or later, where the per-user
                            // default comes from the UserChoice Progid; a missing value is treated
                            // as an empty string, which then counts as IE.
                            if (Environment.OSVersion.Version.Major > 5)
                            {
                                if (m_Logger != null)
                                { m_Logger.Trace("OS is Above Windows XP"); }

                                string str_BrowserPath = 
                                    RegistryService.GetValue(
                                    1, 
                                    "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice", 
                                    "Progid") ?? "";

                                if (m_Logger != null)
                                { m_Logger.Trace("Default Internet Browser is: " + str_BrowserPath); }
                                // The "ie" test runs first, so any Progid that contains those two
                                // letters counts as IE; a Progid that matches neither test is also
                                // treated as IE.
                                if (str_BrowserPath.ToLower().Contains("ie"))
                                {
                                    bBrowserIsFF = false;
                                }
                                else if (str_BrowserPath.ToLower().Contains("firefox"))
                                {
                                    bBrowserIsFF = true;
                                    string str_App_in_Exe =
                                        RegistryService.GetValue(
                                            2,
                                            "http\\shell\\open\\command",
                                            "");
                                    // The open command normally quotes the executable. For
                                    // example, "\"C:\\x\\firefox.exe\" -url \"%1\"" splits on
                                    // quotes so element 1 is the exe path. An unquoted command has
                                    // no element 1, and the resulting exception is caught only by
                                    // the outer handler, which ends the whole launch.
                                    string[] strSplitApp_in_Exe = str_App_in_Exe.Split('"');
                                    strFFPath = strSplitApp_in_Exe[1];
                                }
                                else
                                {
                                    bBrowserIsFF = false;
                                }
                            }
                            else
                            {
                                if (m_Logger != null)
                                { m_Logger.Trace("OS is Windows XP"); }

                                // Before Vista the executable comes directly from the quoted http
                                // open command, split as in the Firefox branch above and matched
                                // by exe name.
                                string str_Web_Http = RegistryService.GetValue(2, "http\\shell\\open\\command", "");
                                string[] strSplit_Web_Http = str_Web_Http.Split('"');
                                if (m_Logger != null)
                                { m_Logger.Trace("Default Internet Browser is: " + strSplit_Web_Http[1]); }

                                if (strSplit_Web_Http[1].ToLower().Contains("iexplore.exe"))
                                {
                                    bBrowserIsFF = false;
                                }
                                else if (strSplit_Web_Http[1].ToLower().Contains("firefox.exe"))
                                {
                                    bBrowserIsFF = true;
                                    strFFPath = strSplit_Web_Http[1];
                                }
                                else
                                {
                                    bBrowserIsFF = false;
                                }
                            }

                            // Any browser other than Firefox is handled as Internet Explorer.
                            if (bBrowserIsFF == false)
                            {
                                if (m_Logger != null)
                                { m_Logger.Trace("Default Internet Browser is IE"); }

                                // On XP with IE 6 or older, each URL starts its own iexplore
                                // process. Later IE versions, and every system from Vista on
                                // (where IsIEVersionAbove6 is always true), use COM automation.
                                if (IsIEVersionAbove6() == false) 
                                {
                                    if (m_Logger != null)
                                    { m_Logger.Trace("IE Version is equal to 6"); }
                                    foreach (QLData qldata in QLWebsiteDataList)
                                    {
                                        // No exception handling surrounds these starts, so a
                                        // failure here goes to the outer catch and skips the local
                                        // items.
                                        Process.Start("IEXPLORE.EXE", qldata.QLIconLaunchPath);
                                    }
                                }
                                else
                                {
                                    if (m_Logger != null)
                                    { m_Logger.Trace("IE Version is above 6"); }

                                    try
                                    {
                                        // Creating the COM object or navigating can throw when
                                        // Internet Explorer is unavailable; the catch below turns
                                        // any such failure into the Firefox fallback. The window
                                        // is hidden on Vista with IE 7 and shown otherwise.
                                        InternetExplorer m_objIE = new InternetExplorerClass();
                                        
                                        if (IsVistaAndIE7() == true)
                                        {
                                            m_objIE.Visible = false;
                                        }
                                        else
                                        {
                                            m_objIE.Visible = true;
                                        }
                                        // Both values are boxed once and passed by ref to every
                                        // Navigate call; the flags slot reuses oFlags for the
                                        // frame, post data and headers arguments.
                                        object oFlags = (object)0x0000;
                                        object oWind_Tab = (object)2048;
                                        // Despite its name, bFirstTime becomes true after the
                                        // first URL. The first navigation uses zero flags on the
                                        // new window, and every later one passes oWind_Tab as the
                                        // Flags argument of Navigate on the same object.
                                        bool bFirstTime = false;

                                        foreach (QLData qldata in QLWebsiteDataList)
                                        {
                                            if (m_Logger != null)
                                            { m_Logger.Trace("bef Launch: " + qldata.QLIconLaunchPath); }

                                            if (bFirstTime == true)
                                            {
                                                m_objIE.Navigate(
                                                    qldata.QLIconLaunchPath,
                                                    ref oWind_Tab,
                                                    ref oFlags,
                                                    ref oFlags,
                                                    ref oFlags);
                                            }
                                            else
                                            {
                                                m_objIE.Navigate(
                                                    qldata.QLIconLaunchPath,
                                                    ref oFlags,
                                                    ref oFlags,
                                                    ref oFlags,
                                                    ref oFlags);
                                                bFirstTime = true;
                                            }
                                            if (m_Logger != null)
                                            { m_Logger.Trace("aft Launch: " + qldata.QLIconLaunchPath); }
                                        }
                                    }
                                    catch (Exception ecom)
                                    {
                                        // Any exception in this block sets the flag, even one
                                        // thrown after some URLs have opened, and the whole
                                        // website list is then sent to Firefox, including URLs IE
                                        // already opened.
                                        bIEDisabled = true;
                                        if (m_Logger != null)
                                        { m_Logger.Error("IE was disabled, detail info is: " + ecom.Message); }
                                    }                                    
                                }
                            }
                            else
                            {
                                if (m_Logger != null)
                                { m_Logger.Trace("Default Internet Browser is FireFox"); }

                                // Several URLs are passed as one space-separated argument string
                                // with a trailing space, for example "a.com b.com "; a single URL
                                // gets "-new-window" in front. The list is never empty here
                                // because this block runs only when the website count is above
                                // zero.
                                if (QLWebsiteDataList.Count > 1)
                                {
                                    string strAllPath = "";
                                    string strPath = "";
                                    foreach (QLData qldata in QLWebsiteDataList)
                                    {   
                                        // Only a prefix of "http:\" or "http:\\" with backslashes is
                                        // matched and stripped, so "http:\abc" and "http:\\abc" give
                                        // "abc". URLs written with forward slashes pass through
                                        // unchanged.
                                        if (qldata.QLIconLaunchPath.ToLower().StartsWith("http:\\"))
                                        {
                                            strPath = 
                                                qldata.QLIconLaunchPath.Remove(0, 6).TrimStart('\\');
                                        }
                                        else
                                        {
                                            strPath = qldata.QLIconLaunchPath;
                                        }
                                        strAllPath = strAllPath + strPath + " ";
                                    }
                                    // strFFPath was filled by whichever registry branch detected
                                    // Firefox as the default.
                                    Process.Start(strFFPath, strAllPath);

                                }
                                else
                                {
                                    string ss_path = "";
                                    // The same prefix stripping as the loop above, applied to the
                                    // single URL.
                                    if (QLWebsiteDataList[0].QLIconLaunchPath.ToLower().StartsWith("http:\\"))
                                    {
                                        ss_path = QLWebsiteDataList[0].QLIconLaunchPath.Remove(0, 6).TrimStart('\\');
                                    }
                                    else
                                    {
                                        ss_path = QLWebsiteDataList[0].QLIconLaunchPath;
                                    }
                                    Process.Start(strFFPath, "-new-window " + ss_path);
                                }
                            }

                            // Reached only when the COM path failed. The Firefox path is looked up
                            // again from the Mozilla registry key, so this runs even when Firefox
                            // is not the default browser, and any failure here is swallowed
                            // without a log entry.
                            if (bIEDisabled)
                            {
                                if (m_Logger != null)
                                { m_Logger.Error("handle IE was disabled scenario"); }
                                try
                                {
                                    string strSubKey_Version = null;
                                    string strSubKey_Main = null;
                                    // IntPtr.Size is the pointer size of this process, which is 8
                                    // when it runs as 64-bit and selects the Wow6432Node view of
                                    // the key.
                                    if(IntPtr.Size == 8)
                                    {
                                        if (m_Logger != null)
                                        { m_Logger.Error("64 bit OS"); }
                                        strSubKey_Version =
                                            RegistryService.GetValue(
                                                0,
                                                "SOFTWARE\\Wow6432Node\\Mozilla\\Mozilla FireFox\\",
                                                "CurrentVersion");
                                        // The main subkey is built from the CurrentVersion value,
                                        // so a version string V gives "...\\Mozilla
                                        // FireFox\\V\\main\\"; a null version concatenates as
                                        // empty.
                                        strSubKey_Main = "SOFTWARE\\Wow6432Node\\Mozilla\\Mozilla FireFox\\" + strSubKey_Version + "\\main\\";
                                    }
                                    else if (IntPtr.Size == 4)
                                    {
                                        if (m_Logger != null)
                                        { m_Logger.Error("32 bit OS"); }
                                        strSubKey_Version =
                                            RegistryService.GetValue(
                                                0,
                                                "SOFTWARE\\Mozilla\\Mozilla FireFox\\",
                                                "CurrentVersion");
                                        strSubKey_Main = "SOFTWARE\\Mozilla\\Mozilla FireFox\\" + strSubKey_Version + "\\main\\";
                                    }                                
                                    // If the lookup returns null, Process.Start below throws and
                                    // the empty catch ends the fallback silently.
                                    strFFPath =
                                        RegistryService.GetValue(
                                            0,
                                            strSubKey_Main,
                                            "PathToExe");

                                    if (m_Logger != null)
                                    { m_Logger.Error("strFireFoxPath is " + strFFPath); }

                                    // The same argument building as the default-Firefox branch:
                                    // space-joined for several URLs, "-new-window" for one.
                                    if (QLWebsiteDataList.Count > 1)
                                    {
                                        string strAllPath = "";
                                        string strPath = "";
                                        foreach (QLData qldata in QLWebsiteDataList)
                                        {   
                                            if (qldata.QLIconLaunchPath.ToLower().StartsWith("http:\\"))
                                            {
                                                strPath = 
                                                    qldata.QLIconLaunchPath.Remove(0, 6).TrimStart('\\');
                                            }
                                            else
                                            {
                                                strPath = qldata.QLIconLaunchPath;
                                            }
                                            strAllPath = strAllPath + strPath + " ";
                                        }
                                        Process.Start(strFFPath, strAllPath);
      
                                    }
                                    else
                                    {
                                        string ss_path = "";
                                        if(QLWebsiteDataList[0].QLIconLaunchPath.ToLower().StartsWith("http:\\"))
                                        {
                                            ss_path = QLWebsiteDataList[0].QLIconLaunchPath.Remove(0, 6).TrimStart('\\');
                                        }
                                        else
                                        {
                                            ss_path = QLWebsiteDataList[0].QLIconLaunchPath;
                                        }
                                        Process.Start(strFFPath, "-new-window " + ss_path);
                                    }

                                }
                                catch (Exception)
                                {
                                }
                            }
                        }


                        // Local items are started regardless of the website results, unless an
                        // exception ended the method earlier. Each path must name an existing
                        // file, so folders and missing files are skipped silently.
                        if (QLLocalItemDataList.Count > 0)
                        {
                            if (m_Logger != null)
                            { m_Logger.Trace("Local Item Count: " + QLLocalItemDataList.Count.ToString()); }
                            Process p = null;
                            foreach (QLData qldata in QLLocalItemDataList)
                            {
                                if (System.IO.File.Exists(qldata.QLIconLaunchPath))
                                {
                                    p = new Process();
                                    // The launch path becomes the file name of a fresh
                                    // ProcessStartInfo with no arguments.
                                    p.StartInfo = new ProcessStartInfo(qldata.QLIconLaunchPath);
                                    p.Start();
                                }
                            }
                        }
                    }
                }
                // Runs on every path that did not throw, including when quick launch is disabled
                // or the user fails the enrollment check.
                GC.Collect();
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in StartQuickLaunch(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting StartQuickLaunch()"); }
            }
        }

        /// <summary>
        /// Reads the quick-launch flag for the account running this process, not for the user
        /// passed to StartQuickLaunch. bRet starts false, and on an exception the error is logged
        /// and the current value is returned.
        /// </summary>
        private bool IsQuickLaunchEnabled()
        {
            if (m_Logger != null)
            { m_Logger.Trace("Entering IsQuickLaunchEnabled()"); }
            bool bRet = false;
            try
            {
                CEnrollmentDatastore.GetInstance().GetQLFlag(Environment.UserName,
                        Environment.UserDomainName,
                        ref bRet);

                if (bRet)
                {
                    if (m_Logger != null)
                    { m_Logger.Trace("QuickLaunch is enabled"); }
                }
                else
                {
                    if (m_Logger != null)
                    { m_Logger.Trace("QuickLaunch is disabled"); }
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in IsQuickLaunchEnabled(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting IsQuickLaunchEnabled()"); }
            }

            return bRet;
        }

    }
}
