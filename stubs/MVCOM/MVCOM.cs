// Stand-in for the MVCOM type library (a COM mail-viewer library): the interfaces of its COM
// objects as the mail preview uses them. Only the types: the objects themselves are COM objects
// created by CLSID (Activator.CreateInstance of Type.GetTypeFromCLSID), which needs Windows' COM
// activation; under Mono that creation fails, so nothing here implements them.
using System.Collections;

namespace MVCOM
{
    /// <summary>The library object: licence and MAPI settings.</summary>
    public interface Library
    {
        void SetLicenseInfo(string name, string key);

        bool UseMAPIIfPossible { get; set; }
    }

    /// <summary>Reads mail files: AddFile queues a file, Read returns its message.</summary>
    public interface Broker
    {
        void Clear();

        void AddFile(string fileName, bool deleteAfterUse);

        MailItem Read();
    }

    /// <summary>A mail message. To, CC and BCC are recipient lists (IRecipients).</summary>
    public interface MailItem
    {
        string From { get; }

        string Subject { get; }

        string SubmitTime { get; }

        object To { get; }

        object CC { get; }

        object BCC { get; }

        bool HasAttachments { get; }

        Attachments Attachments { get; }
    }

    /// <summary>A list of recipients; ToString gives them as one line.</summary>
    public interface IRecipients
    {
    }

    /// <summary>The attachments of a message, each an AttachmentItem.</summary>
    public interface Attachments : IEnumerable
    {
    }

    public interface AttachmentItem
    {
        /// <summary>The kind of attachment, an AttachmentType value.</summary>
        int Type { get; }

        string Name { get; }

        string FileName { get; }
    }

    public enum AttachmentType
    {
        AttachEmbeddedMsg = 5
    }

    /// <summary>The viewer ActiveX control's interface (AxMVCOM.AxMessageViewerCtl wraps it).</summary>
    public interface IMessageViewerCtl
    {
        MailItem MailItem { get; set; }

        uint AdjustedHeight { get; }

        string LocalizationStrings { get; set; }

        bool PopupMenuVisible { get; set; }

        bool PlainTextBody { get; set; }

        bool TransportHeader { get; set; }

        void PrintOut(bool withDialog);

        void Clear();

        void ExportEMF(string fileName);

        void PrintOutEx(bool withDialog, object browser);

        void ShowSearchDialog();

        void ShowHTML(string html);
    }
}
