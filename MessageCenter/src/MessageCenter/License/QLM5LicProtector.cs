namespace MessageCenter.License
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Windows = Zaltenor.Utils.WOWDetect;
    using System.Data;
    using Activation;
    using App.Text;
    using Microsoft.Win32;
    using MessageCenter.Utils;
    using QLM;

    /// <summary>
    /// Licence source backed by the QLM LicenseValidator. The validation result is cached until
    /// isActivated is cleared by Activate or Deactivate.
    /// </summary>
    public class QLM5LicProtector : BaseLicProtector
    {
        #region members

        /// <summary>
        /// Reported as Expired until a validation succeeds.
        /// </summary>
        LicType licType = LicType.Expired;

        LicenseValidator lv;

        int daysLeft;

        bool isVaultEnabled;

        bool isActivated;

        #endregion

        #region events

        public delegate void LicenseValiationOnStartupEventHandler(object sender, LicenseValiationOnStartupEventArgs args);

        public event LicenseValiationOnStartupEventHandler LicenseValiationOnStartup;
        #endregion

        #region functions

        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// Creates the validator once, trying three places in turn: default probing, a folder under
        /// Common Program Files, and then a subfolder of the application directory chosen by
        /// process bitness. SetDllDirectory changes the native DLL search path for the whole
        /// process. If neither folder exists, the result stays null.
        /// </summary>
        internal LicenseValidator GetValidator()
        {
                if (lv == null)
                {
                    using (var log = new MessageCenter.Utils.Log(TextPool.PooledString78()))
                    {
                        try
                        {
                            lv = new LicenseValidator();
                        }
                        catch (Exception ex)
                        {
                            log.Info(TextPool.PooledString79(), ex);
                        }

                        if (lv == null)
                        {
                            try
                            {
                                var p = Path.Combine(Environment.GetFolderPath(
                                        Environment.SpecialFolder.CommonProgramFiles), TextPool.PooledString80());
                                if (Directory.Exists(p))
                                {
                                    SetDllDirectory(p);

                                    lv = new LicenseValidator();
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Info(TextPool.PooledString81(), ex);
                            }
                        }

                        if (lv ==null)
                        {
                            try
                            {
                                string p = SystemInfo.AppDirectory();

                                if (Windows.Is64BitProcess)
                                    p = Path.Combine(p, TextPool.PooledString82());
                                else
                                    p = Path.Combine(p, TextPool.PooledString83());

                                log.Info(TextPool.PooledString84() + p);
                                
                                if (Directory.Exists(p))
                                    {   
                                    SetDllDirectory(p);
                                    
                                    lv = new LicenseValidator();
                                    }
                                
                            }
                            catch (Exception ex)
                            {
                                log.Info(TextPool.PooledString85(), ex);
                                throw ex;
                            }
                        }
                    }
                }

                return lv;
        }

        /// <summary>
        /// The first call validates; later calls return the cached type.
        /// </summary>
        public override LicType License()
        {
            ActivateOnline();
            return licType;
        }


        public override int DaysLeft()
        {
            ActivateOnline();
            return daysLeft;
        }

        public override string SerialKey()
        {
            var key = string.Empty;
            var pcKey = string.Empty;

            LoadKeys(ref key, ref pcKey);

            return key;
        }

        public override string PcId()
        {
            // Current computer identifier, as reported by the validator.
            var id = LicenseValidator.GetComputerId();
            return id;
        }

        public string OldPcId()
        {
            // Computer key from the validator's older identification scheme.
            var oldId = LicenseValidator.GetComputerKey();
            return oldId;
        }

        public override string PcKey()
        {
            var key = string.Empty;
            var pcKey = string.Empty;

            LoadKeys(ref key, ref pcKey);

            return pcKey;
        }

        public override bool VaultEnabled()
        {
            // Always true here. The isVaultEnabled field set during validation is not consulted.
            return true;
        }

        public bool DeactivateOldMachineIDLic(out string msg, string pckey)
        {

            var key = string.Empty;
            string newpckey = null;

            LoadKeys(ref key, ref newpckey);

            // When no serial is stored, the supplied computer key is used as the identifier to
            // release.
            if (string.IsNullOrEmpty(key))
            {
                key = pckey;
            }
            if (GetValidator().ReleaseActivation(key, out msg , pckey))
            {
                return true;
            }
            else
                return false;
        }

        public override bool Deactivate(out string msg)
        {
            using (var log = new MessageCenter.Utils.Log(TextPool.PooledString86()))
            {
                var key = string.Empty;
                var pcKey = string.Empty;

                LoadKeys(ref key, ref pcKey);

                // When no serial is stored, the stored computer key is used as the identifier to
                // release.
                if (string.IsNullOrEmpty(key))
                {
                    key = pcKey;
                }

                var deactivated = GetValidator().ReleaseActivation(key, out msg);
                if (deactivated)
                {
                    string deleteMessage;
                    // The result becomes the outcome of deleting the local keys, so a released
                    // activation with a failed delete returns false.
                    deactivated = DeleteKeys(out deleteMessage);
                    isActivated = false;
                    // Validate again so the cached type reflects the removed keys.
                    ActivateOnline();
                }

                log.Info(string.Format(TextPool.PooledString87(), deactivated.ToString(), msg, key, pcKey));
                return deactivated;
            }
        }

        public override bool Activate(string key)
        {
            var ret = false;
            using (var log = new MessageCenter.Utils.Log(TextPool.PooledString88()))
            {
                try
                {
                    var v = GetValidator().Activate(key);

                    if (v.IsSuccess())
                    {
                        StoreKeys(key, v.LicenseInfo().ComputerKey);

                        log.Info(string.Format(TextPool.PooledString89(), key, Environment.MachineName, v.ResultMessage()));
                        // Clearing the flag makes the following ActivateOnline validate again with
                        // the newly stored keys.
                        isActivated = false;

                        ActivateOnline();

                        ret = true;
                    }
                    else
                    {
                        var info = string.Format(TextPool.PooledString90(), key, Environment.MachineName, v.ResultMessage(), v.ResponseXml(), v.LicenseInfo().Status, v.LicenseInfo().ActivationKey);
                        log.Warning(info);
                        throw new EnvironmentException(TextPool.PooledString91(), info);
                    }
                }
                catch (LicenseException lex)
                {
                    log.Warning(lex.ToString());
                    throw new EnvironmentException(TextPool.PooledString91(), lex);
                }
            }

            return ret;
        }

        public override bool Activate(string key , string pckey)
        {
            var ret = false;

            using (var log = new MessageCenter.Utils.Log(TextPool.PooledString92()))
            {

                try
                {
                    var msg = true;
                    // msg acts as an in/out flag for ValidateKey. Success needs a true return with
                    // msg cleared. On failure, msg true selects the key-only message; otherwise
                    // the message also includes the computer id.
                    if (GetValidator().ValidateKey(key, pckey, ref msg) && !msg)
                    {
                        StoreKeys(key, pckey);


                        log.Info(string.Format(TextPool.PooledString93(), key, PcId()));
                        // No validation runs here; the next License or DaysLeft call revalidates.
                        isActivated = false;

                        ret = true;
                    }
                    else
                    {
                        if (msg )
                        {
                            var info = string.Format(TextPool.PooledString94(), key);
                            log.Warning(info);
                            throw new EnvironmentException(TextPool.PooledString91(), info);
                        }
                        else
                        {
                            var info = string.Format(TextPool.PooledString95(), key, PcId());
                            log.Warning(info);
                            throw new EnvironmentException(TextPool.PooledString91(), info);
                        }
                    }
                }
                catch (LicenseException lex)
                {
                    log.Warning(lex.ToString());
                    throw new EnvironmentException(TextPool.PooledString91(), lex);
                }
            }

            return ret;
        }
        #endregion

        #region internals

        public static bool Is64BitProcess => IntPtr.Size == 8;

        /// <summary>
        /// Reads a serial from an XML file under Common Application Data. Returns null when the
        /// file is missing, and empty when the dataset name, table or row does not match. ReadXml
        /// sits outside the try, so a malformed file throws to the caller.
        /// </summary>
        string ReadV4Serial()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                       TextPool.PooledString96());

            if(File.Exists(path) == false) return null;

            string serial = string.Empty;
            DataSet ds = new DataSet();
            ds.ReadXml(path);

            try
            {
                if(ds != null && ds.DataSetName == TextPool.PooledString19())
                {
                    DataTable config = ds.Tables[TextPool.PooledString97()];

                    if(config != null && config.Rows.Count > 0)
                    {
                        serial = (string)config.Rows[0][TextPool.PooledString98()];
                    }
                }
            }
            catch
            {
            }

            return serial;
        }

        /// <summary>
        /// init Validator
        /// </summary>
        public override bool Init()
        {
            using (var log = new MessageCenter.Utils.Log(TextPool.PooledString99()))
            {
                var k = string.Empty;
                var p = string.Empty;

                LoadKeys(ref k, ref p);

                // Migration of an older key runs only when no serial is stored or the stored
                // serial equals the product code.
                if (string.IsNullOrEmpty(k) || k == ServiceSettings.GetProductCode())
                {
                    log.Info(TextPool.PooledString100());

                    try
                    {
                        Microsoft.Win32.RegistryKey registryKey = null;

                        try
                        {
                            try
                            {
                                registryKey = Registry.CurrentUser.OpenSubKey(TextPool.PooledString101(), true);
                            }
                            catch (Exception ex)
                            {
                                log.Warning(TextPool.PooledString102(), ex);
                            }

                            if (registryKey == null)
                            {
                                try
                                {
                                    registryKey = Registry.CurrentUser.CreateSubKey(TextPool.PooledString101());
                                }
                                catch (Exception ex)
                                {
                                    log.Warning(
                                        TextPool.PooledString103(), ex);
                                }
                            }

                            if(registryKey != null)
                            {
                                // A non-empty marker value means migration already happened, so
                                // Init stops here.
                                if(!string.IsNullOrEmpty(registryKey.GetValue(TextPool.PooledString104(), TextPool.PooledString58()) as string))
                                {
                                    return true;
                                }

                                var key = ReadV4Serial();

                                if(string.IsNullOrEmpty(key))
                                {
                                    key = registryKey.GetValue(TextPool.PooledString98(), TextPool.PooledString58()) as string;
                                }

                                if(!string.IsNullOrEmpty(key))
                                {
                                    // The marker is written only after a successful activation, so
                                    // a failed one is retried on the next start.
                                    bool loaded = this.Activate(key);
                                    if (loaded)
                                    {
                                        registryKey.SetValue(TextPool.PooledString104(), TextPool.PooledString105());
                                    }
                                    return loaded;
                                }
                            }
                        }
                        catch
                        {

                        }

                        if(registryKey == null)
                        {
                            try
                            {
                                registryKey = Registry.CurrentUser.CreateSubKey(TextPool.PooledString101());
                            }
                            catch (Exception ex)
                            {
                                log.Warning(TextPool.PooledString106(), ex);
                            }
                        }

                        // The machine-wide hive is consulted when the per-user key yielded no key
                        // or its handling threw.
                        var rootRegistryKey = Registry.LocalMachine.OpenSubKey(TextPool.PooledString101());

                        if (rootRegistryKey != null)
                        {
                            var key = ReadV4Serial();

                            if(string.IsNullOrEmpty(key))
                            {
                                key = rootRegistryKey.GetValue(TextPool.PooledString98(), TextPool.PooledString58()) as string;
                            }
                                
                            if (!string.IsNullOrEmpty(key))
                            {
                                if(Activate(key) && registryKey != null)
                                {
                                    registryKey.SetValue(TextPool.PooledString104(), TextPool.PooledString105());
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warning(TextPool.PooledString107(), ex);
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Validates at most once until isActivated is cleared. The flag is set even after failure,
        /// so Expired stays cached.
        /// </summary>
        void ActivateOnline()
        {
            if (isActivated)
            {
                return;
            }

            using (var log = new MessageCenter.Utils.Log(TextPool.PooledString108()))
            {
                var isSuccessful = false;
                bool needsActivation = true;

                string key = string.Empty;
                string pcKey = string.Empty;

                try
                {
                    LoadKeys(ref key, ref pcKey);
                    isSuccessful = GetValidator().ValidateLicense(ref needsActivation, key, pcKey);
                // Reads feature flag (0, 1) into isVaultEnabled.
                isVaultEnabled = GetValidator().LicenseClient().IsFeatureEnabledEx(0, 1);
                    if (LicenseValiationOnStartup != null)
                    {
                        LicenseValiationOnStartup(this,
                                                  new LicenseValiationOnStartupEventArgs(isSuccessful, needsActivation,
                                                                                         key, pcKey));
                    }
                }
                catch (LicenseException ex)
                {
                    isSuccessful = false;

                    var msg = string.Format(TextPool.PooledString109(), ex.Message, ex.ToString());

                    Exception inex = ex.InnerException;
                    while (inex != null)
                    {
                        msg += string.Format(TextPool.PooledString110(), inex.ToString());
                        inex = inex.InnerException;
                    }

                    log.Warning(msg);
                }

                log.Info(string.Format(TextPool.PooledString111(), isSuccessful, needsActivation,
                                       lv.IsTrial(), LicenseValidator.GetComputerName(),
                                       LicenseValidator.GetComputerId(), key, pcKey));

                // Mapping: failure gives Expired; needing activation or a trial gives Evaluation;
                // anything else gives Permanent. daysLeft changes only on success.
                if (isSuccessful)
                {
                    daysLeft = GetValidator().DaysRemaining();
                    if (needsActivation)
                    {
                        licType = LicType.Evaluation;
                    }
                    else
                        if (GetValidator().IsTrial())
                    {
                        licType = LicType.Evaluation;
                    }
                    else
                        {
                            licType = LicType.Permanent;
                        }
                }
                else
                {
                    licType = LicType.Expired;
                }
            }

            isActivated = true;
        }


        /// <summary>
        /// True when either value's bits lie wholly inside the other's. For example, (3,1) gives
        /// 3&amp;1=1, which equals flag; (1,3) gives 1, which equals enumValue; a zero argument is
        /// always true.
        /// </summary>
        bool IsFlagSet(int enumValue, int flag)
        {
            if ((enumValue & flag) == enumValue ||
                (enumValue & flag) == flag)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the validator's local store first, then the registry. Registry write errors are
        /// ignored.
        /// </summary>
        public void StoreKeys(string serial, string pckey)
        {
            GetValidator().StoreKeys2(serial, pckey);

            var registryKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                registryKey.SetValue(TextPool.PooledString112(), serial);
                registryKey.SetValue(TextPool.PooledString113(), pckey);
            }
            catch (Exception)
            {

            }
            finally
            {
                registryKey.Close();
            }
        }

        /// <summary>
        /// The local store is cleared outside the try, so a failure there throws instead of
        /// returning false. DeleteValue with false ignores missing values.
        /// </summary>
        public bool DeleteKeys(out string message)
        {
            GetValidator().ClearLocalKeys();

            try
            {
                var registryKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (registryKey != null)
                {
                    registryKey.DeleteValue(TextPool.PooledString112(), false);
                    registryKey.DeleteValue(TextPool.PooledString113(), false);
                }

                message = null;
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// The local store is used only when it holds both values. Otherwise the serial is looked
        /// up in the per-user key, then Reg's key, then HKLM. The computer key comes only from the
        /// per-user key. Empty values leave the parameters unchanged, and a missing per-user key
        /// returns early.
        /// </summary>
        public void LoadKeys(ref string serial, ref string pckey)
        {
            using (new MessageCenter.Utils.Log(TextPool.PooledString114()))
            {
                GetValidator().ReadKeys2(ref serial, ref pckey);
                if (!string.IsNullOrEmpty(serial) && !string.IsNullOrEmpty(pckey))
                {
                    return;
                }

                var registryKey = Registry.CurrentUser.OpenSubKey(TextPool.PooledString101());

                if (registryKey == null)
                    return;

                var value = registryKey.GetValue(TextPool.PooledString115(), TextPool.PooledString58()) as string;
                if(!string.IsNullOrEmpty(value))
                {
                    serial = value;
                }
                else
                {
                    var key = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                    value = key.GetValue(TextPool.PooledString112()) as string;
                    if (!string.IsNullOrEmpty(value))
                    {
                        serial = value;
                    }
                    else
                    {
                        try
                        {
                            key = Reg.GetHKLMRegistryKey(RegistryKeyPermissionCheck.ReadSubTree);
                            if (key != null)
                            {
                                value = key.GetValue(TextPool.PooledString112()) as string;
                                if (!string.IsNullOrEmpty(value))
                                {
                                    serial = value;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }

                value = registryKey.GetValue(TextPool.PooledString113(), TextPool.PooledString58()) as string;
                if(!string.IsNullOrEmpty(value))
                {
                    pckey = value;
                }
            }
        }
        #endregion
    }
}
