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
        public decimal? Devueltas { get; set; }
        public decimal? Existencias { get; set; }
        public int? IdBodega { get; set; }
        public int? IdBodegaInventario { get; set; }
        public int? IdItem { get; set; }
        public decimal? Reservadas { get; set; }

        public BodegaInventario()
        {
        }

        public BodegaInventario(DataRow fila)
        {
            Devueltas = Columna.Leer<decimal?>(fila, "Devueltas");
            Existencias = Columna.Leer<decimal?>(fila, "Existencias");
            IdBodega = Columna.Leer<int?>(fila, "IdBodega");
            IdBodegaInventario = Columna.Leer<int?>(fila, "IdBodegaInventario");
            IdItem = Columna.Leer<int?>(fila, "IdItem");
            Reservadas = Columna.Leer<decimal?>(fila, "Reservadas");
        }
    }
}
