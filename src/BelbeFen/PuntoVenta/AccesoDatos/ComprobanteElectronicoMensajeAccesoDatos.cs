/*
 * Reads and writes rows of the ComprobanteElectronicoMensaje table over SQL Server through
 * Enterprise Library. Each row holds a state and a response XML for one IdComprobanteElectronico.
 * Updates, deletes and key lookups call stored procedures, while Insertar, ConsultarConDetalle and
 * ObtenerPorComprobanteElectronico send inline parameterized SQL. Every method builds its own
 * database object per call, so calls share no state, and each DataRow read is turned into an
 * entity by the entity's DataRow constructor. Single-row reads return null when nothing matches,
 * list reads return an empty list, and Existe is just Obtener compared with null.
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

	public class ComprobanteElectronicoMensajeAccesoDatos
	{
		#region Methods:

		/// <summary>
		/// Costs one full Obtener round trip, and only IdComprobanteElectronicoMensaje from the
		/// argument takes part in the lookup.
		/// </summary>
		public bool Existe(ComprobanteElectronicoMensaje comprobanteElectronicoMensaje)
		{
			return this.Obtener(comprobanteElectronicoMensaje) != null;
		}

		public int Insertar(ComprobanteElectronicoMensaje comprobanteElectronicoMensaje)
		{
			// The key IdComprobanteElectronicoMensaje is written explicitly, so the caller must
			// set it before calling. The returned int is the affected-row count from
			// ExecuteNonQuery.
			string comando = @"insert into ComprobanteElectronicoMensaje 	
	                        (
		                        IdComprobanteElectronicoMensaje,
		                        IdComprobanteElectronico,
		                        FechaRegistro,
		                        FechaMensaje,
		                        Estado,
		                        RespuestaXML
		                        --,RespuestaXMLBase64
	                        )
	                        values 	
	                        (
		                        @IdComprobanteElectronicoMensaje,
		                        @IdComprobanteElectronico,
		                        @FechaRegistro,
		                        @FechaMensaje,
		                        @Estado,
		                        @RespuestaXML 
                                --,COMPRESS(CONVERT(VARBINARY(MAX), @RespuestaXMLBase64))
	                        ) ";
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetSqlStringCommand(comando);

			database.AddInParameter(dbCommand, "@IdComprobanteElectronicoMensaje", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje);
			database.AddInParameter(dbCommand, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronico);
			database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, comprobanteElectronicoMensaje.FechaRegistro);
			database.AddInParameter(dbCommand, "@FechaMensaje", DbType.DateTime, comprobanteElectronicoMensaje.FechaMensaje);
			// Estado and RespuestaXML are sent as AnsiString, which is a non-Unicode varchar
			// parameter.
			database.AddInParameter(dbCommand, "@Estado", DbType.AnsiString, comprobanteElectronicoMensaje.Estado);
			database.AddInParameter(dbCommand, "@RespuestaXML", DbType.AnsiString, comprobanteElectronicoMensaje.RespuestaXML);
			database.AddInParameter(dbCommand, "@RespuestaXMLBase64", DbType.String, comprobanteElectronicoMensaje.RespuestaXMLBase64);
			

			return database.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Sends the same fields as Insertar to the update procedure, except RespuestaXMLBase64,
		/// and returns the affected-row count.
		/// </summary>
		public int Modificar(ComprobanteElectronicoMensaje comprobanteElectronicoMensaje)
		{
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paModificarComprobanteElectronicoMensaje");

			database.AddInParameter(dbCommand, "@IdComprobanteElectronicoMensaje", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje);
			database.AddInParameter(dbCommand, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronico);
			database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, comprobanteElectronicoMensaje.FechaRegistro);
			database.AddInParameter(dbCommand, "@FechaMensaje", DbType.DateTime, comprobanteElectronicoMensaje.FechaMensaje);
			database.AddInParameter(dbCommand, "@Estado", DbType.AnsiString, comprobanteElectronicoMensaje.Estado);
			database.AddInParameter(dbCommand, "@RespuestaXML", DbType.AnsiString, comprobanteElectronicoMensaje.RespuestaXML);

			return database.ExecuteNonQuery(dbCommand);
		}

		public int Eliminar(ComprobanteElectronicoMensaje comprobanteElectronicoMensaje)
		{
			// Unlike most methods here, this opens the connection named BDConnection in
			// configuration rather than the string from Utilidades.ObtenerStringConexion. The two
			// settings have to agree for Eliminar to reach the rows the other methods write.
			Database database = DatabaseFactory.CreateDatabase("BDConnection");
			DbCommand dbCommand = database.GetStoredProcCommand("paEliminarComprobanteElectronicoMensaje");

			database.AddInParameter(dbCommand, "@IdComprobanteElectronicoMensaje", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje);

			return database.ExecuteNonQuery(dbCommand);

		}

		/// <summary>
		/// Looks up by IdComprobanteElectronicoMensaje alone. If the procedure returns several
		/// rows, only the first row of the first table is mapped, and null means no match.
		/// </summary>
		public ComprobanteElectronicoMensaje Obtener(ComprobanteElectronicoMensaje comprobanteElectronicoMensaje)
		{
			DataSet DS = null;

			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paObtenerComprobanteElectronicoMensaje");

			database.AddInParameter(dbCommand, "@IdComprobanteElectronicoMensaje", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje);

			DS = database.ExecuteDataSet(dbCommand);

			ComprobanteElectronicoMensaje _ComprobanteElectronicoMensaje;
			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				_ComprobanteElectronicoMensaje = new ComprobanteElectronicoMensaje(DS.Tables[0].Rows[0]);
			}
			else
			{
				_ComprobanteElectronicoMensaje = null;
			}

			return _ComprobanteElectronicoMensaje;
		}

		public List<ComprobanteElectronicoMensaje> ObtenerTodos()
		{
			DataSet DS = null;

			List<ComprobanteElectronicoMensaje> lista = new List<ComprobanteElectronicoMensaje>();
			// This also uses the configured BDConnection rather than
			// Utilidades.ObtenerStringConexion.
			Database database = DatabaseFactory.CreateDatabase("BDConnection");
			DbCommand dbCommand = database.GetStoredProcCommand("paObtenerTodosComprobanteElectronicoMensaje");

			DS = database.ExecuteDataSet(dbCommand);

			// The guard leaves the list empty, never null, when the DataSet has no table or no
			// rows.
			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dr in DS.Tables[0].Rows)
				{
					lista.Add(new ComprobanteElectronicoMensaje(dr));
				}
			}

			return lista;
		}

		public List<ComprobanteElectronicoMensaje> Consultar(ComprobanteElectronicoMensaje comprobanteElectronicoMensaje)
		{
			DataSet DS = null;

			List<ComprobanteElectronicoMensaje> lista = new List<ComprobanteElectronicoMensaje>();
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetStoredProcCommand("paConsultarComprobanteElectronicoMensaje");
			// All six entity fields are handed to the query procedure as filter parameters. Every
			// returned row becomes one list element.
			database.AddInParameter(dbCommand, "@IdComprobanteElectronicoMensaje", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje);
			database.AddInParameter(dbCommand, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronico);
			database.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, comprobanteElectronicoMensaje.FechaRegistro);
			database.AddInParameter(dbCommand, "@FechaMensaje", DbType.DateTime, comprobanteElectronicoMensaje.FechaMensaje);
			database.AddInParameter(dbCommand, "@Estado", DbType.AnsiString, comprobanteElectronicoMensaje.Estado);
			database.AddInParameter(dbCommand, "@RespuestaXML", DbType.AnsiString, comprobanteElectronicoMensaje.RespuestaXML);

			DS = database.ExecuteDataSet(dbCommand);

			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dr in DS.Tables[0].Rows)
				{
					lista.Add(new ComprobanteElectronicoMensaje(dr));
				}
			}

			return lista;
		}

		public List<ComprobanteElectronicoMensaje> ConsultarConDetalle(ComprobanteElectronicoMensaje comprobanteElectronicoMensaje)
		{
			DataSet DS = null;

			// TOP(1) with descending id means the list holds at most one element, the newest
			// matching message. A filter whose parameter is SQL NULL is skipped, and Estado is
			// compared with LIKE, so % and _ in it act as wildcards. For example, with both ids
			// NULL and Estado 'rech%', the query returns the latest message whose state starts
			// with rech.
			string comando = @"select top(1)	IdComprobanteElectronicoMensaje,
			IdComprobanteElectronico,
			FechaRegistro,
			FechaMensaje,
			Estado,
            RespuestaXML
			--left(RespuestaXML, 2000) as RespuestaXML
	from	ComprobanteElectronicoMensaje
	where	(@IdComprobanteElectronicoMensaje is null or IdComprobanteElectronicoMensaje = @IdComprobanteElectronicoMensaje)
	and		(@IdComprobanteElectronico is null or IdComprobanteElectronico = @IdComprobanteElectronico)
	and		(@Estado is null or Estado like @Estado)
	order by IdComprobanteElectronicoMensaje desc";

			List<ComprobanteElectronicoMensaje> lista = new List<ComprobanteElectronicoMensaje>();
			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetSqlStringCommand(comando);
			database.AddInParameter(dbCommand, "@IdComprobanteElectronicoMensaje", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje);
			database.AddInParameter(dbCommand, "@IdComprobanteElectronico", DbType.Int32, comprobanteElectronicoMensaje.IdComprobanteElectronico);
			// Only the two ids and Estado are bound, which matches the three parameters the SQL
			// text uses.
			database.AddInParameter(dbCommand, "@Estado", DbType.AnsiString, comprobanteElectronicoMensaje.Estado);


			DS = database.ExecuteDataSet(dbCommand);

			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow dr in DS.Tables[0].Rows)
				{
					lista.Add(new ComprobanteElectronicoMensaje(dr));
				}
			}

			return lista;
		}

		public ComprobanteElectronicoMensaje ObtenerPorComprobanteElectronico(int idComprobanteElectronicoMensaje)
		{
			DataSet DS = null;

			// When an invoice has several messages with a response, the newest one comes back.
			string comando =
					@"SELECT TOP (1) IdComprobanteElectronicoMensaje
                                              ,IdComprobanteElectronico
                                              ,FechaRegistro
                                              ,FechaMensaje
                                              ,Estado
                                              ,RespuestaXML
                                          FROM ComprobanteElectronicoMensaje
                                          where IdComprobanteElectronico = @IdComprobanteElectronico
                                          and RespuestaXML is not null
                                          order by IdComprobanteElectronicoMensaje desc";

			SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
			DbCommand dbCommand = database.GetSqlStringCommand(comando);

			// The argument is bound to @IdComprobanteElectronico, so it is matched against the
			// IdComprobanteElectronico column and not against the message id.
			database.AddInParameter(dbCommand, "@IdComprobanteElectronico", DbType.Int32, idComprobanteElectronicoMensaje);

			DS = database.ExecuteDataSet(dbCommand);

			ComprobanteElectronicoMensaje _ComprobanteElectronicoMensaje;
			// The query excludes messages whose RespuestaXML is null. So null here can also mean
			// the IdComprobanteElectronico has messages but none with a response yet.
			if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
			{
				_ComprobanteElectronicoMensaje = new ComprobanteElectronicoMensaje(DS.Tables[0].Rows[0]);
			}
			else
			{
				_ComprobanteElectronicoMensaje = null;
			}

			return _ComprobanteElectronicoMensaje;
		}

		#endregion
	}
}
