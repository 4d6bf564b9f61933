/*
 * Runs the licence-key manager with no licensing DLL beside the test binaries. Initialising it
 * fails, and a key is then refused with -1 and an "Invalid license key." message. A missing or
 * non-hex param2 setting instead gives -4 and leaves the message empty.
 */
using System;
using System.Collections;
using ESMPlugIn;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The licence-key manager without its native licensing DLL, which is not on this machine.
	/// </summary>
	public class LicenseKeyManagerTests
	{
		/// <summary>
		/// Builds the settings table and leaves param2 out when it is null, so the missing-setting
		/// case can be reached; the day count that comes back is dropped.
		/// </summary>
		private static int Verify(ESMLicenseKeyManager manager, string param2, ref string message)
		{
			Hashtable settings = new Hashtable();
			if (param2 != null)
				settings["param2"] = param2;
			settings["param3"] = "2B";
			int days = 0;
			return manager.VerifyLicenseKey("ABCD-EFGH", 12, settings, null, ref days, ref message);
		}

		[Fact]
		public void WithoutTheLicensingDllEveryKeyIsRefused()
		{
			ESMLicenseKeyManager manager = new ESMLicenseKeyManager();
			string message = "";

			Assert.False(manager.Initialize(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')));
			Assert.Equal(-1, Verify(manager, "1A", ref message));
			Assert.Equal("Invalid license key.", message);
		}

		[Theory]
		[InlineData(null)]
		[InlineData("zz")]
		public void AMissingOrNonHexFlagSettingIsAnError(string param2)
		{
			ESMLicenseKeyManager manager = new ESMLicenseKeyManager();
			manager.Initialize(AppDomain.CurrentDomain.BaseDirectory);
			string message = "";

			Assert.Equal(-4, Verify(manager, param2, ref message));
			Assert.Equal("", message);
		}
	}
}
