using System;
using System.Windows.Forms;

namespace ThermWin
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. The argument "icytest" starts the factory
        /// test mode.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args.Length > 0 && args[0] == "icytest"));
        }
    }
}
