/*
 * Holds one credit or debit note together with data about the invoice it refers to: the invoice's
 * number, electronic voucher number, total and both states sit next to the note's own. The
 * InformacionReferencia* members hold the referenced document's type, number, date, code and
 * reason. Values are set one by one after the empty constructor or copied from a DataRow column by
 * column. Nothing is computed, so the invoice figures are only as current as the row they came
 * from.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A credit or debit note (nota de crédito o débito) on an invoice.
    /// </summary>
    public class NotaCliente
    {
        public string Clave { get; set; }
        public string CodigoActividad { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public string Estado { get; set; }
        /// <summary>
        /// EstadoFactura and EstadoHaciendaFactura hold the referenced invoice's states. They are
        /// kept apart from the note's own Estado and EstadoHacienda.
        /// </summary>
        public string EstadoFactura { get; set; }
        public string EstadoHacienda { get; set; }
        public string EstadoHaciendaFactura { get; set; }
        public decimal ExoneracionMonto { get; set; }
        public DateTime FechaRegistro { get; set; }
        public int? IdCaja { get; set; }
        public int? IdCliente { get; set; }
        public int? IdFactura { get; set; }
        public int? IdNotaCliente { get; set; }
        public string InformacionReferenciaCodigo { get; set; }
        /// <summary>
        /// This member is non-nullable, so it holds DateTime.MinValue after the empty constructor
        /// until a reference date is set.
        /// </summary>
        public DateTime InformacionReferenciaFechaEmision { get; set; }
        public string InformacionReferenciaNumero { get; set; }
        public string InformacionReferenciaRazon { get; set; }
        public string InformacionReferenciaTipoDocumento { get; set; }
        public string ModoPago { get; set; }
        public string Moneda { get; set; }
        public string NombreCliente { get; set; }
        public int? Numero { get; set; }
        public string NumeroComprobanteElectronico { get; set; }
        public string NumeroComprobanteElectronicoFactura { get; set; }
        /// <summary>
        /// NumeroFactura is int?, like the note's own Numero. NumeroComprobanteElectronicoFactura
        /// holds the invoice's electronic voucher number as a string.
        /// </summary>
        public int? NumeroFactura { get; set; }
        public string Observaciones { get; set; }
        public bool? PedienteEnviarHacienda { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TipoCambioCompra { get; set; }
        public string TipoComprobanteElectronico { get; set; }
        /// <summary>
        /// Total and TotalFactura are decimal?, unlike SubTotal and the tax totals, so they alone
        /// can be null. Arithmetic on them is lifted: for example, Total - TotalFactura is null
        /// whenever either of them is null.
        /// </summary>
        public decimal? Total { get; set; }
        public decimal? TotalFactura { get; set; }
        public decimal TotalImpuestos { get; set; }
        public decimal TotalImpuestosNeto { get; set; }
        public decimal Vuelto { get; set; }

        public NotaCliente()
        {
        }

        /// <summary>
        /// Reads every property from the column of the same name. Total and TotalFactura use the
        /// decimal? type argument, and IdCaja, IdCliente, IdFactura, IdNotaCliente, Numero,
        /// NumeroFactura and PedienteEnviarHacienda use their nullable types, to match their
        /// properties.
        /// </summary>
        public NotaCliente(DataRow fila)
        {
            Clave = Columna.Leer<string>(fila, "Clave");
            CodigoActividad = Columna.Leer<string>(fila, "CodigoActividad");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            Estado = Columna.Leer<string>(fila, "Estado");
            EstadoFactura = Columna.Leer<string>(fila, "EstadoFactura");
            EstadoHacienda = Columna.Leer<string>(fila, "EstadoHacienda");
            EstadoHaciendaFactura = Columna.Leer<string>(fila, "EstadoHaciendaFactura");
            ExoneracionMonto = Columna.Leer<decimal>(fila, "ExoneracionMonto");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            IdCaja = Columna.Leer<int?>(fila, "IdCaja");
            IdCliente = Columna.Leer<int?>(fila, "IdCliente");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            IdNotaCliente = Columna.Leer<int?>(fila, "IdNotaCliente");
            InformacionReferenciaCodigo = Columna.Leer<string>(fila, "InformacionReferenciaCodigo");
            InformacionReferenciaFechaEmision = Columna.Leer<DateTime>(fila, "InformacionReferenciaFechaEmision");
            InformacionReferenciaNumero = Columna.Leer<string>(fila, "InformacionReferenciaNumero");
            InformacionReferenciaRazon = Columna.Leer<string>(fila, "InformacionReferenciaRazon");
            InformacionReferenciaTipoDocumento = Columna.Leer<string>(fila, "InformacionReferenciaTipoDocumento");
            ModoPago = Columna.Leer<string>(fila, "ModoPago");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            NombreCliente = Columna.Leer<string>(fila, "NombreCliente");
            Numero = Columna.Leer<int?>(fila, "Numero");
            NumeroComprobanteElectronico = Columna.Leer<string>(fila, "NumeroComprobanteElectronico");
            NumeroComprobanteElectronicoFactura = Columna.Leer<string>(fila, "NumeroComprobanteElectronicoFactura");
            NumeroFactura = Columna.Leer<int?>(fila, "NumeroFactura");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            PedienteEnviarHacienda = Columna.Leer<bool?>(fila, "PedienteEnviarHacienda");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TipoCambioCompra = Columna.Leer<decimal>(fila, "TipoCambioCompra");
            TipoComprobanteElectronico = Columna.Leer<string>(fila, "TipoComprobanteElectronico");
            Total = Columna.Leer<decimal?>(fila, "Total");
            TotalFactura = Columna.Leer<decimal?>(fila, "TotalFactura");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            TotalImpuestosNeto = Columna.Leer<decimal>(fila, "TotalImpuestosNeto");
            Vuelto = Columna.Leer<decimal>(fila, "Vuelto");
        }
    }
}
