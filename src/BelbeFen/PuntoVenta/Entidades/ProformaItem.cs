/*
 * Holds one quote line with its item, quantity, prices, discount, tax, exoneration and table data,
 * read from a DataRow through Columna.Leer. The same constructor accepts rows of different
 * queries, so a column the row lacks leaves its member at the default: null for strings and the
 * nullable ids, 0 for numbers, false for flags and DateTime.MinValue for dates. SubTotal,
 * TotalImpuestos and Total are read as stored and are not derived here from the prices and
 * quantity.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A line of a quote.
    /// </summary>
    public class ProformaItem
    {
        public string ANombre { get; set; }
        public decimal Cantidad { get; set; }
        public string CategoriaMenu { get; set; }
        /// <summary>
        /// CobrarServicio, EsParaLlevar and Regalia are bools. A bit column that comes back as a
        /// number is converted, so 0 gives false and any other value gives true.
        /// </summary>
        public bool CobrarServicio { get; set; }
        public string CodigoBarras { get; set; }
        public string Comentario { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public bool EsParaLlevar { get; set; }
        public string Estado { get; set; }
        public string EstadoPorforma { get; set; }
        /// <summary>
        /// A row whose exoneration date is DBNull, or that lacks this column, reads
        /// DateTime.MinValue here rather than null.
        /// </summary>
        public DateTime ExoneracionFechaEmision { get; set; }
        public string ExoneracionInstitucion { get; set; }
        public decimal ExoneracionMonto { get; set; }
        public string ExoneracionNumero { get; set; }
        public decimal ExoneracionPorcentaje { get; set; }
        public DateTime FechaRegistro { get; set; }
        /// <summary>
        /// IdItem is not nullable, so a missing item id cannot be told apart from 0. IdProforma and
        /// IdProformaItem, by contrast, read null.
        /// </summary>
        public int IdItem { get; set; }
        public int? IdMesa { get; set; }
        public int? IdOrden { get; set; }
        public int? IdProforma { get; set; }
        /// <summary>
        /// IdProformaItem is nullable, so an instance built with the parameterless constructor, or
        /// from a row without this column, has a null line id.
        /// </summary>
        public int? IdProformaItem { get; set; }
        public decimal ImpuestoPorcentaje { get; set; }
        public string Login { get; set; }
        /// <summary>
        /// NumeroLinea is an int. A count returned as a long, for example 3L, is converted to 3,
        /// and one above int.MaxValue throws OverflowException out of the constructor.
        /// </summary>
        public int NumeroLinea { get; set; }
        public string NumeroMesa { get; set; }
        public string Observaciones { get; set; }
        public decimal PrecioConImpuesto { get; set; }
        public decimal PrecioSinImpuesto { get; set; }
        public bool Regalia { get; set; }
        public decimal SubTotal { get; set; }
        public string TipoExoneracion { get; set; }
        public string TipoMesa { get; set; }
        public string TipoProformaItem { get; set; }
        public decimal Total { get; set; }
        public decimal TotalImpuestos { get; set; }
        public string UnidadMedida { get; set; }

        public ProformaItem()
        {
        }

        public ProformaItem(DataRow fila)
        {
            ANombre = Columna.Leer<string>(fila, "ANombre");
            // Cantidad is decimal, so a fractional quantity such as 1.5 keeps its fraction, and a
            // double column is converted rather than cast.
            Cantidad = Columna.Leer<decimal>(fila, "Cantidad");
            CategoriaMenu = Columna.Leer<string>(fila, "CategoriaMenu");
            CobrarServicio = Columna.Leer<bool>(fila, "CobrarServicio");
            CodigoBarras = Columna.Leer<string>(fila, "CodigoBarras");
            Comentario = Columna.Leer<string>(fila, "Comentario");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            EsParaLlevar = Columna.Leer<bool>(fila, "EsParaLlevar");
            Estado = Columna.Leer<string>(fila, "Estado");
            EstadoPorforma = Columna.Leer<string>(fila, "EstadoPorforma");
            ExoneracionFechaEmision = Columna.Leer<DateTime>(fila, "ExoneracionFechaEmision");
            ExoneracionInstitucion = Columna.Leer<string>(fila, "ExoneracionInstitucion");
            ExoneracionMonto = Columna.Leer<decimal>(fila, "ExoneracionMonto");
            ExoneracionNumero = Columna.Leer<string>(fila, "ExoneracionNumero");
            ExoneracionPorcentaje = Columna.Leer<decimal>(fila, "ExoneracionPorcentaje");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            IdItem = Columna.Leer<int>(fila, "IdItem");
            IdMesa = Columna.Leer<int?>(fila, "IdMesa");
            IdOrden = Columna.Leer<int?>(fila, "IdOrden");
            IdProforma = Columna.Leer<int?>(fila, "IdProforma");
            IdProformaItem = Columna.Leer<int?>(fila, "IdProformaItem");
            ImpuestoPorcentaje = Columna.Leer<decimal>(fila, "ImpuestoPorcentaje");
            Login = Columna.Leer<string>(fila, "Login");
            NumeroLinea = Columna.Leer<int>(fila, "NumeroLinea");
            NumeroMesa = Columna.Leer<string>(fila, "NumeroMesa");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            PrecioConImpuesto = Columna.Leer<decimal>(fila, "PrecioConImpuesto");
            PrecioSinImpuesto = Columna.Leer<decimal>(fila, "PrecioSinImpuesto");
            Regalia = Columna.Leer<bool>(fila, "Regalia");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TipoExoneracion = Columna.Leer<string>(fila, "TipoExoneracion");
            TipoMesa = Columna.Leer<string>(fila, "TipoMesa");
            TipoProformaItem = Columna.Leer<string>(fila, "TipoProformaItem");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            UnidadMedida = Columna.Leer<string>(fila, "UnidadMedida");
        }
    }
}
