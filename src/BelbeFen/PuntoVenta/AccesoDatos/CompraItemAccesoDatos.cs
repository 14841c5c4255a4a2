/*
 * Reads and writes purchase line rows in the CompraItem table of SQL Server through Enterprise
 * Library's SqlDatabase, and turns each result row into a CompraItem entity through its DataRow
 * constructor. Every method opens its own SqlDatabase from Utilidades.ObtenerStringConexion, so
 * the methods share no state and need no call order. Writes use inline parameterised SQL that
 * finds a row by IdCompra plus IdCompraItem. Single lookups instead go through the
 * paObtenerCompraItem stored procedure, keyed on IdCompra plus IdItem. Consultar and the
 * DataSet-returning query treat parameters that arrive as NULL as absent filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
	public class CompraItemAccesoDatos
	{
		#region Métodos de Acceso a Datos CompraItem
		
		/// <summary>
		/// Existence is judged by Obtener, so a match means some row exists for the same IdCompra
		/// and IdItem pair. IdCompraItem plays no part here, which differs from the key that
		/// Modificar and Eliminar match on.
		/// </summary>
		public bool Existe(Entidades.CompraItem compraItem)
		{
			return Obtener(compraItem) != null;
		}
		
		/// <summary>
		/// Adds one line with all nineteen columns. The value in compraItem.IdCompraItem is stored
		/// as given rather than generated by this method. Returns ExecuteNonQuery's affected row
		/// count, normally 1.
		/// </summary>
		public int Insertar(Entidades.CompraItem compraItem)
		{
			string sentenciaSQL = @"insert into CompraItem	(
		                        IdCompra, 
                                IdItem,
                                Cantidad, 
                                FechaVencimiento,
                                CostoSinImpuesto, 
                                DescuentoPorcentaje, 
                                DescuentoMonto, 
                                ImpuestoPorcentaje, 
                                ImpuestoMonto, 
                                Total, 
                                SubTotal, 
                                NumeroLinea, 
                                Comentario,
                                IdCompraItem,
                                PrecioItemActualConImp,
                                PrecioItemNuevoConImp,
                                ActualizarDatos,
                                CodigoBarras,
                                Utilidad
	                        )
	                        values 	
	                        (
		                        @IdCompra, 
                                @IdItem,
                                @Cantidad, 
                                @FechaVencimiento,
                                @CostoSinImpuesto, 
                                @DescuentoPorcentaje, 
                                @DescuentoMonto, 
                                @ImpuestoPorcentaje, 
                                @ImpuestoMonto, 
                                @Total, 
                                @SubTotal, 
                                @NumeroLinea, 
                                @Comentario,
                                @IdCompraItem,
                                @PrecioItemActualConImp,
                                @PrecioItemNuevoConImp,
                                @ActualizarDatos,
                                @CodigoBarras,
                                @Utilidad
	                        )";
                SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
                var comando = baseDatos.GetSqlStringCommand(sentenciaSQL);
			// Parameters are bound by name, so these AddInParameter calls need not follow the
			// order of the column list. Renaming a placeholder in the SQL text requires renaming
			// the matching call as well.
			baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraItem.IdCompra);
			baseDatos.AddInParameter(comando, "@IdItem", SqlDbType.Int, compraItem.IdItem);
			baseDatos.AddInParameter(comando, "@Cantidad", SqlDbType.Decimal, compraItem.Cantidad);
			baseDatos.AddInParameter(comando, "@FechaVencimiento", SqlDbType.DateTime, compraItem.FechaVencimiento);
			baseDatos.AddInParameter(comando, "@CostoSinImpuesto", SqlDbType.Decimal, compraItem.CostoSinImpuesto);
			baseDatos.AddInParameter(comando, "@DescuentoPorcentaje", SqlDbType.Decimal, compraItem.DescuentoPorcentaje);
			baseDatos.AddInParameter(comando, "@DescuentoMonto", SqlDbType.Decimal, compraItem.DescuentoMonto);
			baseDatos.AddInParameter(comando, "@ImpuestoPorcentaje", SqlDbType.Decimal, compraItem.ImpuestoPorcentaje);
			baseDatos.AddInParameter(comando, "@ImpuestoMonto", SqlDbType.Decimal, compraItem.ImpuestoMonto);
			baseDatos.AddInParameter(comando, "@SubTotal", SqlDbType.Decimal, compraItem.SubTotal);
			baseDatos.AddInParameter(comando, "@Total", SqlDbType.Decimal, compraItem.Total);
			baseDatos.AddInParameter(comando, "@Comentario", SqlDbType.NVarChar, compraItem.Comentario);
			baseDatos.AddInParameter(comando, "@NumeroLinea", SqlDbType.Int, compraItem.NumeroLinea);
			baseDatos.AddInParameter(comando, "@PrecioItemActualConImp", SqlDbType.Decimal, compraItem.PrecioItemActualConImp);
			baseDatos.AddInParameter(comando, "@PrecioItemNuevoConImp", SqlDbType.Decimal, compraItem.PrecioItemNuevoConImp);
        			// This one parameter supplies the IdCompraItem column value.
        			baseDatos.AddInParameter(comando, "@IdCompraItem", SqlDbType.Int, compraItem.IdCompraItem);
			baseDatos.AddInParameter(comando, "@ActualizarDatos", SqlDbType.Bit, compraItem.ActualizarDatos);
			baseDatos.AddInParameter(comando, "@CodigoBarras", SqlDbType.NVarChar, compraItem.CodigoBarras);
			baseDatos.AddInParameter(comando, "@Utilidad", SqlDbType.Decimal, compraItem.Utilidad);
			return baseDatos.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Overwrites every listed column of the row matched by IdCompra and IdCompraItem with the
		/// entity's current values, so any field left unset on the entity is written as it stands.
		/// Returns the affected row count; 0 means no row had that key pair and nothing changed.
		/// </summary>
		public int Modificar(Entidades.CompraItem compraItem)
		{
                SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			string sentenciaSQL = @"update	CompraItem
	                            set 	IdItem = @IdItem,
                                        Cantidad = @Cantidad, 
                                        FechaVencimiento = @FechaVencimiento,
                                        CostoSinImpuesto = @CostoSinImpuesto, 
                                        DescuentoPorcentaje = @DescuentoPorcentaje, 
                                        DescuentoMonto = @DescuentoMonto, 
                                        ImpuestoPorcentaje = @ImpuestoPorcentaje, 
                                        ImpuestoMonto = @ImpuestoMonto, 
                                        Total = @Total, 
                                        SubTotal =  @SubTotal, 
                                        NumeroLinea = @NumeroLinea, 
                                        Comentario = @Comentario,
                                        IdCompraItem = @IdCompraItem,
                                        PrecioItemActualConImp = @PrecioItemActualConImp,
                                        PrecioItemNuevoConImp = @PrecioItemNuevoConImp,
                                        ActualizarDatos = @ActualizarDatos,
                                        CodigoBarras = @CodigoBarras,
                                        Utilidad = @Utilidad
	                            where	IdCompra = @IdCompra
	                            and		IdCompraItem = @IdCompraItem";
                var comando = baseDatos.GetSqlStringCommand(sentenciaSQL);
			baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraItem.IdCompra);
			baseDatos.AddInParameter(comando, "@IdItem", SqlDbType.Int, compraItem.IdItem);
			baseDatos.AddInParameter(comando, "@Cantidad", SqlDbType.Decimal, compraItem.Cantidad);
			baseDatos.AddInParameter(comando, "@FechaVencimiento", SqlDbType.DateTime, compraItem.FechaVencimiento);
			baseDatos.AddInParameter(comando, "@CostoSinImpuesto", SqlDbType.Decimal, compraItem.CostoSinImpuesto);
			baseDatos.AddInParameter(comando, "@DescuentoPorcentaje", SqlDbType.Decimal, compraItem.DescuentoPorcentaje);
			baseDatos.AddInParameter(comando, "@DescuentoMonto", SqlDbType.Decimal, compraItem.DescuentoMonto);
			baseDatos.AddInParameter(comando, "@ImpuestoPorcentaje", SqlDbType.Decimal, compraItem.ImpuestoPorcentaje);
			baseDatos.AddInParameter(comando, "@ImpuestoMonto", SqlDbType.Decimal, compraItem.ImpuestoMonto);
			baseDatos.AddInParameter(comando, "@SubTotal", SqlDbType.Decimal, compraItem.SubTotal);
			baseDatos.AddInParameter(comando, "@Total", SqlDbType.Decimal, compraItem.Total);
			baseDatos.AddInParameter(comando, "@Comentario", SqlDbType.NVarChar, compraItem.Comentario);
			baseDatos.AddInParameter(comando, "@NumeroLinea", SqlDbType.Int, compraItem.NumeroLinea);
			baseDatos.AddInParameter(comando, "@PrecioItemActualConImp", SqlDbType.Decimal, compraItem.PrecioItemActualConImp);
			baseDatos.AddInParameter(comando, "@PrecioItemNuevoConImp", SqlDbType.Decimal, compraItem.PrecioItemNuevoConImp);
        			// Declared once, @IdCompraItem feeds both the SET list and the WHERE clause,
        			// so the row is located by the same value that is written back.
        			baseDatos.AddInParameter(comando, "@IdCompraItem", SqlDbType.Int, compraItem.IdCompraItem);
			baseDatos.AddInParameter(comando, "@ActualizarDatos", SqlDbType.Bit, compraItem.ActualizarDatos);
			baseDatos.AddInParameter(comando, "@CodigoBarras", SqlDbType.NVarChar, compraItem.CodigoBarras);
			baseDatos.AddInParameter(comando, "@Utilidad", SqlDbType.Decimal, compraItem.Utilidad);
			return baseDatos.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Deletes by the IdCompra and IdCompraItem pair only; every other field of the entity is
		/// ignored. The returned count is 0 when no row matched.
		/// </summary>
		public int Eliminar(Entidades.CompraItem compraItem)
		{
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			string sentenciaSQL = @"delete 	from CompraItem
	                            where	IdCompra = @IdCompra
	                            and		IdCompraItem = @IdCompraItem";
			var comando = baseDatos.GetSqlStringCommand(sentenciaSQL);
			baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraItem.IdCompra);
			baseDatos.AddInParameter(comando, "@IdCompraItem", SqlDbType.Int, compraItem.IdCompraItem);
			return baseDatos.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Looks up a line by IdCompra and IdItem through paObtenerCompraItem and maps only the
		/// first row of the first result table. Returns null when the DataSet is missing, has no
		/// tables or its first table is empty, which is exactly what Existe tests for.
		/// </summary>
		public Entidades.CompraItem Obtener(Entidades.CompraItem compraItem)
		{
			DataSet dataSet = null;
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paObtenerCompraItem");
			baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraItem.IdCompra);
			baseDatos.AddInParameter(comando, "@IdItem", SqlDbType.Int, compraItem.IdItem);
			dataSet = baseDatos.ExecuteDataSet(comando);
			Entidades.CompraItem item;
				
			// If the procedure returns several lines for the same purchase and item, rows after
			// the first are ignored.
			if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0)) {
				item = new Entidades.CompraItem(dataSet.Tables[0].Rows[0]);
			}
			else
			{
				item = null;
			}
			

			return item;
		}
		
		/// <summary>
		/// Maps every row returned by paObtenerTodosCompraItem. The list is created before the
		/// query, so an empty result gives an empty list, never null.
		/// </summary>
		public List<Entidades.CompraItem> ObtenerTodos()
		{
			DataSet dataSet = null;
			List<Entidades.CompraItem> lista = new List<Entidades.CompraItem>();
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paObtenerTodosCompraItem");
			dataSet = baseDatos.ExecuteDataSet(comando);
				
			if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0)) {
				foreach (DataRow row in dataSet.Tables[0].Rows) {
					lista.Add(new Entidades.CompraItem(row));
				}
			}
			

			return lista;
		}

        public List<CompraItem> Consultar(CompraItem compraItem)
        {
            DataSet dataSet = null;
            // The left join keeps lines whose IdItem has no row in Item; for those,
            // i.CodigoBarras, TarifaImpuesto, CodigoImpuesto and Cabys come back NULL. The line's
            // own barcode is aliased CodigoBarrasItemCompra so it does not collide with the item's
            // CodigoBarras. Comentario is returned a second time under the name itemNombre.
            // Results are ordered with the highest IdCompra first.
            string sentenciaSql = @"
                            select	ic.IdCompra,
			                ic.IdItem,
			                ic.Cantidad,
			                FechaVencimiento,
			                ic.CostoSinImpuesto,
			                ic.DescuentoPorcentaje,
			                ic.DescuentoMonto,
			                ic.ImpuestoPorcentaje,
			                ic.ImpuestoMonto,
			                ic.Total,
                            ic.SubTotal,
                            ic.NumeroLinea,
                            ic.Comentario,
                            ic.IdCompraItem,
                            ic.CodigoBarras as CodigoBarrasItemCompra,
                            i.CodigoBarras,
                            ic.Comentario as itemNombre,
                            ic.PrecioItemActualConImp,
                            ic.PrecioItemNuevoConImp,
                            ic.ActualizarDatos,
                            ic.Utilidad
                            ,i.TarifaImpuesto
                            ,i.CodigoImpuesto
                            ,i.Cabys
	                from	CompraItem ic
                            left join Item i on ic.IdItem = i.IdItem
	                where	(@IdCompra is null or ic.IdCompra = @IdCompra)
	                and		(@IdItem is null or ic.IdItem = @IdItem)
	                and		(@Cantidad is null or ic.Cantidad = @Cantidad)
	                and		(@FechaVencimiento is null or ic.FechaVencimiento = @FechaVencimiento)
	                and		(@CostoSinImpuesto is null or ic.CostoSinImpuesto = @CostoSinImpuesto)
	                and		(@DescuentoPorcentaje is null or ic.DescuentoPorcentaje = @DescuentoPorcentaje)
	                and		(@DescuentoMonto is null or ic.DescuentoMonto = @DescuentoMonto)
	                and		(@ImpuestoPorcentaje is null or ic.ImpuestoPorcentaje = @ImpuestoPorcentaje)
	                and		(@ImpuestoMonto is null or ic.ImpuestoMonto = @ImpuestoMonto)
	                and		(@IdCompraItem is null or ic.IdCompraItem = @IdCompraItem)
	                and		(@Total is null or ic.Total = @Total)
                    order by ic.IdCompra desc
                            ";
            List<CompraItem> lista = new List<CompraItem>();
            SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comando = baseDatos.GetSqlStringCommand(sentenciaSql);
            baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraItem.IdCompra);
            baseDatos.AddInParameter(comando, "@IdItem", SqlDbType.Int, compraItem.IdItem);
            baseDatos.AddInParameter(comando, "@Cantidad", SqlDbType.Decimal, compraItem.Cantidad);
            baseDatos.AddInParameter(comando, "@FechaVencimiento", SqlDbType.DateTime, compraItem.FechaVencimiento);
            baseDatos.AddInParameter(comando, "@CostoSinImpuesto", SqlDbType.Decimal, compraItem.CostoSinImpuesto);
            baseDatos.AddInParameter(comando, "@DescuentoPorcentaje", SqlDbType.Decimal, compraItem.DescuentoPorcentaje);
            baseDatos.AddInParameter(comando, "@DescuentoMonto", SqlDbType.Decimal, compraItem.DescuentoMonto);
            baseDatos.AddInParameter(comando, "@ImpuestoPorcentaje", SqlDbType.Decimal, compraItem.ImpuestoPorcentaje);
            baseDatos.AddInParameter(comando, "@ImpuestoMonto", SqlDbType.Decimal, compraItem.ImpuestoMonto);
            baseDatos.AddInParameter(comando, "@Total", SqlDbType.Decimal, compraItem.Total);
            baseDatos.AddInParameter(comando, "@IdCompraItem", SqlDbType.Int, compraItem.IdCompraItem);
            dataSet = baseDatos.ExecuteDataSet(comando);

            // The guard covers a missing DataSet or an absent or empty table, and in each case the
            // empty list created earlier is returned.
            if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    lista.Add(new CompraItem(row));
                }
            }


            return lista;
        }

        /// <summary>
        /// Returns the raw DataSet of CompraItem columns without mapping it to entities. A null
        /// idCompra makes the predicate true for every row, so the whole table is returned; a value
        /// restricts the result to that purchase's lines.
        /// </summary>
        public DataSet CompraItem(int? idCompra)
        {
            string sentenciaSql = @"SELECT  IdCompra
                                      ,IdItem
                                      ,Cantidad
                                      ,FechaVencimiento
                                      ,CostoSinImpuesto
                                      ,DescuentoPorcentaje
                                      ,DescuentoMonto
                                      ,ImpuestoPorcentaje
                                      ,ImpuestoMonto
                                      ,Total
                                      ,SubTotal
                                      ,NumeroLinea
                                      ,Comentario
                                      ,IdCompraItem
                                      ,PrecioItemActualConImp
                                      ,PrecioItemNuevoConImp
                                      ,ActualizarDatos
                                      ,CodigoBarras
                                      ,Utilidad
                                  FROM CompraItem
                                Where (@IdCompra is null or IdCompra = @IdCompra) ";
            SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comando = baseDatos.GetSqlStringCommand(sentenciaSql);
            baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, idCompra);

            return baseDatos.ExecuteDataSet(comando);
        }
		
		#endregion
	}
}
