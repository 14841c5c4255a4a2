/*
 * Holds one cash movement record: the register, amount, reason, type and subtype, the user's login
 * and name, the state and the registration date, plus the document and the invoice id it relates
 * to. It is a plain carrier, filled by the setters or from a DataRow column by column.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// Cash put into or taken out of a cash register.
    /// </summary>
    public class MovimientoDinero
    {
        public string Documento { get; set; }
        public string Estado { get; set; }
        public DateTime FechaRegistro { get; set; }
        public int IdCaja { get; set; }
        /// <summary>
        /// IdCaja and IdFactura are plain int here, unlike the int? ids on Factura, so a movement
        /// with no invoice reads 0 after the empty constructor.
        /// </summary>
        public int IdFactura { get; set; }
        /// <summary>
        /// The property and the column share the spelling IdMovientoDinero, and the constructor
        /// reads that exact column name.
        /// </summary>
        public int IdMovientoDinero { get; set; }
        public string Login { get; set; }
        public decimal Monto { get; set; }
        public string Motivo { get; set; }
        public string NombreUsuario { get; set; }
        public string SubTipo { get; set; }
        public string TipoMovimientoDinero { get; set; }

        public MovimientoDinero()
        {
        }

        public MovimientoDinero(DataRow fila)
        {
            Documento = Columna.Leer<string>(fila, "Documento");
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            IdCaja = Columna.Leer<int>(fila, "IdCaja");
            IdFactura = Columna.Leer<int>(fila, "IdFactura");
            IdMovientoDinero = Columna.Leer<int>(fila, "IdMovientoDinero");
            Login = Columna.Leer<string>(fila, "Login");
            Monto = Columna.Leer<decimal>(fila, "Monto");
            Motivo = Columna.Leer<string>(fila, "Motivo");
            NombreUsuario = Columna.Leer<string>(fila, "NombreUsuario");
            SubTipo = Columna.Leer<string>(fila, "SubTipo");
            TipoMovimientoDinero = Columna.Leer<string>(fila, "TipoMovimientoDinero");
        }
    }
}
