/*
 * Describes one payment applied to a purchase: the method code, the amount and the proof (a
 * voucher, a cheque number or the last four card digits), linked by IdCompra. Unlike
 * CobroMedioPago it has no payment date, and its Monto is a plain decimal, so an empty instance
 * holds 0.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A means of payment of a purchase.
    /// </summary>
    public class CompraMedioPago
    {
        public string Comprobante { get; set; }
        public int IdCompra { get; set; }
        public int IdCompraMedioPago { get; set; }
        public string IdMedioPago { get; set; }
        public decimal Monto { get; set; }
        public string NumeroCheque { get; set; }
        public string Ultimos4Digitos { get; set; }

        public CompraMedioPago()
        {
        }

        public CompraMedioPago(DataRow fila)
        {
            Comprobante = Columna.Leer<string>(fila, "Comprobante");
            IdCompra = Columna.Leer<int>(fila, "IdCompra");
            IdCompraMedioPago = Columna.Leer<int>(fila, "IdCompraMedioPago");
            IdMedioPago = Columna.Leer<string>(fila, "IdMedioPago");
            Monto = Columna.Leer<decimal>(fila, "Monto");
            NumeroCheque = Columna.Leer<string>(fila, "NumeroCheque");
            Ultimos4Digitos = Columna.Leer<string>(fila, "Ultimos4Digitos");
        }
    }
}
