/*
 * Holds display settings for an activation-required prompt: a message, whether it is shown only as
 * an addition, a cancel/send mode flag, and an optional auto-close with its timeout. Every
 * constructor funnels into init, so the defaults live in one place and the properties can change
 * any value afterwards.
 */
namespace QLM
{
    public class ActivationRequiredShowingOptions
    {
        /// <summary>
        /// Defaults are an empty message, every flag off and a timeout of 0.
        /// </summary>
        public ActivationRequiredShowingOptions()
        {
            init(string.Empty, false, false, false, 0);
        }

        public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly)
        {
            init(message, additionalMessageOnly, false, false, 0);
        }

        public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly, bool cancelSendMode)
        {
            init(message, additionalMessageOnly, cancelSendMode, false, 0);
        }

        /// <summary>
        /// Enabling auto-close through this overload fixes the timeout at 10; use the five-argument
        /// overload or the AutoCloseWindowTimeout property for another value.
        /// </summary>
        public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly, bool cancelSendMode, bool autoCloseWindow)
        {
            init(message, additionalMessageOnly, cancelSendMode, autoCloseWindow, 10);
        }

        public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly, bool cancelSendMode, bool autoCloseWindow, int autoCloseWindowTimeout)
        {
            init(message, additionalMessageOnly, cancelSendMode, autoCloseWindow, autoCloseWindowTimeout);
        }

        /// <summary>
        /// This is the single assignment point shared by every constructor, so a new setting added
        /// here reaches all overloads at once.
        /// </summary>
        private void init(string message, bool additionalMessageOnly, bool cancelSendMode, bool autoCloseWindow, int autoCloseWindowTimeout)
        {
            _Message = message;
            _AdditionalMessageOnly = additionalMessageOnly;
            _CancelSendMode = cancelSendMode;
            _AutoCloseWindow = autoCloseWindow;
            _AutoCloseWindowTimeout = autoCloseWindowTimeout;
        }

        #region Public Properties

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }
        private string _Message;

        public bool AdditionalMessageOnly
        {
            get { return _AdditionalMessageOnly; }
            set { _AdditionalMessageOnly = value; }
        }
        private bool _AdditionalMessageOnly;

        public bool CancelSendMode
        {
            get { return _CancelSendMode; }
            set { _CancelSendMode = value; }
        }
        private bool _CancelSendMode;

        public bool AutoCloseWindow
        {
            get { return _AutoCloseWindow; }
            set { _AutoCloseWindow = value; }
        }
        private bool _AutoCloseWindow;

        /// <summary>
        /// Only the four- and five-argument constructors set a non-zero value; the shorter ones
        /// leave it at 0 even though auto-close is then off anyway.
        /// </summary>
        public int AutoCloseWindowTimeout
        {
            get { return _AutoCloseWindowTimeout; }
            set { _AutoCloseWindowTimeout = value; }
        }
        private int _AutoCloseWindowTimeout;

        #endregion

    }
}
