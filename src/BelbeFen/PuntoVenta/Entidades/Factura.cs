/*
 * Carries one invoice between the database and the rest of the point of sale: header data,
 * customer, cash register and terminal, discount, exoneration and reference details, totals, and
 * the state of its electronic voucher. It holds no logic. Values are either set one by one after
 * the empty constructor or copied from a DataRow column by column, and each column is named like
 * its property. Among the value-typed members, only IdCaja, IdCliente, IdEmisorCE, IdFactura,
 * IdTerminal, Numero and PedienteEnviarHacienda are nullable, so only these can tell an absent
 * value from zero or false.
 */
using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// An invoice (factura): its customer, cash register, amounts, electronic voucher and state.
    /// </summary>
    public class Factura
    {
        public string ANombreDe { get; set; }
        public string ActividadCliente { get; set; }
        public string Clave { get; set; }
        public string CodigoActividad { get; set; }
        public decimal DescuentoMonto { get; set; }
        public decimal DescuentoPorcentaje { get; set; }
        public decimal DiasVencimiento { get; set; }
        public bool EsApartado { get; set; }
        public string Estado { get; set; }
        public string EstadoHacienda { get; set; }
        /// <summary>
        /// The Exoneracion* members form one set for the whole invoice. FacturaItem declares its
        /// own set per line, and nothing here keeps the two levels in step.
        /// </summary>
        public decimal ExoneracionArticulo { get; set; }
        /// <summary>
        /// This member is non-nullable, so an invoice without an exoneration still carries a date
        /// here: DateTime.MinValue after the empty constructor, or whatever Columna.Leer returns
        /// for the row.
        /// </summary>
        public DateTime ExoneracionFechaEmision { get; set; }
        public decimal ExoneracionInciso { get; set; }
        public string ExoneracionInstitucion { get; set; }
        public decimal ExoneracionMonto { get; set; }
        public string ExoneracionNumero { get; set; }
        public decimal ExoneracionPorcentaje { get; set; }
        public DateTime FechaRegistro { get; set; }
        public bool GeneraCE { get; set; }
        /// <summary>
        /// IdCaja, IdCliente, IdEmisorCE, IdFactura and IdTerminal are int?, so they start as null
        /// after the empty constructor. IdClienteSucursal and IdFacturaReferencia are plain int and
        /// start at 0 instead.
        /// </summary>
        public int? IdCaja { get; set; }
        public int? IdCliente { get; set; }
        public int IdClienteSucursal { get; set; }
        public int? IdEmisorCE { get; set; }
        public int? IdFactura { get; set; }
        public int IdFacturaReferencia { get; set; }
        public int? IdTerminal { get; set; }
        public string Login { get; set; }
        public string Mesero { get; set; }
        public string ModoPago { get; set; }
        public string Moneda { get; set; }
        public string NombreCliente { get; set; }
        public string NombreComercial { get; set; }
        public int? Numero { get; set; }
        public string NumeroComprobanteElectronico { get; set; }
        public string NumeroOrden { get; set; }
        public string Observaciones { get; set; }
        /// <summary>
        /// This is three-valued: true, false, or null when not set. A check such as
        /// PedienteEnviarHacienda == true counts null as not pending, and plain if
        /// (PedienteEnviarHacienda) does not compile.
        /// </summary>
        public bool? PedienteEnviarHacienda { get; set; }
        /// <summary>
        /// The Referencia* members describe another document by code, date, number, reason and
        /// type. Its id sits apart, in IdFacturaReferencia, which reads 0 when the empty
        /// constructor is used and nothing sets it.
        /// </summary>
        public string ReferenciaCodigoReferencia { get; set; }
        public DateTime ReferenciaFecha { get; set; }
        public string ReferenciaNumeroDocumento { get; set; }
        public string ReferenciaRazon { get; set; }
        public string ReferenciaTipoDocumento { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TipoCambioCompra { get; set; }
        public string TipoComprobanteElectronico { get; set; }
        public string TipoExoneracion { get; set; }
        public decimal Total { get; set; }
        public decimal TotalImpuestos { get; set; }
        public decimal TotalImpuestosNeto { get; set; }
        public decimal Vuelto { get; set; }

        public Factura()
        {
        }

        /// <summary>
        /// Fills every property from the column of the same name, with a type argument that matches
        /// the property type. No assignment depends on another, so their order has no effect.
        /// </summary>
        public Factura(DataRow fila)
        {
            ANombreDe = Columna.Leer<string>(fila, "ANombreDe");
            ActividadCliente = Columna.Leer<string>(fila, "ActividadCliente");
            Clave = Columna.Leer<string>(fila, "Clave");
            CodigoActividad = Columna.Leer<string>(fila, "CodigoActividad");
            DescuentoMonto = Columna.Leer<decimal>(fila, "DescuentoMonto");
            DescuentoPorcentaje = Columna.Leer<decimal>(fila, "DescuentoPorcentaje");
            DiasVencimiento = Columna.Leer<decimal>(fila, "DiasVencimiento");
            EsApartado = Columna.Leer<bool>(fila, "EsApartado");
            Estado = Columna.Leer<string>(fila, "Estado");
            EstadoHacienda = Columna.Leer<string>(fila, "EstadoHacienda");
            ExoneracionArticulo = Columna.Leer<decimal>(fila, "ExoneracionArticulo");
            ExoneracionFechaEmision = Columna.Leer<DateTime>(fila, "ExoneracionFechaEmision");
            ExoneracionInciso = Columna.Leer<decimal>(fila, "ExoneracionInciso");
            ExoneracionInstitucion = Columna.Leer<string>(fila, "ExoneracionInstitucion");
            ExoneracionMonto = Columna.Leer<decimal>(fila, "ExoneracionMonto");
            ExoneracionNumero = Columna.Leer<string>(fila, "ExoneracionNumero");
            ExoneracionPorcentaje = Columna.Leer<decimal>(fila, "ExoneracionPorcentaje");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            GeneraCE = Columna.Leer<bool>(fila, "GeneraCE");
            // The nullable reads here and below use int? or bool? as the type argument. If a
            // property is changed to a plain type, its type argument must change with it, or the
            // assignment no longer compiles.
            IdCaja = Columna.Leer<int?>(fila, "IdCaja");
            IdCliente = Columna.Leer<int?>(fila, "IdCliente");
            IdClienteSucursal = Columna.Leer<int>(fila, "IdClienteSucursal");
            IdEmisorCE = Columna.Leer<int?>(fila, "IdEmisorCE");
            IdFactura = Columna.Leer<int?>(fila, "IdFactura");
            IdFacturaReferencia = Columna.Leer<int>(fila, "IdFacturaReferencia");
            IdTerminal = Columna.Leer<int?>(fila, "IdTerminal");
            Login = Columna.Leer<string>(fila, "Login");
            Mesero = Columna.Leer<string>(fila, "Mesero");
            ModoPago = Columna.Leer<string>(fila, "ModoPago");
            Moneda = Columna.Leer<string>(fila, "Moneda");
            NombreCliente = Columna.Leer<string>(fila, "NombreCliente");
            NombreComercial = Columna.Leer<string>(fila, "NombreComercial");
            Numero = Columna.Leer<int?>(fila, "Numero");
            NumeroComprobanteElectronico = Columna.Leer<string>(fila, "NumeroComprobanteElectronico");
            NumeroOrden = Columna.Leer<string>(fila, "NumeroOrden");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            PedienteEnviarHacienda = Columna.Leer<bool?>(fila, "PedienteEnviarHacienda");
            ReferenciaCodigoReferencia = Columna.Leer<string>(fila, "ReferenciaCodigoReferencia");
            ReferenciaFecha = Columna.Leer<DateTime>(fila, "ReferenciaFecha");
            ReferenciaNumeroDocumento = Columna.Leer<string>(fila, "ReferenciaNumeroDocumento");
            ReferenciaRazon = Columna.Leer<string>(fila, "ReferenciaRazon");
            ReferenciaTipoDocumento = Columna.Leer<string>(fila, "ReferenciaTipoDocumento");
            SubTotal = Columna.Leer<decimal>(fila, "SubTotal");
            TipoCambioCompra = Columna.Leer<decimal>(fila, "TipoCambioCompra");
            TipoComprobanteElectronico = Columna.Leer<string>(fila, "TipoComprobanteElectronico");
            TipoExoneracion = Columna.Leer<string>(fila, "TipoExoneracion");
            Total = Columna.Leer<decimal>(fila, "Total");
            TotalImpuestos = Columna.Leer<decimal>(fila, "TotalImpuestos");
            TotalImpuestosNeto = Columna.Leer<decimal>(fila, "TotalImpuestosNeto");
            Vuelto = Columna.Leer<decimal>(fila, "Vuelto");
        }
    }
}
