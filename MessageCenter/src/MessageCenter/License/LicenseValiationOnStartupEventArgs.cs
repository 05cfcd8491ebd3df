namespace MessageCenter.License
{
    using System;

    /// <summary>
    /// Carries the startup validation result and the keys that were validated; the keys may be
    /// empty.
    /// </summary>
    public class LicenseValiationOnStartupEventArgs : EventArgs
    {
        #region members

        bool success;

        bool needsActivation;

        string key;

        string pcKey;
        #endregion

        #region functions

        public bool Success
        {
            get { return success; }
            set { success = value; }
        }

        public bool NeedsActivation
        {
            get { return needsActivation; }
            set { needsActivation = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public string PCKey
        {
            get { return pcKey; }
            set { pcKey = value; }
        }

        public LicenseValiationOnStartupEventArgs(bool success, bool needsActivation, string key, string pcKey)
        {
            Success = success;
            NeedsActivation = needsActivation;
            Key = key;
            PCKey = pcKey;
        }

        public LicenseValiationOnStartupEventArgs()
        {

        }
        #endregion 
    }
}
