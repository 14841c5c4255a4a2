/*
 * Records how much of one collection went to one account receivable, with the balance before and
 * after, the interest, and the invoice number and currency of that account. Every id and amount is
 * nullable, so any of them can be left unset.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// The part of a collection applied to one account receivable.
    /// </summary>
    public class CobroCuentaPorCobrar
    {
        public int? IdCobro { get; set; }
        public int? IdCobroCuentaPorCobrar { get; set; }
        public int? IdCuentaPorCobrar { get; set; }
        public int? IdFactura { get; set; }
        public decimal? Interes { get; set; }
        public string Moneda { get; set; }
        public decimal? MontoCobrado { get; set; }
        public string NumeroFactura { get; set; }
        /// <summary>
        /// SaldoFinal and SaldoInicial are both read from the row. Nothing here checks that a
        /// starting balance of 100 with 40 collected leaves 60, so that relation rests on whatever
        /// stored the row.
        /// </summary>
        public decimal? SaldoFinal { get; set; }
        public decimal? SaldoInicial { get; set; }

        public CobroCuentaPorCobrar()
        {
        }

        public CobroCuentaPorCobrar(DataRow fila)
        {
            IdCobro = Columna.Leer<int?>(fila, "IdCobro");
            IdCobroCuentaPorCobrar = Columna.Leer<int?>(fila, "IdCobroCuentaPorCobrar");
            IdCuentaPorCobrar = Columna.Leer<int?>(fila, "IdCuentaPorCobrar");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            Interes = Columna.Leer<decimal?>(fila, "Interes");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            MontoCobrado = Columna.Leer<decimal?>(fila, "MontoCobrado");
            NumeroFactura = Columna.Leer<string>(fila, "NumeroFactura");
            SaldoFinal = Columna.Leer<decimal?>(fila, "SaldoFinal");
            SaldoInicial = Columna.Leer<decimal?>(fila, "SaldoInicial");
        }
    }
}
