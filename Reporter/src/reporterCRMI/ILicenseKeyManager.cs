using System.Collections;

namespace reporterCRMI
{
	/// <summary>
	/// The licence-key manager a report plug-in hands to the report centre.
	/// </summary>
	public interface ILicenseKeyManager
	{
		bool Initialize(string sDllPath);
		string GetEncodedGUID(int iProductId, params object[] objGUIDInfo);
		int VerifyLicenseKey(string sLicenseKey, int iProductId, Hashtable hSettingsTable, object objKeyInfo, ref int iEvaluationDays, ref string sMessage);
	}
}
