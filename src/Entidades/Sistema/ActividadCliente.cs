/*
 * Holds one economic activity of a customer: code, description, active and main flags, and the
 * customer's id. It is built empty or copied from a DataRow by column name. Principal is read as
 * given, and nothing here limits a customer to one main activity.
 */
using System.Data;
using Comun;

namespace Entidades.Sistema
{
    /// <summary>
    /// An economic activity of a customer.
    /// </summary>
    public class ActividadCliente
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public bool Estado { get; set; }
        public int IdCliente { get; set; }
        public bool Principal { get; set; }

        public ActividadCliente()
        {
        }

        public ActividadCliente(DataRow fila)
        {
            Codigo = Columna.Leer<string>(fila, "Codigo");
            Descripcion = Columna.Leer<string>(fila, "Descripcion");
            Estado = Columna.Leer<bool>(fila, "Estado");
            IdCliente = Columna.Leer<int>(fila, "IdCliente");
            Principal = Columna.Leer<bool>(fila, "Principal");
        }
    }
}
