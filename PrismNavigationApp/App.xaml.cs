/*
 * Starts the app: the constructor hooks Startup and loads the XAML, and on startup a new
 * Bootstrapper runs.
 */
using System.Windows;

namespace PrismNavigation.App
{
    public partial class App : Application
    {
        public App()
        {
            Startup += Application_Startup;
            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new Bootstrapper().Run();
        }
    }
}
