/*
 * An article with its name and its Existencia quantity as a decimal.
 */
namespace Appinventario.Models
{
    public class Articulo
    {
        public string Nombre { get; set; }
        public decimal Existencia { get; set; }
    }
}
