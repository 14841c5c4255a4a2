/*
 * Holds a district with the ids of both its province and its canton, so code holding only a
 * district still knows both of its parents. The empty constructor serves as an insert or a probe;
 * the DataRow constructor copies a stored row.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// District (distrito) of a canton.
    /// </summary>
    public class Distrito
    {
        public int IdDistrito { get; set; }
        public int IdProvincia { get; set; }
        public int IdCanton { get; set; }
        public string Nombre { get; set; }

        public Distrito()
        {
        }

        public Distrito(DataRow fila)
        {
            IdDistrito = Columna.Leer<int>(fila, "IdDistrito");
            IdProvincia = Columna.Leer<int>(fila, "IdProvincia");
            IdCanton = Columna.Leer<int>(fila, "IdCanton");
            Nombre = Columna.Leer<string>(fila, "Nombre");
        }
    }
}
