/*
 * Reads and writes cash-movement records in the MovimientoDinero table of the SQL Server database
 * named by Comun.Utilidades.ObtenerStringConexion. Inserts, updates and the list-by-invoice and
 * list-all queries use inline parameterized SQL, while delete, single-record lookup and the two
 * filtered searches call stored procedures. Every method builds its own SqlDatabase and command,
 * so calls share no connection, transaction or cached state and can be made in any order. Reads
 * turn each returned DataRow into a MovimientoDinero through the entity's DataRow constructor, and
 * list methods return an empty list rather than null when nothing comes back.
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
    /// Stateless data-access class for MovimientoDinero. A single instance can be reused freely,
    /// since no field holds a connection or result between calls.
    /// </summary>
    public class MovimientoDineroAccesoDatos
    {

        /// <summary>
        /// Needs only IdMovientoDinero to be set on the argument. It runs the full Obtener lookup
        /// and reports true when that stored procedure returns at least one row, so it costs a
        /// complete read.
        /// </summary>
        public Boolean Existe(MovimientoDinero movimientoDinero)
        {
            return this.Obtener(movimientoDinero) != null;
        }

        /// <summary>
        /// Returns the value from ExecuteNonQuery, normally 1 when the row is written. The key
        /// IdMovientoDinero is taken from the entity and listed in the insert, so the caller must
        /// supply it rather than read it back afterwards.
        /// </summary>
        public int Insertar(MovimientoDinero movimientoDinero)
        {
			string sql = @"insert into MovimientoDinero 	
	                            (
		                            IdMovientoDinero,
		                            Login,
		                            IdCaja,
		                            FechaRegistro,
		                            TipoMovimientoDinero,
		                            Monto,
		                            Motivo,
		                            Documento,
		                            Estado,
		                            SubTipo,
                                    IdFactura
	                            )
	                            values 	
	                            (
		                            @IdMovientoDinero,
		                            @Login,
		                            @IdCaja,
		                            @FechaRegistro,
		                            @TipoMovimientoDinero,
		                            @Monto,
		                            @Motivo,
		                            @Documento,
		                            @Estado,
		                            @SubTipo,
		                            @IdFactura
	                            )
                            ";
			// A new SqlDatabase per call means the insert runs in its own implicit transaction and
			// does not join any other write made through this class.
			SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetSqlStringCommand(sql);
            baseDatos.AddInParameter(comando, "@IdMovientoDinero", DbType.Int32, movimientoDinero.IdMovientoDinero);
            baseDatos.AddInParameter(comando, "@Login", DbType.AnsiString, movimientoDinero.Login);
            baseDatos.AddInParameter(comando, "@IdCaja", DbType.Int32, movimientoDinero.IdCaja);
            baseDatos.AddInParameter(comando, "@FechaRegistro", DbType.DateTime, movimientoDinero.FechaRegistro);
            // The fixed-length ANSI type is used for TipoMovimientoDinero, Estado and SubTipo, and
            // variable-length ANSI for Login, Motivo and Documento; keep these types in step with
            // Modificar and the search methods when a column changes.
            baseDatos.AddInParameter(comando, "@TipoMovimientoDinero", DbType.AnsiStringFixedLength, movimientoDinero.TipoMovimientoDinero);
            baseDatos.AddInParameter(comando, "@Monto", DbType.Decimal, movimientoDinero.Monto);
            baseDatos.AddInParameter(comando, "@Motivo", DbType.AnsiString, movimientoDinero.Motivo);
            baseDatos.AddInParameter(comando, "@Documento", DbType.AnsiString, movimientoDinero.Documento);
            baseDatos.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, movimientoDinero.Estado);
            baseDatos.AddInParameter(comando, "@SubTipo", DbType.AnsiStringFixedLength, movimientoDinero.SubTipo);
            baseDatos.AddInParameter(comando, "@IdFactura", DbType.Int32, movimientoDinero.IdFactura);
            // ExecuteNonQuery opens the connection, runs the statement and closes it again, so
            // nothing needs disposing here.
            return baseDatos.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Writes every column except the key from the entity, so fields left unset on the object
        /// overwrite the stored values. Returns the row count reported by ExecuteNonQuery, where 0
        /// means no row matched the key.
        /// </summary>
        public int Modificar(MovimientoDinero movimientoDinero)
        {
            string sql = @"update	MovimientoDinero
	                            set 	Login = @Login,
			                            IdCaja = @IdCaja,
			                            FechaRegistro = @FechaRegistro,
			                            TipoMovimientoDinero = @TipoMovimientoDinero,
			                            Monto = @Monto,
			                            Motivo = @Motivo,
			                            Documento = @Documento,
			                            Estado = @Estado,
			                            SubTipo = @SubTipo,
		                                IdFactura = @IdFactura
	                            where	IdMovientoDinero = @IdMovientoDinero";
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = baseDatos.GetSqlStringCommand(sql);
            // The same eleven parameters and types as Insertar are added here, one for each entity
            // property written.
            baseDatos.AddInParameter(comando, "@IdMovientoDinero", DbType.Int32, movimientoDinero.IdMovientoDinero);
            baseDatos.AddInParameter(comando, "@Login", DbType.AnsiString, movimientoDinero.Login);
            baseDatos.AddInParameter(comando, "@IdCaja", DbType.Int32, movimientoDinero.IdCaja);
            baseDatos.AddInParameter(comando, "@FechaRegistro", DbType.DateTime, movimientoDinero.FechaRegistro);
            baseDatos.AddInParameter(comando, "@TipoMovimientoDinero", DbType.AnsiStringFixedLength, movimientoDinero.TipoMovimientoDinero);
            baseDatos.AddInParameter(comando, "@Monto", DbType.Decimal, movimientoDinero.Monto);
            baseDatos.AddInParameter(comando, "@Motivo", DbType.AnsiString, movimientoDinero.Motivo);
            baseDatos.AddInParameter(comando, "@Documento", DbType.AnsiString, movimientoDinero.Documento);
            baseDatos.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, movimientoDinero.Estado);
            baseDatos.AddInParameter(comando, "@SubTipo", DbType.AnsiStringFixedLength, movimientoDinero.SubTipo);
            baseDatos.AddInParameter(comando, "@IdFactura", DbType.Int32, movimientoDinero.IdFactura);
            return baseDatos.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Deletion is delegated to the stored procedure paEliminarMovimientoDinero with only the
        /// key. Its return value comes from ExecuteNonQuery, and for a stored procedure that count
        /// depends on the procedure itself (for example -1 when it sets NOCOUNT).
        /// </summary>
        public int Eliminar(MovimientoDinero movimientoDinero)
        {
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paEliminarMovimientoDinero");
            baseDatos.AddInParameter(comando, "@IdMovientoDinero", DbType.Int32, movimientoDinero.IdMovientoDinero);
            return baseDatos.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Looks up one movement by IdMovientoDinero through paObtenerMovimientoDinero. Returns
        /// null when no table or no row comes back; if several rows are returned, only the first
        /// one is mapped.
        /// </summary>
        public MovimientoDinero Obtener(MovimientoDinero movimientoDinero)
        {
            DataSet dataSet = null;
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paObtenerMovimientoDinero");
			baseDatos.AddInParameter(comando, "@IdMovientoDinero", DbType.Int32, movimientoDinero.IdMovientoDinero);
			dataSet = baseDatos.ExecuteDataSet(comando);
			// Guards against a missing DataSet, a result with no tables and an empty first table
			// before indexing Rows[0].
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				return new MovimientoDinero(dataSet.Tables[0].Rows[0]);
			}
			else
			{
                return null;
			}
        }

        /// <summary>
        /// Loads every movement in the table with no row limit, newest key first because of the
        /// descending order on IdMovientoDinero. The whole result is buffered in a DataSet before
        /// any entity is built.
        /// </summary>
        public List<MovimientoDinero> ObtenerTodos()
        {
            DataSet dataSet = null;
            List<MovimientoDinero> movimientoDineroLista = new List<MovimientoDinero>();
            string sql = @"select 	IdMovientoDinero,
			                    Login,
			                    IdCaja,
			                    FechaRegistro,
			                    TipoMovimientoDinero,
			                    Monto,
			                    Motivo,
			                    Documento,
			                    Estado,
			                    SubTipo,
			                    IdFactura
	                    from 	MovimientoDinero                        
                        order by IdMovientoDinero desc ";
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetSqlStringCommand(sql);
			dataSet = baseDatos.ExecuteDataSet(comando);
			// With zero rows the loop is skipped and the empty list created above is returned, so
			// callers never receive null.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow row in dataSet.Tables[0].Rows)
				{
					movimientoDineroLista.Add(new MovimientoDinero(row));
				}
			}
			return movimientoDineroLista;
        }
        /// <summary>
        /// Lists the movements linked to one invoice id, newest key first. An id with no movements
        /// yields an empty list, not null.
        /// </summary>
        public List<MovimientoDinero> ObtenerPorFactura(int idfactura)
        {
            DataSet dataSet = null;
            List<MovimientoDinero> movimientoDineroLista = new List<MovimientoDinero>();
            string sql = @"select 	IdMovientoDinero,
			                    Login,
			                    IdCaja,
			                    FechaRegistro,
			                    TipoMovimientoDinero,
			                    Monto,
			                    Motivo,
			                    Documento,
			                    Estado,
			                    SubTipo,
			                    IdFactura
	                    from 	MovimientoDinero
                        where	IdFactura = @IdFactura
                        order by IdMovientoDinero desc ";
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = baseDatos.GetSqlStringCommand(sql);
            // The invoice id is passed as a parameter rather than concatenated into the SQL text.
            baseDatos.AddInParameter(comando, "@IdFactura", DbType.Int32, idfactura);
            dataSet = baseDatos.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    movimientoDineroLista.Add(new MovimientoDinero(row));
                }
            }
            return movimientoDineroLista;
        }
        /// <summary>
        /// Filtered search through paConsultarMovimientoDinero, which receives nine of the entity's
        /// values; SubTipo and IdFactura are not sent. How each value filters is decided inside the
        /// procedure, and all returned rows are mapped in the order the procedure gives.
        /// </summary>
        public List<MovimientoDinero> Consultar(MovimientoDinero movimientoDinero)
        {
			DataSet dataSet = null;
			List<MovimientoDinero> movimientoDineroLista = new List<MovimientoDinero>();
			SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paConsultarMovimientoDinero");
            baseDatos.AddInParameter(comando, "@IdMovientoDinero", DbType.Int32, movimientoDinero.IdMovientoDinero);
            baseDatos.AddInParameter(comando, "@Login", DbType.AnsiString, movimientoDinero.Login);
            baseDatos.AddInParameter(comando, "@IdCaja", DbType.Int32, movimientoDinero.IdCaja);
            baseDatos.AddInParameter(comando, "@FechaRegistro", DbType.DateTime, movimientoDinero.FechaRegistro);
            baseDatos.AddInParameter(comando, "@TipoMovimientoDinero", DbType.AnsiStringFixedLength, movimientoDinero.TipoMovimientoDinero);
            baseDatos.AddInParameter(comando, "@Monto", DbType.Decimal, movimientoDinero.Monto);
            baseDatos.AddInParameter(comando, "@Motivo", DbType.AnsiString, movimientoDinero.Motivo);
            baseDatos.AddInParameter(comando, "@Documento", DbType.AnsiString, movimientoDinero.Documento);
            baseDatos.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, movimientoDinero.Estado);
            dataSet = baseDatos.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    movimientoDineroLista.Add(new MovimientoDinero(row));
                }
            }
            return movimientoDineroLista;
        }
		/// <summary>
		/// Search through paConsultarMovimientoDineroConDetalle with seven values; unlike Consultar
		/// it sends neither FechaRegistro nor Monto. Rows are still mapped with the plain
		/// MovimientoDinero DataRow constructor, so extra detail columns are available only if that
		/// constructor reads them.
		/// </summary>
		public List<MovimientoDinero> ConsultarConDetalle(MovimientoDinero movimientoDinero)
		{
			DataSet dataSet = null;
			List<MovimientoDinero> movimientoDineroLista = new List<MovimientoDinero>();
			SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = baseDatos.GetStoredProcCommand("paConsultarMovimientoDineroConDetalle");
            baseDatos.AddInParameter(comando, "@IdMovientoDinero", DbType.Int32, movimientoDinero.IdMovientoDinero);
            baseDatos.AddInParameter(comando, "@Login", DbType.AnsiString, movimientoDinero.Login);
            baseDatos.AddInParameter(comando, "@IdCaja", DbType.Int32, movimientoDinero.IdCaja);
            baseDatos.AddInParameter(comando, "@TipoMovimientoDinero", DbType.AnsiStringFixedLength, movimientoDinero.TipoMovimientoDinero);
            baseDatos.AddInParameter(comando, "@Motivo", DbType.AnsiString, movimientoDinero.Motivo);
            baseDatos.AddInParameter(comando, "@Documento", DbType.AnsiString, movimientoDinero.Documento);
            baseDatos.AddInParameter(comando, "@Estado", DbType.AnsiStringFixedLength, movimientoDinero.Estado);
			dataSet = baseDatos.ExecuteDataSet(comando);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    movimientoDineroLista.Add(new MovimientoDinero(row));
                }
            }
            // Empty list when the procedure returns no rows.
            return movimientoDineroLista;
        }
    }
}
