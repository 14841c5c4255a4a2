/*
 * Holds one line of a kitchen order as four int ids and a line number, built empty or copied from
 * a DataRow by column name. IdFactura is an int here, while Orden keeps its IdFactura as a string.
 */
using System.Data;
using Comun;

namespace Entidades.Ventas
{
    /// <summary>
    /// A line of a kitchen order.
    /// </summary>
    public class OrdenItem
    {
        public int IdFactura { get; set; }
        public int IdItem { get; set; }
        public int IdOrden { get; set; }
        public int IdOrdenItem { get; set; }
        public int NumeroLinea { get; set; }

        public OrdenItem()
        {
        }

        public OrdenItem(DataRow fila)
        {
            IdFactura = Columna.Leer<int>(fila, "IdFactura");
            IdItem = Columna.Leer<int>(fila, "IdItem");
            IdOrden = Columna.Leer<int>(fila, "IdOrden");
            IdOrdenItem = Columna.Leer<int>(fila, "IdOrdenItem");
            NumeroLinea = Columna.Leer<int>(fila, "NumeroLinea");
        }
    }
}
