using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MessageCenter.EnterpriseVault;
using Zaltenor.Forms;
using Zaltenor.Toys;

namespace ControlsExample
{
    /// <summary>
    /// One tab per screen of the control library, each with the buttons that drive it; what a
    /// screen delivers is printed to the console. AddTab adds a further screen.
    /// </summary>
    internal class MainForm : Form
    {
        private readonly TabControl _tabs = new TabControl();

        public MainForm()
        {
            Text = "Control library example";
            ClientSize = new Size(640, 440);
            _tabs.Dock = DockStyle.Fill;
            Controls.Add(_tabs);

            PropertyEditor propertyEditor = new PropertyEditor();
            propertyEditor.Properties = SampleProperties();
            CheckBox track = new CheckBox();
            track.Text = "Track changes";
            track.CheckedChanged += (sender, e) => propertyEditor.TrackChanges = track.Checked;
            AddTab("PropertyEditor", propertyEditor,
                Command("Accept", () =>
                {
                    propertyEditor.AcceptChanges();
                    Print("PropertyEditor accepted", propertyEditor.Properties);
                }),
                Command("Reject", propertyEditor.RejectChanges),
                Command("Print storage", () => Print("PropertyEditor storage", propertyEditor.Properties)),
                track);

            PropertyEditor2 propertyEditor2 = new PropertyEditor2();
            propertyEditor2.PropertyStorage = SampleProperties();
            AddTab("PropertyEditor2", propertyEditor2,
                Command("Accept", () =>
                {
                    propertyEditor2.AcceptChanges();
                    Print("PropertyEditor2 accepted", propertyEditor2.PropertyStorage);
                }));

            ScheduleEditor scheduleEditor = new ScheduleEditor();
            scheduleEditor.EnableChanged += (sender, enabled) => Console.WriteLine("ScheduleEditor: enabled = {0}", enabled);
            AddTab("ScheduleEditor", scheduleEditor,
                Command("Accept", () =>
                {
                    scheduleEditor.AcceptChanges();
                    Print(scheduleEditor.Data);
                }),
                Command("Reject", scheduleEditor.RejectChanges));

            AddTab("Dialogs", new Panel(),
                Command("Run WaitForm", RunWaitForm),
                Command("Show CredentialsDialog", ShowCredentialsDialog));
        }

        /// <summary>Adds a tab that shows content above a row of buttons (or other controls).</summary>
        public void AddTab(string title, Control content, params Control[] buttons)
        {
            TabPage page = new TabPage(title);
            page.Name = title;
            FlowLayoutPanel bar = new FlowLayoutPanel();
            bar.Dock = DockStyle.Bottom;
            bar.Height = 36;
            bar.Controls.AddRange(buttons);
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            page.Controls.Add(bar);
            _tabs.TabPages.Add(page);
        }

        /// <summary>A button that runs the action when clicked.</summary>
        internal static Button Command(string text, Action action)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.Click += (sender, e) => action();
            return button;
        }

        private static PropertyStorage SampleProperties()
        {
            PropertyStorage storage = new PropertyStorage();
            storage.Add("Title", new Property("Monthly report", "The title printed on the first page."));
            storage.Add("Page size", new Property(0, new[] { "A4", "Letter", "Legal" }, "The size of the pages."));
            storage.Add("Landscape", new Property(false, "Prints the pages across."));
            storage.Add("Output file", new Property(Path.Combine(Path.GetTempPath(), "report.pdf"), Property.ValueType.SaveFile, "The file the report is written to."));
            return storage;
        }

        private static void Print(string title, PropertyStorage storage)
        {
            Console.WriteLine(title + ":");
            foreach (KeyValuePair<string, Property> property in storage)
            {
                Console.WriteLine("  {0} = {1}", property.Key, property.Value.Value);
            }
        }

        private static void Print(ScheduleEditorData data)
        {
            Console.WriteLine("ScheduleEditor accepted: enabled={0} first={1:yyyy-MM-dd HH:mm:ss} repeat={2} every {3}:{4:00}:{5:00} last={6} {7:yyyy-MM-dd HH:mm:ss}",
                data._enabled, data._firstExe, data._repeat, data._hours, data._minutes, data._seconds, data._lastExeEnabled, data._lastExe);
        }

        private void RunWaitForm()
        {
            int runs = 0;
            using (WaitForm wait = new WaitForm("Counting to three..."))
            {
                wait.DoModalWork += (sender, e) =>
                {
                    runs++;
                    for (int step = 1; step <= 3; step++)
                    {
                        wait.Description = "Step " + step + " of 3";
                        Context.Yield();
                        Thread.Sleep(400);
                    }
                };
                wait.ShowDialog(this);
            }
            Console.WriteLine("WaitForm: the work ran {0} time(s) and the form closed", runs);
        }

        private void ShowCredentialsDialog()
        {
            using (CredentialsDialog dialog = new CredentialsDialog())
            {
                dialog.server = "127.0.0.1";
                dialog.login = Environment.UserName;
                DialogResult result = dialog.ShowDialog(this);
                Console.WriteLine("CredentialsDialog: {0} server={1} login={2} password={3} characters",
                    result, dialog.server, dialog.login, dialog.password.Length);
            }
        }
    }
}
