/*
 * Maps the license validator's state onto the application's license type, remaining days and
 * stored keys. The Validator property builds the validator lazily and retries from fallback DLL
 * folders. Activation and deactivation store or delete keys and clear _validated; _CheckActivation
 * then validates once and caches _type and _daysleft until the flag is cleared again. Keys live
 * both in the validator's own store and under the current user's registry key, and LoadKeys turns
 * to the registry only for missing pieces. Init seeds a first activation from a preinstalled
 * PIDKEY when no real key is stored.
 */
using System;
using System.Runtime.InteropServices;
using Zaltenor.Utils;
using MessageCenter.Utils;
using System.IO;
using System.Data;
using Microsoft.Win32;

namespace MessageCenter.License
{
	public class QLM5LicProtector : BaseLicProtector
	{
		private const string PidKeyString = "PIDKEY";

		/// <summary>
		/// Created on first use by the Validator getter; stays null if every load attempt fails
		/// without throwing.
		/// </summary>
		private QLM.LicenseValidator _validator;
		/// <summary>
		/// Starts as Expired and is set back to Expired whenever a check finds the license invalid.
		/// </summary>
		private LicType _type = LicType.Expired;
		/// <summary>
		/// Updated only when the license is valid, so after a failed check it keeps its earlier
		/// value, which is 0 at start.
		/// </summary>
		private int _daysleft = 0;
		private bool _vault_enabled = false;

		/// <summary>
		/// Cache flag for _CheckActivation: true means _type and _daysleft are current; both
		/// Activate overloads and Deactivate set it false to force a new check.
		/// </summary>
		private bool _validated = false;

		/// <summary>
		/// Win32 call that sets a folder in this process's DLL search path, so a retried
		/// construction can load native libraries from there; each call replaces the folder set by
		/// the one before.
		/// </summary>
		[DllImport("kernel32", SetLastError = true, CharSet = CharSet.Auto)]
		extern static bool SetDllDirectory(string lpPathName);

		/// <summary>
		/// Three attempts in order: the default search path, the vendor folder under Common Files,
		/// then the add-in folder's x64 or x86 subfolder matching the process bitness. Failures in
		/// the first two are logged and swallowed, and a failure in the third is rethrown. If
		/// nothing succeeds and nothing throws, for example because both folders are missing, the
		/// getter returns null and the next access tries again.
		/// </summary>
		internal QLM.LicenseValidator Validator
		{
			get
			{
				if( _validator == null )
				{
					using(Log log = new Log("Protector.get_Validator()"))
					{
						try
						{
							_validator = new QLM.LicenseValidator();
						}
						catch( Exception exc )
						{
							log.Info("Error loading validator #1", exc);
						}

						if( _validator == null )
						{
							// Try to guess the path
							try
							{
								string commonFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
								string ourCommonFolder = Path.Combine(commonFolderPath, "Zaltenor, LLC");
								if( Directory.Exists(ourCommonFolder) )
								{
									SetDllDirectory(ourCommonFolder);
									_validator = new QLM.LicenseValidator();
								}
							}
							catch( Exception exc )
							{
								log.Info("Error loading validator #2", exc);
							}
						}

						if( _validator == null )
						{
							// Try to guess the path
							try
							{
								string folderPath = QLM.SystemInfoHelper.AddinFolder;
								if( WOWDetect.Is64BitProcess )
								{
									folderPath = Path.Combine(folderPath, "x64");
								}
								else
								{
									folderPath = Path.Combine(folderPath, "x86");
								}
								log.Info("Trying local path " + folderPath);
								if( Directory.Exists(folderPath) )
								{
									SetDllDirectory(folderPath);
									_validator = new QLM.LicenseValidator();
								}
							}
							catch( Exception exc )
							{
								log.Info("Error loading validator #3", exc);
								throw exc;
							}
						}
					}
				}
				return _validator;
			}
		}

		/* BEGIN: IBaseLicenseProtector */
		public override LicType License()
		{
			// Validates only when _validated is false, so repeated calls reuse the cached type.
			_CheckActivation();
			return _type;
		}

		public override int DaysLeft()
		{
			_CheckActivation();
			return _daysleft;
		}

		public override string SerialKey()
		{
			// Keys are read from storage again on each call rather than cached.
			string serial = string.Empty;
			string pckey = string.Empty;
			LoadKeys(ref serial, ref pckey);
			return serial;
		}

		public override string PcId()
		{
			// A static call, so it never goes through the Validator getter or its DLL folder
			// probing.
			return QLM.LicenseValidator.GetStdMachineID();
		}

		public override string PcKey()
		{
			string serial = string.Empty;
			string pckey = string.Empty;
			LoadKeys(ref serial, ref pckey);
			return pckey;
		}

