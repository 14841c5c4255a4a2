/*
 * Carries one line of an invoice: the article and its codes, quantity, unit prices with and
 * without tax, discount, tax and exoneration figures, kitchen and menu details, and the line
 * totals. No value is derived from another here. Members are set one by one after the empty
 * constructor or copied from a DataRow column by column. IdFactura holds the id of the invoice the
 * line belongs to, and NumeroLinea holds its line number.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A line of an invoice.
    /// </summary>
    public class FacturaItem
    {
        public string Cabys { get; set; }
        public decimal Cantidad { get; set; }
        /// <summary>
        /// This is kept as its own decimal next to Cantidad, and nothing in this class keeps it at
        /// or below Cantidad.
        /// </summary>
        public decimal CantidadDisponibleADevolver { get; set; }
        public string CategoriaMenu { get; set; }
        public string Codigo { get; set; }
        public string CodigoDescuento { get; set; }
        public string CodigoImpuesto { get; set; }
        public string Comentario { get; set; }
        public decimal CostoUnitario { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public decimal ExoneracionArticulo { get; set; }
        /// <summary>
        /// Like the invoice-level date, this member is non-nullable, so a line without an
        /// exoneration still carries a DateTime value.
        /// </summary>
        public DateTime ExoneracionFechaEmision { get; set; }
        public decimal ExoneracionInciso { get; set; }
        public string ExoneracionInstitucion { get; set; }
        public decimal ExoneracionMonto { get; set; }
        public string ExoneracionNumero { get; set; }
        public decimal ExoneracionPorcentaje { get; set; }
        /// <summary>
        /// IdBodega, IdFactura and IdItem are int? and start as null after the empty constructor,
        /// while NumeroLinea is a plain int and starts at 0.
        /// </summary>
        public int? IdBodega { get; set; }
        public int? IdFactura { get; set; }
        public int? IdItem { get; set; }
        public decimal ImpuestoAsumidoEmisorFabrica { get; set; }
        public decimal ImpuestoNeto { get; set; }
        public decimal ImpuestoPorcentaje { get; set; }
        public decimal ImpuestoPorcentajeNeto { get; set; }
        public string ItemNombre { get; set; }
        public int NumeroLinea { get; set; }
        /// <summary>
        /// The property is spelled Obaservaciones, but the DataRow constructor fills it from the
        /// column "Observaciones", so a search by either name misses the other.
        /// </summary>
        public string Obaservaciones { get; set; }
        /// <summary>
        /// ParaLLevar is spelled with two capital Ls, the same as the column name the constructor
        /// reads.
        /// </summary>
        public bool ParaLLevar { get; set; }
        public decimal PrecioConImpuesto { get; set; }
        public decimal PrecioSinImpuesto { get; set; }
        public bool Regalia { get; set; }
        public decimal SubTotal { get; set; }
        public string TarifaImpuesto { get; set; }
        public bool TieneReceta { get; set; }
        public string TipoArticulo { get; set; }
        /// <summary>
        /// TipoArticuloFI and UnidadMedidaFI are read from their own columns, apart from
        /// TipoArticulo and UnidadMedida, so the two pairs can hold different values.
        /// </summary>
        public string TipoArticuloFI { get; set; }
        public string TipoCocina { get; set; }
        public string TipoExoneracion { get; set; }
        public string TipoFacturaItem { get; set; }
        public decimal Total { get; set; }
        public decimal TotalImpuestos { get; set; }
        public string UnidadMedida { get; set; }
        public string UnidadMedidaFI { get; set; }

        public FacturaItem()
        {
        }

        /// <summary>
        /// Fills each property from the column of the same name, with one exception: Obaservaciones
        /// reads "Observaciones". Columns are looked up by name, not by position, and this
        /// constructor reads no other columns.
        /// </summary>
        public FacturaItem(DataRow fila)
        {
            Cabys = Columna.Leer<string>(fila, "Cabys");
            Cantidad = Columna.Leer<decimal>(fila, "Cantidad");
            CantidadDisponibleADevolver = Columna.Leer<decimal>(fila, "CantidadDisponibleADevolver");
            CategoriaMenu = Columna.Leer<string>(fila, "CategoriaMenu");
            Codigo = Columna.Leer<string>(fila, "Codigo");
            CodigoDescuento = Columna.Leer<string>(fila, "CodigoDescuento");
            CodigoImpuesto = Columna.Leer<string>(fila, "CodigoImpuesto");
            Comentario = Columna.Leer<string>(fila, "Comentario");
            CostoUnitario = Columna.Leer<decimal>(fila, "CostoUnitario");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            ExoneracionArticulo = Columna.Leer<decimal>(fila, "ExoneracionArticulo");
            ExoneracionFechaEmision = Columna.Leer<DateTime>(fila, "ExoneracionFechaEmision");
            ExoneracionInciso = Columna.Leer<decimal>(fila, "ExoneracionInciso");
            ExoneracionInstitucion = Columna.Leer<string>(fila, "ExoneracionInstitucion");
            ExoneracionMonto = Columna.Leer<decimal>(fila, "ExoneracionMonto");
            ExoneracionNumero = Columna.Leer<string>(fila, "ExoneracionNumero");
            ExoneracionPorcentaje = Columna.Leer<decimal>(fila, "ExoneracionPorcentaje");
            IdBodega = Columna.Leer<int?>(fila, "IdBodega");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            IdItem = Columna.Leer<int?>(fila, "IdItem");
            ImpuestoAsumidoEmisorFabrica = Columna.Leer<decimal>(fila, "ImpuestoAsumidoEmisorFabrica");
            ImpuestoNeto = Columna.Leer<decimal>(fila, "ImpuestoNeto");
            ImpuestoPorcentaje = Columna.Leer<decimal>(fila, "ImpuestoPorcentaje");
            ImpuestoPorcentajeNeto = Columna.Leer<decimal>(fila, "ImpuestoPorcentajeNeto");
            ItemNombre = Columna.Leer<string>(fila, "ItemNombre");
            NumeroLinea = Columna.Leer<int>(fila, "NumeroLinea");
            Obaservaciones = Columna.Leer<string>(fila, "Observaciones");
            ParaLLevar = Columna.Leer<bool>(fila, "ParaLLevar");
            PrecioConImpuesto = Columna.Leer<decimal>(fila, "PrecioConImpuesto");
            PrecioSinImpuesto = Columna.Leer<decimal>(fila, "PrecioSinImpuesto");
            Regalia = Columna.Leer<bool>(fila, "Regalia");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TarifaImpuesto = Columna.Leer<string>(fila, "TarifaImpuesto");
            TieneReceta = Columna.Leer<bool>(fila, "TieneReceta");
            TipoArticulo = Columna.Leer<string>(fila, "TipoArticulo");
            TipoArticuloFI = Columna.Leer<string>(fila, "TipoArticuloFI");
            TipoCocina = Columna.Leer<string>(fila, "TipoCocina");
            TipoExoneracion = Columna.Leer<string>(fila, "TipoExoneracion");
            TipoFacturaItem = Columna.Leer<string>(fila, "TipoFacturaItem");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            UnidadMedida = Columna.Leer<string>(fila, "UnidadMedida");
            UnidadMedidaFI = Columna.Leer<string>(fila, "UnidadMedidaFI");
        }
    }
}
