// Example of the report centre's part for a licence-key manager: it initializes the manager
// with the folder of the native licensing DLL, verifies a key and asks for the encoded GUID,
// printing each result. The licensing DLL is not part of this repository, so the manager
// refuses here.
// Arguments: <DLL folder> <licence key> <product id> [param2 hex [param3 hex]]
using System;
using System.Collections;
using ESMPlugIn;

namespace LicenseCheck
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.WriteLine("usage: LicenseCheck.exe <DLL folder> <licence key> <product id> [param2 hex [param3 hex]]");
				return 2;
			}
			reporterCRMI.ILicenseKeyManager manager = new ESMLicenseKeyManager();
			int productId = Convert.ToInt32(args[2]);
			Console.WriteLine("Initialize: " + manager.Initialize(args[0]));

			Hashtable settings = new Hashtable();
			if (args.Length > 3)
				settings["param2"] = args[3];
			if (args.Length > 4)
				settings["param3"] = args[4];
			int days = 0;
			string message = "";
			int result = manager.VerifyLicenseKey(args[1], productId, settings, null, ref days, ref message);
			Console.WriteLine("VerifyLicenseKey: " + result + " \"" + message + "\", evaluation days " + days);

			Console.WriteLine("GetEncodedGUID: \"" + manager.GetEncodedGUID(productId) + "\"");
			return result > 0 ? 0 : 1;
		}
	}
}
