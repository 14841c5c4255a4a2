/*
 * Holds one line of an electronic voucher as plain settable properties, filled either one by one
 * after the parameterless constructor or all at once from a DataRow. The row constructor reads
 * each property from the column spelled like the property, through Columna.Leer with the
 * property's own type. Renaming a property or a query column therefore means changing the matching
 * string too. The exoneration details and the net tax fields use nullable types, so a line without
 * them can leave them without a value.
 */
using System;
using System.Data;
using Comun;

namespace Entidades.Mobile
{
    /// <summary>
    /// A line of an electronic voucher issued from the CE Mobile app.
    /// </summary>
    public class CEDetalle
    {
        public int NumeroLinea { get; set; }
        public int IdComprobanteElectronico { get; set; }
        public decimal Cantidad { get; set; }
        public decimal PrecioConImpuesto { get; set; }
        public decimal PrecioSinImpuesto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal ImpuestoPorcentaje { get; set; }
        public decimal TotalImpuestos { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Total { get; set; }
        public string Descripcion { get; set; }
        public string CABYS { get; set; }
        public bool Regalia { get; set; }
        public string TipoExoneracion { get; set; }
        public string ExoneracionNumero { get; set; }
        public string ExoneracionInstitucion { get; set; }
        public DateTime? ExoneracionFechaEmision { get; set; }
        public decimal? ExoneracionMonto { get; set; }
        public decimal? ExoneracionPorcentaje { get; set; }
        public string UnidadMedida { get; set; }
        public string TipoFacturaItem { get; set; }
        public string Observaciones { get; set; }
        public string TipoArticulo { get; set; }
        public string TarifaImpuesto { get; set; }
        public string CodigoImpuesto { get; set; }
        public decimal? ImpuestoNeto { get; set; }
        public decimal? ImpuestoPorcentajeNeto { get; set; }
        public string Codigo { get; set; }

        /// <summary>
        /// Leaves every number at zero, every flag false, and every string and nullable value null,
        /// for callers that fill the line property by property.
        /// </summary>
        public CEDetalle()
        {
        }

        /// <summary>
        /// Fills every property from the row column of the same name. The names are plain strings,
        /// so the compiler does not check them against the query.
        /// </summary>
        public CEDetalle(DataRow fila)
        {
            NumeroLinea = Columna.Leer<int>(fila, "NumeroLinea");
            IdComprobanteElectronico = Columna.Leer<int>(fila, "IdComprobanteElectronico");
            Cantidad = Columna.Leer<decimal>(fila, "Cantidad");
            PrecioConImpuesto = Columna.Leer<decimal>(fila, "PrecioConImpuesto");
            PrecioSinImpuesto = Columna.Leer<decimal>(fila, "PrecioSinImpuesto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            ImpuestoPorcentaje = Columna.Leer<decimal>(fila, "ImpuestoPorcentaje");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            Total = Columna.Leer<decimal>(fila, "Total");
            Descripcion = Columna.Leer<string>(fila, "Descripcion");
            CABYS = Columna.Leer<string>(fila, "CABYS");
            Regalia = Columna.Leer<bool>(fila, "Regalia");
            TipoExoneracion = Columna.Leer<string>(fila, "TipoExoneracion");
            ExoneracionNumero = Columna.Leer<string>(fila, "ExoneracionNumero");
            ExoneracionInstitucion = Columna.Leer<string>(fila, "ExoneracionInstitucion");
            // The exoneration date, amount and percentage are read with nullable type arguments,
            // matching their nullable properties, so a line with no exoneration can keep them
            // without a value.
            ExoneracionFechaEmision = Columna.Leer<DateTime?>(fila, "ExoneracionFechaEmision");
            ExoneracionMonto = Columna.Leer<decimal?>(fila, "ExoneracionMonto");
            ExoneracionPorcentaje = Columna.Leer<decimal?>(fila, "ExoneracionPorcentaje");
            UnidadMedida = Columna.Leer<string>(fila, "UnidadMedida");
            TipoFacturaItem = Columna.Leer<string>(fila, "TipoFacturaItem");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            TipoArticulo = Columna.Leer<string>(fila, "TipoArticulo");
            TarifaImpuesto = Columna.Leer<string>(fila, "TarifaImpuesto");
            CodigoImpuesto = Columna.Leer<string>(fila, "CodigoImpuesto");
            // The net tax amount and percentage are read as nullable, unlike the plain
            // TotalImpuestos and ImpuestoPorcentaje read above.
            ImpuestoNeto = Columna.Leer<decimal?>(fila, "ImpuestoNeto");
            ImpuestoPorcentajeNeto = Columna.Leer<decimal?>(fila, "ImpuestoPorcentajeNeto");
            Codigo = Columna.Leer<string>(fila, "Codigo");
        }
    }
}
