/*
 * Looks up an article by barcode through a REST call and shows its name and stock. The constructor
 * binds an ArticuloViewModel, runs its SelectCommand when allowed, and starts with the result
 * labels hidden and the prompt label shown. LoadInventario requests the article from the host in
 * lblUrl, fills the labels from the returned list and switches which labels are visible.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using Appinventario.Interfaces;
using Appinventario.Models;
using Appinventario.ViewModels;

using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Appinventario.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventarioPage : ContentPage
    {
        private ArticuloViewModel _viewModel;        
        /// <summary>
        /// Holds the list from the most recent 200 OK response.
        /// </summary>
        public List<Articulo> listArt;

        public InventarioPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new ArticuloViewModel();

            if (_viewModel.SelectCommand.CanExecute(null))
            {
                _viewModel.SelectCommand.Execute(null);
            }

            EtiquetaInVisible();
        }

        /// <summary>
        /// EtiquetaVisible and EtiquetaInVisible set opposite states, so the prompt label
        /// lblInserte is shown exactly when the result labels are hidden.
        /// </summary>
        private void EtiquetaVisible()
        {
            lblArt.IsVisible = true;
            lblArticulo.IsVisible = true;
            lblExis.IsVisible = true;
            lblExistencia.IsVisible = true;

            lblInserte.IsVisible = false;
        }

        private void EtiquetaInVisible()
        {
            lblArt.IsVisible = false;
            lblArticulo.IsVisible = false;
            lblExis.IsVisible = false;
            lblExistencia.IsVisible = false;

            lblInserte.IsVisible = true;
        }

        /// <summary>
        /// Clears any entered text and keeps focus on the entry, ready for the next scan.
        /// </summary>
        private void BarcodeEntryCompleted(object sender, EventArgs e)
        {
            if(!string.IsNullOrWhiteSpace(BarcodeEntry.Text))
                BarcodeEntry.Text = string.Empty;

            BarcodeEntry.Focus();
        }

        private async void LoadInventario(object sender, EventArgs e)
        {

            try
            {
                HttpRequestMessage msg = new HttpRequestMessage();
                msg.RequestUri = new Uri("http://" + lblUrl.Text + "/api/Articulo/" + Uri.EscapeDataString(BarcodeEntry.Text ?? ""));
                msg.Method = HttpMethod.Get;
                msg.Headers.Add("Accept", "application/json");

                using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
                // A timeout after the two seconds set above throws and lands in the catch block.
                // Statuses other than 200 OK change neither the labels nor the entry.
                HttpResponseMessage response = await client.SendAsync(msg);

                Task.Delay(100).Wait();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    listArt = JsonConvert.DeserializeObject<List<Articulo>>(json);

                    // Each item overwrites the labels, so with several matches the last one is
                    // shown.
                    foreach (Articulo item in listArt)
                    {
                        lblArticulo.Text = item.Nombre;
                        lblExistencia.Text = item.Existencia.ToString();
                    }

                    if (listArt.Count > 0)
                    {
                        EtiquetaVisible();
                    }
                    else
                    {
                        DependencyService.Get<IAudio>().PlayAudioFile("no-valido.mp3");
                        await DisplayAlert("Información", "Código no existe", "ok");
                        EtiquetaInVisible();
                    }

                    BarcodeEntry.Focus();
                    BarcodeEntry.Text = "";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a bad host or bad JSON, clears the entry and reports
                // the message.
                BarcodeEntry.Text = "";
                BarcodeEntry.Focus();
                DependencyService.Get<IAudio>().PlayAudioFile("no-valido.mp3");
                await DisplayAlert("Error", "Error: " + ex.Message, "ok");
            }

        }

    }
}
