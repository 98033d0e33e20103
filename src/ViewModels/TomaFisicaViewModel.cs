/*
 * Holds the physical-count form's page number, observation and barcode as strings, and each raises
 * PropertyChanged when set; it also has a fixed Title beside the inherited Text and SelectCommand.
 */
namespace Appinventario.ViewModels
{
    public class TomaFisicaViewModel : BaseViewModel
    {
        public string Title => "Toma física";

        string numeroPagina;
        public string NumeroPagina
        {
            get => numeroPagina;
            set => SetProperty(ref numeroPagina, value);
        }

        string observacion;
        public string Observacion
        {
            get => observacion;
            set => SetProperty(ref observacion, value);
        }

        string codigoBarra;
        public string CodigoBarra
        {
            get => codigoBarra;
            set => SetProperty(ref codigoBarra, value);
        }
    }
}
