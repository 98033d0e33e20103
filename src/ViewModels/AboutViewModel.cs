/*
 * Fixed texts for the About screen; the version is read from this assembly.
 */
namespace Appinventario.ViewModels
{
    public class AboutViewModel
    {
        public string AppC => "stock+";
        public string VersionEti => "Versión " + typeof(AboutViewModel).Assembly.GetName().Version;
        public string DerechosCo => "Todos los derechos reservados.";
    }
}
