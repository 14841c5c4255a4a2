/*
 * Holds a province id and name read from a DataRow through Columna.Leer, which gives 0 for a
 * missing or DBNull id and null for a missing or DBNull name.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// Province (provincia) of Costa Rica.
    /// </summary>
    public class Provincia
    {
        public int IdProvincia { get; set; }
        public string Nombre { get; set; }

        public Provincia()
        {
        }

        public Provincia(DataRow fila)
        {
            IdProvincia = Columna.Leer<int>(fila, "IdProvincia");
            Nombre = Columna.Leer<string>(fila, "Nombre");
        }
    }
}
