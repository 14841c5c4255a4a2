/*
 * Holds one electronic voucher row: the issuer, key and number, receiver contact, amounts,
 * tax-authority status, exoneration and reference data, and the reply and XML when the query
 * returns them. The DataRow constructor reads each member through Columna.Leer. No member is
 * nullable apart from the strings, so any column a query omits or returns as DBNull becomes 0,
 * false, DateTime.MinValue or null. This lets one constructor serve queries of different widths
 * without throwing on a missing column.
 */
using System;
using System.Data;
using Comun;

namespace Entidades.Mobile
{
    /// <summary>
    /// An electronic voucher (comprobante electrónico) issued from the CE Mobile app: a row of
    /// ComprobanteElectronico with the columns CEAccesoDatos reads (a query that leaves out the
    /// reply or the XML leaves those members null).
    /// </summary>
    public class CE
    {
        /// <summary>
        /// IdComprobanteElectronico is a plain int, so an instance from the parameterless
        /// constructor, or one read from a row without this column, reads 0.
        /// </summary>
        public int IdComprobanteElectronico { get; set; }
        public string NumeroGuia { get; set; }
        public int IdEmisorFacturaElectronica { get; set; }
        public string Tipo { get; set; }
        public string Clave { get; set; }
        /// <summary>
        /// Numero and IdTerminal are ints. A count returned as a long, for example 42L, converts to
        /// 42, and a value above int.MaxValue throws OverflowException from the constructor.
        /// </summary>
        public int Numero { get; set; }
        public int IdTerminal { get; set; }
        public string TipoIdentificacionReceptor { get; set; }
        public string IdentificacionReceptor { get; set; }
        public string CorreoReceptor { get; set; }
        public string TelefonoReceptor { get; set; }
        /// <summary>
        /// FechaRegistro, ExoneracionFechaEmision and ReferenciaFecha are non-nullable, so a row
        /// whose exoneration or reference date is missing or DBNull reads DateTime.MinValue in that
        /// date, not null.
        /// </summary>
        public DateTime FechaRegistro { get; set; }
        public string ModoPago { get; set; }
        public decimal SubTotal { get; set; }
        /// <summary>
        /// DescuentoPorcentaje and DescuentoMonto are both read as stored, and nothing here derives
        /// one from the other or from SubTotal.
        /// </summary>
        public decimal DescuentoPorcentaje { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal TotalImpuestos { get; set; }
        public decimal Total { get; set; }
        public string EstadoHacienda { get; set; }
        /// <summary>
        /// PedienteEnviarHacienda is a bool. A bit column returned as a number converts 1 to true
        /// and 0 to false, and DBNull reads false.
        /// </summary>
        public bool PedienteEnviarHacienda { get; set; }
        public string Observaciones { get; set; }
        public string Moneda { get; set; }
        public decimal TipoCambioCompra { get; set; }
        /// <summary>
        /// DiasVencimiento is decimal although it counts days, so an integer column value such as
        /// 30 converts to 30m.
        /// </summary>
        public decimal DiasVencimiento { get; set; }
        /// <summary>
        /// TotalImpuestosNeto is held apart from TotalImpuestos, and both are read, not computed.
        /// </summary>
        public decimal TotalImpuestosNeto { get; set; }
        public string TipoExoneracion { get; set; }
        public string ExoneracionNumero { get; set; }
        public string ExoneracionInstitucion { get; set; }
        public DateTime ExoneracionFechaEmision { get; set; }
        public decimal ExoneracionMonto { get; set; }
        public decimal ExoneracionPorcentaje { get; set; }
        public string CodigoActividad { get; set; }
        public string ANombreDe { get; set; }
        /// <summary>
        /// The Referencia members stay null, or DateTime.MinValue for the date, when the row has no
        /// reference columns or they are DBNull.
        /// </summary>
        public string ReferenciaTipoDocumento { get; set; }
        public string ReferenciaCodigoReferencia { get; set; }
        public DateTime ReferenciaFecha { get; set; }
        public string ReferenciaNumeroDocumento { get; set; }
        public string ReferenciaRazon { get; set; }
        /// <summary>
        /// RespuestaMensajeHacienda and XML read null both when the column is DBNull and when it is
        /// absent, so a null here does not show which case applied.
        /// </summary>
        public string RespuestaMensajeHacienda { get; set; }
        public string XML { get; set; }

        public CE()
        {
        }

        public CE(DataRow fila)
        {
            IdComprobanteElectronico = Columna.Leer<int>(fila, "IdComprobanteElectronico");
            NumeroGuia = Columna.Leer<string>(fila, "NumeroGuia");
            IdEmisorFacturaElectronica = Columna.Leer<int>(fila, "IdEmisorFacturaElectronica");
            Tipo = Columna.Leer<string>(fila, "Tipo");
            Clave = Columna.Leer<string>(fila, "Clave");
            Numero = Columna.Leer<int>(fila, "Numero");
            IdTerminal = Columna.Leer<int>(fila, "IdTerminal");
            TipoIdentificacionReceptor = Columna.Leer<string>(fila, "TipoIdentificacionReceptor");
            IdentificacionReceptor = Columna.Leer<string>(fila, "IdentificacionReceptor");
            CorreoReceptor = Columna.Leer<string>(fila, "CorreoReceptor");
            TelefonoReceptor = Columna.Leer<string>(fila, "TelefonoReceptor");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            ModoPago = Columna.Leer<string>(fila, "ModoPago");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            Total = Columna.Leer<decimal>(fila, "Total");
            EstadoHacienda = Columna.Leer<string>(fila, "EstadoHacienda");
            PedienteEnviarHacienda = Columna.Leer<bool>(fila, "PedienteEnviarHacienda");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            TipoCambioCompra = Columna.Leer<decimal>(fila, "TipoCambioCompra");
            DiasVencimiento = Columna.Leer<decimal>(fila, "DiasVencimiento");
            TotalImpuestosNeto = Columna.Leer<decimal>(fila, "TotalImpuestosNeto");
            TipoExoneracion = Columna.Leer<string>(fila, "TipoExoneracion");
            ExoneracionNumero = Columna.Leer<string>(fila, "ExoneracionNumero");
            ExoneracionInstitucion = Columna.Leer<string>(fila, "ExoneracionInstitucion");
            ExoneracionFechaEmision = Columna.Leer<DateTime>(fila, "ExoneracionFechaEmision");
            ExoneracionMonto = Columna.Leer<decimal>(fila, "ExoneracionMonto");
            ExoneracionPorcentaje = Columna.Leer<decimal>(fila, "ExoneracionPorcentaje");
            CodigoActividad = Columna.Leer<string>(fila, "CodigoActividad");
            ANombreDe = Columna.Leer<string>(fila, "ANombreDe");
            ReferenciaTipoDocumento = Columna.Leer<string>(fila, "ReferenciaTipoDocumento");
            ReferenciaCodigoReferencia = Columna.Leer<string>(fila, "ReferenciaCodigoReferencia");
            ReferenciaFecha = Columna.Leer<DateTime>(fila, "ReferenciaFecha");
            ReferenciaNumeroDocumento = Columna.Leer<string>(fila, "ReferenciaNumeroDocumento");
            ReferenciaRazon = Columna.Leer<string>(fila, "ReferenciaRazon");
            RespuestaMensajeHacienda = Columna.Leer<string>(fila, "RespuestaMensajeHacienda");
            XML = Columna.Leer<string>(fila, "XML");
        }
    }
}
