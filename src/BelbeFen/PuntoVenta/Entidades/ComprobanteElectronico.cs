using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An electronic voucher (comprobante electrónico) sent to the tax authority, with its XML.
    /// The id and Fecha are nullable: a null one is a filter that matches every row. The detailed
    /// searches add the total of the document it was issued for (TotalComprobante, null for other
    /// types) and, for a credit note, the invoice it refers to (IdFactura).
    /// </summary>
    public class ComprobanteElectronico
    {
        public string Auxiliar { get; set; }
        public string Clave { get; set; }
        public string Estado { get; set; }
        public DateTime? Fecha { get; set; }
        public int? IdComprobanteElectronico { get; set; }
        public int IdEmisorCE { get; set; }
        public string IdEmitio { get; set; }
        public int? IdFactura { get; set; }
        public string IdFileDropbox { get; set; }
        public string Nombre { get; set; }
        public string NombreProveedor { get; set; }
        public string NumeroConsecutivo { get; set; }
        public string TipoComprobante { get; set; }
        public decimal? TotalComprobante { get; set; }
        public string XML { get; set; }

        public ComprobanteElectronico()
        {
        }

        public ComprobanteElectronico(DataRow fila)
        {
            Auxiliar = Columna.Leer<string>(fila, "Auxiliar");
            Clave = Columna.Leer<string>(fila, "Clave");
            Estado = Columna.Leer<string>(fila, "Estado");
            Fecha = Columna.Leer<DateTime?>(fila, "Fecha");
            IdComprobanteElectronico = Columna.Leer<int?>(fila, "IdComprobanteElectronico");
            IdEmisorCE = Columna.Leer<int>(fila, "IdEmisorCE");
            IdEmitio = Columna.Leer<string>(fila, "IdEmitio");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            IdFileDropbox = Columna.Leer<string>(fila, "IdFileDropbox");
            Nombre = Columna.Leer<string>(fila, "Nombre");
            NombreProveedor = Columna.Leer<string>(fila, "NombreProveedor");
            NumeroConsecutivo = Columna.Leer<string>(fila, "NumeroConsecutivo");
            TipoComprobante = Columna.Leer<string>(fila, "TipoComprobante");
            TotalComprobante = Columna.Leer<decimal?>(fila, "TotalComprobante");
            XML = Columna.Leer<string>(fila, "XML");
        }
    }
}
