// Stand-in for the DevExpress.XtraEditors.Repository editor settings (DevExpress WinForms): a
// RepositoryItem describes the in-place editor a grid or tree creates for a cell.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public abstract class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public bool AutoHeight { get; set; }

        /// <summary>Creates the WinForms control that edits a cell with these settings.</summary>
        public abstract Control CreateEditor();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public override Control CreateEditor()
        {
            return new TextBox();
        }
    }
}
