namespace Activation
{
    using System.Runtime.InteropServices;
    using System.Reflection;
    using App.Text;

    [ComVisible(false)]
    [Obfuscation(Feature = "renaming", Exclude = false, ApplyToMembers = true)]
    static class ServiceSettings
    {
        #region Constants / Statics

        private const int productVersion = 4;

        private const int messageCenterFeatureID = 2;

        private const int mailSearchFeatureID = 0;

        public static string GetProductCode()
        {
            return TextPool.PooledString16();
        }

        public static string GetProductVersion()
        {
            return TextPool.PooledString17();
        }

        public static string GetCompanyName()
        {
            return TextPool.PooledString18();
        }

        /// <summary>
        /// Returns the productVersion constant, which is 4.
        /// </summary>
        public static int GetKeyLength()
        {
            return productVersion;
        }

        public static string GetProductGuid()
        {
            return TextPool.PooledString19();
        }

        public static string GetExportName()
        {
            return TextPool.PooledString20();
        }

        public static string GetServiceUrl()
        {
            return TextPool.PooledString21();
        }

        public static string GetDefaultKey()
        {
            return TextPool.PooledString22();
        }

        /// <summary>
        /// Returns messageCenterFeatureID, which is 2.
        /// </summary>
        public static int GetRetryCount()
        {
            return messageCenterFeatureID;
        }

        /// <summary>
        /// Returns mailSearchFeatureID, which is 0.
        /// </summary>
        public static int GetDefaultMode()
        {
            return mailSearchFeatureID;
        }

        public static string[] GetProductCodes()
        {
            return productFileNames;
        }

        /// <summary>
        /// The same array instance is returned to every caller, so a change made by one caller is
        /// seen by all.
        /// </summary>
        static string[] productFileNames = new[] { TextPool.PooledString23(), TextPool.PooledString24() };
        #endregion
    }
}
