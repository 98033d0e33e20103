/*
 * Builds the Shell from its XAML and registers NewItemPage as a route, which has to happen before
 * the parameter click navigates to it by name.
 */
using System;
using Appinventario.Views;
using Xamarin.Forms;

namespace Appinventario
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            Routing.RegisterRoute(nameof(NewItemPage), typeof(NewItemPage));
        }

        async void OnParameterClicked(object sender, EventArgs e)
        {
            await GoToAsync(nameof(NewItemPage));
        }
    }
}
