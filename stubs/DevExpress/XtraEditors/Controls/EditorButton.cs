// Stand-in for the DevExpress.XtraEditors.Controls button types (DevExpress WinForms): the buttons
// a button editor shows beside its text, and the event raised when one is pressed.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo
    }

    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }

        /// <summary>The text a WinForms button shows for this kind.</summary>
        internal string Caption
        {
            get { return Kind == ButtonPredefines.Combo ? "\u25BC" : "..."; }
        }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            base.AddRange(buttons);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public enum TextEditStyles
    {
        Standard,
        /// <summary>The value is picked from the list; typing is blocked.</summary>
        DisableTextEditor
    }

    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}