		public override bool VaultEnabled()
		{
			return true;
		}

		public override bool Deactivate()
		{
			string pckey;
			string serial;
			using(Log log = new Log("Protector.Deactivate()"))
			{
				pckey = string.Empty;
				serial = string.Empty;
				LoadKeys(ref pckey, ref serial);

				if( string.IsNullOrEmpty(pckey) )
				{
					pckey = serial;
				}

				string message;
				// Only a successful release removes the stored keys; on failure they stay and the
				// cached license is left as it was.
				bool result = Validator.ReleaseLicense(pckey, out message);

				if( result )
				{
					DeleteKeys();
					_validated = false;
					// _validated was cleared just before, so this validates again with the keys
					// already removed.
					_CheckActivation();
				}
				log.Info(String.Format("Result: {0}\nMessage: {1}\nKey: {2}\nMachine Key: {3}",
					result.ToString(), message, pckey, serial));

				return result;
			}
		}

		public override bool Activate(string key)
		{
			bool r = false;
			using(Log log = new Log("Protector.Activate()"))
			{
				try
				{
					QLM.ActivateLicenseResult res = Validator.ActivateLicense(key);

					if( res.ActivateOk )
					{
						// The keys must be stored before the check because _CheckActivation reads
						// them back through LoadKeys.
						StoreKeys(key, res.LicenseInfo.ComputerKey);
						log.Info(string.Format("Key {0} is activated for {1}, QLM API Result:{2}", key, Environment.MachineName,
							res.Message));
						_validated = false;
						_CheckActivation();
						r = true;
					}
					else
					{
						string fail = string.Format("Key {0} activation failed for {1}: {2}", key, Environment.MachineName,
							res.Message);
						log.Warning(fail);
						// This exception is not caught by the LicenseException handler below, so
						// the method either returns true or throws.
						throw new EnvironmentException("Unable to activate application", fail);
					}
				}
				catch( QLM.LicenseException e )
				{
					log.Warning(e.ToString());
					throw new EnvironmentException("Unable to activate application", e);
				}
			}
			return r;
		}

		/// <summary>
		/// Offline activation with a computer key obtained elsewhere; success needs a true result
		/// and need_online cleared by the validator.
		/// </summary>
		public override bool Activate(string key, string pckey)
		{
			bool r = false;
			using(Log log = new Log("Protector.Activate() // manual mode"))
			{
				try
				{
					{
						// Starts true, so the pair counts as needing online activation unless
						// ValidateLicense clears it.
						bool need_online = true;
						bool result = Validator.ValidateLicense(key, pckey, ref need_online);
						if( result && !need_online )
						{
							StoreKeys(key, pckey);
							log.Info(string.Format("Key {0} is valid for {1}", key, PcId()));
							// Unlike online Activate, this leaves the new check to the next
							// License or DaysLeft call.
							_validated = false;
							r = true;
						}
						else
						{
							// need_online is tested first, so a pair that needs online activation
							// reports that even when result is true.
							if( need_online )
							{
								string nd = string.Format("Online activation is needed for key {0}", key);
								log.Warning(nd);
								throw new EnvironmentException("Unable to activate application", nd);
							}
							else
							{
								string fail = string.Format("Key {0} validation failed for {1}", key, PcId());
								log.Warning(fail);
								throw new EnvironmentException("Unable to activate application", fail);
							}
						}
					}
				}
				catch( QLM.LicenseException e )
				{
					log.Warning(e.ToString());
					throw new EnvironmentException("Unable to activate application", e);
				}
			}
			return r;
		}
		/* END: IBaseLicenseProtector */

		public static bool Is64BitProcess
		{
			get
			{
				return (IntPtr.Size == 8);
			}
		}

		/// <summary>
		/// Reads the PIDKEY column of the Settings table's first row from the settings XML under
		/// common application data. Returns null when the file is missing, and an empty string when
		/// the data set name differs or the table has no rows.
		/// </summary>
		private string PidkeyFromFile()
		{
			string dp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			string fp = Path.Combine(dp, @"Zaltenor, LLC\MessageExport\Settings.xml");
			if( !File.Exists(fp) )
			{
				return null;
			}

			string k = string.Empty;
			DataSet ds = new DataSet();
			ds.ReadXml(fp);
			try
			{
				if( ds != null && ds.DataSetName == "MessageExport" )
				{
					DataTable dt = ds.Tables["Settings"];

					if( dt != null && dt.Rows.Count > 0 )
					{
						DataRow dr = dt.Rows[0];
						// A missing column or a DBNull value throws here and the empty catch
						// swallows it, leaving k empty.
						k = (string)dr[QLM5LicProtector.PidKeyString];
					}
				}
			}
			catch
			{
			}
			return k;
		}

