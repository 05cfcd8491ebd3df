using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraVerticalGrid;
using MessageCenter.EnterpriseVault;
using Xunit;
using Zaltenor.Forms;
using Zaltenor.Toys;

namespace Tests
{
    /// <summary>
    /// The control library's editors and dialogs, shown in a form (under Xvfb) and edited through
    /// the controls they hold.
    /// </summary>
    public class ControlLibraryTests
    {
        static PropertyStorage Storage()
        {
            var storage = new PropertyStorage();
            storage.Add("Title", new Property("Monthly report", "The title."));
            storage.Add("Landscape", new Property(false, "Prints across."));
            return storage;
        }

        /// <summary>Shows the control in a form, so it loads, and hands the form back to be disposed.</summary>
        internal static Form Show(Control control)
        {
            var form = new Form { ShowInTaskbar = false, Width = 640, Height = 480 };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        static IEnumerable<Control> All(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }

        static T Named<T>(Control root, string name) where T : Control
        {
            return All(root).OfType<T>().Single(c => c.Name == name);
        }

        [Fact]
        public void PropertyEditor2_stores_a_grid_edit_on_AcceptChanges_and_not_before()
        {
            var storage = Storage();
            var editor = new PropertyEditor2 { PropertyStorage = storage };
            using (Show(editor))
            {
                var grid = All(editor).OfType<VGridControl>().Single();
                grid.Controls.OfType<TextBox>().Single().Text = "Quarterly report";
                grid.Controls.OfType<CheckBox>().Single().Checked = true;

                Assert.Equal("Monthly report", storage["Title"].Value);
                Assert.Equal("FALSE", storage["Landscape"].Value);

                editor.AcceptChanges();

                Assert.Equal("Quarterly report", storage["Title"].Value);
                Assert.Equal("True", storage["Landscape"].Value);
            }
        }

        [Fact]
        public void PropertyEditor_stores_an_edit_at_once_with_TrackChanges_and_else_on_AcceptChanges()
        {
            var tracked = Storage();
            var editor = new PropertyEditor { Properties = tracked, TrackChanges = true };
            using (Show(editor))
            {
                var titleCell = All(editor).OfType<GridControl>().Single().Controls.OfType<TextBox>().First();
                titleCell.Text = "Quarterly report";

                Assert.Equal("Quarterly report", tracked["Title"].Value);
            }

            var untracked = Storage();
            editor = new PropertyEditor { Properties = untracked };
            using (Show(editor))
            {
                All(editor).OfType<GridControl>().Single().Controls.OfType<TextBox>().First().Text = "Annual report";
                Assert.Equal("Monthly report", untracked["Title"].Value);

                editor.AcceptChanges();

                Assert.Equal("Annual report", untracked["Title"].Value);
            }
        }

        [Fact]
        public void ScheduleEditor_accepts_the_controls_into_Data_and_rejects_back_from_Data()
        {
            var editor = new ScheduleEditor();
            using (Show(editor))
            {
                var enable = Named<CheckEdit>(editor, "_enableCheckEdit");
                var date = Named<DateEdit>(editor, "_dateEdit_first");
                var time = Named<TimeEdit>(editor, "_timeEdit_first");
                var hours = Named<TextEdit>(editor, "_textEdit_hours");
                var minutes = Named<TextEdit>(editor, "_textEdit_minutes");
                enable.Checked = true;
                date.DateTime = new DateTime(2030, 1, 2, 8, 0, 0);
                time.Time = new DateTime(2000, 5, 6, 14, 30, 15);
                hours.Text = "12";
                minutes.Text = "";

                editor.AcceptChanges();

                Assert.True(editor.Data._enabled);
                Assert.Equal(new DateTime(2030, 1, 2, 14, 30, 15), editor.Data._firstExe);
                Assert.Equal(12, editor.Data._hours);
                Assert.Equal(0, editor.Data._minutes);

                enable.Checked = false;
                hours.Text = "5";

                editor.RejectChanges();

                Assert.True(enable.Checked);
                Assert.Equal("12", hours.Text);
                Assert.Equal(new DateTime(2030, 1, 2), date.DateTime.Date);
            }
        }

        [Fact]
        public void WaitForm_runs_the_modal_work_once_and_closes()
        {
            int runs = 0;
            bool timedOut = false;
            using (var wait = new WaitForm("Working"))
            using (var guard = new Timer { Interval = 10000 })
            {
                guard.Tick += (sender, e) => { timedOut = true; wait.Close(); };
                guard.Start();
                wait.DoModalWork += (sender, e) => runs++;

                wait.ShowDialog();

                Assert.False(timedOut);
                Assert.Equal(1, runs);
                Assert.False(wait.Visible);
            }
        }

        [Fact]
        public void CredentialsDialog_gives_back_server_login_and_the_typed_password()
        {
            using (var dialog = new CredentialsDialog())
            {
                dialog.server = "127.0.0.1";
                dialog.login = "alice";
                dialog.Shown += (sender, e) =>
                {
                    All(dialog).OfType<TextEdit>().Single(t => t.PasswordChar == '*').Text = "s3cret";
                    dialog.AcceptButton.PerformClick();
                };

                var result = dialog.ShowDialog();

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("127.0.0.1", dialog.server);
                Assert.Equal("alice", dialog.login);
                Assert.Equal("s3cret", dialog.password);
            }
        }

        [Fact]
        public void TempFolder_CleanUp_deletes_the_folders_of_ended_processes_and_leaves_other_numbered_temp_folders()
        {
            // 999999999 is no process id here.
            string other = Path.Combine(Path.GetTempPath(), "999999999");
            string ended = Path.Combine(Path.GetDirectoryName(TempFolder.ProcessFolder), "999999999");
            Directory.CreateDirectory(other);
            File.WriteAllText(Path.Combine(other, "data.txt"), "another program's data");
            Directory.CreateDirectory(ended);
            string own = TempFolder.CreateFolder();
            try
            {
                TempFolder.CleanUp();

                Assert.True(File.Exists(Path.Combine(other, "data.txt")));
                Assert.False(Directory.Exists(ended));
                Assert.False(Directory.Exists(own));
            }
            finally
            {
                Directory.Delete(other, true);
            }
        }
    }
}
