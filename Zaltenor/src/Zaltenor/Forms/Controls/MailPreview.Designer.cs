namespace Zaltenor.Forms.Controls {
	public partial class MailPreview : System.Windows.Forms.UserControl {
		System.ComponentModel.IContainer components = null;
		AxMVCOM.AxMessageViewerCtl previewCtrl;
		System.Windows.Forms.SplitContainer container1;
		System.Windows.Forms.SplitContainer container2;
		System.Windows.Forms.ListView listView1;
		System.Windows.Forms.ColumnHeader columnHeader1;
		System.Windows.Forms.ColumnHeader columnHeader2;
		System.Windows.Forms.ListView lvw_Att;
		System.Windows.Forms.ColumnHeader columnHeader;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent() {
			System.Windows.Forms.ListViewItem item_From = new System.Windows.Forms.ListViewItem("发件人: ");
			System.Windows.Forms.ListViewItem item_Subject = new System.Windows.Forms.ListViewItem("主题: ");
			System.Windows.Forms.ListViewItem item_Date = new System.Windows.Forms.ListViewItem("时间: ");
			System.Windows.Forms.ListViewItem item_To = new System.Windows.Forms.ListViewItem("收件人: ");
			System.Windows.Forms.ListViewItem item_Cc = new System.Windows.Forms.ListViewItem("抄送人: ");
			System.Windows.Forms.ListViewItem item_Bcc = new System.Windows.Forms.ListViewItem("密送人: ");
			this.container1 = new System.Windows.Forms.SplitContainer();
			this.container2 = new System.Windows.Forms.SplitContainer();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.lvw_Att = new System.Windows.Forms.ListView();
			this.columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.previewCtrl = new AxMVCOM.AxMessageViewerCtl();
			((System.ComponentModel.ISupportInitialize)(this.container1)).BeginInit();
			this.container1.Panel1.SuspendLayout();
			this.container1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.container2)).BeginInit();
			this.container2.Panel1.SuspendLayout();
			this.container2.Panel2.SuspendLayout();
			this.container2.SuspendLayout();
			this.SuspendLayout();
			// container1
			// 
			this.container1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.container1.Location = new System.Drawing.Point(0, 0);
			this.container1.Name = "container1";
			this.container1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// container1.Panel1
			// 
			this.container1.Panel1.Controls.Add(this.container2);
			// 
			// container1.Panel2
			// 
			this.container1.Panel2.Controls.Add(this.previewCtrl);
			this.container1.Size = new System.Drawing.Size(634, 416);
			this.container1.SplitterDistance = 113;
			this.container1.TabIndex = 1;
			// 
			// container2
			// 
			this.container2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.container2.Location = new System.Drawing.Point(0, 0);
			this.container2.Name = "container2";
			// 
			// container2.Panel1
			// 
			this.container2.Panel1.Controls.Add(this.listView1);
			// 
			// container2.Panel2
			// 
			this.container2.Panel2.Controls.Add(this.lvw_Att);
			this.container2.Size = new System.Drawing.Size(634, 113);
			this.container2.SplitterDistance = 343;
			this.container2.TabIndex = 0;
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.HideSelection = false;
			this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            item_From,
            item_Subject,
            item_Date,
            item_To,
            item_Cc,
            item_Bcc});
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.ShowGroups = false;
			this.listView1.Size = new System.Drawing.Size(343, 113);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "列1";
			this.columnHeader1.Width = 89;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "列2";
			this.columnHeader2.Width = 240;
			// 
			// lvw_Att
			// 
			this.lvw_Att.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
			this.lvw_Att.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvw_Att.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lvw_Att.FullRowSelect = true;
			this.lvw_Att.GridLines = true;
			this.lvw_Att.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvw_Att.HideSelection = false;
			this.lvw_Att.Location = new System.Drawing.Point(0, 0);
			this.lvw_Att.Name = "lvw_Att";
			this.lvw_Att.Size = new System.Drawing.Size(287, 113);
			this.lvw_Att.TabIndex = 0;
			this.lvw_Att.UseCompatibleStateImageBehavior = false;
			this.lvw_Att.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader
			// 
			this.columnHeader.Text = "列1";
			this.columnHeader.Width = 271;
			// 
			// previewCtrl
			// 
			this.previewCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewCtrl.Enabled = true;
			this.previewCtrl.Location = new System.Drawing.Point(0, 0);
			this.previewCtrl.Name = "previewCtrl";
			this.previewCtrl.Size = new System.Drawing.Size(628, 336);
			this.previewCtrl.TabIndex = 0;
			// 
			// MailPreview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.container1);
			this.Name = "MailPreview";
			this.Size = new System.Drawing.Size(634, 416);
			this.container1.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.container1)).EndInit();
			this.container1.ResumeLayout(false);
			this.container2.Panel1.ResumeLayout(false);
			this.container2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.container2)).EndInit();
			this.container2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		enum MailHeaderField {
			From,
			Subject,
			SubmitTime,
			To,
			CC,
			BCC
		}
	}
}
