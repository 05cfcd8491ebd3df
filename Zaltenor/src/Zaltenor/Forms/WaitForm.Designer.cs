namespace Zaltenor.Forms {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using App.Strings;

	partial class WaitForm {
		System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent() {
			progressBar = new DevExpress.XtraEditors.MarqueeProgressBarControl();
			label_Text = new DevExpress.XtraEditors.LabelControl();
			label_Desc = new DevExpress.XtraEditors.LabelControl();
			button_Cancle = new DevExpress.XtraEditors.SimpleButton();
			pic_Time = new System.Windows.Forms.Label();
			((ISupportInitialize)(progressBar.Properties)).BeginInit();
			SuspendLayout();
			// 
			// progressBar
			// 
			progressBar.EditValue = 0;
			progressBar.Location = new Point(82, 39);
			progressBar.Name = StringTable.GetString157();
			progressBar.Size = new Size(338, 13);
			progressBar.TabIndex = 0;
			// 
			// label_Text
			// 
			label_Text.AutoEllipsis = true;
			label_Text.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			label_Text.Location = new Point(82, 12);
			label_Text.Name = StringTable.GetString150();
			label_Text.Size = new Size(338, 18);
			label_Text.TabIndex = 1;
			label_Text.Text = StringTable.GetString150();
			// 
			// label_Desc
			// 
			label_Desc.AutoEllipsis = true;
			label_Desc.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			label_Desc.Location = new Point(82, 58);
			label_Desc.Name = StringTable.GetString151();
			label_Desc.Size = new Size(234, 20);
			label_Desc.TabIndex = 2;
			label_Desc.Text = StringTable.GetString151();
			label_Desc.Visible = false;
			// 
			// button_Cancle
			// 
			button_Cancle.Location = new Point(322, 58);
			button_Cancle.Name = StringTable.GetString152();
			button_Cancle.Size = new Size(98, 23);
			button_Cancle.TabIndex = 3;
			button_Cancle.Text = StringTable.GetString152();
			button_Cancle.Visible = false;
			button_Cancle.Click += new EventHandler(button_Cancle_Click);
			// 
			// pic_Time
			// 
			pic_Time.Image = FolderTree.Shell.Images.WaitImage();
			pic_Time.Location = new Point(-64, -49);
			pic_Time.Name = StringTable.GetString25();
			pic_Time.Size = new Size(140, 130);
			pic_Time.TabIndex = 4;
			// 
			// WaitForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new Size(432, 93);
			Controls.Add(pic_Time);
			Controls.Add(button_Cancle);
			Controls.Add(label_Desc);
			Controls.Add(label_Text);
			Controls.Add(progressBar);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			Name = StringTable.GetString158();
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = StringTable.GetString159();
			((ISupportInitialize)(progressBar.Properties)).EndInit();
			ResumeLayout(false);
		}

		DevExpress.XtraEditors.MarqueeProgressBarControl progressBar;
		DevExpress.XtraEditors.LabelControl label_Text;
		DevExpress.XtraEditors.LabelControl label_Desc;
		DevExpress.XtraEditors.SimpleButton button_Cancle;
		System.Windows.Forms.Label pic_Time;

		public event EventHandler Cancel {
			add {
				_cancel = (EventHandler)Delegate.Combine(_cancel, value);
			}
			remove {
				_cancel = (EventHandler)Delegate.Remove(_cancel, value);
			}
		}
		EventHandler _cancel;

		public event EventHandler DoModalWork;
	}
}
