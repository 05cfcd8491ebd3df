using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Tells the user of an outcome in a message box.
    /// </summary>
    public static class NotifyBox
    {
        public static void ShowError(string message)
        {
            XtraMessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
