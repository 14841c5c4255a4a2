/*
 * Reads and writes inventory-movement line rows in SQL Server and builds item stock-movement
 * reports. The reports draw on invoices, annulled invoices, purchases, recipe components and
 * inventory movements. Each database call builds its own SqlDatabase from
 * Utilidades.ObtenerStringConexion(), so the class keeps no state and its methods need no call
 * order; Existe works by calling Obtener. The single-row and list methods bind entity properties
 * as parameters, some to stored procedures and some to inline SQL, and turn each returned row into
 * a MovimientoInventarioItem through its DataRow constructor. The report methods assemble UNION
 * ALL queries as strings, add optional filters according to their flags, and return the raw
 * DataSet for the caller to read.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;
using System.Data.Common;
using BelbeFen.PuntoVenta.Entidades;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
	public class MovimientoInventarioItemAccesoDatos
	{
		/// <summary>
		/// Costs a full fetch through Obtener: true only when the procedure returns at least one
		/// row for the item's IdMovimientoInventarioItem. None of the entity's other properties
		/// take part.
		/// </summary>
		public bool Existe (MovimientoInventarioItem movimientoInventarioItem)
		{
			return Obtener(movimientoInventarioItem) != null;
		}

		/// <summary>
		/// The id is taken from the entity and written explicitly; the query does not generate it.
		/// The column list and the values list are matched by position, so a column added to one
		/// must be added to the other in the same place. Returns the affected-row count from
		/// ExecuteNonQuery, which is 1 when the single row is inserted.
		/// </summary>
		public int Insertar(MovimientoInventarioItem movimientoInventarioItem)
		{
			SqlDatabase database = new SqlDatabase (Utilidades.ObtenerStringConexion ());

			string sql = @"insert into MovimientoInventarioItem 	
	                            (
		                            IdMovimientoInventarioItem,
		                            IdMovimientoInventario,
		                            IdItem,
		                            IdBodega,
		                            Lote,
		                            Cantidad,
		                            Costo,
		                            UnidadMedida,
		                            FechaVencimiento,
		                            CodigoBarras,
		                            NombreItem
	                            )
	                            values 	
	                            (
		                            @IdMovimientoInventarioItem,
		                            @IdMovimientoInventario,
		                            @IdItem,
		                            @IdBodega,
		                            @Lote,
		                            @Cantidad,
		                            @Costo,
		                            @UnidadMedida,
		                            @FechaVencimiento,
		                            @CodigoBarras,
		                            @NombreItem
	                            )";

			DbCommand dbCommand = database.GetSqlStringCommand (sql);

			database.AddInParameter (dbCommand, "@IdMovimientoInventarioItem", DbType.Int32, movimientoInventarioItem.IdMovimientoInventarioItem);
			database.AddInParameter (dbCommand, "@IdMovimientoInventario", DbType.Int32, movimientoInventarioItem.IdMovimientoInventario);
			database.AddInParameter (dbCommand, "@IdItem", DbType.Int32, movimientoInventarioItem.IdItem);
			database.AddInParameter (dbCommand, "@IdBodega", DbType.Int32, movimientoInventarioItem.IdBodega);
			database.AddInParameter (dbCommand, "@Lote", DbType.AnsiString, movimientoInventarioItem.Lote);
			database.AddInParameter (dbCommand, "@Cantidad", DbType.Decimal, movimientoInventarioItem.Cantidad);
			database.AddInParameter (dbCommand, "@Costo", DbType.Decimal, movimientoInventarioItem.Costo);
			database.AddInParameter (dbCommand, "@UnidadMedida", DbType.AnsiString, movimientoInventarioItem.UnidadMedida);
			database.AddInParameter (dbCommand, "@FechaVencimiento", DbType.DateTime, movimientoInventarioItem.FechaVencimiento);
            // Lote and UnidadMedida are bound as AnsiString (non-Unicode), while CodigoBarras and
            // NombreItem use DbType.String (Unicode). Keep each type in step with its column so
            // that characters outside the code page are not lost.
            database.AddInParameter(dbCommand, "@CodigoBarras", DbType.String, movimientoInventarioItem.CodigoBarras);
            database.AddInParameter(dbCommand, "@NombreItem", DbType.String, movimientoInventarioItem.NombreItem);
            return database.ExecuteNonQuery (dbCommand);
		}

		/// <summary>
		/// Binds nine values to paModificarMovimientoInventarioItem by name, so the names must
		/// match the procedure's parameters. Unlike Insertar, CodigoBarras and NombreItem are not
		/// sent. Returns whatever row count ExecuteNonQuery reports for the procedure.
		/// </summary>
		public int Modificar(MovimientoInventarioItem movimientoInventarioItem)
		{
			SqlDatabase database = new SqlDatabase (Utilidades.ObtenerStringConexion ());

			DbCommand dbCommand = database.GetStoredProcCommand ("paModificarMovimientoInventarioItem");

			database.AddInParameter (dbCommand, "@IdMovimientoInventarioItem", DbType.Int32, movimientoInventarioItem.IdMovimientoInventarioItem);
			database.AddInParameter (dbCommand, "@IdMovimientoInventario", DbType.Int32, movimientoInventarioItem.IdMovimientoInventario);
			database.AddInParameter (dbCommand, "@IdItem", DbType.Int32, movimientoInventarioItem.IdItem);
			database.AddInParameter (dbCommand, "@IdBodega", DbType.Int32, movimientoInventarioItem.IdBodega);
			database.AddInParameter (dbCommand, "@Lote", DbType.AnsiString, movimientoInventarioItem.Lote);
			database.AddInParameter (dbCommand, "@Cantidad", DbType.Decimal, movimientoInventarioItem.Cantidad);
			database.AddInParameter (dbCommand, "@Costo", DbType.Decimal, movimientoInventarioItem.Costo);
			database.AddInParameter (dbCommand, "@UnidadMedida", DbType.AnsiString, movimientoInventarioItem.UnidadMedida);
			database.AddInParameter (dbCommand, "@FechaVencimiento", DbType.DateTime, movimientoInventarioItem.FechaVencimiento);

            return database.ExecuteNonQuery (dbCommand);
		}

		/// <summary>
		/// Only IdMovimientoInventarioItem is read from the entity. The row count from
		/// ExecuteNonQuery is 0 when the procedure matches nothing, so callers can check it.
		/// </summary>
		public int Eliminar(MovimientoInventarioItem movimientoInventarioItem)
		{
			SqlDatabase database = new SqlDatabase (Utilidades.ObtenerStringConexion ());

			DbCommand dbCommand = database.GetStoredProcCommand ("paEliminarMovimientoInventarioItem");

			database.AddInParameter (dbCommand, "@IdMovimientoInventarioItem", DbType.Int32, movimientoInventarioItem.IdMovimientoInventarioItem);

			return database.ExecuteNonQuery (dbCommand);
		}

		/// <summary>
		/// Looks up by IdMovimientoInventarioItem alone. The parameter variable is reassigned
		/// locally, so the caller's object is left as it was and the result is a new instance built
		/// from the row, or null.
		/// </summary>
		public MovimientoInventarioItem Obtener(MovimientoInventarioItem movimientoInventarioItem)
		{
			DataSet dataSet = null;

			SqlDatabase database = new SqlDatabase (Utilidades.ObtenerStringConexion ());

			DbCommand dbCommand = database.GetStoredProcCommand ("paObtenerMovimientoInventarioItem");

			database.AddInParameter (dbCommand, "@IdMovimientoInventarioItem", DbType.Int32, movimientoInventarioItem.IdMovimientoInventarioItem);

			dataSet = database.ExecuteDataSet (dbCommand);

			// Each guard covers a different empty result: no DataSet, no table, or a table with no
			// rows. All three give null. If the procedure returns several rows, only the first is
			// used.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                movimientoInventarioItem = new MovimientoInventarioItem(dataSet.Tables[0].Rows[0]);
            else
                movimientoInventarioItem = null;

            return movimientoInventarioItem;
		}

		/// <summary>
		/// Loads every row the procedure returns, with no filter. When nothing comes back the
		/// result is an empty list, never null, so callers can iterate it without a null check.
		/// </summary>
		public List<MovimientoInventarioItem> ObtenerTodos()
		{
			DataSet dataSet = null;
            List <MovimientoInventarioItem> ListaDeMovimientoInventarioItem = new List<MovimientoInventarioItem> ();

			SqlDatabase database = new SqlDatabase (Utilidades.ObtenerStringConexion ());

			DbCommand dbCommand = database.GetStoredProcCommand ("paObtenerTodosMovimientoInventarioItem");

			dataSet = database.ExecuteDataSet (dbCommand);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    ListaDeMovimientoInventarioItem.Add(new MovimientoInventarioItem(dataRow));
                }
            }

            return ListaDeMovimientoInventarioItem;
		}

		/// <summary>
		/// Passes the same nine properties as Modificar to paConsultarMovimientoInventarioItem. How
		/// each value filters, such as whether null means "any", is decided inside the procedure.
		/// Returns an empty list when no rows match.
		/// </summary>
		public List<MovimientoInventarioItem> Consultar(MovimientoInventarioItem movimientoInventarioItem)
		{
			DataSet dataSet = null;

			List<MovimientoInventarioItem> listaDeMovimientoInventarioItem = new List<MovimientoInventarioItem> ();

			SqlDatabase database = new SqlDatabase (Utilidades.ObtenerStringConexion ());

			DbCommand dbCommand = database.GetStoredProcCommand ("paConsultarMovimientoInventarioItem");

			database.AddInParameter (dbCommand, "@IdMovimientoInventarioItem", DbType.Int32, movimientoInventarioItem.IdMovimientoInventarioItem);
			database.AddInParameter (dbCommand, "@IdMovimientoInventario", DbType.Int32, movimientoInventarioItem.IdMovimientoInventario);
			database.AddInParameter (dbCommand, "@IdItem", DbType.Int32, movimientoInventarioItem.IdItem);
			database.AddInParameter (dbCommand, "@IdBodega", DbType.Int32, movimientoInventarioItem.IdBodega);
			database.AddInParameter (dbCommand, "@Lote", DbType.AnsiString, movimientoInventarioItem.Lote);
			database.AddInParameter (dbCommand, "@Cantidad", DbType.Decimal, movimientoInventarioItem.Cantidad);
			database.AddInParameter (dbCommand, "@Costo", DbType.Decimal, movimientoInventarioItem.Costo);
			database.AddInParameter (dbCommand, "@UnidadMedida", DbType.AnsiString, movimientoInventarioItem.UnidadMedida);
			database.AddInParameter (dbCommand, "@FechaVencimiento", DbType.DateTime, movimientoInventarioItem.FechaVencimiento);

			dataSet = database.ExecuteDataSet (dbCommand);

			if(dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				foreach(DataRow dataRow in dataSet.Tables[0].Rows)
				{
					listaDeMovimientoInventarioItem.Add (new MovimientoInventarioItem (dataRow));
				}
			}

			return listaDeMovimientoInventarioItem;
		}

        /// <summary>
        /// Inline counterpart of Consultar that also joins Item, so each row carries the catalogue
        /// name as well as the name stored on the line.
        /// </summary>
        public List<MovimientoInventarioItem> ConsultarConDetalle(MovimientoInventarioItem movimientoInventarioItem)
        {
            DataSet dataSet = null;

            List<MovimientoInventarioItem> listaDeMovimientoInventarioItem = new List<MovimientoInventarioItem>();

            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Every condition has the form "@X is null or column = @X", so a parameter that
            // reaches SQL as null switches its filter off. Lote and UnidadMedida use LIKE, so the
            // caller can pass patterns such as "%A%"; without wildcards LIKE behaves as an
            // equality test. The inner join drops lines whose IdItem has no row in Item. The
            // catalogue name is aliased nombreItem and the line's own name nombreItemMovimiento,
            // so the DataRow constructor must read those names.
            string sql =

                        @"select	IdMovimientoInventarioItem,
			                        IdMovimientoInventario,
			                        mi.IdItem,
			                        IdBodega,
			                        Lote,
			                        Cantidad,
			                        mi.Costo,
			                        mi.UnidadMedida,
			                        FechaVencimiento,
			                        i.Nombre as nombreItem ,
			                        mi.CodigoBarras,
			                        mi.NombreItem as nombreItemMovimiento 
	                        from	MovimientoInventarioItem mi
	                        inner join Item i on i.IdItem = mi.IdItem
	                        where	(@IdMovimientoInventarioItem is null or IdMovimientoInventarioItem = @IdMovimientoInventarioItem)
	                        and		(@IdMovimientoInventario is null or IdMovimientoInventario = @IdMovimientoInventario)
	                        and		(@IdItem is null or mi.IdItem = @IdItem)
	                        and		(@IdBodega is null or IdBodega = @IdBodega)
	                        and		(@Lote is null or Lote like @Lote)
	                        and		(@Cantidad is null or Cantidad = @Cantidad)
	                        and		(@Costo is null or mi.Costo = @Costo)
	                        and		(@UnidadMedida is null or mi.UnidadMedida like @UnidadMedida)
	                        and		(@FechaVencimiento is null or FechaVencimiento = @FechaVencimiento)";

            DbCommand dbCommand = database.GetSqlStringCommand(sql);

            database.AddInParameter(dbCommand, "@IdMovimientoInventarioItem", DbType.Int32, movimientoInventarioItem.IdMovimientoInventarioItem);
            database.AddInParameter(dbCommand, "@IdMovimientoInventario", DbType.Int32, movimientoInventarioItem.IdMovimientoInventario);
            database.AddInParameter(dbCommand, "@IdItem", DbType.Int32, movimientoInventarioItem.IdItem);
            database.AddInParameter(dbCommand, "@IdBodega", DbType.Int32, movimientoInventarioItem.IdBodega);
            database.AddInParameter(dbCommand, "@Lote", DbType.AnsiString, movimientoInventarioItem.Lote);
            database.AddInParameter(dbCommand, "@Cantidad", DbType.Decimal, movimientoInventarioItem.Cantidad);
            database.AddInParameter(dbCommand, "@Costo", DbType.Decimal, movimientoInventarioItem.Costo);
            database.AddInParameter(dbCommand, "@UnidadMedida", DbType.AnsiString, movimientoInventarioItem.UnidadMedida);
            database.AddInParameter(dbCommand, "@FechaVencimiento", DbType.DateTime, movimientoInventarioItem.FechaVencimiento);

            dataSet = database.ExecuteDataSet(dbCommand);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    listaDeMovimientoInventarioItem.Add(new MovimientoInventarioItem(dataRow));
                }
            }

            return listaDeMovimientoInventarioItem;
        }

        /// <summary>
        /// Lists every movement of one item between two days, one row per source line. Invoice
        /// sales show as negative quantities and receipts as positive ones, and the result is
        /// sorted by FechaRegistro. Existencias is zero in every row; the query computes no
        /// balance.
        /// </summary>
        public DataSet ReporteMovimientoInventarioItem(DateTime fechaInicio, DateTime fechaFinal, int idItem, bool mostrarItemConReceta)
        {            
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // In a UNION ALL the column names come from this first branch: FechaRegistro,
            // TipoMovimiento, Documento, Motivo, cantidad, Id and Existencias. The aliases in
            // later branches are ignored, so their 'Factura: ...', 'Compra: ...' or 'Documento:
            // ...' text lands in Documento and the second label in Motivo. This branch has no
            // estado condition, so every invoice line counts, annulled ones included.
            string sql = @" select c.FechaRegistro, 
                                    'Salida' as TipoMovimiento,
                                    case when c.NumeroComprobanteElectronico is null
                                    then 'Factura: '+ cast(c.numero as varchar)
                                    else 'Factura: '+c.NumeroComprobanteElectronico
                                    end as Documento,
                                    'Factura APLICADA' as Motivo,
                                    ci.cantidad*-1 as cantidad,
                                    ci.IdFactura as Id,
                                    CONVERT(DECIMAL(18,3),0)  as Existencias
                                    from Factura c
                                    inner join FacturaItem ci on c.IdFactura = ci.IdFactura
                                    where ci.iditem = @IdItem 
                                    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) ";
            // When mostrarItemConReceta is false, invoice lines flagged TieneReceta are left out
            // here and in the annulled branch. A null flag counts as "no recipe". The
            // recipe-component branches further down are added whatever the flag.
            if (!mostrarItemConReceta)
            {
                sql += "  and (ci.TieneReceta is null or ci.TieneReceta=0)";
            }
            // This branch takes only annulled invoices (estado '03'), while the first invoice branch
            // has no state filter. An annulled invoice therefore appears once as a negative Salida and once
            // as a positive Entrada, and the two cancel out. For example, an annulled sale of 2
            // gives -2 and +2.
            sql += @" union all
                                     
                                     select c.FechaRegistro,
                                    'Entrada' as TipoMovimient,
                                    case when c.NumeroComprobanteElectronico is null
                                    then 'Factura: '+ cast(c.numero as varchar)
                                    else 'Factura: '+c.NumeroComprobanteElectronico
                                    end as Motivo,
                                    'Factura ANULADA' as TipoMovimient,
                                    ci.cantidad,
                                    ci.IdFactura as Id,
                                    CONVERT(DECIMAL(18,3),0) as Existencias
                                    from Factura c
                                    inner join FacturaItem ci on c.IdFactura = ci.IdFactura
                                    where ci.iditem = @IdItem and c.estado='03'
                                    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal)";
            if (!mostrarItemConReceta)
            {
                sql += "  and (ci.TieneReceta is null or ci.TieneReceta=0)";
            }
            // Purchases enter as positive quantities with no state filter. Inventory-movement
            // quantities are taken as stored, with no sign change. TipoMovimiento '01' and '02'
            // only pick the label, and a TipoMotivo outside '01' to '04' gives a null label. The
            // date test sits in the join's ON clause, which for an inner join filters the same way
            // WHERE would. The last two branches repeat the invoice pair for FacturaItemReceta,
            // linked through IdFacturaPadre. The final ORDER BY sorts the whole union; rows with
            // equal FechaRegistro come in no fixed order.
            sql += @" union all

                                    select c.FechaRegistro,
                                    'Entrada' as TipoMovimient,
                                    'Compra: '+cast(c.numero as varchar) as Motivo,
                                    'Compra APLICADA',
                                    ci.cantidad,
                                    ci.IdCompra as Id,
                                    CONVERT(DECIMAL(18,3),0) as Existencias
                                    from Compra c
                                    inner join CompraItem ci on c.IdCompra = ci.IdCompra
                                    where ci.iditem = @IdItem
                                    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) 

                                    union all

                                    select mi.fecharegistro,
	                                    case when mi.TipoMovimiento = '01' then 'Entrada'
	                                    when mi.TipoMovimiento = '02' then 'Salida'
	                                    end as TipoMovimient,
	                                    'Documento: '+ mii.Lote as Motivo,
	                                    case when mi.TipoMotivo = '01' then 'Ajuste'
	                                    when mi.TipoMotivo = '02' then 'Compra'
	                                    when mi.TipoMotivo = '03' then 'Traslado'
	                                    when mi.TipoMotivo = '04' then 'Devolución'
	                                    end ,
	                                    mii.cantidad,
                                    mi.IdmovimientoInventario as Id,
                                    CONVERT(DECIMAL(18,3),0) as Existencias
                                    from movimientoInventario mi
                                    inner join movimientoInventarioItem mii on mi.idmovimientoInventario = mii.idmovimientoInventario
                                    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) 
                                    where mii.iditem = @IdItem
                                    
                                    union all
                                    
                                    select c.FechaRegistro, 
                                    'Salida' as TipoMovimiento,
                                    case when c.NumeroComprobanteElectronico is null
                                    then 'Factura: '+ cast(c.numero as varchar)
                                    else 'Factura: '+c.NumeroComprobanteElectronico
                                    end as Documento,
                                    'Factura APLICADA' as Motivo,
                                    cir.cantidad*-1 as cantidad,
                                    cir.IdFacturaPadre as Id,
                                    CONVERT(DECIMAL(18,3),0)  as Existencias
                                    from Factura c                                   
                                     inner join FacturaItemReceta cir on c.IdFactura = cir.IdFacturaPadre
                                    where cir.iditem = @IdItem 
                                    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) 
                                    
                                    
                                     union all
                                     
                                     select c.FechaRegistro,
                                    'Entrada' as TipoMovimient,
                                    case when c.NumeroComprobanteElectronico is null
                                    then 'Factura: '+ cast(c.numero as varchar)
                                    else 'Factura: '+c.NumeroComprobanteElectronico
                                    end as Motivo,
                                    'Factura ANULADA' as TipoMovimient,
                                    cir.cantidad,
                                    cir.IdFacturaPadre as Id,
                                    CONVERT(DECIMAL(18,3),0) as Existencias
                                    from Factura c                                   
                                    inner join FacturaItemReceta cir on c.IdFactura = cir.IdFacturaPadre
                                    where cir.iditem = @IdItem and c.estado='03'
                                    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) 
								

                                    order by FechaRegistro";

            DbCommand dbCommand = database.GetSqlStringCommand(sql);
            // The start is cut to midnight and each row's FechaRegistro is reduced to its date, so
            // rows from any time on the start day are included.
            database.AddInParameter(dbCommand, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            // The end is passed with its time, but the comparison converts the row's date back to
            // midnight of that day. A day equal to the end day therefore always passes: an end
            // value of 15:00 still admits rows registered at 20:00 on that day.
            database.AddInParameter(dbCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
            database.AddInParameter(dbCommand, "@IdItem", DbType.Int32, idItem);

            return database.ExecuteDataSet(dbCommand);            
        }

        /// <summary>
        /// Returns the item's signed stock total from everything registered before the given day.
        /// That day itself is excluded, so a report that starts on the same day can begin from this
        /// figure.
        /// </summary>
        public decimal ObtenerCantidadInventarioSegunFecha(DateTime fecha,  int idItem)
        {
            DataSet dataSet = null;
            decimal cantidad = 0;
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Adds four sources: invoice lines as negatives, annulled invoice lines (estado '03')
            // as positives, purchase lines as positives, and inventory-movement quantities with
            // their stored sign. For example, sales of 5 and of 2 where the 2 was annulled, a
            // purchase of 10 and a movement of 3 give -7 + 2 + 10 + 3 = 8. The strict "<" on the
            // converted date keeps the given day out.
            string sql = "  select sum(cantidad) as cantidad\r\n                                     from(\r\n                                     select\r\n\t\t                                    ci.cantidad*-1 as cantidad\r\n\t\t\r\n\t\t                                    from Factura c\r\n\t\t                                    inner join FacturaItem ci on c.IdFactura = ci.IdFactura\r\n\t\t                                    where ci.iditem = @IdItem\r\n\t\t                                    and convert(date, FechaRegistro) < @FechaInicio \r\n\r\n\t\t                                     union all\r\n\t\t \r\n\t\t                                     select \r\n\t\t                                    ci.cantidad\r\n\t\t                                    from Factura c\r\n\t\t                                    inner join FacturaItem ci on c.IdFactura = ci.IdFactura\r\n\t\t                                    where ci.iditem = @IdItem and c.estado='03'\r\n\t\t                                    and convert(date, FechaRegistro) < @FechaInicio \r\n\r\n\r\n\t\t                                    union all\r\n\r\n\t\t                                    select \r\n\t\t                                    ci.cantidad\r\n\t\t                                    from Compra c\r\n\t\t                                    inner join CompraItem ci on c.IdCompra = ci.IdCompra\r\n\t\t                                    where ci.iditem = @IdItem\r\n\t\t                                    and convert(date, FechaRegistro) < @FechaInicio \r\n\r\n\t\t                                    union all\r\n\r\n\t\t                                    select \r\n\t\t\t                                    mii.cantidad\r\n\t\t\r\n\t\t                                    from movimientoInventario mi\r\n\t\t                                    inner join movimientoInventarioItem mii on mi.idmovimientoInventario = mii.idmovimientoInventario\r\n\t\t                                    and convert(date, FechaRegistro) < @FechaInicio \r\n\t\t                                    where mii.iditem = @IdItem\r\n\t\t                                    ) as t\r\n                                     ";


            DbCommand dbCommand = database.GetSqlStringCommand(sql);
            // Only the date part is sent, so the time of day in fecha has no effect on the
            // cut-off.
            database.AddInParameter(dbCommand, "@FechaInicio", DbType.DateTime, fecha.Date);
            database.AddInParameter(dbCommand, "@IdItem", DbType.Int32, idItem);

            dataSet = database.ExecuteDataSet(dbCommand);

            // SUM over no rows still returns one row, holding NULL. That becomes DBNull here and
            // is reported as 0, as for an item that has never moved.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                cantidad = dataSet.Tables[0].Rows[0]["cantidad"]== DBNull.Value ?0 : (decimal)dataSet.Tables[0].Rows[0]["cantidad"];

            return cantidad;
        }

        /// <summary>
        /// Totals entries and exits per item between two days. Here both columns hold positive
        /// quantities: sales add to cantidadSalida and receipts to cantidadEntrada. Items with no
        /// rows in the range are left out of the result, and existenciasAntesDe is a constant zero.
        /// </summary>
        public DataSet ReporteMovimientoInventarioGeneral(DateTime fechaInicio, DateTime fechaFinal, bool mostrarItemConReceta, bool tomarEnCuentaMoviemientoInventario, bool? soloMostrarItemActivos)
        {
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Only a true value adds the active-item filter; null and false both leave every item
            // in. The same fragment is appended to each branch because every branch joins Item as
            // i.
            string where = soloMostrarItemActivos == true ? " and i.Estado = 1 " : " ";
            // The outer query groups the union by IdItem and Nombre. For example, an item sold 4
            // and 1 where the 1 was annulled, plus a purchase of 6, gives cantidadSalida 5 and
            // cantidadEntrada 7. The sale branch has no estado filter, so the annulled 1 counts on
            // both sides and the net change is 7 - 5 = 2.
            string sql = @" 
select t.IdItem,
		t.Nombre,
		CONVERT(DECIMAL(18,3),0 )  as existenciasAntesDe,
		SUM(t.cantidadEntrada) as cantidadEntrada, 
		SUM(t.cantidadSalida) as cantidadSalida
		
from (

select c.FechaRegistro, 
    'Salida' as TipoMovimiento,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Documento,
    'Factura APLICADA' as Motivo,
    ci.cantidad as cantidadSalida,
    ci.IdFactura as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    0 as cantidadEntrada
    from Factura c
    inner join FacturaItem ci on c.IdFactura = ci.IdFactura
    inner join Item i on ci.IdItem = i.IdItem
    where  (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) " + where;
            // Same TieneReceta exclusion as in the single-item report, applied only to the two
            // FacturaItem branches. The text joins straight onto the "union all" that follows,
            // which SQL accepts without a space.
            if (!mostrarItemConReceta)
            {
                sql += " and(ci.TieneReceta is null or ci.TieneReceta = 0)";
            }
            sql +=@"union all
     
     select c.FechaRegistro,
    'Entrada' as TipoMovimient,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Motivo,
    'Factura ANULADA' as TipoMovimient,
    0 as cantidadSalida,
    ci.IdFactura as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    ci.cantidad as cantidadEntrada
    from Factura c
    inner join FacturaItem ci on c.IdFactura = ci.IdFactura
    inner join Item i on ci.IdItem = i.IdItem
    where  c.estado='03'
    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) " + where;
                                    
            if (!mostrarItemConReceta)
            {
                sql += " and (ci.TieneReceta is null or ci.TieneReceta=0) ";
            }

			// This flag adds both purchases and inventory movements, so with false neither is
			// counted. Movements are split by TipoMovimiento: '02' rows have their sign flipped
			// into cantidadSalida and '01' rows go to cantidadEntrada. A movement with any other
			// code appears in neither branch.
			if (tomarEnCuentaMoviemientoInventario)
			{
				sql += @" union all

    select c.FechaRegistro,
    'Entrada' as TipoMovimient,
    'Compra: '+cast(c.numero as varchar) as Motivo,
    'Compra APLICADA',
    0 as cantidadSalida,
    ci.IdCompra as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    ci.cantidad as cantidadEntrada
    from Compra c
    inner join CompraItem ci on c.IdCompra = ci.IdCompra    
    inner join Item i on ci.IdItem = i.IdItem
    where (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal)" + where
                            +@" union all

    select mi.fecharegistro,
        case when mi.TipoMovimiento = '01' then 'Entrada'
        when mi.TipoMovimiento = '02' then 'Salida'
        end as TipoMovimient,
        'Documento: '+ mii.Lote as Motivo,
        case when mi.TipoMotivo = '01' then 'Ajuste'
        when mi.TipoMotivo = '02' then 'Compra'
        when mi.TipoMotivo = '03' then 'Traslado'
        when mi.TipoMotivo = '04' then 'Devolución'
        end ,
        mii.cantidad *-1 as cantidadSalida,-- Se multiplica por -1 porque el movimiento de salida se guarda en negativo.
    mi.IdmovimientoInventario as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    0 as cantidadEntrada
    from movimientoInventario mi
    inner join movimientoInventarioItem mii on mi.idmovimientoInventario = mii.idmovimientoInventario
    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal)        
    inner join Item i on mii.IdItem = i.IdItem --'02' Salida
    where mi.TipoMovimiento = '02'    
    " + where + @" 
    union all

    select mi.fecharegistro,
        case when mi.TipoMovimiento = '01' then 'Entrada'
        when mi.TipoMovimiento = '02' then 'Salida'
        end as TipoMovimient,
        'Documento: '+ mii.Lote as Motivo,
        case when mi.TipoMotivo = '01' then 'Ajuste'
        when mi.TipoMotivo = '02' then 'Compra'
        when mi.TipoMotivo = '03' then 'Traslado'
        when mi.TipoMotivo = '04' then 'Devolución'
        end ,
        0 as cantidadSalida,
    mi.IdmovimientoInventario as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
     mii.cantidad as cantidadEntrada 
    from movimientoInventario mi
    inner join movimientoInventarioItem mii on mi.idmovimientoInventario = mii.idmovimientoInventario
    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal)        
    inner join Item i on mii.IdItem = i.IdItem -- '01'entrada 
    where  mi.TipoMovimiento = '01'     
    " + where;
            }
            // The recipe-component branches are added every time, independent of
            // mostrarItemConReceta and tomarEnCuentaMoviemientoInventario. Only the date range and
            // the active-item fragment limit them.
            sql += @" 
union all
    
    select c.FechaRegistro, 
    'Salida' as TipoMovimiento,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Documento,
    'Factura APLICADA' as Motivo,
    cir.cantidad as cantidadSalida,
    cir.IdFacturaPadre as Id,
    0 as Existencias,
    i.Nombre ,
    i.IdItem,
    0 as cantidadEntrada
    from Factura c    
     inner join FacturaItemReceta cir on c.IdFactura = cir.IdFacturaPadre
    inner join Item i on cir.IdItem = i.IdItem    
    where  (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) 
    " + where + @" 
    
     union all
     
     select c.FechaRegistro,
    'Entrada' as TipoMovimient,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Motivo,
    'Factura ANULADA' as TipoMovimient,
    0 as cantidadSalida,
    cir.IdFacturaPadre as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    cir.cantidad as cantidadEntrada
    from Factura c  
    inner join FacturaItemReceta cir on c.IdFactura = cir.IdFacturaPadre
    inner join Item i on cir.IdItem = i.IdItem    
    where  c.estado='03'
    and (convert(date ,FechaRegistro) >= @FechaInicio and convert(date, FechaRegistro) <= @FechaFinal) 
    " + where + @" 
	
    ) as t
    group by t.IdItem, t.Nombre";
			
			DbCommand dbCommand = database.GetSqlStringCommand(sql);
			// The start is cut to midnight, and the end keeps its time but still admits the whole
			// end day, as in ReporteMovimientoInventarioItem.
			database.AddInParameter(dbCommand, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
			database.AddInParameter(dbCommand, "@FechaFinal", DbType.DateTime, fechaFinal);

			return database.ExecuteDataSet(dbCommand);
		}

        /// <summary>
        /// Builds the same per-item entry and exit totals as ReporteMovimientoInventarioGeneral,
        /// limited to invoices with the given IdCaja instead of a date range. The union has
        /// branches only for invoice lines, annulled invoice lines and their recipe components;
        /// purchases and inventory movements are never part of it.
        /// </summary>
        public DataSet ReporteMovimientoInventarioPorCaja(int idCaja,  bool mostrarItemConReceta, bool tomarEnCuentaMoviemientoInventario, bool? soloMostrarItemActivos)
        {
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());

            string where = soloMostrarItemActivos == true ? " and i.Estado = 1 " : " ";
            // There is no date condition, so every invoice of the given IdCaja counts, whatever
            // its FechaRegistro. Sales go to cantidadSalida and annulled lines to cantidadEntrada,
            // summed per item.
            string sql = @" 
select t.IdItem,
		t.Nombre,
		CONVERT(DECIMAL(18,3),0 )  as existenciasAntesDe,
		SUM(t.cantidadEntrada) as cantidadEntrada, 
		SUM(t.cantidadSalida) as cantidadSalida
		
from (

select c.FechaRegistro, 
    'Salida' as TipoMovimiento,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Documento,
    'Factura APLICADA' as Motivo,
    ci.cantidad as cantidadSalida,
    ci.IdFactura as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    0 as cantidadEntrada
    from Factura c
    inner join FacturaItem ci on c.IdFactura = ci.IdFactura
    inner join Item i on ci.IdItem = i.IdItem
    where c.IdCaja = @IdCaja " + where;
            // With mostrarItemConReceta false, lines flagged TieneReceta are dropped from this
            // branch and the annulled one. The recipe-component branches below stay in either way.
            if (!mostrarItemConReceta)
            {
                sql += " and(ci.TieneReceta is null or ci.TieneReceta = 0)";
            }
            sql += @"union all
     
     select c.FechaRegistro,
    'Entrada' as TipoMovimient,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Motivo,
    'Factura ANULADA' as TipoMovimient,
    0 as cantidadSalida,
    ci.IdFactura as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    ci.cantidad as cantidadEntrada
    from Factura c
    inner join FacturaItem ci on c.IdFactura = ci.IdFactura
    inner join Item i on ci.IdItem = i.IdItem
    where  c.estado='03'
    and c.IdCaja = @IdCaja " + where;

            if (!mostrarItemConReceta)
            {
                sql += " and (ci.TieneReceta is null or ci.TieneReceta=0) ";
            }

            // The recipe components are filtered by the parent invoice's IdCaja, since the join
            // goes through IdFacturaPadre. The active-item fragment is applied to them as well.
            sql += @" 
union all
    
    select c.FechaRegistro, 
    'Salida' as TipoMovimiento,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Documento,
    'Factura APLICADA' as Motivo,
    cir.cantidad as cantidadSalida,
    cir.IdFacturaPadre as Id,
    0 as Existencias,
    i.Nombre ,
    i.IdItem,
    0 as cantidadEntrada
    from Factura c    
     inner join FacturaItemReceta cir on c.IdFactura = cir.IdFacturaPadre
    inner join Item i on cir.IdItem = i.IdItem    
    where c.IdCaja = @IdCaja " + where + @" 
    
     union all
     
     select c.FechaRegistro,
    'Entrada' as TipoMovimient,
    case when c.NumeroComprobanteElectronico is null
    then 'Factura: '+ cast(c.numero as varchar)
    else 'Factura: '+c.NumeroComprobanteElectronico
    end as Motivo,
    'Factura ANULADA' as TipoMovimient,
    0 as cantidadSalida,
    cir.IdFacturaPadre as Id,
    0 as Existencias,
    i.Nombre,
    i.IdItem,
    cir.cantidad as cantidadEntrada
    from Factura c  
    inner join FacturaItemReceta cir on c.IdFactura = cir.IdFacturaPadre
    inner join Item i on cir.IdItem = i.IdItem    
    where  c.estado='03'
    and c.IdCaja = @IdCaja " + where + @" 
	
    ) as t
    group by t.IdItem, t.Nombre";

            DbCommand dbCommand = database.GetSqlStringCommand(sql);
            // @IdCaja is the only parameter this query uses, and it is bound as Int32.
            database.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, idCaja);

            return database.ExecuteDataSet(dbCommand);
        }
    }
}
