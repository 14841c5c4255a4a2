/*
 * Holds the part of one payment applied to one account payable, with every id and amount nullable.
 * The DataRow constructor fills each member through Columna.Leer, so a column that is missing from
 * the row or holds DBNull leaves that member null rather than zero. The parameterless constructor
 * leaves every member null.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// The part of a payment applied to one account payable.
    /// </summary>
    public class PagoCuentaPorPagar
    {
        public int? IdCompra { get; set; }
        public int? IdCuentaPorPagar { get; set; }
        public int? IdPago { get; set; }
        public int? IdPagoCuentaPorPagar { get; set; }
        public decimal? Interes { get; set; }
        public string Moneda { get; set; }
        public decimal? MontoPagado { get; set; }
        public string NumeroCompra { get; set; }
        /// <summary>
        /// SaldoInicial, MontoPagado, Interes and SaldoFinal are each read on their own, and
        /// nothing here checks that the amounts add up.
        /// </summary>
        public decimal? SaldoFinal { get; set; }
        public decimal? SaldoInicial { get; set; }

        public PagoCuentaPorPagar()
        {
        }

        public PagoCuentaPorPagar(DataRow fila)
        {
            IdCompra = Columna.Leer<int?>(fila, "IdCompra");
            IdCuentaPorPagar = Columna.Leer<int?>(fila, "IdCuentaPorPagar");
            IdPago = Columna.Leer<int?>(fila, "IdPago");
            IdPagoCuentaPorPagar = Columna.Leer<int?>(fila, "IdPagoCuentaPorPagar");
            Interes = Columna.Leer<decimal?>(fila, "Interes");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            MontoPagado = Columna.Leer<decimal?>(fila, "MontoPagado");
            NumeroCompra = Columna.Leer<string>(fila, "NumeroCompra");
            SaldoFinal = Columna.Leer<decimal?>(fila, "SaldoFinal");
            SaldoInicial = Columna.Leer<decimal?>(fila, "SaldoInicial");
        }
    }
}
