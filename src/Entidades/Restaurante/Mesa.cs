/*
 * Holds a restaurant table with its identifiers, name, number, state, type, and its drawing
 * position and rotation. It is built empty or copied from a DataRow by column name.
 */
using System.Data;
using Comun;

namespace Entidades.Restaurante
{
    /// <summary>
    /// A restaurant table.
    /// </summary>
    public class Mesa
    {
        public string Estado { get; set; }
        /// <summary>
        /// The three ids are nullable, so a table object can exist without its own id, a floor or a
        /// location, and code comparing them must handle null.
        /// </summary>
        public int? IdMesa { get; set; }
        public int? IdPiso { get; set; }
        public int? IdUbicacion { get; set; }
        public string Nombre { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// Position and rotation are plain ints read straight from the row; no range is applied
        /// here.
        /// </summary>
        public int PosicionX { get; set; }
        public int PosicionY { get; set; }
        public int Rotacion { get; set; }
        public string TipoMesa { get; set; }

        public Mesa()
        {
        }

        public Mesa(DataRow fila)
        {
            Estado = Columna.Leer<string>(fila, "Estado");
            IdMesa = Columna.Leer<int?>(fila, "IdMesa");
            IdPiso = Columna.Leer<int?>(fila, "IdPiso");
            IdUbicacion = Columna.Leer<int?>(fila, "IdUbicacion");
            Nombre = Columna.Leer<string>(fila, "Nombre");
            Numero = Columna.Leer<string>(fila, "Numero");
            PosicionX = Columna.Leer<int>(fila, "PosicionX");
            PosicionY = Columna.Leer<int>(fila, "PosicionY");
            Rotacion = Columna.Leer<int>(fila, "Rotacion");
            TipoMesa = Columna.Leer<string>(fila, "TipoMesa");
        }
    }
}
