/*
 * Previews one mail file in a user control made of a six-row header grid, an attachment list and
 * the hosted message viewer. The constructor creates the COM Library and Broker objects before the
 * designer builds the controls, then adds an empty value column to each header row. ShowMessage
 * empties the broker and the whole view, loads the file into the broker and passes any mail it
 * reads to ShowHeader. ShowHeader fills the grid and the attachment list and hands the mail to the
 * viewer.
 */
namespace Zaltenor.Forms.Controls {
	using System;
	using System.Windows.Forms;
	using App.Strings;
	using MVCOM;

	public partial class MailPreview : UserControl {
		Library objLib;
		Broker objBroker;

		public MailPreview() {
			InitObjects();
			InitializeComponent();

			foreach(ListViewItem vi in listView1.Items) {
				// The designer builds rows with only their label text; without this second
				// subitem, SubItems[1] in ShowHeader would be out of range.
				vi.SubItems.Add("");
			}
		}

		void InitObjects() {
			objLib = (Library)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(StringTable.GetString61())));
			objLib.SetLicenseInfo("", StringTable.GetString62());
			objBroker = (Broker)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(StringTable.GetString63())));

			objLib.UseMAPIIfPossible = false;
		}

		// ==================================================================
		public void ShowMessage(string fileName) {
			objBroker.Clear();
			// Passing null blanks every header row, the attachment list and the viewer, so a
			// failed load or a null Read leaves an empty preview.
			ShowHeader(null);

			previewCtrl.Clear();

			//WaitForFile
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
			GC.WaitForPendingFinalizers();

			try {
				objBroker.AddFile(fileName, false);
			}
			catch(Exception ex) {
				MessageBox.Show("打开失败！\r\n错误信息：" + ex.Message + StringTable.GetString65());
				return;
			}

			MailItem objMail = objBroker.Read();
			if(objMail != null) {
				ShowHeader(objMail);
			}
		}

		// ==================================================================
		void ShowHeader(MailItem mail) {
			if(mail != null) {
				// Row indexes follow the designer's item order: 0 From, 1 Subject, 2 time, 3 To, 4
				// Cc, 5 Bcc. Line breaks in From and Subject become spaces so that each value fits
				// its single grid row.
				this.listView1.Items[0].SubItems[1].Text = mail.From.Replace("\r\n", "\u0020");
				this.listView1.Items[1].SubItems[1].Text = mail.Subject.Replace("\r\n", "\u0020");
				this.listView1.Items[2].SubItems[1].Text = mail.SubmitTime;
				this.listView1.Items[3].SubItems[1].Text = ((IRecipients)mail.To).ToString();
				this.listView1.Items[4].SubItems[1].Text = ((IRecipients)mail.CC).ToString();
				this.listView1.Items[5].SubItems[1].Text = ((IRecipients)mail.BCC).ToString();

				lvw_Att.Items.Clear();
				if(mail.HasAttachments) {
					foreach(AttachmentItem att in mail.Attachments) {
						AttachmentType aType = (AttachmentType)att.Type;
						string name;

						if(AttachmentType.AttachEmbeddedMsg == aType) {
							name = att.Name + ".msg";
						}
						else {
							name = att.FileName;
						}
						lvw_Att.Items.Add(new ListViewItem(new string[] { name }));
					}
				}

				previewCtrl.MailItem = mail;
			}
			else {
				this.listView1.Items[0].SubItems[1].Text = string.Empty;
				this.listView1.Items[1].SubItems[1].Text = string.Empty;
				this.listView1.Items[2].SubItems[1].Text = string.Empty;
				this.listView1.Items[3].SubItems[1].Text = string.Empty;
				this.listView1.Items[4].SubItems[1].Text = string.Empty;
				this.listView1.Items[5].SubItems[1].Text = string.Empty;
				lvw_Att.Items.Clear();
				previewCtrl.MailItem = null;
			}
		}
	}
}
