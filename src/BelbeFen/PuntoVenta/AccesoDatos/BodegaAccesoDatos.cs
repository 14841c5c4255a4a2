/*
 * Handles Bodega records entirely through stored procedures named pa<Action>Bodega, sending
 * IdBodega, Nombre and Estado as parameters and building Bodega objects from the returned
 * DataRows. Existe is built on Obtener, so both run the same lookup by IdBodega. Each method
 * creates its own SqlDatabase from the shared connection string, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class BodegaAccesoDatos
    {
            /// <summary>
            /// Returns true when paObtenerBodega returns at least one row for the given IdBodega.
            /// It loads the full record only to test whether it exists.
            /// </summary>
            public Boolean Existe(Bodega bodega)
            {
                return Obtener(bodega) != null;
            }

            /// <summary>
            /// The caller must set IdBodega, since it is sent as an input parameter. Nombre is sent
            /// as AnsiString, which is non-Unicode, and Estado as a Boolean flag.
            /// </summary>
            public Int32 Insertar(Bodega bodega)
            {
                SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
                DbCommand cmd = db.GetStoredProcCommand("paInsertarBodega");
                db.AddInParameter(cmd, "@IdBodega", DbType.Int32, bodega.IdBodega);
                db.AddInParameter(cmd, "@Nombre", DbType.AnsiString, bodega.Nombre);
                db.AddInParameter(cmd, "@Estado", DbType.Boolean, bodega.Estado);
                return db.ExecuteNonQuery(cmd);
            }

            public Int32 Modificar(Bodega bodega)
            {
                SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
                DbCommand cmd = db.GetStoredProcCommand("paModificarBodega");
               db.AddInParameter(cmd, "@IdBodega", DbType.Int32, bodega.IdBodega);
               db.AddInParameter(cmd, "@Nombre", DbType.AnsiString, bodega.Nombre);
               db.AddInParameter(cmd, "@Estado", DbType.Boolean, bodega.Estado);

                return db.ExecuteNonQuery(cmd);
            }

            /// <summary>
            /// Only IdBodega is sent, so the other fields of the passed Bodega are ignored. The
            /// result is the procedure's affected-row count.
            /// </summary>
            public Int32 Eliminar(Bodega bodega)
            {
                SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
                DbCommand cmd = db.GetStoredProcCommand("paEliminarBodega");
               db.AddInParameter(cmd, "@IdBodega", DbType.Int32, bodega.IdBodega);
                return db.ExecuteNonQuery(cmd);
            }

            /// <summary>
            /// Only the first row of the first result table is used. An empty result returns null,
            /// which is exactly what Existe tests for.
            /// </summary>
            public Bodega Obtener(Bodega bodega)
            {
                DataSet ds = null;
                
                SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
                Bodega retorno;
                DbCommand cmd = db.GetStoredProcCommand("paObtenerBodega");
               db.AddInParameter(cmd, "@IdBodega", DbType.Int32, bodega.IdBodega);
                ds = db.ExecuteDataSet(cmd);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    retorno = new Bodega(ds.Tables[0].Rows[0]);
                }
                else
                {
                    retorno = null;
                }
                    return retorno;
            }

            /// <summary>
            /// Runs the parameterless procedure and returns every row as a Bodega, or an empty list
            /// when there are none.
            /// </summary>
            public List<Bodega> ObtenerTodos()
            {
                DataSet ds = null;
                List<Bodega> lRetorno = new List<Bodega>();
                SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
                DbCommand cmd = db.GetStoredProcCommand("paObtenerTodosBodega");
                ds = db.ExecuteDataSet(cmd);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        lRetorno.Add(new Bodega(dr));
                   }
                }
                    return lRetorno;
            }
        
            /// <summary>
            /// Sends all three fields of the sample Bodega to paConsultarBodega, and the procedure
            /// itself decides how they filter. When nothing matches, the method returns an empty
            /// list rather than null.
            /// </summary>
            public List<Bodega> Consultar(Bodega bodega)
            {
                DataSet ds = null;
                List<Bodega> lRetorno = new List<Bodega>();
                SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
                DbCommand cmd = db.GetStoredProcCommand("paConsultarBodega");
                db.AddInParameter(cmd, "@IdBodega", DbType.Int32, bodega.IdBodega);
                db.AddInParameter(cmd, "@Nombre", DbType.AnsiString, bodega.Nombre);
                db.AddInParameter(cmd, "@Estado", DbType.Boolean, bodega.Estado);
                ds = db.ExecuteDataSet(cmd);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        lRetorno.Add(new Bodega(dr));
                   }
                }
                    return lRetorno;
            }
        
    }
}
