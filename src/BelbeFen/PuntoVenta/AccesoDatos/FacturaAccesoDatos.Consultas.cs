/*
 * Reads invoices from SQL Server for the point-of-sale data layer. Results come back either as
 * Factura objects, one per row, or as a raw DataSet for reports. Every method follows the same
 * path: build a SqlDatabase from Comun.Utilidades.ObtenerStringConexion(), prepare a text or
 * stored-procedure command, bind parameters, run ExecuteDataSet, and map the first table if it has
 * rows. No state is kept between calls, so the methods can be called in any order. The queries
 * differ in how they filter. Some append optional filters, one delegates to a stored procedure,
 * and others use fixed date, state or id predicates where a null parameter disables the test.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public partial class FacturaAccesoDatos
    {
        /// <summary>
        /// Returns at most 1000 invoices, newest IdFactura first, each with its Caja login and
        /// client name. The inner join on Caja drops any invoice whose IdCaja has no Caja row. The
        /// left join on Cliente keeps invoices without a client, and their nombreCliente comes back
        /// null.
        /// </summary>
        public List<Factura> ObtenerTodos()
        {
            DataSet ds = null;
            List<Factura> lista = new List<Factura>();

            string sql = @"
                                select top(1000) IdFactura,
		                        f.IdCliente,
		                        f.IdCaja,
		                        Numero,
		                        TipoComprobanteElectronico,
		                        NumeroComprobanteElectronico,
		                        Clave,
		                        FechaRegistro,
		                        ModoPago,
		                        SubTotal,
		                        DescuentoPorcentaje,
		                        DescuentoMonto,
		                        TotalImpuestos,
		                        Total,
		                        Vuelto,
		                        f.Estado,
		                        EstadoHacienda,
		                        PedienteEnviarHacienda,
		                        observaciones,
			                        c.Login,
			                        cl.Nombre as nombreCliente,
                                Moneda,
                                TipoCambioCompra,
                                DiasVencimiento,
                                TotalImpuestosNeto,
                                CodigoActividad,
                                    IdFacturaReferencia,
                                    ANombreDe,
                                ReferenciaTipoDocumento,
                                ReferenciaCodigoReferencia,
                                ReferenciaFecha,
                                ReferenciaNumeroDocumento,
                                ReferenciaRazon,
                                f.NombreComercial,
                                EsApartado,
                                f.IdClienteSucursal,
                                f.GeneraCE,
                                f.ActividadCliente,
                                f.ExoneracionArticulo,
                                f.ExoneracionInciso              
	                        from 	Factura f
	                        inner join Caja c on c.IdCaja = f.IdCaja
	                        left join Cliente cl on cl.IdCliente = f.IdCliente
                            order by IdFactura desc
                                ";

            // A new SqlDatabase is built on every call from the shared connection string.
            Database db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand dbCommand = db.GetSqlStringCommand(sql);

            ds = db.ExecuteDataSet(dbCommand);

            // With no rows, or no table at all, the list is returned empty rather than null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    lista.Add(new Factura(dr));
                }
            }

            return lista;
        }

        /// <summary>
        /// Delegates the filtering to the stored procedure paConsultarFactura. The procedure
        /// receives 19 fields of the sample invoice, and whatever it returns is mapped row by row
        /// into Factura objects.
        /// </summary>
        public List<Factura> Consultar(Factura factura)
        {
            DataSet ds = null;
            List<Factura> lista = new List<Factura>();

            Database db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand dbCommand = db.GetStoredProcCommand("paConsultarFactura");

            // Every field is bound, whether set or not, so the procedure always receives the full
            // parameter list. How it treats each value is decided in the procedure.
            db.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, factura.IdFactura);
            db.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, factura.IdCliente);
            db.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, factura.IdCaja);
            db.AddInParameter(dbCommand, "@Numero", DbType.Int32, factura.Numero);
            db.AddInParameter(dbCommand, "@TipoComprobanteElectronico", DbType.AnsiStringFixedLength, factura.TipoComprobanteElectronico);
            db.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, factura.NumeroComprobanteElectronico);
            db.AddInParameter(dbCommand, "@Clave", DbType.AnsiString, factura.Clave);
            db.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, factura.FechaRegistro);
            db.AddInParameter(dbCommand, "@ModoPago", DbType.AnsiStringFixedLength, factura.ModoPago);
            db.AddInParameter(dbCommand, "@SubTotal", DbType.Decimal, factura.SubTotal);
            db.AddInParameter(dbCommand, "@DescuentoPorcentaje", DbType.Decimal, factura.DescuentoPorcentaje);
            db.AddInParameter(dbCommand, "@DescuentoMonto", DbType.Decimal, factura.DescuentoMonto);
            db.AddInParameter(dbCommand, "@TotalImpuestos", DbType.Decimal, factura.TotalImpuestos);
            db.AddInParameter(dbCommand, "@Total", DbType.Decimal, factura.Total);
            db.AddInParameter(dbCommand, "@Vuelto", DbType.Decimal, factura.Vuelto);
            db.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, factura.Estado);
            db.AddInParameter(dbCommand, "@EstadoHacienda", DbType.AnsiStringFixedLength, factura.EstadoHacienda);
            db.AddInParameter(dbCommand, "@PedienteEnviarHacienda", DbType.Boolean, factura.PedienteEnviarHacienda);
            db.AddInParameter(dbCommand, "@Observaciones", DbType.AnsiString, factura.Observaciones);

            ds = db.ExecuteDataSet(dbCommand);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    lista.Add(new Factura(dr));
                }
            }

            return lista;
        }


        /// <summary>
        /// Builds the query text at run time. Only the filters whose field is set on the sample
        /// invoice are appended, and each filter gets a matching SqlParameter. The top argument
        /// optionally limits how many of the newest rows come back.
        /// </summary>
        public List<Factura> ConsultarConDetalle(Factura factura, string top)
        {
            DataSet ds = null;

            // A null or empty top leaves the select unlimited. A null top is concatenated as empty
            // text.
            if(!string.IsNullOrEmpty(top))
            {
                int cantidadTop;
                // Only a value that parses as an integer reaches the SQL text, and anything else
                // is replaced by an empty string. For example, " 50 " becomes "top(50)", while
                // "abc" becomes "" and returns all matching rows.
                top = int.TryParse(top.Trim(), out cantidadTop) ? "top(" + cantidadTop + ")" : string.Empty;
            }

            // This select adds the exoneration columns and c.IdTerminal, where ObtenerTodos reads
            // c.Login. It ends in "where 1 = 1" so every optional filter below can simply start
            // with "and".
            string sql = @"select " + top + @"	IdFactura,
			                        f.IdCliente,
			                        f.IdCaja,
			                        Numero,
			                        TipoComprobanteElectronico,
			                        NumeroComprobanteElectronico,
			                        Clave,
			                        FechaRegistro,
			                        ModoPago,
			                        SubTotal,
			                        DescuentoPorcentaje,
			                        DescuentoMonto,
			                        TotalImpuestos,
			                        Total,
			                        Vuelto,
			                        f.Estado,
			                        EstadoHacienda,
			                        PedienteEnviarHacienda,
			                        f.Observaciones,
			                        c.IdTerminal,
			                        cl.Nombre as nombreCliente,
                                     Moneda,
                                     TipoCambioCompra,
                                    DiasVencimiento,
                                    TotalImpuestosNeto,
                                    TipoExoneracion,
                                    ExoneracionNumero,
                                    ExoneracionInstitucion,
                                    ExoneracionFechaEmision,
                                    ExoneracionMonto,
                                    ExoneracionPorcentaje,
                                    CodigoActividad,
                                    IdFacturaReferencia,
                                    ANombreDe,
                                    ReferenciaTipoDocumento,
                                    ReferenciaCodigoReferencia,
                                    ReferenciaFecha,
                                    ReferenciaNumeroDocumento,
                                    ReferenciaRazon,
                                    EsApartado,
                                    f.IdClienteSucursal,
                                    f.GeneraCE,
                                    f.ActividadCliente,
                                f.ExoneracionArticulo,
                                f.ExoneracionInciso                   
	                        from	Factura f
	                        inner join Caja c on c.IdCaja = f.IdCaja
	                        left join Cliente cl on f.IdCliente = cl.IdCliente
                            where 1 = 1 ";

            // Parameters are collected here and attached to the command only after the SQL text is
            // complete. Each entry must match a placeholder appended in the same branch.
            List<System.Data.SqlClient.SqlParameter> parametros = new List<System.Data.SqlClient.SqlParameter>();

            if (factura.IdFactura.HasValue)
            {
                sql += " and  (@IdFactura is null or IdFactura = @IdFactura) ";
                // SqlParameter(name, value) infers the database type from the runtime value, here
                // a nullable int.
                parametros.Add(new System.Data.SqlClient.SqlParameter("@IdFactura", factura.IdFactura));
            }

            if (factura.IdCliente.HasValue)
            {
                sql += " and  (@IdCliente is null or f.IdCliente = @IdCliente) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@IdCliente", factura.IdCliente));
            }
            
            if (factura.IdCaja.HasValue)
            {
                sql += " and (@IdCaja is null or f.IdCaja = @IdCaja) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@IdCaja", factura.IdCaja));
            }

            if (factura.Numero.HasValue)
            {
                sql += " and (@Numero is null or Numero = @Numero) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@Numero", factura.Numero));
            }

            if (factura.TipoComprobanteElectronico != null)
            {
                sql += " and (@TipoComprobanteElectronico is null or TipoComprobanteElectronico = @TipoComprobanteElectronico) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@TipoComprobanteElectronico", factura.TipoComprobanteElectronico));
            }

            // Unlike the other text fields, an empty string here is skipped as well as null. A
            // given value matches when it appears anywhere in the electronic number, because it is
            // wrapped in '%' on both sides.
            if (!string.IsNullOrEmpty(factura.NumeroComprobanteElectronico))
            {
                sql += " and (@NumeroComprobanteElectronico is null or NumeroComprobanteElectronico like '%'+@NumeroComprobanteElectronico+'%') ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@NumeroComprobanteElectronico", factura.NumeroComprobanteElectronico));
            }

            if (factura.Clave != null)
            {
                // The caller's Clave is used as the LIKE pattern exactly as given, so any % or _
                // in it act as wildcards. Without them, the filter requires an exact match.
                sql += " and (@Clave is null or Clave like @Clave) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@Clave", factura.Clave));
            }



            // The Estado column is qualified with f because Caja and Cliente are also joined and
            // may carry an Estado column as well.
            if (factura.Estado != null)
            {
                sql += " and (@Estado is null or f.Estado = @Estado) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@Estado", factura.Estado));
            }

            if (factura.EstadoHacienda != null)
            {
                sql += " and (@EstadoHacienda is null or EstadoHacienda = @EstadoHacienda) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@EstadoHacienda", factura.EstadoHacienda));
            }

            if (factura.PedienteEnviarHacienda.HasValue)
            {
                sql += " and (@PedienteEnviarHacienda is null or PedienteEnviarHacienda = @PedienteEnviarHacienda) ";
                parametros.Add(new System.Data.SqlClient.SqlParameter("@PedienteEnviarHacienda", factura.PedienteEnviarHacienda));
            }

            // The ordering is appended after all filters, because it must come after the where
            // clause.
            sql += " order by IdFactura desc";

            List<Factura> lista = new List<Factura>();

            Database db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand dbCommand = db.GetSqlStringCommand(sql);

            // The DbCommand returned by SqlDatabase accepts SqlParameter instances. The parameters
            // are matched by name, so the order they were added in does not matter.
            dbCommand.Parameters.AddRange(parametros.ToArray());

            ds = db.ExecuteDataSet(dbCommand);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    lista.Add(new Factura(dr));
                }
            }

            return lista;
        }

        /// <summary>
        /// Returns every column of invoices registered within the date range, counting both ends,
        /// in the state given; a null estado matches every state.
        /// </summary>
        public List<Factura> ObtenerFacturaPorFechaYEstado(DateTime fechaInicio, DateTime fechaFina, string estado)
        {
            DataSet ds = null;
            List<Factura> lista = new List<Factura>();

            // convert(date, ...) drops the time of day of FechaRegistro, and the start bound goes
            // as its day. An end date at midnight therefore still includes invoices registered
            // later that same day.
            string SQL = "select * from factura where convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal and (@Estado is null or Estado = @Estado) ";

            // The query reads only the Factura table with select *. The mapped invoices therefore
            // carry no client name, Caja login or terminal, unlike the joined queries.
            Database db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand dbCommand = db.GetSqlStringCommand(SQL);

            db.AddInParameter(dbCommand, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            // fechaFina is sent unchanged. Because the column side is reduced to a date, any time
            // on the end day still admits that whole day.
            db.AddInParameter(dbCommand, "@FechaFinal", DbType.DateTime, fechaFina);
            db.AddInParameter(dbCommand, "@Estado", DbType.String, estado);

            ds = db.ExecuteDataSet(dbCommand);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    lista.Add(new Factura(dr));
                }
            }

            return lista;
        }

        /// <summary>
        /// Returns one row per invoice line for the date range and state, for reporting, without
        /// mapping into entities. The inner join on FacturaItem leaves out invoices that have no
        /// lines. The left join on Item keeps lines whose item is missing, with a null ItemNombre.
        /// </summary>
        public DataSet ReporteFacturaDetalle(DateTime fechaInicio, DateTime fechaFinal, string estado)
        {
            // In the VentasExentas case, AND binds tighter than OR. A line counts as exempt when
            // its tax is null, or when its tax is 0.00 and its type is not '01'. For example, a
            // line with tax 0.00 and type '02' puts its Total in VentasExentas, while tax 0.00
            // with type '01' puts it only in Servicio.
            string query = @"select f.IdFactura, f.NumeroComprobanteElectronico,f.Numero,f.FechaRegistro,c.Nombre,f.SubTotal,f.Total, 
                                fi.Cantidad,fi.SubTotal as SubTotalItem,fi.ImpuestoPorcentaje,fi.TotalImpuestos,fi.Total as TotalItem, i.Nombre as ItemNombre, fi.Comentario,fi.PrecioSinImpuesto, fi.DescuentoMonto, 
                                f.TipoComprobanteElectronico,f.Estado,f.EstadoHacienda, 
                                 CASE  WHEN fi.TotalImpuestos IS null or fi.TotalImpuestos = 0.00 and(fi.TipoFacturaItem is null or fi.TipoFacturaItem <> '01') THEN fi.Total   ELSE  0 END as VentasExentas, 
                                 CASE   WHEN fi.TotalImpuestos IS not null and fi.TotalImpuestos <> 0 THEN fi.Total  ELSE 0 END as VentasGrabas,
                                 CASE  WHEN fi.TipoFacturaItem = '01' THEN fi.Total   ELSE  0 END as Servicio
 
                                from Factura f
                                inner join FacturaItem fi on f.IdFactura = fi.IdFactura 
                                left join Item i on i.IdItem = fi.IdItem 
                                left join Cliente c on f.IdCliente = c.IdCliente
                                where convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal
                                and (@Estado is null or f.Estado = @Estado)";


            Database db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand dbCommand = db.GetSqlStringCommand(query);

            // The date bounds follow the same rule as ObtenerFacturaPorFechaYEstado: the start
            // date is reduced to its day, and the end day is included whole. A null estado matches
            // every state.
            db.AddInParameter(dbCommand, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            db.AddInParameter(dbCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
            db.AddInParameter(dbCommand, "@Estado", DbType.String, estado);
      

            // The DataSet is returned as produced, so callers read columns by the aliases in the
            // query, such as SubTotalItem, TotalItem and ItemNombre.
            return db.ExecuteDataSet(dbCommand);


        }


        /// <summary>
        /// Returns header data for printing invoices. Passing both arguments null returns every
        /// invoice, one gives a single invoice, and the other gives all invoices of a Caja. Both
        /// left joins keep invoices that have no client or no Caja row.
        /// </summary>
        public DataSet ReporteFactura(int? idFactura, int? idCaja)
        {
            // When IdFactura is null, NombreCliente becomes 'A nombre de ' plus ANombreDe, and a
            // null ANombreDe makes the whole value null under SQL Server's default concatenation
            // rules. Vence adds DiasVencimiento days to FechaRegistro and keeps the time of day,
            // so 30 gives the same time 30 days later. A null DiasVencimiento gives a null Vence.
            string query = @"select  IdFactura, f.IdCliente, f.IdCaja, Numero, TipoComprobanteElectronico, NumeroComprobanteElectronico, Clave, FechaRegistro, ModoPago, 
	                                SubTotal, DescuentoPorcentaje, DescuentoMonto, TotalImpuestos, Total, Vuelto, f.Estado, EstadoHacienda, PedienteEnviarHacienda, Observaciones, 
                                    case when f.IdCliente is null then 'A nombre de '+F.ANombreDe
                                        else
                                        c.Nombre
                                        end as NombreCliente, ca.Login, c.Identificacion,Moneda, TipoCambioCompra,
                                    DATEADD(day, DiasVencimiento, FechaRegistro) as Vence
                                from Factura F
                                left join Cliente c on f.IdCliente = c.IdCliente
                                left join Caja ca on f.IdCaja = ca.IdCaja
                                where (@IdFactura is null or  f.IdFactura = @IdFactura)
                                and (@IdCaja is null or  f.IdCaja = @IdCaja)";


            Database db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand dbCommand = db.GetSqlStringCommand(query);

            // AddInParameter receives the nullable ints directly. A missing value is what makes
            // the matching "is null" test in the where clause true.
            db.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, idFactura);
            db.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, idCaja);

            return db.ExecuteDataSet(dbCommand);


        }
    }
}
