/*
 * Holds one queued e-mail as a plain data carrier: the recipients, the text, the state, the ids of
 * the invoice, electronic voucher and issuer it belongs to, and the PDF bytes. It is either filled
 * property by property after the empty constructor or built in one step from a DataRow whose
 * columns carry the property names.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An e-mail waiting in the mail queue, with the voucher it sends.
    /// </summary>
    public class EnviarCorreo
    {
        public string CC { get; set; }
        public string Estado { get; set; }
        public int IdComprobanteElectronico { get; set; }
        public int IdEmisorFacturaElectronica { get; set; }
        public int IdEnviarCorreo { get; set; }
        public int IdFactura { get; set; }
        public byte[] PDF { get; set; }
        public string Para { get; set; }
        public string Texto { get; set; }

        public EnviarCorreo()
        {
        }

        /// <summary>
        /// Each column is read by name through Columna.Leer, with the property's own type as the
        /// type argument, so a column renamed in the query must be renamed here too.
        /// </summary>
        public EnviarCorreo(DataRow fila)
        {
            CC = Columna.Leer<string>(fila, "CC");
            Estado = Columna.Leer<string>(fila, "Estado");
            IdComprobanteElectronico = Columna.Leer<int>(fila, "IdComprobanteElectronico");
            IdEmisorFacturaElectronica = Columna.Leer<int>(fila, "IdEmisorFacturaElectronica");
            IdEnviarCorreo = Columna.Leer<int>(fila, "IdEnviarCorreo");
            IdFactura = Columna.Leer<int>(fila, "IdFactura");
            PDF = Columna.Leer<byte[]>(fila, "PDF");
            Para = Columna.Leer<string>(fila, "Para");
            Texto = Columna.Leer<string>(fila, "Texto");
        }
    }
}
