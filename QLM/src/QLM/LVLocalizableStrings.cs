/*
 * Holds the English message texts the validator uses for license release, update checks,
 * validation, activation and activation-cache errors. The fields are static but not readonly, so
 * any code in the same assembly can replace them at run time.
 */
using System.Runtime.InteropServices;
namespace QLM
{
	[ComVisible(false)]
	internal static class LVLocalizableStrings
	{
		public static string LV_Info_ReleaseLicenseForFormat = "Release license for ComputerID:{0}";
		public static string LV_Err_FailedFormat = "Failed: {0}";
		public static string LV_Info_RemoveActivationInfoFromCache = "Remove ComputerID:{0} activation info from cache";
		public static string LV_Err_ActivationKeyDoesNotExist = "Activation key does not exist";
		public static string LV_Err_ActivationKeyIsTrialKey = "Activation key is trial key";
		public static string LV_Err_FailToReleaseLicense = "Fail to release license. The QlmLicense does not return error message.";
		/// <summary>
		/// Needs two string.Format arguments, {0} for the computer ID and {1} for the reason; the
		/// Format02 variant takes only the computer ID.
		/// </summary>
		public static string LV_Err_FailToReleaseLicenseForFormat01 = "Fail to release license for ComputerID:{0} because {1}";
		public static string LV_Err_FailToReleaseLicenseForFormat02 = "Fail to release license for ComputerID:{0}\nThe QlmLicense does not construct the LicenseInfo object.";
		public static string LV_Err_CheckForUpdatesFailed = "Check for updates failed because {0}";
		public static string LV_Err_ValidateLicenseFailedBecauseFormat = "Validate license failed because {0}";
		public static string LV_Err_LicenseKeyIsEmpty = "License key is empty";
		public static string LV_Err_ActivateLicenseFailedBecauseFormat = "Activate license failed because {0}";
		public static string LV_Err_ActivationCacheIsNotSpecified = "activation cache is not specified";
		public static string LV_Err_ActivationCacheWasNotFound = "activation cache \"{0}\" was not found";
	}
}
