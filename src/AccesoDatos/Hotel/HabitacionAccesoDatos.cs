/*
 * Runs insert, update, filtered select and delete statements against the Habitacion table for
 * Entidades.Hotel.Habitacion objects through Enterprise Library's SqlDatabase. Every method builds
 * its own SqlDatabase from Utilidades.ObtenerStringConexion() and its own parameterized command,
 * so the methods share no state and can be called in any order. Writes return the affected-row
 * count from ExecuteNonQuery. Consultar maps each returned DataRow into a new entity through that
 * entity's DataRow constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Comun;

namespace AccesoDatos.Hotel
{
    public class HabitacionAccesoDatos
    {
        /// <summary>
        /// Inserts one room row built from the entity and returns the number of rows inserted,
        /// normally 1; the key column is filled from habitacion.IdHabitacion, so the statement does
        /// not generate the key itself.
        /// </summary>
        public int Insertar(Entidades.Hotel.Habitacion habitacion)
        {
            // The column list and the values list pair up by position, so a column added to one
            // list must be added at the same place in the other.
            string sql = @"
                                insert into Habitacion 	
	                                (
		                               IdHabitacion
                                      ,Nombre
                                      ,Tipo
                                      ,Estado
                                      ,Descripcion
                                      ,Observaciones
                                      ,ImpuestoPorcentaje
                                      ,PrecioConImpuesto
	                                )
	                                values 	
	                                (
		                               @IdHabitacion
                                      ,@Nombre
                                      ,@Tipo
                                      ,@Estado
                                      ,@Descripcion
                                      ,@Observaciones
                                      ,@ImpuestoPorcentaje
                                      ,@PrecioConImpuesto
	                                )
                                ";

            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = db.GetSqlStringCommand(sql);

            // Parameter names must match the @ placeholders in the SQL text exactly; a misspelled
            // or missing one makes SQL Server reject the statement when it runs.
            db.AddInParameter(dbCommand, "@IdHabitacion", DbType.Int32, habitacion.IdHabitacion);
            db.AddInParameter(dbCommand, "@Nombre", DbType.String, habitacion.Nombre);
            db.AddInParameter(dbCommand, "@Tipo", DbType.String, habitacion.Tipo);
            // Estado is sent as DbType.Boolean here, unlike the string Estado used for
            // reservations.
            db.AddInParameter(dbCommand, "@Estado", DbType.Boolean, habitacion.Estado);
            db.AddInParameter(dbCommand, "@Descripcion", DbType.String, habitacion.Descripcion);
            db.AddInParameter(dbCommand, "@Observaciones", DbType.String, habitacion.Observaciones);
            db.AddInParameter(dbCommand, "@ImpuestoPorcentaje", DbType.Decimal, habitacion.ImpuestoPorcentaje);
            db.AddInParameter(dbCommand, "@PrecioConImpuesto", DbType.Decimal, habitacion.PrecioConImpuesto);
            // A key or constraint violation is reported by SQL Server as an error, which surfaces
            // as an exception from this call rather than as a return value of 0.
            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Overwrites every non-key column of the row whose IdHabitacion matches the entity, so any
        /// field left empty on the entity replaces the stored value; the key itself is never
        /// changed.
        /// </summary>
        public int Modificar(Entidades.Hotel.Habitacion habitacion)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            // Only the WHERE clause uses @IdHabitacion; for example an entity with IdHabitacion 5
            // rewrites room 5 alone.
            string sql = @"update	Habitacion
	                            set   Nombre =@Nombre
                                      ,Tipo =@Tipo
                                      ,Estado =@Estado
                                      ,Descripcion =@Descripcion
                                      ,Observaciones =@Observaciones
                                      ,ImpuestoPorcentaje =@ImpuestoPorcentaje
                                      ,PrecioConImpuesto =@PrecioConImpuesto
	                            where	IdHabitacion =@IdHabitacion ";

            DbCommand dbCommand = dataBase.GetSqlStringCommand(sql);

            dataBase.AddInParameter(dbCommand, "@IdHabitacion", DbType.Int32, habitacion.IdHabitacion);
            dataBase.AddInParameter(dbCommand, "@Nombre", DbType.String, habitacion.Nombre);
            dataBase.AddInParameter(dbCommand, "@Tipo", DbType.String, habitacion.Tipo);
            dataBase.AddInParameter(dbCommand, "@Estado", DbType.Boolean, habitacion.Estado);
            dataBase.AddInParameter(dbCommand, "@Descripcion", DbType.String, habitacion.Descripcion);
            dataBase.AddInParameter(dbCommand, "@Observaciones", DbType.String, habitacion.Observaciones);
            dataBase.AddInParameter(dbCommand, "@ImpuestoPorcentaje", DbType.Decimal, habitacion.ImpuestoPorcentaje);
            dataBase.AddInParameter(dbCommand, "@PrecioConImpuesto", DbType.Decimal, habitacion.PrecioConImpuesto);

            // Returns the number of rows updated, which is 0 when no room has that key, so callers
            // must check the count to tell "not found" from success.
            return dataBase.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Returns the rooms matching the filter entity; only its IdHabitacion is read, and the
        /// other fields are ignored.
        /// </summary>
        public List<Entidades.Hotel.Habitacion> Consultar(Entidades.Hotel.Habitacion habitacion)
        {
            DataSet dataSet = null;
            List<Entidades.Hotel.Habitacion> lista = new List<Entidades.Hotel.Habitacion>();

            // When @IdHabitacion arrives as NULL the first test is true for every row and the
            // whole table comes back; with a value such as 5 only room 5 matches.
            string sql = @"SELECT  IdHabitacion
                                      ,Nombre
                                      ,Tipo
                                      ,Estado
                                      ,Descripcion
                                      ,Observaciones
                                      ,ImpuestoPorcentaje
                                      ,PrecioConImpuesto
                              FROM Habitacion 
	                          WHERE	(@IdHabitacion is null or IdHabitacion = @IdHabitacion)
                            ";

            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand datacommand = dataBase.GetSqlStringCommand(sql);
            dataBase.AddInParameter(datacommand, "@IdHabitacion", DbType.Int32, habitacion.IdHabitacion);

            // ExecuteDataSet loads the full result into memory before any mapping happens.
            dataSet = dataBase.ExecuteDataSet(datacommand);

            // Guards against a missing table or zero rows, so the caller gets an empty list
            // instead of an exception.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // Each row carries exactly the eight selected columns, and these are what the
                    // entity constructor receives.
                    lista.Add(new Entidades.Hotel.Habitacion(row));
                }
            }

            // The list is created before the query runs, so it is never null; it is empty when
            // nothing matches.
            return lista;
        }

        /// <summary>
        /// Deletes the room with the given key and returns the rows removed: 1 if it existed, 0 if
        /// it did not.
        /// </summary>
        public int Eliminar(int idHabitacion)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            string sql = @"delete 	from Habitacion
	                            where	IdHabitacion = @IdHabitacion";

            DbCommand dbCommand = dataBase.GetSqlStringCommand(sql);
            dataBase.AddInParameter(dbCommand, "@IdHabitacion", DbType.Int32, idHabitacion);
            // If other tables' rows still reference this room under a foreign key, SQL Server
            // refuses the delete and this call throws.
            return dataBase.ExecuteNonQuery(dbCommand);
        }
    }
}
