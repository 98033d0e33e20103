using Appinventario.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Appinventario.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class TomaFisicaDetallePage : ContentPage
    {
        public TomaFisicaDetallePage(int numeroPagina, string url)
        {
            InitializeComponent();
            Title = "Detalle página " + numeroPagina;
            LoadDetalle(numeroPagina, url);
        }

        private async void LoadDetalle(int numeroPagina, string url)
        {
            // Any exception, including the two-second timeout, ends in an alert; a non-OK status
            // is ignored and leaves ListDetalle unchanged.
            try
            {
                using HttpClient client = new HttpClient
                {
                    Timeout = TimeSpan.FromSeconds(2)
                };
                var response = await client.GetAsync("http://" + url + "/api/TomaFisica/" + numeroPagina);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    ListDetalle.ItemsSource = JsonConvert.DeserializeObject<List<TomaFisica>>(json);
                }
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", "Error: " + e.Message, "ok");
            }
        }
    }
}
