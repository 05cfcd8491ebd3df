namespace MessageCenter.License
{
    #region using directives

    using System;

    #endregion

    /// <summary>
    /// Base for all licence sources. The defaults make Init, Activate and Deactivate succeed
    /// without doing anything and report an empty computer id and key, so a subclass only has to
    /// supply the type, days, vault flag and serial.
    /// </summary>
    public abstract class BaseLicProtector : IDisposable
    {
        #region public functions

        public abstract LicType License();
        public abstract int DaysLeft();
        public abstract bool VaultEnabled();
        public abstract string SerialKey();

        public virtual string PcId()
        {
            return string.Empty;
        }

        public virtual string PcKey()
        {
            return string.Empty;
        }

        public virtual bool Init()
        {
            return true;
        }

        public virtual bool Activate(string key)
        {
            return true;
        }
        public virtual bool Activate(string key , string pckey)
        {
            return true;
        }

        /// <summary>
        /// The default reports success with a null message, so callers must accept a null message.
        /// </summary>
        public virtual bool Deactivate(out string message)
        {
            message = null;
            return true;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposal runs at most once. Exceptions thrown by a subclass's Dispose(bool) are
        /// swallowed and never reach the caller.
        /// </summary>
        public void Dispose()
        {
            DisposeSafely(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        bool disposed;

        void DisposeSafely(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            try
            {
                Dispose(disposing);
            }
            catch (Exception)
            {
                // ignored
            }

            // This is set even when Dispose(bool) threw, so a failing subclass dispose is not
            // attempted again.
            disposed = true;
        }
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
