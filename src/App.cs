using System;
using System.Windows;

namespace PirnterUtility
{
    // The program's start: the window's constructor needs Application.Current (LoadTheme,
    // RS232Initial), so the application exists before the window is made.
    public class App : Application
    {
        [STAThread]
        static void Main()
        {
            App app = new App();
            app.Run(new MainWindow());
        }
    }
}
