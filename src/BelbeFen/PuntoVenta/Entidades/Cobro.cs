/*
 * Carries one collection: the register, customer and user it was taken under, its amount, its
 * change and its state. Both constructors set Cliente, so callers can read Cliente.Nombre without
 * first checking Cliente for null.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A collection (cobro) from a customer against accounts receivable.
    /// </summary>
    public class Cobro
    {
        public Cliente Cliente { get; set; }
        public string Estado { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public int IdCaja { get; set; }
        public int IdCliente { get; set; }
        public int IdCobro { get; set; }
        public string Login { get; set; }
        public decimal? Monto { get; set; }
        public decimal? Vuelto { get; set; }

        public Cobro()
        {
            Cliente = new Cliente();
        }

        public Cobro(DataRow fila)
        {
            // The customer's name comes from the row's NombreCliente column, and only the name is
            // filled; the customer id stays on the collection as IdCliente.
            Cliente = new Cliente { Nombre = Columna.Leer<string>(fila, "NombreCliente") };
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaRegistro = Columna.Leer<DateTime?>(fila, "FechaRegistro");
            IdCaja = Columna.Leer<int>(fila, "IdCaja");
            IdCliente = Columna.Leer<int>(fila, "IdCliente");
            IdCobro = Columna.Leer<int>(fila, "IdCobro");
            Login = Columna.Leer<string>(fila, "Login");
            Monto = Columna.Leer<decimal?>(fila, "Monto");
            Vuelto = Columna.Leer<decimal?>(fila, "Vuelto");
        }
    }
}
