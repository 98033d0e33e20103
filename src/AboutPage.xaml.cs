/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds its XAML-declared layout.
 */
using Appinventario.ViewModels;
using Xamarin.Forms;

namespace Appinventario.Views
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
