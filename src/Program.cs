using System;
using System.Windows.Forms;

namespace MyStopWatch
{
    static class Program
    {
        /// <summary>
        /// Starts the program on its main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
