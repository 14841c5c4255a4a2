/*
 * Holds a location of restaurant tables with its description, state, floor id and own id, built
 * empty or copied from a DataRow by column name. Every id and the state are nullable and may be
 * without a value.
 */
using System.Data;
using Comun;

namespace Entidades.Restaurante
{
    /// <summary>
    /// A location of restaurant tables.
    /// </summary>
    public class UbicacionMesa
    {
        public string Descripcion { get; set; }
        public bool? Estado { get; set; }
        public int? IdPiso { get; set; }
        public int? IdUbicacionMesa { get; set; }

        public UbicacionMesa()
        {
        }

        public UbicacionMesa(DataRow fila)
        {
            Descripcion = Columna.Leer<string>(fila, "Descripcion");
            Estado = Columna.Leer<bool?>(fila, "Estado");
            IdPiso = Columna.Leer<int?>(fila, "IdPiso");
            IdUbicacionMesa = Columna.Leer<int?>(fila, "IdUbicacionMesa");
        }
    }
}
