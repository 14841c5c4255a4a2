using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// The part of a payment applied to one account payable.
    /// </summary>
    public class PagoCuentaPorPagar
    {
        public int? IdCuentaPorPagar { get; set; }
        public int? IdPago { get; set; }
        public int? IdPagoCuentaPorPagar { get; set; }
        public decimal? Interes { get; set; }
        public decimal? MontoPagado { get; set; }
        public decimal? SaldoFinal { get; set; }
        public decimal? SaldoInicial { get; set; }

        public PagoCuentaPorPagar()
        {
        }

        public PagoCuentaPorPagar(DataRow fila)
        {
            IdCuentaPorPagar = Columna.Leer<int?>(fila, "IdCuentaPorPagar");
            IdPago = Columna.Leer<int?>(fila, "IdPago");
            IdPagoCuentaPorPagar = Columna.Leer<int?>(fila, "IdPagoCuentaPorPagar");
            Interes = Columna.Leer<decimal?>(fila, "Interes");
            MontoPagado = Columna.Leer<decimal?>(fila, "MontoPagado");
            SaldoFinal = Columna.Leer<decimal?>(fila, "SaldoFinal");
            SaldoInicial = Columna.Leer<decimal?>(fila, "SaldoInicial");
        }
    }
}
