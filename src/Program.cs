using System;
using System.Windows.Forms;

namespace CryptoSearch
{
    public class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Visual style settings must be made before the first form is created, so they come
            // before Application.Run.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes, then the process ends.
            Application.Run(new frmMain());
        }
    }
}
