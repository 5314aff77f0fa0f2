// Stand-in for the fingerprint engine and its sensor (a device that cannot be had here).
// A touch is a line of text (a word standing for one finger's print) appended to the file that
// the setting TRUESUITE_SENSOR names (default: TrueSuite.sensor in the temp folder). What the
// sensor keeps (PBA/SSO, light show, Windows-biometric settings, sensor properties) is a plain
// key=value file beside it, "<touch file>.state", whose defaults let the programs run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE
{
    /// <summary>
    /// The one engine of the process.
    /// </summary>
    public class COAE : IOAE
    {
        private static COAE m_objEngine = null;
        private static readonly object m_objLock = new object();

        private readonly string m_strTouchFile;
        private readonly string m_strStateFile;
        private readonly ManualResetEvent m_objAbort = new ManualResetEvent(false);
        private volatile int m_nTransaction = 0;   // 0 none, 1 authentication, 2 enrollment
        private long m_lTouchOffset = 0;

        /// <summary>
        /// Gets the engine (one per process).
        /// </summary>
        public static IOAE GetInstance()
        {
            lock (m_objLock)
            {
                if (null == m_objEngine)
                {
                    m_objEngine = new COAE();
                }
                return m_objEngine;
            }
        }

        private COAE()
        {
            m_strTouchFile = Environment.GetEnvironmentVariable("TRUESUITE_SENSOR");
            if (string.IsNullOrEmpty(m_strTouchFile))
            {
                m_strTouchFile = Path.Combine(Path.GetTempPath(), "TrueSuite.sensor");
            }
            m_strStateFile = m_strTouchFile + ".state";
        }

        /// <summary>
        /// Path of the file that touches are appended to.
        /// </summary>
        public static string TouchFilePath
        {
            get { return ((COAE)GetInstance()).m_strTouchFile; }
        }

        public void Initialize()
        {
            // Repeated calls are harmless: the sensor state lives in its file.
        }

        private Dictionary<string, string> ReadState()
        {
            Dictionary<string, string> state = new Dictionary<string, string>
            {
                { "Connected", "1" }, { "LEDSupported", "1" }, { "SDKType", "STANDARD" },
                { "Security", "0" }, { "Init", "1" }, { "SensorID", ((int)OaeConstants.UT_ST).ToString() },
                { "HaveFlash", "1" }, { "FlashCorrupt", "0" }, { "PBA", "0" }, { "SSO", "0" },
                { "LightShow", "0" }, { "LightShowFile", "" }, { "WinBio", "0" }, { "WinBioLogin", "0" },
                { "WinBioDomainLogin", "0" }, { "WinBioSourceType", "1" }, { "WinBioMappedUsers", "" }
            };
            lock (m_objLock)
            {
                if (File.Exists(m_strStateFile))
                {
                    foreach (string line in File.ReadAllLines(m_strStateFile))
                    {
                        int pos = line.IndexOf('=');
                        if (pos > 0)
                        {
                            state[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
                        }
                    }
                }
            }
            return state;
        }

        private string GetState(string key)
        {
            return ReadState()[key];
        }

        private bool GetFlag(string key)
        {
            return GetState(key) == "1";
        }

        private void SetState(string key, string value)
        {
            lock (m_objLock)
            {
                Dictionary<string, string> state = ReadState();
                state[key] = value;
                StringBuilder text = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in state)
                {
                    text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
                }
                File.WriteAllText(m_strStateFile, text.ToString());
            }
        }

        public eSDKType GetSDKType()
        {
            return (eSDKType)Enum.Parse(typeof(eSDKType), GetState("SDKType"));
        }

        public void Test()
        {
        }

        public void EnableLightShow(bool bEnable)
        {
            SetState("LightShow", bEnable ? "1" : "0");
        }

        public bool GetEnableLightShow()
        {
            return GetFlag("LightShow");
        }

        public void SetLightShow(string xmlPath)
        {
            SetState("LightShowFile", xmlPath);
        }

        public bool IsSensorConnected()
        {
            return GetFlag("Connected");
        }

        public bool IsLEDSupported()
        {
            return GetFlag("LEDSupported");
        }

        public void AbortTransaction()
        {
            if (0 != m_nTransaction)
            {
                m_objAbort.Set();
            }
        }

        public void AbortAuthenticationTransaction()
        {
            if (1 == m_nTransaction)
            {
                m_objAbort.Set();
            }
        }

        public void AbortEnrollmentTransaction()
        {
            if (2 == m_nTransaction)
            {
                m_objAbort.Set();
            }
        }

        public bool IsTransactionInProgress()
        {
            return 0 != m_nTransaction;
        }

        public bool IsAuthenticationInProgress()
        {
            return 1 == m_nTransaction;
        }

        public bool IsEnrollmentInProgress()
        {
            return 2 == m_nTransaction;
        }

        public bool EnablePBA(bool IsEnableSSO)
        {
            if (!IsSensorConnected())
            {
                return false;
            }
            SetState("PBA", "1");
            SetState("SSO", IsEnableSSO ? "1" : "0");
            return true;
        }

        public bool DisablePBA()
        {
            if (!IsSensorConnected())
            {
                return false;
            }
            SetState("PBA", "0");
            SetState("SSO", "0");
            return true;
        }

        public bool GetPBAStatus(ref bool PBAStatus, ref bool SSOStatus)
        {
            if (!IsSensorConnected())
            {
                return false;
            }
            PBAStatus = GetFlag("PBA");
            SSOStatus = GetFlag("SSO");
            return true;
        }

        public bool GetSensorAllProperty(out bool bIsSecurity, out bool bIsInit, out Int32 m_SensorID, out bool bHaveFlash, out bool bFlashCorrupt)
        {
            Dictionary<string, string> state = ReadState();
            bIsSecurity = state["Security"] == "1";
            bIsInit = state["Init"] == "1";
            m_SensorID = int.Parse(state["SensorID"]);
            bHaveFlash = state["HaveFlash"] == "1";
            bFlashCorrupt = state["FlashCorrupt"] == "1";
            return state["Connected"] == "1";
        }

        public bool RecoverySensorFlash()
        {
            if (!IsSensorConnected() || !GetFlag("HaveFlash"))
            {
                return false;
            }
            SetState("FlashCorrupt", "0");
            return true;
        }

        public void WBFInitializeSystem()
        {
        }

        public void WBFCloseSystem()
        {
        }

        private int GetWinBioSetting(string key, out bool bStatus, out uint sourceType)
        {
            bStatus = GetFlag(key);
            sourceType = uint.Parse(GetState("WinBioSourceType"));
            return 0;
        }

        public int GetWinBioEnabled(out bool bStatus, out uint sourceType)
        {
            return GetWinBioSetting("WinBio", out bStatus, out sourceType);
        }

        public int GetWinBioLoginEnabled(out bool bStatus, out uint sourceType)
        {
            return GetWinBioSetting("WinBioLogin", out bStatus, out sourceType);
        }

        public int GetWinBioDomainLoginEnabled(out bool bStatus, out uint sourceType)
        {
            return GetWinBioSetting("WinBioDomainLogin", out bStatus, out sourceType);
        }

        /// <summary>
        /// A user is mapped when "domain\user" stands in the ';'-separated WinBioMappedUsers setting.
        /// </summary>
        public void GetMapUserForWinLogonStatus(string strUserName, string strDomainName, out bool bStatus)
        {
            string strUser = (strDomainName + "\\" + strUserName).ToLowerInvariant();
            bStatus = Array.IndexOf(GetState("WinBioMappedUsers").ToLowerInvariant().Split(';'), strUser) >= 0;
        }

        public void BeginTransaction(bool bEnrollment)
        {
            lock (m_objLock)
            {
                m_objAbort.Reset();
                m_lTouchOffset = File.Exists(m_strTouchFile) ? new FileInfo(m_strTouchFile).Length : 0;
                m_nTransaction = bEnrollment ? 2 : 1;
            }
        }

        public int WaitForTouch(out byte[] template)
        {
            template = null;
            while (!m_objAbort.WaitOne(50))
            {
                string strWord = ReadNextTouch();
                if (!string.IsNullOrEmpty(strWord))
                {
                    using (SHA256 sha = SHA256.Create())
                    {
                        template = sha.ComputeHash(Encoding.UTF8.GetBytes(strWord));
                    }
                    return 1;
                }
            }
            return -2;
        }

        private string ReadNextTouch()
        {
            if (!File.Exists(m_strTouchFile))
            {
                return null;
            }
            using (FileStream stream = new FileStream(m_strTouchFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                if (stream.Length < m_lTouchOffset)
                {
                    m_lTouchOffset = 0;   // the file was emptied
                }
                stream.Seek(m_lTouchOffset, SeekOrigin.Begin);
                byte[] rest = new byte[stream.Length - m_lTouchOffset];
                int count = stream.Read(rest, 0, rest.Length);
                int end = Array.IndexOf(rest, (byte)'\n', 0, count);
                while (end >= 0)
                {
                    string strLine = Encoding.UTF8.GetString(rest, 0, end).Trim();
                    m_lTouchOffset += end + 1;
                    if (strLine.Length > 0)
                    {
                        return strLine;
                    }
                    count -= end + 1;
                    Array.Copy(rest, end + 1, rest, 0, count);
                    end = Array.IndexOf(rest, (byte)'\n', 0, count);
                }
            }
            return null;
        }

        public int GetTouchCount()
        {
            if (!File.Exists(m_strTouchFile))
            {
                return 0;
            }
            using (StreamReader reader = new StreamReader(new FileStream(m_strTouchFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                int count = 0;
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    if (line.Trim().Length > 0)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public void EndTransaction()
        {
            m_nTransaction = 0;
            m_objAbort.Reset();
        }

        public bool MatchTemplate(byte[] enrolledTemplate, byte[] touchedTemplate)
        {
            if (null == enrolledTemplate || null == touchedTemplate || enrolledTemplate.Length != touchedTemplate.Length)
            {
                return false;
            }
            for (int i = 0; i < enrolledTemplate.Length; i++)
            {
                if (enrolledTemplate[i] != touchedTemplate[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
