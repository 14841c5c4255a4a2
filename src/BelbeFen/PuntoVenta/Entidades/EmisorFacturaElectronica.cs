/*
 * Holds the data of an issuer of electronic invoices: identification and its type, trade and owner
 * names, contact details, address as province, canton and district ids, activity code, flags for
 * issuing and for production sending, and the ATV user, password, pin and key bytes with the key's
 * name. The DataRow constructor copies one column per member. CrearEntidadApp builds on that
 * constructor for rows whose Telefono column holds the app's phone.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An issuer of electronic invoices: its identification, tax authority credentials and address.
    /// </summary>
    public class EmisorFacturaElectronica
    {
        public string Celular { get; set; }
        public string CodigoActividad { get; set; }
        public string Contrasenna { get; set; }
        public string CorreoElectronico { get; set; }
        public bool EmiteComprobanteElectronico { get; set; }
        public bool EnviaProduccion { get; set; }
        public int IdCanton { get; set; }
        public int IdDistrito { get; set; }
        public int IdEmisorFacturaElectronica { get; set; }
        public int IdProvincia { get; set; }
        public string Identificacion { get; set; }
        /// <summary>
        /// The key is kept as raw bytes read as byte[]; NombreLlaveCriptograficaATV is a separate
        /// string stored beside it.
        /// </summary>
        public byte[] LlaveCriptograficaATV { get; set; }
        public string NombreComercial { get; set; }
        public string NombreDuenno { get; set; }
        public string NombreLlaveCriptograficaATV { get; set; }
        public string OtrasSennas { get; set; }
        public string Pin { get; set; }
        public bool RegimenSimplificado { get; set; }
        /// <summary>
        /// Telefono and TelefonoApp are ints, so a number with a leading zero or separators cannot
        /// be kept as written, and an empty issuer holds 0 in both.
        /// </summary>
        public int Telefono { get; set; }
        public int TelefonoApp { get; set; }
        public string TipoIdentificacion { get; set; }
        public string UsuarioATV { get; set; }
        public string Web { get; set; }

        public EmisorFacturaElectronica()
        {
        }

        /// <summary>
        /// Reads every member, the credentials and key bytes included, from columns of the same
        /// names.
        /// </summary>
        public EmisorFacturaElectronica(DataRow fila)
        {
            Celular = Columna.Leer<string>(fila, "Celular");
            CodigoActividad = Columna.Leer<string>(fila, "CodigoActividad");
            Contrasenna = Columna.Leer<string>(fila, "Contrasenna");
            CorreoElectronico = Columna.Leer<string>(fila, "CorreoElectronico");
            EmiteComprobanteElectronico = Columna.Leer<bool>(fila, "EmiteComprobanteElectronico");
            EnviaProduccion = Columna.Leer<bool>(fila, "EnviaProduccion");
            IdCanton = Columna.Leer<int>(fila, "IdCanton");
            IdDistrito = Columna.Leer<int>(fila, "IdDistrito");
            IdEmisorFacturaElectronica = Columna.Leer<int>(fila, "IdEmisorFacturaElectronica");
            IdProvincia = Columna.Leer<int>(fila, "IdProvincia");
            Identificacion = Columna.Leer<string>(fila, "Identificacion");
            LlaveCriptograficaATV = Columna.Leer<byte[]>(fila, "LlaveCriptograficaATV");
            NombreComercial = Columna.Leer<string>(fila, "NombreComercial");
            NombreDuenno = Columna.Leer<string>(fila, "NombreDuenno");
            NombreLlaveCriptograficaATV = Columna.Leer<string>(fila, "NombreLlaveCriptograficaATV");
            OtrasSennas = Columna.Leer<string>(fila, "OtrasSennas");
            Pin = Columna.Leer<string>(fila, "Pin");
            RegimenSimplificado = Columna.Leer<bool>(fila, "RegimenSimplificado");
            Telefono = Columna.Leer<int>(fila, "Telefono");
            TelefonoApp = Columna.Leer<int>(fila, "TelefonoApp");
            TipoIdentificacion = Columna.Leer<string>(fila, "TipoIdentificacion");
            UsuarioATV = Columna.Leer<string>(fila, "UsuarioATV");
            Web = Columna.Leer<string>(fila, "Web");
        }

        /// <summary>
        /// The issuer from a row of the CE Mobile table EmisorComprobanteElectronico, which holds
        /// NombreDuenno, EmiteComprobanteElectronico and EnviaProduccion but no Celular, Web or
        /// RegimenSimplificado. Its Telefono is the app's phone: it fills TelefonoApp too, the
        /// member EmisorAccesoDatos.Modificar sends back as Telefono.
        /// </summary>
        public EmisorFacturaElectronica CrearEntidadApp(DataRow fila)
        {
            // Builds a new issuer from the row. The instance this method is called on is neither
            // read nor changed, so any EmisorFacturaElectronica, even an empty one, can serve as
            // the receiver.
            EmisorFacturaElectronica emisor = new EmisorFacturaElectronica(fila);
            // Runs after the constructor so it overrides whatever the constructor read into
            // TelefonoApp, leaving both phone members with the row's Telefono.
            emisor.TelefonoApp = Columna.Leer<int>(fila, "Telefono");
            return emisor;
        }
    }
}
