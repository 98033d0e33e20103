/*
 * Loads physical-count records from an HTTP endpoint built from the host string given to the
 * constructor and shows them in a list. As the user types, the list is filtered by exact page
 * number. Tapping a record stores its page number and observation in static Util fields and
 * navigates back. The load is started without being awaited, so listT stays null until the
 * response arrives, and the filter checks for that.
 */
using Appinventario.Models;
using Appinventario.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Appinventario.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class BuscarTomaPage : ContentPage
    {

        public TomaFisica tomaFisica;
        public ObservableCollection<TomaFisica> Items { get; set; }
        /// <summary>
        /// Full unfiltered result. It stays null if the request fails or returns a status other
        /// than OK.
        /// </summary>
        public List<TomaFisica> listT;
        public string urlL;

        public BuscarTomaPage(string url)
        {
            InitializeComponent();
            urlL = url;
            // This is an async void call, so the constructor returns before data arrives; failures
            // show only as an alert.
            LoadTomaFisica();
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                var linea = (TomaFisica)e.Item;
                // The previous page reads these static values after the back navigation.
                Util.NumPagG = linea.NumeroPagina.ToString();
                Util.ObsG = linea.Observacion;
                Shell.Current.GoToAsync("..");
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", "Error: " + ex.Message, "ok");
            }

        }

        void Search_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (Search.Text != "" && listT != null)
            {
                // Exact text match: typing "1" shows page 1 but not page 12.
                var consult = listT.Where(x => x.NumeroPagina.ToString() == Search.Text);

                ListToma.ItemsSource = consult;
            }
            else
            {
                // Empty search text restores the full list.
                ListToma.ItemsSource = listT;
            }
        }
        private async void LoadTomaFisica()
        {
            try
            {
                // A server slower than two seconds makes SendAsync throw, and the catch below
                // shows it.
                HttpClient client = new HttpClient
                {
                    Timeout = TimeSpan.FromSeconds(2)
                };
                var request = new HttpRequestMessage();
                request.RequestUri = new Uri("http://" + urlL + "/api/TomaFisica");
                request.Method = HttpMethod.Get;
                request.Headers.Add("Accept", "application/json");
                var response = await client.SendAsync(request);
                // Any other status leaves the list empty with no alert.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    listT = JsonConvert.DeserializeObject<List<TomaFisica>>(json);

                    ListToma.ItemsSource = listT;
                }
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", "Error: " + e.Message, "ok");
            }
        }

    }
}
