/*
 * Shows a small wait dialog with a caption, an optional description and a Cancel button that
 * appears only when a Cancel handler is attached. With the caption constructor, the form raises
 * DoModalWork once it is displayed. It then closes itself when that work returns or throws.
 */
namespace Zaltenor.Forms {
	using System;
	using System.Security;
	using Zaltenor.Toys;
	using DevExpress.XtraEditors;

	public partial class WaitForm : BaseForm {
		/// <summary>
		/// Show()/Close()
		/// </summary>
		public WaitForm() {
			InitializeComponent();
			InitRes();
		}

		/// <summary>
		/// Show()/Close()
		/// </summary>
		public WaitForm(string caption) {
			InitializeComponent();
			InitRes();
			Caption = caption;
			Shown += new EventHandler(WaitForm_Shown);
		}

		void WaitForm_Shown(object sender, EventArgs e) {
			if(DoModalWork != null) {
				try {
					// Visibility is decided from the Cancel handlers attached by the time the form
					// is shown, not at construction.
					button_Cancle.Visible = _cancel != null;
					Context.Yield();
					DoModalWork(this, EventArgs.Empty);
				} finally {
					// Closing sits in finally, so the form closes even when a DoModalWork handler
					// throws; the exception still propagates.
					Close();
				}
			}
		}

		void InitRes() {
			Text = Localizer.WaitCaption;
			label_Text.Text = Localizer.WaitText;
			button_Cancle.Text = Zaltenor.Toys.Localizer.Cancel;
		}

		public string Caption { get { return label_Text.Text; } set { label_Text.Text = value; } }
		public string Description {
			get { return label_Desc.Text; } 
			set { 
				label_Desc.Text = value;
				// A null or empty description hides the label instead of showing a blank line.
				label_Desc.Visible = !string.IsNullOrEmpty(value);
			}
		}

		new public void Show() {
			button_Cancle.Visible = _cancel != null;
			// Shown non-modally and owned by Context.MainForm; the Cancel button is set from the
			// handlers attached so far.
			base.Show(Context.MainForm);
			Context.Yield();
		}

		void button_Cancle_Click(object sender, EventArgs e) {
			if(_cancel != null) {
				_cancel(this, EventArgs.Empty);
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
