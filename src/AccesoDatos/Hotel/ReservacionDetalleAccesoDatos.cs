/*
 * Runs insert, update, select and delete statements against the ReservacionDetalle table, where
 * each row links one reservation to one room with check-in and check-out dates, a tax percentage
 * and a price including tax. Every method builds a fresh SqlDatabase from
 * Utilidades.ObtenerStringConexion() and its own parameterized command, so the methods keep no
 * shared state. Consultar can filter by detail key, by parent reservation, by both or by neither,
 * and maps each row through the entity's DataRow constructor.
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
    public class ReservacionDetalleAccesoDatos
    {
        /// <summary>
        /// Inserts one detail line and returns the rows inserted; the caller supplies
        /// IdReservacionDetalle together with the parent IdReservacion and IdHabitacion.
        /// </summary>
        public int Insertar(Entidades.Hotel.ReservacionDetalle reservacionDetalle)
        {
            // Placeholders follow the same order as the column list, and the two lists must stay
            // aligned when columns change.
            string sql = @"
                                insert into ReservacionDetalle 	
	                                (
		                              IdReservacionDetalle
                                      ,IdReservacion
                                      ,IdHabitacion
                                      ,FechaIngreso
                                      ,FechaSalida
                                      ,Observaciones
                                      ,ImpuestoPorcentaje
                                      ,PrecioConImpuesto
	                                )
	                                values 	
	                                (
                                    @IdReservacionDetalle
                                  ,@IdReservacion
                                  ,@IdHabitacion
                                  ,@FechaIngreso
                                  ,@FechaSalida
                                  ,@Observaciones
                                  ,@ImpuestoPorcentaje
                                  ,@PrecioConImpuesto
	                                )
                                ";
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = db.GetSqlStringCommand(sql);

            db.AddInParameter(dbCommand, "@IdReservacionDetalle", DbType.Int32, reservacionDetalle.IdReservacionDetalle);
            db.AddInParameter(dbCommand, "@IdReservacion", DbType.Int32, reservacionDetalle.IdReservacion);
            db.AddInParameter(dbCommand, "@IdHabitacion", DbType.Int32, reservacionDetalle.IdHabitacion);
            // FechaIngreso and FechaSalida go through unchanged; nothing here checks that the
            // check-in date comes before the check-out date.
            db.AddInParameter(dbCommand, "@FechaIngreso", DbType.DateTime, reservacionDetalle.FechaIngreso);
            db.AddInParameter(dbCommand, "@FechaSalida", DbType.DateTime, reservacionDetalle.FechaSalida);
            db.AddInParameter(dbCommand, "@Observaciones", DbType.String, reservacionDetalle.Observaciones);
            // The tax percentage and the price including tax are both stored exactly as the caller
            // sets them, with no calculation between them in this class.
            db.AddInParameter(dbCommand, "@ImpuestoPorcentaje", DbType.Decimal, reservacionDetalle.ImpuestoPorcentaje);
            db.AddInParameter(dbCommand, "@PrecioConImpuesto", DbType.Decimal, reservacionDetalle.PrecioConImpuesto);
            // Key or foreign-key violations raised by SQL Server surface as exceptions from this
            // call.
            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Rewrites every non-key column of the detail row matching IdReservacionDetalle, so it can
        /// reassign the line to a different reservation or room.
        /// </summary>
        public int Modificar(Entidades.Hotel.ReservacionDetalle reservacionDetalle)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            // Only IdReservacionDetalle picks the row; IdReservacion appears in SET, not in WHERE,
            // so a wrong parent id is written rather than used as a filter.
            string sql = @"update	ReservacionDetalle
	                            set IdReservacion =@IdReservacion
                                  ,IdHabitacion =@IdHabitacion
                                  ,FechaIngreso =@FechaIngreso
                                  ,FechaSalida =@FechaSalida
                                  ,Observaciones =@Observaciones
                                  ,ImpuestoPorcentaje =@ImpuestoPorcentaje
                                  ,PrecioConImpuesto =@PrecioConImpuesto
	                            where	IdReservacionDetalle = @IdReservacionDetalle ";

            DbCommand dbCommand = dataBase.GetSqlStringCommand(sql);

            dataBase.AddInParameter(dbCommand, "@IdReservacionDetalle", DbType.Int32, reservacionDetalle.IdReservacionDetalle);
            dataBase.AddInParameter(dbCommand, "@IdReservacion", DbType.Int32, reservacionDetalle.IdReservacion);
            dataBase.AddInParameter(dbCommand, "@IdHabitacion", DbType.Int32, reservacionDetalle.IdHabitacion);
            dataBase.AddInParameter(dbCommand, "@FechaIngreso", DbType.DateTime, reservacionDetalle.FechaIngreso);
            dataBase.AddInParameter(dbCommand, "@FechaSalida", DbType.DateTime, reservacionDetalle.FechaSalida);
            dataBase.AddInParameter(dbCommand, "@Observaciones", DbType.String, reservacionDetalle.Observaciones);
            dataBase.AddInParameter(dbCommand, "@ImpuestoPorcentaje", DbType.Decimal, reservacionDetalle.ImpuestoPorcentaje);
            dataBase.AddInParameter(dbCommand, "@PrecioConImpuesto", DbType.Decimal, reservacionDetalle.PrecioConImpuesto);

            // Returns 0 when no detail line has that key.
            return dataBase.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Returns detail lines filtered by the entity's IdReservacionDetalle and IdReservacion;
        /// the other fields of the filter entity are not read.
        /// </summary>
        public List<Entidades.Hotel.ReservacionDetalle> Consultar(Entidades.Hotel.ReservacionDetalle reservacionDetalle)
        {
            DataSet dataSet = null;
            List<Entidades.Hotel.ReservacionDetalle> lista = new List<Entidades.Hotel.ReservacionDetalle>();

            string sql = @"SELECT IdReservacionDetalle
                                      ,IdReservacion
                                      ,IdHabitacion
                                      ,FechaIngreso
                                      ,FechaSalida
                                      ,Observaciones
                                      ,ImpuestoPorcentaje
                                      ,PrecioConImpuesto
                                  FROM ReservacionDetalle
	                          WHERE	(@IdReservacionDetalle is null or IdReservacionDetalle = @IdReservacionDetalle)
                                    AND (@IdReservacion is null or IdReservacion = @IdReservacion)
                            ";

            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand datacommand = dataBase.GetSqlStringCommand(sql);
            // Both parameters must always be added, even when one is meant as "no filter", because
            // the SQL text references both placeholders.
            dataBase.AddInParameter(datacommand, "@IdReservacionDetalle", DbType.Int32, reservacionDetalle.IdReservacionDetalle);
            dataBase.AddInParameter(datacommand, "@IdReservacion", DbType.Int32, reservacionDetalle.IdReservacion);

            // All matching rows are loaded into memory at once before mapping.
            dataSet = dataBase.ExecuteDataSet(datacommand);

            // The list stays empty, never null, when the query yields no table or no rows.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // Each row holds exactly the eight selected columns handed to the entity
                    // constructor.
                    lista.Add(new Entidades.Hotel.ReservacionDetalle(row));
                }
            }

            return lista;
        }

        /// <summary>
        /// Deletes one detail line by its own key and returns 1 if it existed or 0 otherwise; other
        /// lines of the same reservation are untouched.
        /// </summary>
        public int Eliminar(int idReservacionDetalle)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            string sql = @"delete 	from ReservacionDetalle
	                            where	IdReservacionDetalle = @IdReservacionDetalle";

            DbCommand dbCommand = dataBase.GetSqlStringCommand(sql);
            dataBase.AddInParameter(dbCommand, "@IdReservacionDetalle", DbType.Int32, idReservacionDetalle);
            // Unlike deleting a reservation, this affects only the single ReservacionDetalle row
            // and does not touch the parent Reservacion.
            return dataBase.ExecuteNonQuery(dbCommand);
        }
    }
}
