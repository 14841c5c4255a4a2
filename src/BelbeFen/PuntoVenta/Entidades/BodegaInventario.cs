/*
 * Carries one item's stock figures in one warehouse, together with the item's codes, cost and
 * taxed price and the names of the item and the warehouse, so that one row joined across them can
 * be shown whole. An empty instance is built by hand; the DataRow constructor copies a query row,
 * reading each column under its member's name.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// The stock of one item in one warehouse: units on hand, reserved and returned.
    /// Every member may be null: in Consultar a null member matches every row.
    /// </summary>
    public class BodegaInventario
    {
        public decimal? CantidadMaxima { get; set; }
        public decimal? CantidadMinima { get; set; }
        public string Codigo { get; set; }
        public string CodigoBarras { get; set; }
        public decimal? Costo { get; set; }
        public decimal? Devueltas { get; set; }
        /// <summary>
        /// Existencias, Reservadas and Devueltas are separate counts; nothing in this class derives
        /// one from another.
        /// </summary>
        public decimal? Existencias { get; set; }
        public int? IdBodega { get; set; }
        public int? IdBodegaInventario { get; set; }
        public int? IdItem { get; set; }
        public string NombreBodega { get; set; }
        public string NombreItem { get; set; }
        public decimal? PrecioConImpuesto { get; set; }
        public decimal? Reservadas { get; set; }

        public BodegaInventario()
        {
        }

        /// <summary>
        /// Each column is read with the same nullable type its member declares, so changing a
        /// member's type means changing its type argument here as well.
        /// </summary>
        public BodegaInventario(DataRow fila)
        {
            CantidadMaxima = Columna.Leer<decimal?>(fila, "CantidadMaxima");
            CantidadMinima = Columna.Leer<decimal?>(fila, "CantidadMinima");
            Codigo = Columna.Leer<string>(fila, "Codigo");
            CodigoBarras = Columna.Leer<string>(fila, "CodigoBarras");
            Costo = Columna.Leer<decimal?>(fila, "Costo");
            Devueltas = Columna.Leer<decimal?>(fila, "Devueltas");
            Existencias = Columna.Leer<decimal?>(fila, "Existencias");
            IdBodega = Columna.Leer<int?>(fila, "IdBodega");
            IdBodegaInventario = Columna.Leer<int?>(fila, "IdBodegaInventario");
            IdItem = Columna.Leer<int?>(fila, "IdItem");
            NombreBodega = Columna.Leer<string>(fila, "NombreBodega");
            NombreItem = Columna.Leer<string>(fila, "NombreItem");
            PrecioConImpuesto = Columna.Leer<decimal?>(fila, "PrecioConImpuesto");
            Reservadas = Columna.Leer<decimal?>(fila, "Reservadas");
        }
    }
}
