/*
 * Reads and writes rows of the NotaClienteItem table, each found by the pair IdNotaCliente and
 * Item, and maps those rows to and from NotaClienteItem entities. Each method that reaches the
 * database builds its own SqlDatabase from Utilidades.ObtenerStringConexion(). No connection or
 * state is kept between calls, so the methods can be called in any order. Insertar and Consultar
 * send parameterized SQL text held here, while Modificar, Eliminar, Obtener and ObtenerTodos call
 * stored procedures by name. Reads turn each result row into an entity through the
 * NotaClienteItem(DataRow) constructor, and Existe is Obtener tested for null.
 */
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Data;
using System.Collections.Generic;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    /// <summary>
    /// The class has no fields, so an instance only carries the methods and one instance can serve
    /// any number of calls.
    /// </summary>
    public class NotaClienteItemAccesoDatos
    {
        #region metodos

        /// <summary>
        /// Runs a full read through Obtener and then throws the entity away, so it costs one query.
        /// Only IdNotaCliente and Item of the argument affect the answer.
        /// </summary>
        public bool Existe(NotaClienteItem notaClienteItem)
        {
            return Obtener(notaClienteItem) != null;
        }

		/// <summary>
		/// Inserts one line with all 21 columns given explicitly, including NumeroLinea, IdFactura
		/// and Cabys. It returns the count reported by ExecuteNonQuery, normally 1 for this
		/// single-row insert. A database error surfaces as an exception rather than as a count of
		/// 0.
		/// </summary>
		public int Insertar(NotaClienteItem notaClienteItem)
		{
			// Obtener instancia de la base de datos
			var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Establecer parámetros del comando
			var sCommand = @"insert into NotaClienteItem 	
	(
		IdNotaCliente,
		Item,
		IdBodega,
		Cantidad,
		PrecioConImpuesto,
		PrecioSinImpuesto,
		DescuentoPorcentaje,
		DescuentoMonto,
		ImpuestoPorcentaje,
		TotalImpuestos,
		SubTotal,
		Total,
		NumeroLinea,
		IdFactura,
        ExoneracionMonto,
        TipoArticulo,
        UnidadMedida,
        Comentario,
        ImpuestoNeto,
        ImpuestoPorcentajeNeto,
        Cabys
	)
	values 	
	(
		@IdNotaCliente,
		@Item,
		@IdBodega,
		@Cantidad,
		@PrecioConImpuesto,
		@PrecioSinImpuesto,
		@DescuentoPorcentaje,
		@DescuentoMonto,
		@ImpuestoPorcentaje,
		@TotalImpuestos,
		@SubTotal,
		@Total,
		@NumeroLinea,
		@IdFactura,
        @ExoneracionMonto,
        @TipoArticulo,
        @UnidadMedida,
        @Comentario,
        @ImpuestoNeto,
        @ImpuestoPorcentajeNeto,
        @Cabys
	)";

			// Every placeholder in the text needs a matching AddInParameter below. A placeholder
			// left without one makes SQL Server reject the whole statement as an undeclared
			// variable, so columns must be added to both places together.
			var dbCommand = sqlDatabase.GetSqlStringCommand(sCommand);
			sqlDatabase.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaClienteItem.IdNotaCliente);
			sqlDatabase.AddInParameter(dbCommand, "@Item", DbType.Int32, notaClienteItem.Item);
			sqlDatabase.AddInParameter(dbCommand, "@IdBodega", DbType.Int32, notaClienteItem.IdBodega);
			sqlDatabase.AddInParameter(dbCommand, "@Cantidad", DbType.Decimal, notaClienteItem.Cantidad);
			sqlDatabase.AddInParameter(dbCommand, "@PrecioConImpuesto", DbType.Decimal, notaClienteItem.PrecioConImpuesto);
			sqlDatabase.AddInParameter(dbCommand, "@PrecioSinImpuesto", DbType.Decimal, notaClienteItem.PrecioSinImpuesto);
			sqlDatabase.AddInParameter(dbCommand, "@DescuentoPorcentaje", DbType.Decimal, notaClienteItem.DescuentoPorcentaje);
			sqlDatabase.AddInParameter(dbCommand, "@DescuentoMonto", DbType.Decimal, notaClienteItem.DescuentoMonto);
			sqlDatabase.AddInParameter(dbCommand, "@ImpuestoPorcentaje", DbType.Decimal, notaClienteItem.ImpuestoPorcentaje);
			sqlDatabase.AddInParameter(dbCommand, "@TotalImpuestos", DbType.Decimal, notaClienteItem.TotalImpuestos);
			sqlDatabase.AddInParameter(dbCommand, "@SubTotal", DbType.Decimal, notaClienteItem.SubTotal);
			sqlDatabase.AddInParameter(dbCommand, "@Total", DbType.Decimal, notaClienteItem.Total);
			sqlDatabase.AddInParameter(dbCommand, "@NumeroLinea", DbType.Int32, notaClienteItem.NumeroLinea);
			sqlDatabase.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, notaClienteItem.IdFactura);
            sqlDatabase.AddInParameter(dbCommand, "@ExoneracionMonto", DbType.Decimal, notaClienteItem.ExoneracionMonto);
            // The text columns go as DbType.String, so they are sent as Unicode values.
            sqlDatabase.AddInParameter(dbCommand, "@TipoArticulo", DbType.String, notaClienteItem.TipoArticulo);
            sqlDatabase.AddInParameter(dbCommand, "@UnidadMedida", DbType.String, notaClienteItem.UnidadMedida);
            sqlDatabase.AddInParameter(dbCommand, "@Comentario", DbType.String, notaClienteItem.Comentario);
            sqlDatabase.AddInParameter(dbCommand, "@ImpuestoNeto", DbType.Decimal, notaClienteItem.ImpuestoNeto);
            sqlDatabase.AddInParameter(dbCommand, "@ImpuestoPorcentajeNeto", DbType.Decimal, notaClienteItem.ImpuestoPorcentajeNeto);
            sqlDatabase.AddInParameter(dbCommand, "@Cabys", DbType.String, notaClienteItem.Cabys);

			// Ejecutar sentencia
			return sqlDatabase.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Calls paModificarNotaClienteItem with the key pair plus the quantity, price, discount,
		/// tax and total values. NumeroLinea, IdFactura, ExoneracionMonto and the later columns
		/// written by Insertar are not passed here. Returns whatever count ExecuteNonQuery reports
		/// for the procedure.
		/// </summary>
		public int Modificar(NotaClienteItem notaClienteItem)
		{
			// Obtener instancia de la base de datos
			var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

			// Crear un comando que almacenará el procedimiento
			var storedProcCommand = sqlDatabase.GetStoredProcCommand("paModificarNotaClienteItem");

			// Establecer parámetros del comando
			sqlDatabase.AddInParameter(storedProcCommand, "@IdNotaCliente", DbType.Int32, notaClienteItem.IdNotaCliente);
			sqlDatabase.AddInParameter(storedProcCommand, "@Item", DbType.Int32, notaClienteItem.Item);
			sqlDatabase.AddInParameter(storedProcCommand, "@IdBodega", DbType.Int32, notaClienteItem.IdBodega);
			sqlDatabase.AddInParameter(storedProcCommand, "@Cantidad", DbType.Decimal, notaClienteItem.Cantidad);
			sqlDatabase.AddInParameter(storedProcCommand, "@PrecioConImpuesto", DbType.Decimal, notaClienteItem.PrecioConImpuesto);
			sqlDatabase.AddInParameter(storedProcCommand, "@PrecioSinImpuesto", DbType.Decimal, notaClienteItem.PrecioSinImpuesto);
			sqlDatabase.AddInParameter(storedProcCommand, "@DescuentoPorcentaje", DbType.Decimal, notaClienteItem.DescuentoPorcentaje);
			sqlDatabase.AddInParameter(storedProcCommand, "@DescuentoMonto", DbType.Decimal, notaClienteItem.DescuentoMonto);
			sqlDatabase.AddInParameter(storedProcCommand, "@ImpuestoPorcentaje", DbType.Decimal, notaClienteItem.ImpuestoPorcentaje);
			sqlDatabase.AddInParameter(storedProcCommand, "@TotalImpuestos", DbType.Decimal, notaClienteItem.TotalImpuestos);
			sqlDatabase.AddInParameter(storedProcCommand, "@SubTotal", DbType.Decimal, notaClienteItem.SubTotal);
			sqlDatabase.AddInParameter(storedProcCommand, "@Total", DbType.Decimal, notaClienteItem.Total);

			// Ejecutar sentencia
			return sqlDatabase.ExecuteNonQuery(storedProcCommand);
		}

		/// <summary>
		/// Deletes through paEliminarNotaClienteItem using only the key pair, so the rest of the
		/// entity can be left unset by the caller.
		/// </summary>
		public int Eliminar(NotaClienteItem notaClienteItem)
		{
			// Obtener instancia de la base de datos
			var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

			// Crear un comando que almacenará el procedimiento
			var storedProcCommand = sqlDatabase.GetStoredProcCommand("paEliminarNotaClienteItem");

			// Establecer parámetros del comando
			sqlDatabase.AddInParameter(storedProcCommand, "@IdNotaCliente", DbType.Int32, notaClienteItem.IdNotaCliente);
			sqlDatabase.AddInParameter(storedProcCommand, "@Item", DbType.Int32, notaClienteItem.Item);

			// Ejecutar sentencia
			return sqlDatabase.ExecuteNonQuery(storedProcCommand);
		}

		/// <summary>
		/// Looks up one line by IdNotaCliente and Item and returns a new entity, never the argument
		/// itself. A null result means the procedure gave back no table or an empty one.
		/// </summary>
		public NotaClienteItem Obtener(NotaClienteItem notaClienteItem)
		{
			DataSet ds = null;

			// Obtener instancia de la base de datos
			var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

			NotaClienteItem notaClienteItemTemp;

			// Crear un comando que almacenará el procedimiento
			var storedProcCommand = sqlDatabase.GetStoredProcCommand("paObtenerNotaClienteItem");

			// Establecer parámetros del comando
			sqlDatabase.AddInParameter(storedProcCommand, "@IdNotaCliente", DbType.Int32, notaClienteItem.IdNotaCliente);
			sqlDatabase.AddInParameter(storedProcCommand, "@Item", DbType.Int32, notaClienteItem.Item);

			ds = sqlDatabase.ExecuteDataSet(storedProcCommand);
            // All three checks are needed before indexing: a missing table or a table with zero
            // rows would otherwise throw on Tables[0] or Rows[0].
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // If the procedure yields several rows for the key, only the first is used and the
                // rest are ignored.
                notaClienteItemTemp = new NotaClienteItem(ds.Tables[0].Rows[0]);
            }
            else
            {
                notaClienteItemTemp = null;
            }

			return notaClienteItemTemp;
		}

		/// <summary>
		/// Returns every row paObtenerTodosNotaClienteItem yields, in the order the rows arrive.
		/// With no rows the result is an empty list, never null, so callers can loop over it
		/// without a check.
		/// </summary>
		public List<NotaClienteItem> ObtenerTodos()
		{
            DataSet ds = null;
            
            List<NotaClienteItem> notaClienteItemList = new List<NotaClienteItem>();
			
			// Obtener instancia de la base de datos
			var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

			// Crear un comando que almacenará el procedimiento
			var storedProcCommand = sqlDatabase.GetStoredProcCommand("paObtenerTodosNotaClienteItem");

			ds = sqlDatabase.ExecuteDataSet(storedProcCommand);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    notaClienteItemList.Add(new NotaClienteItem(row));
                }
            }

			return notaClienteItemList;
		}

        /// <summary>
        /// Filters lines by IdNotaCliente, NumeroLinea and IdFactura, each one optional. Item on
        /// the argument is not used. Callers get an empty list, not null, when nothing matches.
        /// </summary>
        public List<NotaClienteItem> Consultar(NotaClienteItem notaClienteItem)
        {
            DataSet ds = null;

            // Each condition written as (@X is null or Col = @X) drops out when its parameter
            // reaches SQL as NULL. For example, IdNotaCliente 5 with the other two NULL returns
            // every line of note 5, whatever its NumeroLinea or IdFactura. A value of 0 still
            // filters and matches only rows holding 0. With no order by, the row order is not
            // guaranteed.
            var sCommand = @"select	IdNotaCliente,
			Item,
			IdBodega,
			Cantidad,
			PrecioConImpuesto,
			PrecioSinImpuesto,
			DescuentoPorcentaje,
			DescuentoMonto,
			ImpuestoPorcentaje,
			TotalImpuestos,
			SubTotal,
			Total,
		NumeroLinea,
		IdFactura,
        ExoneracionMonto,
        TipoArticulo,
        UnidadMedida,
        Comentario,
        ImpuestoNeto,
        ImpuestoPorcentajeNeto,
        Cabys
	from	NotaClienteItem
	where	(@IdNotaCliente is null or IdNotaCliente = @IdNotaCliente)	
	and		(@NumeroLinea is null or NumeroLinea = @NumeroLinea)
	and		(@IdFactura is null or IdFactura = @IdFactura)  ";


            List<NotaClienteItem> notaClienteItemList = new List<NotaClienteItem>();



            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            var dbCommand = sqlDatabase.GetSqlStringCommand(sCommand); 
            sqlDatabase.AddInParameter(dbCommand, "@IdNotaCliente", DbType.Int32, notaClienteItem.IdNotaCliente);
            sqlDatabase.AddInParameter(dbCommand, "@NumeroLinea", DbType.Int32, notaClienteItem.NumeroLinea);
            sqlDatabase.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, notaClienteItem.IdFactura);

            ds = sqlDatabase.ExecuteDataSet(dbCommand);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dtRow in ds.Tables[0].Rows)
                {
                    notaClienteItemList.Add(new NotaClienteItem(dtRow));
                }
            }

            return notaClienteItemList;
        }
        #endregion

    }
}
