/*
 * Tests the hotel data access classes for rooms, reservations, reservation lines and room charges,
 * using ids in the 130xx range. Each class is checked through insert, modify, Consultar with a
 * filter entity, and delete by plain id. In Consultar, the fields set on the filter narrow the
 * result and null fields match every row. A reservation's customer is first created with
 * BaseDatos.Cliente, because listing reservations needs the customer row.
 */
using System;
using System.Linq;
using AccesoDatos.Hotel;
using Entidades.Hotel;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Rooms, reservations, their lines and the charges to them.
    /// </summary>
    public class HotelTests
    {
        /// <summary>
        /// A fixed date and time lets stored and read values be compared exactly. AddDays shifts it
        /// for the updates.
        /// </summary>
        private static readonly DateTime Fecha = new DateTime(2013, 3, 4, 14, 0, 0);

        [Fact]
        public void Habitacion_se_guarda_cambia_consulta_y_borra()
        {
            HabitacionAccesoDatos datos = new HabitacionAccesoDatos();
            Assert.Equal(1, datos.Insertar(new Habitacion { IdHabitacion = 13001, Nombre = "101", Estado = true }));
            // Estado is left unset on this second room.
            datos.Insertar(new Habitacion { IdHabitacion = 13002, Nombre = "102" });

            // 31640.50m checks that the price keeps its two decimal places.
            Assert.Equal(1, datos.Modificar(new Habitacion { IdHabitacion = 13002, Nombre = "102B", Tipo = "Doble", Estado = true, ImpuestoPorcentaje = 13m, PrecioConImpuesto = 31640.50m }));
            // Assert.Single checks that exactly one row comes back and returns it.
            Habitacion h = Assert.Single(datos.Consultar(new Habitacion { IdHabitacion = 13002 }));
            Assert.Equal(new object[] { "102B", "Doble", true, 13m, 31640.50m }, new object[] { h.Nombre, h.Tipo, h.Estado, h.ImpuestoPorcentaje, h.PrecioConImpuesto });
            // A null id lists every room.
            Assert.Equal(2, datos.Consultar(new Habitacion()).Count(x => x.IdHabitacion / 10 == 1300));

            // Room 13009 was never inserted, so Modificar reports 0 rows.
            Assert.Equal(0, datos.Modificar(new Habitacion { IdHabitacion = 13009 }));
            Assert.Equal(1, datos.Eliminar(13001));
        }

        [Fact]
        public void Reservacion_se_lista_solo_con_cliente()
        {
            BaseDatos.Cliente(13011, "Ana", "113011");
            ReservacionAccesoDatos datos = new ReservacionAccesoDatos();
            Assert.Equal(1, datos.Insertar(new Reservacion { IdReservacion = 13011, IdCliente = 13011, FechaReservacion = Fecha, Estado = "R" }));
            // Customer 13019 is never created, so this reservation cannot appear in the listings.
            datos.Insertar(new Reservacion { IdReservacion = 13012, IdCliente = 13019, FechaReservacion = Fecha });
            // IdFactura reads back null until a modification sets it.
            Assert.Null(datos.Consultar(new Reservacion { IdReservacion = 13011 })[0].IdFactura);

            // The date moves one day later and the reservation gets invoice 13011.
            Assert.Equal(1, datos.Modificar(new Reservacion { IdReservacion = 13011, IdCliente = 13011, FechaReservacion = Fecha.AddDays(1), Estado = "F", IdFactura = 13011 }));
            Reservacion r = Assert.Single(datos.Consultar(new Reservacion { IdReservacion = 13011 }));
            // NombreCliente and IdentificacionCliente come from the customer created for this
            // test.
            Assert.Equal(new object[] { Fecha.AddDays(1), "F", 13011, "Ana", "113011" },
                new object[] { r.FechaReservacion, r.Estado, r.IdFactura, r.NombreCliente, r.IdentificacionCliente });
            // The join on Cliente leaves out a reservation whose customer does not exist.
            Assert.Empty(datos.Consultar(new Reservacion { IdReservacion = 13012 }));
            // An empty filter lists reservations that include 13011.
            Assert.Contains(datos.Consultar(new Reservacion()), x => x.IdReservacion == 13011);

            Assert.Equal(1, datos.Eliminar(13011));
            // A second delete of the same id finds nothing and returns 0.
            Assert.Equal(0, datos.Eliminar(13011));
        }

        [Fact]
        public void ReservacionDetalle_se_consulta_por_reservacion()
        {
            ReservacionDetalleAccesoDatos datos = new ReservacionDetalleAccesoDatos();
            Assert.Equal(1, datos.Insertar(new ReservacionDetalle { IdReservacionDetalle = 13021, IdReservacion = 13021, FechaIngreso = Fecha, FechaSalida = Fecha }));
            datos.Insertar(new ReservacionDetalle { IdReservacionDetalle = 13022, IdReservacion = 13022, FechaIngreso = Fecha, FechaSalida = Fecha });

            // The line moves to the other reservation.
            Assert.Equal(1, datos.Modificar(new ReservacionDetalle { IdReservacionDetalle = 13022, IdReservacion = 13021, IdHabitacion = 13002, FechaIngreso = Fecha, FechaSalida = Fecha.AddDays(3), PrecioConImpuesto = 45200m }));
            // Both lines now belong to 13021. The ids are sorted because the result order is not
            // assumed, and .Value unwraps the nullable id.
            Assert.Equal(new[] { 13021, 13022 }, datos.Consultar(new ReservacionDetalle { IdReservacion = 13021 }).Select(d => d.IdReservacionDetalle.Value).OrderBy(i => i));
            // The two filters combine, so only the moved line matches.
            ReservacionDetalle d = Assert.Single(datos.Consultar(new ReservacionDetalle { IdReservacionDetalle = 13022, IdReservacion = 13021 }));
            Assert.Equal(new object[] { Fecha.AddDays(3), 13002, 45200m }, new object[] { d.FechaSalida, d.IdHabitacion, d.PrecioConImpuesto });

            // Reservation 13022 has no lines left after the move.
            Assert.Empty(datos.Consultar(new ReservacionDetalle { IdReservacion = 13022 }));
            Assert.Equal(1, datos.Eliminar(13022));
        }

        [Fact]
        public void CargoHabitacion_se_consulta_por_linea_de_reservacion()
        {
            CargoHabitacionAccesoDatos datos = new CargoHabitacionAccesoDatos();
            Assert.Equal(1, datos.Insertar(new CargoHabitacion { IdCargoHabitacion = 13031, IdReservacionDetalle = 13031, Cantidad = 2m, Total = 2260m, Observaciones = "Minibar" }));
            datos.Insertar(new CargoHabitacion { IdCargoHabitacion = 13032, IdReservacionDetalle = 13032, Total = 565m });

            Assert.Equal(1, datos.Modificar(new CargoHabitacion { IdCargoHabitacion = 13032, IdReservacionDetalle = 13031, IdItem = 13032, Total = 1695m }));
            Assert.Equal(3955m, datos.Consultar(new CargoHabitacion { IdReservacionDetalle = 13031 }).Sum(c => c.Total));
            CargoHabitacion c = Assert.Single(datos.Consultar(new CargoHabitacion { IdCargoHabitacion = 13031 }));
            Assert.Equal(new object[] { 2m, "Minibar" }, new object[] { c.Cantidad, c.Observaciones });
            // With an empty filter, both charges are listed, and each divides by 10 to 1303.
            Assert.Equal(2, datos.Consultar(new CargoHabitacion()).Count(x => x.IdCargoHabitacion / 10 == 1303));

            Assert.Equal(1, datos.Eliminar(13031));
            // The second delete returns 0 because the row is already gone.
            Assert.Equal(0, datos.Eliminar(13031));
        }
    }
}
