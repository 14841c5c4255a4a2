/*
 * Holds one means of payment of a supplier payment. Unlike the account-payable part, its ids,
 * amount and date are non-nullable, so the DataRow constructor, through Columna.Leer, turns a
 * missing or DBNull column into 0, 0m or DateTime.MinValue, and a missing string into null.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A means of payment of a payment to a supplier.
    /// </summary>
    public class PagoMedioPago
    {
        public string Comprobante { get; set; }
        public DateTime FechaPago { get; set; }
        /// <summary>
        /// IdMedioPago is a string, so if the column holds a number Columna.Leer converts it to its
        /// invariant-culture text, and 3 arrives as "3".
        /// </summary>
        public string IdMedioPago { get; set; }
        public int IdPago { get; set; }
        public int IdPagoMedioPago { get; set; }
        public decimal Monto { get; set; }
        public string NumeroCheque { get; set; }
        public string Ultimos4Digitos { get; set; }

        public PagoMedioPago()
        {
        }

        public PagoMedioPago(DataRow fila)
        {
            Comprobante = Columna.Leer<string>(fila, "Comprobante");
            FechaPago = Columna.Leer<DateTime>(fila, "FechaPago");
            IdMedioPago = Columna.Leer<string>(fila, "IdMedioPago");
            IdPago = Columna.Leer<int>(fila, "IdPago");
            IdPagoMedioPago = Columna.Leer<int>(fila, "IdPagoMedioPago");
            Monto = Columna.Leer<decimal>(fila, "Monto");
            NumeroCheque = Columna.Leer<string>(fila, "NumeroCheque");
            Ultimos4Digitos = Columna.Leer<string>(fila, "Ultimos4Digitos");
        }
    }
}
