// Stand-in for DevExpress.XtraEditors.PictureEdit (DevExpress WinForms): shows the image given as
// EditValue (an Image or the bytes of one), with the border, colours and focus of its Properties.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PictureEdit : PictureBox
    {
        private object _editValue;

        public PictureEdit()
            : this(new RepositoryItemPictureEdit())
        {
        }

        internal PictureEdit(RepositoryItemPictureEdit properties)
        {
            Properties = properties;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Properties.PropertiesChanged += (sender, e) => ApplyProperties();
            ApplyProperties();
        }

        public RepositoryItemPictureEdit Properties { get; }

        /// <summary>Whether the control shows tool tips; it has none of its own to show.</summary>
        public bool ShowToolTips { get; set; }

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                byte[] bytes = value as byte[];
                if (bytes != null && bytes.Length > 0)
                {
                    Image = Image.FromStream(new MemoryStream(bytes));
                }
                else
                {
                    Image = value as Image;
                }
            }
        }

        private void ApplyProperties()
        {
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;
            if (Properties.Appearance.Options.UseBackColor)
            {
                BackColor = Properties.Appearance.BackColor;
            }
            if (Properties.Appearance.Options.UseForeColor)
            {
                ForeColor = Properties.Appearance.ForeColor;
            }
            SetStyle(ControlStyles.Selectable, Properties.AllowFocused);
            TabStop = Properties.AllowFocused;
        }
    }
}
