/*
 * Holds the data of a physical count that TomaFisicaDetallePage deserializes from the server's
 * JSON; every property is plainly settable, so fields missing from the JSON keep their defaults.
 */
using System;

namespace Appinventario.Models
{
    public class TomaFisica
    {
        public string NumeroPagina { get; set; }
        public DateTime Fecha { get; set; }
        public string Observacion { get; set; }
        public string Referencia { get; set; }
        public int Cantidad { get; set; }
        public string Usuario { get; set; }
        public int Status { get; set; }
        public string CodigoBarra { get; set; }
        public string Prenda { get; set; }
        public string Id { get; set; }
        public string Text { get; set; }
        public string Nombre { get; set; }
    }
}
