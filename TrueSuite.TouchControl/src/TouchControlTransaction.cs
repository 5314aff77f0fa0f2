/*
 * Runs one fingerprint identification round for touch control and classifies the identified
 * account against a caller-supplied user name and domain. IsUserIdentified resets the instance
 * fields, subscribes IdentificationForTouchControlHandler to the authentication module's event,
 * generates a random key and IV, and asks the module to identify. The handler decrypts the
 * returned name, domain and password with that key and IV, classifies the account, and writes the
 * result and finger id into the fields, which IsUserIdentified copies into its return value. For
 * another existing account the handler may also save its logon details for fast user switching,
 * choosing the route from the sensor's reported properties.
 */
using System;
using System.Text;
using System.Security.Principal;
using System.Diagnostics;
using NLog;
using TrueSuite.EDS;
using TrueSuite.AUTH;
using TrueSuite.TBAUtilities;
using TrueSuite.OAE;
using TrueSuite.OAE.Stub;


namespace TrueSuite.TouchControl
{
    /// <summary>
    /// IsUserIdentified writes the fields below and the handler reads and updates them, so each
    /// call overwrites the state of any earlier call on the same instance.
    /// </summary>
    class TouchControlTransaction
    {
        /// <summary>
        /// Static, so every instance shares one logger and each constructor call reassigns it;
        /// every use checks for null because a failed lookup leaves it null.
        /// </summary>
        static Logger m_Logger;

        /// <summary>
        /// Written by the handler and read back in IsUserIdentified's finally block; reset to FAIL
        /// at the start of each call.
        /// </summary>
        eTouchControlTransactionIdentifiedResult m_UserIdentified;
        /// <summary>
        /// -1 means no finger was identified; only an authentication code of 1 replaces it with the
        /// reported finger id.
        /// </summary>
        int m_intFingerID = -1;

        /// <summary>
        /// The caller's account name and domain, kept so the handler can compare the decrypted
        /// identity against them.
        /// </summary>
        string m_strusername = "";
        string m_strdomainname = "";
        /// <summary>
        /// IsUserIdentified replaces these placeholders with fresh random strings before each
        /// request, so the handler decrypts with the pair generated by the same call.
        /// </summary>
        string m_strTouchControlKey = "Unused";
        string m_strTouchControlIV = "Unused";

        /// <summary>
        /// Only looks up the shared logger; a lookup failure is swallowed and leaves logging off
        /// rather than failing construction.
        /// </summary>
        public TouchControlTransaction()
        {
            try
            {
                m_Logger = NLog.LogManager.GetLogger("TrueSuite.TouchControl.Log");
            }
            catch (Exception)
            {
                m_Logger = null;
            }

        }

        /// <summary>
        /// Returns the classification and finger id that the handler has set by the time
        /// IdentifyUserForTouchControl returns; if the handler has not run by then, or anything in
        /// the try throws, the reset values FAIL and -1 come back.
        /// </summary>
        public sTouchControlTransactionEvent IsUserIdentified(string strUserName, string strDomainName)
        {
            if (m_Logger != null)
            {
                m_Logger.Trace("Entering IsUserIdentified()");
            }
            sTouchControlTransactionEvent TouchControlTransactionEvent;
            // Always overwritten in the finally block with the instance fields.
            TouchControlTransactionEvent.TransactionResult = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL;
            TouchControlTransactionEvent.FingerID = -1;

            try
            {
                // Reset before subscribing so a result left by an earlier call cannot leak into
                // this one.
                m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL;
                m_intFingerID = -1;
                m_strusername = strUserName;
                m_strdomainname = strDomainName;

                // The handler removes itself when it fires, so each call adds one subscription
                // that is used once.
                CAuthenticationModule.GetInstance().IdentificationUpdateForTouchControl += new IdentificationForTouchControlDelegate(IdentificationForTouchControlHandler);

                if (m_Logger != null)
                {
                    m_Logger.Trace("Start IdentifyUserForTouchControl");
                }

                // The key is 16 characters and the IV 8; the same pair goes to the module and
                // stays in the fields for decrypting its reply.
                RandomStr RndStr = new RandomStr();
                m_strTouchControlKey = RndStr.GetRndStrOnlyFor(16, true, true);
                m_strTouchControlIV = RndStr.GetRndStrOnlyFor(8, true, true);
                CAuthenticationModule.GetInstance().IdentifyUserForTouchControl(m_strTouchControlKey, m_strTouchControlIV);
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                {
                    m_Logger.Error("Exception Occured in IsUserIdentified(): " + e.Message);
                }
            }

            finally
            {
                // Runs whether or not the request threw, so the caller gets the fields' current
                // values instead of an exception.
                TouchControlTransactionEvent.TransactionResult = m_UserIdentified;
                TouchControlTransactionEvent.FingerID = m_intFingerID;

                if (m_Logger != null)
                {
                    m_Logger.Trace("Exiting IsUserIdentified() With TransactionResult = {0}; FingerID = {1}", m_UserIdentified.ToString(), m_intFingerID.ToString());
                }
            }

            return TouchControlTransactionEvent;

        }

