/*
 * Holds a reservation header with its client, status, date and optional invoice, read from a
 * DataRow through Columna.Leer.
 */
using System;
using System.Data;
using Comun;

namespace Entidades.Hotel
{
    /// <summary>
    /// A hotel reservation.
    /// </summary>
    public class Reservacion
    {
        public string Estado { get; set; }
        /// <summary>
        /// FechaReservacion is a non-nullable DateTime, so a missing or DBNull column reads
        /// DateTime.MinValue.
        /// </summary>
        public DateTime FechaReservacion { get; set; }
        public int IdCliente { get; set; }
        /// <summary>
        /// IdFactura and IdReservacion are nullable, so a row whose invoice column is DBNull reads
        /// null there, while IdCliente falls back to 0.
        /// </summary>
        public int? IdFactura { get; set; }
        public int? IdReservacion { get; set; }
        /// <summary>
        /// IdentificacionCliente and NombreCliente are filled only when the row carries those
        /// columns; otherwise they stay null.
        /// </summary>
        public string IdentificacionCliente { get; set; }
        public string NombreCliente { get; set; }
        public string Observaciones { get; set; }

        public Reservacion()
        {
        }

        public Reservacion(DataRow fila)
        {
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaReservacion = Columna.Leer<DateTime>(fila, "FechaReservacion");
            IdCliente = Columna.Leer<int>(fila, "IdCliente");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            IdReservacion = Columna.Leer<int?>(fila, "IdReservacion");
            IdentificacionCliente = Columna.Leer<string>(fila, "IdentificacionCliente");
            NombreCliente = Columna.Leer<string>(fila, "NombreCliente");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
        }
    }
}
