// Stand-in for DevExpress.XtraEditors.LabelControl (DevExpress WinForms): a label that sizes itself
// as AutoSizeMode says and lays out its text as Appearance.TextOptions say.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode
    {
        /// <summary>Width and height follow the text.</summary>
        Default,
        /// <summary>The size stays as set.</summary>
        None,
        /// <summary>The width stays as set; the height follows the wrapped text.</summary>
        Vertical
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode;

        public LabelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (sender, e) => ApplyAppearance();
            AutoSize = true;
            // Like the labels it stands in for, it shows what lies under it around its text.
            BackColor = Color.Transparent;
        }

        public AppearanceObject Appearance { get; }

        /// <summary>Whether the text may hold HTML-like tags; no caller's text holds any, so it is shown as it is.</summary>
        public bool AllowHtmlString { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set
            {
                _autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default;
                FitHeight();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitHeight();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            FitHeight();
        }

        private void FitHeight()
        {
            bool heightIsFree = Dock == DockStyle.None || Dock == DockStyle.Top || Dock == DockStyle.Bottom;
            if (_autoSizeMode == LabelAutoSizeMode.Vertical && heightIsFree && Width > 0)
            {
                Size text = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak);
                int height = text.Height + Padding.Vertical;
                if (height != Height)
                {
                    Height = height;
                }
            }
        }

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseTextOptions)
            {
                TextAlign = Appearance.TextOptions.ToContentAlignment();
            }
            if (Appearance.Options.UseBackColor)
            {
                BackColor = Appearance.BackColor;
            }
            if (Appearance.Options.UseForeColor)
            {
                ForeColor = Appearance.ForeColor;
            }
        }
    }
}
