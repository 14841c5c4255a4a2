/*
 * Reads and writes inventory-movement headers in the MovimientoInventario table, using the
 * connection string from Comun.Utilidades.ObtenerStringConexion. Insert and the list-all query use
 * inline parameterized SQL, while update, delete, single lookup and search go through stored
 * procedures. Each method creates its own SqlDatabase and command, so no connection or transaction
 * links one call to the next. Rows come back as DataSets and are mapped with the
 * MovimientoInventario DataRow constructor; list methods return an empty list rather than null.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;

namespace BelbeFen.PuntoVenta.AccesoDatos
{  
    /// <summary>
    /// Holds no fields, so one instance may serve any number of calls.
    /// </summary>
    public class MovimientoInventarioAccesoDatos
    {
        /// <summary>
        /// Needs only IdMovimientoInventario on the argument and performs a full Obtener, returning
        /// true when any row comes back.
        /// </summary>
        public Boolean Existe(MovimientoInventario movimientoInventario)
        {
            return this.Obtener(movimientoInventario) != null;
        }

        /// <summary>
        /// The key IdMovimientoInventario is supplied by the caller and inserted explicitly along
        /// with six other columns, IdProveedor among them. Returns the row count from
        /// ExecuteNonQuery.
        /// </summary>
        public int Insertar(MovimientoInventario movimientoInventario)
        {
			string sql = @"insert into MovimientoInventario 	
	(
		IdMovimientoInventario,
		TipoMovimiento,
		TipoMotivo,
		Login,
		FechaRegistro,
		Justificacion,
		IdProveedor
	)
	values 	
	(
		@IdMovimientoInventario,
		@TipoMovimiento,
		@TipoMotivo,
		@Login,
		@FechaRegistro,
		@Justificacion,
		@IdProveedor
	)";
			SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetSqlStringCommand(sql);
            baseDatos.AddInParameter(comando, "@IdMovimientoInventario", DbType.Int32, movimientoInventario.IdMovimientoInventario);
            baseDatos.AddInParameter(comando, "@TipoMovimiento", DbType.AnsiStringFixedLength, movimientoInventario.TipoMovimiento);
            baseDatos.AddInParameter(comando, "@TipoMotivo", DbType.AnsiStringFixedLength, movimientoInventario.TipoMotivo);
            baseDatos.AddInParameter(comando, "@Login", DbType.AnsiString, movimientoInventario.Login);
            baseDatos.AddInParameter(comando, "@FechaRegistro", DbType.DateTime, movimientoInventario.FechaRegistro);
            baseDatos.AddInParameter(comando, "@Justificacion", DbType.AnsiString, movimientoInventario.Justificacion);
            baseDatos.AddInParameter(comando, "@IdProveedor", DbType.Int32, movimientoInventario.IdProveedor);
            return baseDatos.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Update runs through paModificarMovimientoInventario with six parameters; IdProveedor is
        /// not among them, so whatever the procedure does with that column is outside this call.
        /// </summary>
        public int Modificar(MovimientoInventario movimientoInventario)
        {
			SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paModificarMovimientoInventario");
            baseDatos.AddInParameter(comando, "@IdMovimientoInventario", DbType.Int32, movimientoInventario.IdMovimientoInventario);
            baseDatos.AddInParameter(comando, "@TipoMovimiento", DbType.AnsiStringFixedLength, movimientoInventario.TipoMovimiento);
            baseDatos.AddInParameter(comando, "@TipoMotivo", DbType.AnsiStringFixedLength, movimientoInventario.TipoMotivo);
            baseDatos.AddInParameter(comando, "@Login", DbType.AnsiString, movimientoInventario.Login);
            baseDatos.AddInParameter(comando, "@FechaRegistro", DbType.DateTime, movimientoInventario.FechaRegistro);
            baseDatos.AddInParameter(comando, "@Justificacion", DbType.AnsiString, movimientoInventario.Justificacion);
            return baseDatos.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Deletes by key through paEliminarMovimientoInventario; the returned count depends on how
        /// the procedure reports rows.
        /// </summary>
        public int Eliminar(MovimientoInventario movimientoInventario)
        {
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paEliminarMovimientoInventario");
            baseDatos.AddInParameter(comando, "@IdMovimientoInventario", DbType.Int32, movimientoInventario.IdMovimientoInventario);
            return baseDatos.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Returns the first row from paObtenerMovimientoInventario as an entity, or null when the
        /// result has no table or no rows.
        /// </summary>
        public MovimientoInventario Obtener(MovimientoInventario movimientoInventario)
        {
            DataSet dataSet = null;
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paObtenerMovimientoInventario");
			baseDatos.AddInParameter(comando, "@IdMovimientoInventario", DbType.Int32, movimientoInventario.IdMovimientoInventario);
			dataSet = baseDatos.ExecuteDataSet(comando);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				return new MovimientoInventario(dataSet.Tables[0].Rows[0]);
			}
			else
			{
                return null;
			}
        }

        /// <summary>
        /// Returns at most 500 movements, taking those with the highest IdMovimientoInventario
        /// first; older rows beyond that cap are not loaded by this method.
        /// </summary>
        public List<MovimientoInventario> ObtenerTodos()
        {
            DataSet dataSet = null;
            List<MovimientoInventario> movimientoInventarioLista = new List<MovimientoInventario>();
            string sql = @"select top(500)IdMovimientoInventario,
			                        TipoMovimiento,
			                        TipoMotivo,
			                        Login,
			                        FechaRegistro,
			                        Justificacion,
			                        IdProveedor  
	                        from 	MovimientoInventario
	                        order by IdMovimientoInventario desc";
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetSqlStringCommand(sql);
			dataSet = baseDatos.ExecuteDataSet(comando);
			// When the query yields nothing, the loop is skipped and an empty list is returned.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow row in dataSet.Tables[0].Rows)
				{
					movimientoInventarioLista.Add(new MovimientoInventario(row));
				}
			}
			return movimientoInventarioLista;
        }

        /// <summary>
        /// Search through paConsultarMovimientoInventario with six of the entity's values,
        /// IdProveedor excluded. The filtering rules live in the procedure, and all rows it returns
        /// are mapped in its order.
        /// </summary>
        public List<MovimientoInventario> Consultar(MovimientoInventario movimientoInventario)
        {
			DataSet dataSet = null;
			List<MovimientoInventario> movimientoInventarioLista = new List<MovimientoInventario>();
			SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paConsultarMovimientoInventario");
            baseDatos.AddInParameter(comando, "@IdMovimientoInventario", DbType.Int32, movimientoInventario.IdMovimientoInventario);
            baseDatos.AddInParameter(comando, "@TipoMovimiento", DbType.AnsiStringFixedLength, movimientoInventario.TipoMovimiento);
            baseDatos.AddInParameter(comando, "@TipoMotivo", DbType.AnsiStringFixedLength, movimientoInventario.TipoMotivo);
            baseDatos.AddInParameter(comando, "@Login", DbType.AnsiString, movimientoInventario.Login);
            baseDatos.AddInParameter(comando, "@FechaRegistro", DbType.DateTime, movimientoInventario.FechaRegistro);
            baseDatos.AddInParameter(comando, "@Justificacion", DbType.AnsiString, movimientoInventario.Justificacion);
            dataSet = baseDatos.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    movimientoInventarioLista.Add(new MovimientoInventario(row));
                }
            }
            // Never null; empty when no rows match.
            return movimientoInventarioLista;
        }
    }
}
