/*
 * Runs three read-only SQL Server reports over invoices, each building a parameterized text query
 * and running it through a new Enterprise Library SqlDatabase on the connection string from
 * Utilidades. The hourly and waiter reports return the raw DataSet, filtered by a date range on
 * FechaRegistro and an optional status. The third method builds its WHERE clause from whichever
 * filters are given and maps each row to a Factura. The methods share no state, so they can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public partial class FacturaAccesoDatos
    {
        /// <summary>
        /// Returns one row per clock hour that has invoices in the range, with the invoice count,
        /// the sum of Total and the sum of DescuentoMonto; hours with no invoices are absent, not
        /// zero.
        /// </summary>
        public DataSet ReporteFacturaPorHora(DateTime fechaInicio, DateTime fechaFinal, string estado)
        {
            // The inner query labels each hour in 12-hour form: hour 0 gives '12 AM', 12 gives '12
            // PM', and hour 15 falls to the ELSE branch, 15 - 12 = 3, giving '3 PM'. Grouping by
            // both Hora and Hora2 keeps the numeric hour for ordering.
            string query = @" select Hora, Hora2, count(t.idfactura) as CantidadFacturas,sum(t.total) as Ventas,sum(t.DescuentoMonto) as DescuentoMonto
                                from (
                                SELECT DATEPART(HOUR, f.fecharegistro) as Hora,
                                CASE DATEPART(HOUR, f.fecharegistro)
                                    WHEN 0 THEN  '12 AM'
                                    WHEN 1 THEN   '1 AM'
                                    WHEN 2 THEN   '2 AM'
                                    WHEN 3 THEN   '3 AM'
                                    WHEN 4 THEN   '4 AM'
                                    WHEN 5 THEN   '5 AM'
                                    WHEN 6 THEN   '6 AM'
                                    WHEN 7 THEN   '7 AM'
                                    WHEN 8 THEN   '8 AM'
                                    WHEN 9 THEN   '9 AM'
                                    WHEN 10 THEN '10 AM'
                                    WHEN 11 THEN '11 AM'
                                    WHEN 12 THEN '12 PM'
                                    ELSE CONVERT(varchar, DATEPART(HOUR, f.fecharegistro)-12) + ' PM'
                                END as Hora2,
                                f.idfactura,
                                f.total,
                                f.DescuentoMonto
                                FROM factura f
                                where(convert(date ,f.FechaRegistro) >= @FechaInicio and convert(date ,f.FechaRegistro) <=  @FechaFinal) 
                                and (@Estado is null or f.Estado = @Estado)

                                ) as t
                                group by t.hora,t.hora2
                                order by t.hora ";
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(query);
            // Both bounds are compared as dates, the start bound sent as its day, so the time part
            // is dropped and the end day is included in full: 1st to 1st returns that whole day.
            db.AddInParameter(cmd, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            db.AddInParameter(cmd, "@FechaFinal", DbType.DateTime, fechaFinal);
            // The SQL test "@Estado is null" skips the status filter only for a null value; an
            // empty string is not null and matches only invoices whose Estado is empty.
            db.AddInParameter(cmd, "@Estado", DbType.String, estado);

            return db.ExecuteDataSet(cmd);
        }
        /// <summary>
        /// Sums PrecioConImpuesto of the invoice items whose Comentario is 'Servicio Mesero', one
        /// row per waiter, with the same date and status filters as the hourly report.
        /// </summary>
        public System.Data.DataSet ReporteMesero(DateTime fechaInicio, DateTime fechaFinal, string estado)
        {
            // All invoices with a null Mesero form a single group, shown under the label 'Sin
            // mesero'.
            string query = @"select SUM( fi.PrecioConImpuesto) as PrecioConImpuesto, 
                                case when f.Mesero is null then 'Sin mesero'
                                    else f.Mesero
                                end as Mesero
                                from FacturaItem fi
                                inner join Factura f on fi.IdFactura = f.IdFactura
                                where Comentario ='Servicio Mesero'
                                and convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal
                                and (@Estado is null or f.Estado = @Estado)
                               
                                group by  f.Mesero";
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(query);
            db.AddInParameter(cmd, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            db.AddInParameter(cmd, "@FechaFinal", DbType.DateTime, fechaFinal);
            db.AddInParameter(cmd, "@Estado", DbType.String, estado);

            return db.ExecuteDataSet(cmd);
        }
        /// <summary>
        /// Lists invoices with their client name and order numbers, optionally filtered by status
        /// and by order number. An empty result gives an empty list, not null.
        /// </summary>
        public List<Factura> ListaFacturaOrden(string estadoFactura, string numeroOrden)
        {
            DataSet ds = null;
            // The NumeroOrden column joins every order of the invoice with a leading comma each,
            // so orders 12 and 15 give ",12,15", and an invoice with no orders gets null. The
            // client name falls back to ANombreDe when there is no matching Cliente row.
            string query = @"SELECT f.IdFactura,
		f.IdCliente,
		f.IdCaja,
		f.Numero,
		f.TipoComprobanteElectronico,
		f.NumeroComprobanteElectronico,
		f.Clave,
		f.FechaRegistro,
		f.ModoPago,
		f.SubTotal,
		f.DescuentoPorcentaje,
		f.DescuentoMonto,
		f.TotalImpuestos,
		f.Total,
		f.Vuelto,
		f.Estado,
		f.EstadoHacienda,
		f.PedienteEnviarHacienda,
		f.Observaciones,
        f.Moneda,
        f.TipoCambioCompra,
        f.DiasVencimiento,
        f.TotalImpuestosNeto,
        f.TipoExoneracion,
        f.ExoneracionNumero,
        f.ExoneracionInstitucion,
        f.ExoneracionFechaEmision,
        f.ExoneracionMonto,
        f.ExoneracionPorcentaje,
        f.CodigoActividad,
        f.IdFacturaReferencia,       
        f.ReferenciaTipoDocumento,
        f.ReferenciaCodigoReferencia,
        f.ReferenciaFecha,
        f.ReferenciaNumeroDocumento,
        f.ReferenciaRazon,
        f.NombreComercial,
        f.EsApartado,
        f.Mesero,
        f.IdClienteSucursal,
        f.IdEmisorCE,
        aNombreDe,
        ISNULL(cl.Nombre, f.ANombreDe) AS nombreCliente,
        (select  ',' + o.NumeroOrden  from Orden  o where f.IdFactura = o.IdFactura FOR XML PATH('') )as NumeroOrden
  FROM  Factura f
  left join Cliente cl on f.IdCliente = cl.IdCliente
  where 1= 1";
            // The "where 1= 1" base lets each optional filter be appended with a plain "and". An
            // empty status means no status filter here, unlike the two reports above.
            if (!string.IsNullOrEmpty(estadoFactura))
            {
                query += " and f.Estado = @Estado ";
            }          
            // An empty or null order number adds no filter either; a given one keeps the invoices
            // linked to an order of that number.
            if (!string.IsNullOrEmpty(numeroOrden))
            {
                // EXISTS keeps one row per invoice even when several of its orders match.
                query += " and exists (select o.IdFactura from Orden o where o.IdFactura = f.IdFactura and o.NumeroOrden = @NumeroOrden) ";
            }
            // Rows come back sorted by IdFactura.
            query += " order by IdFactura";
            List<Factura> lista = new List<Factura>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(query);
            // These checks must match the ones that appended the clauses, or the command would
            // reference a parameter that was never added.
            if (!string.IsNullOrEmpty(estadoFactura))
            {
                db.AddInParameter(cmd, "@Estado", DbType.String, estadoFactura);
            }
            if (!string.IsNullOrEmpty(numeroOrden))
            {
                db.AddInParameter(cmd, "@NumeroOrden", DbType.String, numeroOrden);
            }
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each row is turned into a Factura by its DataRow constructor, in the order
                    // the query returned.
                    lista.Add(new Factura(dr));
                }
            }
            return lista;
        }
    }
}
