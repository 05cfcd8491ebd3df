/*
 * Loads test2.rtf into a WinForms RichTextBox, reads back its plain Text, shows it in a message
 * box and writes it to output.txt.
 */
using System.Windows.Forms;
using System.IO;

namespace Zaltenor.SmartFormats.Converters
{
    class Rtf2Txt
    {
        private static void Test()
        {
            string filename = "test2.rtf";

            RichTextBox rtb = new RichTextBox();
            string s = File.ReadAllText(filename);
            rtb.Rtf = s;
            string s1 = rtb.Text;
            MessageBox.Show(s1);
            File.WriteAllText("output.txt", s1);
        }
    }
}
