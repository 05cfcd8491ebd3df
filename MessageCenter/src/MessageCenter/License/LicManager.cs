namespace MessageCenter.License
{
    #region using directives

    using System;
    using App.Text;
    using DevExpress.XtraEditors;
    using MessageCenter.Utils;

    #endregion

    /// <summary>
    /// License Manager.
    /// </summary>
    public static class LicManager
    {
        /// <summary>
        /// Created on first use by InitLic and then kept for the life of the process. There is no
        /// lock around the null check.
        /// </summary>
        static QLM5LicProtector license;

        static void InitLic()
        {
            if (license == null)
            {
                CreateLicense();
            }
        }

        #region events

        /// <summary>
        /// Holds subscribers separately from the protector, so handlers can attach before the
        /// protector is created and still receive events raised during Init.
        /// </summary>
        static QLM5LicProtector.LicenseValiationOnStartupEventHandler managerLicenseValiationOnStartup;

        /// <summary>
        /// Occurs when [license valiation on startup].
        /// </summary>
        public static event QLM5LicProtector.LicenseValiationOnStartupEventHandler
            LicenseValiationOnStartup
        {
            add { managerLicenseValiationOnStartup += value; }
            remove { managerLicenseValiationOnStartup -= value; }
        }
        #endregion

        #region public functions

        /// <summary>
        /// Gets the license.
        /// </summary>
        /// <value>The license.</value>
        public static LicType License
        {
            get
            {
                // The first getter creates and initialises the protector. Init may activate a key
                // found in the registry, so the first read can contact the licence service.
                InitLic();
                return license.License();
            }
        }

        /// <summary>
        /// Does nothing when no protector was created, and any error from Dispose is ignored.
        /// </summary>
        public static void Cleanup()
        {
            try
            {
                license?.Dispose();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Gets the amount of days the license is still valid.
        /// </summary>
        /// <value>The amount of days the license is still valid.</value>
        public static int DaysLeft
        {
            get
            {
                InitLic();
                return license.DaysLeft();
            }
        }

        public static string PcKey
        {
            get
            {
                InitLic();
                return license.PcKey();
            }
        }

        public static string PcId
        {
            get
            {
                InitLic();
                return license.PcId();
            }
        }

        public static string OldPcId
        {
            get
            {
                InitLic();
                return license.OldPcId();
            }
        }

        public static string SerialKey
        {
            get
            {
                InitLic();
                return license.SerialKey();
            }
        }

        /// <summary>
        /// Gets whether the Exchange Vault is enabled.
        /// </summary>
        /// <value>True if the Exchange Vault is enabled.</value>
        public static bool VaultEnabled
        {
            get
            {
                InitLic();
                return license.VaultEnabled();
            }
        }

         /// <summary>
         /// Unlike the getters, this does not call InitLic, so the protector must already exist.
         /// </summary>
         public static bool DeactivateOldMachineIDLic(out string message, string pckey)
        {
            
                return license.DeactivateOldMachineIDLic(out message,  pckey);
            
            
        }

        /// <summary>
        /// Deactivates the license on the current computer.
        /// </summary>
        /// <param name="message">Result message.</param>
        /// <returns>Returns true on success.</returns>
        public static bool Deactivate(out string message)
        {
            // This also skips InitLic and needs an existing protector. Only EnvironmentException
            // is caught; other exceptions propagate.
            var ret = false;

            try
            {
                string _message = null;
                ret = license.Deactivate(out _message);
                message = _message;
            }
            catch (EnvironmentException ex)
            {
                message = ex.Message;
                ex.Show();
            }

            return ret;
        }

        /// <summary>
        /// Clears the keys from the local store and registry without releasing the activation on
        /// the licence service.
        /// </summary>
        public static bool Remove(out string message)
        {
            var ret = false;

            try
            {
                string _message = null;
                ret = license.DeleteKeys(out _message);
                message = _message;
            }
            catch (EnvironmentException ex)
            {
                message = ex.Message;
                ex.Show();
            }

            return ret;
        }

        /// <summary>
        /// Activates the specified key.
        /// </summary>
        /// <param name="key">The key to activate.</param>
        /// <returns>True if key was successfully activated.</returns>
        public static bool Activate(string key)
        {
            InitLic();
            var ret = false;

            try
            {
                ret = license.Activate(key);
            }
            catch (EnvironmentException ex)
            {
                ex.Show();
            }

            // Reading License here validates again because Activate cleared the cached state, so
            // the confirmation shows only when the fresh result is not Expired.
            if (ret && License != LicType.Expired)
            {
                XtraMessageBox.Show(TextPool.PooledString0());
            }

            return ret;
        }

        public static bool Activate(string key , string pckey)
        {
            InitLic();
            var ret = false;
            
            try
            {
                ret =license.Activate(key , pckey);
            }
            catch (EnvironmentException ex)
            {
                ex.Show();
            }
                
            if (ret && License != LicType.Expired)
                {
                XtraMessageBox.Show(TextPool.PooledString1());
                }
            
            return ret;
        }
        #endregion

        #region internal functions

        static void CreateLicense()
        {
            license = new QLM5LicProtector();
            // Subscribe before Init, because Init may activate a stored key and raise the startup
            // event.
            license.LicenseValiationOnStartup += LicLicenseValiationOnStartup;
            license.Init();
        }

        static void LicLicenseValiationOnStartup(object sender, LicenseValiationOnStartupEventArgs args)
        {
            managerLicenseValiationOnStartup?.Invoke(sender, args);
        }
        #endregion

        enum StartupState
        {
            Unset = 0,
            Pending = 1,
            Done = 2
        }
    }
}
