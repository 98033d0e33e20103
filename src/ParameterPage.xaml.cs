/*
 * Tests the connection to a server whose host is typed into the view model's Text, by sending a
 * GET to its /api/Sucursales endpoint. The constructor binds a new ParameterViewModel and runs its
 * SelectCommand if it can execute. The button handler then reports the outcome in three places: an
 * alert, the view model's Message and Sucursal, and the shared flag Util.TestGuardar.
 */
using Appinventario.Models;
using Appinventario.Services;
using Appinventario.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;

namespace Appinventario.Views
{
    public partial class NewItemPage : ContentPage
    {
        Parameter parameter;
        public NewItemPage()
        {
            InitializeComponent();

            BindingContext = new ParameterViewModel();
            parameter = new Parameter();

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
                var request = new HttpRequestMessage();

                request.RequestUri = new Uri("http://" + viewModel.Text + "/api/Sucursales");


                request.Method = HttpMethod.Get;
                request.Headers.Add("Accept", "application/json");
                HttpClient httpClient =
                    new HttpClient() { Timeout = TimeSpan.FromSeconds(2) };
                var response = await httpClient.SendAsync(request);

                // Only status 200 counts as success. Any other code, including other 2xx codes,
                // takes the error branch.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var rsp = await response.Content.ReadAsStringAsync();
                    List<Sucursal> sucursales = JsonConvert.DeserializeObject<List<Sucursal>>(rsp);

                    viewModel.Message = "Conexión satisfactoria.";
                    // Only the first branch's name is shown. An empty or null list makes this
                    // index throw, which also ends in the catch block.
                    viewModel.Sucursal = sucursales[0].Nombre;
                    // Util.TestGuardar is set to true only on this path. Every failure path sets
                    // it back to false.
                    Util.TestGuardar = true;
                    await DisplayAlert("Información", "Conexión satisfactoria.", "ok");
                }
                else
                {
                    Util.TestGuardar = false;
                    await DisplayAlert("Error", "Error de comunicación.", "ok");
                    viewModel.Message = "Error de comunicación.";
                    viewModel.Sucursal = "";
                }
            }
            catch (Exception ez)
            {
                Util.TestGuardar = false;
                await DisplayAlert("Error", "Error: " + ez.Message, "ok");
                viewModel.Sucursal = "";
                viewModel.Message = "No se pudo conectar.";
            }

        }
    }


}
