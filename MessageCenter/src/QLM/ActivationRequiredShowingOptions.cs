namespace QLM
{
    /// <summary>
    /// Options for showing an activation-required message, such as auto-close and cancel behaviour.
    /// </summary>
    public class ActivationRequiredShowingOptions
    {
        private string msg;
        private bool addMsgOnly;
        private bool cancelMode;
        private bool close;
        private int timeout;

        public ActivationRequiredShowingOptions()
        {
            // Defaults: empty message, all flags off, and a timeout of 0.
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

        public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly, bool cancelSendMode, bool autoCloseWindow)
        {
            // This overload always sets the timeout to 10, even when autoCloseWindow is false.
            init(message, additionalMessageOnly, cancelSendMode, autoCloseWindow, 10);
        }

        public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly,
                                                                        bool cancelSendMode, bool autoCloseWindow,
                                                                        int autoCloseWindowTimeout)
        {
            init(message, additionalMessageOnly, cancelSendMode, autoCloseWindow, autoCloseWindowTimeout);
        }

        private void init(string acMessage, bool addMsgOnly, bool cancelSendMode, bool autoClose,
                          int autoCloseTimeout)
        {
            msg = acMessage;
            this.addMsgOnly = addMsgOnly;
            cancelMode = cancelSendMode;
            close = autoClose;
            timeout = autoCloseTimeout;
        }

        public string Message
        {
            get { return msg; }
            set { msg = value; }
        }

        public bool AdditionalMessageOnly
        {
            get { return addMsgOnly; }
            set { addMsgOnly = value; }
        }

        public bool CancelSendMode
        {
            get { return cancelMode; }
            set { cancelMode = value; }
        }

        public bool AutoCloseWindow
        {
            get { return close; }
            set { close = value; }
        }

        public int AutoCloseWindowTimeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
    }
}
