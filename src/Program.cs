/*
 * Starts the WinForms message loop with a TreeShow window as the main form.
 */
using System;
using System.Windows.Forms;

namespace fpTree
{
    class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new TreeShow());
        }

        
    }
}
