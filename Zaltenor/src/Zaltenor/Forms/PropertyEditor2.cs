/*
 * Shows the entries of a PropertyStorage as rows of a vertical grid, with an editor picked from
 * each property's type, and writes the edited values back. On load a storage is created if none
 * was set, and then every row is rebuilt from it. AcceptChanges copies each row's value back into
 * the storage as a string, keyed by the row caption. Each row keeps its Property in Tag, so the
 * focus handler can show that property's description in the label under the grid. Folder and
 * save-file rows get button editors whose click handlers open a dialog and put the chosen path
 * into the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

using Zaltenor.Toys;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors;

using App.Strings;

namespace Zaltenor.Forms
{
	public class PropertyEditor2 : BaseControlCommand
	{
		/// <summary>
		/// Setting this only replaces the field; the grid shows the new storage only after
		/// SyncProfileToControl runs again.
		/// </summary>
		public PropertyStorage PropertyStorage
		{
			get {return ds; }
			set {ds = value; }
		}

		public PropertyEditor2()
		{
			InitializeComponent();
		}

		/// <summary>
		/// This override is empty and does not call the base, so the base wheel handling is
		/// skipped.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Creates an empty storage when none was assigned, so the sync below never has to
		/// enumerate a null storage.
		/// </summary>
		void ControlLoad(object sender, EventArgs e)
		{
			if (ds == null)
			{
				ds = new PropertyStorage();
			}
			SyncProfileToControl();
		}

		/// <summary>
		/// The caption is used as the storage key, so it must match the original key.
		/// Convert.ToString writes a checked box as "True", which bool.Parse reads back on the next
		/// load, and writes a null path as an empty string.
		/// </summary>
		public void SyncControlToProfile()
		{
			foreach (BaseRow r in vGridControl1.Rows)
			{
				PropertyStorage.SetPropertyValue(r.Properties.Caption, Convert.ToString(r.Properties.Value));
			}
		}

		public void SyncProfileToControl()
		{
			this.SyncProfileToControl(this.PropertyStorage, false);

		}
		
		/// <summary>
		/// Closes any open editor and clears all rows before adding one EditorRow per storage
		/// entry, in the storage's enumeration order.
		/// </summary>
		private void SyncProfileToControl(PropertyStorage ds, bool editMode)
		{

			vGridControl1.CloseEditor();
			vGridControl1.Rows.Clear();

			foreach (KeyValuePair<string, Property> element in ds)
			{
				EditorRow row = new EditorRow();
				row.Properties.Caption = element.Key;
				row.Tag = element.Value;
				switch (element.Value.Type)
				{
					case Property.ValueType.Enum:
						// With no possible values, the row keeps the default text editor and shows
						// the raw string.
						if (element.Value.PossibleValues != null && element.Value.PossibleValues.Length > 0)
						{
							RepositoryItemComboBox comboBoxEdit = new RepositoryItemComboBox();
							comboBoxEdit.Items.AddRange(element.Value.PossibleValues);
							// The text box is disabled, so only the listed values can be picked.
							comboBoxEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
							row.Properties.RowEdit = comboBoxEdit;
						}
						row.Properties.Value = element.Value.Value;
						break;
					case Property.ValueType.Bool:
						RepositoryItemCheckEdit checkEdit = new RepositoryItemCheckEdit();
						row.Properties.RowEdit = checkEdit;
						// bool.Parse ignores case, so "TRUE" is shown as checked. A value it
						// rejects, such as "yes" or null, is shown as unchecked.
						try
						{
							row.Properties.Value = bool.Parse(element.Value.Value);
						}
						catch
						{
							row.Properties.Value = false;
						}
						break;
					case Property.ValueType.SaveFile:
					// Folder rows get a folder picker and SaveFile rows a save-file picker.
					case Property.ValueType.Folder:
						RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit();
						if (Property.ValueType.Folder == element.Value.Type)
						{
							AddFoldernameClick(buttonEdit);
						}
						else
						{
							AddFilenameClick(buttonEdit);
						}
						// The public overload passes false, so this placeholder text appears only
						// when a caller passes true.
						if (editMode)
						{
							buttonEdit.NullText = StringTable.GetString160();
						}
						row.Properties.RowEdit = buttonEdit;
						// An empty path becomes null, which lets the grid show the NullText when
						// it is set.
						row.Properties.Value = (!String.IsNullOrEmpty(element.Value.Value) ? element.Value.Value : null);
						break;
					default:
						row.Properties.Value = element.Value.Value;
						break;
				}
				vGridControl1.Rows.Add(row);
			}
		}


		/// <summary>
		/// Always reports false and ignores any value assigned to it.
		/// </summary>
		public override bool TrackChanges
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		

		public override void Deploy()
		{
		}

		/// <summary>
		/// Only this method writes back; RejectChanges does nothing, so edits that are not accepted
		/// stay in the grid until the next rebuild.
		/// </summary>
		public override void AcceptChanges()
		{
			this.SyncControlToProfile();
		}

		public override void RejectChanges()
		{
		}

		public override void Help()
		{
		}


		public override void DEBUG()
		{
		}

		/// <summary>
		/// The description comes from the Property in Tag, else from a string Tag, else from the
		/// caption itself; for a row that is not an EditorRow the label is cleared.
		/// </summary>
		private void FocusRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
		{
			if (e.Row as EditorRow != null)
			{
				string strCaption = (e.Row as EditorRow).Properties.Caption;
				string strDescription;
				if (e.Row.Tag is Property)
				{
					strDescription = ((Property)e.Row.Tag).Description;
				}
				else if (e.Row.Tag is String)
				{
					strDescription = e.Row.Tag as String;
				}
				else
				{
					strDescription = strCaption;
				}
				
				labelDescription.Text = StringTable.GetString161()+strCaption+StringTable.GetString162()+strDescription;
			}
			else
			{
				labelDescription.Text = String.Empty;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelDescription = new DevExpress.XtraEditors.LabelControl();
			this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			this.vGridControl1 = new FolderTree.Shell.PropertyGrid();
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
			this.panelControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			this.splitContainerControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vGridControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			this.labelDescription.AllowHtmlString = true;
			this.labelDescription.Appearance.Options.UseTextOptions = true;
			this.labelDescription.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.labelDescription.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelDescription.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelDescription.Location = new System.Drawing.Point(2, 2);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Padding = new System.Windows.Forms.Padding(8);
			this.labelDescription.Size = new System.Drawing.Size(328, 49);
			this.labelDescription.TabIndex = 2;
			// 
			// panelControl2
			// 
			this.panelControl2.Controls.Add(this.labelDescription);
			this.panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl2.Location = new System.Drawing.Point(0, 0);
			this.panelControl2.Name = "panelControl2";
			this.panelControl2.Size = new System.Drawing.Size(332, 53);
			this.panelControl2.TabIndex = 3;
			// 
			// splitContainerControl1
			// 
			this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl1.Horizontal = false;
			this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
			this.splitContainerControl1.Name = "splitContainerControl1";
			this.splitContainerControl1.Panel1.Controls.Add(this.vGridControl1);
			this.splitContainerControl1.Panel1.Text = "Panel1";
			this.splitContainerControl1.Panel2.Controls.Add(this.panelControl2);
			this.splitContainerControl1.Panel2.Text = "Panel2";
			this.splitContainerControl1.Size = new System.Drawing.Size(332, 279);
			this.splitContainerControl1.SplitterPosition = 220;
			this.splitContainerControl1.TabIndex = 4;
			this.splitContainerControl1.Text = "splitContainerControl1";
			// 
			// vGridControl1
			// 
			this.vGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vGridControl1.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.MultiRecord;
			this.vGridControl1.Location = new System.Drawing.Point(0, 0);
			this.vGridControl1.Name = "vGridControl1";
			this.vGridControl1.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAllButtons;
			this.vGridControl1.Size = new System.Drawing.Size(332, 220);
			this.vGridControl1.TabIndex = 0;
			this.vGridControl1.TreeButtonStyle = DevExpress.XtraVerticalGrid.TreeButtonStyle.Office;
			this.vGridControl1.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(this.FocusRowChanged);
			// 
			// PropertyEditor2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.splitContainerControl1);
			this.Name = "PropertyEditor2";
			this.Size = new System.Drawing.Size(332, 279);
			this.Load += new System.EventHandler(this.ControlLoad);
			((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
			this.panelControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vGridControl1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private PropertyStorage ds;
		private System.ComponentModel.IContainer components;
		private LabelControl labelDescription;
		private PanelControl panelControl2;
		private SplitContainerControl splitContainerControl1;
		private FolderTree.Shell.PropertyGrid vGridControl1;

		private void AddSerialFileClick(RepositoryItemButtonEdit buttonEdit)
		{
			buttonEdit.ButtonClick += SerialFileEditClick;
		}

		/// <summary>
		/// The handler casts the editor's parent to a grid, so the editor must be hosted in a
		/// VGridControl. Any exception from the dialog is shown in an error box.
		/// </summary>
		private void SerialFileEditClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			ButtonEdit buttonEdit = (ButtonEdit)sender;
			VGridControl ctrl = (VGridControl)buttonEdit.Parent;


			try
			{
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Filter = StringTable.GetString163();
				sfd.RestoreDirectory = true;
				if (sfd.ShowDialog() == DialogResult.OK)
				{
					// The path only goes into the editor text; the storage receives it after
					// AcceptChanges.
					ctrl.ShowEditor();
					buttonEdit.Text = sfd.FileName;
				}
			}
			catch (Exception ex)
			{
				NotifyBox.ShowError(ex.Message);
			}

		}

		private void AddFoldernameClick(RepositoryItemButtonEdit buttonEdit)
		{
			buttonEdit.ButtonClick += FolderbrowserClick;
		}

		private void FolderbrowserClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			ButtonEdit buttonEdit = (ButtonEdit)sender;
			VGridControl ctrl = (VGridControl)buttonEdit.Parent;


			try
			{
				FolderBrowserDialog dialog = new FolderBrowserDialog();
				dialog.RootFolder = Environment.SpecialFolder.MyComputer;
				dialog.Description = StringTable.GetString164();
				dialog.ShowNewFolderButton = true;
				// Preselects the folder already typed in the editor; otherwise browsing starts
				// under My Computer.
				if (!String.IsNullOrEmpty(buttonEdit.Text))
				{
					dialog.SelectedPath = buttonEdit.Text;
				}
				if (DialogResult.OK == dialog.ShowDialog())
				{
					ctrl.ShowEditor();
					buttonEdit.Text = dialog.SelectedPath;
				}
				dialog.Dispose();
			}
			catch (Exception ex)
			{
				NotifyBox.ShowError(ex.Message);
			}
		}

		private void AddFilenameClick(RepositoryItemButtonEdit buttonEdit)
		{
			buttonEdit.ButtonClick += FilebrowserClick;
		}

		private void FilebrowserClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			ButtonEdit buttonEdit = (ButtonEdit)sender;
			VGridControl ctrl = (VGridControl)buttonEdit.Parent;

			SaveFileDialog sfd = new SaveFileDialog();
			// Seeds the dialog with the current path so that it opens on that file.
			if (!String.IsNullOrEmpty(buttonEdit.Text))
				sfd.FileName = buttonEdit.Text;
			// The dialog is shown with this control as its owner; unlike the other two handlers,
			// no exceptions are caught here.
			if (sfd.ShowDialog(this) == DialogResult.OK)
			{
				ctrl.ShowEditor();
				buttonEdit.Text = sfd.FileName;
			}
			sfd.Dispose();
		}
	}
}
