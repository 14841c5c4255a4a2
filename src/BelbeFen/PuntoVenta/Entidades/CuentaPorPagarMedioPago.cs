/*
 * Describes one payment made against an account payable: the method code, amount, date and proof,
 * linked by IdCuentaPorPagar. Unlike in CobroMedioPago, FechaPago and Monto are non-nullable here,
 * so an empty instance holds DateTime.MinValue and 0 until they are set.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A means of payment of an account payable.
    /// </summary>
    public class CuentaPorPagarMedioPago
    {
        public string Comprobante { get; set; }
        public DateTime FechaPago { get; set; }
        public int IdCuentaPorPagar { get; set; }
        public int IdCuentaPorPagarMedioPago { get; set; }
        public string IdMedioPago { get; set; }
        public decimal Monto { get; set; }
        public string NumeroCheque { get; set; }
        public string Ultimos4Digitos { get; set; }

        public CuentaPorPagarMedioPago()
        {
        }

        public CuentaPorPagarMedioPago(DataRow fila)
        {
            Comprobante = Columna.Leer<string>(fila, "Comprobante");
            // Read with the non-nullable DateTime type of its member.
            FechaPago = Columna.Leer<DateTime>(fila, "FechaPago");
            IdCuentaPorPagar = Columna.Leer<int>(fila, "IdCuentaPorPagar");
            IdCuentaPorPagarMedioPago = Columna.Leer<int>(fila, "IdCuentaPorPagarMedioPago");
            IdMedioPago = Columna.Leer<string>(fila, "IdMedioPago");
            Monto = Columna.Leer<decimal>(fila, "Monto");
            NumeroCheque = Columna.Leer<string>(fila, "NumeroCheque");
            Ultimos4Digitos = Columna.Leer<string>(fila, "Ultimos4Digitos");
        }
    }
}
