/*
 * Shows a PropertyStorage as grid rows and writes edits back to it. On Load, each storage entry is
 * copied into a GridRecord in m_GRData. A changed cell marks its record dirty and, while
 * TrackChanges is true, also writes the value through to the Property at once. AcceptChanges
 * copies every dirty record's value back, and RejectChanges rebuilds the rows from storage. For
 * String and ReadOnly properties that have PossibleValues, the edit column gets a pick-only combo
 * box.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Zaltenor.Toys;
using App.Strings;

namespace Zaltenor.Forms
{
	public class PropertyEditor : BaseControlCommand
	{
		#region controls
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		#endregion

		public PropertyEditor()
		{
			InitializeComponent();

			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridControl1.DataSource = null;
		}

		// public property to contain reference to PropertyStorage.
		PropertyStorage m_Properties;
		/// <summary>
		/// Must be set before Load, because LoadProperties runs on Load and does nothing while this
		/// is null.
		/// </summary>
		public PropertyStorage Properties
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}

		private void OnLoad(object sender, EventArgs e)
		{
			LoadProperties();
		}

		private void LoadProperties()
		{
			if (Properties != null)
			{
				// Clearing first makes RejectChanges replace the rows instead of appending to
				// them. The rows keep the storage's enumeration order.
				m_GRData.Clear();
				foreach (KeyValuePair<string,Property> prop in Properties)
				{
					m_GRData.Add(new GridRecord(prop.Key,prop.Value));
				}

				// With no properties the grid is hidden instead of showing empty.
				if (m_GRData.Count == 0)
					gridControl1.Hide();
				else 
					gridControl1.Show();

				gridControl1.DataSource = m_GRData;				
				
				// Columns 0 and 2 become read-only and column 1 always shows its editor button.
				// This is done only once rows exist.
				if (m_GRData.Count > 0)
				{
					gridView1.Columns[0].OptionsColumn.AllowEdit = false;
					gridView1.Columns[2].OptionsColumn.AllowEdit = false;

                    gridView1.Columns[1].ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
				}
			}
		}

		private void SaveProperties()
		{
			// Only records marked dirty by CellValueChanged are written back, and null records or
			// null Property references are skipped.
			foreach (GridRecord rec in m_GRData)
			{
				if (rec != null && rec.dirty)
				{
					Property prop = rec.prop;
					if (prop != null)
						prop.Value = rec.Value;
				}
			}
		}

        private void gridView1_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            // Only the column whose field name matches StringTable.GetString240() gets a custom
            // editor; all others keep the default.
            if (e.Column.FieldName != StringTable.GetString240())
                return;

            // TrackChanges is off while the editor is being set up, so the seeding SetRowCellValue
            // below does not write through to the Property. The finally block restores it even if
            // the setup throws.
            bool track = this.TrackChanges;
            if (track) this.TrackChanges = false;

            try
            {
                int row = e.RowHandle;

                // The row handle is used directly as an index into m_GRData. This works because
                // sorting, grouping and filtering are disabled, so grid rows keep list order.
                GridRecord rec = (GridRecord)m_GRData[row];
                Property prop = rec.prop;
                DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                switch (prop.Type)
                {
                    case Property.ValueType.String:
                        if (prop.PossibleValues != null &&
                            prop.PossibleValues.Length > 0)
                        {
                            RepositoryItemComboBox edit = new RepositoryItemComboBox();
                            edit.Items.AddRange(prop.PossibleValues);
                            // DisableTextEditor limits input to the listed values.
                            edit.TextEditStyle = TextEditStyles.DisableTextEditor;
                            e.RepositoryItem = edit;
                            // The editor is requested again and again, so the initialized flag
                            // seeds the cell from the Property only the first time. Seeding raises
                            // CellValueChanged, which marks the record dirty.
                            if (!rec.initialized)
                            {
                                gridView.SetRowCellValue(row, e.Column, prop.Value);
                                rec.initialized = true;
                            }
                        }
                        break;
                    case Property.ValueType.ReadOnly:
                        if (prop.PossibleValues != null &&
                            prop.PossibleValues.Length > 0)
                        {
                            RepositoryItemComboBox edit = new RepositoryItemComboBox();
                            edit.Items.AddRange(prop.PossibleValues);
                            edit.TextEditStyle = TextEditStyles.DisableTextEditor;
                            e.RepositoryItem = edit;
                            if (!rec.initialized)
                            {
                                gridView.SetRowCellValue(row, e.Column, prop.Value);
                                rec.initialized = true;
                            }
                        }
                        break;
                }
            }
            finally
            {
                if (track) this.TrackChanges = true;
            }
        }

		/// <summary>
		/// One grid row: the key, a working copy of the value, and the description, plus a link to
		/// the Property it came from.
		/// </summary>
		public class GridRecord
		{
			public GridRecord(string key, Property prop)
			{
				this.prop = prop;
				m_Property = key;
				// The Property must already have a non-null Value; Clone on null throws.
				m_Value = (string) prop.Value.Clone();
				m_Description = prop.Description;
			}

			public string Property { get { return m_Property; } }
			public string Value { get { return m_Value; } set { m_Value = value; } }
			public string Description { get { return m_Description; } }

			/// <summary>
			/// Set by CellValueChanged and read by SaveProperties to decide which values to write
			/// back.
			/// </summary>
			public bool dirty = false;
			/// <summary>
			/// Makes CustomRowCellEdit seed the cell once per record.
			/// </summary>
			public bool initialized = false;
			public Property prop;

			private string m_Property;
			private string m_Value;
			private string m_Description;
		}

		ArrayList m_GRData = new ArrayList();

		private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			string val = e.Value.ToString();
			int row = e.RowHandle;
            GridRecord rec = (GridRecord)m_GRData[row];
			rec.dirty = true;
			// With TrackChanges on, each edit reaches the Property at once. Otherwise it waits in
			// the record until AcceptChanges.
			if (this.TrackChanges)
			{
				Property prop = rec.prop;
				if (prop != null)
					prop.Value = (string) val.Clone();
			}
		}

		public override void AcceptChanges()
		{
			SaveProperties();
		}

		public override void RejectChanges()
		{
			// Reloading from storage drops grid edits not yet written back. Edits already written
			// by TrackChanges stay.
			LoadProperties();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Filtering, grouping and sorting are turned off here, which keeps row handles equal to
		/// m_GRData indexes.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl1.Location = new System.Drawing.Point(0, 0);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = StringTable.GetString241();
			this.gridControl1.Size = new System.Drawing.Size(355, 192);
			this.gridControl1.TabIndex = 0;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.ActiveFilterEnabled = false;
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = StringTable.GetString242();
			this.gridView1.OptionsCustomization.AllowFilter = false;
			this.gridView1.OptionsCustomization.AllowGroup = false;
			this.gridView1.OptionsCustomization.AllowSort = false;
			this.gridView1.OptionsFilter.AllowColumnMRUFilterList = false;
			this.gridView1.OptionsFilter.AllowFilterEditor = false;
			this.gridView1.OptionsFilter.AllowMRUFilterList = false;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
			this.gridView1.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
			// 
			// PropertyEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridControl1);
			this.Name = StringTable.GetString243();
			this.Size = new System.Drawing.Size(355, 192);
			this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
