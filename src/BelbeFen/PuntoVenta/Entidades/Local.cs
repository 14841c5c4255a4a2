/*
 * Holds the settings of one business premises: name, address, phone, logo bytes, invoicing
 * options, and two separate sets of mail server settings. One set is Host, Puerto, EnableSsl,
 * CuentaCorreo and Credenciales. The other is the same five with the BajarCE suffix, each read
 * from its own column, so the two sets can point to different servers or accounts. Values come
 * from the setters or from a DataRow read column by column.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// The premises (local) of the business, with its mail settings.
    /// </summary>
    public class Local
    {
        public string CorreoElectronico { get; set; }
        /// <summary>
        /// This is held as a plain string, exactly as it is read from the row, and nothing in this
        /// class transforms it.
        /// </summary>
        public string Credenciales { get; set; }
        public string CredencialesBajarCE { get; set; }
        public string CuentaCorreo { get; set; }
        public string CuentaCorreoBajarCE { get; set; }
        public string Direccion { get; set; }
        public bool EmiteFacturaElectronica { get; set; }
        public bool EnableSsl { get; set; }
        public bool EnableSslBajarCE { get; set; }
        public string Host { get; set; }
        public string HostBajarCE { get; set; }
        public int IdLocal { get; set; }
        public byte[] Logo { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// Puerto and PuertoBajarCE are plain int, so they read 0 after the empty constructor until
        /// they are set.
        /// </summary>
        public int Puerto { get; set; }
        public int PuertoBajarCE { get; set; }
        public string Telefono { get; set; }
        public string TipoFacturacion { get; set; }

        public Local()
        {
        }

        public Local(DataRow fila)
        {
            CorreoElectronico = Columna.Leer<string>(fila, "CorreoElectronico");
            Credenciales = Columna.Leer<string>(fila, "Credenciales");
            CredencialesBajarCE = Columna.Leer<string>(fila, "CredencialesBajarCE");
            CuentaCorreo = Columna.Leer<string>(fila, "CuentaCorreo");
            CuentaCorreoBajarCE = Columna.Leer<string>(fila, "CuentaCorreoBajarCE");
            Direccion = Columna.Leer<string>(fila, "Direccion");
            EmiteFacturaElectronica = Columna.Leer<bool>(fila, "EmiteFacturaElectronica");
            EnableSsl = Columna.Leer<bool>(fila, "EnableSsl");
            EnableSslBajarCE = Columna.Leer<bool>(fila, "EnableSslBajarCE");
            Host = Columna.Leer<string>(fila, "Host");
            HostBajarCE = Columna.Leer<string>(fila, "HostBajarCE");
            IdLocal = Columna.Leer<int>(fila, "IdLocal");
            Logo = Columna.Leer<byte[]>(fila, "Logo");
            Nombre = Columna.Leer<string>(fila, "Nombre");
            Puerto = Columna.Leer<int>(fila, "Puerto");
            PuertoBajarCE = Columna.Leer<int>(fila, "PuertoBajarCE");
            Telefono = Columna.Leer<string>(fila, "Telefono");
            TipoFacturacion = Columna.Leer<string>(fila, "TipoFacturacion");
        }
    }
}
