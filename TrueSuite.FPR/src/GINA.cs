/*
 * Reads and writes the Winlogon registry settings that choose a replacement GINA library.
 * IsGINAKeyExist checks whether GINADLL names the suite's DLL, and CreateGinaDLLKey writes that
 * value and sets LogonType and AllowMultipleTSSessions to 0. DeleteGinaDLLKey removes the GINADLL
 * value, and every method logs and swallows exceptions.
 */
using System;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
    class GINA
    {
        private CRegistryServices m_objCRegistryServices;
        private NLog.Logger m_objLogger = null;

        public GINA()
        {
            try
            {
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception ex)
            {
                m_objLogger = null;
            }

            m_objCRegistryServices = new CRegistryServices();
        }


        public bool IsGINAKeyExist()
        {
            // Returns false when the value is absent, differs, or the read throws.
            bool isExist = false;
            try
            {
                string value = m_objCRegistryServices.GetValue(0, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon", "GINADLL");
                // String == is an exact, case-sensitive comparison, so a differently cased DLL
                // name counts as absent.
                if (value == "TrueSuite.GINA.dll")
                    isExist = true;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(ex.Message);
            }
            return isExist;
        }


        public void CreateGinaDLLKey()
        {
            try
            {
                // All three writes share one try block, so if one throws, the writes after it are
                // skipped.
                m_objCRegistryServices.WriteRegistry(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon", "GINADLL", "TrueSuite.GINA.dll");
                m_objCRegistryServices.SetValue(0, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon", "LogonType", 0);
                m_objCRegistryServices.SetValue(0, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon", "AllowMultipleTSSessions", 0);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(ex.Message);
            }
        }


        public void DeleteGinaDLLKey()
        {
            try
            {
                m_objCRegistryServices.DeleteRegistryKey(0, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon\", "GINADLL");
						}
						catch (Exception ex)
						{
							if (m_objLogger != null)
								m_objLogger.Error(ex.Message);
						}
				}
    }
}
