/*
 * Records one payment method used on an invoice: which method, the amount, and optional proof such
 * as a voucher, a cheque number or the last four card digits. IdFactura holds the id of its
 * invoice. Values come from the setters or from a DataRow read column by column.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A means of payment of an invoice.
    /// </summary>
    public class FacturaMedioPago
    {
        public string Comprobante { get; set; }
        public int IdFactura { get; set; }
        public int IdFacturaMedioPago { get; set; }
        /// <summary>
        /// Unlike the other ids here, IdMedioPago is a string, and it is read as a string from the
        /// row.
        /// </summary>
        public string IdMedioPago { get; set; }
        public decimal Monto { get; set; }
        public string NumeroCheque { get; set; }
        public string Ultimos4Digitos { get; set; }

        public FacturaMedioPago()
        {
        }

        public FacturaMedioPago(DataRow fila)
        {
            Comprobante = Columna.Leer<string>(fila, "Comprobante");
            IdFactura = Columna.Leer<int>(fila, "IdFactura");
            IdFacturaMedioPago = Columna.Leer<int>(fila, "IdFacturaMedioPago");
            IdMedioPago = Columna.Leer<string>(fila, "IdMedioPago");
            Monto = Columna.Leer<decimal>(fila, "Monto");
            NumeroCheque = Columna.Leer<string>(fila, "NumeroCheque");
            Ultimos4Digitos = Columna.Leer<string>(fila, "Ultimos4Digitos");
        }
    }
}
