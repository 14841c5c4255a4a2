/*
 * Holds one customer discount row with its percentage, subtotal range, type and default flag, each
 * read from a DataRow through Columna.Leer. A missing or DBNull column gives 0, false or null,
 * depending on the member's type.
 */
using System.Data;
using Comun;

namespace Entidades
{
    /// <summary>
    /// A discount given to a customer.
    /// </summary>
    public class DetalleDescuentoCliente
    {
        public string Descripcion { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public int IdCliente { get; set; }
        public int IdDetalleDescuentoCliente { get; set; }
        public bool PorDefecto { get; set; }
        /// <summary>
        /// SubtotalMaximo and SubtotalMinimo are read as stored, and nothing here checks that the
        /// minimum is below the maximum. A missing column reads 0.
        /// </summary>
        public decimal SubtotalMaximo { get; set; }
        public decimal SubtotalMinimo { get; set; }
        public string TipoDescuento { get; set; }

        public DetalleDescuentoCliente()
        {
        }

        public DetalleDescuentoCliente(DataRow fila)
        {
            Descripcion = Columna.Leer<string>(fila, "Descripcion");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            IdCliente = Columna.Leer<int>(fila, "IdCliente");
            IdDetalleDescuentoCliente = Columna.Leer<int>(fila, "IdDetalleDescuentoCliente");
            PorDefecto = Columna.Leer<bool>(fila, "PorDefecto");
            SubtotalMaximo = Columna.Leer<decimal>(fila, "SubtotalMaximo");
            SubtotalMinimo = Columna.Leer<decimal>(fila, "SubtotalMinimo");
            TipoDescuento = Columna.Leer<string>(fila, "TipoDescuento");
        }
    }
}
