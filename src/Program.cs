using System;
using System.Windows.Forms;

namespace Battery_Simulator
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any form is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Battery_Simulator(0));
        }
    }
}
