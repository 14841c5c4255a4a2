using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An account receivable of a customer.
    /// </summary>
    public class CuentaPorCobrar
    {
        public Cliente Cliente { get; set; }
        public string Estado { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public int? IdCliente { get; set; }
        public int IdClienteAsociacion { get; set; }
        public int? IdCuentaPorCobrar { get; set; }
        public int? IdFactura { get; set; }
        public decimal? MontoInicial { get; set; }
        public decimal? Saldo { get; set; }

        public CuentaPorCobrar()
        {
            Cliente = new Cliente();
        }

        public CuentaPorCobrar(DataRow fila)
        {
            Cliente = new Cliente { Nombre = Columna.Leer<string>(fila, "NombreCliente") };
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaRegistro = Columna.Leer<DateTime?>(fila, "FechaRegistro");
            IdCliente = Columna.Leer<int?>(fila, "IdCliente");
            IdClienteAsociacion = Columna.Leer<int>(fila, "IdClienteAsociacion");
            IdCuentaPorCobrar = Columna.Leer<int?>(fila, "IdCuentaPorCobrar");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            MontoInicial = Columna.Leer<decimal?>(fila, "MontoInicial");
            Saldo = Columna.Leer<decimal?>(fila, "Saldo");
        }
    }
}
