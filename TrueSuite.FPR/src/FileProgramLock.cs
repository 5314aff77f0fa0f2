using System;
using System.IO;
using TrueSuite.AUTH;
using TrueSuite.TBAUtilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows;
using System.Runtime.InteropServices;
using NLog;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Works on behalf of the session user read once in the constructor; all lock and unlock calls
    /// use that user and domain.
    /// </summary>
    class FileProgramLock
    {
        NLog.Logger m_objLogger;
        //fields
        string m_strUserName = "";
        string m_strDomainName = "";

        //events
        public event RefreshDataDelegate eventFPLdataUpdate;
        System.IO.FileSystemWatcher m_fwLockedFileWatcher;

        /// <summary>
        /// Definition for the shell file info. 
        /// </summary>
        public struct FileInfomation
        {
            #region Private variables
            /// <summary>
            /// Handle to the icon representing the file.
            /// </summary>
            public IntPtr hIcon;

            /// <summary>
            /// The index of the icon.
            /// </summary>
            public int iIcon;

            /// <summary>
            /// DwAttributes of the file.
            /// </summary>
            public int dwAttributes;

            /// <summary>
            /// DisplayName of the file.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            /// <summary>
            /// TypeName of the file.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
            #endregion
        };

        /// <summary>
        /// Private constructor: the class only holds the shell interop declarations and is never
        /// created.
        /// </summary>
        public class FileInfo
        {
            /// <summary>
            /// Definition for the shell file info. 
            /// </summary>
            public struct FileInfomation
            {
                /// <summary>
                /// Handle to the icon representing the file.
                /// </summary>
                public IntPtr hIcon;

                /// <summary>
                /// The index of the icon.
                /// </summary>
                public int iIcon;

                /// <summary>
                /// DwAttributes of the file.
                /// </summary>
                public int dwAttributes;

                /// <summary>
                /// DisplayName of the file.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string szDisplayName;

                /// <summary>
                /// TypeName of the file.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
                public string szTypeName;
            };

            /// <summary>
            /// Attributes for shell functions.
            /// </summary>
            public enum FileAttributeFlags : int
            {
                /// <summary>
                /// FileAttributeReadonly
                /// </summary>
                FILE_ATTRIBUTE_READONLY = 0x00000001,

                /// <summary>
                ///  FILE_ATTRIBUTE_HIDDEN - Hidden file
                /// </summary>
                FILE_ATTRIBUTE_HIDDEN = 0x00000002,

                /// <summary>
                /// FILE_ATTRIBUTE_SYSTEM - Operating System File
                /// </summary>
                FILE_ATTRIBUTE_SYSTEM = 0x00000004,

                /// <summary>
                /// FILE_ATTRIBUTE_DIRECTORY - Directory
                /// </summary>
                FILE_ATTRIBUTE_DIRECTORY = 0x00000010,

                /// <summary>
                /// FILE_ATTRIBUTE_ARCHIVE - Archive file
                /// </summary>
                FILE_ATTRIBUTE_ARCHIVE = 0x00000020,

                /// <summary>
                /// FILE_ATTRIBUTE_DEVICE - Device
                /// </summary>
                FILE_ATTRIBUTE_DEVICE = 0x00000040,

                /// <summary>
                /// FILE_ATTRIBUTE_NORMAL - File is normal
                /// </summary>
                FILE_ATTRIBUTE_NORMAL = 0x00000080,

                /// <summary>
                /// FILE_ATTRIBUTE_TEMPORARY - File is temporary
                /// </summary>
                FILE_ATTRIBUTE_TEMPORARY = 0x00000100,

                /// <summary>
                /// FILE_ATTRIBUTE_SPARSE_FILE
                /// </summary>
                FILE_ATTRIBUTE_SPARSE_FILE = 0x00000200,

                /// <summary>
                /// FILE_ATTRIBUTE_REPARSE_POINT
                /// </summary>
                FILE_ATTRIBUTE_REPARSE_POINT = 0x00000400,

                /// <summary>
                /// FILE_ATTRIBUTE_COMPRESSED - File is compressed
                /// </summary>
                FILE_ATTRIBUTE_COMPRESSED = 0x00000800,

                /// <summary>
                /// FILE_ATTRIBUTE_OFFLINE
                /// </summary>
                FILE_ATTRIBUTE_OFFLINE = 0x00001000,

                /// <summary>
                /// FILE_ATTRIBUTE_NOT_CONTENT_INDEXED
                /// </summary>
                FILE_ATTRIBUTE_NOT_CONTENT_INDEXED = 0x00002000,

                /// <summary>
                /// FILE_ATTRIBUTE_ENCRYPTED - File is encrypted
                /// </summary>
                FILE_ATTRIBUTE_ENCRYPTED = 0x00004000,
            };

            /// <summary>
            /// Flags for the method GetFileInfo.
            /// </summary>
            public enum GetFileInfoFlags : int
            {
                /// <summary>
                /// SHGFI_ICON - Retrieves the item's icon
                /// </summary>
                SHGFI_ICON = 0x000000100,

                /// <summary>
                /// SHGFI_DISPLAYNAME - Retrieves the name of the file
                /// </summary>
                SHGFI_DISPLAYNAME = 0x000000200,

                /// <summary>
                /// SHGFI_TYPENAME - Retrieves the item's type description
                /// </summary>
                SHGFI_TYPENAME = 0x000000400,

                /// <summary>
                /// SHGFI_ATTRIBUTES - Retrieves item attributes
                /// </summary>
                SHGFI_ATTRIBUTES = 0x000000800,

                /// <summary>
                /// SHGFI_ICONLOCATION - Retrieves the location of the icon
                /// </summary>
                SHGFI_ICONLOCATION = 0x000001000,

                /// <summary>
                /// SHGFI_EXETYPE - Retrieves the EXE type
                /// </summary>
                SHGFI_EXETYPE = 0x000002000,

                /// <summary>
                /// SHGFI_SYSICONINDEX - Retrieves the item's index
                /// </summary>
                SHGFI_SYSICONINDEX = 0x000004000,

                /// <summary>
                /// SHGFI_LINKOVERLAY - Retrieves the item's link overlay
                /// </summary>
                SHGFI_LINKOVERLAY = 0x000008000,

                /// <summary>
                /// SHGFI_SELECTED - Retrieves the selected
                /// </summary>
                SHGFI_SELECTED = 0x000010000,

                /// <summary>
                /// SHGFI_ATTR_SPECIFIED - An attribute is required
                /// </summary>
                SHGFI_ATTR_SPECIFIED = 0x000020000,

                /// <summary>
                /// SHGFI_LARGEICON - Retrieves the file's large icon size
                /// </summary>
                SHGFI_LARGEICON = 0x000000000,

                /// <summary>
                /// SHGFI_SMALLICON - Retrieves the file's small icon size
                /// </summary>
                SHGFI_SMALLICON = 0x000000001,

                /// <summary>
                /// SHGFI_OPENICON - Retrieves the file's open icon
                /// </summary>
                SHGFI_OPENICON = 0x000000002,

                /// <summary>
                /// SHGFI_SHELLICONSIZE - Retrieves the file's normal icon
                /// </summary>
                SHGFI_SHELLICONSIZE = 0x000000004,

                /// <summary>
                /// SHGFI_PIDL - Retrieves the a PIDL
                /// </summary>
                SHGFI_PIDL = 0x000000008,

                /// <summary>
                /// SHGFI_USEFILEATTRIBUTES - Indicates that file attributes are given
                /// </summary>
                SHGFI_USEFILEATTRIBUTES = 0x000000010,

                /// <summary>
                /// SHGFI_ADDOVERLAYS - Apply overlay
                /// </summary>
                SHGFI_ADDOVERLAYS = 0x000000020,

                /// <summary>
                /// SHGFI_OVERLAYINDEX - Retrieves the item's overlay index
                /// </summary>
                SHGFI_OVERLAYINDEX = 0x000000040,
            };

            [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
            public static extern int GetFileInfo(string pszPath, int dwFileAttributes, ref FileInfomation psfi, int cbFileInfo, int uFlags);

            private FileInfo()
            {
            }
        }

        #region DLL Imports
        /// <summary>
        /// Defines the method from Shell32.dll to access the icon and filename from the given file.
        /// </summary>
        ///
        /// <param name="pszPath">Path to the file to be retrieved.</param>
        /// <param name="dwFileAttributes">File Attributes.</param>
        /// <param name="psfi">sfi object for the icon, filename and DisplayName returned from the method.</param>
        /// <param name="cbFileInfo">Size of psfi.</param>
        /// <param name="uFlags">Flags for GetFileInfo.</param>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        public static extern int GetFileInfo(
            string pszPath,
            int dwFileAttributes,
            ref FileInfomation psfi,
            int cbFileInfo,
            int uFlags);

        /// <summary>
        /// Defines the method from Shell32.dll to access an icon and filename from the given file.
        /// </summary>
        ///
        /// <param name="lpszFile">Path to the file to be retrieved.</param>
        /// <param name="nIconIndex">Index for the Icon.</param>
        /// <param name="phiconLarge">Phicon filled by the large icon.</param>
        /// <param name="phiconSmall">Phicon to be filled by the small icon.</param>
        /// <param name="nIcons">Flags for extraction.</param>
        [DllImport("shell32.dll")]
        public static extern uint ExtractIconEx(
            string lpszFile,
            int nIconIndex,
            int[] phiconLarge,
            int[] phiconSmall,
            uint nIcons);

        /// <summary>
        /// Defines the method from User32.dll to destroy an icon.
        /// </summary>
        ///
        /// <param name="hIcon">Icon Handle for destruction.</param>
        [DllImport("User32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);
        #endregion
        public FileProgramLock()
        {
            try { m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log"); } catch { m_objLogger = null; }
            TrueSuite.TBAUtilities.CLoginUserUtilities loginUser = new TBAUtilities.CLoginUserUtilities();
            // The first ref gets the value GetSessionUser puts in its first slot; IsUserEnrolled
            // passes domain first to the same call, so the order here must agree with it.
            loginUser.GetSessionUser(ref m_strUserName, ref m_strDomainName);
        }

        /// <summary>
        /// Returns the FPL status of the user has enabled.
        /// </summary>
        public bool GetFPLStatus()
        {
            // Always returns false; nothing is read.
            if (m_objLogger != null) m_objLogger.Trace("Entering");
            bool bRtStatus = false;

            if (m_objLogger != null) m_objLogger.Trace("Exiting");

            return bRtStatus;
        }

        /// <summary>
        /// sets the File Program Locking status.
        /// </summary>
        /// <param name="bFPLStatus">status of FPL to be set</param>
        public void SetFPLStatus(bool bFPLStatus)
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering");

            
            if (m_objLogger != null) m_objLogger.Trace("Exiting");
        }

        /// <summary>
        /// returns the user name of the currently logged in user
        /// </summary>
        /// <returns>User name of the currently logged in user</returns>
        public string GetLoginUserName()
        {
            // Returns the value cached at construction; later session changes are not picked up.
            if (m_objLogger != null) m_objLogger.Trace("Entering");

            return m_strUserName;
        }

        /// <summary>
        /// Sets the small icon of the given file.
        /// </summary>
        ///
        /// <param name="path">Path to the file.</param>
        ///
        /// <returns>Icon object. Sets the file's small icon</returns>
        public static System.Drawing.Icon GetSmallIcon(string path)
        {
            // A null path is not caught here and goes on to the shell call.
            if (path != string.Empty)
            {
                FileInfo.FileInfomation sfi = new FileInfo.FileInfomation();
                // With SHGFI_USEFILEATTRIBUTES the shell does not touch the disk, so a pattern
                // such as "*.docx" gives the icon for that type.
                FileInfo.GetFileInfo(path, 0, ref sfi, Marshal.SizeOf(sfi), (int)FileInfo.GetFileInfoFlags.SHGFI_ICON |
                    (int)FileInfo.GetFileInfoFlags.SHGFI_USEFILEATTRIBUTES |
                    (int)FileInfo.GetFileInfoFlags.SHGFI_SMALLICON);

                try
                {
                    // The clone is kept and the shell handle destroyed, so the caller owns only
                    // the managed copy.
                    System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(sfi.hIcon).Clone() as System.Drawing.Icon;
                    DestroyIcon(sfi.hIcon);

                    return icon;
                }
                catch
                {
                    // A zero handle from a failed lookup ends here and yields null.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a list of locked files and applications for the current user
        /// </summary>
        ///
        /// <returns>returns a list of locked files and applications for the current user</returns>
        public ICollection<FileProgramLockData> GetLockedFilesAndPrograms()
        {
            if (m_objLogger != null)  m_objLogger.Trace("----Entering GetLockedFilesAndPrograms----");

            ObservableCollection<FileProgramLockData> oc = new ObservableCollection<FileProgramLockData>();
            List<string> lstLockedItem;
            // Items are fetched for the cached user; a null list gives an empty collection.
            TrueSuite.FPL.CFPLModule.GetInstance().GetLockedItemsForUser(m_strUserName, m_strDomainName, out lstLockedItem);
            if ((lstLockedItem != null) && (m_objLogger != null)) m_objLogger.Trace("lstLockedItem.Count: " + lstLockedItem.Count);
            if (lstLockedItem != null)
            {
                for (int iIndex = 0; iIndex < lstLockedItem.Count; iIndex++)
                {
                    FileProgramLockData fileLock = new FileProgramLockData();
                    fileLock.FileName = GetLockedItemsName(lstLockedItem[iIndex]);
                    fileLock.FilePath = lstLockedItem[iIndex];
                    // An icon failure is logged and the item is still added, with no icon.
                    try { fileLock.Icon = ChangeToBitmap(fileLock.FilePath); }
                    catch(Exception e) { if (m_objLogger != null) m_objLogger.Error(e.ToString()); }
                    oc.Add(fileLock);
                }
            }

            if (m_objLogger != null)  m_objLogger.Trace("----Exiting GetLockedFilesAndPrograms----");
            return oc;
        }

        /// <summary>
        /// Change the icon of file to the type System.Windows.Media.Imaging.BitmapImage
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage ChangeToBitmap(string str)
        {
            System.Drawing.Icon submittedIcon;

            // A missing path gets a generic icon from its extension, e.g. "C:\a\b.pdf" asks for
            // "*.pdf"; a path without a dot makes Substring(-1) throw.
            if (!File.Exists(str))
            {
                submittedIcon = GetSmallIcon("*" + str.Substring(str.LastIndexOf('.')));
            }
            else
            {
                // An existing path takes its icon from the path with ".fpl" appended.
                submittedIcon = System.Drawing.Icon.ExtractAssociatedIcon(str + ".fpl");
            }
            // A null icon from GetSmallIcon throws here; GetLockedFilesAndPrograms catches and
            // logs it.
            System.Drawing.Bitmap bitmap = submittedIcon.ToBitmap();
            System.IO.MemoryStream stream = new System.IO.MemoryStream();

            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            bitmap.Dispose();
            submittedIcon.Dispose();

            System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            // The stream is rewound after Save, otherwise the decoder reads from its end and finds
            // nothing.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            // Without BitmapCacheOption.OnLoad the image may read the stream lazily, so it stays
            // open and referenced by the image.
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Removes the given locked files or programs from the Locked items list of the user
        /// </summary>
        public void RemoveLockedFilesAndPrograms(List<string> strList)
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering RemoveLockedFilesAndPrograms()");

            TrueSuite.FPL.CFPLModule.GetInstance().RemoveLockedItemsForUser(m_strUserName, m_strDomainName, strList);

            if (m_objLogger != null) m_objLogger.Trace("Exiting RemoveLockedFilesAndPrograms()");
        }

        /// <summary>
        /// LockFiles the specified files for the user.
        /// </summary>
        /// <param name="strFileNames">The array of filepaths.</param>
        /// <param name="wnParentWindow">The parent window.</param>
        public void LockFiles(string[] strFileNames, Window wnParentWindow)
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering");
            List<string> strFileNamelst = new List<string>();
            foreach (string file in strFileNames)
            {
                strFileNamelst.Add(file);
            }
            // Always true; the list is created above, and a null input array throws in the foreach
            // first.
            if (strFileNamelst != null)
            {
                TrueSuite.FPL.CFPLModule.GetInstance().LockItem(m_strUserName, m_strDomainName, strFileNamelst, wnParentWindow);
            }
            if (m_objLogger != null) m_objLogger.Trace("Exiting");
        }
        /// <summary>
        /// lock the items in the specified folder
        /// </summary>
        /// <param name="strSelectedFolder">string of the path of Selected folder</param>
        /// <param name="wnParentWindow">parent window</param>
        public void LockFolder(string strSelectedFolder, Window wnParentWindow)
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering");

            TrueSuite.FPL.CFPLModule.GetInstance().LockItem(m_strUserName, m_strDomainName, strSelectedFolder, wnParentWindow);

            if (m_objLogger != null) m_objLogger.Trace("Exiting");
        }

        /// <summary>
        /// Unlocks the specified files of the user.
        /// </summary>
        /// <param name="lststrFileName">The string of file paths.</param>
        /// <param name="wnParentWindow">The parent window.</param>
        public void Unlock(List<string>lststrFileName, Window wnParentWindow)
        {
            // Each path gets ".fpl" appended before unlocking, e.g. "C:\docs\a.txt" becomes
            // "C:\docs\a.txt.fpl".
            List<string> lstrfilename = new List<string>();
            if (m_objLogger != null) m_objLogger.Trace("----Entering Unlock----");
            foreach (string file in lststrFileName)
            {
                lstrfilename.Add(file + ".fpl");
            }
            TrueSuite.FPL.CFPLModule.GetInstance().UnLockItem(m_strUserName, m_strDomainName, lstrfilename, wnParentWindow);
            if (m_objLogger != null) m_objLogger.Trace("----Exiting Unlock----");
        }

        /// <summary>
        /// Edits the user.
        /// </summary>
        /// <param name="strFileName">Name of the file.</param>
        public void EditUser(string strFileName, Window parentWindow)
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering");
            if (m_objLogger != null) m_objLogger.Trace("Exiting");
        }

        /// <summary>
        /// Applies the watcher.
        /// </summary>
        public void ApplyWatcher()
        {
            // An earlier watcher is destroyed first, so only one raises the update event.
            DestroyWatcher();
            try
            {
                string appPath = "";
                TrueSuite.TBAUtilities.CDBUtilities.GetInstance().GetDataDirPath(ref appPath);

                // Watches only the file named in Filter inside the data directory; creation,
                // deletion and renames are not reported.
                m_fwLockedFileWatcher = new System.IO.FileSystemWatcher(appPath);
                m_fwLockedFileWatcher.Filter = "TrueSuite.fplds";
                m_fwLockedFileWatcher.Changed += new System.IO.FileSystemEventHandler(OnItemUpdated);
                // Events arrive on a thread-pool thread, so handlers of eventFPLdataUpdate must
                // dispatch to the UI themselves; one save can raise several Changed events.
                m_fwLockedFileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e)
            {
                m_objLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Called when [item updated].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="System.IO.FileSystemEventArgs"/> instance containing the event data.</param>

        private void OnItemUpdated(object source, System.IO.FileSystemEventArgs e)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("----Entering OnItemUpdated Method----");
                if (eventFPLdataUpdate != null)
                {
                    // Any exception from a subscriber is logged and swallowed here.
                    eventFPLdataUpdate();
                }

                if (m_objLogger != null) m_objLogger.Trace("---exit OnItemUpdated Method----");
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Destroys the watcher.
        /// </summary>
        public void DestroyWatcher()
        {
            try
            {
                if (m_fwLockedFileWatcher != null)
                {
                    // Stops events, disposes the watcher and drops the reference.
                    m_fwLockedFileWatcher.EnableRaisingEvents = false;
                    m_fwLockedFileWatcher.Dispose();
                    m_fwLockedFileWatcher = null;
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Gets the name of the locked item.
        /// </summary>
        /// <param name="strLockedItem">The STR locked item.</param>
        /// <returns></returns>
        private string GetLockedItemsName(string strLockedItem)
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering GetLockedItemsName");
            // With no backslash LastIndexOf gives -1, so iStart is 0 and the whole string is
            // returned; e.g. "C:\docs\a.txt" gives "a.txt".
            int iStart = strLockedItem.LastIndexOf("\\") + 1;
            int iSpan = strLockedItem.Length - iStart;
            string strItem = strLockedItem.Substring(iStart, iSpan);
            // A trailing backslash leaves an empty name, so the full path is used instead.
            if (strItem == "")
            {
                strItem = strLockedItem;
            }
            if (m_objLogger != null) m_objLogger.Trace("Exiting GetLockedItemsName");
            return strItem;
        }

        /// <summary>
        /// Gets the locked item path.
        /// </summary>
        /// <param name="strLockedItem">The STR locked item.</param>
        /// <param name="strFileName">Name of the STR file.</param>
        /// <returns></returns>
        private string GetLockedItemsPath(string strLockedItem, string strFileName)
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering GetLockedItemsPath");
            // Assumes strFileName is the tail of strLockedItem; e.g. "C:\docs\a.txt" with "a.txt"
            // gives "C:\docs\".
            string strPath = strLockedItem.Substring(0, strLockedItem.Length - strFileName.Length);
            if (m_objLogger != null) m_objLogger.Trace("Exiting GetLockedItemsPath");
            return strPath;
        }
    }
}
