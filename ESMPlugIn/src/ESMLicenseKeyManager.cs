/*
 * Checks license keys and builds an encoded machine GUID by calling a native licensing library
 * through FmCmn. Initialize must run first, because it creates the FmCmn instance that every later
 * call goes through. VerifyLicenseKey makes up to three native calls in a fixed order and turns
 * their results into a status code. GetEncodedGUID fetches a GUID string from the library and
 * reorders its groups with EncodeNewGUID.
 */
using System;
using System.Collections;
using System.Text;

namespace ESMPlugIn
{
    public class ESMLicenseKeyManager : reporterCRMI.ILicenseKeyManager
    {
        /// <summary>
        /// Appended straight to the directory passed to Initialize, so that directory should not
        /// end with a backslash.
        /// </summary>
        private const string m_csLicenseDllName = "\\fmcmn_rc.dll";
        private const int func_isflagset = 1;
        private const int func_getevalperiod = 2;
        private const int func_fnc_str_getguid = 12; 

        /// <summary>
        /// Stays null until Initialize runs; if it is still null, GetEncodedGUID and
        /// VerifyLicenseKey throw inside their try blocks and return null or -4.
        /// </summary>
        private FmCmn m_fmcmn;
        #region ILicenseKeyManager Members

        /// <summary>
        /// Returns whether FmCmn both loaded the library and found its entry point; on failure
        /// FmCmn has already logged the reason.
        /// </summary>
        public bool Initialize(string sDllPath)
        {
            bool bRetVal = false;
            m_fmcmn = new FmCmn(sDllPath + m_csLicenseDllName, "LicenseKeyManager", ref bRetVal);
            if (bRetVal)
            {
                LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Informational, "LicenseKeyManager initialized successfully.");
            }
            return bRetVal;
        }
        public string GetEncodedGUID(int iProductId, params object[] objGUIDInfo)
        {
            try
            {
                StringBuilder strbldrReturnValue = new StringBuilder(50);

                // The native call writes the GUID into the builder, limited to its 50-character
                // capacity.
                int iRetVal = m_fmcmn.keyprocess(null, iProductId, func_fnc_str_getguid, 0, 0, null, strbldrReturnValue, strbldrReturnValue.Capacity);

                // A negative native result means no GUID was produced, so null is returned and no
                // encoding is attempted.
                if (iRetVal < 0)
                {
                    return null;
                }
                else
                {
                    return EncodeNewGUID(strbldrReturnValue.ToString());
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Error, ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns 1 for a licensed key, 2 for an evaluation key (with iEvaluationDays filled), -1
        /// to -3 for rejected keys and -4 when an exception occurs. sMessage is written only on the
        /// -1 to -3 paths.
        /// </summary>
        public int VerifyLicenseKey(string sLicenseKey, int iProductId, Hashtable hSettingsTable, object objKeyInfo, ref int iEvaluationDays, ref string sMessage)
        {
            try
            {
                // The setting is a hex string, so "1F" becomes 31; a missing "param2" entry or
                // text that is not hex throws and yields -4.
                int iParam2 = Convert.ToInt32(hSettingsTable["param2"].ToString(), 16);
                int iRetVal = m_fmcmn.keyprocess(sLicenseKey, iProductId, func_isflagset, iParam2, 0, null, null, 0);

                int iParam3 = -1;
                if (iRetVal == 0)
                {
                    LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Warning, "Invalid license key: no Report Pack  flag set.");
                    sMessage = "Invalid license key.";
                    return -1;
                }
                else if (iRetVal != 1)
                {
                    LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Warning, "Invalid key: no Report Pack flag status returned.");
                    sMessage = "Invalid license key.";
                    return -2;
                }
                else
                {
                    iParam3 = Convert.ToInt32(hSettingsTable["param3"].ToString(), 16);

                    // This check runs only once the first flag reads exactly 1. Here a result of 0
                    // means a full license and 1 means an evaluation key.
                    iRetVal = m_fmcmn.keyprocess(sLicenseKey, iProductId, func_isflagset, iParam3, 0, null, null, 0);

                    if (iRetVal == 0)
                    {
                       // licensed key
                        LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Informational, "Valid licensed key.");
                        return 1;
                    }
                    else if (iRetVal != 1)
                    {
                        LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Warning, "Invalid key: no evaluation flag status returned.");
                        sMessage = "Invalid license key.";
                        return -3;
                    }
                    else
                    {
                        // Whatever the native call returns is passed through unchecked as the day
                        // count.
                        iEvaluationDays = m_fmcmn.keyprocess(sLicenseKey, iProductId, func_getevalperiod, 0, 0, null, null, 0);
                        return 2;
                    }
                }

            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Error, ex.Message);
                return -4;
            }
        }
        #endregion

        /// <summary>
        /// Splitting on '{', '-' and '}' gives an empty first item, so the groups sit at indexes 1
        /// to 5. For example, {00112233-4455-6677-8899-AABBCCDDEEFF} becomes
        /// {00116677-8899-EEFF-2233-4455AABBCCDD}. A shorter input throws and returns an empty
        /// string.
        /// </summary>
        private string EncodeNewGUID(string sGUID)
        {
            try
            {
                string[] sArray = sGUID.Split("{-}".ToCharArray());
                string temp = sArray[1].Substring(0, 4);
                sArray[1] = sArray[1].Remove(0, 4);
                sArray[3] = temp + sArray[3];

                temp = sArray[5].Substring(0, 8);
                sArray[2] += temp;
                sArray[5] = sArray[5].Remove(0, 8);
                string newGUID = String.Format("{0}{1}-{2}-{3}-{4}-{5}{6}", "{", sArray[3], sArray[4], sArray[5], sArray[1], sArray[2], "}");
            
                return newGUID;
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Error, ex.Message);
                return ("");
            }
        }
    }
}
