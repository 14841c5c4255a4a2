/*
 * Stores, reads and reports on invoice line rows in the FacturaItem table of a SQL Server database
 * through Enterprise Library's SqlDatabase. Each method that reaches the database builds a new
 * SqlDatabase from Comun.Utilidades.ObtenerStringConexion (Existe does so through Obtener), makes
 * either an inline SQL text command or a stored procedure command, binds values as named
 * parameters and runs it. No state is kept between calls, so the methods can be called in any
 * order. List-returning reads turn each row of the first result table into an entity through the
 * FacturaItem(DataRow) constructor, while the report methods return the raw DataSet. The two sales
 * reports with optional item, supplier and category filters build their SQL by concatenation,
 * passing item ids through IdsSeguros first.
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
	/// Has no fields and no constructor logic, so an instance carries nothing between calls and a
	/// new one can be made for each use. Write methods return the affected-row count from
	/// ExecuteNonQuery. Single reads return null when nothing matches, and list reads return an
	/// empty list.
	/// </summary>
	public class FacturaItemAccesoDatos
	{
		/// <summary>
		/// Reports whether a line exists by fetching it through Obtener and checking the result.
		/// That means one full read over the paObtenerFacturaItem procedure, keyed on IdFactura and
		/// IdItem only.
		/// </summary>
		public bool Existe(FacturaItem facturaItem)
		{
			// Obtener returns null exactly when the procedure's first table has no rows or no
			// table comes back, so any row at all counts as existing.
			if (this.Obtener(facturaItem) == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Adds one invoice line with every column it writes, including ImpuestoNeto and
		/// ImpuestoPorcentajeNeto, as an inline INSERT statement rather than a stored procedure.
		/// </summary>
		public int Insertar(FacturaItem facturaItem)
		{
			// The column list and the VALUES list must stay in the same order, because SQL pairs
			// them by position. The @ names only tie each placeholder to its AddInParameter call
			// below. To add a column, add it to both lists and add a matching parameter, or the
			// statement fails because a declared placeholder has no value.
			string query = "insert into FacturaItem\t(\r\n\t\t                        IdFactura,\r\n\t\t                        IdItem,\r\n\t\t                        IdBodega,\r\n\t\t                        Cantidad,\r\n\t\t                        PrecioConImpuesto,\r\n\t\t                        PrecioSinImpuesto,\r\n\t\t                        DescuentoPorcentaje,\r\n\t\t                        DescuentoMonto,\r\n\t\t                        ImpuestoPorcentaje,\r\n\t\t                        TotalImpuestos,\r\n\t\t                        SubTotal,\r\n\t\t                        Total,\r\n                                Comentario,\r\n                                UnidadMedida,\r\n                                TipoFacturaItem,\r\n                                Observaciones,\r\n                                NumeroLinea,\r\n                                TipoExoneracion,\r\n                                ExoneracionNumero,\r\n                                ExoneracionInstitucion,\r\n                                ExoneracionFechaEmision,\r\n                                ExoneracionMonto,\r\n                                ExoneracionPorcentaje,\r\n                                TipoArticulo,\r\n                                ImpuestoNeto,\r\n                                ImpuestoPorcentajeNeto,\r\n                                Cabys,\r\n                                TieneReceta,\r\n                                CategoriaMenu,\r\n                                TipoCocina,\r\n                                ParaLLevar,\r\n                                CostoUnitario,\r\n                                CodigoDescuento,\r\n                                ImpuestoAsumidoEmisorFabrica,\r\n                                TarifaImpuesto,\r\n                                CodigoImpuesto,\r\n                                ExoneracionArticulo,\r\n                                ExoneracionInciso\r\n\t                        )\r\n\t                        values \t\r\n\t                        (\r\n\t\t                        @IdFactura,\r\n\t\t                        @IdItem,\r\n\t\t                        @IdBodega,\r\n\t\t                        @Cantidad,\r\n\t\t                        @PrecioConImpuesto,\r\n\t\t                        @PrecioSinImpuesto,\r\n\t\t                        @DescuentoPorcentaje,\r\n\t\t                        @DescuentoMonto,\r\n\t\t                        @ImpuestoPorcentaje,\r\n\t\t                        @TotalImpuestos,\r\n\t\t                        @SubTotal,\r\n\t\t                        @Total,\r\n                                @Comentario,\r\n                                @UnidadMedida,\r\n                                @TipoFacturaItem,\r\n                                @Observaciones,\r\n                                @NumeroLinea,\r\n                                @TipoExoneracion,\r\n                                @ExoneracionNumero,\r\n                                @ExoneracionInstitucion,\r\n                                @ExoneracionFechaEmision,\r\n                                @ExoneracionMonto,\r\n                                @ExoneracionPorcentaje,\r\n                                @TipoArticulo,\r\n                                @ImpuestoNeto,\r\n                                @ImpuestoPorcentajeNeto,\r\n                                @Cabys,\r\n                                @TieneReceta,\r\n                                @CategoriaMenu,\r\n                                @TipoCocina,\r\n                                @ParaLLevar,\r\n                                @CostoUnitario,\r\n                                @CodigoDescuento,\r\n                                @ImpuestoAsumidoEmisorFabrica,\r\n                                @TarifaImpuesto,\r\n                                @CodigoImpuesto,\r\n                                @ExoneracionArticulo,\r\n                                @ExoneracionInciso\r\n\t                        )";
			// A fresh SqlDatabase per call, so no connection or transaction is shared with other
			// methods here. Each insert commits on its own.
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			// Text command: the query string runs as written, and the parameters below are sent
			// alongside it by name.
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			// Parameters are matched to placeholders by name, not by the order of these calls. The
			// DbType here sets how the value is sent to the server.
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdItem", DbType.Int32, facturaItem.IdItem);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdBodega", DbType.Int32, facturaItem.IdBodega);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Cantidad", DbType.Decimal, facturaItem.Cantidad);
			sqlDatabase.AddInParameter(sqlStringCommand, "@PrecioConImpuesto", DbType.Decimal, facturaItem.PrecioConImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@PrecioSinImpuesto", DbType.Decimal, facturaItem.PrecioSinImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@DescuentoPorcentaje", DbType.Decimal, facturaItem.DescuentoPorcentaje);
			sqlDatabase.AddInParameter(sqlStringCommand, "@DescuentoMonto", DbType.Decimal, facturaItem.DescuentoMonto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ImpuestoPorcentaje", DbType.Decimal, facturaItem.ImpuestoPorcentaje);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TotalImpuestos", DbType.Decimal, facturaItem.TotalImpuestos);
			sqlDatabase.AddInParameter(sqlStringCommand, "@SubTotal", DbType.Decimal, facturaItem.SubTotal);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Total", DbType.Decimal, facturaItem.Total);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Comentario", DbType.String, facturaItem.Comentario);
			// AnsiStringFixedLength sends these codes as fixed-length non-Unicode text, unlike the
			// DbType.String (Unicode) used for Comentario and the other free-text fields.
			sqlDatabase.AddInParameter(sqlStringCommand, "@UnidadMedida", DbType.AnsiStringFixedLength, facturaItem.UnidadMedida);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoFacturaItem", DbType.AnsiStringFixedLength, facturaItem.TipoFacturaItem);
			// The entity property Obaservaciones is what fills the Observaciones column; the two
			// names differ in spelling.
			sqlDatabase.AddInParameter(sqlStringCommand, "@Observaciones", DbType.String, facturaItem.Obaservaciones);
			sqlDatabase.AddInParameter(sqlStringCommand, "@NumeroLinea", DbType.Int32, facturaItem.NumeroLinea);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoExoneracion", DbType.String, facturaItem.TipoExoneracion);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionNumero", DbType.String, facturaItem.ExoneracionNumero);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionInstitucion", DbType.String, facturaItem.ExoneracionInstitucion);
			// Sent as DateTime, so the full date and time stored on the entity reaches the column.
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionFechaEmision", DbType.DateTime, facturaItem.ExoneracionFechaEmision);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionMonto", DbType.Decimal, facturaItem.ExoneracionMonto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionPorcentaje", DbType.Decimal, facturaItem.ExoneracionPorcentaje);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoArticulo", DbType.AnsiStringFixedLength, facturaItem.TipoArticulo);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ImpuestoNeto", DbType.Decimal, facturaItem.ImpuestoNeto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ImpuestoPorcentajeNeto", DbType.Decimal, facturaItem.ImpuestoPorcentajeNeto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Cabys", DbType.String, facturaItem.Cabys);
			// TieneReceta and ParaLLevar go as Boolean, which SQL Server stores as bit (1 or 0).
			sqlDatabase.AddInParameter(sqlStringCommand, "@TieneReceta", DbType.Boolean, facturaItem.TieneReceta);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CategoriaMenu", DbType.String, facturaItem.CategoriaMenu);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoCocina", DbType.String, facturaItem.TipoCocina);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ParaLLevar", DbType.Boolean, facturaItem.ParaLLevar);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CostoUnitario", DbType.Decimal, facturaItem.CostoUnitario);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CodigoDescuento", DbType.String, facturaItem.CodigoDescuento);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ImpuestoAsumidoEmisorFabrica", DbType.Decimal, facturaItem.ImpuestoAsumidoEmisorFabrica);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TarifaImpuesto", DbType.String, facturaItem.TarifaImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CodigoImpuesto", DbType.String, facturaItem.CodigoImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionArticulo", DbType.Decimal, facturaItem.ExoneracionArticulo);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionInciso", DbType.Decimal, facturaItem.ExoneracionInciso);
			// ExecuteNonQuery returns the count of rows the statement affected, so a successful
			// single-row insert normally gives 1.
			return sqlDatabase.ExecuteNonQuery(sqlStringCommand);
		}

		/// <summary>
		/// Same INSERT as Insertar except that ImpuestoNeto and ImpuestoPorcentajeNeto are neither
		/// listed nor bound. Those two columns take whatever SQL Server gives an omitted column:
		/// its default, or null when it has none.
		/// </summary>
		public int Insertar2(FacturaItem facturaItem)
		{
			// The column list and VALUES list still have to line up position by position. The two
			// tax-net columns are left out of both, between TipoArticulo and Cabys.
			string query = "insert into FacturaItem\t(\r\n\t\t                        IdFactura,\r\n\t\t                        IdItem,\r\n\t\t                        IdBodega,\r\n\t\t                        Cantidad,\r\n\t\t                        PrecioConImpuesto,\r\n\t\t                        PrecioSinImpuesto,\r\n\t\t                        DescuentoPorcentaje,\r\n\t\t                        DescuentoMonto,\r\n\t\t                        ImpuestoPorcentaje,\r\n\t\t                        TotalImpuestos,\r\n\t\t                        SubTotal,\r\n\t\t                        Total,\r\n                                Comentario,\r\n                                UnidadMedida,\r\n                                TipoFacturaItem,\r\n                                Observaciones,\r\n                                NumeroLinea,\r\n                                TipoExoneracion,\r\n                                ExoneracionNumero,\r\n                                ExoneracionInstitucion,\r\n                                ExoneracionFechaEmision,\r\n                                ExoneracionMonto,\r\n                                ExoneracionPorcentaje,\r\n                                TipoArticulo,\r\n                                Cabys,\r\n                                TieneReceta,\r\n                                CategoriaMenu,\r\n                                TipoCocina,\r\n                                ParaLlevar,\r\n                                CostoUnitario,\r\n                                CodigoDescuento,\r\n                                ImpuestoAsumidoEmisorFabrica,\r\n                                TarifaImpuesto,\r\n                                CodigoImpuesto,\r\n                                ExoneracionArticulo,\r\n                                ExoneracionInciso\r\n\t                        )\r\n\t                        values \t\r\n\t                        (\r\n\t\t                        @IdFactura,\r\n\t\t                        @IdItem,\r\n\t\t                        @IdBodega,\r\n\t\t                        @Cantidad,\r\n\t\t                        @PrecioConImpuesto,\r\n\t\t                        @PrecioSinImpuesto,\r\n\t\t                        @DescuentoPorcentaje,\r\n\t\t                        @DescuentoMonto,\r\n\t\t                        @ImpuestoPorcentaje,\r\n\t\t                        @TotalImpuestos,\r\n\t\t                        @SubTotal,\r\n\t\t                        @Total,\r\n                                @Comentario,\r\n                                @UnidadMedida,\r\n                                @TipoFacturaItem,\r\n                                @Observaciones,\r\n                                @NumeroLinea,\r\n                                @TipoExoneracion,\r\n                                @ExoneracionNumero,\r\n                                @ExoneracionInstitucion,\r\n                                @ExoneracionFechaEmision,\r\n                                @ExoneracionMonto,\r\n                                @ExoneracionPorcentaje,\r\n                                @TipoArticulo,\r\n                                @Cabys,\r\n                                @TieneReceta,\r\n                                @CategoriaMenu,\r\n                                @TipoCocina,\r\n                                @ParaLlevar,\r\n                                @CostoUnitario,\r\n                                @CodigoDescuento,\r\n                                @ImpuestoAsumidoEmisorFabrica,\r\n                                @TarifaImpuesto,\r\n                                @CodigoImpuesto,\r\n                                @ExoneracionArticulo,\r\n                                @ExoneracionInciso\r\n\t                        )";
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdItem", DbType.Int32, facturaItem.IdItem);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdBodega", DbType.Int32, facturaItem.IdBodega);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Cantidad", DbType.Decimal, facturaItem.Cantidad);
			sqlDatabase.AddInParameter(sqlStringCommand, "@PrecioConImpuesto", DbType.Decimal, facturaItem.PrecioConImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@PrecioSinImpuesto", DbType.Decimal, facturaItem.PrecioSinImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@DescuentoPorcentaje", DbType.Decimal, facturaItem.DescuentoPorcentaje);
			sqlDatabase.AddInParameter(sqlStringCommand, "@DescuentoMonto", DbType.Decimal, facturaItem.DescuentoMonto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ImpuestoPorcentaje", DbType.Decimal, facturaItem.ImpuestoPorcentaje);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TotalImpuestos", DbType.Decimal, facturaItem.TotalImpuestos);
			sqlDatabase.AddInParameter(sqlStringCommand, "@SubTotal", DbType.Decimal, facturaItem.SubTotal);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Total", DbType.Decimal, facturaItem.Total);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Comentario", DbType.String, facturaItem.Comentario);
			sqlDatabase.AddInParameter(sqlStringCommand, "@UnidadMedida", DbType.AnsiStringFixedLength, facturaItem.UnidadMedida);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoFacturaItem", DbType.AnsiStringFixedLength, facturaItem.TipoFacturaItem);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Observaciones", DbType.String, facturaItem.Obaservaciones);
			sqlDatabase.AddInParameter(sqlStringCommand, "@NumeroLinea", DbType.Int32, facturaItem.NumeroLinea);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoExoneracion", DbType.String, facturaItem.TipoExoneracion);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionNumero", DbType.String, facturaItem.ExoneracionNumero);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionInstitucion", DbType.String, facturaItem.ExoneracionInstitucion);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionFechaEmision", DbType.DateTime, facturaItem.ExoneracionFechaEmision);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionMonto", DbType.Decimal, facturaItem.ExoneracionMonto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionPorcentaje", DbType.Decimal, facturaItem.ExoneracionPorcentaje);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoArticulo", DbType.AnsiStringFixedLength, facturaItem.TipoArticulo);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Cabys", DbType.String, facturaItem.Cabys);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TieneReceta", DbType.Boolean, facturaItem.TieneReceta);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CategoriaMenu", DbType.String, facturaItem.CategoriaMenu);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TipoCocina", DbType.String, facturaItem.TipoCocina);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ParaLLevar", DbType.Boolean, facturaItem.ParaLLevar);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CostoUnitario", DbType.Decimal, facturaItem.CostoUnitario);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CodigoDescuento", DbType.String, facturaItem.CodigoDescuento);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ImpuestoAsumidoEmisorFabrica", DbType.Decimal, facturaItem.ImpuestoAsumidoEmisorFabrica);
			sqlDatabase.AddInParameter(sqlStringCommand, "@TarifaImpuesto", DbType.String, facturaItem.TarifaImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@CodigoImpuesto", DbType.String, facturaItem.CodigoImpuesto);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionArticulo", DbType.Decimal, facturaItem.ExoneracionArticulo);
			sqlDatabase.AddInParameter(sqlStringCommand, "@ExoneracionInciso", DbType.Decimal, facturaItem.ExoneracionInciso);
			// Returns the affected-row count, 1 for the inserted line.
			return sqlDatabase.ExecuteNonQuery(sqlStringCommand);
		}

		/// <summary>
		/// Updates a line through the paModificarFacturaItem procedure. Only the key fields and the
		/// quantity, price, discount, tax and total amounts are sent. Comment, unit, exoneration
		/// and kitchen fields on the entity never reach this call.
		/// </summary>
		public int Modificar(FacturaItem facturaItem)
		{
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			// Stored procedure command: parameter names must match the procedure's own parameter
			// names exactly, or the call fails.
			DbCommand storedProcCommand = sqlDatabase.GetStoredProcCommand("paModificarFacturaItem");
			sqlDatabase.AddInParameter(storedProcCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			sqlDatabase.AddInParameter(storedProcCommand, "@IdItem", DbType.Int32, facturaItem.IdItem);
			sqlDatabase.AddInParameter(storedProcCommand, "@IdBodega", DbType.Int32, facturaItem.IdBodega);
			sqlDatabase.AddInParameter(storedProcCommand, "@Cantidad", DbType.Decimal, facturaItem.Cantidad);
			sqlDatabase.AddInParameter(storedProcCommand, "@PrecioConImpuesto", DbType.Decimal, facturaItem.PrecioConImpuesto);
			sqlDatabase.AddInParameter(storedProcCommand, "@PrecioSinImpuesto", DbType.Decimal, facturaItem.PrecioSinImpuesto);
			sqlDatabase.AddInParameter(storedProcCommand, "@DescuentoPorcentaje", DbType.Decimal, facturaItem.DescuentoPorcentaje);
			sqlDatabase.AddInParameter(storedProcCommand, "@DescuentoMonto", DbType.Decimal, facturaItem.DescuentoMonto);
			sqlDatabase.AddInParameter(storedProcCommand, "@ImpuestoPorcentaje", DbType.Decimal, facturaItem.ImpuestoPorcentaje);
			sqlDatabase.AddInParameter(storedProcCommand, "@TotalImpuestos", DbType.Decimal, facturaItem.TotalImpuestos);
			sqlDatabase.AddInParameter(storedProcCommand, "@SubTotal", DbType.Decimal, facturaItem.SubTotal);
			sqlDatabase.AddInParameter(storedProcCommand, "@Total", DbType.Decimal, facturaItem.Total);
			// Returns what ExecuteNonQuery reports for the procedure. That is the affected-row
			// count as the procedure's own settings let it through.
			return sqlDatabase.ExecuteNonQuery(storedProcCommand);
		}

		/// <summary>
		/// Deletes through paEliminarFacturaItem, identified by IdFactura and IdItem alone.
		/// NumeroLinea and IdBodega are not sent.
		/// </summary>
		public int Eliminar(FacturaItem facturaItem)
		{
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand storedProcCommand = sqlDatabase.GetStoredProcCommand("paEliminarFacturaItem");
			sqlDatabase.AddInParameter(storedProcCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			sqlDatabase.AddInParameter(storedProcCommand, "@IdItem", DbType.Int32, facturaItem.IdItem);
			// The returned count tells the caller how many rows the procedure reported as
			// affected; 0 means nothing matched.
			return sqlDatabase.ExecuteNonQuery(storedProcCommand);
		}

		/// <summary>
		/// Fetches one line by IdFactura and IdItem through paObtenerFacturaItem. It returns the
		/// first row mapped to an entity, or null when nothing comes back. Existe relies on that
		/// null to mean "not found".
		/// </summary>
		public FacturaItem Obtener(FacturaItem facturaItem)
		{
			DataSet dataSet = null;
			FacturaItem result;
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand storedProcCommand = sqlDatabase.GetStoredProcCommand("paObtenerFacturaItem");
			sqlDatabase.AddInParameter(storedProcCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			sqlDatabase.AddInParameter(storedProcCommand, "@IdItem", DbType.Int32, facturaItem.IdItem);
			// ExecuteDataSet opens the connection, fills a DataSet with every result table and
			// closes the connection again, so the rows stay usable after this line.
			dataSet = sqlDatabase.ExecuteDataSet(storedProcCommand);
			// All three checks are needed. Indexing Tables[0] on a DataSet with no tables throws,
			// and indexing Rows[0] of an empty table throws too.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				// Only the first row is used. If the procedure returns several rows for the same
				// invoice and item, the rest are ignored.
				result = new FacturaItem(dataSet.Tables[0].Rows[0]);
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns every FacturaItem row the procedure paObtenerTodosFacturaItem gives, with no
		/// filter. On an empty table it returns an empty list, never null.
		/// </summary>
		public List<FacturaItem> ObtenerTodos()
		{
			DataSet dataSet = null;
			List<FacturaItem> list = new List<FacturaItem>();
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand storedProcCommand = sqlDatabase.GetStoredProcCommand("paObtenerTodosFacturaItem");
			dataSet = sqlDatabase.ExecuteDataSet(storedProcCommand);
			// The Rows.Count check only skips the loop on an empty table. The list is already
			// created, so the caller still gets an empty list.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dataRow in dataSet.Tables[0].Rows)
				{
					list.Add(new FacturaItem(dataRow));
				}
			}
			// Row order is whatever the procedure returns.
			return list;
		}

		/// <summary>
		/// Searches lines by any mix of invoice, item, warehouse and line number, using the values
		/// set on the passed entity as filters. Every matching row is mapped to an entity.
		/// </summary>
		public List<FacturaItem> Consultar(FacturaItem facturaItem)
		{
			DataSet dataSet = null;
			// Each WHERE condition has the form (@X is null or column = @X), so a parameter that
			// reaches SQL as null switches its filter off. Regalia is read here but not written by
			// either insert. UnidadMedida and TipoArticulo are also returned under the aliases
			// UnidadMedidaFI and TipoArticuloFI, so the row carries both names.
			string query = "select\t fi.IdFactura\r\n      ,fi.IdItem\r\n      ,fi.IdBodega\r\n       ,fi.Cantidad\r\n      ,fi.Cantidad\r\n      ,fi.PrecioConImpuesto\r\n      ,fi.PrecioSinImpuesto\r\n      ,fi.DescuentoPorcentaje\r\n      ,fi.DescuentoMonto\r\n      ,fi.ImpuestoPorcentaje\r\n      ,fi.TotalImpuestos\r\n      ,fi.SubTotal\r\n      ,fi.Total\r\n      ,fi.Comentario\r\n      ,fi.Regalia\r\n      ,fi.TipoExoneracion\r\n      ,fi.ExoneracionNumero\r\n      ,fi.ExoneracionInstitucion\r\n      ,fi.ExoneracionFechaEmision\r\n      ,fi.ExoneracionMonto\r\n      ,fi.ExoneracionPorcentaje\r\n      ,fi.UnidadMedida\r\n      ,fi.TipoFacturaItem\r\n      ,fi.Observaciones\r\n      ,fi.NumeroLinea \r\n      ,fi.UnidadMedida as UnidadMedidaFI\r\n      ,fi.TipoArticulo as TipoArticuloFI,\r\n      fi.ImpuestoNeto,\r\n      fi.ImpuestoPorcentajeNeto,\r\n      fi.Cabys,\r\n      fi.TieneReceta,\r\n    fi.CategoriaMenu,\r\n    fi.TipoCocina,\r\n    fi.ParaLlevar,\r\n    fi.CostoUnitario,\r\n    fi.CodigoDescuento,\r\n    fi.ImpuestoAsumidoEmisorFabrica,\r\n    fi.ExoneracionArticulo,\r\n    fi.ExoneracionInciso\r\n\tfrom\tFacturaItem fi\r\n\twhere\t(@IdFactura is null or fi.IdFactura = @IdFactura)\r\n\tand\t\t(@IdItem is null or fi.IdItem = @IdItem)\r\n\tand\t\t(@IdBodega is null or fi.IdBodega = @IdBodega)\r\n\tand\t\t(@NumeroLinea is null or fi.NumeroLinea = @NumeroLinea)\r\n\t";
			List<FacturaItem> list = new List<FacturaItem>();
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			// IdFactura, IdItem and IdBodega are sent as they stand. Each one filters unless its
			// value reaches SQL as null.
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdItem", DbType.Int32, facturaItem.IdItem);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdBodega", DbType.Int32, facturaItem.IdBodega);
			int? numeroLinea;
			if (facturaItem.NumeroLinea != 0)
			{
				numeroLinea = facturaItem.NumeroLinea;
			}
			else
			{
				numeroLinea = null;
			}
			// numeroLinea is an int?, so the null branch is bound as a null parameter rather than
			// as 0.
			sqlDatabase.AddInParameter(sqlStringCommand, "@NumeroLinea", DbType.Int32, numeroLinea);
			dataSet = sqlDatabase.ExecuteDataSet(sqlStringCommand);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dataRow in dataSet.Tables[0].Rows)
				{
					list.Add(new FacturaItem(dataRow));
				}
			}
			return list;
		}

		/// <summary>
		/// Like Consultar, but ordered by line number and then comment. It returns TotalImpuestos
		/// net of exoneration, and it has no line number filter.
		/// </summary>
		public List<FacturaItem> ConsultarConDetalle(FacturaItem facturaItem)
		{
			DataSet dataSet = null;
			List<FacturaItem> list = new List<FacturaItem>();
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			// TotalImpuestos is replaced by TotalImpuestos - isnull(ExoneracionMonto, 0). For
			// example, a tax of 13 with an exoneration of 5 comes back as 8, and with no
			// exoneration it stays 13. Codigo is always an empty string, and itemNombre repeats
			// Comentario. UnidadMedidaFI and TipoArticuloFI repeat their base columns under the
			// second names.
			string query = "select IdFactura,\r\n                                        fi.IdItem,\r\n                                        IdBodega,\r\n                                        Cantidad,\r\n                                        fi.PrecioConImpuesto,\r\n                                        fi.PrecioSinImpuesto,\r\n                                        DescuentoPorcentaje, \r\n                                        DescuentoMonto,\r\n                                        fi.ImpuestoPorcentaje,\r\n                                        TotalImpuestos - isnull(ExoneracionMonto, 0) as TotalImpuestos,\r\n                                        SubTotal,\r\n                                        Total,\r\n                                        fi.TipoArticulo,\r\n                                        fi.TipoArticulo as TipoArticuloFI,\r\n\t                                    '' as Codigo, \r\n\t                                    fi.Comentario, \r\n\t                                    fi.Observaciones, \r\n\t                                    fi.UnidadMedida,\r\n\t                                    fi.UnidadMedida as UnidadMedidaFI,\r\n\t                                    fi.Comentario as itemNombre,\r\n\t                                    fi.TipoFacturaItem, \r\n\t                                    fi.NumeroLinea,\r\n\t                                    TipoExoneracion, \r\n\t                                    fi.ExoneracionNumero, \r\n\t                                    fi.ExoneracionInstitucion, \r\n\t                                    fi.ExoneracionFechaEmision, \r\n\t                                    fi.ExoneracionMonto, \r\n\t                                    fi.ExoneracionPorcentaje,  \r\n\t                                    fi.ImpuestoNeto, \r\n\t                                    fi.ImpuestoPorcentajeNeto, \r\n\t                                    fi.Cabys,\r\n                                        fi.TieneReceta,\r\n                                        fi.CategoriaMenu,\r\n                                        fi.TipoCocina,\r\n                                        fi.ParaLlevar,\r\n                                        fi.CostoUnitario,\r\n                                        fi.CodigoDescuento,\r\n                                        fi.ImpuestoAsumidoEmisorFabrica,\r\n                                        fi.TarifaImpuesto,\r\n                                        fi.CodigoImpuesto,\r\n                                        fi.ExoneracionArticulo,\r\n                                        fi.ExoneracionInciso\r\n                                        from FacturaItem fi\r\n                                        where(@IdFactura is null or IdFactura = @IdFactura)\r\n                                        and(@IdItem is null or fi.IdItem = @IdItem)\r\n                                        and(@IdBodega is null or IdBodega = @IdBodega)\r\n                                        order by  fi.NumeroLinea, fi.Comentario";
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			// Same null-means-no-filter rule as Consultar for all three parameters.
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdItem", DbType.Int32, facturaItem.IdItem);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdBodega", DbType.Int32, facturaItem.IdBodega);
			dataSet = sqlDatabase.ExecuteDataSet(sqlStringCommand);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dataRow in dataSet.Tables[0].Rows)
				{
					list.Add(new FacturaItem(dataRow));
				}
			}
			return list;
		}

		/// <summary>
		/// Lists every line of one invoice together with how much of each line can still go on a
		/// credit note. This figure is returned as the CantidadDisponibleADevolver column.
		/// </summary>
		public List<FacturaItem> ObtenerItemFacturaParaNotaCliente(FacturaItem facturaItem)
		{
			DataSet dataSet = null;
			// CantidadDisponibleADevolver is the line quantity minus the quantities already on
			// NotaClienteItem rows for the same invoice and line number. Notes whose
			// EstadoHacienda is '05' are not counted. isnull turns "no notes" into 0. For example,
			// 10 sold with notes for 3 and 2, plus a '05' note for 4, leaves 10 - 5 = 5. The WHERE
			// uses a plain equality, so a null @IdFactura matches no row.
			string query = " select fi.IdFactura\r\n      ,fi.IdItem\r\n      ,fi.IdBodega\r\n        ,fi.Cantidad\r\n      ,fi.Cantidad- isnull((select sum(Cantidad)\r\n      from dbo.NotaClienteItem nci\r\n      inner join NotaCliente nt on nt.IdNotaCliente= nci.IdNotaCliente where (nt.EstadoHacienda != '05') and  nci.IdFactura=fi.IdFactura and nci.NumeroLinea=fi.NumeroLinea ),0) as CantidadDisponibleADevolver      \r\n      ,fi.PrecioConImpuesto\r\n      ,fi.PrecioSinImpuesto\r\n      ,fi.DescuentoPorcentaje\r\n      ,fi.DescuentoMonto\r\n      ,fi.ImpuestoPorcentaje\r\n      ,fi.TotalImpuestos\r\n      ,fi.SubTotal\r\n      ,fi.Total\r\n      ,fi.Comentario\r\n      ,fi.Regalia\r\n      ,fi.TipoExoneracion\r\n      ,fi.ExoneracionNumero\r\n      ,fi.ExoneracionInstitucion\r\n      ,fi.ExoneracionFechaEmision\r\n      ,fi.ExoneracionMonto\r\n      ,fi.ExoneracionPorcentaje\r\n      ,fi.UnidadMedida\r\n      ,fi.TipoFacturaItem\r\n      ,fi.Observaciones\r\n      ,fi.NumeroLinea\r\n      ,fi.ImpuestoNeto,\r\n        fi.ImpuestoPorcentajeNeto,\r\n        fi.Cabys,\r\n       fi.TieneReceta,\r\n        fi.CategoriaMenu,\r\n        fi.TipoCocina,\r\n        fi.ParaLlevar,\r\n        fi.CostoUnitario,\r\n        fi.CodigoDescuento,\r\n        fi.ImpuestoAsumidoEmisorFabrica,\r\n        fi.ExoneracionArticulo,\r\n        fi.ExoneracionInciso\r\nfrom FacturaItem fi\r\nwhere fi.IdFactura = @IdFactura ";
			List<FacturaItem> list = new List<FacturaItem>();
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			// The only parameter. The invoice id is required for rows to come back.
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdFactura", DbType.Int32, facturaItem.IdFactura);
			dataSet = sqlDatabase.ExecuteDataSet(sqlStringCommand);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dataRow in dataSet.Tables[0].Rows)
				{
					list.Add(new FacturaItem(dataRow));
				}
			}
			return list;
		}

		/// <summary>
		/// Report rows for invoice lines joined to their invoice header. It can be filtered by
		/// invoice, by a registration date range and by invoice state, and the DataSet is returned
		/// unmapped.
		/// </summary>
		public DataSet FacturaItem(int? idFactura, DateTime? fechaInicio, DateTime? fechaFinal, string estado)
		{
			DataSet dataSet = null;
			// The inner join drops lines whose invoice row is missing. The left join keeps lines
			// whose item is missing, and those lines get a null UnidadMedida, because that column
			// comes from Item here and not from the line. The date filter is skipped when either
			// date is null. Comentario is trimmed on both sides, and TotalImpuestos is net of
			// ExoneracionMonto as in ConsultarConDetalle.
			string query = "SELECT   fi.IdFactura, fi.IdItem, IdBodega, fi.Cantidad, fi.PrecioConImpuesto, fi.PrecioSinImpuesto, fi.DescuentoPorcentaje, fi.DescuentoMonto, fi.ImpuestoPorcentaje, fi.TotalImpuestos -isnull(fi.ExoneracionMonto, 0)as TotalImpuestos , fi.SubTotal, fi.Total,LTRIM(RTRIM(fi.Comentario)) as Comentario ,\r\n\t\t                                i.UnidadMedida,fi.Cabys,fi.CategoriaMenu,fi.TipoCocina,fi.ParaLlevar, fi.ImpuestoAsumidoEmisorFabrica\r\n                                FROM     FacturaItem fi\r\n                                inner join Factura f on fi.IdFactura= f.IdFactura\r\n                                left join Item i on fi.IdItem = i.IdItem\r\n                                Where (@IdFactura is null or f.IdFactura = @IdFactura)\r\n                                and ((@FechaInicio is null or @FechaFinal is null) or (convert(date ,f.FechaRegistro) >= @FechaInicio and convert(date ,f.FechaRegistro) <= @FechaFinal)) \r\n                                and (@Estado is null or f.Estado = @Estado)";
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdFactura", DbType.Int32, idFactura);
			// Only the start date has its time removed. With a time of day left on, start-day
			// invoices registered earlier than that time would be left out, because the query
			// compares the converted registration date against it.
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaInicio", DbType.DateTime, fechaInicio?.Date);
			// The end keeps its time, but the query compares convert(date, FechaRegistro), which
			// is midnight of that day. So invoices on the final day are included whether
			// fechaFinal is midnight or later in that day.
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
			// A null estado reaches the condition @Estado is null and lets every invoice state
			// through.
			sqlDatabase.AddInParameter(sqlStringCommand, "@Estado", DbType.String, estado);
			dataSet = sqlDatabase.ExecuteDataSet(sqlStringCommand);
			return dataSet;
		}

		/// <summary>
		/// Builds one result from two halves joined by UNION. The first half sums invoice lines per
		/// description and supplier. The second half sums what each credit note takes back: its
		/// own lines, or every line of its invoice when the note has none, with every amount
		/// multiplied by -1. Its description gets the suffix ' - NC', so
		/// the two halves always form separate rows and never merge into one group. The caller can
		/// add the rows to get a net figure. For example, 10 units sold with 2 credited comes back
		/// as a row with 10 and a row "... - NC" with -2, which nets to 8. The first half filters
		/// on the invoice registration date, and the second half filters on the credit note
		/// registration date.
		/// </summary>
		public DataSet FacturaItemVendidosAgrupadosPorCometario(int? idFactura, DateTime? fechaInicio, DateTime? fechaFinal, string estadoFacturaAplicada, string estadoFacturaAnulada, string estadoHacienda, string idsItems, int? idProveedor, string categoria)
		{
			DataSet dataSet = null;
			// First half of the UNION: sales lines grouped by Comentario and supplier name,
			// filtered by invoice registration date, the applied state and the Hacienda state. The
			// WHERE is left open so the optional filters below can be added before GROUP BY.
			// Percentages and unit prices are summed like the amounts. For example, two grouped
			// lines at 13% give ImpuestoPorcentaje 26.
			string query = "\r\n                                SELECT\t\tCount(fi.IdFactura) as IdFactura,\r\n\t\t\t                                SUM( fi.Cantidad) as Cantidad,\r\n\t\t\t                                SUM( fi.PrecioConImpuesto) as PrecioConImpuesto,\r\n\t\t\t                                SUM(fi.PrecioSinImpuesto) as  PrecioSinImpuesto,\r\n\t\t\t                                SUM(fi.DescuentoPorcentaje) as DescuentoPorcentaje,\r\n\t\t\t                                SUM(fi.DescuentoMonto) as DescuentoMonto ,\r\n\t\t\t                                SUM(fi.ImpuestoPorcentaje) as ImpuestoPorcentaje ,\r\n\t\t\t                                SUM(fi.TotalImpuestos) as TotalImpuestos,\r\n\t\t\t                                SUM( fi.SubTotal) as  SubTotal,\r\n\t\t\t                                SUM(fi.Total) as Total,\r\n\t\t\t                                fi.Comentario as Comentario,\r\n                                            p.Nombre as NombreProveedor\r\n                                        FROM     FacturaItem fi\r\n                                        inner join Factura f on fi.IdFactura= f.IdFactura\r\n                                        left join Item i on fi.IdItem = i.IdItem\r\n                                        left join Proveedor p on p.IdProveedor = i.IdProveedor\r\n                                        Where (@IdFactura is null or f.IdFactura = @IdFactura)\r\n                                        and ((@FechaInicio is null or @FechaFinal is null) or (convert(date ,f.FechaRegistro) >= @FechaInicio and convert(date ,f.FechaRegistro) <= @FechaFinal)) \r\n                                        and (@Estado is null or f.Estado = @Estado)\r\n                                        and (@EstadoHacienda is null or f.EstadoHacienda = @EstadoHacienda) ";
			// The item list goes through IdsSeguros, which keeps only the parts that parse as
			// integers. For example, "3, x ,07" becomes "3,7".
			if (!string.IsNullOrEmpty(idsItems))
			{
				query = query + "and  fi.IdItem in(" + FacturaItemAccesoDatos.IdsSeguros(idsItems) + ") ";
			}
			// idProveedor is an int?, so concatenating it writes its integer value into the text,
			// and HasValue guarantees a number is there.
			if (idProveedor.HasValue)
			{
				query += "and  i.IdProveedor =" + idProveedor + " ";
			}
			// Only the condition is added here. The @Categoria value itself is bound once at the
			// end and is shared by both halves.
			if (!string.IsNullOrEmpty(categoria))
			{
				query = query + "and  i.CategoriaMenu = @Categoria ";
			}
			// GROUP BY closes the first half. The second half joins each invoice to its credit
			// notes. The final condition keeps a joined row when a note item matched the line, or
			// when the note has no items at all, in which case every invoice line counts in full
			// through the isnull fallbacks. Unit prices and percentages always come from the
			// invoice line, even when a note item exists.
			query += "           group by Comentario, p.Nombre \r\n        \r\n                                        Union\r\n        \r\n                                        SELECT\t\t(Count(fi.IdFactura) *-1)as IdFactura,\r\n\t\t\t                                SUM( isnull(nci.Cantidad, fi.Cantidad)*-1) as Cantidad,\r\n\t\t\t                                SUM( fi.PrecioConImpuesto*-1) as PrecioConImpuesto,\r\n\t\t\t                                SUM(fi.PrecioSinImpuesto*-1) as  PrecioSinImpuesto,\r\n\t\t\t                                SUM(fi.DescuentoPorcentaje*-1) as DescuentoPorcentaje,\r\n\t\t\t                                SUM(isnull(nci.DescuentoMonto, fi.DescuentoMonto)*-1) as DescuentoMonto ,\r\n\t\t\t                                SUM(fi.ImpuestoPorcentaje*-1) as ImpuestoPorcentaje ,\r\n\t\t\t                                SUM(isnull(nci.TotalImpuestos, fi.TotalImpuestos)*-1) as TotalImpuestos,\r\n\t\t\t                                SUM( isnull(nci.SubTotal, fi.SubTotal)*-1) as  SubTotal,\r\n\t\t\t                                SUM(isnull(nci.Total, fi.Total)*-1) as Total,\r\n\t\t\t                                fi.Comentario + ' - NC'  as Comentario,\r\n\t\t\t                                p.Nombre as NombreProveedor\r\n                                            --fi.Comentario\r\n \r\n                                        FROM     FacturaItem fi\r\n                                        inner join Factura f on fi.IdFactura= f.IdFactura\r\n                                        inner join NotaCliente nc on nc.IdFactura = f.IdFactura\r\n                                        left join NotaClienteItem nci on nci.IdNotaCliente = nc.IdNotaCliente and nci.IdFactura = fi.IdFactura and nci.NumeroLinea = fi.NumeroLinea\r\n                                        left join Item i on fi.IdItem = i.IdItem\r\n                                        left join Proveedor p on p.IdProveedor = i.IdProveedor\r\n                                        Where (@IdFactura is null or f.IdFactura = @IdFactura)\r\n                                        and ((@FechaInicio is null or @FechaFinal is null) or (convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal)) \r\n                                        and (@EstadoFacturaAnulada is null or f.Estado = @EstadoFacturaAnulada)\r\n                                        and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda)\r\n                                        and (nci.IdNotaCliente is not null or not exists (select x.IdNotaCliente from NotaClienteItem x where x.IdNotaCliente = nc.IdNotaCliente))";
			// Each half of a UNION has its own WHERE, so the same optional filters have to be
			// added again for the credit-note half, or that half would ignore them.
			if (!string.IsNullOrEmpty(idsItems))
			{
				query = query + " and  fi.IdItem in(" + FacturaItemAccesoDatos.IdsSeguros(idsItems) + ") ";
			}
			if (idProveedor.HasValue)
			{
				query += "and  i.IdProveedor =" + idProveedor + " ";
			}
			if (!string.IsNullOrEmpty(categoria))
			{
				query = query + "and  i.CategoriaMenu = @Categoria ";
			}
			// ORDER BY after the second GROUP BY sorts the combined UNION result, so a sold row
			// and its "- NC" row sort next to each other by description.
			query += "  group by fi.Comentario , p.Nombre \r\n\r\n                                        order by Comentario\r\n\r\n";
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			// Both halves share @IdFactura, @FechaInicio, @FechaFinal and @EstadoHacienda. In the
			// second half the dates are compared with the credit note's registration date, and the
			// Hacienda state with the note's own state.
			sqlDatabase.AddInParameter(sqlStringCommand, "@IdFactura", DbType.Int32, idFactura);
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaInicio", DbType.DateTime, fechaInicio?.Date);
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
			// @Estado (applied) is used only by the sales half, and @EstadoFacturaAnulada only by
			// the credit-note half, where it is compared with the invoice's state.
			sqlDatabase.AddInParameter(sqlStringCommand, "@Estado", DbType.String, estadoFacturaAplicada);
			sqlDatabase.AddInParameter(sqlStringCommand, "@EstadoFacturaAnulada", DbType.String, estadoFacturaAnulada);
			sqlDatabase.AddInParameter(sqlStringCommand, "@EstadoHacienda", DbType.String, estadoHacienda);
			// Always bound, even when categoria is empty and no condition uses it. An unused named
			// parameter is accepted by the server.
			sqlDatabase.AddInParameter(sqlStringCommand, "@Categoria", DbType.String, categoria);
			dataSet = sqlDatabase.ExecuteDataSet(sqlStringCommand);
			return dataSet;
		}

		/// <summary>
		/// Profit report over lines of invoices in state '02' registered within the date range,
		/// newest invoice first. Both dates are required here.
		/// </summary>
		public DataSet ReporteUtilidadItem(DateTime fechaInicio, DateTime fechaFinal)
		{
			DataSet dataSet = null;
			// The inner join to Item drops lines without an item. Utilidad is a percentage over
			// cost when CostoUnitario is above 0. For example, SubTotal 150, Cantidad 2,
			// CostoUnitario 50 gives ((150 - 100) * 100) / 100 = 50. Otherwise it falls back to
			// i.Utilidad. UtilidadMonto and Costo use the line cost whenever it is not null, even
			// when it is 0, so a line cost of 0 with SubTotal 80 yields UtilidadMonto 80. The
			// fallback amount SubTotal/(1+U/100)*(U/100) gives 25 for SubTotal 125 with U = 25.
			string query = "select fi.Comentario,fi.Cantidad,fi.SubTotal, fi.DescuentoMonto,\r\n                                    fi.Total,\r\n\t                                CASE   \r\n                                      WHEN fi.CostoUnitario is not null and fi.CostoUnitario >0 THEN (( fi.SubTotal - (fi.Cantidad * fi.CostoUnitario)) * 100) / (fi.Cantidad *fi.CostoUnitario)\r\n                                      ELSE i.Utilidad   \r\n                                   END as Utilidad,\r\n                                   i.Utilidad  as UtilidadVieja,\r\n\t                                 CASE   \r\n                                      WHEN fi.CostoUnitario is not null THEN (fi.SubTotal) - (fi.Cantidad * fi.CostoUnitario)  \r\n                                      ELSE ( fi.SubTotal/(1+(i.Utilidad/100)))*(i.Utilidad/100)   \r\n                                   END as UtilidadMonto,\r\n\r\n\t                                ( fi.SubTotal/(1+(i.Utilidad/100)))*(i.Utilidad/100) as UtilidadMontoAntiguo,\r\n                                    f.FechaRegistro,f.Numero, \r\n\t                                CASE   \r\n                                      WHEN fi.CostoUnitario is not null THEN (fi.Cantidad * fi.CostoUnitario)  \r\n                                      ELSE (fi.Cantidad * i.Costo) \r\n                                   END as Costo\r\n                                    from FacturaItem fi\r\n                                    inner join Factura f on fi.IdFactura = f.IdFactura\r\n                                    inner join Item i on fi.IdItem = i.IdItem\r\n                                where f.Estado= '02' and convert(date ,f.FechaRegistro) >= @FechaInicio and convert(date ,f.FechaRegistro) <= @FechaFinal\r\n                                order by f.IdFactura desc   ";
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			// The start loses its time so the whole first day counts. The end is compared against
			// the converted date as in the other reports.
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
			dataSet = sqlDatabase.ExecuteDataSet(sqlStringCommand);
			return dataSet;
		}

		/// <summary>
		/// Unaggregated sales lines for a date range, with the same optional item, supplier and
		/// category filters as the grouped report. Each row shows the invoice number and
		/// registration date, newest first.
		/// </summary>
		public DataSet FacturaItemVendidosDetalle(DateTime? fechaInicio, DateTime? fechaFinal, string estadoFacturaAplicada, string estadoFacturaAnulada, string estadoHacienda, string idsItems, int? idProveedor, string categoria)
		{
			DataSet dataSet = null;
			// Numero shows the electronic document number when the invoice has one, and otherwise
			// the internal number converted to text, so the column is always text. The date
			// conditions have no null guard, so a null date makes every comparison unknown and no
			// row passes.
			string query = " \r\n                                select fi.Comentario as Descripcion, \r\n                                fi.Cantidad, \r\n                                case when f.NumeroComprobanteElectronico is not null then f.NumeroComprobanteElectronico else  CONVERT(varchar(50), f.Numero)  end as Numero,\r\n                                f.FechaRegistro,\r\n                                fi.PrecioConImpuesto,\r\n                                fi.Total\r\n\r\n                                from FacturaItem fi\r\n                                inner join Factura f on fi.IdFactura = f.IdFactura\r\n                                left join Item i on fi.IdItem = i.IdItem\r\n                                left join Proveedor p on p.IdProveedor = i.IdProveedor\r\n                                where   (convert(date ,f.FechaRegistro) >= @FechaInicio and convert(date ,f.FechaRegistro) <= @FechaFinal) \r\n                                and (@Estado is null or f.Estado = @Estado)\r\n                                and (@EstadoHacienda is null or f.EstadoHacienda = @EstadoHacienda) ";
			// Same filter as in the grouped report: only the integer parts of idsItems reach the
			// IN list.
			if (!string.IsNullOrEmpty(idsItems))
			{
				query = query + "and  fi.IdItem in(" + FacturaItemAccesoDatos.IdsSeguros(idsItems) + ") ";
			}
			if (idProveedor.HasValue)
			{
				query += "and  i.IdProveedor =" + idProveedor + " ";
			}
			if (!string.IsNullOrEmpty(categoria))
			{
				query = query + "and  i.CategoriaMenu = @Categoria ";
			}
			// Appended last, so every optional filter above ends up inside the WHERE clause before
			// ORDER BY.
			query += "  order by f.FechaRegistro desc";
			SqlDatabase sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand sqlStringCommand = sqlDatabase.GetSqlStringCommand(query);
			// Start trimmed to midnight. The end is compared with the registration date converted
			// to a date, so the whole last day is included.
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaInicio", DbType.DateTime, fechaInicio?.Date);
			sqlDatabase.AddInParameter(sqlStringCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Estado", DbType.String, estadoFacturaAplicada);
			sqlDatabase.AddInParameter(sqlStringCommand, "@EstadoHacienda", DbType.String, estadoHacienda);
			sqlDatabase.AddInParameter(sqlStringCommand, "@Categoria", DbType.String, categoria);
			dataSet = sqlDatabase.ExecuteDataSet(sqlStringCommand);
			return dataSet;
		}

		/// <summary>
		/// Turns a comma-separated text of item ids into a list that contains only integers, for
		/// direct use inside IN(...). Parts that do not parse are dropped without an error.
		/// </summary>
		private static string IdsSeguros(string idsItems)
		{
			List<string> ids = new List<string>();
			// Split keeps empty parts. For example, "4,,9" yields "4", "" and "9", and the empty
			// part then fails to parse and is skipped.
			foreach (string parte in idsItems.Split(','))
			{
				int id;
				// Trimming handles spaces around the commas. int.TryParse also accepts a leading
				// sign, so "-2" stays, while decimals and numbers too large for an int fail and
				// are dropped.
				if (int.TryParse(parte.Trim(), out id))
				{
					// The parsed value is written back with ToString, so the text that reaches the
					// query is always the integer's own form. For example, "07" becomes "7".
					ids.Add(id.ToString());
				}
			}
			// Joins the kept ids with commas. When no part parses, the result is an empty string.
			return string.Join(",", ids);
		}
	}
}
