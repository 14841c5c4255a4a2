/*
 * Holds one audit log entry: action, class, object name, optional object id, observations, user
 * and time. It is built empty or copied from a DataRow by column name.
 */
using System;
using System.Data;
using Comun;

namespace Entidades.Sistema
{
    /// <summary>
    /// An entry of the audit log: who did what to which object, and when.
    /// </summary>
    public class Bitacora
    {
        public string Accion { get; set; }
        public string Clase { get; set; }
        public DateTime Fecha { get; set; }
        public int IdBitacora { get; set; }
        public int? IdObjeto { get; set; }
        public string Objeto { get; set; }
        public string Observaciones { get; set; }
        public string Usuario { get; set; }

        public Bitacora()
        {
        }

        public Bitacora(DataRow fila)
        {
            Accion = Columna.Leer<string>(fila, "Accion");
            Clase = Columna.Leer<string>(fila, "Clase");
            // Fecha is a plain DateTime, not nullable. If the row was filled by ExecuteDataSet, a
            // date-only column already arrives as a DateTime at midnight.
            Fecha = Columna.Leer<DateTime>(fila, "Fecha");
            IdBitacora = Columna.Leer<int>(fila, "IdBitacora");
            IdObjeto = Columna.Leer<int?>(fila, "IdObjeto");
            Objeto = Columna.Leer<string>(fila, "Objeto");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            Usuario = Columna.Leer<string>(fila, "Usuario");
        }
    }
}
