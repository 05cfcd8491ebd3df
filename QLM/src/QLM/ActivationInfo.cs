/*
 * Defines an XML-serializable activation record, which is a list of ActivationInfoItem inside
 * ActivationInfo, and ActivationInfoCache, which keeps that record in a file. The cache loads the
 * file in its constructor when the file exists. Loading checks the header, decrypts into a temp
 * file, decompresses to an XML string and deserializes; a file that fails any step is deleted.
 * Changes are made through the ActivationInfo property and are written back only by Dispose.
 * Dispose serializes, compresses and encrypts through temp files, replaces the cache file and adds
 * access rules to it. QLMLogFilePath builds a log file name for each day and each process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QLM
{
    /// <summary>
    /// One activation record; each public field maps to an XML element of the same name, and the
    /// parameterless constructor is what XmlSerializer uses to create items while reading.
    /// </summary>
    [ComVisible(false)]

    [XmlRoot("Item")]
    public class ActivationInfoItem
    {

        [XmlElement("ComputerName")]
        public string ComputerName;

        [XmlElement("ComputerID")]
        public string ComputerID;

        [XmlElement("ActivationKey")]
        public string ActivationKey;

        [XmlElement("ComputerKey")]
        public string ComputerKey;

        [XmlElement("ProductVersionMajor")]
        public int ProductVersionMajor;

        [XmlElement("ProductVersionMinor")]
        public int ProductVersionMinor;

        [XmlElement("ActivationDate")]
        public DateTime ActivationDate;

        [XmlElement("UserEmail")]
        public string UserEmail;

        [XmlElement("UserFullName")]
        public string UserFullName;

        [XmlElement("ProductID")]
        public int ProductID;

        [XmlElement("ProductGUIDPersistenceKey")]
        public string ProductGUIDPersistenceKey;

        public ActivationInfoItem()
        {
            // Strings start empty rather than null, numbers at zero and the date at the current
            // local time, so an item read from XML that lacks an element keeps these defaults.
            _Init(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, DateTime.Now, string.Empty, string.Empty, 0, string.Empty);
        }

        /// <summary>
        /// Parameter order differs from the full constructor: activation key and computer key come
        /// first, then computer ID and name, and _Init receives them rearranged.
        /// </summary>
        public ActivationInfoItem(string ActivationKey, string ComputerKey, string ComputerID, string ComputerName)
        {
            _Init(ComputerName, ComputerID, ActivationKey, ComputerKey, 0, 0, DateTime.Now, string.Empty, string.Empty, 0, string.Empty);
        }

        public ActivationInfoItem(
            string ComputerName, string ComputerID, string ActivationKey, string ComputerKey,
			int ProductVersionMajor, int ProductVersionMinor, DateTime ActivationDate,
			string UserEmail, string UserFullName, int ProductID, string ProductGUIDPersistenceKey
		)
        {
            _Init(ComputerName, ComputerID, ActivationKey, ComputerKey, ProductVersionMajor, ProductVersionMinor, ActivationDate, UserEmail, UserFullName, ProductID, ProductGUIDPersistenceKey);
        }

        /// <summary>
        /// Single place that assigns every field, so all three constructors set the same set of
        /// fields.
        /// </summary>
        private void _Init(
            string ComputerName, string ComputerID, string ActivationKey, string ComputerKey,
			int ProductVersionMajor, int ProductVersionMinor, DateTime ActivationDate,
			string UserEmail, string UserFullName, int ProductID, string ProductGUIDPersistenceKey
		)
        {
			this.ComputerName			= ComputerName;
			this.ComputerID				= ComputerID;
            this.ActivationKey          = ActivationKey;
            this.ComputerKey			= ComputerKey;
			this.ProductVersionMajor	= ProductVersionMajor;
			this.ProductVersionMinor	= ProductVersionMinor;
			this.ActivationDate			= ActivationDate;
			this.UserEmail				= UserEmail;
			this.UserFullName			= UserFullName;
			this.ProductID              = ProductID;
			this.ProductGUIDPersistenceKey = ProductGUIDPersistenceKey;
        }

    }

    [ComVisible(false)]

    public class ActivationInfo
    {

        /// <summary>
        /// With XmlElement on a list, each item is written directly under the root as its own
        /// "Items" element, with no wrapper element around the collection.
        /// </summary>
        [XmlElement("Items")]
		public List<ActivationInfoItem> m_Items;

        public ActivationInfo()
        {
        }

        /// <summary>
        /// Creates the list on first read, so callers can add items without a null check.
        /// </summary>
        public IList<ActivationInfoItem> Items
        {
            get 
            {
                if (null == m_Items)
                {
                    m_Items = new List<ActivationInfoItem>();
                }
                return m_Items;
            }
        }

        public string SaveToXmlString()
        {
            return ActivationInfo.SaveToXmlString(this);
        }

        public static string SaveToXmlString(ActivationInfo info)
        {
            return _SaveToXmlString(info);
        }

        public static ActivationInfo LoadFromXmlString(string xml)
        {
            return _LoadFromXmlString(xml);
        }

        private static string _SaveToXmlString(ActivationInfo info)
        {
            // The XmlWriter writes indented XML with a declaration into a StringBuilder.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.OmitXmlDeclaration = false;
            settings.Indent = true;

            StringBuilder sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                XmlSerializer ser = new XmlSerializer(typeof(ActivationInfo));
                // A namespace table holding only an empty prefix and URI keeps the xsi and xsd
                // declarations off the root element.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);

                ser.Serialize(writer, info, ns);
            }

            string xml = sb.ToString();
            return xml;
        }

        /// <summary>
        /// Malformed XML makes Deserialize throw; the exception reaches the caller, and load
        /// catches it and marks the cache file as bad.
        /// </summary>
        private static ActivationInfo _LoadFromXmlString(string xml)
        {
            ActivationInfo info = null;
            using (StringReader reader = new StringReader(xml))
            {
                XmlSerializer ser = new XmlSerializer(typeof(ActivationInfo));
                info = (ActivationInfo)ser.Deserialize(reader);
            }
            return info;
        }

    }

    [ComVisible(false)]

    internal class ActivationInfoCache : IDisposable
    {
        /// <summary>
        /// Password and header are passed to the Encryptor for both writing and reading, so they
        /// must match the ones used to write any cache file already on disk.
        /// </summary>
        private const string EncryptPassword = "<ENCRYPT_PASSWORD>";
        private const string EncryptFileHeader = "";

        /// <summary>
        /// Set by the first doDispose call, so the save in Dispose happens at most once.
        /// </summary>
        private bool m_Disposed;

        private string m_CacheFile;

		/// <summary>
		/// Stays null until load succeeds or the property is first read, which then creates an
		/// empty record.
		/// </summary>
		private ActivationInfo m_ActivationInfo;

		public ActivationInfo ActivationInfo
		{
			get
			{
				if (null == m_ActivationInfo)
				{
					m_ActivationInfo = new ActivationInfo();
				}

				return m_ActivationInfo;
			}
		}

        /// <summary>
        /// When the file is missing the record starts empty, and the file is created by the first
        /// successful save during Dispose.
        /// </summary>
        public ActivationInfoCache(string cacheFile)
        {
            m_CacheFile = cacheFile;

            if (File.Exists(cacheFile))
            {
                load();
            }
        }

        /// <summary>
        /// The finalizer passes false, so a cache that is never disposed is not saved.
        /// </summary>
        ~ActivationInfoCache()
        {
            doDispose(false);
        }

        public void Dispose()
        {
            doDispose(true);
            // Suppressing finalization after saving stops doDispose from being queued again; it
            // would return early anyway because m_Disposed is set.
            GC.SuppressFinalize(this);
        }

        private void doDispose(bool disposing)
        {
            if (m_Disposed) return;

            if (disposing)
            {
                save();
            }

            m_Disposed = true;
        }

        private void load()
        {
            using (MessageCenter.Utils.Log log = new MessageCenter.Utils.Log("ActivationInfoCache.load()"))
            {
                // A file whose header does not match, or that cannot be read at all, is deleted
                // without any decrypt attempt, and the record stays at its empty default.
                if (!isTargetFileActivationInfoData())
                {
                    try
                    {
                        File.Delete(m_CacheFile);
                    }
                    catch (Exception ex)
                    {
                        log.Warning(ex.ToString());
                    }
                    return;
                }

				ActivationInfo info = null;
                bool fileIsBad = false;

                try
                {
                    string tempFile = Path.GetTempFileName();

                    // Decrypted content goes to a fresh temp file, and the rest of the method
                    // reads it back from there.
                    Zaltenor.Utils.Encryptor.FileDecrypt(m_CacheFile, tempFile, EncryptPassword, EncryptFileHeader.Length);

                    FileInfo fi = new FileInfo(tempFile);

                    // read the compressed data:
                    byte[] compressedData = new byte[fi.Length];

                    using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        fs.Read(compressedData, 0, (int)fi.Length);
                    }

                    fi = null;

                    string xml = Zaltenor.Utils.Compressor.StringDecompress(compressedData);
                    info = ActivationInfo.LoadFromXmlString(xml);

                    File.Delete(tempFile);
                }
                catch (Exception ex)
                {
                    log.Warning(ex.ToString());
                    fileIsBad = true;
                }

                // Any failure in decrypting, reading, decompressing or parsing deletes the cache
                // file so that the next save writes a new one; the in-memory record keeps its
                // default.
                if (fileIsBad)
                {
                    try
                    {
                        File.Delete(m_CacheFile);
                    }
                    catch (Exception ex)
                    {
                        log.Warning(ex.ToString());
                    }
                }

                // Replaces the in-memory record only when parsing produced one.
                if (null != info)
                {
					m_ActivationInfo = info;
                }
            }
        }

        /// <summary>
        /// Order: serialize, compress, write a temp file, encrypt it into a second temp file,
        /// delete the first, remove the old cache file, move the encrypted file into place, then
        /// set permissions. Any exception is logged and swallowed, so an exception after the old
        /// file is deleted leaves no cache file until the next successful save.
        /// </summary>
        private void save()
        {
            using (MessageCenter.Utils.Log log = new MessageCenter.Utils.Log("ActivationInfoCache.save()"))
            {
                try
                {
					string xml = this.ActivationInfo.SaveToXmlString();
                    int len = xml.Length;
                    byte[] compressedData = Zaltenor.Utils.Compressor.StringCompress(xml);

                    string tempFile = Path.GetTempFileName();

                    using (FileStream fs = File.Open(tempFile, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        fs.Write(compressedData, 0, compressedData.Length);
                    }

                    string encryptedTempFile = Path.GetTempFileName();

                    Zaltenor.Utils.Encryptor.FileEncrypt(tempFile, encryptedTempFile, EncryptPassword, EncryptFileHeader);

                    File.Delete(tempFile);

                    // File.Move throws when the destination exists, so the old cache file has to
                    // be removed first.
                    if (File.Exists(m_CacheFile))
                    {
                        File.Delete(m_CacheFile);
                    }

                    File.Move(encryptedTempFile, m_CacheFile);

                    setCacheFilePermissions();
                }
                catch (Exception ex)
                {
                    log.Warning(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Reads as many leading bytes as the expected header has, converts them to a string and
        /// compares; any read error is logged and returns false, which makes load delete the file.
        /// </summary>
        private bool isTargetFileActivationInfoData()
        {
            using (MessageCenter.Utils.Log log = new MessageCenter.Utils.Log("ActivationInfoCache.isTargetFileActivationInfoData()"))
            {
                bool bItIs = false;

                try
                {
                    string header = null;
                    using (FileStream fs = File.Open(m_CacheFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        byte[] headerBuf = new byte[EncryptFileHeader.Length];

                        fs.Read(headerBuf, 0, EncryptFileHeader.Length);

                        header = Zaltenor.Utils.ByteStringConvertor.ToString(headerBuf);
                    }

                    bItIs = (header == EncryptFileHeader);
                }
                catch (Exception ex)
                {
                    log.Warning(ex.ToString());
                }

                return bItIs;
            }
        }

        /// <summary>
        /// Grants full control to the built-in Users, Power Users and Administrators groups and to
        /// LocalSystem and LocalService, read-and-execute to Guests, then tries to add domain
        /// groups for the current account. With Users given full control, any local account can
        /// rewrite or delete the cache file.
        /// </summary>
        private void setCacheFilePermissions()
        {
            using (MessageCenter.Utils.Log log = new MessageCenter.Utils.Log("ActivationInfoCache.setCacheFilePermissions()"))
            {
                FileInfo fileInfo = new FileInfo(m_CacheFile);
                // A failed save can leave no cache file, in which case there is nothing to change.
                if (!fileInfo.Exists) return;
                System.Security.AccessControl.FileSecurity fileSecurity = fileInfo.GetAccessControl();

                System.Security.AccessControl.FileSystemAccessRule rule = null;

                rule = new System.Security.AccessControl.FileSystemAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null),
                    System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                fileSecurity.AddAccessRule(rule);

                rule = new System.Security.AccessControl.FileSystemAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinPowerUsersSid, null),
                    System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                fileSecurity.AddAccessRule(rule);

                rule = new System.Security.AccessControl.FileSystemAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinAdministratorsSid, null),
                    System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                fileSecurity.AddAccessRule(rule);

                rule = new System.Security.AccessControl.FileSystemAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalSystemSid, null),
                    System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                fileSecurity.AddAccessRule(rule);

                rule = new System.Security.AccessControl.FileSystemAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalServiceSid, null),
                    System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                fileSecurity.AddAccessRule(rule);

                rule = new System.Security.AccessControl.FileSystemAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinGuestsSid, null),
                    System.Security.AccessControl.FileSystemRights.ReadAndExecute, System.Security.AccessControl.AccessControlType.Allow);
                fileSecurity.AddAccessRule(rule);

                // Domain rules sit in their own try because building a domain SID fails when the
                // current account has no account domain; that failure is logged and the
                // machine-level rules are still applied.
                try
                {
                    System.Security.Principal.SecurityIdentifier domainSid = System.Security.Principal.WindowsIdentity.GetCurrent().User.AccountDomainSid;

                    rule = new System.Security.AccessControl.FileSystemAccessRule(
                        new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.AccountDomainAdminsSid, domainSid),
                        System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                    fileSecurity.AddAccessRule(rule);

                    rule = new System.Security.AccessControl.FileSystemAccessRule(
                        new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.AccountEnterpriseAdminsSid, domainSid),
                        System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                    fileSecurity.AddAccessRule(rule);

                    rule = new System.Security.AccessControl.FileSystemAccessRule(
                        new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.AccountDomainUsersSid, domainSid),
                        System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow);
                    fileSecurity.AddAccessRule(rule);

                    rule = new System.Security.AccessControl.FileSystemAccessRule(
                        new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.AccountDomainGuestsSid, domainSid),
                        System.Security.AccessControl.FileSystemRights.ReadAndExecute, System.Security.AccessControl.AccessControlType.Allow);
                    fileSecurity.AddAccessRule(rule);
                }
                catch (Exception ex)
                {
                    log.Warning(ex.ToString());
                }

                // The rules gathered above take effect only here; an exception from this call or
                // from the earlier rules is not caught in this method and ends up in the catch in
                // save.
                fileInfo.SetAccessControl(fileSecurity);
            }
        }

    }

    [ComVisible(false)]
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = false, ApplyToMembers = true)]
    internal static class QLMLogFilePath
    {
        internal static string Generate(string logsDir)
        {
            return doGenerate(logsDir);
        }

        private static string doGenerate(string logsDir)
        {
            // The date comes from DateTime.Now at each call, so each process gets one file per
            // day: process 4120 gets QLMLog_, the dotted date, then _PID4120.LOG inside logsDir.
            string qlmLogFileName = string.Format("QLMLog_{0:yyyy.MM.dd}_PID{1}.LOG", DateTime.Now, System.Diagnostics.Process.GetCurrentProcess().Id);
            return System.IO.Path.Combine(logsDir, qlmLogFileName);
        }
    }
}
