/*
 * Runs insert, update, select and delete statements against the Reservacion table for
 * Entidades.Hotel.Reservacion objects through Enterprise Library's SqlDatabase. Each method opens
 * its own SqlDatabase from Utilidades.ObtenerStringConexion(), so no state carries over between
 * calls. The select joins Cliente so that each returned reservation also carries the client's name
 * and identification, and it maps every row through the entity's DataRow constructor.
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
    public class ReservacionAccesoDatos
    {
        /// <summary>
        /// Inserts one reservation and returns the rows inserted; the caller supplies
        /// IdReservacion, IdCliente and IdFactura, and the SQL does not generate any of them.
        /// </summary>
        public int Insertar(Entidades.Hotel.Reservacion reservacion)
        {
            string sql = @"
                                insert into Reservacion 	
	                                (
		                               IdReservacion
                                      ,IdCliente
                                      ,FechaReservacion
                                      ,Estado
                                      ,Observaciones
                                      ,IdFactura
	                                )
	                                values 	
	                                (

		                                @IdReservacion
                                      ,@IdCliente
                                      ,@FechaReservacion
                                      ,@Estado
                                      ,@Observaciones
                                      ,@IdFactura
	                                )
                                ";
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = db.GetSqlStringCommand(sql);

            db.AddInParameter(dbCommand, "@IdReservacion", DbType.Int32, reservacion.IdReservacion);
            db.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, reservacion.IdCliente);
            db.AddInParameter(dbCommand, "@FechaReservacion", DbType.DateTime, reservacion.FechaReservacion);
            // Estado is a string for reservations, unlike the Boolean Estado used for rooms.
            db.AddInParameter(dbCommand, "@Estado", DbType.String, reservacion.Estado);
            db.AddInParameter(dbCommand, "@Observaciones", DbType.String, reservacion.Observaciones);
            db.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, reservacion.IdFactura);

            // A duplicate key or a constraint failure on IdCliente or IdFactura comes back from
            // SQL Server as an error and is thrown from here.
            return db.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Replaces every non-key column of the reservation matching IdReservacion with the
        /// entity's values, including IdCliente and IdFactura, so the reservation can be moved to
        /// another client.
        /// </summary>
        public int Modificar(Entidades.Hotel.Reservacion reservacion)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            string sql = @"update	Reservacion
	                            set IdCliente =@IdCliente
                                      ,FechaReservacion =@FechaReservacion
                                      ,Estado =@Estado
                                      ,Observaciones =@Observaciones
                                      ,IdFactura =@IdFactura
	                            where	IdReservacion = @IdReservacion ";

            DbCommand dbCommand = dataBase.GetSqlStringCommand(sql);

            dataBase.AddInParameter(dbCommand, "@IdReservacion", DbType.Int32, reservacion.IdReservacion);
            dataBase.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, reservacion.IdCliente);
            dataBase.AddInParameter(dbCommand, "@FechaReservacion", DbType.DateTime, reservacion.FechaReservacion);
            dataBase.AddInParameter(dbCommand, "@Estado", DbType.String, reservacion.Estado);
            dataBase.AddInParameter(dbCommand, "@Observaciones", DbType.String, reservacion.Observaciones);
            dataBase.AddInParameter(dbCommand, "@IdFactura", DbType.Int32, reservacion.IdFactura);

            // Returns 0 when no reservation has that key; nothing is inserted in that case.
            return dataBase.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Returns reservations filtered only by the entity's IdReservacion, each enriched with
        /// client data from the join.
        /// </summary>
        public List<Entidades.Hotel.Reservacion> Consultar(Entidades.Hotel.Reservacion reservacion)
        {
            DataSet dataSet = null;
            List<Entidades.Hotel.Reservacion> lista = new List<Entidades.Hotel.Reservacion>();

            // The INNER JOIN drops any reservation whose IdCliente has no matching Cliente row, so
            // it never appears here even though it exists in Reservacion. With @IdReservacion NULL
            // all joined rows return; with 12 only reservation 12 does.
            string sql = @"SELECT r.IdReservacion
                                  ,r.IdCliente
                                  ,r.FechaReservacion
                                  ,r.Estado
                                  ,r.Observaciones
                                  ,r.IdFactura
	                              ,c.Nombre as NombreCliente
	                              ,c.Identificacion as IdentificacionCliente
                              FROM Reservacion r
                              INNER JOIN Cliente c ON r.IdCliente= c.IdCliente
	                          WHERE	(@IdReservacion is null or r.IdReservacion = @IdReservacion)
                            ";

            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand datacommand = dataBase.GetSqlStringCommand(sql);
            dataBase.AddInParameter(datacommand, "@IdReservacion", DbType.Int32, reservacion.IdReservacion);

            dataSet = dataBase.ExecuteDataSet(datacommand);

            // A null data set, no table or no rows all fall through to returning the empty list.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    lista.Add(new Entidades.Hotel.Reservacion(row));
                }
            }

            return lista;
        }


        /// <summary>
        /// Deletes one reservation by key and returns 1 or 0.
        /// </summary>
        public int Eliminar(int idReservacion)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            string sql = @"delete 	from Reservacion
	                            where	IdReservacion = @IdReservacion";

            DbCommand dbCommand = dataBase.GetSqlStringCommand(sql);
            dataBase.AddInParameter(dbCommand, "@IdReservacion", DbType.Int32, idReservacion);
            // If ReservacionDetalle rows or other rows point to this reservation under a foreign
            // key, SQL Server rejects the delete and this throws, so any such detail rows have to
            // be removed first.
            return dataBase.ExecuteNonQuery(dbCommand);
        }

    }
}
