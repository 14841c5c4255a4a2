/*
 * Holds a supplier row with its identification, contact details, address ids and status, each read
 * from a DataRow through Columna.Leer.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A supplier (proveedor).
    /// </summary>
    public class Proveedor
    {
        public string CorreoElectronico { get; set; }
        /// <summary>
        /// Estado is bool?, so a missing or DBNull column leaves it null rather than false, and a
        /// bit value of 1 that comes back as a number converts to true.
        /// </summary>
        public bool? Estado { get; set; }
        /// <summary>
        /// The canton, district and province ids are plain ints, so a row without them reads each
        /// one as 0.
        /// </summary>
        public int IdCanton { get; set; }
        public int IdDistrito { get; set; }
        /// <summary>
        /// IdProveedor is nullable, so it stays null on an instance made with the parameterless
        /// constructor or from a row without this column.
        /// </summary>
        public int? IdProveedor { get; set; }
        public int IdProvincia { get; set; }
        public string Identificacion { get; set; }
        public string Nombre { get; set; }
        public string Observaciones { get; set; }
        public string OtrasSennas { get; set; }
        public string Telefono { get; set; }
        public string TipoIdentificacion { get; set; }

        public Proveedor()
        {
        }

        public Proveedor(DataRow fila)
        {
            CorreoElectronico = Columna.Leer<string>(fila, "CorreoElectronico");
            Estado = Columna.Leer<bool?>(fila, "Estado");
            IdCanton = Columna.Leer<int>(fila, "IdCanton");
            IdDistrito = Columna.Leer<int>(fila, "IdDistrito");
            IdProveedor = Columna.Leer<int?>(fila, "IdProveedor");
            IdProvincia = Columna.Leer<int>(fila, "IdProvincia");
            Identificacion = Columna.Leer<string>(fila, "Identificacion");
            Nombre = Columna.Leer<string>(fila, "Nombre");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            OtrasSennas = Columna.Leer<string>(fila, "OtrasSennas");
            Telefono = Columna.Leer<string>(fila, "Telefono");
            TipoIdentificacion = Columna.Leer<string>(fila, "TipoIdentificacion");
        }
    }
}
