using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A message of the tax authority about an electronic voucher. Its ids and dates are nullable:
    /// a probe with every field null matches every message.
    /// </summary>
    public class ComprobanteElectronicoMensaje
    {
        public string Estado { get; set; }
        public DateTime? FechaMensaje { get; set; }
        public DateTime? FechaRegistro { get; set; }
        public int? IdComprobanteElectronico { get; set; }
        public int? IdComprobanteElectronicoMensaje { get; set; }
        public string RespuestaXML { get; set; }
        public string RespuestaXMLBase64 { get; set; }

        public ComprobanteElectronicoMensaje()
        {
        }

        public ComprobanteElectronicoMensaje(DataRow fila)
        {
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaMensaje = Columna.Leer<DateTime?>(fila, "FechaMensaje");
            FechaRegistro = Columna.Leer<DateTime?>(fila, "FechaRegistro");
            IdComprobanteElectronico = Columna.Leer<int?>(fila, "IdComprobanteElectronico");
            IdComprobanteElectronicoMensaje = Columna.Leer<int?>(fila, "IdComprobanteElectronicoMensaje");
            RespuestaXML = Columna.Leer<string>(fila, "RespuestaXML");
            RespuestaXMLBase64 = Columna.Leer<string>(fila, "RespuestaXMLBase64");
        }
    }
}
