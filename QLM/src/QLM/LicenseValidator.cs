/*
 * Wraps the license library for one product. The constructor registers the product, public key,
 * key-storage option and web service address, and every later call goes through the lazily created
 * license object from the QlmLicense property. Startup validation picks the stored computer key,
 * the stored activation key or the built-in trial key. It validates that key against the machine
 * ID, classifies the status bits, and stores keys only when the license is valid and needs no
 * activation. Activation and release talk to the web service and keep an optional activation cache
 * file in step. Failures surface as LicenseException subclasses with localized messages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using InteractiveStudios.QlmLicenseLib;
using PfnLVLocalizable = QLM.LVLocalizableStrings;


namespace QLM
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    [ComVisible(false)]
    class LicenseValidator
    {
        //********************************* FIELDS *********************************

        private bool _evaluationExpired = true;
        /// <summary>
        /// Stays -1 until a non-expired evaluation key validates, then holds the library's
        /// days-left value. Like the expired flag above, it is not reset when a later validation
        /// takes another path.
        /// </summary>
        private int _evaluationRemainingDays = -1;
        private string qlmLogFile;// path to log file
        string _validateLicenseStatusMessage = string.Empty;
        /// <summary>
        /// Path of the activation cache file; activation writes records to it only when the path is
        /// set, and the release methods read from it.
        /// </summary>
        private string activationCache; // if empty, then we don't need to save such information
        /// <summary>
        /// Created on first use by the QlmLicense property getter, which also configures it.
        /// </summary>
        private QlmLicense license;

        private bool _isEvaluation = false;
        int _validateLicenseStatus = 0 ;

        /// <summary>
        /// Sent with each activation request as the version string, together with QlmUserData.
        /// </summary>
        String qlmVersion = "5.0.00";
        String qlmUserData = String.Empty;


        //************************** PUBLIC PROPERTIES *****************************

        public string QlmVersion
        {
            get { return qlmVersion; }
            set { qlmVersion = value; }
        }
        public string QlmUserData
        {
            get {return qlmUserData; }
            set { qlmUserData = value; }
        }
        public string QlmLogFile
        {
            get { return this.qlmLogFile; }
            set 
            { 
                // This also updates an already-created license object; if none exists yet, the
                // QlmLicense getter applies the path when it creates one.
                this.qlmLogFile = value;
                if (null != this.license)
                {
                    this.license.LogFile = this.qlmLogFile;
                }
            }
        }


        //********************************* PUBLIC METHODS ******************************

        //********************************************
        public LicenseValidator()
            : this(string.Empty, string.Empty)
        { }

        //********************************************
        public LicenseValidator(string qlmLogFile)
            : this(string.Empty, qlmLogFile)
        { }

        //********************************************
        public LicenseValidator(string activationCache, string qlmLogFile)
            : this(activationCache, qlmLogFile, EStoreKeysOptions.eStoreKeysToBOTH)
        { }

        //********************************************
        private LicenseValidator(string activationCache, string qlmLogFile, EStoreKeysOptions storeKeysOptions)
        {
            // Every public constructor lands here; the parameterless chain passes no cache path,
            // no log file and EStoreKeysOptions.eStoreKeysToBOTH.
            this.activationCache = activationCache;
            this.qlmLogFile = qlmLogFile;


            // The version passed here comes from CurrentProductVersion, so the assembly file
            // version is read during construction and cached for later calls.
            QlmLicense.DefineProduct(Const.ProductID, Const.ProductName, CurrentProductVersion.Major, CurrentProductVersion.Minor, Const.ProductEncryptionKey, Const.ProductGUIDPersistenceKey);

            QlmLicense.PublicKey = Const.PublicKey;

            QlmLicense.StoreKeysOptions = storeKeysOptions;

            QlmLicense.DefaultWebServiceUrl = Const.ZaltenorWebServiceUrl;

            // turn off Expect100Continue feature in order to avoid delays during communication with the licensing web service
            {
                // ServicePointManager settings are process-wide, so this affects every HTTP
                // request the application makes through it, not only licensing calls.
                System.Net.ServicePointManager.Expect100Continue = false;
            }
        }

        /// <summary>
        /// Normalizes user input before validation or activation. It upper-cases the key, then
        /// removes every character outside A–Z and 0–9, so "ab-12 cd" becomes "AB12CD". Null or
        /// empty input gives an empty string, and input with no letters or digits, such as "--",
        /// also ends up empty, which callers treat as an error.
        /// </summary>
        public static string CorrectActivationKey(string activationKey)
        {
            if (string.IsNullOrEmpty(activationKey))
            {
                return string.Empty;
            }

            activationKey = activationKey.ToUpperInvariant();

            activationKey = System.Text.RegularExpressions.Regex.Replace(activationKey, "[^A-Za-z0-9]", string.Empty);

            return activationKey;
        }

        //********************************************
        public static string GetBuiltinTrialKey()
        {
            return Const.BuiltinTrialKey;
        }

        //********************************************
        public static bool IsBuiltinTrialKey(string key)
        {
            // This is plain, case-sensitive string equality with no normalization of the argument.
            return key == GetBuiltinTrialKey();
        }

        //********************************************
        public void SetProxySettings(string ProxyDomain, string ProxyUser, string ProxyPassword)
        {
            if (string.IsNullOrEmpty(ProxyDomain) || string.IsNullOrEmpty(ProxyUser))
            {
                QlmLicense.ProxyDomain = ProxyDomain;
                QlmLicense.ProxyUser = ProxyUser;
                QlmLicense.ProxyPassword = ProxyPassword;
                QlmLicense.UseProxyServer = true;
            }
        }

        //***************************************************
        public bool ValidateLicenseAtStartup(ref bool needsActivation, string storedActivationKey, string storedComputerKey)
        {
            return doValidateLicenseAtStartup(ref needsActivation, storedActivationKey, storedComputerKey);
        }
        /// <summary>
        /// Chooses which key to validate. Stored keys are used as given, but if both are empty, or
        /// either equals an old trial key, the built-in trial key is used with an empty machine ID
        /// instead. The result and needsActivation then come from ValidateLicense.
        /// </summary>
        private bool doValidateLicenseAtStartup(ref bool needsActivation, string storedActivationKey, string storedComputerKey)
        {
            using (MessageCenter.Utils.Log __log__ = new MessageCenter.Utils.Log("LicenseValidator.doValidateLicenseAtStartup()"))
            {
                // Reset first, so a thrown exception still leaves needsActivation false for the
                // caller.
                needsActivation = false;
                bool licenseIsValid = false;
                string machineID = null;
                string activationKey = null;
                string computerKey = null;
                try
                {
                    machineID = LicenseValidator.GetStdMachineID();

                    if (!string.IsNullOrEmpty(storedActivationKey))
                    {
                        activationKey = storedActivationKey;
                    }
                    if (!string.IsNullOrEmpty(storedComputerKey))
                    {
                        computerKey = storedComputerKey;
                    }

                    bool activationKeyIsEmpty = string.IsNullOrEmpty(activationKey);
                    bool computerKeyIsEmpty = string.IsNullOrEmpty(computerKey);

                    // For each old key, the computer key is checked before the activation key, and
                    // the loop stops at the first match.
                    bool cachedKeyIsOldTrialKey = false;
                    string cachedOldTrialKey = string.Empty;
                    foreach (string key in Const.OldTrialKeys)
                    {
                        if (string.Equals(computerKey, key, StringComparison.Ordinal))
                        {
                            cachedOldTrialKey = key;
                            cachedKeyIsOldTrialKey = true;
                            break;
                        }
                        if (string.Equals(activationKey, key, StringComparison.Ordinal))
                        {
                            cachedOldTrialKey = key;
                            cachedKeyIsOldTrialKey = true;
                            break;
                        }
                    }

                    __log__.Info(string.Format("Stored activation key is {0}", activationKeyIsEmpty ? "[Empty]" : activationKey));
                    __log__.Info(string.Format("Stored computer key is {0}", computerKeyIsEmpty ? "[Empty]" : computerKey));
                    if (cachedKeyIsOldTrialKey)
                    {
                        __log__.Info(string.Format("The key {0} is old trial key.\nUse new trial key {1}", cachedOldTrialKey, GetBuiltinTrialKey()));
                    }

                    // Example: with both stored keys empty, the trial key is validated with
                    // machine ID "". With activation key "X" and a computer key equal to an old
                    // trial key, the trial key is also used. The stale computer key is still
                    // passed on, but doValidateLicense drops it because the activation key is now
                    // the built-in trial key.
                    if ((activationKeyIsEmpty && computerKeyIsEmpty) || cachedKeyIsOldTrialKey)
                    {
                        machineID = string.Empty; // be sure that we don't use MAC
                        activationKey = GetBuiltinTrialKey();
                    }

                    licenseIsValid = ValidateLicense(activationKey, computerKey, machineID, ref needsActivation);
                }
                catch (System.Exception ex)
                {
                    licenseIsValid = false;
                    // Any failure is rewrapped with the keys, machine ID and trial key in the
                    // message, including the ValidateLicenseException thrown for a key that
                    // normalizes to empty. ex.Message fills {0}, and the appended fields fill {1}
                    // to {4}.
                    string _Msg = string.Format(
                        LVLocalizableStrings.LV_Err_ValidateLicenseFailedBecauseFormat + ". " 
                        + "ActivationKey:\"{1}\" "
                        + "ComputerKey:\"{2}\" "
                        + "ComputerID:\"{3}\" "
                        + "InternalTrialKey:\"{4}\" ",
                        ex.Message, activationKey, computerKey, machineID, GetBuiltinTrialKey());
                    throw new ValidateLicenseException(_Msg, ex);
                }
                return licenseIsValid;
            }
        }

        //***************************************************
        public bool ValidateLicense(string activationKey, string computerKey, ref bool needsActivation)
        {
            return ValidateLicense(activationKey, computerKey, LicenseValidator.GetStdMachineID(), ref needsActivation);
        }
        
        //***************************************************
        public bool ValidateLicense(string activationKey, string computerKey, string computerID, ref bool needsActivation)
        {
            return doValidateLicense(activationKey, computerKey, computerID, ref needsActivation);
        }
        /// <summary>
        /// Validates one key and records the evaluation state. The computer key wins over the
        /// activation key, both keys empty returns false without an error, and a key that
        /// normalizes to empty throws. Status bits are checked in the order invalid, evaluation,
        /// permanent. So a status carrying both the invalid and the demo bit counts as invalid, and
        /// a status matching none of them leaves the result false.
        /// </summary>
        private bool doValidateLicense(string activationKey, string computerKey, string computerID, ref bool needsActivation)
        {
            bool licenseIsValid = false;
            needsActivation = false;

            if (LicenseValidator.IsBuiltinTrialKey(activationKey))
            {
                computerKey = null; //ignore any cached computerkey when building trial key is used
            }

            string licKey = null;

            licKey = computerKey; //1. try validate by computer key
            // Example: with computer key "" and activation key "ab-12", "AB12" is validated; with
            // both empty the method returns at once without touching the evaluation fields.
            if (string.IsNullOrEmpty(licKey))//computerKey is empty
            {
                licKey = activationKey;
                if (string.IsNullOrEmpty(licKey))
                {
                    return false;//go on trial mode without messages
                }
            }
            // Only the chosen key is normalized; the keys later passed to StoreKeys are the
            // caller's originals.
            licKey = CorrectActivationKey(licKey);
            if (string.IsNullOrEmpty(licKey))
            {
                throw new ValidateLicenseException(LVLocalizableStrings.LV_Err_LicenseKeyIsEmpty);
            }

            Boolean bRet = QlmLicense.ValidateLicenseEx(licKey, computerID);
            // The outcome is read as EValidateKeyStatus bit flags and classified by the IsKey
            // helpers below.
            int nStatus = (int)QlmLicense.GetStatus();

            if (IsKeyInvalid(nStatus))
            {
                licenseIsValid = false;// invalid key
            }
            else if (IsKeyEvaluation(nStatus))
            {
                // _isEvaluation changes only on the evaluation and permanent branches; an invalid
                // key leaves the value from any earlier validation.
                this._isEvaluation = true;
                if (IsKeyExpired(nStatus))
                {
                    licenseIsValid = false;

                    this._evaluationExpired = true;
                }
                else
                {
                    licenseIsValid = true;

                    this._evaluationRemainingDays = QlmLicense.DaysLeft;
                }
            }
            else if (IsKeyPermanent(nStatus))
            {
                this._isEvaluation = false;
                licenseIsValid = true;
            }

            if (licenseIsValid)
            {
                // A key that passes but has the Activation license type is reported as not valid
                // with needsActivation set, and nothing is stored in that case.
                if (LicenseValidator.IsKeyNeedActivation(QlmLicense))
                {
                    needsActivation = true;
                    licenseIsValid = false;
                }
                else
                {//license is valid and does not need activation - store valid keys
                    // With the built-in trial key, computerKey was nulled above, so only the trial
                    // activation key is stored.
                    StoreKeys(activationKey, computerKey);
                }
            }

            return licenseIsValid;
        }

        //***************************************************
        public ActivateLicenseResult ActivateLicense(string activationKey)
        {
            return ActivateLicense(LicenseValidator.GetStdMachineID(), LicenseValidator.GetStdMachineName(), activationKey);
        }
        
        //***************************************************
        public ActivateLicenseResult ActivateLicense(string machineID, string machineName, string activationKey)
        {
            return doActivateLicense(machineID, machineName, activationKey);
        }

        /// <summary>
        /// Sends the normalized key, machine ID, machine name, version and user data to the web
        /// service. It parses the reply into an ActivateLicenseResult and, on success, appends a
        /// record to the activation cache when a cache path is set. An empty normalized key throws
        /// ValidateLicenseException before the try. Every later failure, including an error writing
        /// the cache, becomes ActivateLicenseException.
        /// </summary>
        private ActivateLicenseResult doActivateLicense(string machineID, string machineName, string activationKey)
        {
            activationKey = CorrectActivationKey(activationKey);
            if (string.IsNullOrEmpty(activationKey))
            {
                throw new ValidateLicenseException(LVLocalizableStrings.LV_Err_LicenseKeyIsEmpty);
            }

            ActivateLicenseResult activationResult = null;
            try
            {
                string phpResponse = string.Empty;

                // This uses the fixed service address from Const rather than the library default;
                // phpResponse is filled through ref and parsed next.
                QlmLicense.ActivateLicense(Const.ZaltenorWebServiceUrl, activationKey, machineID, machineName, QlmVersion, QlmUserData, ref phpResponse);

                ILicenseInfo licInfo = new LicenseInfo();
                string message = string.Empty;
                // ParseResults fills licInfo and message and returns whether the reply reports
                // success; a rejected activation therefore comes back as a result with ActivateOk
                // false, not as an exception.
                bool activated = QlmLicense.ParseResults(phpResponse, ref licInfo, ref message);

                activationResult = new ActivateLicenseResult(machineID, phpResponse, message, licInfo, activated);

                if (activationResult.ActivateOk && !string.IsNullOrEmpty(activationCache))
                {
                    // The record keeps the computer key returned by the service along with machine
                    // identity, product version and user details, which the release methods later
                    // look up by key and computer name.
                    using (ActivationInfoCache activationInfoCache = new ActivationInfoCache(activationCache))
                    {
                        ActivationInfoItem shoot = new ActivationInfoItem(machineName, machineID, activationKey, activationResult.LicenseInfo.ComputerKey, CurrentProductVersion.Major, CurrentProductVersion.Minor, licInfo.ServerDate, licInfo.Email, licInfo.FullName, QlmLicense.ProductID, Const.ProductGUIDPersistenceKey);
                        activationInfoCache.ActivationInfo.Items.Add(shoot);
                    }
                }

            }
            catch (System.Exception ex)
            {
                string formattedMessage = string.Format(LVLocalizableStrings.LV_Err_ActivateLicenseFailedBecauseFormat, ex.Message);
                throw new ActivateLicenseException(formattedMessage, ex);
            }

            return activationResult;
        }

        //***************************************************
        public bool DeleteKeys()
        {
            return doDeleteKeys();
        }
        /// <summary>
        /// Always returns true; any exception from DeleteKeys propagates to the caller unchanged.
        /// </summary>
        private bool doDeleteKeys()
        {
            QlmLicense.DeleteKeys();
            return true;
        }
        
        //***************************************************
        public bool ReleaseAllLicenses()
        {
            string msg = string.Empty;
            return ReleaseAllLicenses(out msg);
        }
        
        //***************************************************
        public bool ReleaseAllLicenses(out string msg)
        {
            return doReleaseAllLicenses(out msg);
        }
        /// <summary>
        /// Releases every activation recorded in the cache file, trying each item on its own.
        /// Successes are collected and removed after the loop, while failures are written into msg
        /// and stay cached. The cache preconditions are checked only afterwards, so a missing path
        /// or file throws ReleaseLicenseException. Per-item failures appear only in msg, and the
        /// method still returns true.
        /// </summary>
        private bool doReleaseAllLicenses(out string msg)
        {
            msg = string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Items are processed only when the path is set and the file exists; otherwise the
            // checks after this block throw.
            if (!string.IsNullOrEmpty(this.activationCache) && System.IO.File.Exists(this.activationCache))
            {
                using (ActivationInfoCache activationInfoCache = new ActivationInfoCache(this.activationCache))
                {
                    // Removal waits for a second loop because the items collection cannot change
                    // while the foreach is enumerating it.
                    List<ActivationInfoItem> itemsToRemove = new List<ActivationInfoItem>();
                    foreach (ActivationInfoItem item in activationInfoCache.ActivationInfo.Items)
                    {
                        sb.AppendLine(string.Format(LVLocalizableStrings.LV_Info_ReleaseLicenseForFormat, item.ComputerID));
                        string itemMsg = string.Empty;
                        try
                        {
                            doReleaseLicense(item, out itemMsg);
                            sb.AppendLine(itemMsg);
                            itemsToRemove.Add(item);
                        }
                        catch (System.Exception ex1)
                        {
                            sb.AppendLine(string.Format(LVLocalizableStrings.LV_Err_FailedFormat, ex1.Message));
                            sb.AppendLine(ex1.ToString());
                            // itemMsg may already hold the record details, because
                            // doReleaseLicense assigns its out parameter before the request that
                            // failed.
                            sb.AppendLine(itemMsg);
                        }
                        sb.AppendLine(" ");
                    }

                    foreach (ActivationInfoItem item in itemsToRemove)
                    {
                        sb.AppendLine(string.Format(LVLocalizableStrings.LV_Info_RemoveActivationInfoFromCache, item.ComputerID));
                        activationInfoCache.ActivationInfo.Items.Remove(item);
                    }

                    msg = sb.ToString();
                }
            }

            if (string.IsNullOrEmpty(this.activationCache))
            {
                msg = LVLocalizableStrings.LV_Err_ActivationCacheIsNotSpecified;
                throw new ReleaseLicenseException(msg);
            }
            if (!System.IO.File.Exists(this.activationCache))
            {
                msg = string.Format(LVLocalizableStrings.LV_Err_ActivationCacheWasNotFound, this.activationCache);
                throw new ReleaseLicenseException(msg);
            }

            return true;
        }

        //***************************************************
        public bool ReleaseLicense(string activationKey, out string releaseLicenseStatus)
        {
            return doReleaseLicense(activationKey, out releaseLicenseStatus);
        }
        /// <summary>
        /// Releases one activation key for this computer by up to two routes. One route uses the
        /// cached record with the same key and computer name; the other is a direct request built
        /// from the current machine ID. The direct route runs only if no matching cached record
        /// carried the current machine ID. The result is true if either route succeeded, and the
        /// messages from both are joined, cache first. On success the built-in trial key is stored
        /// with no computer key, replacing the released key.
        /// </summary>
        private bool doReleaseLicense(string activationKey, out string releaseLicenseStatus)
        {
            string machineID = LicenseValidator.GetStdMachineID();
            releaseLicenseStatus = string.Empty;

            bool licenseIsReleased = false;
            bool licenseIsReleasedByActivationKey = false;
            bool licenseIsReleasedFromCache = false;

            string msgByActivationKey = string.Empty;
            string msgFromCache = string.Empty;

            bool removeActivationKeyRecordFromCacheAfterSuccessfulRelease = false;

            if (!string.IsNullOrEmpty(this.activationCache))
            {
                using (ActivationInfoCache activationInfoCache = new ActivationInfoCache(this.activationCache))
                {
                    foreach (ActivationInfoItem item in activationInfoCache.ActivationInfo.Items)
                    {
                        // Matching is by exact activation key and computer name, and the first
                        // match ends the search.
                        if (item.ActivationKey == activationKey && item.ComputerName == LicenseValidator.GetStdMachineName())
                        {
                            try
                            {
                                // This is set before the release attempt, so a matching machine ID
                                // skips the direct release below whatever the cached attempt
                                // returns.
                                removeActivationKeyRecordFromCacheAfterSuccessfulRelease = String.Equals(item.ComputerID, machineID, StringComparison.Ordinal);
                                licenseIsReleasedFromCache = doReleaseLicense(item, out msgFromCache);
                            }
                            catch (System.Exception ex1)
                            {
                                string msgPattern = ex1.GetType().ToString() + " " + ex1.Message;
                                // msgFromCache may already hold the record details assigned before
                                // the exception, so the error is appended on a new line instead of
                                // replacing them.
                                if (string.IsNullOrEmpty(msgFromCache))
                                {
                                    msgFromCache = msgPattern;
                                }
                                else
                                {
                                    msgFromCache += Environment.NewLine + msgPattern;
                                }
                                licenseIsReleasedFromCache = false;
                            }
                            if (licenseIsReleasedFromCache)
                            {
                                // Removing inside the foreach works only because the break below
                                // stops the enumeration straight away.
                                activationInfoCache.ActivationInfo.Items.Remove(item);
                            }
                            break;
                        }
                    }
                }

            }

            if (!removeActivationKeyRecordFromCacheAfterSuccessfulRelease)
            {
                try
                {
                    // A temporary record for the current machine; it is used only for this request
                    // and never added to the cache.
                    ActivationInfoItem item = new ActivationInfoItem(activationKey, string.Empty, machineID, LicenseValidator.GetStdMachineName()); 
                    licenseIsReleasedByActivationKey = doReleaseLicense(item, out msgByActivationKey);
                }
                catch (System.Exception ex1)
                {
                    string msgPattern = ex1.GetType().ToString() + " " + ex1.Message;
                    if (string.IsNullOrEmpty(msgByActivationKey))
                    {
                        msgByActivationKey = msgPattern;
                    }
                    else
                    {
                        msgByActivationKey += Environment.NewLine + msgPattern;
                    }
                    licenseIsReleasedByActivationKey = false;
                }
            }

            // Example: if the cached release fails but the direct one succeeds, the result is
            // true; if the direct route is skipped and the cached release succeeds, the result is
            // also true.
            licenseIsReleased = licenseIsReleasedByActivationKey ? true : licenseIsReleasedFromCache;

            if ((!string.IsNullOrEmpty(msgByActivationKey)) || (!string.IsNullOrEmpty(msgFromCache)))
            {
                if (!string.IsNullOrEmpty(msgFromCache))
                {
                    releaseLicenseStatus = msgFromCache;
                }
                if (!string.IsNullOrEmpty(msgByActivationKey))
                {
                    if (!string.IsNullOrEmpty(releaseLicenseStatus))
                    {
                        releaseLicenseStatus += Environment.NewLine;
                    }
                    releaseLicenseStatus += msgByActivationKey;
                }
            }

            if (licenseIsReleased)
            { // license is released - assign trial keys
                StoreKeys(LicenseValidator.GetBuiltinTrialKey(), null);
            }

            return licenseIsReleased;
        }

        //***************************************************
        private bool doReleaseLicense(ActivationInfoItem activationInfo, out string msg)
        {
            // Sends a release request for one record and returns true only when the parsed reply's
            // status is eStatusOk. An empty key or the built-in trial key returns false with an
            // explanatory msg and sends no request. A transport or parse error, or a non-OK
            // status, throws ReleaseLicenseException, using the server's message when it gave one.
            msg = string.Empty;

            ILicenseInfo releaseLicenseInfo = null;
            string activationKey = activationInfo.ActivationKey;
            string computerID = activationInfo.ComputerID;

            if (string.IsNullOrEmpty(activationKey))
            {
                msg = LVLocalizableStrings.LV_Err_ActivationKeyDoesNotExist;
                return false;
            }
            if (LicenseValidator.IsBuiltinTrialKey(activationKey))
            {
                msg = LVLocalizableStrings.LV_Err_ActivationKeyIsTrialKey;
                return false;
            }
            // The details go into msg before the request, so a caller holding the out variable
            // still sees them if the call throws.
            msg = "ActivationKey: " + activationKey + Environment.NewLine;
            msg += "ComputerKey: " + activationInfo.ComputerKey + Environment.NewLine;
            msg += "ComputerName: " + activationInfo.ComputerName + Environment.NewLine;
            msg += "ComputerID: " + computerID + Environment.NewLine;
            msg += "UserEmail: " + activationInfo.UserEmail + Environment.NewLine;
            msg += "UserFullName: " + activationInfo.UserFullName + Environment.NewLine;

            string statusMsg = String.Empty;
            try
            {
                string phpResult = string.Empty;
                QlmLicense.ReleaseLicense(QlmLicense.DefaultWebServiceUrl, activationKey, computerID, ref phpResult);
                releaseLicenseInfo = new LicenseInfo();
                QlmLicense.ParseResults(phpResult, ref releaseLicenseInfo, ref statusMsg);
                msg += statusMsg;
            }
            catch (System.Exception ex1)
            {
                throw new ReleaseLicenseException(string.Format(LVLocalizableStrings.LV_Err_FailToReleaseLicenseForFormat01,
                    computerID, ex1.Message), ex1);
            }

            if (null == releaseLicenseInfo)
            {
                throw new ReleaseLicenseException(string.Format(LVLocalizableStrings.LV_Err_FailToReleaseLicenseForFormat02, 
                    computerID));
            }
            if (releaseLicenseInfo.Status != ReturnStatus.eStatusOk)
            {
                if (string.IsNullOrEmpty(statusMsg))
                {
                    throw new ReleaseLicenseException(LVLocalizableStrings.LV_Err_FailToReleaseLicense);
                }
                throw new ReleaseLicenseException(statusMsg);
            }

            return true;
        }

        //***************************************************
        public Updates CheckForUpdates()
        {
            return doCheckForUpdates();
        }
        private Updates doCheckForUpdates()
        {
            Updates upd = null;
            try
            {
                string downloadURL = string.Empty;
                string notes = string.Empty;
                string signature = string.Empty;

                string newProductVersion = QlmLicense.GetLatestVersion(QlmLicense.DefaultWebServiceUrl, Const.ProductID, CurrentProductVersion.Major, CurrentProductVersion.Minor, ref downloadURL, ref notes, ref signature);

                Version currentVersion = CurrentProductVersion;
                Version availableVersion = null;
                if (newProductVersion.Length > 0)
                {
                    availableVersion = new Version(newProductVersion);
                }
                else
                {
                    availableVersion = currentVersion;
                }
                upd = new Updates(currentVersion, availableVersion, downloadURL, notes);
            }
            catch (System.Exception ex)
            {
                string formattedMessage = string.Format(LVLocalizableStrings.LV_Err_CheckForUpdatesFailed, ex.Message);
                throw new UpdatesCheckException(formattedMessage, ex);
            }
            return upd;
        }


        //********************************* INTERNAL METHODS ******************************

        //***************************************************
        public Version CurrentProductVersion
        {
            get
            {
                if (this.m_CurrentProductVersion == null)
                {
                    Version dllVersion = GetProductVersion("MessageExport.dll");
                    this.m_CurrentProductVersion = new Version(Const.QlmProductVersionMajor, Const.QlmProductVersionMinor, dllVersion.Build, dllVersion.Revision);
                }
                return this.m_CurrentProductVersion;
            }
        }
        Version m_CurrentProductVersion = null;

        //***************************************************
        internal void StoreKeys(string activationKey, string computerKey)
        {
            // The keys are persisted through the license library into the places chosen by
            // StoreKeysOptions and StoreKeysLocation.
            QlmLicense.StoreKeys(activationKey, computerKey);
        }

        //***************************************************
        internal void LoadKeys(ref string activationKey, ref string computerKey)
        {
            QlmLicense.ReadKeys(ref activationKey, ref computerKey);
        }

        //***************************************************
        public static bool IsKeyInvalid(int validateStatus)
        {
            // True when any one of five failure flags (invalid, wrong product, wrong version,
            // wrong machine or tampered) passes IsTrue.
            return
                IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyInvalid) ||
                IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyProductInvalid) ||
                IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyVersionInvalid) ||
                IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyMachineInvalid) ||
                IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyTampered);
        }

        //***************************************************
        public static bool IsKeyEvaluation(int validateStatus)
        {
            return IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyDemo);
        }

        //***************************************************
        public static bool IsKeyVersionInvalid(int validateStatus)
        {
            return IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyVersionInvalid);
        }
        
        //***************************************************
        public static bool IsKeyMachineInvalid(int validateStatus)
        {
            return IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyMachineInvalid);
        }
        
        //***************************************************
        public static bool IsKeyExpired(int validateStatus)
        {
            return IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyExpired);
        }
        
        //***************************************************
        public static bool IsKeyPermanent(int validateStatus)
        {
            return IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyPermanent);
        }

        //***************************************************
        public static bool IsKeyNeedActivation(int validateStatus)
        {
            return IsTrue(validateStatus, (int)EValidateKeyStatus.EKeyNeedsActivation);
        }

        //***************************************************
        public static bool IsKeyNeedActivation(QlmLicense license)
        {
            // Unlike the status-bit overload above, this reads the license type set by the last
            // validation; doValidateLicense uses this one.
            return license.LicenseType == ELicenseType.Activation;
        }


        //********************************* PROPERTIES ******************************

        //***************************************************
        public bool IsEvaluation
        {
            get { return this._isEvaluation; }
        }

        //***************************************************
        public bool EvaluationExpired
        {
            get { return this._evaluationExpired; }
        }

        //***************************************************
        public int EvaluationRemainingDays
        {
            get { return this._evaluationRemainingDays; }
        }

        //***************************************************
        public string ValidateLicenseStatusMessage
        {
            get { return this._validateLicenseStatusMessage; }
        }

        //***************************************************
        public int ValidateLicenseStatus
        {
            get { return this._validateLicenseStatus; }
        }

        //***************************************************
        internal QlmLicense QlmLicense
        {
            get
            {
                // Created on first access and configured once with the log path if one is set, the
                // communication key, the service URL, and a key location that prefers the
                // current-user registry hive over the local-machine one.
                if (null == this.license)
                {
                    this.license = new QlmLicense();
                    if (!string.IsNullOrEmpty(QlmLogFile))
                    {
                        license.LogFile = QlmLogFile;
                    }
                    license.CommunicationEncryptionKey = Const.CommunicationEncryptionKey;
                    license.DefaultWebServiceUrl = Const.ZaltenorWebServiceUrl;
                    license.StoreKeysLocation = EStoreKeysTo.eStoreKeysLocationPreferHKCUElseHKLM;
                }
                return this.license;
            }
        }



        //********************************* INTERNAL STATIC METHODS ******************************

        //***************************************************
        public static bool IsTrue(int nVal1, int nVal2)
        {
            return doIsTrue(nVal1, nVal2);
        }
        /// <summary>
        /// A containment test rather than a plain flag check: it is true when the set bits of one
        /// value all lie inside the other. Status 6 with flag 2 gives 6 &amp; 2 = 2, which equals
        /// the flag, so it is true; status 4 with flag 2 gives 0, which equals neither, so it is
        /// false.
        /// </summary>
        private static bool doIsTrue(int nVal1, int nVal2)
        {
            if (((nVal1 & nVal2) == nVal1) || ((nVal1 & nVal2) == nVal2))
            {
                return true;
            }
            return false;
        }


        //***************************************************
        internal static string GenerateQLMLogFilePath(string logsDir)
        {
            // This and the helpers below forward to QLMLogFilePath or SystemInfoHelper, so machine
            // and user identity all come from one source.
            return QLMLogFilePath.Generate(logsDir);
        }
        //***************************************************
        internal static Version GetProductVersion(string moduleName)
        {
            return SystemInfoHelper.GetProductVersion(moduleName);
        }
        //***************************************************
        internal static string GetStdMachineName()
        {
            return SystemInfoHelper.GetStdMachineName();
        }
        //***************************************************
        internal static string GetStdMachineID()
        {
            return SystemInfoHelper.GetStdMachineID();
        }
        //***************************************************
        internal static string GetUserName()
        {
            return SystemInfoHelper.GetUserName();
        }
        //***************************************************
        internal static string GetUserSID()
        {
            return SystemInfoHelper.GetUserSID();
        }
        //***************************************************
        internal static string GetMachineName()
        {
            return SystemInfoHelper.GetMachineName();
        }
        //***************************************************
        internal static string GetUserDomainName()
        {
            return SystemInfoHelper.GetUserDomainName();
        }
        //***************************************************
        internal static string GetOSVersion()
        {
            return SystemInfoHelper.GetOSVersion();
        }
        //***************************************************
        internal static string GetProcessorIdentifier()
        {
            return SystemInfoHelper.GetProcessorIdentifier();
        }
        //***************************************************
        public static string LogValidateKeyStatus(string keyType, string key, int nStatus, string errorMsg)
        {
            return doLogValidateKeyStatus(keyType, key, nStatus, errorMsg);
        }
        /// <summary>
        /// Builds a readable description of a status value: the key type, the key, the name of each
        /// flag IsTrue finds with "| " between names, then a newline and errorMsg. For the demo and
        /// expired flags the status part reads "EKeyDemo | EKeyExpired " before the message line.
        /// </summary>
        private static string doLogValidateKeyStatus(string keyType, string key, int nStatus, string errorMsg)
        {
            System.Text.StringBuilder _bldErrMsg = new System.Text.StringBuilder();
            _bldErrMsg.Append(keyType);
            _bldErrMsg.Append(" ");
            _bldErrMsg.Append(key);
            _bldErrMsg.Append(" validation status: ");
            // Set after the first name, so every later name gets the "| " prefix.
            bool _needSeparator = false;
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyPermanent))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyPermanent ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyDemo))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyDemo ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyInvalid))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyInvalid ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyProductInvalid))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyProductInvalid ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyVersionInvalid))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyVersionInvalid ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyExpired))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyExpired ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyTampered))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyTampered ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyMachineInvalid))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyMachineInvalid ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyNeedsActivation))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyNeedsActivation ");
                _needSeparator = true;
            }
            if (IsTrue(nStatus, (int)EValidateKeyStatus.EKeyExceededAllowedInstances))
            {
                if (_needSeparator)
                {
                    _bldErrMsg.Append("| ");
                }
                _bldErrMsg.Append("EKeyExceededAllowedInstances ");
                _needSeparator = true;
            }
            _bldErrMsg.Append("\n");
            _bldErrMsg.AppendLine(errorMsg);
            return _bldErrMsg.ToString();
        }
    }
}
