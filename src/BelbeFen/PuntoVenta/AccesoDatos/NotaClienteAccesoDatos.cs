/*
 * Reads and writes NotaCliente rows in SQL Server through Enterprise Library's SqlDatabase.
 * Inserts and the detailed search use inline SQL, while update, delete and the plain lookups call
 * stored procedures. No state is shared between calls: each method builds its own SqlDatabase from
 * Comun.Utilidades.ObtenerStringConexion(), binds entity properties as typed input parameters and
 * executes once. Writes return the count reported by ExecuteNonQuery. Reads turn the first result
 * table into NotaCliente objects through the NotaCliente(DataRow) constructor, giving null from
 * Obtener and an empty list from the list methods when nothing comes back.
 */
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    /// <summary>
    /// Has no fields, so its methods do not depend on each other's calls or on how long an instance
    /// lives; only Existe relies on another method, Obtener.
    /// </summary>
    public class NotaClienteAccesoDatos
    {
        /// <summary>
        /// True when paObtenerNotaCliente returns at least one row for notaCliente.IdNotaCliente.
        /// Only that id is read from the argument. Each check costs a full single-row fetch and
        /// mapping through Obtener.
        /// </summary>
        public bool Existe(NotaCliente notaCliente) 
        {
            return Obtener(notaCliente) != null;
        }

        /// <summary>
        /// Inserts one row with inline SQL. IdNotaCliente is written from the entity like any other
        /// column, so the caller must supply the key; the statement neither generates nor returns
        /// one. The result is the affected-row count from ExecuteNonQuery, 1 for a normal
        /// single-row insert.
        /// </summary>
        public int Insertar(NotaCliente notaCliente)
        {
            // Columns and values are paired by position, not by name. Adding a column means adding
            // it to both lists at the same place plus a matching AddInParameter below; otherwise
            // SQL Server rejects the statement or stores values in the wrong columns.
            string query =  @" insert into NotaCliente 	
	                            (
		                            IdNotaCliente,
		                            IdFactura,
		                            IdCliente,
		                            IdCaja,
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
		                            Estado,
		                            EstadoHacienda,
		                            PedienteEnviarHacienda,
		                            Observaciones,
		                            InformacionReferenciaTipoDocumento,
		                            InformacionReferenciaNumero,
		                            InformacionReferenciaFechaEmision,
		                            InformacionReferenciaCodigo,
		                            InformacionReferenciaRazon,
                                    TotalImpuestosNeto
                                  ,ExoneracionMonto
                                  ,CodigoActividad
                                  ,Moneda
                                  ,TipoCambioCompra
	                            )
	                            values 	
	                            (
		                            @IdNotaCliente,
		                            @IdFactura,
		                            @IdCliente,
		                            @IdCaja,
		                            @Numero,
		                            @TipoComprobanteElectronico,
		                            @NumeroComprobanteElectronico,
		                            @Clave,
		                            @FechaRegistro,
		                            @ModoPago,
		                            @SubTotal,
		                            @DescuentoPorcentaje,
		                            @DescuentoMonto,
		                            @TotalImpuestos,
		                            @Total,
		                            @Vuelto,
		                            @Estado,
		                            @EstadoHacienda,
		                            @PedienteEnviarHacienda,
		                            @Observaciones,
		                            @InformacionReferenciaTipoDocumento,
		                            @InformacionReferenciaNumero,
		                            @InformacionReferenciaFechaEmision,
		                            @InformacionReferenciaCodigo,
		                            @InformacionReferenciaRazon,
                                    @TotalImpuestosNeto
                                  ,@ExoneracionMonto
                                  ,@CodigoActividad
                                  ,@Moneda
                                  ,@TipoCambioCompra
	                            )";
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = database.GetSqlStringCommand(query);
			
			// Each name here must match an @name in the query text exactly. AnsiStringFixedLength
			// is sent as a fixed-length non-Unicode string and AnsiString as a variable-length
			// non-Unicode string.
			database.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaCliente.IdNotaCliente);
database.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, notaCliente.IdFactura);
database.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, notaCliente.IdCliente);
database.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, notaCliente.IdCaja);
database.AddInParameter(dbCommand, "@Numero", DbType.Int32, notaCliente.Numero);
database.AddInParameter(dbCommand, "@TipoComprobanteElectronico", DbType.AnsiStringFixedLength, notaCliente.TipoComprobanteElectronico);
database.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, notaCliente.NumeroComprobanteElectronico);
database.AddInParameter(dbCommand, "@Clave", DbType.AnsiString, notaCliente.Clave);
database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, notaCliente.FechaRegistro);
database.AddInParameter(dbCommand, "@ModoPago", DbType.AnsiStringFixedLength, notaCliente.ModoPago);
database.AddInParameter(dbCommand, "@SubTotal", DbType.Decimal, notaCliente.SubTotal);
database.AddInParameter(dbCommand, "@DescuentoPorcentaje", DbType.Decimal, notaCliente.DescuentoPorcentaje);
database.AddInParameter(dbCommand, "@DescuentoMonto", DbType.Decimal, notaCliente.DescuentoMonto);
database.AddInParameter(dbCommand, "@TotalImpuestos", DbType.Decimal, notaCliente.TotalImpuestos);
database.AddInParameter(dbCommand, "@Total", DbType.Decimal, notaCliente.Total);
database.AddInParameter(dbCommand, "@Vuelto", DbType.Decimal, notaCliente.Vuelto);
database.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, notaCliente.Estado);
database.AddInParameter(dbCommand, "@EstadoHacienda", DbType.AnsiStringFixedLength, notaCliente.EstadoHacienda);
database.AddInParameter(dbCommand, "@PedienteEnviarHacienda", DbType.Boolean, notaCliente.PedienteEnviarHacienda);
database.AddInParameter(dbCommand, "@Observaciones", DbType.AnsiString, notaCliente.Observaciones);
database.AddInParameter(dbCommand, "@InformacionReferenciaTipoDocumento", DbType.AnsiString, notaCliente.InformacionReferenciaTipoDocumento);
database.AddInParameter(dbCommand, "@InformacionReferenciaNumero", DbType.AnsiString, notaCliente.InformacionReferenciaNumero);
database.AddInParameter(dbCommand, "@InformacionReferenciaFechaEmision", DbType.DateTime, notaCliente.InformacionReferenciaFechaEmision);
database.AddInParameter(dbCommand, "@InformacionReferenciaCodigo", DbType.AnsiString, notaCliente.InformacionReferenciaCodigo);
database.AddInParameter(dbCommand, "@InformacionReferenciaRazon", DbType.AnsiString, notaCliente.InformacionReferenciaRazon);
// TotalImpuestosNeto, ExoneracionMonto, CodigoActividad, Moneda and TipoCambioCompra are sent only
// by this method; Modificar and Consultar do not pass them.
database.AddInParameter(dbCommand, "@TotalImpuestosNeto", DbType.Decimal, notaCliente.TotalImpuestosNeto);
database.AddInParameter(dbCommand, "@ExoneracionMonto", DbType.Decimal, notaCliente.ExoneracionMonto);
database.AddInParameter(dbCommand, "@CodigoActividad", DbType.AnsiString, notaCliente.CodigoActividad);
database.AddInParameter(dbCommand, "@Moneda", DbType.AnsiString, notaCliente.Moneda);
database.AddInParameter(dbCommand, "@TipoCambioCompra", DbType.Decimal, notaCliente.TipoCambioCompra);
			
            return database.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Calls paModificarNotaCliente with the same 25 values Insertar sends, up to
        /// InformacionReferenciaRazon. TotalImpuestosNeto, ExoneracionMonto, CodigoActividad,
        /// Moneda and TipoCambioCompra are not passed, so changes to those entity properties are
        /// not written by this call. Returns the count that ExecuteNonQuery reports.
        /// </summary>
        public int Modificar(NotaCliente notaCliente)
        {
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            // Stored procedure parameters are matched by name, so the order of the calls below
            // does not matter. Each name must still be a parameter that paModificarNotaCliente
            // declares.
            DbCommand dbCommand = database.GetStoredProcCommand("paModificarNotaCliente");
			
			database.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaCliente.IdNotaCliente);
