/*
 * Defines the exceptions for licensing failures: one base class derived from
 * InvalidOperationException, with one subclass each for release, validation, activation and update
 * checks. Callers can catch the base type or a single operation. Each class offers a message
 * constructor and a message-plus-inner-exception constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace QLM
{
    [ComVisible(false)]
    public class LicenseException : System.InvalidOperationException
    {
        public LicenseException(string message)
            : base(message)
        { }
        public LicenseException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
    }


    /// <summary>
    /// Thrown by the release methods in LicenseValidator, including when the activation cache path
    /// is unset or its file is missing.
    /// </summary>
    [ComVisible(false)]
    public class ReleaseLicenseException : LicenseException
    {
        public ReleaseLicenseException(string message)
            : base(message)
        { }
        public ReleaseLicenseException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
    }

    /// <summary>
    /// Also thrown by activation when the key normalizes to empty, not only by validation.
    /// </summary>
    [ComVisible(false)]
    public class ValidateLicenseException : LicenseException
    {
        public ValidateLicenseException(string message)
            : base(message)
        { }
        public ValidateLicenseException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
    }

    [ComVisible(false)]
    public class ActivateLicenseException : LicenseException
    {
        public ActivateLicenseException(string message)
            : base(message)
        { }

        public ActivateLicenseException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
    }

    [ComVisible(false)]
    public class UpdatesCheckException : LicenseException
    {
        public UpdatesCheckException(string message)
            : base(message)
        { }
        public UpdatesCheckException(string message, System.Exception innerException)
            : base(message, innerException)
        { }
    }

}
