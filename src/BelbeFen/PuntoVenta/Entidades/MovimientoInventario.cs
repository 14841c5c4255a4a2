/*
 * Holds one inventory movement, created empty or from a query row whose columns are each read by
 * name through Columna.Leer, so one constructor takes rows of different queries.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An inventory movement (in or out), with its reason. FechaRegistro may be null: in Consultar a
    /// null date matches every movement.
    /// </summary>
    public class MovimientoInventario
    {
        public DateTime? FechaRegistro { get; set; }
        public int IdMovimientoInventario { get; set; }
        public int IdProveedor { get; set; }
        public string Justificacion { get; set; }
        public string Login { get; set; }
        public string TipoMotivo { get; set; }
        public string TipoMovimiento { get; set; }

        public MovimientoInventario()
        {
        }

        public MovimientoInventario(DataRow fila)
        {
            FechaRegistro = Columna.Leer<DateTime?>(fila, "FechaRegistro");
            // Unlike the date, both ids are plain int: a row that lacks the column, or holds null
            // in it, gives 0 rather than null.
            IdMovimientoInventario = Columna.Leer<int>(fila, "IdMovimientoInventario");
            IdProveedor = Columna.Leer<int>(fila, "IdProveedor");
            // Text columns the row does not hold come back null.
            Justificacion = Columna.Leer<string>(fila, "Justificacion");
            Login = Columna.Leer<string>(fila, "Login");
            TipoMotivo = Columna.Leer<string>(fila, "TipoMotivo");
            TipoMovimiento = Columna.Leer<string>(fila, "TipoMovimiento");
        }
    }
}
