/*
 * Describes one way a collection was paid: the method code, amount and date, and the proof, which
 * is a voucher, a cheque number or the last four card digits. IdCobro links it to its collection.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A means of payment of a collection.
    /// </summary>
    public class CobroMedioPago
    {
        public string Comprobante { get; set; }
        public DateTime? FechaPago { get; set; }
        public int IdCobro { get; set; }
        public int IdCobroMedioPago { get; set; }
        /// <summary>
        /// The payment method id is a string code, unlike the int ids beside it.
        /// </summary>
        public string IdMedioPago { get; set; }
        public decimal? Monto { get; set; }
        public string NumeroCheque { get; set; }
        /// <summary>
        /// Kept as a string, so digits such as 0042 keep their leading zeros.
        /// </summary>
        public string Ultimos4Digitos { get; set; }

        public CobroMedioPago()
        {
        }

        public CobroMedioPago(DataRow fila)
        {
            Comprobante = Columna.Leer<string>(fila, "Comprobante");
            FechaPago = Columna.Leer<DateTime?>(fila, "FechaPago");
            IdCobro = Columna.Leer<int>(fila, "IdCobro");
            IdCobroMedioPago = Columna.Leer<int>(fila, "IdCobroMedioPago");
            IdMedioPago = Columna.Leer<string>(fila, "IdMedioPago");
            Monto = Columna.Leer<decimal?>(fila, "Monto");
            NumeroCheque = Columna.Leer<string>(fila, "NumeroCheque");
            Ultimos4Digitos = Columna.Leer<string>(fila, "Ultimos4Digitos");
        }
    }
}