        /// <summary>
        /// Code 1 carries the encrypted identity; -1 and -2 set FAIL explicitly; any other code
        /// changes nothing, so the result stays FAIL from the reset in IsUserIdentified.
        /// </summary>
        private void IdentificationForTouchControlHandler(int intAuthenticationCode, int intFingerID, byte[] byUserName, byte[] byDomain, byte[] byPassword)
        {
            if (m_Logger != null)
            {
                m_Logger.Trace("Entering IdentificationForTouchControlHandler()");
            }
            // Unsubscribes first so the handler runs once per request; a new delegate instance
            // removes the earlier one because delegates compare equal by target and method.
            CAuthenticationModule.GetInstance().IdentificationUpdateForTouchControl -= new IdentificationForTouchControlDelegate(IdentificationForTouchControlHandler);

            try
            {
                EDSUserCollection EDSUsers = null;

                // Filled by GetSensorAllProperty and used only to choose where fast user switching
                // details are saved.
                bool bIsSecuritySensor = false;
                bool bUseFUSInterface = false;
                int nModelID = 0;
                bool bSupportMCU = false;
                bool bCanLaunchFUSWizardImmediately = false;

                byte[] byUserNameBytes = null;
                byte[] byDomainBytes = null;
                byte[] byPasswordBytes = null;
                String strUsername = "";
                String strDomain = "";
                String strPassword = "";

                if (m_Logger != null)
                {
                    m_Logger.Trace("intAuthenticationCode = " + intAuthenticationCode);
                }
                
                if (intAuthenticationCode == 1)
                {
                    try
                    {
                        if (m_Logger != null)
                        {
                            m_Logger.Trace("Decrypt Transactions Data Start-->");
                        }
                        
                        // A decryption failure here is only logged; an array that was not produced
                        // stays null, GetString then throws into the outer catch, and the result
                        // stays FAIL.
                        CAesEncrypt AesEncrypt = new CAesEncrypt();

                        AesEncrypt.DecryptByteFromByte(byUserName, m_strTouchControlKey, m_strTouchControlIV, out byUserNameBytes);
                        AesEncrypt.DecryptByteFromByte(byDomain, m_strTouchControlKey, m_strTouchControlIV, out byDomainBytes);
                        AesEncrypt.DecryptByteFromByte(byPassword, m_strTouchControlKey, m_strTouchControlIV, out byPasswordBytes);
                    }
                    catch (Exception e)
                    {
                        if (m_Logger != null)
                        {
                            m_Logger.Trace("Exception Occured in Decrypt Transactions Data: " + e.Message);
                        }
                    }
                    finally
                    {
                        if (m_Logger != null)
                        {
                            m_Logger.Trace("Decrypt Transactions Data Over<--");
                        }
                    }
                    

                    // The decrypted bytes are read as UTF-16 little-endian text.
                    strUsername = System.Text.Encoding.Unicode.GetString(byUserNameBytes);
                    strDomain = System.Text.Encoding.Unicode.GetString(byDomainBytes);
                    strPassword = System.Text.Encoding.Unicode.GetString(byPasswordBytes);

                    // The comparison is case-insensitive through ToLower, so a decrypted "UserA"
                    // in "WORK" matches a caller's "usera" in "work".
                    if ((strUsername.ToLower() == m_strusername.ToLower()) && (strDomain.ToLower() == m_strdomainname.ToLower()))
                    {
                        m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_CURRENTUSER;

                        if (m_Logger != null)
                        {
                            m_Logger.Trace("Current User");
                        }
                    }
                    else
                    {
                        // A different account is checked for existence. A missing account gives
                        // FAIL. An existing one gives NOTCURRENTUSER, which the steps below may
                        // upgrade to FUSUSER.
                        CLoginUserUtilities loginsvr = new CLoginUserUtilities();
                        if (!loginsvr.CheckUserExist(strUsername, strDomain))
                        {
                            m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL;

                            if (m_Logger != null)
                            {
                                m_Logger.Trace("User deleted");
                            }
                        }
                        else
                        {
                            m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_NOTCURRENTUSER;

                            if (m_Logger != null)
                            {
                                m_Logger.Trace("Not Current User");
                            }
                        }
                    }

                    // Set for every code-1 outcome, including FAIL for a missing account.
                    m_intFingerID = intFingerID;

                    // Only another existing account's logon details are saved for fast user
                    // switching; the current user or FAIL skips this.
                    if (m_UserIdentified == eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_NOTCURRENTUSER)
                    {
                        if (m_Logger != null)
                        {
                            m_Logger.Trace("Start save FUS info");
                        }

                        // If the sensor properties cannot be read, nothing is saved and the result
                        // stays NOTCURRENTUSER.
                        if (COAEStub.GetInstance().GetSensorAllProperty(ref bIsSecuritySensor, ref bUseFUSInterface, ref nModelID, ref bSupportMCU, ref bCanLaunchFUSWizardImmediately))
                        {
                            if (bIsSecuritySensor)
                            {
                                // Security Sensor in Enhanced mode
                                if (m_Logger != null)
                                {
                                    m_Logger.Trace("Security Sensor in Enhanced mode");
                                }

                                // A return of 1 takes the datastore route: the existing auto-logon
                                // entry is cleared, this account is set in the user collection,
                                // and the collection is saved. Any other return falls back to
                                // SaveFUSInfo. Either success gives FUSUSER.
                                if (CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref EDSUsers) == 1)
                                {
                                    // Save FUS info under Flash in Enhanced Mode
                                    if (m_Logger != null)
                                    {
                                        m_Logger.Trace("enter SetAutoLogonUsers(), strUserName is " + strUsername + ", strDomain is " + strDomain);
                                    }

                                    // Cleared before SetAutoLogonUsers runs, so if that call
                                    // returns false the previous entry is already gone and the
                                    // result stays NOTCURRENTUSER.
                                    CEnrollmentDatastore.GetInstance().ClearAutoLogonUser();

                                    if(CEnrollmentDatastore.GetInstance().SetAutoLogonUsers(ref EDSUsers, strUsername, strDomain, strPassword))
                                    {
                                        CEnrollmentDatastore.GetInstance().Save(EDSUsers);
                                        m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER;
                                    } 
                                }

                                else
                                {
                                    if (CEnrollmentDatastore.GetInstance().SaveFUSInfo(strUsername, strDomain, strPassword))
                                    {
                                        m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER;
                                    }
                                }

                            }
                            else if (!bIsSecuritySensor)
                            {
                                //not Security sensor				

                                if (m_Logger != null)
                                {
                                    m_Logger.Trace("Not Security Sensor");
                                }

                                //Which series
                                if ((nModelID == 9552 || nModelID == 5632) && bSupportMCU && !bCanLaunchFUSWizardImmediately)
                                {
                                    // User Flash as storge                              
                                    if (m_Logger != null)
                                    {
                                        m_Logger.Trace("Not Security Sensor: Use Flash to store");
                                    } 

                                    // Reached only for model ids 9552 and 5632 with MCU support
                                    // and no immediate wizard launch; saving works as in the
                                    // security sensor branch, including the SaveFUSInfo fallback.
                                    if (CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref EDSUsers) == 1)
                                    {
                                        if (m_Logger != null)
                                        {
                                            m_Logger.Trace("enter SetAutoLogonUsers(), strUserName is " + strUsername + ", strDomain is " + strDomain);
                                        }

                                        CEnrollmentDatastore.GetInstance().ClearAutoLogonUser();

                                        if(CEnrollmentDatastore.GetInstance().SetAutoLogonUsers(ref EDSUsers, strUsername, strDomain, strPassword))
                                        {
                                            CEnrollmentDatastore.GetInstance().Save(EDSUsers);
                                            m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER;
                                        }         
                                    }

                                    else
                                    {
                                        if (CEnrollmentDatastore.GetInstance().SaveFUSInfo(strUsername, strDomain, strPassword))
                                        {
                                            m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER;
                                        }
                                    }
                                }
                                else
                                {
                                    if (m_Logger != null)
                                    {
                                        m_Logger.Trace("Not Security Sensor: Use HDD to store");
                                    }

                                    // Every other non-security sensor has only the datastore
                                    // route; when GetAllUsersInfo does not return 1 there is no
                                    // SaveFUSInfo fallback and the result stays NOTCURRENTUSER.
                                    if (CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref EDSUsers) == 1)
                                    {
                                        if (m_Logger != null)
                                        {
                                            m_Logger.Trace("enter SetAutoLogonUsers(), strUserName is " + strUsername + ", strDomain is " + strDomain);
                                        }

                                        CEnrollmentDatastore.GetInstance().ClearAutoLogonUser();
                                        if(CEnrollmentDatastore.GetInstance().SetAutoLogonUsers(ref EDSUsers, strUsername, strDomain, strPassword))
                                        {
                                            CEnrollmentDatastore.GetInstance().Save(EDSUsers);
                                            m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER;
                                        }                                                                             
                                    }
                                }
                            }
                        }
                    }
                    if (m_Logger != null)
                    {
                        m_Logger.Trace("Inside IdentificationForTouchControlHandler, intAuthenticationCode == 1 ");
                    }
                }

                else if (intAuthenticationCode == -1)
                {
                    // The finger id is not changed here, so it stays -1 from the reset.
                    m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL;
                    if (m_Logger != null)
                    {
                        m_Logger.Trace("Inside IdentificationForTouchControlHandler, intAuthenticationCode == -1 ");
                    }
                }

                else if (intAuthenticationCode == -2)
                {
                    m_UserIdentified = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL;
                    if (m_Logger != null)
                    {
                        m_Logger.Trace("Inside IdentificationForTouchControlHandler, intAuthenticationCode == -2 ");
                    }
                }


            }
            catch (Exception e)
            {
                // An exception anywhere in the handler keeps whatever result was already set,
                // which is FAIL unless classification had finished before the failure.
                if (m_Logger != null)
                {
                    m_Logger.Error("Exception Occured in IdentificationForTouchControlHandler(): " + e.Message);
                }
            }

            finally
            {
                if (m_Logger != null)
                {
                    m_Logger.Trace("Exiting IdentificationForTouchControlHandler()");
                }
            }
        }
    }
}
