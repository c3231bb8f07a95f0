using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace IxvaRex
{
    static class Program
    {
        /// <summary>
        /// Runs the main window from the program's folder, where the AGN tools it starts by name
        /// lie, and with the invariant culture, in which the tile texts write their numbers.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Directory.SetCurrentDirectory(Application.StartupPath);
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_principale());
        }
    }
}
