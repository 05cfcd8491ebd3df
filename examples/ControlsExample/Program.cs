using System;
using System.Windows.Forms;
using Zaltenor.Toys;

namespace ControlsExample
{
    /// <summary>
    /// Starts the example window. Arguments: --tab NAME opens that tab first; --shots DIR saves a
    /// picture of each tab into DIR (NAME.png) and ends.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string tab = null;
            string shots = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--tab")
                {
                    tab = args[i + 1];
                }
                else if (args[i] == "--shots")
                {
                    shots = args[i + 1];
                }
            }
            Application.EnableVisualStyles();
            MainForm form = new MainForm();
            TreeTabs.Add(form);
            Context.MainForm = form;
            if (tab != null)
            {
                form.SelectTab(tab);
            }
            if (shots != null)
            {
                form.Shown += (sender, e) => form.BeginInvoke(new Action(() => form.SaveShots(shots)));
            }
            Application.Run(form);
        }
    }
}
