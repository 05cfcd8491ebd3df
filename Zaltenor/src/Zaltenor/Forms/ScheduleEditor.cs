/*
 * Edits one schedule held in a ScheduleEditorData instance with DevExpress controls: an enabled
 * flag, a first run date and time, a repeat interval in hours, minutes and seconds, and an
 * optional last run date and time. _update_gui copies the data object into the controls on Load
 * and on RejectChanges, and _data_update copies the controls back on AcceptChanges. The check-box
 * handlers only switch controls on or off and raise EnableChanged. Edits therefore stay pending in
 * the controls until AcceptChanges, and callers read the committed values through Data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using App.Strings;

namespace Zaltenor.Forms
{
    public class ScheduleEditor : BaseControlCommand
    {


        /// <summary>
        /// Receives the editor itself and the new checked state of the enable box.
        /// </summary>
        public delegate void EnableNotifyHandler(INotifiedControl sender, bool enabled);


        /// <summary>
        /// Raised from the enable box's CheckedChanged handler, so a change of Checked made by
        /// _update_gui raises it too.
        /// </summary>
        public event EnableNotifyHandler EnableChanged;

        #region Private data

        /// <summary>
        /// Assigned only here, so Data always returns this one instance with the ScheduleEditorData
        /// defaults until AcceptChanges writes into it.
        /// </summary>
        private ScheduleEditorData _data = new ScheduleEditorData();

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.PanelControl _mainPanel;
        private DevExpress.XtraEditors.GroupControl _scrollerPanel;
        private DevExpress.XtraEditors.CheckEdit _enableCheckEdit;
        private DevExpress.XtraEditors.DateEdit _dateEdit_first;
        private DevExpress.XtraEditors.LabelControl _firstExeLabel;
        private DevExpress.XtraEditors.CheckEdit _repeatCheckEdit;
        private DevExpress.XtraEditors.TimeEdit _timeEdit_first;
        private DevExpress.XtraEditors.CheckEdit _lastExe_checkEdit;
        private DevExpress.XtraEditors.TimeEdit _timeEdit_last;
        private DevExpress.XtraEditors.DateEdit _dateEdit_last;
        private DevExpress.XtraEditors.TextEdit _textEdit_hours;
        private DevExpress.XtraEditors.LabelControl _separatorLabel2;
        private DevExpress.XtraEditors.LabelControl _separatorLabel1;
        private DevExpress.XtraEditors.TextEdit _textEdit_minutes;
        private DevExpress.XtraEditors.TextEdit _textEdit_seconds;
        private DevExpress.XtraEditors.LabelControl _secondsLabel;
        private DevExpress.XtraEditors.LabelControl _minutesLabel;
        private DevExpress.XtraEditors.LabelControl _hoursLabel;

        #endregion

        #region Public Data

        public ScheduleEditorData Data
        {
            get { return _data; }
        }

        #endregion



        #region CTOR

        public ScheduleEditor()
        {
            InitializeComponent();
        }

        #endregion

        #region GUI Update

        /// <summary>
        /// The same DateTime goes into both the date and the time editor, each showing its own
        /// part. The hours box follows _repeat, and the last date and time editors follow
        /// _lastExeEnabled.
        /// </summary>
        private void _update_gui()
        {
            _enableCheckEdit.Checked = Data._enabled;
            _scrollerPanel.Enabled = Data._enabled;

            _dateEdit_first.DateTime = Data._firstExe;
            _timeEdit_first.Time = Data._firstExe;
            _repeatCheckEdit.Checked = Data._repeat;
            _textEdit_hours.Enabled = Data._repeat;
            _textEdit_hours.EditValue = Data._hours;

			_textEdit_minutes.EditValue = Data._minutes;
			_textEdit_seconds.EditValue = Data._seconds;
            _lastExe_checkEdit.Checked = Data._lastExeEnabled;

            _dateEdit_last.DateTime = Data._lastExe;
            _timeEdit_last.Time = Data._lastExe;

            _dateEdit_last.Enabled = Data._lastExeEnabled;
            _timeEdit_last.Enabled = Data._lastExeEnabled;
        }


        private void _data_update()
        {
            Data._enabled = _enableCheckEdit.Checked;
            // Joins the day from the date editor with the hour, minute and second from the time
            // editor, keeping the date editor's Kind and dropping milliseconds; a day D with time
            // 14:30:15.250 becomes D at 14:30:15.000.
            Data._firstExe = new DateTime(
                _dateEdit_first.DateTime.Year,
                _dateEdit_first.DateTime.Month,
                _dateEdit_first.DateTime.Day,
                _timeEdit_first.Time.Hour,
                _timeEdit_first.Time.Minute,
                _timeEdit_first.Time.Second,
                _dateEdit_first.DateTime.Kind);
            Data._repeat = _repeatCheckEdit.Checked;
            var h = 0;
            // Text that does not parse as an int, such as a number too large for int, stores 0
            // rather than keeping the old value; minutes and seconds below work the same way.
            if (int.TryParse(_textEdit_hours.EditValue.ToString(), out h))
            {
                Data._hours = h;
            }
            else
            {
                Data._hours = 0;
            }

            var m = 0;
            if (int.TryParse(_textEdit_minutes.EditValue.ToString(), out m))
            {
                Data._minutes = m;
            }
            else
            {
                Data._minutes = 0;
            }

            var s = 0;
            if (int.TryParse(_textEdit_seconds.EditValue.ToString(), out s))
            {
                Data._seconds = s;
            }
            else
            {
                Data._seconds = 0;
            }
            Data._lastExeEnabled = _lastExe_checkEdit.Checked;
            // Built the same way as the first run, and written whether or not the last-run box is
            // checked.
            Data._lastExe = new DateTime(
                _dateEdit_last.DateTime.Year,
                _dateEdit_last.DateTime.Month,
                _dateEdit_last.DateTime.Day,
                _timeEdit_last.Time.Hour,
                _timeEdit_last.Time.Minute,
                _timeEdit_last.Time.Second,
                _dateEdit_last.DateTime.Kind);
        }
        #endregion


        #region GUI Events

        /// <summary>
        /// Fills the controls from Data when the control loads, so values set on Data before then
        /// are shown.
        /// </summary>
        private void _ScheduleEditor_Load(object sender, EventArgs e)
        {
            _update_gui();
        }

        /// <summary>
        /// Only enables the panel and notifies listeners; Data._enabled changes at AcceptChanges.
        /// </summary>
        private void _enableCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            _scrollerPanel.Enabled = _enableCheckEdit.Checked;
            EnableChanged?.Invoke(this, _enableCheckEdit.Checked);
        }
        /// <summary>
        /// Switches the hours box and all last-run controls together; the minutes and seconds boxes
        /// are left as they are.
        /// </summary>
        private void _repeatCheckEdit_CheckedChanged(object sender, EventArgs e)
        {

            var enabled = _repeatCheckEdit.Checked;
            _textEdit_hours.Enabled = enabled;
            _lastExe_checkEdit.Enabled = enabled;
            _dateEdit_last.Enabled = enabled;
            _timeEdit_last.Enabled = enabled;
        }

        private void _lastExe_checkEdit_CheckedChanged(object sender, EventArgs e)
        {
            _dateEdit_last.Enabled = _lastExe_checkEdit.Checked;
            _timeEdit_last.Enabled = _lastExe_checkEdit.Checked;
        }

        #endregion


        public override void Deploy()
        {
        }

        /// <summary>
        /// Commits the pending control values into the shared Data instance.
        /// </summary>
        public override void AcceptChanges()
        {
            _data_update();
        }

        /// <summary>
        /// Discards pending edits by reloading the controls from Data, which holds the last
        /// accepted values or the defaults.
        /// </summary>
        public override void RejectChanges()
        {
            _update_gui();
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
        /// Builds and places the controls, sets numeric masks on the three interval boxes, takes
        /// names and captions from StringTable and hooks up the Load and CheckedChanged handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this._mainPanel = new DevExpress.XtraEditors.PanelControl();
            this._scrollerPanel = new DevExpress.XtraEditors.GroupControl();
            this._separatorLabel2 = new DevExpress.XtraEditors.LabelControl();
            this._separatorLabel1 = new DevExpress.XtraEditors.LabelControl();
            this._textEdit_minutes = new DevExpress.XtraEditors.TextEdit();
            this._textEdit_seconds = new DevExpress.XtraEditors.TextEdit();
            this._textEdit_hours = new DevExpress.XtraEditors.TextEdit();
            this._timeEdit_last = new DevExpress.XtraEditors.TimeEdit();
            this._dateEdit_last = new DevExpress.XtraEditors.DateEdit();
            this._lastExe_checkEdit = new DevExpress.XtraEditors.CheckEdit();
            this._repeatCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this._timeEdit_first = new DevExpress.XtraEditors.TimeEdit();
            this._dateEdit_first = new DevExpress.XtraEditors.DateEdit();
            this._firstExeLabel = new DevExpress.XtraEditors.LabelControl();
            this._enableCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this._hoursLabel = new DevExpress.XtraEditors.LabelControl();
            this._minutesLabel = new DevExpress.XtraEditors.LabelControl();
            this._secondsLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._mainPanel)).BeginInit();
            this._mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scrollerPanel)).BeginInit();
            this._scrollerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit_minutes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit_seconds.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit_hours.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeEdit_last.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_last.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_last.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._lastExe_checkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._repeatCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeEdit_first.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_first.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_first.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._enableCheckEdit.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // _mainPanel
            //
            this._mainPanel.Controls.Add(this._scrollerPanel);
            this._mainPanel.Controls.Add(this._enableCheckEdit);
            this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainPanel.Location = new System.Drawing.Point(0, 0);
            this._mainPanel.Name = StringTable.GetString165();
            this._mainPanel.Size = new System.Drawing.Size(417, 185);
            this._mainPanel.TabIndex = 0;
            //
            // _scrollerPanel
            //
            this._scrollerPanel.Controls.Add(this._secondsLabel);
            this._scrollerPanel.Controls.Add(this._minutesLabel);
            this._scrollerPanel.Controls.Add(this._hoursLabel);
            this._scrollerPanel.Controls.Add(this._separatorLabel2);
            this._scrollerPanel.Controls.Add(this._separatorLabel1);
            this._scrollerPanel.Controls.Add(this._textEdit_minutes);
            this._scrollerPanel.Controls.Add(this._textEdit_seconds);
            this._scrollerPanel.Controls.Add(this._textEdit_hours);
            this._scrollerPanel.Controls.Add(this._timeEdit_last);
            this._scrollerPanel.Controls.Add(this._dateEdit_last);
            this._scrollerPanel.Controls.Add(this._lastExe_checkEdit);
            this._scrollerPanel.Controls.Add(this._repeatCheckEdit);
            this._scrollerPanel.Controls.Add(this._timeEdit_first);
            this._scrollerPanel.Controls.Add(this._dateEdit_first);
            this._scrollerPanel.Controls.Add(this._firstExeLabel);
            this._scrollerPanel.Location = new System.Drawing.Point(3, 30);
            this._scrollerPanel.Name = StringTable.GetString211();
            this._scrollerPanel.Size = new System.Drawing.Size(411, 152);
            this._scrollerPanel.TabIndex = 2;
            this._scrollerPanel.Text = StringTable.GetString212();
            //
            // _separatorLabel2
            //
            this._separatorLabel2.Location = new System.Drawing.Point(203, 65);
            this._separatorLabel2.Name = StringTable.GetString213();
            this._separatorLabel2.Size = new System.Drawing.Size(4, 13);
            this._separatorLabel2.TabIndex = 13;
            this._separatorLabel2.Text = StringTable.GetString214();
            //
            // _separatorLabel1
            //
            this._separatorLabel1.Location = new System.Drawing.Point(167, 64);
            this._separatorLabel1.Name = StringTable.GetString151();
            this._separatorLabel1.Size = new System.Drawing.Size(4, 13);
            this._separatorLabel1.TabIndex = 12;
            this._separatorLabel1.Text = StringTable.GetString214();
            //
            // _textEdit_minutes
            //
            this._textEdit_minutes.EditValue = StringTable.GetString215();
            this._textEdit_minutes.Location = new System.Drawing.Point(172, 62);
            this._textEdit_minutes.Name = StringTable.GetString216();
            this._textEdit_minutes.Properties.Mask.EditMask = StringTable.GetString217();
            this._textEdit_minutes.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this._textEdit_minutes.Size = new System.Drawing.Size(30, 20);
            this._textEdit_minutes.TabIndex = 11;
            //
            // _textEdit_seconds
            //
            this._textEdit_seconds.EditValue = StringTable.GetString215();
            this._textEdit_seconds.Location = new System.Drawing.Point(208, 62);
            this._textEdit_seconds.Name = StringTable.GetString218();
            this._textEdit_seconds.Properties.Mask.EditMask = StringTable.GetString217();
            this._textEdit_seconds.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this._textEdit_seconds.Size = new System.Drawing.Size(26, 20);
            this._textEdit_seconds.TabIndex = 10;
            //
            // _textEdit_hours
            //
            this._textEdit_hours.EditValue = StringTable.GetString219();
            this._textEdit_hours.Location = new System.Drawing.Point(136, 62);
            this._textEdit_hours.Name = StringTable.GetString220();
            this._textEdit_hours.Properties.Mask.EditMask = StringTable.GetString217();
            this._textEdit_hours.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this._textEdit_hours.Size = new System.Drawing.Size(30, 20);
            this._textEdit_hours.TabIndex = 8;
            //
            // _timeEdit_last
            //
            this._timeEdit_last.EditValue = new System.DateTime(2011, 7, 12, 0, 0, 0, 0);
            this._timeEdit_last.Location = new System.Drawing.Point(306, 104);
            this._timeEdit_last.Name = StringTable.GetString221();
            this._timeEdit_last.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this._timeEdit_last.Properties.Mask.EditMask = StringTable.GetString222();
            this._timeEdit_last.Size = new System.Drawing.Size(100, 20);
            this._timeEdit_last.TabIndex = 7;
            //
            // _dateEdit_last
            //
            this._dateEdit_last.EditValue = null;
            this._dateEdit_last.Location = new System.Drawing.Point(136, 104);
            this._dateEdit_last.Name = StringTable.GetString223();
            this._dateEdit_last.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._dateEdit_last.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this._dateEdit_last.Properties.Mask.EditMask = StringTable.GetString127();
            this._dateEdit_last.Size = new System.Drawing.Size(164, 20);
            this._dateEdit_last.TabIndex = 6;
            //
            // _lastExe_checkEdit
            //
            this._lastExe_checkEdit.Location = new System.Drawing.Point(5, 104);
            this._lastExe_checkEdit.Name = StringTable.GetString224();
            this._lastExe_checkEdit.Properties.Caption = StringTable.GetString225();
            this._lastExe_checkEdit.Size = new System.Drawing.Size(120, 19);
            this._lastExe_checkEdit.TabIndex = 5;
            this._lastExe_checkEdit.CheckedChanged += new System.EventHandler(this._lastExe_checkEdit_CheckedChanged);
            //
            // _repeatCheckEdit
            //
            this._repeatCheckEdit.Location = new System.Drawing.Point(5, 62);
            this._repeatCheckEdit.Name = StringTable.GetString226();
            this._repeatCheckEdit.Properties.Caption = StringTable.GetString227();
            this._repeatCheckEdit.Size = new System.Drawing.Size(96, 19);
            this._repeatCheckEdit.TabIndex = 3;
            this._repeatCheckEdit.CheckedChanged += new System.EventHandler(this._repeatCheckEdit_CheckedChanged);
            //
            // _timeEdit_first
            //
            this._timeEdit_first.EditValue = new System.DateTime(2011, 7, 12, 0, 0, 0, 0);
            this._timeEdit_first.Location = new System.Drawing.Point(306, 25);
            this._timeEdit_first.Name = StringTable.GetString228();
            this._timeEdit_first.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this._timeEdit_first.Properties.Mask.EditMask = StringTable.GetString222();
            this._timeEdit_first.Size = new System.Drawing.Size(100, 20);
            this._timeEdit_first.TabIndex = 2;
            //
            // _dateEdit_first
            //
            this._dateEdit_first.EditValue = null;
            this._dateEdit_first.Location = new System.Drawing.Point(136, 25);
            this._dateEdit_first.Name = StringTable.GetString229();
            this._dateEdit_first.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._dateEdit_first.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            this._dateEdit_first.Properties.Mask.EditMask = StringTable.GetString127();
            this._dateEdit_first.Size = new System.Drawing.Size(164, 20);
            this._dateEdit_first.TabIndex = 1;
            //
            // _firstExeLabel
            //
            this._firstExeLabel.Location = new System.Drawing.Point(5, 28);
            this._firstExeLabel.Name = StringTable.GetString150();
            this._firstExeLabel.Size = new System.Drawing.Size(86, 13);
            this._firstExeLabel.TabIndex = 0;
            this._firstExeLabel.Text = StringTable.GetString230();
            //
            // _enableCheckEdit
            //
            this._enableCheckEdit.Location = new System.Drawing.Point(5, 5);
            this._enableCheckEdit.Name = StringTable.GetString231();
            this._enableCheckEdit.Properties.Caption = StringTable.GetString232();
            this._enableCheckEdit.Size = new System.Drawing.Size(89, 19);
            this._enableCheckEdit.TabIndex = 1;
            this._enableCheckEdit.CheckedChanged += new System.EventHandler(this._enableCheckEdit_CheckedChanged);
            //
            // _hoursLabel
            //
            this._hoursLabel.Location = new System.Drawing.Point(137, 49);
            this._hoursLabel.Name = StringTable.GetString233();
            this._hoursLabel.Size = new System.Drawing.Size(16, 13);
            this._hoursLabel.TabIndex = 14;
            this._hoursLabel.Text = StringTable.GetString234();
            //
            // _minutesLabel
            //
            this._minutesLabel.Location = new System.Drawing.Point(172, 49);
            this._minutesLabel.Name = StringTable.GetString235();
            this._minutesLabel.Size = new System.Drawing.Size(21, 13);
            this._minutesLabel.TabIndex = 15;
            this._minutesLabel.Text = StringTable.GetString236();
            //
            // _secondsLabel
            //
            this._secondsLabel.Location = new System.Drawing.Point(208, 49);
            this._secondsLabel.Name = StringTable.GetString237();
            this._secondsLabel.Size = new System.Drawing.Size(22, 13);
            this._secondsLabel.TabIndex = 16;
            this._secondsLabel.Text = StringTable.GetString238();
            //
            // ScheduleEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainPanel);
            this.Name = StringTable.GetString239();
            this.Size = new System.Drawing.Size(417, 185);
            this.Load += new System.EventHandler(this._ScheduleEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this._mainPanel)).EndInit();
            this._mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._scrollerPanel)).EndInit();
            this._scrollerPanel.ResumeLayout(false);
            this._scrollerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit_minutes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit_seconds.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit_hours.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeEdit_last.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_last.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_last.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._lastExe_checkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._repeatCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._timeEdit_first.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_first.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dateEdit_first.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._enableCheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
