namespace Activation
{
    using System.Runtime.InteropServices;
    using App.Text;

    /// <summary>
    /// Values are read from the text pool once, when the type is first used. The fields are not
    /// readonly, so any code in the assembly can reassign them.
    /// </summary>
    [ComVisible(false)]
    static class LicenseSettings
    {
        #region constants

        public static string ProductName = TextPool.PooledString2();
        public static string ProductVersion = TextPool.PooledString3();
        public static string ProductCode = TextPool.PooledString4();
        public static string ActivationResult = TextPool.PooledString5();
        public static string CompanyName = TextPool.PooledString6();
        public static string CompanyCode = TextPool.PooledString7();
        public static string InstallPaths = TextPool.PooledString8();
        public static string SupportPhone = TextPool.PooledString9();
        public static string HelpUrl = TextPool.PooledString10();
        public static string HelpTitle = TextPool.PooledString11();
        public static string LogFolder = TextPool.PooledString12();
        public static string LogFileName = TextPool.PooledString13();
        public static string ContactLabel = TextPool.PooledString14();
        public static string ContactValue = TextPool.PooledString15();
        #endregion
    }
}
