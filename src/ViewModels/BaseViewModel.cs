/*
 * Base view model that raises PropertyChanged through SetProperty and shares the saved server
 * setting. SelectCommand reads the JSON parameter file, or uses an empty Parameter when the file
 * is absent, and passes the result to the virtual Select. Each instance also subscribes to the
 * Parameter message, so a save made elsewhere updates Text on every live view model.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Appinventario.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Appinventario.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        // The saved server address, kept in the app's own folder across restarts.
        protected static string ParameterFile => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Appinventario.parameter.json");

        string text;
        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public Command SelectCommand { get; }

        public BaseViewModel()
        {
            SelectCommand = new Command(() => Select(File.Exists(ParameterFile)
                ? JsonConvert.DeserializeObject<Parameter>(File.ReadAllText(ParameterFile))
                : new Parameter()));
            MessagingCenter.Subscribe<BaseViewModel, string>(this, nameof(Parameter), (sender, saved) => Text = saved);
        }

        protected virtual void Select(Parameter parameter)
        {
            Text = parameter.Text;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns and notifies even when the value is unchanged, so every set raises
        /// PropertyChanged.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
