using System;
using System.Windows.Forms;

namespace SyvoRa
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // An error that no control handles ends up here instead of closing the program.
            Application.ThreadException += (sender, e) => MessageBox.Show(e.Exception.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Run(new ConfigGui());
        }
    }
}
