/*
 * Holds app-wide static state. Setting TestGuardar also sends a MessagingCenter message from
 * Application.Current, so subscribers such as ParameterViewModel can check again whether saving is
 * allowed.
 */
using Xamarin.Forms;

namespace Appinventario.Services
{
    public static class Util
    {
        public static string NumPagG = "";
        public static string ObsG = "";

        static bool testGuardar;
        public static bool TestGuardar
        {
            get => testGuardar;
            set
            {
                testGuardar = value;
                MessagingCenter.Send(Application.Current, nameof(TestGuardar));
            }
        }
    }
}
