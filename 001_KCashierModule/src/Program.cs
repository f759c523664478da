/*
 * Entry point that opens the main window modally and returns once it closes.
 */
using K.CashierModule.ViewModels;
using K.Service;
using System;

namespace K.CashierModule
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            MainWindow main = new MainWindow();
            main.ShowDialog();
        }

    }


}
