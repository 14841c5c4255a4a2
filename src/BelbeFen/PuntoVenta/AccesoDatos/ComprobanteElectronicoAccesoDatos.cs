/*
 * Reads and writes rows of the ComprobanteElectronico table in SQL Server through Enterprise
 * Library's SqlDatabase. Every method opens its own SqlDatabase from
 * Comun.Utilidades.ObtenerStringConexion, builds either an inline SQL command or a
 * stored-procedure command, binds entity properties or arguments as named parameters, and executes
 * it. Writes return the affected-row count from ExecuteNonQuery. Reads turn each DataRow into an
 * entity through the ComprobanteElectronico(DataRow) constructor, returning null or an empty list
 * when nothing matches. ReporteConfirmaciones is the exception and hands back the raw DataSet. The
 * class keeps no state between calls, so methods can be called in any order.
 */
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    /// <summary>
    /// Has no fields, so any instance behaves the same as any other, and a new one can be created
    /// for each use.
    /// </summary>
    public class ComprobanteElectronicoAccesoDatos
    {
        /// <summary>
        /// Existence is judged by the full lookup in Obtener, which reads the whole row including
        /// XML. Only IdComprobanteElectronico of the argument is used.
        /// </summary>
        public bool Existe(ComprobanteElectronico comprobanteElectronico)
        {
            return this.Obtener(comprobanteElectronico) != null;
        }

        /// <summary>
        /// The key comes from the entity's IdComprobanteElectronico and is written as given, so the
        /// caller must set it before calling. The result is the row count reported by
        /// ExecuteNonQuery, which is 1 for a single inserted row.
        /// </summary>
        public int Insertar(ComprobanteElectronico comprobanteElectronico)
        {
            // The database object is created per call and kept in no field, so no connection state
            // carries over between calls.
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            string commandText = @"
insert into ComprobanteElectronico 	
	(
		IdComprobanteElectronico,
		TipoComprobante,
		IdEmitio,
		NumeroConsecutivo,
		Clave,
		Estado,
		Fecha,
		XML,
		IdEmisorCE
	)
	values 	
	(
		@IdComprobanteElectronico,
		@TipoComprobante,
		@IdEmitio,
		@NumeroConsecutivo,
		@Clave,
		@Estado,
		@Fecha,
		@XML,
		@IdEmisorCE
	)
";
            // Named parameters are matched by name, so the order of the AddInParameter calls below
            // does not need to follow the column order in the SQL.
            DbCommand comando = db.GetSqlStringCommand(commandText);

            // The Ansi/Unicode and fixed/variable DbType chosen for each column sets the SQL type
            // of its parameter. A change to a column's type in the table should be reflected here.
            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);
            db.AddInParameter(comando, "@TipoComprobante", DbType.AnsiStringFixedLength, comprobanteElectronico.TipoComprobante);
            db.AddInParameter(comando, "@IdEmitio", DbType.StringFixedLength, comprobanteElectronico.IdEmitio);
            db.AddInParameter(comando, "@NumeroConsecutivo", DbType.AnsiString, comprobanteElectronico.NumeroConsecutivo);
            db.AddInParameter(comando, "@Clave", DbType.AnsiString, comprobanteElectronico.Clave);
            db.AddInParameter(comando, "@Estado", DbType.StringFixedLength, comprobanteElectronico.Estado);
            db.AddInParameter(comando, "@Fecha", DbType.DateTime, comprobanteElectronico.Fecha);
            db.AddInParameter(comando, "@XML", DbType.AnsiString, comprobanteElectronico.XML);
            db.AddInParameter(comando, "@IdEmisorCE", DbType.Int32, comprobanteElectronico.IdEmisorCE);

            // Returns the affected-row count rather than the new row or its key.
            return db.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Sends every field except IdEmisorCE to paModificarComprobanteElectronico. The row to
        /// update is identified by IdComprobanteElectronico, and the count returned is whatever the
        /// procedure reports.
        /// </summary>
        public int Modificar(ComprobanteElectronico comprobanteElectronico)
        {
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            // The procedure name must match the database object exactly. Parameter names must
            // match the procedure's declared parameters.
            DbCommand comando = db.GetStoredProcCommand("paModificarComprobanteElectronico");

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);
            db.AddInParameter(comando, "@TipoComprobante", DbType.AnsiStringFixedLength, comprobanteElectronico.TipoComprobante);
            db.AddInParameter(comando, "@IdEmitio", DbType.StringFixedLength, comprobanteElectronico.IdEmitio);
            db.AddInParameter(comando, "@NumeroConsecutivo", DbType.AnsiString, comprobanteElectronico.NumeroConsecutivo);
            db.AddInParameter(comando, "@Clave", DbType.AnsiString, comprobanteElectronico.Clave);
            db.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, comprobanteElectronico.Estado);
            db.AddInParameter(comando, "@Fecha", DbType.DateTime, comprobanteElectronico.Fecha);
            db.AddInParameter(comando, "@XML", DbType.AnsiString, comprobanteElectronico.XML);


            return db.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Deletes by key alone; other properties of the argument are ignored. A key that matches
        /// nothing gives a count of 0 rather than an error.
        /// </summary>
        public int Eliminar(ComprobanteElectronico comprobanteElectronico)
        {
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetStoredProcCommand("paEliminarComprobanteElectronico");

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);


            return db.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Looks up one row by IdComprobanteElectronico and maps it with all columns, XML included.
        /// Returns null when the key has no row.
        /// </summary>
        public ComprobanteElectronico Obtener(ComprobanteElectronico comprobanteElectronico)
        {
            DataSet ds = null;
            ComprobanteElectronico comprobanteElectronicoRegistro;

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            string commandText = @"
select	IdComprobanteElectronico,
			TipoComprobante,
			IdEmitio,
			NumeroConsecutivo,
			Clave,
			Estado,
			Fecha,
			XML,
			IdEmisorCE 
	from	ComprobanteElectronico
	where	IdComprobanteElectronico = @IdComprobanteElectronico";

            DbCommand comando = db.GetSqlStringCommand(commandText);

            // Only the key of the argument is read, so a partly filled entity is enough for this
            // lookup.
            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);


            // ExecuteDataSet loads the whole result into memory before the method looks at any
            // row.
            ds = db.ExecuteDataSet(comando);

            // A null DataSet, a DataSet with no tables, and an empty first table all end in the
            // null branch, so callers only need to check for null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is mapped; any further rows in the result are ignored.
                comprobanteElectronicoRegistro = new ComprobanteElectronico(ds.Tables[0].Rows[0]);
            }
            else
            {
                comprobanteElectronicoRegistro = null;
            }

            return comprobanteElectronicoRegistro;
        }

        /// <summary>
        /// Lists every row the parameterless procedure returns. The list is never null: with no
        /// rows it is simply empty.
        /// </summary>
        public List<ComprobanteElectronico> ObtenerTodos()
        {
            DataSet ds = null;
            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            // No parameters are added, so any limit or ordering of the rows is up to
            // paObtenerTodosComprobanteElectronico itself.
            DbCommand comando = db.GetStoredProcCommand("paObtenerTodosComprobanteElectronico");

            ds = db.ExecuteDataSet(comando);

            // The loop only runs when rows came back, which leaves the list that was already
            // created empty otherwise.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    colección.Add(new ComprobanteElectronico(registro));
                }
            }

            return colección;
        }

        /// <summary>
        /// Passes all eight entity fields, Fecha and XML included, to
        /// paConsultarComprobanteElectronico. How each one filters, including how nulls are
        /// treated, is decided by that procedure. Each returned row becomes one list entry.
        /// </summary>
        public List<ComprobanteElectronico> Consultar(ComprobanteElectronico comprobanteElectronico)
        {
            DataSet ds = null;
            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetStoredProcCommand("paConsultarComprobanteElectronico");

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);
            db.AddInParameter(comando, "@TipoComprobante", DbType.AnsiStringFixedLength, comprobanteElectronico.TipoComprobante);
            db.AddInParameter(comando, "@IdEmitio", DbType.StringFixedLength, comprobanteElectronico.IdEmitio);
            db.AddInParameter(comando, "@NumeroConsecutivo", DbType.AnsiString, comprobanteElectronico.NumeroConsecutivo);
            db.AddInParameter(comando, "@Clave", DbType.AnsiString, comprobanteElectronico.Clave);
            db.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, comprobanteElectronico.Estado);
            db.AddInParameter(comando, "@Fecha", DbType.DateTime, comprobanteElectronico.Fecha);
            db.AddInParameter(comando, "@XML", DbType.AnsiString, comprobanteElectronico.XML);


            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    colección.Add(new ComprobanteElectronico(registro));
                }
            }

            return colección;
        }

        /// <summary>
        /// Searches receipts with optional filters and an optional row limit. Each result carries
        /// an amount and a counterpart name looked up from the table that matches its
        /// TipoComprobante. Results are newest key first, and the name ends up in NombreProveedor.
        /// </summary>
        public List<ComprobanteElectronico> ConsultarConDetalle(ComprobanteElectronico comprobanteElectronico, string top)
        {
            DataSet ds = null;
            // The raw text of top never reaches the SQL. Only an integer parsed from it is written
            // back, so "50" becomes "top(50)" and "abc" becomes "". Null or empty input skips this
            // block and adds nothing to the select, because concatenating null yields an empty
            // string. A negative number such as "-5" still parses and becomes top(-5), which SQL
            // Server rejects.
            if (!string.IsNullOrEmpty(top))
            {
                int cantidad;
                top = int.TryParse(top, out cantidad) ? "top(" + cantidad + ")" : "";
            }

            // TotalComprobante and Nombre come from the source picked by type. For '01' and '04'
            // that is Factura and its Cliente. For '03' it is NotaCliente, reaching Cliente
            // through its Factura. For '05', '06' and '07' it is
            // ConfirmacionComprobanteElectronico. For '08' it is Compra and its Proveedor. Any
            // other type gets NULL in both columns. The left join to NotaCliente only matches type
            // '03' rows, so nc.IdFactura is NULL for every other type. Ordering by key descending
            // means top(N) keeps the N highest keys.
            string sQl = @"select " + top + @"	c.IdComprobanteElectronico,
                                            c.TipoComprobante,
                                            IdEmitio,
                                            c.NumeroConsecutivo,
                                            c.Clave,
                                            c.Estado,
                                            Fecha,
                                            XML, 
	                                        CASE
                                            WHEN (c.TipoComprobante = '04' or c.TipoComprobante = '01') 
		                                        THEN (select top(1) f.Total 
		                                        from Factura f 
		                                        where f.IdFactura = c.IdEmitio)
                                            WHEN c.TipoComprobante = '03' 
		                                        THEN (select top(1) nc.Total 
		                                        from NotaCliente nc  
		                                        where nc.IdNotaCliente = c.IdEmitio)
                                            WHEN (c.TipoComprobante = '06' or c.TipoComprobante = '07'or c.TipoComprobante = '05')
		                                        THEN ( select top(1) cce.TotalComprobante 
		                                        from ConfirmacionComprobanteElectronico cce  
		                                        where c.IdEmitio = cce.IdConfirmacionComprobanteElectronico)
                                            WHEN c.TipoComprobante = '08'
		                                        THEN ( select top(1) cm.Total 
		                                        from dbo.Compra cm   
		                                        where  cm.IdCompra = c.IdEmitio)
                                        END as TotalComprobante,
                                        CASE
                                            WHEN (c.TipoComprobante = '04' or c.TipoComprobante = '01') 
		                                        THEN (select top(1) cl.Nombre
		                                        from Factura f 
		                                        Inner join Cliente cl on f.IdCliente = cl.IdCliente
		                                        where f.IdFactura = c.IdEmitio)
                                            WHEN c.TipoComprobante = '03' 
		                                        THEN (select top(1) cl.Nombre
		                                        from NotaCliente nc  
		                                        Inner join Factura f on nc.Idfactura = f.IdFactura
		                                        Inner join Cliente cl on f.IdCliente = cl.IdCliente
		                                        where nc.IdNotaCliente = c.IdEmitio)
                                            WHEN (c.TipoComprobante = '06' or c.TipoComprobante = '07'or c.TipoComprobante = '05')
		                                        THEN ( select top(1) cce.NombreProveedor 
		                                        from ConfirmacionComprobanteElectronico cce  
		                                        where c.IdEmitio = cce.IdConfirmacionComprobanteElectronico)
                                            WHEN c.TipoComprobante = '08'
		                                        THEN ( select top(1) cl.Nombre
		                                        from dbo.Compra cm 
		                                        Inner join Proveedor cl on cm.IdProveedor = cl.IdProveedor
		                                        where  cm.IdCompra = c.IdEmitio)
                                        END as Nombre,
                                        nc.IdFactura,
                                        c.IdEmisorCE
	                            from	ComprobanteElectronico c
	                            left join NotaCliente nc on nc.IdNotaCliente = c.IdEmitio and TipoComprobante = '03'
	                            where	(@IdComprobanteElectronico is null or IdComprobanteElectronico = @IdComprobanteElectronico)
	                            and		(@TipoComprobante is null or TipoComprobante = @TipoComprobante)
	                            and		(@IdEmitio is null or IdEmitio like @IdEmitio)
	                            and		(@NumeroConsecutivo is null or NumeroConsecutivo like '%'+@NumeroConsecutivo+'%')
	                            and		(@Clave is null or c.Clave like @Clave)
	                            and		(@Estado is null or c.Estado like @Estado)
	                            order by IdComprobanteElectronico desc";

            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();


            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            // The top text is part of the command text itself, while every filter value goes in as
            // a parameter.
            DbCommand comando = db.GetSqlStringCommand(sQl);

            // The WHERE clause lets a NULL parameter pass every row, so any property left null
            // applies no filter. NumeroConsecutivo is wrapped in % for a substring match.
            // IdEmitio, Clave and Estado use LIKE with the value exactly as given, so a caller can
            // pass its own wildcards. Fecha and XML are not filters in this query.
            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);
            db.AddInParameter(comando, "@TipoComprobante", DbType.AnsiStringFixedLength, comprobanteElectronico.TipoComprobante);
            db.AddInParameter(comando, "@IdEmitio", DbType.StringFixedLength, comprobanteElectronico.IdEmitio);
            db.AddInParameter(comando, "@NumeroConsecutivo", DbType.AnsiString, comprobanteElectronico.NumeroConsecutivo);
            db.AddInParameter(comando, "@Clave", DbType.AnsiString, comprobanteElectronico.Clave);
            db.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, comprobanteElectronico.Estado);

            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    ComprobanteElectronico _comprobanteElectronico = new ComprobanteElectronico(registro);

                    // The query always selects a Nombre column, so in this method the check is
                    // always true. It matters only if the SQL is changed.
                    if (registro.Table.Columns.Contains("Nombre"))
                    {
                        // A NULL name arrives as DBNull.Value, not null, and DBNull's ToString
                        // gives "". For example, a type '02' row, which has no CASE branch here,
                        // gets NombreProveedor "".
                        _comprobanteElectronico.NombreProveedor = registro["Nombre"]?.ToString() ?? "";
                    }

                    colección.Add(_comprobanteElectronico);
                }
            }

            return colección;
        }

        /// <summary>
        /// Does the same search as ConsultarConDetalle, limited to receipts whose Fecha falls on a
        /// day from fechaInicio through fechaFinal. This query also gives type '02' the NotaCliente
        /// amount and client name. The left join still matches only '03', so nc.IdFactura stays
        /// NULL for '02' rows.
        /// </summary>
        public List<ComprobanteElectronico> ConsultarConDetallePorFechas(ComprobanteElectronico comprobanteElectronico, string top, DateTime fechaInicio, DateTime fechaFinal)
        {
            DataSet ds = null;
            // The top text is handled exactly as in ConsultarConDetalle: only a parsed integer
            // becomes top(N), and anything else leaves no limit.
            if (!string.IsNullOrEmpty(top))
            {
                int cantidad;
                top = int.TryParse(top, out cantidad) ? "top(" + cantidad + ")" : "";
            }

            // Fecha is cut to its day on both sides, so both bounds are inclusive whole days. The
            // other filters work as in ConsultarConDetalle, with a NULL parameter passing every
            // row.
            string sQl = @"select " + top + @"	c.IdComprobanteElectronico,
                                            c.TipoComprobante,
                                            IdEmitio,
                                            c.NumeroConsecutivo,
                                            c.Clave,
                                            c.Estado,
                                            Fecha,
                                            XML, 
	                                        CASE
                                            WHEN (c.TipoComprobante = '04' or c.TipoComprobante = '01') 
		                                        THEN (select top(1) f.Total 
		                                        from Factura f 
		                                        where f.IdFactura = c.IdEmitio)
                                            WHEN  (c.TipoComprobante = '03' or c.TipoComprobante = '02' ) 
		                                        THEN (select top(1) nc.Total 
		                                        from NotaCliente nc  
		                                        where nc.IdNotaCliente = c.IdEmitio)
                                            WHEN (c.TipoComprobante = '06' or c.TipoComprobante = '07'or c.TipoComprobante = '05')
		                                        THEN ( select top(1) cce.TotalComprobante 
		                                        from ConfirmacionComprobanteElectronico cce  
		                                        where c.IdEmitio = cce.IdConfirmacionComprobanteElectronico)
                                            WHEN c.TipoComprobante = '08'
		                                        THEN ( select top(1) cm.Total 
		                                        from dbo.Compra cm   
		                                        where  cm.IdCompra = c.IdEmitio)
                                        END as TotalComprobante,
                                        CASE
                                            WHEN (c.TipoComprobante = '04' or c.TipoComprobante = '01') 
		                                        THEN (select top(1) cl.Nombre
		                                        from Factura f 
		                                        Inner join Cliente cl on f.IdCliente = cl.IdCliente
		                                        where f.IdFactura = c.IdEmitio)
                                            WHEN (c.TipoComprobante = '03' or c.TipoComprobante = '02' ) 
		                                        THEN (select top(1) cl.Nombre
		                                        from NotaCliente nc  
		                                        Inner join Factura f on nc.Idfactura = f.IdFactura
		                                        Inner join Cliente cl on f.IdCliente = cl.IdCliente
		                                        where nc.IdNotaCliente = c.IdEmitio)
                                            WHEN (c.TipoComprobante = '06' or c.TipoComprobante = '07'or c.TipoComprobante = '05')
		                                        THEN ( select top(1) cce.NombreProveedor 
		                                        from ConfirmacionComprobanteElectronico cce  
		                                        where c.IdEmitio = cce.IdConfirmacionComprobanteElectronico)
                                            WHEN c.TipoComprobante = '08'
		                                        THEN ( select top(1) cl.Nombre
		                                        from dbo.Compra cm 
		                                        Inner join Proveedor cl on cm.IdProveedor = cl.IdProveedor
		                                        where  cm.IdCompra = c.IdEmitio)
                                        END as Nombre ,
                                        nc.IdFactura,
                                        c.IdEmisorCE		
	                            from	ComprobanteElectronico c
	                            left join NotaCliente nc on nc.IdNotaCliente = c.IdEmitio and TipoComprobante = '03'
	                            where	convert(date ,Fecha) >= @FechaInicio and convert(date ,Fecha) <= @FechaFinal
                                and     (@IdComprobanteElectronico is null or IdComprobanteElectronico = @IdComprobanteElectronico)
	                            and		(@TipoComprobante is null or TipoComprobante = @TipoComprobante)
	                            and		(@IdEmitio is null or IdEmitio like @IdEmitio)
	                            and		(@NumeroConsecutivo is null or NumeroConsecutivo like '%'+@NumeroConsecutivo+'%')
	                            and		(@Clave is null or c.Clave like @Clave)
	                            and		(@Estado is null or c.Estado like @Estado)
	                            order by IdComprobanteElectronico desc";

            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();


            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetSqlStringCommand(sQl);

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);
            db.AddInParameter(comando, "@TipoComprobante", DbType.AnsiStringFixedLength, comprobanteElectronico.TipoComprobante);
            db.AddInParameter(comando, "@IdEmitio", DbType.StringFixedLength, comprobanteElectronico.IdEmitio);
            db.AddInParameter(comando, "@NumeroConsecutivo", DbType.AnsiString, comprobanteElectronico.NumeroConsecutivo);
            db.AddInParameter(comando, "@Clave", DbType.AnsiString, comprobanteElectronico.Clave);
            db.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, comprobanteElectronico.Estado);
            // The start bound goes as its day alone: the SQL compares Fecha cut to the day with
            // it, so a time part would leave out that day.
            db.AddInParameter(comando, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            // The end bound keeps its time. Fecha cut to the day is midnight, so any time on the
            // final day still reaches it. For example, a final bound of day 10 at 08:00 includes a
            // row from day 10 at 23:00, because that row is compared as day 10 00:00.
            db.AddInParameter(comando, "@FechaFinal", DbType.DateTime, fechaFinal);

            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    ComprobanteElectronico _comprobanteElectronico = new ComprobanteElectronico(registro);

                    // The same NombreProveedor mapping as in ConsultarConDetalle applies. A row
                    // whose type has no CASE branch gets "".
                    if (registro.Table.Columns.Contains("Nombre"))
                    {
                        _comprobanteElectronico.NombreProveedor = registro["Nombre"]?.ToString() ?? "";
                    }

                    colección.Add(_comprobanteElectronico);
                }
            }

            return colección;
        }

        /// <summary>
        /// Sends six filter fields to paConsultarComprobanteElectronicoPorIds; Fecha and XML are
        /// not sent. Matching rules, null handling and ordering all belong to that procedure.
        /// </summary>
        public List<ComprobanteElectronico> ConsultarPorIds(ComprobanteElectronico comprobanteElectronico)
        {
            DataSet ds = null;
            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetStoredProcCommand("paConsultarComprobanteElectronicoPorIds");

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);
            db.AddInParameter(comando, "@TipoComprobante", DbType.AnsiStringFixedLength, comprobanteElectronico.TipoComprobante);
            db.AddInParameter(comando, "@IdEmitio", DbType.StringFixedLength, comprobanteElectronico.IdEmitio);
            db.AddInParameter(comando, "@NumeroConsecutivo", DbType.AnsiString, comprobanteElectronico.NumeroConsecutivo);
            db.AddInParameter(comando, "@Clave", DbType.AnsiString, comprobanteElectronico.Clave);
            db.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, comprobanteElectronico.Estado);


            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    colección.Add(new ComprobanteElectronico(registro));
                }
            }

            return colección;
        }

        /// <summary>
        /// Returns the rows whose Estado equals the argument's Estado and whose Fecha is later than
        /// six months before the database server's current time. All other properties of the
        /// argument are ignored.
        /// </summary>
        public List<ComprobanteElectronico> ConsultarPorIds3Meses(ComprobanteElectronico comprobanteElectronico)
        {
            DataSet ds = null;
            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();

            // The Estado test is plain equality, so a null Estado matches no row under SQL's NULL
            // comparison rules. GETDATE is evaluated on the server, so the window follows the
            // server clock, not the caller's.
            string sql = @" select	IdComprobanteElectronico,
			                        TipoComprobante,
			                        IdEmitio,
			                        NumeroConsecutivo,
			                        Clave,
			                        Estado,
			                        Fecha,
			                        XML,
                                    IdEmisorCE 
	                        from	ComprobanteElectronico
	                        where Estado = @Estado
                            and Fecha> DATEADD(month, -6, GETDATE()) ";

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetSqlStringCommand(sql);

            // This is the only parameter the statement uses.
            db.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, comprobanteElectronico.Estado);


            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    colección.Add(new ComprobanteElectronico(registro));
                }
            }

            return colección;
        }

        /// <summary>
        /// Rewrites only the XML of the row with the given key, through
        /// paModificarXMLComprobanteElectronico. Other properties of the argument are not sent.
        /// </summary>
        public int ModificarXML(ComprobanteElectronico comprobanteElectronico)
        {
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetStoredProcCommand("paModificarXMLComprobanteElectronico");

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronico.IdComprobanteElectronico);
            db.AddInParameter(comando, "@XML", DbType.AnsiString, comprobanteElectronico.XML);


            return db.ExecuteNonQuery(comando);
        }

        public List<ComprobanteElectronico> ReporteComprobanteAceptados(DateTime fechaInicio, DateTime fechaFinal, string estadoHacienda)
        {
            DataSet ds = null;
            // The day range works like ConsultarConDetallePorFechas: Fecha is cut to its day and
            // both ends are inclusive. There is no ORDER BY, so rows arrive in whatever order the
            // server picks.
            string sQl = @"
                            select [IdComprobanteElectronico]
                                  ,[TipoComprobante]
                                  ,[IdEmitio]
                                  ,[NumeroConsecutivo]
                                  ,[Clave]
                                  ,[Estado]
                                  ,[Fecha]
                                  ,[XML]
                                  ,[Auxiliar]
                            from ComprobanteElectronico
                            where (@TipoComprobante is null  or [TipoComprobante] = @TipoComprobante  ) 
                            and [IdComprobanteElectronico] not in (select [IdComprobanteElectronico] from  ConfirmacionComprobanteElectronico)
                            and Clave not in((select Clave from  ConfirmacionComprobanteElectronico))
                            and convert(date ,[Fecha]) >= @FechaInicio and convert(date ,[Fecha]) <= @FechaFinal
                            ";

            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetSqlStringCommand(sQl);

            // Parameters are bound by name, so adding FechaFinal before FechaInicio does not
            // matter.
            db.AddInParameter(comando, "@FechaFinal", DbType.DateTime, fechaFinal);
            db.AddInParameter(comando, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            db.AddInParameter(comando, "@TipoComprobante", DbType.StringFixedLength, estadoHacienda);


            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Keeps at most one entry per Clave, so rows with claves A, A and B give a list of
                // two. Which duplicate survives depends on the unordered result. Exists scans the
                // whole list for each row, so the cost grows with the square of the row count.
                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    // DataRow's indexer finds column names regardless of case, so "clave" reaches
                    // the Clave column. A DBNull clave is compared as "".
                    string clave = registro["clave"] != DBNull.Value ? registro["clave"].ToString() : "";
                    if (!colección.Exists(x => x.Clave == clave))
                    {
                        colección.Add(new ComprobanteElectronico(registro));
                    }
                }
            }

            return colección;
        }

        /// <summary>
        /// Returns up to 100 rows that have XML, have no IdFileDropbox yet, and have Estado '02',
        /// '03' or '04'. Without an ORDER BY, which 100 rows come back is not fixed. After the
        /// Clave de-duplication the list can hold fewer than 100. Repeated calls return the same
        /// rows until IdFileDropbox is filled for them.
        /// </summary>
        public List<ComprobanteElectronico> ObtenerComprobantesElectronicosParaSubirDropbox()
        {
            DataSet ds = null;
            string sQl = @"
                            SELECT TOP 100 IdComprobanteElectronico
                                      ,TipoComprobante
                                      ,IdEmitio
                                      ,NumeroConsecutivo
                                      ,Clave
                                      ,Estado
                                      ,Fecha
                                      ,XML
                                      ,Auxiliar
                                  FROM dbo.ComprobanteElectronico
                                where XML is not null
                                and IdFileDropbox is null
                                and Estado in('02','03','04')
                            ";

            List<ComprobanteElectronico> colección = new List<ComprobanteElectronico>();

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetSqlStringCommand(sQl);

            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow registro in ds.Tables[0].Rows)
                {
                    // Uses the same Clave de-duplication as ReporteComprobanteAceptados. The first
                    // row seen for each clave is kept.
                    string clave = registro["clave"] != DBNull.Value ? registro["clave"].ToString() : "";
                    if (!colección.Exists(x => x.Clave == clave))
                    {
                        colección.Add(new ComprobanteElectronico(registro));
                    }
                }
            }

            return colección;
        }

        /// <summary>
        /// Returns false when the key names a row that is still pending: no IdFileDropbox and an
        /// Estado of '02', '03' or '04'. Every other case returns true, including a key with no row
        /// at all and a row with another Estado. For example, key 15 with Estado '01' and no file
        /// id gives true.
        /// </summary>
        public bool ExisteEnDropbox(int idComprobanteElectronico)
        {
            DataSet ds = null;
            string sQl = @"SELECT IdComprobanteElectronico                                      
                                  FROM ComprobanteElectronico
                                where IdComprobanteElectronico = @IdComprobanteElectronico 
                                and IdFileDropbox is null
                                and Estado in('02','03','04') ";

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetSqlStringCommand(sQl);

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, idComprobanteElectronico);

            ds = db.ExecuteDataSet(comando);
            
            // Any returned row counts as pending; its contents are not read.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns a DataSet with one row per confirmation registered in the day range. Type '03'
        /// rows come out with their amounts negated and marked Tipo '02'; all other rows are marked
        /// '01'. A null idProveedor allows every provider. Callers read the result by the column
        /// names set in the SQL.
        /// </summary>
        public DataSet ReporteConfirmaciones(DateTime fechaInicio, DateTime fechaFinal, string idProveedor)
        {
            // Total is TotalVenta + TotalImpuesto - TotalDescuentos - TotalExonerado, with a NULL
            // exoneration counted as 0: 1000 + 130 - 50 - 0 = 1080, and a '03' row shows -1080.
            // VentasGravadas sums line Total minus tax plus exoneration over taxed lines.
            // VentasExcentas sums lines with zero tax. IVA_n and SubTotal_IVA_n sum the lines at
            // rates 1, 2, 4 and 13, and a rate with no lines gives NULL. The union takes its
            // column names from the first select, filters on FechaDeRegistro, and is ordered as a
            // whole by FechaEmision.
            string sQl = @"select  '01' as Tipo,
		                                IdentificacionProveedor,
		                                NombreProveedor,
		                                NombreComercialProveedor,
		                                FechaDeRegistro,
		                                FechaEmision,
		                                TipoConfirmacionComprobanteElectronico,
		                                TotalVenta,          
                                        TotalDescuentos, 
                                        TotalImpuesto, 
                                        TotalExonerado,
                                        TotalExento,
                                        TotalVenta+ TotalImpuesto-TotalDescuentos-ISNULL(TotalExonerado,0)  as Total,
                                f.NumeroConsecutivo,f.CodigoMoneda,f.TipoCambio,
		                                (select SUM(ISNULL(fi.Total,0))-SUM(ISNULL(fi.TotalImpuestos,0))+SUM(ISNULL(fi.ExoneracionMonto,0) )  from ConfirmacionComprobanteElectronicoDetalle fi where f.IdConfirmacionComprobanteElectronico = fi.IdConfirmacionComprobanteElectronico and fi.TotalImpuestos>0) as VentasGravadas,
                                        (select SUM(ISNULL( fi.Total ,0)) from ConfirmacionComprobanteElectronicoDetalle fi where f.IdConfirmacionComprobanteElectronico = fi.IdConfirmacionComprobanteElectronico and fi.TotalImpuestos=0) as VentasExcentas,
                                        (select SUM(ISNULL(fi.ExoneracionMonto,0))*-1  from ConfirmacionComprobanteElectronicoDetalle fi where f.IdConfirmacionComprobanteElectronico = fi.IdConfirmacionComprobanteElectronico and fi.TotalImpuestos>0)as TotalExoneracionMonto,
        
		                                (select sum(fi.TotalImpuestos )  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 1 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_1,
                                        (select sum(fi.TotalImpuestos )  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 2 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_2,
                                        (select sum(fi.TotalImpuestos ) from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 4 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_4,
                                        (select sum(fi.TotalImpuestos ) from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 13  and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_13,
                                        (select sum(fi.SubTotal )  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 1 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_1,
                                        (select sum(fi.SubTotal )  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 2 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_2,
                                        (select sum(fi.SubTotal ) from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 4 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_4,
                                        (select sum(fi.SubTotal ) from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 13  and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_13		
                                from dbo.ConfirmacionComprobanteElectronico f
                                where TipoComprobante!= '03'
                                and convert(date ,f.FechaDeRegistro) >= @FechaInicio and convert(date ,f.FechaDeRegistro) <= @FechaFinal
                                and (@IdentificacionProveedor is null or IdentificacionProveedor = @IdentificacionProveedor)  

                                union all


                                select  '02' as Tipo,
		                                IdentificacionProveedor,
		                                NombreProveedor,
		                                NombreComercialProveedor,
		                                FechaDeRegistro,
		                                FechaEmision,
		                                TipoConfirmacionComprobanteElectronico,
		                                TotalVenta*-1,          
                                        TotalDescuentos, 
                                        TotalImpuesto*-1,
                                        TotalExonerado, 
                                        TotalExento*-1,
                                        (TotalVenta+ TotalImpuesto-TotalDescuentos-ISNULL(TotalExonerado,0))*-1  as Total,
                                f.NumeroConsecutivo,f.CodigoMoneda,f.TipoCambio,
		                                (select (SUM(ISNULL(fi.Total,0))-SUM(ISNULL(fi.TotalImpuestos,0))+SUM(ISNULL(fi.ExoneracionMonto,0) ))*-1   from ConfirmacionComprobanteElectronicoDetalle fi where f.IdConfirmacionComprobanteElectronico = fi.IdConfirmacionComprobanteElectronico and fi.TotalImpuestos>0) as VentasGravadas,
                                        (select (SUM(ISNULL( fi.Total ,0)))*-1 from ConfirmacionComprobanteElectronicoDetalle fi where f.IdConfirmacionComprobanteElectronico = fi.IdConfirmacionComprobanteElectronico and fi.TotalImpuestos=0) as VentasExcentas,
                                        (select SUM(ISNULL(fi.ExoneracionMonto,0))  from ConfirmacionComprobanteElectronicoDetalle fi where f.IdConfirmacionComprobanteElectronico = fi.IdConfirmacionComprobanteElectronico and fi.TotalImpuestos>0)as TotalExoneracionMonto,
        
		                                (select sum(fi.TotalImpuestos)*-1  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 1 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_1,
                                        (select sum(fi.TotalImpuestos)*-1  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 2 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_2,
                                        (select sum(fi.TotalImpuestos)*-1 from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 4 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_4,
                                        (select sum(fi.TotalImpuestos)*-1 from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 13  and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as IVA_13,
                                        (select sum(fi.SubTotal)*-1  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 1 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_1,
                                        (select sum(fi.SubTotal)*-1  from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 2 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_2,
                                        (select sum(fi.SubTotal)*-1 from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 4 and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_4,
                                        (select sum(fi.SubTotal)*-1 from ConfirmacionComprobanteElectronicoDetalle fi where fi.ImpuestoPorcentaje= 13  and  fi.IdConfirmacionComprobanteElectronico = f.IdConfirmacionComprobanteElectronico ) as SubTotal_IVA_13		
                                from dbo.ConfirmacionComprobanteElectronico f
                                where TipoComprobante = '03'
                                and convert(date ,f.FechaDeRegistro) >= @FechaInicio and convert(date ,f.FechaDeRegistro) <= @FechaFinal
                                and (@IdentificacionProveedor is null or IdentificacionProveedor = @IdentificacionProveedor) 

                                order by FechaEmision";

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = db.GetSqlStringCommand(sQl);

            // The start bound is cut to its day and the end bound keeps its time, so both days
            // count in full against the day-cut FechaDeRegistro.
            db.AddInParameter(comando, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            db.AddInParameter(comando, "@FechaFinal", DbType.DateTime, fechaFinal);
            db.AddInParameter(comando, "@IdentificacionProveedor", DbType.String, idProveedor);


            // The DataSet is returned as loaded, with no mapping to entities and no check for
            // empty tables.
            return db.ExecuteDataSet(comando);

        }

        /// <summary>
        /// Finds a receipt by type and by the id of the document that produced it, and maps only
        /// the first row found. XML and its related columns are selected as NULL, so the returned
        /// entity carries no XML. Either argument can be null to skip its filter. With both null,
        /// the first row of the whole table is returned.
        /// </summary>
        public ComprobanteElectronico ObtenerPorIdEmitio(string tipoComprobante, string idEmitio)
        {
            DataSet ds = null;
            ComprobanteElectronico comprobanteElectronicoRegistro;

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            // IdEmitio is compared with =, not LIKE, so wildcards in idEmitio are treated as
            // literal characters.
            string sql = @"SELECT  IdComprobanteElectronico
                                      ,TipoComprobante
                                      ,IdEmitio
                                      ,NumeroConsecutivo
                                      ,Clave
                                      ,Estado
                                      ,Fecha 
                                    ,null as XML
                                      ,null as XMLAuxiliar
                                      ,null as XMLXMLBase64
                                      ,IdFileDropbox,
                                       IdEmisorCE
                                  FROM ComprobanteElectronico
                                    where (@TipoComprobante is null or TipoComprobante = @TipoComprobante) 
                                    and (@IdEmitio is null or IdEmitio = @IdEmitio) ";

            DbCommand comando = db.GetSqlStringCommand(sql);

            // Both values are bound as variable-length Unicode strings. With no ORDER BY, when
            // several rows match, which one comes first is not fixed.
            db.AddInParameter(comando, "@TipoComprobante", DbType.String, tipoComprobante);
            db.AddInParameter(comando, "@IdEmitio", DbType.String, idEmitio);

            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first matching row becomes the result; null is returned when nothing
                // matches.
                comprobanteElectronicoRegistro = new ComprobanteElectronico(ds.Tables[0].Rows[0]);
            }
            else
            {
                comprobanteElectronicoRegistro = null;
            }

            return comprobanteElectronicoRegistro;
        }


        /// <summary>
        /// Looks up by key like Obtener but returns XML as NULL, so the XML text is not read from
        /// the table. It also includes IdFileDropbox in the row passed to the constructor.
        /// </summary>
        public ComprobanteElectronico ObtenerPorId(int idComprobanteElectronico)
        {
            DataSet ds = null;
            ComprobanteElectronico comprobanteElectronicoRegistro;

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            // The NULL XML columns keep the same column names the constructor reads, while leaving
            // their contents empty.
            string sql = @"SELECT  IdComprobanteElectronico
                                      ,TipoComprobante
                                      ,IdEmitio
                                      ,NumeroConsecutivo
                                      ,Clave
                                      ,Estado
                                      ,Fecha 
                                    ,null as XML
                                      ,null as XMLAuxiliar
                                      ,null as XMLXMLBase64
                                      ,IdFileDropbox,
                                       IdEmisorCE
                                  FROM ComprobanteElectronico
                                    where IdComprobanteElectronico = @IdComprobanteElectronico";

            DbCommand comando = db.GetSqlStringCommand(sql);

            db.AddInParameter(comando, "@IdComprobanteElectronico", DbType.Int32, idComprobanteElectronico);

            ds = db.ExecuteDataSet(comando);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                comprobanteElectronicoRegistro = new ComprobanteElectronico(ds.Tables[0].Rows[0]);
            }
            else
            {
                comprobanteElectronicoRegistro = null;
            }

            return comprobanteElectronicoRegistro;
        }
    }
}
