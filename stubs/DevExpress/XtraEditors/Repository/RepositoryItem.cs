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

        /// <summary>Raised when a setting changes, so the editors made from this item apply it.</summary>
        public event System.EventHandler PropertiesChanged;

        protected void OnPropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public override Control CreateEditor()
        {
            return new TextBox();
        }

        private DevExpress.XtraEditors.Mask.MaskProperties _mask;
        private char _passwordChar;

        public DevExpress.XtraEditors.Mask.MaskProperties Mask
        {
            get
            {
                if (_mask == null)
                {
                    _mask = new DevExpress.XtraEditors.Mask.MaskProperties();
                    _mask.Changed += (sender, e) => OnPropertiesChanged();
                }
                return _mask;
            }
        }

        /// <summary>Shown in place of each typed character; '\0' shows the text.</summary>
        public char PasswordChar
        {
            get { return _passwordChar; }
            set { _passwordChar = value; OnPropertiesChanged(); }
        }
    }
}
