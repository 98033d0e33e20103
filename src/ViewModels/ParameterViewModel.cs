/*
 * Edits the server setting. Select fills Text and Id from the saved parameter. SaveCommand writes
 * both to the parameter file, sends the new Text to every BaseViewModel subscriber and navigates
 * back. Saving is enabled only while Util.TestGuardar is true.
 */
using System.IO;
using Appinventario.Models;
using Appinventario.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Appinventario.ViewModels
{
    public class ParameterViewModel : BaseViewModel
    {
        int id;
        public int Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        string message;
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        string sucursal;
        public string Sucursal
        {
            get => sucursal;
            set => SetProperty(ref sucursal, value);
        }

        public Command CancelCommand { get; }
        public Command SaveCommand { get; }

        public ParameterViewModel()
        {
            // ".." goes back one level in the Shell navigation stack.
            CancelCommand = new Command(async () => await Shell.Current.GoToAsync(".."));
            SaveCommand = new Command(async () =>
            {
                File.WriteAllText(ParameterFile, JsonConvert.SerializeObject(new Parameter { Id = Id, Text = Text }));
                MessagingCenter.Send<BaseViewModel, string>(this, nameof(Parameter), Text);
                await Shell.Current.GoToAsync("..");
            }, () => Util.TestGuardar);
            // Without this subscription the Save button would keep the enabled state it had when
            // the command was created, because ChangeCanExecute is what re-reads Util.TestGuardar.
            MessagingCenter.Subscribe<Application>(this, nameof(Util.TestGuardar), sender => SaveCommand.ChangeCanExecute());
        }

        protected override void Select(Parameter parameter)
        {
            base.Select(parameter);
            Id = parameter.Id;
        }
    }
}
