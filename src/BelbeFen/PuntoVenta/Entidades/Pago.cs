/*
 * Holds one payment to a supplier against an account payable, with the register, login, amount,
 * change, state and date, plus a nested Proveedor. Both constructors leave Proveedor non-null,
 * though the row constructor fills only its name.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A payment to a supplier against accounts payable.
    /// </summary>
    public class Pago
    {
        public string Estado { get; set; }
        public DateTime FechaRegistro { get; set; }
        public int? IdCaja { get; set; }
        public int IdCuentaPorPagar { get; set; }
        public int? IdPago { get; set; }
        public int? IdProveedor { get; set; }
        public string Login { get; set; }
        public decimal Monto { get; set; }
        public Proveedor Proveedor { get; set; }
        public decimal Vuelto { get; set; }

        public Pago()
        {
            // The empty constructor creates a Proveedor, so callers can set its members straight
            // away without a null check.
            Proveedor = new Proveedor();
        }

        public Pago(DataRow fila)
        {
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            IdCaja = Columna.Leer<int?>(fila, "IdCaja");
            IdCuentaPorPagar = Columna.Leer<int>(fila, "IdCuentaPorPagar");
            IdPago = Columna.Leer<int?>(fila, "IdPago");
            IdProveedor = Columna.Leer<int?>(fila, "IdProveedor");
            Login = Columna.Leer<string>(fila, "Login");
            Monto = Columna.Leer<decimal>(fila, "Monto");
            // Only Nombre of the nested Proveedor comes from the row, through the
            // "NombreProveedor" column. IdProveedor is read into Pago itself and is not copied
            // into Proveedor.
            Proveedor = new Proveedor { Nombre = Columna.Leer<string>(fila, "NombreProveedor") };
            Vuelto = Columna.Leer<decimal>(fila, "Vuelto");
        }
    }
}
