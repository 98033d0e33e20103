/*
 * Records a physical inventory count one barcode scan at a time and shows the server's current
 * total for the scanned item. The constructor binds a TomaFisicaViewModel and runs its
 * SelectCommand. OnAppearing takes in values left in Util and puts focus on the barcode entry.
 * OnButtonClicked checks the entries and posts a one-unit TomaFisica record to the host written in
 * lblUrl. It then fires GetPost, which reads the stored records for that page and barcode into
 * listToma and fills the item labels. LoadDetalle and SearchCatalogo pass the same host on to
 * other pages.
 */
using Appinventario.Controls;
using Appinventario.Interfaces;
using Appinventario.Models;
using Appinventario.Services;
using Appinventario.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Appinventario.Views
{
    public partial class ItemsPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and also used as the BindingContext, so the page number,
        /// observation and barcode posted later are read from here rather than from the entries.
        /// </summary>
        TomaFisicaViewModel _viewModel;
        /// <summary>
        /// Holds the list returned by the latest GetPost call. It is replaced on each successful
        /// lookup.
        /// </summary>
        public List<TomaFisica> listToma; 
        public ItemsPage()
        {
            InitializeComponent();

            BindingContext = _viewModel = new TomaFisicaViewModel();
                       
            // SelectCommand runs only when CanExecute allows it.
            if (_viewModel.SelectCommand.CanExecute(null))
            {
                _viewModel.SelectCommand.Execute(null);

            }

            // The item labels start hidden and are shown only after a lookup returns at least one
            // row.
            EtiquetaInVisible();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The page number left in Util.NumPagG is copied into the entry and then cleared, so
            // it is applied only once. Returning to this page later will not overwrite what the
            // user typed.
            if (Util.NumPagG.Length > 0)
            {
                txtPagina.Text = Util.NumPagG;
                Util.NumPagG = "";
            }

            // Util.ObsG is consumed the same way for the observation entry.
            if (Util.ObsG.Length > 0)
            {
                txtObs.Text = Util.ObsG;
                Util.ObsG = "";
            }

            SelectTextCodigo();
            txtCodigo.Text = "";


        }

        async void OnButtonClicked(object sender, EventArgs e)
        {
            try
            {
               
                // The checks below run in a fixed order: server, empty page, numeric page, page
                // limit, then barcode. The Convert.ToInt32 call further down is reached only after
                // TryParse has succeeded. For example, "12a" stops at the numeric check and
                // "60000" stops at the 50000 limit.
                bool EsNumero = Int32.TryParse(txtPagina.Text, out int result);
                // Clears the previous item's name and quantity before the new scan is sent.
                lblArticulo.Text = "";
                lblExistencia.Text = "";

                if (string.IsNullOrWhiteSpace(lblUrl.Text))
                {
                    await DisplayAlert("Advertencia", "No hay servidor configurado.", "ok");
                    return;
                }
                else if (string.IsNullOrWhiteSpace(txtPagina.Text))
                {
                    await DisplayAlert("Advertencia", "Debe insertar página.", "ok");  
                    txtCodigo.Text = "";
                    txtPagina.Focus();                  
                    return;
                }
                else if(!EsNumero)
                {
                    await DisplayAlert("Advertencia", "La página debe ser valor numérico válido.", "ok");
                    txtCodigo.Text = "";
                    txtPagina.Text = "";
                    txtPagina.Focus();
                    return;
                }
                else  if (Convert.ToInt32(txtPagina.Text) > 50000)
                {
                    await DisplayAlert("Advertencia", "No puede haber página mayor a 50000.", "ok");
                    txtPagina.Text = "";
                    txtCodigo.Text = "";
                    txtPagina.Focus();
                    return;
                }
                else if (string.IsNullOrWhiteSpace(txtCodigo.Text))
                {
                    await DisplayAlert("Advertencia", "Debe insertar código de barra.", "ok");
                    txtCodigo.Focus();
                    return;
                }

                // Each scan is posted as one unit (Cantidad = 1) with user "INVE" and status 0.
                // The barcode is trimmed before it is sent.
                TomaFisica toma = new TomaFisica()
                {
                    NumeroPagina = _viewModel.NumeroPagina,
                    Fecha = DateTime.Now,
                    Observacion = _viewModel.Observacion,
                    Referencia = "",
                    Cantidad = 1,
                    Usuario = "INVE",
                    Status = 0,
                    CodigoBarra = _viewModel.CodigoBarra.Trim(),
                    Prenda = "",
                    Id = "",
                    Text = "",
                    Nombre =""
                };
                
                // The host is used exactly as typed, over plain http.
                Uri uri = new Uri("http://"+lblUrl.Text+"/api/TomaFisica");
                using HttpClient cliente = new HttpClient();
                var content = new StringContent(JsonConvert.SerializeObject(toma), Encoding.UTF8, "application/json");
                // The timeout must be set before the first request on this client. If the server
                // does not answer within 2 seconds, PostAsync throws and the catch block plays the
                // error sound and shows the message.
                cliente.Timeout = TimeSpan.FromSeconds(2);
                HttpResponseMessage response = await cliente.PostAsync(uri, content);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The response body is compared with "-1", which this page treats as an
                    // unknown code.
                    string mensaje = await response.Content.ReadAsStringAsync();

                    // The lookup is not awaited, so it runs at the same time as the alert and the
                    // resetting of the entry below.
                    GetPost(Convert.ToInt32(toma.NumeroPagina), toma.CodigoBarra); 

                    if (mensaje == "-1")
                    {
                        // Play
                        var audio = DependencyService.Get<IAudio>();
                        audio.PlayAudioFile("no-valido.mp3");

                        await DisplayAlert("Información", "Código no existe.", "ok");
                        SelectTextCodigo();
                        txtCodigo.Text = "";
                        txtCodigo.Focus();
                    }
                    else
                    {
                        // On success the barcode entry is cleared and focused so the next scan can
                        // go straight in.
                        SelectTextCodigo();
                        txtCodigo.Text = "";
                        txtCodigo.Focus();
                    }
                }
                else
                {
                    // Play
                    var audio = DependencyService.Get<IAudio>();
                    audio.PlayAudioFile("no-valido.mp3");

                    // Shows the status name, for example "NotFound", instead of the response body.
                    await DisplayAlert("Error", response.StatusCode.ToString(), "ok");
                    SelectTextCodigo();
                    txtCodigo.Text = "";
                    txtCodigo.Focus();
                }

                
            }
            catch (Exception ex)
            {
                // Play
                var audio = DependencyService.Get<IAudio>();
                audio.PlayAudioFile("no-valido.mp3");

                await DisplayAlert("Error", "Error: " + ex.Message, "ok");

                txtCodigo.Text = "";
                txtCodigo.Focus();
                SelectTextCodigo();
            }

           
        }

        /// <summary>
        /// This is async void, so the caller cannot wait for it, and every error is handled inside
        /// it. The barcode is escaped so that characters such as '&amp;' or spaces do not break the
        /// query string. The page number is an int and is added as it is.
        /// </summary>
        private async void GetPost(int numeroPagina, string codigoBarra)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage();

                request.RequestUri = new Uri("http://" + lblUrl.Text + "/api/TomaFisica/byParameters?numeroPagina=" + numeroPagina + "&codigoBarra=" + Uri.EscapeDataString(codigoBarra));

                request.Method = HttpMethod.Get;
                request.Headers.Add("Accept", "application/json");
                using HttpClient client = new HttpClient();                
                HttpResponseMessage response = await client.SendAsync(request);
                Task.Delay(200).Wait();

                // A status other than OK leaves the labels empty and their visibility unchanged.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    String responseBody = await response.Content.ReadAsStringAsync();
               
                    listToma  = JsonConvert.DeserializeObject<List<TomaFisica>>(responseBody);

                    // Each row overwrites the labels, so the last row's name and quantity are the
                    // ones left on screen.
                    foreach (var item in listToma)
                    {
                        lblArticulo.Text = item.Nombre;
                        lblExistencia.Text = item.Cantidad.ToString();                        
                    }

                    // Label visibility follows the row count. An empty list hides them again.
                    if(listToma.Count  > 0)
                    {
                        EtiquetaVisible();
                    }
                    else
                    {
                        EtiquetaInVisible();
                    }

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error: " + ex.Message, "ok");
            }
        }

        /// <summary>
        /// Shows both the captions and the value labels for the article and its stock.
        /// </summary>
        private void EtiquetaVisible()
        {
            lblArt.IsVisible = true;
            lblArticulo.IsVisible = true;
            lblExis.IsVisible = true;
            lblExistencia.IsVisible = true;
        }

        /// <summary>
        /// Hides the same four labels that EtiquetaVisible shows.
        /// </summary>
        private void EtiquetaInVisible()
        {
            lblArt.IsVisible = false;
            lblArticulo.IsVisible = false;
            lblExis.IsVisible = false;
            lblExistencia.IsVisible = false;
        }

        /// <summary>
        /// Selects all text in the barcode entry so the next scan replaces it. If reading Text
        /// throws, the catch still gives the entry focus.
        /// </summary>
        private void SelectTextCodigo()
        {
            try
            {
                if (txtCodigo.Text.Length > 0)
                {
                    txtCodigo.CursorPosition = 0;
                    txtCodigo.SelectionLength = txtCodigo.Text.Length;
                }

                txtCodigo.Focus();
            }
            catch
            {
                txtCodigo.Focus();
            }
         
        }

        /// <summary>
        /// Resets the page, barcode and observation entries and hides the item labels. The label
        /// texts themselves are left as they are.
        /// </summary>
        async void OnButtonClean(object sender, EventArgs e)
        {
            try
            {
                txtPagina.Text = "";
                txtCodigo.Text = "";
                txtObs.Text = "";
                EtiquetaInVisible();

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error: " + ex.Message, "ok");
            }
        }

        /// <summary>
        /// Opens the search page and passes it the server host from lblUrl.
        /// </summary>
        void SearchCatalogo(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new BuscarTomaPage(lblUrl.Text));

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", "Error: " + ex.Message, "ok");
            }
        }

        /// <summary>
        /// Applies the same server and page checks as OnButtonClicked but needs no barcode. It then
        /// opens the detail page for that page number. The alerts are not awaited, so the method
        /// returns while the alert is still showing.
        /// </summary>
        void LoadDetalle(object sender, EventArgs e)
        {
            try
            {
                bool EsNumero = Int32.TryParse(txtPagina.Text, out int result);


                if (string.IsNullOrWhiteSpace(lblUrl.Text))
                {
                    DisplayAlert("Advertencia", "No hay servidor configurado.", "ok");
                    return;
                }
                else if (string.IsNullOrWhiteSpace(txtPagina.Text))
                {
                    DisplayAlert("Advertencia", "Debe insertar página.", "ok");
                    txtPagina.Focus();
                    return;
                }
                else if (!EsNumero)
                {
                    DisplayAlert("Advertencia", "Debe insertar solo números.", "ok");
                    txtPagina.Text = "";
                    txtPagina.Focus();
                    return;
                }
                else if (Convert.ToInt32(txtPagina.Text) > 50000)
                {
                    // Unlike OnButtonClicked, a page above 50000 stays in the entry here, and only
                    // focus moves back to it.
                    DisplayAlert("Advertencia", "No puede haber página mayor a 50000.", "ok");
                    txtPagina.Focus();
                    return;
                }

                Navigation.PushAsync(new TomaFisicaDetallePage(Convert.ToInt32(txtPagina.Text), lblUrl.Text));

            }
            catch (Exception ex)
            {
                DisplayAlert("Error", "Error: " + ex.Message, "ok");
            }

          
        }
    }
}
