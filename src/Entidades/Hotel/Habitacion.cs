/*
 * Holds a room's name, type, description, status, tax rate and tax-included price, read through
 * Columna.Leer.
 */
using System.Data;
using Comun;

namespace Entidades.Hotel
{
    /// <summary>
    /// A hotel room.
    /// </summary>
    public class Habitacion
    {
        public string Descripcion { get; set; }
        public bool Estado { get; set; }
        /// <summary>
        /// Only IdHabitacion is nullable. Estado reads false, and the percentage and price read 0,
        /// when their columns are missing or DBNull.
        /// </summary>
        public int? IdHabitacion { get; set; }
        public decimal ImpuestoPorcentaje { get; set; }
        public string Nombre { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// Only the tax-included price is held, with its percentage; no pre-tax price member exists
        /// here.
        /// </summary>
        public decimal PrecioConImpuesto { get; set; }
        public string Tipo { get; set; }

        public Habitacion()
        {
        }

        public Habitacion(DataRow fila)
        {
            Descripcion = Columna.Leer<string>(fila, "Descripcion");
            Estado = Columna.Leer<bool>(fila, "Estado");
            IdHabitacion = Columna.Leer<int?>(fila, "IdHabitacion");
            ImpuestoPorcentaje = Columna.Leer<decimal>(fila, "ImpuestoPorcentaje");
            Nombre = Columna.Leer<string>(fila, "Nombre");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            PrecioConImpuesto = Columna.Leer<decimal>(fila, "PrecioConImpuesto");
            Tipo = Columna.Leer<string>(fila, "Tipo");
        }
    }
}
