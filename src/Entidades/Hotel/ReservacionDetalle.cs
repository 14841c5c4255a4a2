/*
 * Holds one room on a reservation, with the stay dates, tax rate and tax-included price, read from
 * a DataRow through Columna.Leer.
 */
using System;
using System.Data;
using Comun;

namespace Entidades.Hotel
{
    /// <summary>
    /// A room of a hotel reservation.
    /// </summary>
    public class ReservacionDetalle
    {
        /// <summary>
        /// FechaIngreso and FechaSalida are read on their own, and nothing here checks their order.
        /// A missing column reads DateTime.MinValue.
        /// </summary>
        public DateTime FechaIngreso { get; set; }
        public DateTime FechaSalida { get; set; }
        public int IdHabitacion { get; set; }
        /// <summary>
        /// The reservation id and the detail id are nullable and read null when absent, while
        /// IdHabitacion, an int, reads 0.
        /// </summary>
        public int? IdReservacion { get; set; }
        public int? IdReservacionDetalle { get; set; }
        public decimal ImpuestoPorcentaje { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// PrecioConImpuesto is decimal, so a floating-point column value is converted with the
        /// invariant culture rather than cast.
        /// </summary>
        public decimal PrecioConImpuesto { get; set; }

        public ReservacionDetalle()
        {
        }

        public ReservacionDetalle(DataRow fila)
        {
            FechaIngreso = Columna.Leer<DateTime>(fila, "FechaIngreso");
            FechaSalida = Columna.Leer<DateTime>(fila, "FechaSalida");
            IdHabitacion = Columna.Leer<int>(fila, "IdHabitacion");
            IdReservacion = Columna.Leer<int?>(fila, "IdReservacion");
            IdReservacionDetalle = Columna.Leer<int?>(fila, "IdReservacionDetalle");
            ImpuestoPorcentaje = Columna.Leer<decimal>(fila, "ImpuestoPorcentaje");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            PrecioConImpuesto = Columna.Leer<decimal>(fila, "PrecioConImpuesto");
        }
    }
}
