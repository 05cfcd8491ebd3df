using System;
using System.Windows.Forms;
using Zaltenor.Toys;

namespace ControlsExample
{
    /// <summary>Starts the example window.</summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            MainForm form = new MainForm();
            TreeTabs.Add(form);
            Context.MainForm = form;
            Application.Run(form);
        }
    }
}
