/*
 * Holds one line of a purchase: the item and its codes, quantity, cost before tax, discount as an
 * amount and a percentage, tax code, rate and amount, subtotal and total, the item's current and
 * new taxed prices, and the margin. ActualizarDatos is a flag read and stored as it is. The class
 * computes nothing from these amounts; it only carries them, and its DataRow constructor copies
 * one column per member.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A line of a purchase.
    /// </summary>
    public class CompraItem
    {
        public bool ActualizarDatos { get; set; }
        public string Cabys { get; set; }
        public decimal? Cantidad { get; set; }
        public string CodigoBarras { get; set; }
        /// <summary>
        /// Two barcodes are kept, each from its own column: CodigoBarras and
        /// CodigoBarrasItemCompra.
        /// </summary>
        public string CodigoBarrasItemCompra { get; set; }
        public string CodigoImpuesto { get; set; }
        public string Comentario { get; set; }
        public decimal? CostoSinImpuesto { get; set; }
        /// <summary>
        /// The discount amount and the discount percentage are separate members, and nothing keeps
        /// them consistent. For example, 10% of a 5000 cost is 500 only if whoever sets them makes
        /// it so.
        /// </summary>
        public decimal? DescuentoMonto { get; set; }
        public decimal? DescuentoPorcentaje { get; set; }
        public DateTime? FechaVencimiento { get; set; }
        public int? IdCompra { get; set; }
        public int? IdCompraItem { get; set; }
        public int? IdItem { get; set; }
        public decimal? ImpuestoMonto { get; set; }
        public decimal? ImpuestoPorcentaje { get; set; }
        public string ItemNombre { get; set; }
        public int NumeroLinea { get; set; }
        /// <summary>
        /// Both prices include tax and sit next to Utilidad; the class does not relate the margin
        /// to them.
        /// </summary>
        public decimal PrecioItemActualConImp { get; set; }
        public decimal PrecioItemNuevoConImp { get; set; }
        public decimal SubTotal { get; set; }
        public string TarifaImpuesto { get; set; }
        public decimal? Total { get; set; }
        public decimal Utilidad { get; set; }

        public CompraItem()
        {
        }

        /// <summary>
        /// Amounts that may be absent are read as decimal?, while SubTotal, Utilidad and the two
        /// prices are read as decimal, matching their members.
        /// </summary>
        public CompraItem(DataRow fila)
        {
            ActualizarDatos = Columna.Leer<bool>(fila, "ActualizarDatos");
            Cabys = Columna.Leer<string>(fila, "Cabys");
            Cantidad = Columna.Leer<decimal?>(fila, "Cantidad");
            CodigoBarras = Columna.Leer<string>(fila, "CodigoBarras");
            CodigoBarrasItemCompra = Columna.Leer<string>(fila, "CodigoBarrasItemCompra");
            CodigoImpuesto = Columna.Leer<string>(fila, "CodigoImpuesto");
            Comentario = Columna.Leer<string>(fila, "Comentario");
            CostoSinImpuesto = Columna.Leer<decimal?>(fila, "CostoSinImpuesto");
            DescuentoMonto = Columna.Leer<decimal?>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal?>(fila, "DescuentoPorcentaje");
            FechaVencimiento = Columna.Leer<DateTime?>(fila, "FechaVencimiento");
            IdCompra = Columna.Leer<int?>(fila, "IdCompra");
            IdCompraItem = Columna.Leer<int?>(fila, "IdCompraItem");
            IdItem = Columna.Leer<int?>(fila, "IdItem");
            ImpuestoMonto = Columna.Leer<decimal?>(fila, "ImpuestoMonto");
            ImpuestoPorcentaje = Columna.Leer<decimal?>(fila, "ImpuestoPorcentaje");
            ItemNombre = Columna.Leer<string>(fila, "ItemNombre");
            NumeroLinea = Columna.Leer<int>(fila, "NumeroLinea");
            PrecioItemActualConImp = Columna.Leer<decimal>(fila, "PrecioItemActualConImp");
            PrecioItemNuevoConImp = Columna.Leer<decimal>(fila, "PrecioItemNuevoConImp");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TarifaImpuesto = Columna.Leer<string>(fila, "TarifaImpuesto");
            Total = Columna.Leer<decimal?>(fila, "Total");
            Utilidad = Columna.Leer<decimal>(fila, "Utilidad");
        }
    }
}
