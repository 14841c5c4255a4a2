/*
 * Holds a quote header read from one DataRow. Each member is filled by Columna.Leer, which returns
 * the default of the type for a missing or DBNull column, so only IdCliente and IdMesa can tell
 * "no value" apart from zero. The amounts, discounts, totals and exchange rate are read as stored,
 * and none of them is recomputed here.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A quote (proforma), also the open bill of a restaurant table.
    /// </summary>
    public class Proforma
    {
        public string ANombre { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public string Estado { get; set; }
        /// <summary>
        /// This member is read from the column named FechaRegsitro, and a row without a column of
        /// that name leaves it at DateTime.MinValue.
        /// </summary>
        public DateTime FechaRegsitro { get; set; }
        /// <summary>
        /// IdCliente is nullable, so a quote without a customer reads null here instead of 0, while
        /// IdClienteSucursal falls back to 0.
        /// </summary>
        public int? IdCliente { get; set; }
        public int IdClienteSucursal { get; set; }
        public int? IdMesa { get; set; }
        public int IdProforma { get; set; }
        public string Mesero { get; set; }
        public string ModoPago { get; set; }
        public string Moneda { get; set; }
        public string NombreCliente { get; set; }
        public int Numero { get; set; }
        public string NumeroFactura { get; set; }
        public string Observaciones { get; set; }
        public decimal SubTotal { get; set; }
        /// <summary>
        /// TipoCambioCompra is decimal, so a floating-point column value such as 540.5 is converted
        /// by Convert.ChangeType to 540.5m rather than cast.
        /// </summary>
        public decimal TipoCambioCompra { get; set; }
        public decimal Total { get; set; }
        public decimal TotalImpuestos { get; set; }
        public string Usuario { get; set; }
        /// <summary>
        /// Vence is an int, so a missing column gives 0. A count returned as a long is converted,
        /// and one above int.MaxValue throws OverflowException.
        /// </summary>
        public int Vence { get; set; }

        public Proforma()
        {
        }

        public Proforma(DataRow fila)
        {
            ANombre = Columna.Leer<string>(fila, "ANombre");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaRegsitro = Columna.Leer<DateTime>(fila, "FechaRegsitro");
            IdCliente = Columna.Leer<int?>(fila, "IdCliente");
            IdClienteSucursal = Columna.Leer<int>(fila, "IdClienteSucursal");
            IdMesa = Columna.Leer<int?>(fila, "IdMesa");
            IdProforma = Columna.Leer<int>(fila, "IdProforma");
            Mesero = Columna.Leer<string>(fila, "Mesero");
            ModoPago = Columna.Leer<string>(fila, "ModoPago");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            NombreCliente = Columna.Leer<string>(fila, "NombreCliente");
            Numero = Columna.Leer<int>(fila, "Numero");
            NumeroFactura = Columna.Leer<string>(fila, "NumeroFactura");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TipoCambioCompra = Columna.Leer<decimal>(fila, "TipoCambioCompra");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            Usuario = Columna.Leer<string>(fila, "Usuario");
            Vence = Columna.Leer<int>(fila, "Vence");
        }
    }
}
