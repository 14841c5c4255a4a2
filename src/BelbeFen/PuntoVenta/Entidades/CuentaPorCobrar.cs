/*
 * Holds a customer's account receivable: the invoice it comes from, its starting amount and
 * current balance in one currency, its due days, state and date. Both constructors create Cliente,
 * and the DataRow one fills only its name, from NombreCliente, so callers can read Cliente.Nombre
 * without checking Cliente for null.
 */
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
        public int? DiasVencimiento { get; set; }
        public string Estado { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public int? IdCliente { get; set; }
        /// <summary>
        /// IdClienteAsociacion is the only id here that is not nullable, so an empty instance holds
        /// 0 for it.
        /// </summary>
        public int IdClienteAsociacion { get; set; }
        public int? IdCuentaPorCobrar { get; set; }
        public int? IdFactura { get; set; }
        public string Moneda { get; set; }
        public decimal? MontoInicial { get; set; }
        public string NumeroFactura { get; set; }
        /// <summary>
        /// Saldo is read from the row, not computed from MontoInicial.
        /// </summary>
        public decimal? Saldo { get; set; }

        public CuentaPorCobrar()
        {
            Cliente = new Cliente();
        }

        public CuentaPorCobrar(DataRow fila)
        {
            Cliente = new Cliente { Nombre = Columna.Leer<string>(fila, "NombreCliente") };
            DiasVencimiento = Columna.Leer<int?>(fila, "DiasVencimiento");
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaRegistro = Columna.Leer<DateTime?>(fila, "FechaRegistro");
            IdCliente = Columna.Leer<int?>(fila, "IdCliente");
            IdClienteAsociacion = Columna.Leer<int>(fila, "IdClienteAsociacion");
            IdCuentaPorCobrar = Columna.Leer<int?>(fila, "IdCuentaPorCobrar");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            MontoInicial = Columna.Leer<decimal?>(fila, "MontoInicial");
            NumeroFactura = Columna.Leer<string>(fila, "NumeroFactura");
            Saldo = Columna.Leer<decimal?>(fila, "Saldo");
        }
    }
}
