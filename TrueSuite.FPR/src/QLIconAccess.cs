using System;
using System.Collections.Generic;
using System.Linq;
using TrueSuite.OAE;
using TrueSuite.Icons;
using System.Windows;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Media.Imaging;
using NLog;
using TrueSuite.TBAUtilities;
using System.Windows.Controls;

namespace TrueSuite.FPR
{
    /// <summary>
    ///  class which wraps Quick Launch Icon Image and ToolTIp to be used by datagrid to display Image
    /// </summary>
    class QLImageForDG
    {
        private BitmapImage m_Image;
        private string m_ToolTip;

        public BitmapImage ImageForDG
        {
            get { return m_Image; }
            set { m_Image = value; }
        }

        public string ToolTipForDG
        {
            get { return m_ToolTip; }
            set { m_ToolTip = value; }
        }

        public QLImageForDG()
        {
            // An empty BitmapImage is never initialised, so a row keeps it only until ImageForDG
            // is set.
            m_Image = new BitmapImage();

            m_ToolTip = "";
        }


    }

    /// <summary>
    /// Fetches Quick Launch Icon data of the session user and converts it for use by the Data Grid
    /// </summary>
    class QLIconData
    {
        #region Constructors and Finalizers
        /// <summary>
        /// Reads the session user once here; every later query in this instance uses that user and
        /// domain.
        /// </summary>
        public QLIconData()
        {
            try
            {
                // The logger field is static, so each new instance replaces it for all static
                // helpers too.
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception Ex)
            {
                // A null logger is allowed; every log call below checks for null first.
                m_objLogger = null;
            }

            TrueSuite.TBAUtilities.CLoginUserUtilities objLoginUserUtilities = new TrueSuite.TBAUtilities.CLoginUserUtilities();
            objLoginUserUtilities.GetSessionUser(ref m_strUserName, ref m_strDomainName);
        }
        #endregion

        /// <summary>
        /// Function to fetch Quick Launch Icon Data from Database.
        /// Called by CManageWebSite class.
        /// Converts the icon data to appropriate version to be used in Data Grid
        /// </summary>
        public List<QLImageForDG> GetWebsiteQLIconData()
        {
            return GetQLIconData(eQLIconDataBaseType.WEBSITE_TYPE);
        }

        /// <summary>
        /// Function to fetch OEM bundled browser Quick Launch Icon Data from Database.
        /// </summary>
        public List<QLImageForDG> GetOEMQLIconData()
        {
            return GetQLIconData(eQLIconDataBaseType.OEM_BUNDLED_BROWSER_TYPE);
        }

        /// <summary>
        /// Function to fetch Quick Launch Icon Data from Database.
        /// Called by CManageApplications class.
        /// Converts the icon data to appropriate version to be used in Data Grid
        /// </summary>
        public List<QLImageForDG> GetApplicationQLIconData()
        {
            return GetQLIconData(eQLIconDataBaseType.APPLICATION_TYPE);
        }

        /// <summary>
        /// Calls the Quick launch Module and fetch Quick Launch Icons from database.
        /// Called by GetWebsiteQLIconData() and GetApplicationQLIconData() to get WebSite and Application Icon Data.
        /// Converts the icon data to appropriate version to be used in Data Grid for both cases.
        /// Sends a List of QLImageForDG type class objects.
        /// Using QLImageForDG, Datagrid associates Icon Image and tool tip.
        /// </summary>
        /// <param name="QLIconDBType">Whether to fetch Website QuickLaunch Icon Data or Application QuickLaunch Data</param>
        /// <returns>List of QLImageforDG class objects</returns>
        public List<QLImageForDG> GetQLIconData(eQLIconDataBaseType QLIconDBType)
        {
            // Stays null only if the list allocation itself throws; otherwise the caller gets a
            // list, possibly empty.
            List<QLImageForDG> objLstQLImageForDG = null;
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering GetQLIconData()");
                }

                objLstQLImageForDG = new List<QLImageForDG>();

                // out param lstQLIcon
                List<QLIcon> lstQLIcon = null;
                // get icon
                QuickLaunchModule.GetInstance().GetQLIconForUser(m_strUserName, m_strDomainName, QLIconDBType, out lstQLIcon);

                QLImageForDG objQLImageForDG = null;
                BitmapImage bitmapImage = null;
                QLImage objQLImage = null;

                // if something found
                if (lstQLIcon != null)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("QLIcon Count Is: " + lstQLIcon.Count);
                    }
                    ContextMenu objContextMenu = null;
                    MenuItem objMenuItem = null;

