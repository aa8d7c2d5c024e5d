using System;
using System.Windows.Forms;

namespace Zenrator
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // The login form is built first so First can show it again after saving.
            Application.Run(new First(new Login()));
        }
    }
}
