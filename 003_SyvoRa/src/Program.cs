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
            // ucImport and ucExport fill their tabs without checking whether the load worked, so
            // a failed load (e.g. no database reachable) ends up here instead of closing the
            // program.
            Application.ThreadException += (sender, e) => MessageBox.Show(e.Exception.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Run(new ConfigGui());
        }
    }
}
