using System;
using System.Windows.Forms;

namespace EvviRex.FXEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point of the effects editor; the first argument is an .fx file to open.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FXEditorForm(args));
        }
    }
}
