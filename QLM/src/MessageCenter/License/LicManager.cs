/*
 * Exposes the license state through a static facade that creates one QLM5LicProtector on demand
 * and forwards each query or activation to it. Every public member except Cleanup and Deactivate
 * first calls _ConstPolish, which builds and initializes the protector on first use, so callers
 * need no setup step. Both Activate overloads catch EnvironmentException and call its Show,
 * leaving the result false. They show a success message only when activation returns true and the
 * license is not Expired. MissingLicProtector and PermanentLicProtector return fixed answers to
 * the license queries.
 */
using System;
using QLM;
using log4net;
using DevExpress.XtraEditors;
using MessageCenter.Utils;

namespace MessageCenter.License
{
	public enum LicType
	{
		Permanent,
		Evaluation,
		Expired,
		Missing
	}

	public static class LicManager
	{
		private enum Protectors
		{
			LPprotector,
			QLMprotector,
			QLM5
		}

		/// <summary>
		/// Created by _Polish on first use and shared by every member after that; nothing here sets
		/// it back to null, so Init runs once per process.
		/// </summary>
		private static QLM5LicProtector _qlm;
		public static LicType License
		{
			get
			{
              _ConstPolish();
			  LicType rv = _qlm.License();
			  return rv;
			}
	
		}

        public static void Cleanup()
        {
            try
            {
                _qlm.Dispose();
            }
            catch (Exception)
            {
            }

        }

		public static int DaysLeft
		{
			get
			{
               _ConstPolish();
			   return _qlm.DaysLeft();
			}
		}
		public static string PcKey
		{
			get
			{
			   _ConstPolish();
			   return _qlm.PcKey();
			}
		}
		public static string PcId
		{
			get
			{
			   _ConstPolish();
			   return _qlm.PcId();
	       }
		}
		public static string	SerialKey
		{
			get
			{
			   _ConstPolish();
			   return _qlm.SerialKey();
			}
		}
		public static bool VaultEnabled
		{
			get
			{
			   _ConstPolish();
			   return _qlm.VaultEnabled();
			}
		}

		public static void Deactivate()
		{
			try
			{
				_qlm.Deactivate();
			}
			catch (EnvironmentException ex)
			{
				ex.Show();
			}

		}


		public static bool Activate(string key)
		{
            _ConstPolish();

			bool activate_result = false;

			try
			{
				activate_result = _qlm.Activate(key);
			}
			catch (EnvironmentException ex)
			{
				ex.Show();
			}

			// A key that activates but leaves the license Expired still returns true, only without
			// the success message.
			if (activate_result && (LicType.Expired != _qlm.License()))
			{
				XtraMessageBox.Show("Registration succeeded");
			}
  
			return activate_result;
		}

        public static bool Activate(string key, string pckey)
        {
            _ConstPolish();

            bool activate_result = false;

            try
            {
                activate_result = _qlm.Activate(key, pckey);
            }
            catch (EnvironmentException ex)
            {
                ex.Show();
            }

            // Same rule as the single-key overload, but the state is read through the License
            // property, which calls _ConstPolish again before querying.
            if (activate_result && (LicType.Expired != License))
            {
                XtraMessageBox.Show("Manual registration succeeded");
            }

            return activate_result;
        }

		private static void _ConstPolish()
		{
			if (_qlm == null)
			{
				_Polish();
			}
		}

		private static void _Polish()
		{ 
			_qlm		= new QLM5LicProtector();	

			_qlm.Init();
		}
	}


	public class MissingLicProtector : BaseLicProtector
	{
		public override LicType License()
		{
			return LicType.Missing;
		}

		public override int DaysLeft()
		{
			return -1;
		}

		public override bool VaultEnabled()
		{
			return false;
		}

		public override string SerialKey()
		{
			return "Missing";
		}

	}


	public class PermanentLicProtector : BaseLicProtector
	{
		public override LicType License()
		{
			return LicType.Permanent;
		}

		public override int DaysLeft()
		{
			return -1;
		}

		public override bool VaultEnabled()
		{
			return false;	
		}

		public override string SerialKey()
		{
			return "Unprotected";
		}

	}
}
