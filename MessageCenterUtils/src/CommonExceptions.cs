/*
 * Declares exception types that signal a cancellation, a MAPI failure or an environment problem.
 * CancelExportMessageException derives from CancelExportException, so a handler for the latter
 * also catches it. EnvironmentException carries a caption for display and can show its message in
 * a message box.
 */
using System;
using System.Linq;

namespace MessageCenter.Utils
{
    public sealed class CancelException : Exception
    {
        public CancelException() { }

    }

    public class CancelExportException : Exception
    {
        public CancelExportException() { }

    }

    public sealed class CancelExportMessageException : CancelExportException
    {
        public CancelExportMessageException() { }

    }

    public class MapiException : Exception
    {
        public MapiException(string text, Exception inner)
            : base(text, inner)
        {
        }
    }

    public sealed class EnvironmentException : Exception {

        /// <summary>
        /// This caption is used when a constructor without a caption argument is called.
        /// </summary>
        private String m_caption = Strings.BadRequest;
        /// <summary>
        /// The wrapped exception's Message becomes this exception's message, so from must not be
        /// null.
        /// </summary>
        public EnvironmentException(Exception from) : base(from.Message, from){ }
        public EnvironmentException(String caption, Exception from) : base(from.Message, from) { m_caption = caption; }
        public EnvironmentException(String err) : base(err, null) { }
        public EnvironmentException(String caption, String err) : base(err, null) { m_caption = caption; }

        public String Caption { get { return m_caption; } }

        /// <summary>
        /// Shows Message in a modal message box, with Caption as its title.
        /// </summary>
        public void Show()
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Message, m_caption);
        }
    }

}
