/*
 * Lets the user turn a fingerprint device's LED on or off and choose between a default blue and a
 * color picked from an image, keeping the device (through COAEStub) and the local
 * CEnrollmentDatastore in step. The constructor reads the enabled state from the device, and the
 * color, default flag and picker position from the datastore, then sets the radio buttons,
 * checkboxes and picker visibility to match. The radio and checkbox handlers call EnableLEDSetting
 * or SetLEDSetting, and dragging on the image samples one pixel and applies it live. SetLEDSetting
 * writes the color into an XML light-show file next to the executable, passes that path to the
 * device, and only then stores the color. The two checkboxes act as a pair: each handler flips the
 * other box, which can run that box's own handler.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Xml;
using Microsoft.Win32;
using NLog;
using TrueSuite.OAE.Stub;
using TrueSuite.EDS;


namespace TrueSuite.FPR
{
    ///<summary>LEDLightPanel.</summary>
    public partial class LEDLightPanel : System.Windows.Controls.UserControl
    {
        ///<summary>m_strDefaultColor.</summary>
        static private string m_strDefaultColor = System.Windows.Media.Color.FromRgb(0, 0, 255).ToString();
        /// <summary>
        /// True between a mouse-down and a mouse-up on the picker canvas; the move handler samples
        /// colors only while it is set.
        /// </summary>
        private bool IsMouseDown;
        private Logger m_objLogger = null;

        /// <summary>
        /// Last color sampled from the picker image, empty until the user drags on it; the My Color
        /// handler applies it only when it is non-empty.
        /// </summary>
        private string selectedColor;
        /// <summary>LEDColor.</summary>
        public string m_LEDColor;
        

        ///<summary>LEDLightPane initialization.</summary>
        public LEDLightPanel()
        {
            selectedColor = string.Empty;
            m_LEDColor = string.Empty;
            m_LedEnable_First_Click = true;
            // The two first-check flags make the first Checked event on each box, while the LED is
            // enabled, skip sending a color to the device; later events send it.
            m_MyColorChk_First_Check = true;
            m_DefaultSettingChk_First_Check = true;
            InitializeComponent();

            try
            {
                // Logger failures are swallowed, and every later log call checks m_objLogger for
                // null, so the panel works without logging.
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("entet LEDLightPanel()");
                }
            }
            catch (Exception)
            {
                m_objLogger = null;
            }
            
            // Without LED support the panel stops here, with no localized text and no Unchecked
            // handlers, and m_LEDColor stays empty.
            if (COAEStub.GetInstance().SupportLED() == false)
            {
                return;
            }
            
            // Labels come from localized string resources looked up by numeric ID.
            TrueSuite.TBAUtilities.Mui.SetString(m_ExpanderText, 638);
            TrueSuite.TBAUtilities.Mui.SetString(m_LedEnable, 639);
            TrueSuite.TBAUtilities.Mui.SetString(m_DefaultSettingChk, 640);
            TrueSuite.TBAUtilities.Mui.SetString(m_MyColorChk, 641);
            TrueSuite.TBAUtilities.Mui.SetString(m_FeedText, 651);

            // The default color is FromRgb(0, 0, 255), which formats as "#FF0000FF"; it stays
            // current if reading the datastore fails.
            m_LEDColor = m_strDefaultColor;

            // These handlers are attached before the IsChecked assignments below, so setting a box
            // to false here can run its Unchecked handler, which writes the default flag and
            // pushes a color to the device.
            m_DefaultSettingChk.Unchecked += m_DefaultSettingChk_UnChecked;
            m_MyColorChk.Unchecked += m_MyColorChk_UnChecked;

            bool ledEnable = true;
            bool ledDefaultEnable = false;
            
            try
            {
                //first read config from device
                GetLEDEnabled(out ledEnable);
                // GetLEDEnabled takes the device's value and updates the datastore to match; the
                // color comes only from the datastore, falling back to blue when it holds nothing.
                // The return values are ignored and only the out values are used.
                GetLEDColor(out m_LEDColor);

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("after GetLEDEnabled && GetLEDColor");
                    m_objLogger.Trace(m_LEDColor.ToString());
                }

                // With the LED disabled, both checkboxes are greyed and the picker and its hint
                // are hidden, whatever the default flag below says.
                if (ledEnable == false)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("ledEnable == false");
                    }

                    m_MyColorChk.IsEnabled = false;
                    m_DefaultSettingChk.IsEnabled = false;
                    m_LedEnable.IsChecked = false;
                    m_LedDiable.IsChecked = true;

                    CanvImage.Visibility = Visibility.Collapsed;
                    m_FeedText.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("ledEnable == true");
                    }

                    m_MyColorChk.IsEnabled = true;
                    m_DefaultSettingChk.IsEnabled = true;
                    m_LedEnable.IsChecked = true;
                    m_LedDiable.IsChecked = false;
                }
            
                CEnrollmentDatastore.GetInstance().GetLEDDefaultEnabled(ref ledDefaultEnable);
                // Default flag off means a custom color: the color panel is shown, but the hint
                // text only when the LED is on, and CanvImage keeps the visibility set above.
                if (ledDefaultEnable == false)
                {
                    m_MyColorChk.IsChecked = true;
                    m_DefaultSettingChk.IsChecked = false;
                    m_ColorStackPanel.Visibility = Visibility.Visible;
                    m_FeedText.Visibility = ledEnable ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    m_MyColorChk.IsChecked = false;
                    m_DefaultSettingChk.IsChecked = true;
                    CanvImage.Visibility = Visibility.Collapsed;
                    m_FeedText.Visibility = Visibility.Collapsed;
                }

                double x = 0.0;
                double y = 0.0;

                // The stored position is the raw mouse point, and subtracting 5 matches the offset
                // the move handler uses, so the marker returns to where the user left it. For
                // example, a stored (40, 60) places the marker at (35, 55).
                CEnrollmentDatastore.GetInstance().GetLEDPos(ref x, ref y);

                ellipsePixel.SetValue(Canvas.LeftProperty, x - 5);
                ellipsePixel.SetValue(Canvas.TopProperty, y - 5);

                CanvImage.InvalidateVisual();
                                
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.ToString());
                }
                
                // Any failure above resets the controls to LED on with the default setting
                // selected; the device state is not read again.
                m_MyColorChk.IsChecked = false;
                m_DefaultSettingChk.IsChecked = true;

                m_MyColorChk.IsEnabled = true;
                m_DefaultSettingChk.IsEnabled = true;
                m_LedEnable.IsChecked = true;
                m_LedDiable.IsChecked = false;
            }
        }////LEDLightPanel

        bool m_LedEnable_First_Click;

        // Executes when the user clicks the radio button.
        private void m_LedEnable_Click(object sender, RoutedEventArgs e)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            // The checkboxes are enabled before the call and rolled back if EnableLEDSetting
            // reports failure.
            m_MyColorChk.IsEnabled = true;
            m_DefaultSettingChk.IsEnabled = true;

            if (EnableLEDSetting(true) == false)
            {
                m_MyColorChk.IsEnabled = false;
                m_DefaultSettingChk.IsEnabled = false;
                m_LedEnable.IsChecked = false;
                m_LedDiable.IsChecked = true;
                return;
            }
            // Sends the current color again so the device shows it as soon as the LED is turned
            // on.
            SetLEDSetting(m_LEDColor);

            m_LedEnable_First_Click = false;

            if (m_objLogger != null)
            {
                m_objLogger.Trace(m_LEDColor.ToString());
            }

            // The picker and hint are shown only when a custom color is active.
            if (m_DefaultSettingChk.IsChecked == true)
            {
                m_FeedText.Visibility = Visibility.Collapsed;
                CanvImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_FeedText.Visibility = Visibility.Visible;
                CanvImage.Visibility = Visibility.Visible;
            }

        }//m_LedEnable_Click

        // Executes when the user clicks the radio button.
        private void m_LedDiable_Click(object sender, RoutedEventArgs e)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            m_MyColorChk.IsEnabled = false;
            m_DefaultSettingChk.IsEnabled = false;

            // If the device or datastore call fails, the controls are restored to the enabled
            // state and the picker is left as it was.
            if (EnableLEDSetting(false) == false)
            {
                m_MyColorChk.IsEnabled = true;
                m_DefaultSettingChk.IsEnabled = true;
                m_LedEnable.IsChecked = true;
                m_LedDiable.IsChecked = false;
                return;
            }

            m_FeedText.Visibility = Visibility.Collapsed;
            CanvImage.Visibility = Visibility.Collapsed;
        }

        // Executes when the user checks the check box.
        private void m_DefaultSettingChk_Checked(object sender, RoutedEventArgs e)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            // Unchecking My Color runs its Unchecked handler, which sets the default flag, hides
            // the picker and sends blue even when the LED is off; the line after it writes the
            // same flag again.
            m_MyColorChk.IsChecked = false;
            CEnrollmentDatastore.GetInstance().SetLEDDefaultEnabled(true);
            
            if (m_LedEnable.IsChecked == true)
            {
                // With the LED on, blue becomes the current color; the first such check only
                // clears the flag, and later ones also send it.
                m_LEDColor = m_strDefaultColor;
                if (m_DefaultSettingChk_First_Check == false)
                {
                    SetLEDSetting(m_LEDColor);
                }
                m_DefaultSettingChk_First_Check = false;
            }
            
        }////m_DefaultSettingChk_Checked

        private void m_DefaultSettingChk_UnChecked(object sender, RoutedEventArgs e)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            // Flips the other box so one of the pair stays checked; the current m_LEDColor is sent
            // whether or not the LED is on.
            m_MyColorChk.IsChecked = true;
            CEnrollmentDatastore.GetInstance().SetLEDDefaultEnabled(false);
            SetLEDSetting(m_LEDColor);
            m_ColorStackPanel.Visibility = Visibility.Visible;
        }////m_DefaultSettingChk_UnChecked

        bool m_MyColorChk_First_Check;

        private void m_MyColorChk_Checked(object sender, RoutedEventArgs e)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            // Mirrors the default handler: unchecking the default box runs its Unchecked handler,
            // which also writes the flag and sends m_LEDColor.
            m_DefaultSettingChk.IsChecked = false;
            CEnrollmentDatastore.GetInstance().SetLEDDefaultEnabled(false);

            if (m_LedEnable.IsChecked == true)
            {
                if (m_MyColorChk_First_Check == false)
                {
                    // A color picked from the image takes the place of the stored one; before any
                    // drag, the stored or default color is sent again.
                    if (selectedColor != String.Empty)
                    {
                        m_LEDColor = selectedColor;
                    }
                    SetLEDSetting(m_LEDColor);
                }

                m_MyColorChk_First_Check = false;

                // The picker and hint appear only when the LED is on; with the LED off they stay
                // as they were.
                m_FeedText.Visibility = Visibility.Visible;
                CanvImage.Visibility = Visibility.Visible;
            }
     
        }////m_MyColorChk_Checked

        private void m_MyColorChk_UnChecked(object sender, RoutedEventArgs e)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            m_DefaultSettingChk.IsChecked = true;
            CEnrollmentDatastore.GetInstance().SetLEDDefaultEnabled(true);
            
            m_FeedText.Visibility = Visibility.Collapsed;
            CanvImage.Visibility = Visibility.Collapsed;

            // Sends blue directly and leaves m_LEDColor untouched, so the custom color is kept for
            // when My Color is checked again.
            SetLEDSetting(m_strDefaultColor);
           
        }////m_MyColorChk_UnChecked

        bool m_DefaultSettingChk_First_Check;
        
        private void CanvImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IsMouseDown = true;
            // Capturing the mouse keeps move and up events coming to the canvas when the pointer
            // leaves it, so a release outside still clears IsMouseDown.
            CanvImage.CaptureMouse();
        }////CanvImage_MouseDown

        private void CanvImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            IsMouseDown = false;
            CanvImage.ReleaseMouseCapture();
        }////CanvImage_MouseUp

        private void CanvImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsMouseDown == false)
            {
                return;
            }

            // Dragging does nothing unless a custom color is selected.
            if (m_MyColorChk.IsChecked == false)
            {
                return;
            }

            try
            {

                // Crops the single pixel under the pointer; if the crop throws, the outer catch
                // logs it and nothing is moved or sent.
                CroppedBitmap cb = new CroppedBitmap(ColorImage.Source as BitmapSource,
                    new Int32Rect((int)Mouse.GetPosition(CanvImage).X,
                        (int)Mouse.GetPosition(CanvImage).Y, 1, 1));

                byte[] data = new byte[4];
                try
                {
                    // Stride 4 holds one pixel, and the bytes are read as blue, green, red, alpha,
                    // the order of a 32-bit BGRA source. If the copy throws, data stays zero and
                    // the color applied below is black, "#FF000000".
                    cb.CopyPixels(data, 4, 0);
                }
                catch (Exception ex)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Error(ex.ToString());
                    }
                }

                // The marker is offset by 5 from the pointer, the same offset the constructor
                // applies to the stored position.
                ellipsePixel.SetValue(Canvas.LeftProperty, Mouse.GetPosition(CanvImage).X - 5);
                ellipsePixel.SetValue(Canvas.TopProperty, Mouse.GetPosition(CanvImage).Y - 5);
                CanvImage.InvalidateVisual();

                // For example, bytes {0x10, 0x20, 0x30, 0xFF} give FromRgb(0x30, 0x20, 0x10),
                // whose text "#FF302010" WriteColorToXml stores as "0xFF302010".
                selectedColor = System.Windows.Media.Color.FromRgb(data[2], data[1], data[0]).ToString();
                // The position is saved without the offset so the constructor can apply it again.
                CEnrollmentDatastore.GetInstance().SetLEDPos(Mouse.GetPosition(CanvImage).X, Mouse.GetPosition(CanvImage).Y);

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering set color");
                }
                m_LEDColor = selectedColor;
                // Every move while the button is down rewrites the XML file and calls the device,
                // so one drag sends many updates.
                SetLEDSetting(m_LEDColor);
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("complete set color");
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.ToString());
                }
            }
        }////CanvImage_MouseMove

        /// <summary>
        /// read whether Enable LED from fp
        /// </summary>
        private bool GetLEDEnabled(out bool bEnabled)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            // The out value starts as off, so a throw from the device call reports the LED as
            // disabled.
            bEnabled = false;
            try
            {
                                
                // The device value decides; the datastore copy is overwritten only when it
                // differs.
                bEnabled = COAEStub.GetInstance().GetEnableLightShow();

                //read config in local database
                bool Enabled = false;
                CEnrollmentDatastore.GetInstance().GetLEDEnabled(out Enabled);
                
                //if config not match
                if (bEnabled != Enabled)
                {
                    //use config from the fingerprint device
                    CEnrollmentDatastore.GetInstance().SetLEDEnabled(bEnabled);
                }

                // If the datastore call throws after the device read, the out value keeps the
                // device's answer but the method returns false.
                return bEnabled;

            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace(ex.Message);
                }
            }
            finally
            {
            }
            return false;
        }

        /// <summary>
        /// read fp light color
        /// </summary>
        private bool GetLEDColor(out string strLEDColor)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            // Preset to blue so callers get a color even when the lookup fails.
            strLEDColor = m_strDefaultColor;
            try
            {
                //TS current does not support get all device config, so read from local datastore
                if ((CEnrollmentDatastore.GetInstance().GetLEDColor(ref strLEDColor) == true) &&
                    strLEDColor != null &&
                    strLEDColor != "")
                {
                    return true;
                }

                // A false return, a null or an empty string from the datastore all end here with
                // blue.
                strLEDColor = m_strDefaultColor;

                return false;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace(ex.Message);
                }
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Set LED Enable
        /// </summary>
        private bool EnableLEDSetting(bool bEnabled)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            try
            {

                // The device is set first and then the datastore, so a throw from the device
                // leaves the stored flag unchanged. Any throw returns false, which makes the click
                // handlers roll back the radio buttons.
                COAEStub.GetInstance().EnableLightShow(bEnabled);
                CEnrollmentDatastore.GetInstance().SetLEDEnabled(bEnabled);
 
                return true;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace(ex.Message);
                }
            }
            finally
            {
            }
    
            return false;
        }

        /// <summary>
        /// Set LED color
        /// </summary>
        private bool SetLEDSetting(string strLEDColor)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            try
            {
                // The light-show template sits next to the executable and is edited in place on
                // every call.
                string strXmlFilePath = System.Windows.Forms.Application.StartupPath + "\\DefaultLightShowForTS.xml";
                // A failed read or write of the XML stops here, before the device or datastore is
                // touched.
                if (WriteColorToXml(strXmlFilePath, strLEDColor) == false)
                {
                    return false;
                }
                COAEStub.GetInstance().SetLightShow(strXmlFilePath);
                
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("call COAEStub.SetLightShow return");
                }

                // The color is stored only after the device call returns, so a throw from
                // SetLightShow leaves the stored color unchanged.
                CEnrollmentDatastore.GetInstance().SetLEDColor(strLEDColor);
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("LEDLightPanel.SetLEDSetting return");
                }
                return true;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace(ex.Message);
                }
            }
            finally
            {
            }
            return false;
        }

        /// <summary>
        /// Read LED color from Xml file
        /// <param name="strXmlFilePath">Xml filePath</param>
        /// </summary>
        private bool ReadColorFromXml(string strXmlFilePath , out string strLEDColor)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            // Blue is returned when the file can't be read, has no lightshowCollection root, or
            // has no element with serviceState "1"; the method returns true in every case.
            strLEDColor = m_strDefaultColor;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the loaded file cannot fetch external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strXmlFilePath);

                XmlNode rootNode = xmlDoc.SelectSingleNode("lightshowCollection");
                if (null != rootNode)
                {
                    // If several elements match, the last one's startColor0 wins, and a matching
                    // element without that attribute yields an empty string.
                    foreach (XmlNode childNode in rootNode.ChildNodes)
                    {
                        if (childNode.NodeType == XmlNodeType.Element)
                        {
                            XmlElement element = (XmlElement)childNode;
                            if (element.GetAttribute("serviceState") == "1")
                            {
                                strLEDColor = element.GetAttribute("startColor0");
                                // Turns the file's "0x" prefix back into the "#" form the rest of
                                // the panel uses, so "0xFF0000FF" becomes "#FF0000FF".
                                strLEDColor = strLEDColor.Replace("0x", "#");
                                if (m_objLogger != null)
                                {
                                    m_objLogger.Trace("ReadColor " + strLEDColor);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.Message);
                }
            }
            finally
            {
            }
            return true;
        }

        /// <summary>
        /// Write LED color to Xml file
        /// <param name="strXmlFilePath">Xml File Path</param>
        /// <param name="strLEDColor">LED color</param>
        /// </summary>
        private bool WriteColorToXml(string strXmlFilePath, string strLEDColor)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            try
            {
                

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                // A missing or malformed file throws here and returns false from the catch, so
                // nothing is sent to the device.
                xmlDoc.Load(strXmlFilePath);

                //change color value
                strLEDColor = strLEDColor.Replace("#", "0x");

                // The device file uses a "0x" prefix, so "#FF302010" has become "0xFF302010".
                // Without a lightshowCollection root nothing is changed, but the file is still
                // saved and true is returned.
                XmlNode rootNode = xmlDoc.SelectSingleNode("lightshowCollection");
                if (null != rootNode)
                {
                    foreach (XmlNode childNode in rootNode.ChildNodes)
                    {
                        if (childNode.NodeType == XmlNodeType.Element)
                        {
                            XmlElement element = (XmlElement)childNode;
                            string strServicestate = element.GetAttribute("serviceState");

                            //serviceState 1: process finger, serviceState 8: mouse pressed;
                            if ((strServicestate == "1") || (strServicestate == "8"))
                            {
                                // Start and end colors are set to the same value, so both ends of
                                // the state's color range match.
                                element.SetAttribute("startColor0", strLEDColor);
                                element.SetAttribute("endColor0", strLEDColor);
                            }
                        }
                    }

                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Write Success");
                        m_objLogger.Trace(strXmlFilePath);
                        m_objLogger.Trace(strLEDColor);
                    }

                }

                // Overwrites the template file in place.
                xmlDoc.Save(strXmlFilePath);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.Message);
                }
                return false;
            }
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Write Return");
            }
           
            // Returns true once the file is saved; a failed load or save returns false above.
            return true;
        }
         

    }////LEDLightPanel
}////TrueSuite.FPR
