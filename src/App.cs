/*
 * Starts the application with an AppShell as its main page.
 */
using Xamarin.Forms;

namespace Appinventario
{
    public class App : Application
    {
        public App()
        {
            MainPage = new AppShell();
        }
    }
}
