/*
 * Fetches the full copy of an archived Outlook message into a temporary .msg file and reopens it
 * through a Redemption session. VaultManager is one shared instance. It first tries a vault type
 * loaded by reflection from the Outlook add-in assembly and, when that throws, downloads over HTTP
 * with WebDownloadVault, dropping the first route after repeated failures. ExtractMessage drives
 * this and returns either the restored item or the original one. Connection settings live in the
 * registry behind VaultManager's static properties, which WebDownloadVault reads to choose network
 * credentials.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Zaltenor.Toys;
using MessageCenter.EnterpriseVault;
using MessageCenter.Utils;
using Microsoft.Win32;
using Redemption;
using Text;

namespace MessageCenter.EnterpriseVault
{
    /// <summary>
    /// Forwards to an IVault implementation found at run time, so the manager can treat it like any
    /// other vault.
    /// </summary>
    public class EVContentManagementVault : IVault
    {
        private IVault vault;

        /// <summary>
        /// If the named type is missing, GetType returns null and CreateInstance throws. If the
        /// type exists but does not implement IVault, the as-cast leaves vault null and the first
        /// DownloadMessage call throws NullReferenceException. Either way the exception reaches the
        /// catch in VaultManager.downloadMessage, which then uses the web route.
        /// </summary>
        public EVContentManagementVault()
        {
            Assembly addinAssembly = Assembly.LoadFrom(Path.Combine(Folders.AddinPath, @"MessageCenter.Add-in.OutlookAddin.dll"));
            Type type = addinAssembly.GetType("MessageCenter.Connector.Extensions");
            vault = Activator.CreateInstance(type) as IVault;
        }

        #region EVContentManagementVault Members

        /// <summary>
        /// Any exception from the wrapped vault propagates unchanged to the caller.
        /// </summary>
        public void DownloadMessage(RDOMail _mail, string tempfile)
        {
            vault.DownloadMessage(_mail, tempfile);
        }

        #endregion
    }

    /// <summary>
    /// Gives vaults a no-op default, so a subclass that does not override DownloadMessage writes no
    /// file at all.
    /// </summary>
    public abstract class BaseVault : IVault
    {
        #region IVault Members

        public virtual void DownloadMessage(RDOMail _mail, string tempfile)
        {
        }

        #endregion

        protected BaseVault()
        {
        }
    }

    /// <summary>
    /// The constructor is protected, so callers go through Instance; the static initializer builds
    /// the only instance this class creates itself.
    /// </summary>
    public class VaultManager
    {
        protected VaultManager()
        {
            // Picks the temporary file path once, when the instance is built.
            init();
        }

        private static VaultManager _instance = new VaultManager();

        public static VaultManager Instance
        {
            get { return _instance; }
        }

        /// <summary>Checks if message was archived by the provider.</summary>
        public bool IsArchived(string MessageClass)
        {
            // Uses ordinal string equality, so only the all-lowercase form matches.
            return MessageClass == "ipm.note.storage";
        }

        /// <summary>
        /// Once cleared it is never set back in this class, so every later download in the process
        /// goes straight to the web vault.
        /// </summary>
        private bool _needContentManagement = true;
        /// <summary>
        /// Counts consecutive failures of the add-in route; any success resets it to 0.
        /// </summary>
        private int failureCount = 0;
        private string tempDirectoryPath;
        /// <summary>
        /// One .msg path shared by all downloads; each download deletes it first, so only the
        /// latest extracted message sits there.
        /// </summary>
        private string tempFilePath;
        private IVault _ecVault;
        private IVault _wsVault;
        private IVault _cmVault;

        /// <summary>
        /// Creates the temp folder only on the first call, then picks a fresh random file name
        /// inside it. A later call, made after a failed delete, keeps the folder and only changes
        /// the file name. If anything throws, tempFilePath becomes the empty string.
        /// </summary>
        private void init()
        {
            try
            {
                if (string.IsNullOrEmpty(tempDirectoryPath))
                {
                    tempDirectoryPath = TempFolder.CreateFolder();
                }

                // Path.GetRandomFileName yields an 8.3 name such as a1b2c3d4.e5f, giving
                // a1b2c3d4.e5f.msg.
                tempFilePath = Path.Combine(tempDirectoryPath, Path.GetRandomFileName() + ".msg");
            }
            catch
            {
                tempFilePath = string.Empty;
            }
        }

        private IVault ecVault
        {
            get { return _ecVault; }
        }

        /// <summary>
        /// Created on first use and then reused.
        /// </summary>
        private IVault wsVault
        {
            get
            {
                if (_wsVault == null)
                {
                    _wsVault = new Downloads.WebDownloadVault();
                }
                return _wsVault;
            }
        }

        /// <summary>
        /// Created on first use. Because this getter is first read inside downloadMessage's try, a
        /// load failure leaves _cmVault null and the load is tried again on the next call.
        /// </summary>
        private EVContentManagementVault cmVault
        {
            get
            {
                if (_cmVault == null)
                {
                    _cmVault = new EVContentManagementVault();
                }
                return _cmVault as EVContentManagementVault;
            }
        }

        /// <summary>
        /// Writes the message for _mail to tempFilePath. Exceptions from the web vault are not
        /// caught here and reach ExtractMessage.
        /// </summary>
        private void downloadMessage(RDOMail _mail)
        {
            using (Log Logger = new Log("downloadMessage"))
            {
                try
                {
                    // Clears the previous download first. If the file cannot be deleted, init
                    // picks a new random name so the next download does not collide with it.
                    if (File.Exists(tempFilePath))
                    {
                        File.Delete(tempFilePath);
                    }
                }
                catch
                {
                    init();
                }
                if (_needContentManagement)
                {
                    try
                    {
                        cmVault.DownloadMessage(_mail, tempFilePath);
                        failureCount = 0;
                    }
                    catch (Exception exception)
                    {
                        // The fallback runs within the same call, so a failure of the add-in route
                        // alone does not fail the extraction.
                        Logger.Info("EVExtensions cannot download message, use WebSevices", exception);
                        wsVault.DownloadMessage(_mail, tempFilePath);
                        // The post-increment compares the old value, so the route is switched off
                        // when the count before incrementing is 11, on the twelfth consecutive
                        // failure. If the web fallback itself throws, this line is not reached and
                        // the count stays unchanged.
                        if (failureCount++ > 10)
                        {
                            _needContentManagement = false;
                        }
                    }
                }
                else
                {
                    wsVault.DownloadMessage(_mail, tempFilePath);
                }
            }
        }

        /// <summary>
        /// Returns the restored message moved into Deleted Items with vaulted true. On any failure
        /// other than CancelExportMessageException it logs a warning, sets vaulted false and
        /// returns the original _mail.
        /// </summary>
        public RDOMail ExtractMessage(RDOMail _mail, RDOSession rdosession, out bool vaulted)
        {
            using (Log Logger = new Log("ExtractMessage"))
            {
                // Set true up front so only the generic catch below has to clear it.
                vaulted = true;
                try
                {
                    downloadMessage(_mail);
                    Logger.Info("File.Exists " + File.Exists(tempFilePath));
                    // Opens the downloaded .msg as an item in the session and moves it to Deleted
                    // Items; the item returned by Move replaces _mail.
                    _mail = rdosession.GetMessageFromMsgFile(tempFilePath, false)
                        .Move(rdosession.GetDefaultFolder(rdoDefaultFolders.olFolderDeletedItems));
                }
                catch (CancelExportMessageException cex)
                {
                    // Lets a cancelled prompt abort the whole export instead of being treated as
                    // an unvaulted message.
                    throw cex;
                }
                catch (Exception exception)
                {
                    Logger.Warning("Vaulted message could not be extracted", exception);
                    vaulted = false;
                    return _mail;
                }
                return _mail;
            }
        }

        #region Enterprise Vault config

        /// <summary>Enterprise Vault server.</summary>
        public static string VaultServer
        {
            // Opens the writable settings key from Reg and closes it in finally even if SetValue
            // throws; the other setters in this region follow the same pattern.
            set
            {
                RegistryKey settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    settingsKey.SetValue("EVServer", value, RegistryValueKind.String);
                }
                finally
                {
                    settingsKey.Close();
                }
            }
            get
            {
                // When this per-user key is absent the default is returned without opening the
                // settings key; the other getters make the same check first.
                var key = Registry.CurrentUser.OpenSubKey(StringTable.GetString26());
                if (key == null)
                {
                    return "None";
                }

                var settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                // A missing value yields "None"; a value of a non-string kind comes back null from
                // the as-cast.
                if (settingsKey.GetValue("EVServer") == null)
                {
                    return "None";
                }
                return settingsKey.GetValue("EVServer") as string;
            }
        }

        /// <summary>Enterprise Vault application.</summary>
        public static string VaultApp
        {
            set
            {
                RegistryKey settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    settingsKey.SetValue("EVServerApp", value, RegistryValueKind.String);
                }
                finally
                {
                    settingsKey.Close();
                }
            }
            get
            {
                var key = Registry.CurrentUser.OpenSubKey(StringTable.GetString26());
                if (key == null)
                {
                    // The application name defaults to "Vault", not "None".
                    return "Vault";
                }

                var settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (settingsKey.GetValue("EVServerApp") == null)
                {
                    return "Vault";
                }
                return settingsKey.GetValue("EVServerApp") as string;
            }
        }

        /// <summary>Enterprise Vault server domain.</summary>
        public static string VaultDomain
        {
            set
            {
                RegistryKey settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    settingsKey.SetValue("EVServerDomain", value, RegistryValueKind.String);
                }
                finally
                {
                    settingsKey.Close();
                }
            }
            get
            {
                var key = Registry.CurrentUser.OpenSubKey(StringTable.GetString26());
                if (key == null)
                {
                    return "None";
                }
                key.Close();

                // The using block disposes the settings key on both return paths.
                using (var settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (settingsKey.GetValue("EVServerDomain") == null)
                    {
                        return "None";
                    }
                    return settingsKey.GetValue("EVServerDomain") as string;
                }
            }
        }

        /// <summary>Enterprise Vault login.</summary>
        public static string VaultLogin
        {
            set
            {
                RegistryKey settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    // Stored encrypted as binary, not as a string; the getter reverses this with
                    // Encryption.Decrypt.
                    settingsKey.SetValue("EVServerLogin", Encryption.Encrypt(value), RegistryValueKind.Binary);
                }
                finally
                {
                    settingsKey.Close();
                }
            }
            get
            {
                var key = Registry.CurrentUser.OpenSubKey(StringTable.GetString26());
                if (key == null)
                {
                    return "None";
                }
                key.Close();

                using (var settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (settingsKey.GetValue("EVServerLogin") == null)
                    {
                        return "None";
                    }
                    // A value of another registry kind makes the as-cast yield null before Decrypt
                    // is called.
                    return Encryption.Decrypt(settingsKey.GetValue("EVServerLogin") as byte[]);
                }
            }
        }

        /// <summary>Enterprise Vault login password.</summary>
        public static string VaultPassword
        {
            set
            {
                RegistryKey settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    // Stored encrypted as binary, the same way as the login.
                    settingsKey.SetValue("EVServerPassword", Encryption.Encrypt(value), RegistryValueKind.Binary);
                }
                finally
                {
                    settingsKey.Close();
                }
            }
            get
            {
                var key = Registry.CurrentUser.OpenSubKey(StringTable.GetString26());
                if (key == null)
                {
                    return "None";
                }
                key.Close();

                using (var settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (settingsKey.GetValue("EVServerPassword") == null)
                    {
                        return "None";
                    }
                    return Encryption.Decrypt(settingsKey.GetValue("EVServerPassword") as byte[]);
                }
            }
        }

        /// <summary>Use or not winlogon to access enterprise vault server.</summary>
        public static bool VaultUseWinLogon
        {
            set
            {
                RegistryKey settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                try
                {
                    // Stored as a DWORD of 1 or 0.
                    settingsKey.SetValue("UseWinLogon", value ? 1 : 0, RegistryValueKind.DWord);
                }
                finally
                {
                    settingsKey.Close();
                }
            }
            get
            {
                var key = Registry.CurrentUser.OpenSubKey(StringTable.GetString26());
                if (key == null)
                {
                    // With no settings key at all, Windows logon is assumed.
                    return true;
                }
                key.Close();

                using (var settingsKey = Reg.GetRegistryKey(RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (settingsKey.GetValue("UseWinLogon") == null)
                    {
                        return true;
                    }
                    // Only the value 1 reads as true; any other number, such as 2, reads as false.
                    return Convert.ToInt32(settingsKey.GetValue("UseWinLogon", 1)) == 1;
                }
            }
        }
        #endregion
    }
}

namespace Downloads
{
    internal partial class WebDownloadVault : BaseVault
    {
        /// <summary>
        /// Initial server text shown in the credential prompt.
        /// </summary>
        private static string _VaultServer = "None";
        /// <summary>
        /// Named MAPI property names for the Archive ID and Saveset ID strings.
        /// </summary>
        private const string ID = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archive ID";
        private const string SS = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Saveset ID";

        public override void DownloadMessage(RDOMail _mail, string tempfile)
        {
            EVManager(_mail, tempfile);
        }

        /// <summary>
        /// Deletes any leftover file, installs the certificate callback, chooses credentials and
        /// downloads the address from GetLink into _tempfile.
        /// </summary>
        private static void EVManager(RDOMail _mail, string _tempfile)
        {
            using (Log Logger = new Log(@"EVHelper.EVManager"))
            {
                if (File.Exists(_tempfile)) File.Delete(_tempfile);
                InitCallback();
                using (var client = new WebClient())
                {
                    InitCallback();
                    // Uses the current Windows account when the Windows logon setting is on or the
                    // login is empty. Otherwise it builds explicit credentials and adds the domain
                    // only when it is non-empty. Each VaultManager property read goes back to the
                    // registry.
                    if (VaultManager.VaultUseWinLogon == true || String.IsNullOrEmpty(VaultManager.VaultLogin))
                    {
                        client.Credentials = null;
                        client.UseDefaultCredentials = true;
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(VaultManager.VaultDomain))
                            client.Credentials = new NetworkCredential(VaultManager.VaultLogin, VaultManager.VaultPassword);
                        else
                            client.Credentials = new NetworkCredential(VaultManager.VaultLogin, VaultManager.VaultPassword, VaultManager.VaultDomain);
                    }
                    try
                    {
                        client.DownloadFile(GetLink(_mail), _tempfile);
                    }
                    catch (WebException ex)
                    {
                        // Logs the message and any response headers, then rethrows, so
                        // ExtractMessage still sees the failure and reports vaulted false.
                        Logger.Warning(ex.Message, ex);
                        if (client.ResponseHeaders != null)
                        {
                            Logger.Info(client.ResponseHeaders.ToString());
                        }
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Prompts with the current server and the stored login. On OK it saves the entered server,
        /// login and password unless the login is the literal "None". Any other dialog result
        /// throws CancelExportMessageException.
        /// </summary>
        private static DialogResult InitCredential()
        {
            var dlgCredentials = new CredentialsDialog { server = _VaultServer, login = VaultManager.VaultLogin };
            var result = dlgCredentials.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (dlgCredentials.login != "None")
                {
                    VaultManager.VaultServer = dlgCredentials.server;
                    VaultManager.VaultLogin = dlgCredentials.login;
                    VaultManager.VaultPassword = dlgCredentials.password;
                    return result;
                }
            }
            else
            {
                throw new CancelExportMessageException();
            }
            return result;
        }

        /// <summary>
        /// The callback is process-wide, so it covers every HTTPS request made through
        /// ServicePointManager in this process, not only vault downloads.
        /// </summary>
        private static void InitCallback()
        {
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
        }

        /// <summary>
        /// Accepts a certificate only when there is no policy error. A single known error is logged
        /// and rejected. Combined flags such as RemoteCertificateNameMismatch |
        /// RemoteCertificateChainErrors (2 | 4 = 6) match no case and are rejected without a log
        /// entry.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate,
            X509Chain chain, SslPolicyErrors errors)
        {
            using (Log Logger = new Log(@"EVHelper.CheckValidationResult"))
            {
                switch (errors)
                {
                    case SslPolicyErrors.None:
                        return true;

                    case SslPolicyErrors.RemoteCertificateNameMismatch:
                        Logger.Warning("Error in Certificate Name Mismatch");
                        return false;

                    case SslPolicyErrors.RemoteCertificateChainErrors:
                        Logger.Warning("Error in Certificate Chain Errors");
                        return false;

                    case SslPolicyErrors.RemoteCertificateNotAvailable:
                        Logger.Warning("Error in Certificate Not Available");
                        return false;
                }
                return false;
            }
        }
    }
}
