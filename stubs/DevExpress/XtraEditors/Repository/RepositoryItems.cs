// Stand-in for the DevExpress.XtraEditors.Repository editor settings (DevExpress WinForms) that the
// control library sets: each item holds the settings of one editor kind and creates that editor
// for a grid cell or row.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private string _nullText = string.Empty;

        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection();
            Buttons.Add(new EditorButton());
        }

        public EditorButtonCollection Buttons { get; }

        /// <summary>Shown greyed in the editor while its value is null.</summary>
        public string NullText
        {
            get { return _nullText; }
            set { _nullText = value ?? string.Empty; OnPropertiesChanged(); }
        }

        /// <summary>Raised when a button of an editor made from this item is pressed; the sender is the editor.</summary>
        public event ButtonPressedEventHandler ButtonClick;

        internal void RaiseButtonClick(object editor, ButtonPressedEventArgs e)
        {
            ButtonClick?.Invoke(editor, e);
        }

        public override Control CreateEditor()
        {
            return new ButtonEdit(this);
        }
    }

    public class ComboBoxItemCollection : List<object>
    {
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemComboBox()
        {
            Buttons.Clear();
            Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            Items = new ComboBoxItemCollection();
        }

        public ComboBoxItemCollection Items { get; }

        public TextEditStyles TextEditStyle
        {
            get { return _textEditStyle; }
            set { _textEditStyle = value; OnPropertiesChanged(); }
        }

        public override Control CreateEditor()
        {
            return new ComboBoxEdit(this);
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = string.Empty;

        public string Caption
        {
            get { return _caption; }
            set { _caption = value ?? string.Empty; OnPropertiesChanged(); }
        }

        public override Control CreateEditor()
        {
            return new CheckEdit(this);
        }
    }

    /// <summary>Settings of a time editor; EditMask is its display format (e.g. HH:mm:ss).</summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit()
        {
            // The editor's own spin buttons change the time; buttons added here are kept as settings.
            Buttons.Clear();
        }

        public override Control CreateEditor()
        {
            return new TimeEdit(this);
        }
    }

    /// <summary>Settings of a date editor; EditMask is its display format (e.g. yyyy-MM-dd).</summary>
    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemDateEdit()
        {
            // The drop-down calendar opens from the editor's own button.
            Buttons.Clear();
            CalendarTimeProperties = new RepositoryItemTimeEdit();
        }

        /// <summary>Settings of the time part of the drop-down calendar.</summary>
        public RepositoryItemTimeEdit CalendarTimeProperties { get; }

        public override Control CreateEditor()
        {
            return new DateEdit(this);
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private bool _allowFocused = true;
        private BorderStyles _borderStyle;

        public RepositoryItemPictureEdit()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (sender, e) => OnPropertiesChanged();
        }

        public bool AllowFocused
        {
            get { return _allowFocused; }
            set { _allowFocused = value; OnPropertiesChanged(); }
        }

        public AppearanceObject Appearance { get; }

        public BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; OnPropertiesChanged(); }
        }

        /// <summary>The picture cannot be replaced by the user (the editor never lets it be).</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Whether a right click offers the picture's menu; the project turns it off, and the stand-in has none.</summary>
        public bool ShowMenu { get; set; }

        public override Control CreateEditor()
        {
            return new PictureEdit(this);
        }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        public override Control CreateEditor()
        {
            return new MarqueeProgressBarControl(this);
        }
    }
}
