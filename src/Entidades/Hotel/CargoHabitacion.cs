/*
 * Holds one item charge on a room of a reservation, with its quantity, unit prices, tax rate and
 * totals, each read from a DataRow through Columna.Leer.
 */
using System.Data;
using Comun;

namespace Entidades.Hotel
{
    /// <summary>
    /// A charge of an item to a room of a hotel reservation.
    /// </summary>
    public class CargoHabitacion
    {
        public decimal Cantidad { get; set; }
        /// <summary>
        /// IdCargoHabitacion and IdReservacionDetalle are nullable. An instance from the
        /// parameterless constructor, or one read from a row without these columns, therefore has
        /// null ids rather than 0.
        /// </summary>
        public int? IdCargoHabitacion { get; set; }
        public int IdItem { get; set; }
        public int? IdReservacionDetalle { get; set; }
        public decimal ImpuestoPorcentaje { get; set; }
        public string Observaciones { get; set; }
        public decimal PrecioConImpuesto { get; set; }
        public decimal PrecioSinImpuesto { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// SubTotal, TotalImpuestos and Total are read as stored, not computed from Cantidad, the
        /// prices and ImpuestoPorcentaje. A missing column reads 0.
        /// </summary>
        public decimal TotalImpuestos { get; set; }

        public CargoHabitacion()
        {
        }

        public CargoHabitacion(DataRow fila)
        {
            Cantidad = Columna.Leer<decimal>(fila, "Cantidad");
            IdCargoHabitacion = Columna.Leer<int?>(fila, "IdCargoHabitacion");
            IdItem = Columna.Leer<int>(fila, "IdItem");
            IdReservacionDetalle = Columna.Leer<int?>(fila, "IdReservacionDetalle");
            ImpuestoPorcentaje = Columna.Leer<decimal>(fila, "ImpuestoPorcentaje");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            PrecioConImpuesto = Columna.Leer<decimal>(fila, "PrecioConImpuesto");
            PrecioSinImpuesto = Columna.Leer<decimal>(fila, "PrecioSinImpuesto");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
        }
    }
}
