using DevExpress.XtraEditors;

namespace Zaltenor.Forms
{
    /// <summary>
    /// Base of the library's forms.
    /// </summary>
    public class BaseForm : XtraForm
    {
    }
}
