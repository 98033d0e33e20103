using Appinventario.ViewModels;
using System;
using Xamarin.Forms;

namespace Appinventario.Views
{
    public partial class NewItemPage : ContentPage
    {
        Appinventario.Models.Parameter parameter;
        public NewItemPage()
        {
            InitializeComponent();

            BindingContext = new ParameterViewModel();
            parameter = new Appinventario.Models.Parameter();

            ParameterViewModel viewModel = (ParameterViewModel)BindingContext;

            if (viewModel.SelectCommand.CanExecute(null))
            {
                viewModel.SelectCommand.Execute(null);
            }

        }

        private async void OnButtonClicked(object sender, EventArgs e)
        {
            ParameterViewModel viewModel = (ParameterViewModel)BindingContext;
            try {
                lblMessage.Text = "Procesando...";
                var request = new System.Net.Http.HttpRequestMessage();

                request.RequestUri = new Uri("http://" + viewModel.Text + "/api/Sucursales");


                request.Method = System.Net.Http.HttpMethod.Get;
                request.Headers.Add("Accept", "application/json");
                // If no reply arrives within 2 seconds, the send is cancelled and the catch below
                // reports it.
                System.Net.Http.HttpClient httpClient =
                    new System.Net.Http.HttpClient() { Timeout = TimeSpan.FromSeconds(2) };
                var response = await httpClient.SendAsync(request);

                // Only status 200 counts as success; any other code clears the tested flag.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var rsp = await response.Content.ReadAsStringAsync();
                    System.Collections.Generic.List<Appinventario.Models.Sucursal> sucursales = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Appinventario.Models.Sucursal>>(rsp);

                    viewModel.Message = "Conexión satisfactoria.";
                    // An empty branch list throws here, so the catch clears the tested flag.
                    viewModel.Sucursal = sucursales[0].Nombre;
                    Services.Util.TestGuardar = true;
                    await DisplayAlert("Información", "Conexión satisfactoria.", "ok");
                    viewModel = (ParameterViewModel)BindingContext;
                }
                else
                {
                    Services.Util.TestGuardar = false;
                    await DisplayAlert("Error", "Error de comunicación.", "ok");
                    viewModel.Message = "Error de comunicación.";
                    viewModel.Sucursal = "";
                }
            }
            catch (Exception ez)
            {
                Services.Util.TestGuardar = false;
                await DisplayAlert("Error", "Error: " + ez.Message, "ok");
                viewModel.Sucursal = "";
                viewModel.Message = "No se pudo conectar.";
            }

        }
    }


}