                    // loop
                    foreach (QLIcon objQLIcon in lstQLIcon)
                    {
                        try
                        {
                        // create a data grid usable structure
                        objQLImageForDG = new QLImageForDG();

                        // This menu is built for each icon but never attached to the row, so it
                        // has no effect on the grid.
                        objContextMenu = new ContextMenu();
                        objMenuItem = new MenuItem();
                        objMenuItem.Header = "delete";
                        objMenuItem.ToolTip = objQLIcon.QLIconTip;
                        objContextMenu.Items.Add(objMenuItem);

                        // An icon type not matched below keeps this uninitialised image, and the
                        // row is still added.
                        bitmapImage = new BitmapImage();
                        


                        // see if the icon is a resource
                        if (objQLIcon.QLIconType == eQLIconType.RESOURCE_TYPE_QLICON)  // check internal resource
                        {
                            if (m_objLogger != null)
                            {
                                m_objLogger.Trace("Internal DataBase Icon Resource");
                            }
                            bitmapImage.BeginInit();
                            // A relative URI is resolved against the application, so QLIconUri
                            // must be a path within its resources.
                            bitmapImage.UriSource = new Uri(objQLIcon.QLIconUri, UriKind.Relative);
                            // end it
                            bitmapImage.EndInit();
                        }
                        else if (objQLIcon.QLIconType == eQLIconType.CUSTOM_TYPE_QLICON) // custom icon stored in database
                        {
                            if (m_objLogger != null)
                            {
                                m_objLogger.Trace("External DataBase Icon Resource");
                            }
                            // For custom icons QLIconUri serves as the database key of the stored
                            // image, not as a file path.
                            QuickLaunchModule.GetInstance().GetQLImage(objQLIcon.QLIconUri, ref objQLImage);
                            bitmapImage = ExtractBitmapFromQLImage(objQLImage);

                        }
                        else if (objQLIcon.QLIconType == eQLIconType.URI_TYPE_QLICON) // URI
                        {
                            if (m_objLogger != null)
                            {
                                m_objLogger.Trace("External No DataBase Icon Resource");
                            }
                            bitmapImage = ExtractBitmapFromIcon(objQLIcon.QLIconUri);

                        }

                        // Helpers return null on a missing file or a failure, and those icons are
                        // skipped rather than shown blank.
                        if (bitmapImage != null)
                        {
                            // put image in
                            objQLImageForDG.ImageForDG = bitmapImage;

                            // set tooltip
                            objQLImageForDG.ToolTipForDG = objQLIcon.QLIconTip;

                            // add to list
                            objLstQLImageForDG.Add(objQLImageForDG);

                        }
                        }
                        catch (Exception ExIcon)
                        {
                            if (m_objLogger != null)
                            {
                                m_objLogger.Error("Exception Occured in GetQLIconData() for icon: " + ExIcon.Message);
                            }
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                // An exception outside the per-icon handling returns the rows built so far.
                if (m_objLogger != null)
                {
                    m_objLogger.Error("Exception Occured in GetQLIconData(): " + Ex.Message);
                }
            }
            finally
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exiting GetQLIconData()");
                }
            }

            return objLstQLImageForDG;
        }


        /// <summary>
        /// This function is used to extract icon associated with the application (exe)
        /// </summary>
        /// <param name="strAppPath">Path of the application</param>
        /// <returns>Icon image, or null if the file does not exist</returns>
        public static BitmapImage ExtractBitmapFromIcon(string strAppPath)
        {
            // Stays null when the path does not exist or extraction throws; callers treat null as
            // no icon.
            BitmapImage bitmapImage = null;
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Enter ExtractBitmapFromIcon()");
                }

                Icon iIcon = null;
                if (File.Exists(strAppPath))
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Application File Exists");
                    }
                    // The icon is saved as PNG, so WPF can decode it from a stream.
                    iIcon = Icon.ExtractAssociatedIcon(strAppPath);
                    System.Drawing.Bitmap bmp = iIcon.ToBitmap();
                    System.IO.MemoryStream ms = new MemoryStream();
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    bmp.Dispose();
                    iIcon.Dispose();

                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();

                    // After saving, the stream position is at its end; without rewinding, the
                    // decoder would read nothing.
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    // The stream is not closed, because a BitmapImage with the default cache
                    // option may read it later.
                    bitmapImage.StreamSource = ms;
                    bitmapImage.EndInit();
                }
            }
            catch (Exception Ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error("Exception Occured in ExtractBitmapFromIcon(): " + Ex.Message);
                }
            }
            finally
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exiting ExtractBitmapFromIcon()");
                }
            }

            return bitmapImage;
        }

        /// <summary>
        /// This function is used to extract icon associated with the QLImage object
        /// QLImage object contains: the image and a flag to determine whether image exists or not
        /// QLImage is found in the Database
        /// </summary>
        /// <param name="objQLImage">Image data read from the database</param>
        /// <returns>Icon image</returns>
        public static BitmapImage ExtractBitmapFromQLImage(QLImage objQLImage)
        {
            // A null objQLImage throws inside the try, which is logged, and null is returned.
            BitmapImage bitmapImage = null;

            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Enter ExtractBitmapFromQLImage()");
                }
                // if QLImage exists
                if (objQLImage.IsQLImageExist)
                {
                    // The bytes must be an image format that WPF can decode, or EndInit throws and
                    // null is returned.
                    System.IO.MemoryStream ms = new MemoryStream(objQLImage.QLImageData);

                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    bitmapImage.StreamSource = ms;
                    bitmapImage.EndInit();
                }
                else
                {
                    // With no stored image, the Internet Explorer icon under Program Files stands
                    // in; if that file is missing, the result is null.
                    string tstrAppExePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
                    // concat
                    tstrAppExePath = tstrAppExePath + '\\' + @"Internet Explorer" + '\\' + @"iexplore.exe";

                    // call the other function
                    bitmapImage = ExtractBitmapFromIcon(tstrAppExePath);
                }
            }
            catch (Exception Ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error("Exception Occured in ExtractBitmapFromQLImage(): " + Ex.Message);
                }
            }
            finally
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exiting ExtractBitmapFromQLImage()");
                }
            }
            return bitmapImage;
        }

        #region Data Members
        /// <summary>
        /// Static, because the static helpers log through it; instances set it in their
        /// constructor.
        /// </summary>
        private static NLog.Logger m_objLogger;
        private String m_strUserName = "";
        private String m_strDomainName = "";
        #endregion
    }
}
