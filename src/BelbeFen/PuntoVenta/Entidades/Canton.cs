/*
 * Holds a canton's id, the id of the province it belongs to and its name. The empty constructor
 * serves inserts and filters; the DataRow constructor rebuilds a stored row.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// Canton (cantón) of a province.
    /// </summary>
    public class Canton
    {
        public int IdCanton { get; set; }
        public int IdProvincia { get; set; }
        public string Nombre { get; set; }

        public Canton()
        {
        }

        public Canton(DataRow fila)
        {
            IdCanton = Columna.Leer<int>(fila, "IdCanton");
            IdProvincia = Columna.Leer<int>(fila, "IdProvincia");
            Nombre = Columna.Leer<string>(fila, "Nombre");
        }
    }
}
