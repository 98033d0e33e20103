/*
 * A branch, identified only by its name.
 */
namespace Appinventario.Models
{
    public class Sucursal
    {
        public string Nombre { get; set; }
    }
}
