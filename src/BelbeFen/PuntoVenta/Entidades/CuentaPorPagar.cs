/*
 * Holds an account payable to a supplier, tied to the purchase it comes from, with its starting
 * amount, balance, currency, state and date. Both constructors create Proveedor; the DataRow one
 * fills only its Nombre, from NombreProveedor, so callers get the supplier's name through
 * Proveedor.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An account payable to a supplier.
    /// </summary>
    public class CuentaPorPagar
    {
        public string Estado { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public int? IdCompra { get; set; }
        public int? IdCuentaPorPagar { get; set; }
        /// <summary>
        /// IdProveedor stays on the account itself; the Proveedor object carries only the name.
        /// </summary>
        public int? IdProveedor { get; set; }
        public string Moneda { get; set; }
        public decimal? MontoInicial { get; set; }
        public string NumeroCompra { get; set; }
        public Proveedor Proveedor { get; set; }
        public decimal? Saldo { get; set; }

        public CuentaPorPagar()
        {
            Proveedor = new Proveedor();
        }

        public CuentaPorPagar(DataRow fila)
        {
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaRegistro = Columna.Leer<DateTime?>(fila, "FechaRegistro");
            IdCompra = Columna.Leer<int?>(fila, "IdCompra");
            IdCuentaPorPagar = Columna.Leer<int?>(fila, "IdCuentaPorPagar");
            IdProveedor = Columna.Leer<int?>(fila, "IdProveedor");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            MontoInicial = Columna.Leer<decimal?>(fila, "MontoInicial");
            NumeroCompra = Columna.Leer<string>(fila, "NumeroCompra");
            Proveedor = new Proveedor { Nombre = Columna.Leer<string>(fila, "NombreProveedor") };
            Saldo = Columna.Leer<decimal?>(fila, "Saldo");
        }
    }
}
