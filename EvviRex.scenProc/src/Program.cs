using System;
using System.Windows.Forms;

namespace EvviRex.scenProc
{
    static class Program
    {
        /// <summary>
        /// Starts the main window; the arguments are a script file to open and "/run" to run it
        /// and close.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainWindow(args));
        }
    }
}