		/// <summary>
		/// Acts only when no key is stored or the stored key is the built-in trial key. Sources are
		/// tried in order: the settings file, the current-user PIDKEY value, then the file again
		/// and the local-machine PIDKEY value. A PIDKEYLoaded value marks success, so later calls
		/// return early.
		/// </summary>
		public override bool Init()
		{
			using(Log log = new Log("Protector.Init()"))
			{
				string serial = string.Empty;
				string pckey = string.Empty;
				LoadKeys(ref serial, ref pckey);

				if( string.IsNullOrEmpty(serial) || serial == QLM.Const.BuiltinTrialKey )
				{
					log.Info("Load PIDKEY");
					// We have did not found any keys in the system.
					// So, we should try to load PIDKEY.
					try
					{
						RegistryKey ourRK = null;
						try
						{
							// Check that we did already load it
							try
							{
								ourRK = Registry.CurrentUser.OpenSubKey(@"Software\Zaltenor, LLC\MessageExport", true);
							}
							catch( Exception e )
							{
								log.Warning("Can't read registry", e);
							}

							if( ourRK == null )
							{
								try
								{
									ourRK = Registry.CurrentUser.CreateSubKey(@"Software\Zaltenor, LLC\MessageExport");
								}
								catch( Exception e )
								{
									log.Warning("No CU registry writing rights 1", e);
								}
							}

							if( ourRK != null )
							{
								// Any non-empty value counts as done; only a success writes it, so
								// a failed attempt is retried on the next Init.
								string pidkeyLoaded = ourRK.GetValue("PIDKEYLoaded", "") as string;

								// If we already did loading PIDKEY - lets just stop
								if( !string.IsNullOrEmpty(pidkeyLoaded) )
								{
									return true;
								}

								// Try to load PIDKEY
								string pidKey = PidkeyFromFile();
								if( string.IsNullOrEmpty(pidKey) )
								{
									pidKey = ourRK.GetValue(QLM5LicProtector.PidKeyString, "") as string;
								}

								if( !string.IsNullOrEmpty(pidKey) )
								{
									// Activate either returns true or throws; a throw is swallowed
									// by the empty catch below, and control moves on to the
									// local-machine attempt.
									bool x = Activate(pidKey);
									// If successful - set PIDKEYLoaded
									if( x )
									{
										ourRK.SetValue("PIDKEYLoaded", "True");
									}
									return x;
								}
							}
						}
						catch
						{
						}

						// Try to load PIDKEY from HKLM
						if( ourRK == null )
						{
							// Tries again to create the current-user key so the PIDKEYLoaded
							// marker can still be written after a local-machine activation.
							try
							{
								ourRK = Registry.CurrentUser.CreateSubKey(@"Software\Zaltenor, LLC\MessageExport");
							}
							catch( Exception e )
							{
								log.Warning("No CU registry writing rights 2", e);
							}
						}

						RegistryKey RK_HKLM = Registry.LocalMachine.OpenSubKey(@"Software\Zaltenor, LLC\MessageExport");
						if( RK_HKLM != null )
						{
							// Try to find in file (from installation)
							string pidKey = PidkeyFromFile();
							// If not found then use registry
							if( string.IsNullOrEmpty(pidKey) )
							{
								pidKey = RK_HKLM.GetValue(QLM5LicProtector.PidKeyString, "") as string;
							}

							if( !string.IsNullOrEmpty(pidKey) )
							{
								// A throw from Activate here reaches the outer catch, which logs
								// it, and Init still returns true.
								bool x = Activate(pidKey);
								if( x && ourRK != null )
								{
									ourRK.SetValue("PIDKEYLoaded", "True");
								}
							}
						}
					}
					catch( Exception e )
					{
						log.Warning("Error loading PIDKEY", e);
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Classifies a valid license that needs activation or is flagged as evaluation as
		/// Evaluation, any other valid one as Permanent, and an invalid one or a LicenseException
		/// as Expired. Other exception types propagate and leave _validated false, so the next call
		/// tries again.
		/// </summary>
		private void _CheckActivation()
		{
			if( _validated )
			{
				return;
			}
			using(Log log = new Log("Protector._CheckActivation()"))
			{
				// Set default license if do not found anything
				bool need_activation = true;
				bool license_valid = false;
				{
					string key = string.Empty;
					string pckey = string.Empty;
					try
					{
						LoadKeys(ref key, ref pckey);
						license_valid = Validator.ValidateLicenseAtStartup(ref need_activation, key, pckey);

						_vault_enabled = Validator.QlmLicense.IsFeatureEnabledEx(0, 1);
					}
					catch( QLM.LicenseException e )
					{
						license_valid = false;
						string msg = string.Format("{0} - {1}", e.Message, e.ToString());
						// Walks the whole inner-exception chain so that every nested cause ends up
						// in a single warning.
						for( Exception inner = e.InnerException; inner != null; inner = inner.InnerException )
						{
							msg += string.Format(" ( {0} )", inner.ToString());
						}
						log.Warning(msg);
					}

					log.Info(
						string.Format(
							"Validate license at startup\nLicenseValid: {0}\nNeedActivation: {1}\nIsEvaluation: {2}\nLicenseValidator StdMachineName: {3}\nLicenseValidator StdMachineID: {4}\nActivationKey: {5}\nComputerKey: {6}\n\n",
							license_valid, need_activation, _validator.IsEvaluation, QLM.LicenseValidator.GetStdMachineName(),
							QLM.LicenseValidator.GetStdMachineID(), key, pckey));

					if( license_valid )
					{
						_daysleft = Validator.EvaluationRemainingDays;
						if( need_activation )
						{
							_type = LicType.Evaluation;
						}
						else if( Validator.IsEvaluation )
						{
							_type = LicType.Evaluation;
						}
						else
						{
							_type = LicType.Permanent;
						}
					}
					else
					{
						// don't allow using application without valid pckey
						_type = LicType.Expired;
					}
				}
			}
			// Also reached after an invalid result, so Expired is cached until the flag is
			// cleared.
			_validated = true;
		}

		/// <summary>
		/// True when the set bits of one argument are a subset of the other's. IsTrue(1, 3) gives 1
		/// &amp; 3 = 1, equal to nVal1, so true; IsTrue(1, 2) gives 0, matching neither, so false;
		/// a zero argument always gives true.
		/// </summary>
		private bool IsTrue(int nVal1, int nVal2)
		{
			if( ((nVal1 & nVal2) == nVal1) || ((nVal1 & nVal2) == nVal2) )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Registry write errors are swallowed, so the copy in the validator's store stands even
		/// when the registry copy fails.
		/// </summary>
		public void StoreKeys(string serial, string pckey)
		{
			Validator.StoreKeys(serial, pckey);
			RegistryKey reg = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

			try
			{
				reg.SetValue("LicenseKey", serial);
				reg.SetValue("PCKey", pckey);
			}
			catch( Exception )
			{
			}
			finally
			{
				reg.Close();
			}
		}

		public void DeleteKeys()
		{
			Validator.DeleteKeys();
			try
			{
				RegistryKey reg = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
				if( reg != null )
				{
					// With false, deleting a value that is absent does nothing instead of
					// throwing.
					reg.DeleteValue("LicenseKey", false);
					reg.DeleteValue("PCKey", false);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the validator's keys when both are non-empty; otherwise it fills gaps from the
		/// registry and keeps the validator's values wherever the registry has none. Example: the
		/// validator gives serial A and an empty computer key, and the registry has no
		/// ActivationKey or LicenseKey but PCKey P, so the result is A and P.
		/// </summary>
		public void LoadKeys(ref string serial, ref string pckey)
		{
			using(Log log = new Log("Protector.LoadKeys()"))
			{
				Validator.LoadKeys(ref serial, ref pckey);
				if( !string.IsNullOrEmpty(serial) && !string.IsNullOrEmpty(pckey) )
				{
					return;
				}

				string val;

				// CU + SubProduct
				RegistryKey sp = Registry.CurrentUser.OpenSubKey(@"Software\Zaltenor, LLC\MessageExport");
				// Every registry fallback, including the local-machine one, runs only when this
				// current-user key exists.
				if( sp != null )
				{
					val = sp.GetValue("ActivationKey", "") as string;
					if( !string.IsNullOrEmpty(val) )
					{
						serial = val;
					}
					else
					{
						// CU common
						RegistryKey reg = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
						val = reg.GetValue("LicenseKey") as string;
						if( !string.IsNullOrEmpty(val) )
						{
							serial = val;
						}
						else
						{
							// HKLM common
							try
							{
								reg = Reg.GetHKLMRegistryKey(RegistryKeyPermissionCheck.ReadSubTree);
								if( reg != null )
								{
									val = reg.GetValue("LicenseKey") as string;
									if( !string.IsNullOrEmpty(val) )
									{
										serial = val;
									}
								}
							}
							catch
							{
							}
						}
					}

					val = sp.GetValue("PCKey", "") as string;
					if( !string.IsNullOrEmpty(val) )
					{
						pckey = val;
					}
				}
			}

		}

	}

}
