using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An electronic voucher (comprobante electrónico) sent to the tax authority, with its XML.
    /// </summary>
    public class ComprobanteElectronico
    {
        public string Clave { get; set; }
        public string Estado { get; set; }
        public DateTime Fecha { get; set; }
        public int IdComprobanteElectronico { get; set; }
        public int IdEmisorCE { get; set; }
        public string IdEmitio { get; set; }
        public string NombreProveedor { get; set; }
        public string NumeroConsecutivo { get; set; }
        public string TipoComprobante { get; set; }
        public string XML { get; set; }

        public ComprobanteElectronico()
        {
        }

        public ComprobanteElectronico(DataRow fila)
        {
            Clave = Columna.Leer<string>(fila, "Clave");
            Estado = Columna.Leer<string>(fila, "Estado");
            Fecha = Columna.Leer<DateTime>(fila, "Fecha");
            IdComprobanteElectronico = Columna.Leer<int>(fila, "IdComprobanteElectronico");
            IdEmisorCE = Columna.Leer<int>(fila, "IdEmisorCE");
            IdEmitio = Columna.Leer<string>(fila, "IdEmitio");
            NombreProveedor = Columna.Leer<string>(fila, "NombreProveedor");
            NumeroConsecutivo = Columna.Leer<string>(fila, "NumeroConsecutivo");
            TipoComprobante = Columna.Leer<string>(fila, "TipoComprobante");
            XML = Columna.Leer<string>(fila, "XML");
        }
    }
}
