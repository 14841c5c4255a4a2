/*
 * Holds a warehouse's active flag, id and name. The empty constructor is for code that fills the
 * members itself; the other copies a query row, one column per member.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A warehouse (bodega).
    /// </summary>
    public class Bodega
    {
        public bool Estado { get; set; }
        public int IdBodega { get; set; }
        public string Nombre { get; set; }

        public Bodega()
        {
        }

        public Bodega(DataRow fila)
        {
            Estado = Columna.Leer<bool>(fila, "Estado");
            IdBodega = Columna.Leer<int>(fila, "IdBodega");
            Nombre = Columna.Leer<string>(fila, "Nombre");
        }
    }
}
