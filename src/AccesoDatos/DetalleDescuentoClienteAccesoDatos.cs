/*
 * Reads and writes DetalleDescuentoCliente rows in a SQL Server table through Enterprise Library's
 * SqlDatabase, mapping each row to the DetalleDescuentoCliente entity. Each method builds its own
 * SqlDatabase from the connection string returned by Utilidades.ObtenerStringConexion and runs one
 * parameterized text command. Insertar, Modificar and Eliminar run a non-query and return the
 * affected row count. Obtener, ObtenerTodos and ConsultarDetalle load a DataSet and pass each row
 * to the entity's DataRow constructor. Existe is built on Obtener, and no state is kept between
 * calls, so methods can be called in any order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Comun;
using Entidades;


namespace AccesoDatos
{
	/// <summary>
	/// The class has no fields, so instances hold nothing and any instance can serve any call.
	/// </summary>
	public class DetalleDescuentoClienteAccesoDatos
	{
			/// <summary>
			/// Determina si existe un registro en la base de datos.
			/// </summary>
			/// <param name="detalleDescuentoCliente">Datos de la entidad (DetalleDescuentoCliente) que seran consultados.</param>
			public bool Existe(DetalleDescuentoCliente detalleDescuentoCliente)
			{
			// Only IdDetalleDescuentoCliente is read, through Obtener, so a row with the same id
			// counts as existing even when every other value differs.
			return (this.Obtener(detalleDescuentoCliente) != null);
			}


				/// <summary>
				/// Crea un registro en la tabla.
				/// </summary>
				public int Insertar(DetalleDescuentoCliente detalleDescuentoCliente)
				{
				// The key column is in the insert list, so the caller must set
				// IdDetalleDescuentoCliente before calling; this statement does not generate it,
				// and a repeated id reaches the database as given.
				string SQLStatement =
								"insert into DetalleDescuentoCliente " +
								"(" +
									"IdDetalleDescuentoCliente," +
									"DescuentoPorcentaje," +
									"IdCliente," +
									"Descripcion," +
									"PorDefecto," +
									"SubtotalMinimo," +
									"SubtotalMaximo," +
									"TipoDescuento" +
								")" +
								"values " +
								"(" +
									"@IdDetalleDescuentoCliente," +
									"@DescuentoPorcentaje," +
									"@IdCliente," +
									"@Descripcion," +
									"@PorDefecto," +
									"@SubtotalMinimo," +
									"@SubtotalMaximo," +
									"@TipoDescuento" +
								")";

				SqlDatabase DataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
				DbCommand DBC = DataBase.GetSqlStringCommand(SQLStatement);
				DataBase.AddInParameter(DBC, "@IdDetalleDescuentoCliente", DbType.Int32, detalleDescuentoCliente.IdDetalleDescuentoCliente);
				DataBase.AddInParameter(DBC, "@DescuentoPorcentaje", DbType.Decimal, detalleDescuentoCliente.DescuentoPorcentaje);
				DataBase.AddInParameter(DBC, "@IdCliente", DbType.Int32, detalleDescuentoCliente.IdCliente);
				// Descripcion is sent as AnsiString, which is non-Unicode, while TipoDescuento
				// below is sent as String, which is Unicode.
				DataBase.AddInParameter(DBC, "@Descripcion", DbType.AnsiString, detalleDescuentoCliente.Descripcion);
				DataBase.AddInParameter(DBC, "@PorDefecto", DbType.Boolean, detalleDescuentoCliente.PorDefecto);
				DataBase.AddInParameter(DBC, "@SubtotalMinimo", DbType.Decimal, detalleDescuentoCliente.SubtotalMinimo);
				DataBase.AddInParameter(DBC, "@SubtotalMaximo", DbType.Decimal, detalleDescuentoCliente.SubtotalMaximo);
				DataBase.AddInParameter(DBC, "@TipoDescuento", DbType.String, detalleDescuentoCliente.TipoDescuento);
					// ExecuteNonQuery returns the rows affected, which is 1 for a single-row
					// insert.
					return DataBase.ExecuteNonQuery(DBC);
				}


				/// <summary>
				/// Actualiza un registro en la tabla.
				/// </summary>
				public int Modificar(DetalleDescuentoCliente detalleDescuentoCliente)
				{
					// Every non-key column is overwritten from the entity, so fields the caller
					// leaves unset are written as they stand; the row is found by
					// IdDetalleDescuentoCliente alone.
					string SQLStatement =
								"update	DetalleDescuentoCliente " +
								"	set " +
								"			DescuentoPorcentaje = @DescuentoPorcentaje," +
								"			IdCliente = @IdCliente," +
								"			Descripcion = @Descripcion," +
								"			PorDefecto = @PorDefecto," +
								"			SubtotalMinimo = @SubtotalMinimo," +
								"			SubtotalMaximo = @SubtotalMaximo," +
								"			TipoDescuento = @TipoDescuento" +
								"	where	IdDetalleDescuentoCliente = @IdDetalleDescuentoCliente ";

					SqlDatabase DataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
					DbCommand DBC = DataBase.GetSqlStringCommand(SQLStatement);
					DataBase.AddInParameter(DBC, "@IdDetalleDescuentoCliente", DbType.Int32, detalleDescuentoCliente.IdDetalleDescuentoCliente);
					DataBase.AddInParameter(DBC, "@DescuentoPorcentaje", DbType.Decimal, detalleDescuentoCliente.DescuentoPorcentaje);
					DataBase.AddInParameter(DBC, "@IdCliente", DbType.Int32, detalleDescuentoCliente.IdCliente);
					DataBase.AddInParameter(DBC, "@Descripcion", DbType.AnsiString, detalleDescuentoCliente.Descripcion);
					DataBase.AddInParameter(DBC, "@PorDefecto", DbType.Boolean, detalleDescuentoCliente.PorDefecto);
					DataBase.AddInParameter(DBC, "@SubtotalMinimo", DbType.Decimal, detalleDescuentoCliente.SubtotalMinimo);
					DataBase.AddInParameter(DBC, "@SubtotalMaximo", DbType.Decimal, detalleDescuentoCliente.SubtotalMaximo);
					DataBase.AddInParameter(DBC, "@TipoDescuento", DbType.String, detalleDescuentoCliente.TipoDescuento);
					// Returns 0 when no row has the given id, so a caller can tell an update that
					// matched nothing from one that did.
					return DataBase.ExecuteNonQuery(DBC);
				}


				/// <summary>
				/// Elimina un registro de la tabla.
				/// </summary>
				public int Eliminar(DetalleDescuentoCliente detalleDescuentoCliente)
				{
					// Only the id of the argument is used; deleting an id that is not present
					// returns 0 rather than failing.
					string SQLStatement =
								"delete from	DetalleDescuentoCliente	" +
	                    		"	where	IdDetalleDescuentoCliente = @IdDetalleDescuentoCliente ";

					SqlDatabase DataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
					DbCommand DBC = DataBase.GetSqlStringCommand(SQLStatement);
					DataBase.AddInParameter(DBC, "@IdDetalleDescuentoCliente", DbType.Int32, detalleDescuentoCliente.IdDetalleDescuentoCliente);
					return DataBase.ExecuteNonQuery(DBC);
				}



				/// <summary>
				/// Consulta un registro en la tabla.
				/// </summary>
				public DetalleDescuentoCliente Obtener(DetalleDescuentoCliente detalleDescuentoCliente)
				{
					DataSet DS = null;
				
					string SQLStatement =
								"select	 IdDetalleDescuentoCliente," +
								"			DescuentoPorcentaje," +
								"			IdCliente," +
								"			Descripcion," +
								"			PorDefecto," +
								"			SubtotalMinimo," +
								"			SubtotalMaximo," +
								"			TipoDescuento" +
	                        	"	from	DetalleDescuentoCliente" +
	                        	"	where	IdDetalleDescuentoCliente = @IdDetalleDescuentoCliente";

				SqlDatabase DataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
					DetalleDescuentoCliente entidad;
					DbCommand DBC = DataBase.GetSqlStringCommand(SQLStatement);
					DataBase.AddInParameter(DBC, "@IdDetalleDescuentoCliente", DbType.Int32, detalleDescuentoCliente.IdDetalleDescuentoCliente);

					// The query filters on the key, so at most the rows sharing that id come back.
					DS = DataBase.ExecuteDataSet(DBC);

					// An empty result leads to null instead of an exception, which is the value
					// Existe tests against.
					if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
					{
						// Only the first row is mapped; if several rows shared the id, the others
						// would be ignored.
						entidad = new DetalleDescuentoCliente(DS.Tables[0].Rows[0]);
					}
					else
					{
						entidad = null;
					}

					return entidad;
				}



				/// <summary>
			    /// Consulta todos los registros de la tabla.
				/// </summary>
				public List<DetalleDescuentoCliente> ObtenerTodos()
				{
					DataSet DS = null;
					string SQLStatement =
					    	"	select 	IdDetalleDescuentoCliente," +
								"			DescuentoPorcentaje," +
								"			IdCliente," +
								"			Descripcion," +
								"			PorDefecto," +
								"			SubtotalMinimo," +
								"			SubtotalMaximo," +
								"			TipoDescuento           " +
                            "	from 	DetalleDescuentoCliente";


					// The list is created before the query, so a table with no rows gives an empty
					// list, never null.
					List<DetalleDescuentoCliente> lista = new List<DetalleDescuentoCliente>();

                    SqlDatabase DataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
					DbCommand DBC = DataBase.GetSqlStringCommand(SQLStatement);

					DS = DataBase.ExecuteDataSet(DBC);

					if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
					{
						// Rows are added in the order the DataSet returns them; the select has no
						// order by, so that order is whatever the server supplies.
						foreach (DataRow item in DS.Tables[0].Rows)
						{
							lista.Add(new DetalleDescuentoCliente(item));
						}
					}
					return lista;
				}


				/// <summary>
				/// Consulta los registros de la tabla DetalleDescuentoCliente que cumplen los filtros indicados.
				/// </summary>
				public List<DetalleDescuentoCliente> ConsultarDetalle(int? idDetalleDescuentoCliente, int? idCliente, string tipoDescuento)
				{
					DataSet DS = null;

					// Each filter is optional: when a parameter arrives as NULL, its "is null"
					// test is true and that condition matches every row. For example, passing
					// null, 5 and null returns every row for IdCliente 5, while passing all three
					// as null returns the whole table, as ObtenerTodos does.
					string SQLStatement =
						@" select 	IdDetalleDescuentoCliente,
								DescuentoPorcentaje,
								IdCliente,
								Descripcion,
								PorDefecto,
								SubtotalMinimo,
								SubtotalMaximo,
								TipoDescuento 
	from 	DetalleDescuentoCliente
where ( @IdDetalleDescuentoCliente is null or IdDetalleDescuentoCliente = @IdDetalleDescuentoCliente)
and   ( @IdCliente is null or IdCliente = @IdCliente)
and   ( @TipoDescuento is null or TipoDescuento = @TipoDescuento) ";


					List<DetalleDescuentoCliente> lista = new List<DetalleDescuentoCliente>();

					SqlDatabase DataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
					DbCommand DBC = DataBase.GetSqlStringCommand(SQLStatement);
					// The nullable argument is passed as it is, so a missing id reaches the SQL as
					// a parameter without a value for the filter above.
					DataBase.AddInParameter(DBC, "@IdDetalleDescuentoCliente", DbType.Int32, idDetalleDescuentoCliente);
					DataBase.AddInParameter(DBC, "@IdCliente", DbType.String, idCliente);
					// TipoDescuento is matched by exact equality, so it narrows the result only to
					// rows holding that same text.
					DataBase.AddInParameter(DBC, "@TipoDescuento", DbType.String, tipoDescuento);

					DS = DataBase.ExecuteDataSet(DBC);

					if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
						{
						foreach (DataRow item in DS.Tables[0].Rows)
						{
							lista.Add(new DetalleDescuentoCliente(item));
						}
					}
					// When no row passes the filters, the list comes back empty rather than null.
					return lista;
				}
	}
}
