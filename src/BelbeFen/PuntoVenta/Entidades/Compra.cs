/*
 * Holds one purchase header: supplier identity, currency and exchange rate, payment mode, due
 * days, discount, taxes and totals, and the state of its electronic voucher with the tax
 * authority. The empty constructor leaves every member at its default for code that fills it in;
 * the DataRow constructor copies a query row, one column per member. Most amounts are plain
 * decimals, and only the per-tax totals are nullable.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A purchase from a supplier.
    /// </summary>
    public class Compra
    {
        public string Clave { get; set; }
        public string ClaveCEOrigen { get; set; }
        public string CodigoActividad { get; set; }
        public decimal Descuento { get; set; }
        /// <summary>
        /// DiasVencimiento is a decimal here, while CuentaPorCobrar keeps its due days as int?, so
        /// values moved between the two need a conversion.
        /// </summary>
        public decimal DiasVencimiento { get; set; }
        public string Estado { get; set; }
        public string EstadoHacienda { get; set; }
        /// <summary>
        /// FechaRegistro is a non-nullable DateTime, so an empty Compra holds DateTime.MinValue
        /// until it is set.
        /// </summary>
        public DateTime FechaRegistro { get; set; }
        public bool GenerarFacturaCompra { get; set; }
        public int IdCompra { get; set; }
        /// <summary>
        /// IdCompraAnular is a string, unlike the int IdCompra and IdProveedor.
        /// </summary>
        public string IdCompraAnular { get; set; }
        public int IdProveedor { get; set; }
        public string IdentificacionProveedor { get; set; }
        public decimal Impuestos { get; set; }
        public string ModoPago { get; set; }
        public string Moneda { get; set; }
        public string NombreProveedor { get; set; }
        public string Numero { get; set; }
        public string NumeroComprobanteElectronico { get; set; }
        public string Observaciones { get; set; }
        public bool PedienteEnviarHacienda { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TipoCambioCompra { get; set; }
        public string TipoComprobanteElectronico { get; set; }
        public string TipoConfirmacionComprobanteElectronico { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// TotalExento, TotalGravada and the four TotalImpuesto members are the only nullable
        /// amounts; Total, SubTotal, Impuestos and Descuento are plain decimals, so they default to
        /// 0 and cannot be left unset.
        /// </summary>
        public decimal? TotalExento { get; set; }
        public decimal? TotalGravada { get; set; }
        public decimal? TotalImpuesto1 { get; set; }
        public decimal? TotalImpuesto13 { get; set; }
        public decimal? TotalImpuesto2 { get; set; }
        public decimal? TotalImpuesto4 { get; set; }

        public Compra()
        {
        }

        /// <summary>
        /// Every member is read, the flags and tax totals included, each with its member's own
        /// type, so a type change on a member must be mirrored in its type argument here.
        /// </summary>
        public Compra(DataRow fila)
        {
            Clave = Columna.Leer<string>(fila, "Clave");
            ClaveCEOrigen = Columna.Leer<string>(fila, "ClaveCEOrigen");
            CodigoActividad = Columna.Leer<string>(fila, "CodigoActividad");
            Descuento = Columna.Leer<decimal>(fila, "Descuento");
            DiasVencimiento = Columna.Leer<decimal>(fila, "DiasVencimiento");
            Estado = Columna.Leer<string>(fila, "Estado");
            EstadoHacienda = Columna.Leer<string>(fila, "EstadoHacienda");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            GenerarFacturaCompra = Columna.Leer<bool>(fila, "GenerarFacturaCompra");
            IdCompra = Columna.Leer<int>(fila, "IdCompra");
            IdCompraAnular = Columna.Leer<string>(fila, "IdCompraAnular");
            IdProveedor = Columna.Leer<int>(fila, "IdProveedor");
            IdentificacionProveedor = Columna.Leer<string>(fila, "IdentificacionProveedor");
            Impuestos = Columna.Leer<decimal>(fila, "Impuestos");
            ModoPago = Columna.Leer<string>(fila, "ModoPago");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            NombreProveedor = Columna.Leer<string>(fila, "NombreProveedor");
            Numero = Columna.Leer<string>(fila, "Numero");
            NumeroComprobanteElectronico = Columna.Leer<string>(fila, "NumeroComprobanteElectronico");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            // The name PedienteEnviarHacienda is used both as the member and as the column read
            // into it.
            PedienteEnviarHacienda = Columna.Leer<bool>(fila, "PedienteEnviarHacienda");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TipoCambioCompra = Columna.Leer<decimal>(fila, "TipoCambioCompra");
            TipoComprobanteElectronico = Columna.Leer<string>(fila, "TipoComprobanteElectronico");
            TipoConfirmacionComprobanteElectronico = Columna.Leer<string>(fila, "TipoConfirmacionComprobanteElectronico");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalExento = Columna.Leer<decimal?>(fila, "TotalExento");
            TotalGravada = Columna.Leer<decimal?>(fila, "TotalGravada");
            TotalImpuesto1 = Columna.Leer<decimal?>(fila, "TotalImpuesto1");
            TotalImpuesto13 = Columna.Leer<decimal?>(fila, "TotalImpuesto13");
            TotalImpuesto2 = Columna.Leer<decimal?>(fila, "TotalImpuesto2");
            TotalImpuesto4 = Columna.Leer<decimal?>(fila, "TotalImpuesto4");
        }
    }
}
