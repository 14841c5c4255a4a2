/*
 * Reads and writes rows of the Factura table through Enterprise Library's SqlDatabase, mapping
 * each result row to a Factura entity built from a DataRow. Every method opens its own SqlDatabase
 * from Utilidades.ObtenerStringConexion(), so the methods share no state and need no call order.
 * Insertar, Modificar and the read methods use inline parameterized SQL, while Eliminar calls the
 * stored procedure paEliminarFactura. Obtener and ObtenerFacturaConDetalle look up a single
 * invoice by IdFactura and return null when nothing matches. ConsultarFacturas returns a filtered,
 * newest-first list, and Existe is a thin wrapper over Obtener.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Comun;
using BelbeFen.PuntoVenta.Entidades;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public partial class FacturaAccesoDatos
    {
        /// <summary>
        /// Only factura.IdFactura matters here, because Obtener filters on nothing else; the method
        /// returns true exactly when that lookup yields a row.
        /// </summary>
        public Boolean Existe(Factura factura)
        {
            // This runs the full Obtener select and builds a whole entity just to test for
            // presence, so it costs as much as a real read.
            return Obtener(factura) != null;
        }

        public int Insertar(Factura factura)
        {
            //// Se utilizó getSqlStringCommand en vez de getStoredProcCommand por cuestiones de Performance
            string sqlString = @"insert into Factura 	
	(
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
        NombreComercial,
        EsApartado,
        Mesero,
        IdClienteSucursal,
        IdEmisorCE,
        GeneraCE,
        ActividadCliente,
        ExoneracionArticulo,
        ExoneracionInciso   
	)
	values 	
	(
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
        @Moneda,
        @TipoCambioCompra,
        @DiasVencimiento,
        @TotalImpuestosNeto,
        @TipoExoneracion,
        @ExoneracionNumero,
        @ExoneracionInstitucion,
        @ExoneracionFechaEmision,
        @ExoneracionMonto,
        @ExoneracionPorcentaje,
        @CodigoActividad,
        @IdFacturaReferencia,
        @ANombreDe,
        @ReferenciaTipoDocumento,
        @ReferenciaCodigoReferencia,
        @ReferenciaFecha,
        @ReferenciaNumeroDocumento,
        @ReferenciaRazon,
        @NombreComercial,
        @EsApartado,
        @Mesero,
        @IdClienteSucursal,
        @IdEmisorCE,
        @GeneraCE,
        @ActividadCliente,
        @ExoneracionArticulo,
        @ExoneracionInciso  
	)";
            // A new SqlDatabase is built on every call, so each insert gets its own connection and
            // command and nothing carries over from earlier calls.
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = database.GetSqlStringCommand(sqlString);
            // IdFactura is supplied by the caller rather than returned by the insert, so the
            // entity must already carry the key that later Obtener, Modificar and Eliminar calls
            // will use.
            database.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, factura.IdFactura);
            database.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, factura.IdCliente);
            database.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, factura.IdCaja);
            database.AddInParameter(dbCommand, "@Numero", DbType.Int32, factura.Numero);
            // The single-character codes such as TipoComprobanteElectronico, ModoPago, Estado,
            // EstadoHacienda, Moneda and TipoExoneracion are sent as fixed-length ANSI strings,
            // while the free-text fields further down, such as ANombreDe and Mesero, go as Unicode
            // DbType.String.
            database.AddInParameter(dbCommand, "@TipoComprobanteElectronico", DbType.AnsiStringFixedLength, factura.TipoComprobanteElectronico);
            database.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, factura.NumeroComprobanteElectronico);
            database.AddInParameter(dbCommand, "@Clave", DbType.AnsiString, factura.Clave);
            database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, factura.FechaRegistro);
            database.AddInParameter(dbCommand, "@ModoPago", DbType.AnsiStringFixedLength, factura.ModoPago);
            database.AddInParameter(dbCommand, "@SubTotal", DbType.Decimal, factura.SubTotal);
            database.AddInParameter(dbCommand, "@DescuentoPorcentaje", DbType.Decimal, factura.DescuentoPorcentaje);
            database.AddInParameter(dbCommand, "@DescuentoMonto", DbType.Decimal, factura.DescuentoMonto);
            database.AddInParameter(dbCommand, "@TotalImpuestos", DbType.Decimal, factura.TotalImpuestos);
            database.AddInParameter(dbCommand, "@Total", DbType.Decimal, factura.Total);
            database.AddInParameter(dbCommand, "@Vuelto", DbType.Decimal, factura.Vuelto);
            database.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, factura.Estado);
            database.AddInParameter(dbCommand, "@EstadoHacienda", DbType.AnsiStringFixedLength, factura.EstadoHacienda);
            // The parameter and column name PedienteEnviarHacienda is spelled this way in the SQL
            // as well, and the two spellings must match exactly for the value to bind.
            database.AddInParameter(dbCommand, "@PedienteEnviarHacienda", DbType.Boolean, factura.PedienteEnviarHacienda);
            database.AddInParameter(dbCommand, "@Observaciones", DbType.AnsiString, factura.Observaciones);
            database.AddInParameter(dbCommand, "@Moneda", DbType.AnsiStringFixedLength, factura.Moneda);
            database.AddInParameter(dbCommand, "@TipoCambioCompra", DbType.Decimal, factura.TipoCambioCompra);
            // DiasVencimiento, ExoneracionArticulo and ExoneracionInciso are all bound as
            // DbType.Decimal, so the entity values are sent as numbers rather than as integers or
            // text.
            database.AddInParameter(dbCommand, "@DiasVencimiento", DbType.Decimal, factura.DiasVencimiento);
            database.AddInParameter(dbCommand, "@TotalImpuestosNeto", DbType.Decimal, factura.TotalImpuestosNeto);
            database.AddInParameter(dbCommand, "@TipoExoneracion", DbType.AnsiStringFixedLength, factura.TipoExoneracion);
            database.AddInParameter(dbCommand, "@ExoneracionNumero", DbType.AnsiString, factura.ExoneracionNumero);
            database.AddInParameter(dbCommand, "@ExoneracionInstitucion", DbType.AnsiString, factura.ExoneracionInstitucion);
            database.AddInParameter(dbCommand, "@ExoneracionFechaEmision", DbType.DateTime, factura.ExoneracionFechaEmision);
            database.AddInParameter(dbCommand, "@ExoneracionMonto", DbType.Decimal, factura.ExoneracionMonto);
            database.AddInParameter(dbCommand, "@ExoneracionPorcentaje", DbType.Decimal, factura.ExoneracionPorcentaje);
            database.AddInParameter(dbCommand, "@CodigoActividad", DbType.AnsiString, factura.CodigoActividad);
            // IdFacturaReferencia, together with the Referencia fields that follow, is stored only
            // at insert time, because Modificar never sets these columns.
            database.AddInParameter(dbCommand, "@IdFacturaReferencia", DbType.Int32, factura.IdFacturaReferencia);
            database.AddInParameter(dbCommand, "@ANombreDe", DbType.String, factura.ANombreDe);
            database.AddInParameter(dbCommand, "@ReferenciaTipoDocumento", DbType.String, factura.ReferenciaTipoDocumento);
            database.AddInParameter(dbCommand, "@ReferenciaCodigoReferencia", DbType.String, factura.ReferenciaCodigoReferencia);
            database.AddInParameter(dbCommand, "@ReferenciaFecha", DbType.DateTime, factura.ReferenciaFecha);
            database.AddInParameter(dbCommand, "@ReferenciaNumeroDocumento", DbType.String, factura.ReferenciaNumeroDocumento);
            database.AddInParameter(dbCommand, "@ReferenciaRazon", DbType.String, factura.ReferenciaRazon);
            database.AddInParameter(dbCommand, "@NombreComercial", DbType.String, factura.NombreComercial);
            database.AddInParameter(dbCommand, "@EsApartado", DbType.Boolean, factura.EsApartado);
            database.AddInParameter(dbCommand, "@Mesero", DbType.String, factura.Mesero);
            database.AddInParameter(dbCommand, "@IdClienteSucursal", DbType.Int32, factura.IdClienteSucursal);
            database.AddInParameter(dbCommand, "@IdEmisorCE", DbType.Int32, factura.IdEmisorCE);
            database.AddInParameter(dbCommand, "@GeneraCE", DbType.Boolean, factura.GeneraCE);
            database.AddInParameter(dbCommand, "@ActividadCliente", DbType.String, factura.ActividadCliente);
            database.AddInParameter(dbCommand, "@ExoneracionArticulo", DbType.Decimal, factura.ExoneracionArticulo);
            database.AddInParameter(dbCommand, "@ExoneracionInciso", DbType.Decimal, factura.ExoneracionInciso);
            // The count is returned unchecked, and any SQL error, such as a duplicate IdFactura,
            // surfaces as an exception from ExecuteNonQuery.
            return database.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Updates the row whose IdFactura matches and returns the number of rows changed, so 0
        /// means no invoice has that id. Only the columns in the set list are overwritten. Clave,
        /// FechaRegistro, Moneda, TipoCambioCompra, DiasVencimiento, CodigoActividad, the
        /// Referencia fields, EsApartado, Mesero, IdClienteSucursal and IdEmisorCE all keep the
        /// values they were given at insert.
        /// </summary>
        public int Modificar(Factura factura)
        {
            //// Se utilizó getSqlStringCommand en vez de getStoredProcCommand por cuestiones de Performance
            string sqlString = @"update	Factura
	set 	IdCliente = @IdCliente,
			IdCaja = @IdCaja,
			Numero = @Numero,	
			ModoPago = @ModoPago,
			SubTotal = @SubTotal,
			DescuentoPorcentaje = @DescuentoPorcentaje,
			DescuentoMonto = @DescuentoMonto,
			TotalImpuestos = @TotalImpuestos,
			Total = @Total,
			Vuelto = @Vuelto,
			Estado = @Estado,
			EstadoHacienda = @EstadoHacienda,
			PedienteEnviarHacienda = @PedienteEnviarHacienda,
			Observaciones = @Observaciones,
			TotalImpuestosNeto = @TotalImpuestosNeto,
        TipoExoneracion = @TipoExoneracion,
        ExoneracionNumero= @ExoneracionNumero,
        ExoneracionInstitucion = @ExoneracionInstitucion,
        ExoneracionFechaEmision = @ExoneracionFechaEmision,
        ExoneracionMonto = @ExoneracionMonto,
        ExoneracionPorcentaje = @ExoneracionPorcentaje,
        GeneraCE = @GeneraCE
	where	IdFactura = @IdFactura	";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = database.GetSqlStringCommand(sqlString);
            // Parameters bind by name, not by position, so the order of these AddInParameter calls
            // does not have to follow the order of the set list.
            database.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, factura.IdFactura);
            database.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, factura.IdCliente);
            database.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, factura.IdCaja);
            database.AddInParameter(dbCommand, "@Numero", DbType.Int32, factura.Numero);
            database.AddInParameter(dbCommand, "@TipoComprobanteElectronico", DbType.AnsiStringFixedLength, factura.TipoComprobanteElectronico);
            database.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, factura.NumeroComprobanteElectronico);
            database.AddInParameter(dbCommand, "@Clave", DbType.AnsiString, factura.Clave);
            database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, factura.FechaRegistro);
            database.AddInParameter(dbCommand, "@ModoPago", DbType.AnsiStringFixedLength, factura.ModoPago);
            database.AddInParameter(dbCommand, "@SubTotal", DbType.Decimal, factura.SubTotal);
            database.AddInParameter(dbCommand, "@DescuentoPorcentaje", DbType.Decimal, factura.DescuentoPorcentaje);
            database.AddInParameter(dbCommand, "@DescuentoMonto", DbType.Decimal, factura.DescuentoMonto);
            database.AddInParameter(dbCommand, "@TotalImpuestos", DbType.Decimal, factura.TotalImpuestos);
            database.AddInParameter(dbCommand, "@Total", DbType.Decimal, factura.Total);
            database.AddInParameter(dbCommand, "@Vuelto", DbType.Decimal, factura.Vuelto);
            database.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, factura.Estado);
            database.AddInParameter(dbCommand, "@EstadoHacienda", DbType.AnsiStringFixedLength, factura.EstadoHacienda);
            database.AddInParameter(dbCommand, "@PedienteEnviarHacienda", DbType.Boolean, factura.PedienteEnviarHacienda);
            database.AddInParameter(dbCommand, "@Observaciones", DbType.AnsiString, factura.Observaciones);
            // The exoneration fields are rewritten together with TotalImpuestosNeto, so a change
            // to an exemption after the sale replaces all of these values at once.
            database.AddInParameter(dbCommand, "@TotalImpuestosNeto", DbType.Decimal, factura.TotalImpuestosNeto);
            database.AddInParameter(dbCommand, "@TipoExoneracion", DbType.AnsiStringFixedLength, factura.TipoExoneracion);
            database.AddInParameter(dbCommand, "@ExoneracionNumero", DbType.AnsiString, factura.ExoneracionNumero);
            database.AddInParameter(dbCommand, "@ExoneracionInstitucion", DbType.AnsiString, factura.ExoneracionInstitucion);
            database.AddInParameter(dbCommand, "@ExoneracionFechaEmision", DbType.DateTime, factura.ExoneracionFechaEmision);
            database.AddInParameter(dbCommand, "@ExoneracionMonto", DbType.Decimal, factura.ExoneracionMonto);
            database.AddInParameter(dbCommand, "@ExoneracionPorcentaje", DbType.Decimal, factura.ExoneracionPorcentaje);
            database.AddInParameter(dbCommand, "@GeneraCE", DbType.Boolean, factura.GeneraCE);
            // The where clause matches on the key alone, so a successful update changes exactly
            // one row.
            return database.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Removes the invoice by passing only IdFactura to paEliminarFactura. Whatever the
        /// procedure does besides the delete is decided in the database. The returned count is
        /// whatever ExecuteNonQuery reports for that procedure, so callers should not assume it is
        /// 1.
        /// </summary>
        public int Eliminar(Factura factura)
        {
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = database.GetStoredProcCommand("paEliminarFactura");
            database.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, factura.IdFactura);
            return database.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Loads the invoice whose IdFactura matches the argument's and returns a fresh Factura,
        /// leaving the passed-in object unchanged. The result is null when no row exists.
        /// </summary>
        public Factura Obtener(Factura factura)
        {
            DataSet dataSet = null;
            Factura entiFactura;
            // This column list leaves out EsApartado, Mesero, TipoExoneracion and the other
            // Exoneracion fields except ExoneracionArticulo and ExoneracionInciso, so the DataRow
            // handed to the Factura constructor does not carry those values.
            string sqlString = @"
                        select	IdFactura,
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
                                    Moneda,
                                    TipoCambioCompra,
                                    DiasVencimiento,
                                    CodigoActividad,
                                    TotalImpuestosNeto,
                                    IdFacturaReferencia,
                                    ANombreDe,
                                    ReferenciaTipoDocumento,
                                    ReferenciaCodigoReferencia,
                                    ReferenciaFecha,
                                    ReferenciaNumeroDocumento,
                                    ReferenciaRazon,
                                    NombreComercial,
                                    IdClienteSucursal,
                                    IdEmisorCE,
                                    GeneraCE,
                                    ActividadCliente,
                                    ExoneracionArticulo,
                                    ExoneracionInciso   
	                        from	Factura
	                        where	IdFactura = @IdFactura
                                ";
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = dataBase.GetSqlStringCommand(sqlString);
            dataBase.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, factura.IdFactura);
            // ExecuteDataSet loads the whole result into memory, so the guard below then checks
            // for a table and at least one row before reading anything.
            dataSet = dataBase.ExecuteDataSet(dbCommand);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row is mapped; any further rows are ignored.
                entiFactura = new Factura(dataSet.Tables[0].Rows[0]);
            }
            else
            {
                // Null is the not-found signal that Existe relies on.
                entiFactura = null;
            }

            return entiFactura;
        }

        /// <summary>
        /// Reads one invoice by IdFactura, adding the display fields nombreCliente and Login, and
        /// returns null when no row comes back.
        /// </summary>
        public Factura ObtenerFacturaConDetalle(Factura factura)
        {
            DataSet dataSet = null;
            Factura entiFactura;
            // Caja and Usuario are inner joins, so an invoice whose IdCaja has no Caja row, or
            // whose caja's Login has no Usuario row, comes back as no row and the method returns
            // null even though the invoice exists. Cliente and ClienteSucursal are left joins.
            // nombreCliente joins the two names with a space, each null name treated as empty: for
            // client Ana with no branch, it is "Ana " with a trailing space, and with neither name
            // it is a single space.
            string sqlString = @"
                select	IdFactura,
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
		        Observaciones,
                (isnull(c.Nombre,'')+' '+ isnull(cs.Nombre,'')) as nombreCliente,
                u.Login,
                 Moneda,
                TipoCambioCompra,
                DiasVencimiento
                ,TotalImpuestosNeto
              ,TipoExoneracion
              ,ExoneracionNumero
              ,ExoneracionInstitucion
              ,ExoneracionFechaEmision
              ,ExoneracionMonto
              ,ExoneracionPorcentaje
              ,CodigoActividad
            ,IdFacturaReferencia,
             ANombreDe,
            ReferenciaTipoDocumento,
            ReferenciaCodigoReferencia,
            ReferenciaFecha,
            ReferenciaNumeroDocumento,
            ReferenciaRazon,
            f.NombreComercial,
            f.IdClienteSucursal,
            f.IdEmisorCE,
            f.GeneraCE,
            f.ActividadCliente,
            f.ExoneracionArticulo,
            f.ExoneracionInciso     
	        from Factura f 
	        inner join Caja cj on f.IdCaja= cj.IdCaja 
	        inner join Usuario u on cj.Login = u.Login 
	        left join Cliente c on f.IdCliente = c.IdCliente
            left join ClienteSucursal cs on f.IdClienteSucursal = cs.IdClienteSucursal
	        where IdFactura = @IdFactura ";
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = dataBase.GetSqlStringCommand(sqlString);
            dataBase.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, factura.IdFactura);
            dataSet = dataBase.ExecuteDataSet(dbCommand);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // As in Obtener, only the first row is turned into the entity, here through the
                // same DataRow constructor with the extra nombreCliente and Login columns present.
                entiFactura = new Factura(dataSet.Tables[0].Rows[0]);
            }
            else{
                entiFactura= null;
            }

            return entiFactura;
        }

        /// <summary>
        /// Returns invoices matching optional filters, newest IdFactura first, optionally capped at
        /// a row count given as text. The result is never null: when nothing matches, the list is
        /// simply empty.
        /// </summary>
        public List<Factura> ConsultarFacturas(string numeroComprobanteElectronico, string nombreCliente, string top)
        {
            var dataSet = new DataSet();
            var facturas = new List<Factura>();
            // A null or empty top is left as is, and concatenating it below adds nothing, so no
            // limit is applied.
            if (!string.IsNullOrEmpty( top))
            {
                int cantidad;
                // Only text that parses as an int becomes a TOP clause, so the value joined into
                // the SQL is always a formatted integer. For example "50" becomes "top(50)", while
                // "abc" becomes an empty string and the query returns every row.
                top = int.TryParse(top, out cantidad) ? "top(" + cantidad + ")" : string.Empty;
            }
            // The TOP text sits right after select, so it caps the result after the order by. With
            // "top(50)" the caller gets the 50 highest IdFactura values that pass the filters.
            string sqlString = @"
                                select " + top + @" IdFactura,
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
			                        (select c.Login from Caja c where c.IdCaja = f.IdCaja) as Login,			                        
                                (isnull(cl.Nombre,'')+' '+ isnull(cs.Nombre,'')) as nombreCliente,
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
                                f.IdEmisorCE,
                                f.GeneraCE,
                                f.ActividadCliente,
                                f.ExoneracionArticulo,
                                f.ExoneracionInciso           
	                        from 	Factura f
	                        --inner join Caja c on c.IdCaja = f.IdCaja
	                        left join Cliente cl on cl.IdCliente = f.IdCliente
                            left join ClienteSucursal cs on f.IdClienteSucursal = cs.IdClienteSucursal
                            where ( @NumeroComprobanteElectronico is null or f.NumeroComprobanteElectronico like '%'+@NumeroComprobanteElectronico+'%' )
                            and ( @NombreCliente is null or cl.Nombre like '%'+@NombreCliente+'%' or   f.ANombreDe like '%'+@NombreCliente+'%' )
                            order by IdFactura desc
                                ";
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = dataBase.GetSqlStringCommand(sqlString);
            // Both filter values are passed as parameters, and only the numeric TOP is built into
            // the SQL text.
            dataBase.AddInParameter(dbCommand, "@NumeroComprobanteElectronico", DbType.AnsiString, numeroComprobanteElectronico);
            dataBase.AddInParameter(dbCommand, "@NombreCliente", DbType.AnsiString, nombreCliente);
            dataSet = dataBase.ExecuteDataSet(dbCommand);
            // The list is created before the query runs, so when no rows come back the caller
            // still gets an empty list.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // Each row becomes its own Factura in the order returned, which keeps the
                    // IdFactura descending order.
                    facturas.Add(new Factura(row));
                }
               
            }

            return facturas;
        }
    }
}
