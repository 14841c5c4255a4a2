/*
 * Holds one kitchen order with its customer, totals, discount, currency, payment, priority, state
 * and electronic voucher data. It is built empty or copied from a DataRow by column name. The row
 * constructor reads each of its properties once, in the order they are declared, each with the
 * property's own type. Nullable properties such as FechaFinalizacion, IdCaja, IdCliente, Numero
 * and PedienteEnviarHacienda are therefore asked for as nullable.
 */
using System;
using System.Data;
using Comun;

namespace Entidades.Ventas
{
    /// <summary>
    /// A kitchen order.
    /// </summary>
    public class Orden
    {
        public string ANombreDe { get; set; }
        public string Clave { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public string Estado { get; set; }
        public string EstadoHacienda { get; set; }
        public DateTime? FechaFinalizacion { get; set; }
        /// <summary>
        /// FechaRegistro and FechaRegistroFactura are plain DateTime, so unlike FechaFinalizacion
        /// they cannot be without a value.
        /// </summary>
        public DateTime FechaRegistro { get; set; }
        public DateTime FechaRegistroFactura { get; set; }
        public int? IdCaja { get; set; }
        public int? IdCliente { get; set; }
        /// <summary>
        /// IdFactura is a string here, unlike the int ids beside it, while OrdenItem keeps its
        /// IdFactura as an int, so comparing the two needs a conversion.
        /// </summary>
        public string IdFactura { get; set; }
        public int IdOrden { get; set; }
        public int IdProforma { get; set; }
        public string ModoPago { get; set; }
        public string Moneda { get; set; }
        public string NombreCliente { get; set; }
        public int? Numero { get; set; }
        public string NumeroComprobanteElectronico { get; set; }
        public string NumeroOrden { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// PedienteEnviarHacienda is a nullable bool, so besides true and false it may be without a
        /// value.
        /// </summary>
        public bool? PedienteEnviarHacienda { get; set; }
        public int Prioridad { get; set; }
        public decimal SubTotal { get; set; }
        /// <summary>
        /// The buying exchange rate is kept as a decimal beside Moneda; nothing here applies it to
        /// the totals.
        /// </summary>
        public decimal TipoCambioCompra { get; set; }
        public string TipoCocina { get; set; }
        public string TipoComprobanteElectronico { get; set; }
        public string TipoOrden { get; set; }
        public decimal Total { get; set; }
        public decimal TotalImpuestos { get; set; }
        public string UsuarioFinaliza { get; set; }
        public decimal Vuelto { get; set; }

        public Orden()
        {
        }

        /// <summary>
        /// Column names are plain strings matched against the row, so renaming a property or a
        /// query column means changing the string here too.
        /// </summary>
        public Orden(DataRow fila)
        {
            ANombreDe = Columna.Leer<string>(fila, "ANombreDe");
            Clave = Columna.Leer<string>(fila, "Clave");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            Estado = Columna.Leer<string>(fila, "Estado");
            EstadoHacienda = Columna.Leer<string>(fila, "EstadoHacienda");
            // If the row came from ExecuteDataSet, a date-only column is already a DateTime at
            // midnight, so the DateTime reads here and below also accept date columns.
            FechaFinalizacion = Columna.Leer<DateTime?>(fila, "FechaFinalizacion");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            FechaRegistroFactura = Columna.Leer<DateTime>(fila, "FechaRegistroFactura");
            IdCaja = Columna.Leer<int?>(fila, "IdCaja");
            IdCliente = Columna.Leer<int?>(fila, "IdCliente");
            IdFactura = Columna.Leer<string>(fila, "IdFactura");
            IdOrden = Columna.Leer<int>(fila, "IdOrden");
            IdProforma = Columna.Leer<int>(fila, "IdProforma");
            ModoPago = Columna.Leer<string>(fila, "ModoPago");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            NombreCliente = Columna.Leer<string>(fila, "NombreCliente");
            Numero = Columna.Leer<int?>(fila, "Numero");
            NumeroComprobanteElectronico = Columna.Leer<string>(fila, "NumeroComprobanteElectronico");
            NumeroOrden = Columna.Leer<string>(fila, "NumeroOrden");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            PedienteEnviarHacienda = Columna.Leer<bool?>(fila, "PedienteEnviarHacienda");
            Prioridad = Columna.Leer<int>(fila, "Prioridad");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TipoCambioCompra = Columna.Leer<decimal>(fila, "TipoCambioCompra");
            TipoCocina = Columna.Leer<string>(fila, "TipoCocina");
            TipoComprobanteElectronico = Columna.Leer<string>(fila, "TipoComprobanteElectronico");
            TipoOrden = Columna.Leer<string>(fila, "TipoOrden");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            UsuarioFinaliza = Columna.Leer<string>(fila, "UsuarioFinaliza");
            Vuelto = Columna.Leer<decimal>(fila, "Vuelto");
        }
    }
}
