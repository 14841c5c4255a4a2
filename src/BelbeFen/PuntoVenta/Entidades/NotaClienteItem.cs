/*
 * Holds one line of a credit or debit note: the item, quantity, prices with and without tax,
 * discount, tax and exoneration figures, and totals. IdNotaCliente and IdFactura hold the ids of
 * its note and of the invoice. Values come from the setters or from a DataRow read column by
 * column, and no amount is derived from another.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A line of a credit or debit note.
    /// </summary>
    public class NotaClienteItem
    {
        public string Cabys { get; set; }
        public decimal Cantidad { get; set; }
        public string Comentario { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public decimal ExoneracionMonto { get; set; }
        /// <summary>
        /// IdBodega is a plain int here, while FacturaItem declares it int?, so assigning a
        /// FacturaItem.IdBodega to it does not compile without a cast or a default.
        /// </summary>
        public int IdBodega { get; set; }
        public int? IdFactura { get; set; }
        public int? IdNotaCliente { get; set; }
        public decimal ImpuestoNeto { get; set; }
        public decimal ImpuestoPorcentaje { get; set; }
        public decimal ImpuestoPorcentajeNeto { get; set; }
        /// <summary>
        /// Item is an int read from the "Item" column. NumeroLinea is int?, unlike the plain int
        /// NumeroLinea on FacturaItem, so here it can stay null.
        /// </summary>
        public int Item { get; set; }
        public int? NumeroLinea { get; set; }
        public decimal PrecioConImpuesto { get; set; }
        public decimal PrecioSinImpuesto { get; set; }
        public decimal SubTotal { get; set; }
        public string TipoArticulo { get; set; }
        public decimal Total { get; set; }
        public decimal TotalImpuestos { get; set; }
        public string UnidadMedida { get; set; }

        public NotaClienteItem()
        {
        }

        /// <summary>
        /// Reads every property from the column of the same name, with type arguments that match
        /// each property, including int? for IdFactura, IdNotaCliente and NumeroLinea.
        /// </summary>
        public NotaClienteItem(DataRow fila)
        {
            Cabys = Columna.Leer<string>(fila, "Cabys");
            Cantidad = Columna.Leer<decimal>(fila, "Cantidad");
            Comentario = Columna.Leer<string>(fila, "Comentario");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            ExoneracionMonto = Columna.Leer<decimal>(fila, "ExoneracionMonto");
            IdBodega = Columna.Leer<int>(fila, "IdBodega");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            IdNotaCliente = Columna.Leer<int?>(fila, "IdNotaCliente");
            ImpuestoNeto = Columna.Leer<decimal>(fila, "ImpuestoNeto");
            ImpuestoPorcentaje = Columna.Leer<decimal>(fila, "ImpuestoPorcentaje");
            ImpuestoPorcentajeNeto = Columna.Leer<decimal>(fila, "ImpuestoPorcentajeNeto");
            Item = Columna.Leer<int>(fila, "Item");
            NumeroLinea = Columna.Leer<int?>(fila, "NumeroLinea");
            PrecioConImpuesto = Columna.Leer<decimal>(fila, "PrecioConImpuesto");
            PrecioSinImpuesto = Columna.Leer<decimal>(fila, "PrecioSinImpuesto");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TipoArticulo = Columna.Leer<string>(fila, "TipoArticulo");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            UnidadMedida = Columna.Leer<string>(fila, "UnidadMedida");
        }
    }
}