database.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, notaCliente.IdFactura);
database.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, notaCliente.IdCliente);
database.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, notaCliente.IdCaja);
database.AddInParameter(dbCommand, "@Numero", DbType.Int32, notaCliente.Numero);
database.AddInParameter(dbCommand, "@TipoComprobanteElectronico", DbType.AnsiStringFixedLength, notaCliente.TipoComprobanteElectronico);
database.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, notaCliente.NumeroComprobanteElectronico);
database.AddInParameter(dbCommand, "@Clave", DbType.AnsiString, notaCliente.Clave);
database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, notaCliente.FechaRegistro);
database.AddInParameter(dbCommand, "@ModoPago", DbType.AnsiStringFixedLength, notaCliente.ModoPago);
database.AddInParameter(dbCommand, "@SubTotal", DbType.Decimal, notaCliente.SubTotal);
database.AddInParameter(dbCommand, "@DescuentoPorcentaje", DbType.Decimal, notaCliente.DescuentoPorcentaje);
database.AddInParameter(dbCommand, "@DescuentoMonto", DbType.Decimal, notaCliente.DescuentoMonto);
database.AddInParameter(dbCommand, "@TotalImpuestos", DbType.Decimal, notaCliente.TotalImpuestos);
database.AddInParameter(dbCommand, "@Total", DbType.Decimal, notaCliente.Total);
database.AddInParameter(dbCommand, "@Vuelto", DbType.Decimal, notaCliente.Vuelto);
database.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, notaCliente.Estado);
database.AddInParameter(dbCommand, "@EstadoHacienda", DbType.AnsiStringFixedLength, notaCliente.EstadoHacienda);
database.AddInParameter(dbCommand, "@PedienteEnviarHacienda", DbType.Boolean, notaCliente.PedienteEnviarHacienda);
database.AddInParameter(dbCommand, "@Observaciones", DbType.AnsiString, notaCliente.Observaciones);
database.AddInParameter(dbCommand, "@InformacionReferenciaTipoDocumento", DbType.AnsiString, notaCliente.InformacionReferenciaTipoDocumento);
database.AddInParameter(dbCommand, "@InformacionReferenciaNumero", DbType.AnsiString, notaCliente.InformacionReferenciaNumero);
database.AddInParameter(dbCommand, "@InformacionReferenciaFechaEmision", DbType.DateTime, notaCliente.InformacionReferenciaFechaEmision);
database.AddInParameter(dbCommand, "@InformacionReferenciaCodigo", DbType.AnsiString, notaCliente.InformacionReferenciaCodigo);
database.AddInParameter(dbCommand, "@InformacionReferenciaRazon", DbType.AnsiString, notaCliente.InformacionReferenciaRazon);
			
            return database.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Sends only IdNotaCliente to paEliminarNotaCliente; every other property of the argument
        /// is ignored. Returns the count that ExecuteNonQuery reports.
        /// </summary>
        public int Eliminar(NotaCliente notaCliente)
        {
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = database.GetStoredProcCommand("paEliminarNotaCliente");
			
			database.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaCliente.IdNotaCliente);
			
            return database.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Looks up by IdNotaCliente through paObtenerNotaCliente and maps only the first row of
        /// the first result table, ignoring any further rows. Returns null when there is no table
        /// or no row, which is the case Existe tests for.
        /// </summary>
        public NotaCliente Obtener(NotaCliente notaCliente)
        {
            DataSet datos = null;            
            SqlDatabase database= new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            NotaCliente dato;
            DbCommand dbCommand= database.GetStoredProcCommand("paObtenerNotaCliente");
			
			database.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaCliente.IdNotaCliente);
			
            datos=database.ExecuteDataSet(dbCommand);
            // The checks run in order: a missing DataSet, a procedure that returns no result set,
            // then an empty result. Without them, Tables[0] or Rows[0] would throw instead of
            // yielding null.
            if (datos != null && datos.Tables.Count > 0 && datos.Tables[0].Rows.Count > 0)
            {
                dato = new NotaCliente(datos.Tables[0].Rows[0]);
            }
            else
            {
                dato = null;
            }
            return dato;
        }

        /// <summary>
        /// Runs paObtenerTodosNotaCliente with no parameters and maps every row of the first result
        /// table in the order the procedure returns them. The list is created before the query
        /// runs, so the caller gets an empty list, never null, when nothing comes back.
        /// </summary>
        public List<NotaCliente> ObtenerTodos()
        {
            DataSet datos = null;
            List<NotaCliente> listaDatos = new List<NotaCliente>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = database.GetStoredProcCommand("paObtenerTodosNotaCliente");
            datos = database.ExecuteDataSet(dbCommand);

            if (datos != null && datos.Tables.Count > 0 && datos.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in datos.Tables[0].Rows)
                {
                    listaDatos.Add(new NotaCliente(item));
                }
            }
            return listaDatos;
        }

		/// <summary>
		/// Searches through paConsultarNotaCliente, passing the same 25 entity values that
		/// Modificar passes. How each value narrows the result is decided inside the procedure.
		/// Every returned row becomes a NotaCliente, and no match yields an empty list.
		/// </summary>
		public List<NotaCliente> Consultar(NotaCliente notaCliente)
        {
            DataSet datos = null;
            List<NotaCliente> listaDatos = new List<NotaCliente>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = database.GetStoredProcCommand("paConsultarNotaCliente");
			
			database.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaCliente.IdNotaCliente);
