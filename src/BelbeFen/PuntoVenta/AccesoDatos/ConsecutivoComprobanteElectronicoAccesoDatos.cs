/*
 * Persists ConsecutivoComprobanteElectronico rows, each identified by the triple IdLocal,
 * IdTerminal and TipoComprobante and carrying a Consecutivo value. Every operation calls a stored
 * procedure through a SqlDatabase created per call from Utilidades.ObtenerStringConexion, except
 * Eliminar, which uses the configured BDConnection. Insertar, Modificar and Consultar send the key
 * plus Consecutivo, while Eliminar and Obtener send only the key. Existe reduces to Obtener
 * returning non-null.
 */
namespace BelbeFen.PuntoVenta.AccesoDatos
{
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Collections.Generic;
	using Comun;
	using BelbeFen.PuntoVenta.Entidades;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

	public class ConsecutivoComprobanteElectronicoAccesoDatos
	{
		#region Methods:

		/// <summary>
		/// Performs a full Obtener by the three key fields, and the Consecutivo in the argument
		/// plays no part.
		/// </summary>
		public bool Existe(ConsecutivoComprobanteElectronico consecutivoComprobanteElectronico)
		{
			return this.Obtener(consecutivoComprobanteElectronico) != null;
		}

		/// <summary>
		/// The key triple and Consecutivo all come from the caller, and nothing is generated here.
		/// The returned int is the affected-row count from ExecuteNonQuery.
		/// </summary>
		public int Insertar(ConsecutivoComprobanteElectronico consecutivoComprobanteElectronico)
		{
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paInsertarConsecutivoComprobanteElectronico");

			database.AddInParameter(dbCommand, "@IdLocal", DbType.Int32, consecutivoComprobanteElectronico.IdLocal);
			database.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, consecutivoComprobanteElectronico.IdTerminal);
			database.AddInParameter(dbCommand, "@TipoComprobante", DbType.Int32, consecutivoComprobanteElectronico.TipoComprobante);
			database.AddInParameter(dbCommand, "@Consecutivo", DbType.Int32, consecutivoComprobanteElectronico.Consecutivo);

			return database.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Sends the same four parameters as Insertar to the update procedure. The caller must
		/// therefore supply the new Consecutivo value itself, because this method does not compute
		/// it.
		/// </summary>
		public int Modificar(ConsecutivoComprobanteElectronico consecutivoComprobanteElectronico)
		{
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paModificarConsecutivoComprobanteElectronico");

			database.AddInParameter(dbCommand, "@IdLocal", DbType.Int32, consecutivoComprobanteElectronico.IdLocal);
			database.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, consecutivoComprobanteElectronico.IdTerminal);
			database.AddInParameter(dbCommand, "@TipoComprobante", DbType.Int32, consecutivoComprobanteElectronico.TipoComprobante);
			database.AddInParameter(dbCommand, "@Consecutivo", DbType.Int32, consecutivoComprobanteElectronico.Consecutivo);

			return database.ExecuteNonQuery(dbCommand);
		}

		public int Eliminar(ConsecutivoComprobanteElectronico consecutivoComprobanteElectronico)
		{
			// Identifies the row by the key triple only. It connects through the configured
			// BDConnection rather than Utilidades.ObtenerStringConexion.
			Database database = DatabaseFactory.CreateDatabase("BDConnection");
			DbCommand dbCommand = database.GetStoredProcCommand("paEliminarConsecutivoComprobanteElectronico");

			database.AddInParameter(dbCommand, "@IdLocal", DbType.Int32, consecutivoComprobanteElectronico.IdLocal);
			database.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, consecutivoComprobanteElectronico.IdTerminal);
			database.AddInParameter(dbCommand, "@TipoComprobante", DbType.Int32, consecutivoComprobanteElectronico.TipoComprobante);

			return database.ExecuteNonQuery(dbCommand);

		}

		/// <summary>
		/// Returns the first row of the first result table mapped to an entity, or null when the
		/// procedure yields no table or no rows. For example, IdLocal 1, IdTerminal 2 and
		/// TipoComprobante 3 with no stored row gives null.
		/// </summary>
		public ConsecutivoComprobanteElectronico Obtener(ConsecutivoComprobanteElectronico consecutivoComprobanteElectronico)
		{
			DataSet DS = null;

			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paObtenerConsecutivoComprobanteElectronico");

			database.AddInParameter(dbCommand, "@IdLocal", DbType.Int32, consecutivoComprobanteElectronico.IdLocal);
			database.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, consecutivoComprobanteElectronico.IdTerminal);
			database.AddInParameter(dbCommand, "@TipoComprobante", DbType.Int32, consecutivoComprobanteElectronico.TipoComprobante);

			DS = database.ExecuteDataSet(dbCommand);

			ConsecutivoComprobanteElectronico _ConsecutivoComprobanteElectronico;
			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				_ConsecutivoComprobanteElectronico = new ConsecutivoComprobanteElectronico(DS.Tables[0].Rows[0]);
			}
			else
			{
				_ConsecutivoComprobanteElectronico = null;
			}

			return _ConsecutivoComprobanteElectronico;
		}

		public List<ConsecutivoComprobanteElectronico> ObtenerTodos()
		{
			DataSet DS = null;

			List<ConsecutivoComprobanteElectronico> lista = new List<ConsecutivoComprobanteElectronico>();
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paObtenerTodosConsecutivoComprobanteElectronico");

			DS = database.ExecuteDataSet(dbCommand);

			// An empty result leaves the list empty rather than null.
			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dr in DS.Tables[0].Rows)
				{
					lista.Add(new ConsecutivoComprobanteElectronico(dr));
				}
			}

			return lista;
		}

		public List<ConsecutivoComprobanteElectronico> Consultar(ConsecutivoComprobanteElectronico consecutivoComprobanteElectronico)
		{
			DataSet DS = null;

			List<ConsecutivoComprobanteElectronico> lista = new List<ConsecutivoComprobanteElectronico>();
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paConsultarConsecutivoComprobanteElectronico");
			// Unlike Obtener, this also passes Consecutivo, and it maps every returned row instead
			// of only the first.
			database.AddInParameter(dbCommand, "@IdLocal", DbType.Int32, consecutivoComprobanteElectronico.IdLocal);
			database.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, consecutivoComprobanteElectronico.IdTerminal);
			database.AddInParameter(dbCommand, "@TipoComprobante", DbType.Int32, consecutivoComprobanteElectronico.TipoComprobante);
			database.AddInParameter(dbCommand, "@Consecutivo", DbType.Int32, consecutivoComprobanteElectronico.Consecutivo);

			DS = database.ExecuteDataSet(dbCommand);

			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dr in DS.Tables[0].Rows)
				{
					lista.Add(new ConsecutivoComprobanteElectronico(dr));
				}
			}

			return lista;
		}

		#endregion
	}
}
