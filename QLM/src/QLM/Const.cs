/*
 * Gathers the fixed licensing settings in one static class. It holds the product identity and keys
 * passed to the license library when LicenseValidator is built, and the web service address. It
 * also holds the trial keys used to decide trial mode, and the major and minor numbers that
 * replace the assembly's own in the product version. Each value is a constant exposed through a
 * read-only property.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace QLM
{
    [Obfuscation(Feature = "renaming", Exclude = false, ApplyToMembers = true)]
    [ComVisible(false)]
    static class Const
    {
        /// <summary>
        /// Returned by LicenseValidator.GetBuiltinTrialKey; startup validation falls back to it
        /// when no stored key exists, and a successful release stores it in place of the released
        /// key.
        /// </summary>
        private const string _BuiltinTrialKey = "<BUILTIN-TRIAL-KEY>";
        public static string BuiltinTrialKey
        {
            get { return Const._BuiltinTrialKey; }
        }
        
        /// <summary>
        /// A stored activation or computer key that equals any of these, compared ordinally, is
        /// replaced by the built-in trial key during startup validation.
        /// </summary>
        private static string[] _OldTrialKeys = new string[]
        {
            "<OLD-TRIAL-KEY-1>",
            "<OLD-TRIAL-KEY-2>"
        };
        public static string[] OldTrialKeys
        {
            get { return Const._OldTrialKeys; }
        }

        /// <summary>
        /// Used both as the library's default address and as the explicit address for activation
        /// requests.
        /// </summary>
        private const string _ZaltenorWebServiceUrl = "http://license2.vendor.example/qlmwebservice/qlmservice.asmx";
        public static string ZaltenorWebServiceUrl
        {
            get { return Const._ZaltenorWebServiceUrl; }
        }

        private const string _CommunicationEncryptionKey = "<COMMUNICATION-ENCRYPTION-KEY>";
        public static string CommunicationEncryptionKey
        {
            get { return Const._CommunicationEncryptionKey; }
        }

        private const string _ProductName = "MessageExport";
        public static string ProductName
        {
            get { return Const._ProductName; }
        }
        private const int _ProductID = 4;
        public static int ProductID
        {
            get { return Const._ProductID; }
        }

        private const string _ProductEncryptionKey = "<PRODUCT-ENCRYPTION-KEY>";
        public static string ProductEncryptionKey
        {
            get { return Const._ProductEncryptionKey; }
        }
        /// <summary>
        /// Besides defining the product, this value is also written into each cached activation
        /// record.
        /// </summary>
        private const string _ProductGUIDPersistenceKey = "<PRODUCT-GUID-PERSISTENCE-KEY>";
        public static string ProductGUIDPersistenceKey
        {
            get { return Const._ProductGUIDPersistenceKey; }
        }

        private const string _PublicKey = "<PUBLIC-KEY>";
        public static string PublicKey
        {
            get { return Const._PublicKey; }
        }

        /// <summary>
        /// This value and the minor number below override the major and minor parts of the assembly
        /// version in LicenseValidator.CurrentProductVersion.
        /// </summary>
        private const int _QlmProductVersionMajor = 2;
        public static int QlmProductVersionMajor
        {
            get { return Const._QlmProductVersionMajor; }
        }

        private const int _QlmProductVersionMinor = 0;
        public static int QlmProductVersionMinor
        {
            get { return Const._QlmProductVersionMinor; }
        }

    }
}