database.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, notaCliente.IdFactura);
database.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, notaCliente.IdCliente);
database.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, notaCliente.IdCaja);
database.AddInParameter(dbCommand, "@Numero", DbType.Int32, notaCliente.Numero);
database.AddInParameter(dbCommand, "@TipoComprobanteElectronico", DbType.AnsiStringFixedLength, notaCliente.TipoComprobanteElectronico);
database.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, notaCliente.NumeroComprobanteElectronico);
database.AddInParameter(dbCommand, "@Clave", DbType.AnsiString, notaCliente.Clave);
database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, notaCliente.FechaRegistro);
database.AddInParameter(dbCommand, "@ModoPago", DbType.AnsiStringFixedLength, notaCliente.ModoPago);
database.AddInParameter(dbCommand, "@SubTotal", DbType.Decimal, notaCliente.SubTotal);
database.AddInParameter(dbCommand, "@DescuentoPorcentaje", DbType.Decimal, notaCliente.DescuentoPorcentaje);
database.AddInParameter(dbCommand, "@DescuentoMonto", DbType.Decimal, notaCliente.DescuentoMonto);
database.AddInParameter(dbCommand, "@TotalImpuestos", DbType.Decimal, notaCliente.TotalImpuestos);
database.AddInParameter(dbCommand, "@Total", DbType.Decimal, notaCliente.Total);
database.AddInParameter(dbCommand, "@Vuelto", DbType.Decimal, notaCliente.Vuelto);
database.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, notaCliente.Estado);
database.AddInParameter(dbCommand, "@EstadoHacienda", DbType.AnsiStringFixedLength, notaCliente.EstadoHacienda);
database.AddInParameter(dbCommand, "@PedienteEnviarHacienda", DbType.Boolean, notaCliente.PedienteEnviarHacienda);
database.AddInParameter(dbCommand, "@Observaciones", DbType.AnsiString, notaCliente.Observaciones);
database.AddInParameter(dbCommand, "@InformacionReferenciaTipoDocumento", DbType.AnsiString, notaCliente.InformacionReferenciaTipoDocumento);
database.AddInParameter(dbCommand, "@InformacionReferenciaNumero", DbType.AnsiString, notaCliente.InformacionReferenciaNumero);
database.AddInParameter(dbCommand, "@InformacionReferenciaFechaEmision", DbType.DateTime, notaCliente.InformacionReferenciaFechaEmision);
database.AddInParameter(dbCommand, "@InformacionReferenciaCodigo", DbType.AnsiString, notaCliente.InformacionReferenciaCodigo);
database.AddInParameter(dbCommand, "@InformacionReferenciaRazon", DbType.AnsiString, notaCliente.InformacionReferenciaRazon);
		
            datos = database.ExecuteDataSet(dbCommand);

            if (datos != null && datos.Tables.Count > 0 && datos.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in datos.Tables[0].Rows)
                {
                    listaDatos.Add(new NotaCliente(item));
                }
            }
            return listaDatos;
        }

		/// <summary>
		/// Searches with inline SQL that joins each note to its Factura and Cliente rows and adds
		/// NumeroFactura, EstadoFactura, EstadoHaciendaFactura, NombreCliente, TotalFactura and
		/// NumeroComprobanteElectronicoFactura. Moneda and TipoCambioCompra in this result come
		/// from Factura (f.Moneda, f.TipoCambioCompra), not from the NotaCliente columns Insertar
		/// writes. The left joins keep notes with no matching invoice or customer, and those rows
		/// carry nulls in the joined columns.
		/// </summary>
		public List<NotaCliente> ConsultarConDetalle(NotaCliente notaCliente)
        {
            DataSet datos = null;
            List<NotaCliente> listaDatos = new List<NotaCliente>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            // Four columns are replaced when null. TipoComprobanteElectronico becomes '03', Estado
            // becomes '02', Observaciones becomes 'Anulación de la factura', and Total falls back
            // to the invoice total. Example: a note whose Total is null, linked to an invoice with
            // Total 1500, is returned with Total 1500; with no matching invoice it stays null.
            // Rows come back ordered by IdNotaCliente descending, so the highest id is first.
            string query = @"select	nc.IdNotaCliente,
			                        nc.IdFactura,
			                        nc.IdCliente,
			                        nc.IdCaja,
			                        nc.Numero,
			                        case when nc.TipoComprobanteElectronico is null 
			                        then '03'
			                        else  nc.TipoComprobanteElectronico
			                        end as TipoComprobanteElectronico, 	
			                        nc.NumeroComprobanteElectronico,
			                        nc.Clave,
			                        nc.FechaRegistro,
			                        nc.ModoPago,
			                        nc.SubTotal,
			                        nc.DescuentoPorcentaje,
			                        nc.DescuentoMonto,
			                        nc.TotalImpuestos,
			                       case when nc.Total is null 
			                        then f.Total
			                        else  nc.Total
			                    end as Total, 	
			                        nc.Vuelto,
                                    case when nc.Estado is null 
			                        then '02'
			                        else  nc.Estado
			                    end as Estado, 			                        
			                        nc.EstadoHacienda,
			                        nc.PedienteEnviarHacienda,
			                         case when nc.Observaciones is null 
			                        then 'Anulación de la factura'
			                        else  nc.Observaciones
			                    end as Observaciones,
                                    --case when nc.InformacionReferenciaTipoDocumento is null 
			                    --   then '01'
			                    --    else nc.InformacionReferenciaTipoDocumento
			                    --end as  InformacionReferenciaTipoDocumento,
                                    nc.InformacionReferenciaTipoDocumento,
			                        nc.InformacionReferenciaNumero,
			                        nc.InformacionReferenciaFechaEmision,
			                        nc.InformacionReferenciaCodigo,
			                        nc.InformacionReferenciaRazon,
			                        f.Numero as NumeroFactura,
			                        f.Estado as EstadoFactura,
			                        f.EstadoHacienda as EstadoHaciendaFactura,
			                        c.Nombre as NombreCliente,
                                    f.Total as TotalFactura,
                                    f.Moneda,
                                    f.TipoCambioCompra,
                                    f.NumeroComprobanteElectronico as NumeroComprobanteElectronicoFactura
	                        from	NotaCliente nc
	                        left join Factura f on nc.IdFactura = f.IdFactura
	                        left join Cliente c on nc.IdCliente = c.IdCliente
	                        where	(@IdNotaCliente is null or IdNotaCliente = @IdNotaCliente)
	                        and		(@IdFactura is null or nc.IdFactura = @IdFactura)
	                        and		(@IdCliente is null or nc.IdCliente = @IdCliente)
	                        and		(@IdCaja is null or nc.IdCaja = @IdCaja)
	                        and		(@Numero is null or nc.Numero = @Numero)
	                        and		(@TipoComprobanteElectronico is null or nc.TipoComprobanteElectronico = @TipoComprobanteElectronico)
	                        and		(@NumeroComprobanteElectronico is null or nc.NumeroComprobanteElectronico = @NumeroComprobanteElectronico)
	                        and		(@Clave is null or nc.Clave = @Clave)	
	                        and		(@Estado is null or nc.Estado = @Estado)
	                        and		(@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda)
	                        and		(@PedienteEnviarHacienda is null or nc.PedienteEnviarHacienda = @PedienteEnviarHacienda)
                            order by nc.IdNotaCliente desc";

            // Each WHERE condition has the form '@X is null or column = @X'. A parameter that
            // reaches SQL as NULL removes that filter, while any non-null value, including 0 or an
            // empty string, must match exactly. With every parameter NULL, all notes are returned.
            DbCommand dbCommand = database.GetSqlStringCommand(query);

            // Only the 11 parameters used in the WHERE clause are added, so amounts, dates,
            // Observaciones and the reference fields of the argument cannot narrow this search.
            // Every @name in the query text needs a parameter here, otherwise SQL Server reports
            // an undeclared variable.
            database.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaCliente.IdNotaCliente);
            database.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, notaCliente.IdFactura);
            database.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, notaCliente.IdCliente);
            database.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, notaCliente.IdCaja);
            database.AddInParameter(dbCommand, "@Numero", DbType.Int32, notaCliente.Numero);
            // TipoComprobanteElectronico and Estado are filtered on the stored columns, not on the
            // defaulted output. A filter of '03' or '02' therefore skips rows where the column is
            // null, even though such rows are shown with that value when returned unfiltered.
            database.AddInParameter(dbCommand, "@TipoComprobanteElectronico", DbType.AnsiStringFixedLength, notaCliente.TipoComprobanteElectronico);
            database.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, notaCliente.NumeroComprobanteElectronico);
            database.AddInParameter(dbCommand, "@Clave", DbType.AnsiString, notaCliente.Clave);
            database.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, notaCliente.Estado);
            database.AddInParameter(dbCommand, "@EstadoHacienda", DbType.AnsiStringFixedLength, notaCliente.EstadoHacienda);
            database.AddInParameter(dbCommand, "@PedienteEnviarHacienda", DbType.Boolean, notaCliente.PedienteEnviarHacienda);
            // Each row, including the joined invoice and customer columns under their aliases, is
            // passed to NotaCliente(DataRow). An empty result gives an empty list, not null.
            datos = database.ExecuteDataSet(dbCommand);

            if (datos != null && datos.Tables.Count > 0 && datos.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in datos.Tables[0].Rows)
                {
                    listaDatos.Add(new NotaCliente(item));
                }
            }
            return listaDatos;
        }
      
    }
}
