/*
 * Reads and writes Perfil entities through stored procedures, creating a new SqlDatabase from
 * Utilidades.ObtenerStringConexion() in every method and running a single command. Writes bind
 * IdPerfil, Nombre and Estado and return the reported affected-row count. Reads turn the first
 * result table into Perfil objects through the Perfil(DataRow) constructor, returning null or an
 * empty list when nothing comes back, and Existe is answered by calling Obtener.
 */
using BelbeFen.PuntoVenta.Entidades;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos {
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

    public class PerfilAccesoDatos {
        /// <summary>
        /// Costs a full Obtener call, including building a Perfil from the row, just to test for
        /// null.
        /// </summary>
        public bool Existe(Perfil perfil) {
            return this.Obtener(perfil) != null;
        }

        /// <summary>
        /// All three fields are input-only; Estado is sent as DbType.Boolean, which SQL Server
        /// receives as bit, and no generated value is read back into the entity.
        /// </summary>
        public int Insertar(Perfil perfil) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paInsertarPerfil");
            db.AddInParameter(cmd, "@IdPerfil", DbType.Int32, perfil.IdPerfil);
            db.AddInParameter(cmd, "@Nombre", DbType.AnsiString, perfil.Nombre);
            db.AddInParameter(cmd, "@Estado", DbType.Boolean, perfil.Estado);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Mirrors Insertar's parameter list exactly but targets paModificarPerfil; the returned
        /// count is what the server reports for that procedure.
        /// </summary>
        public int Modificar(Perfil perfil) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paModificarPerfil");
            db.AddInParameter(cmd, "@IdPerfil", DbType.Int32, perfil.IdPerfil);
            db.AddInParameter(cmd, "@Nombre", DbType.AnsiString, perfil.Nombre);
            db.AddInParameter(cmd, "@Estado", DbType.Boolean, perfil.Estado);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Only IdPerfil is bound; Nombre and Estado on the argument are ignored.
        /// </summary>
        public int Eliminar(Perfil perfil) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paEliminarPerfil");
            db.AddInParameter(cmd, "@IdPerfil", DbType.Int32, perfil.IdPerfil);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Maps just the first row of the first table; a missing DataSet, table or row makes the
        /// result null, which Existe relies on.
        /// </summary>
        public Perfil Obtener(Perfil perfil) {
            Perfil objPerfil;
            DataSet ds = null;
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerPerfil");
            db.AddInParameter(cmd, "@IdPerfil", DbType.Int32, perfil.IdPerfil);
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                objPerfil = new Perfil(ds.Tables[0].Rows[0]);
            }
            else {
                objPerfil = null;
            }

            return objPerfil;
        }

        /// <summary>
        /// The list starts empty and stays empty, not null, when no rows come back.
        /// </summary>
        public List<Perfil> ObtenerTodos() {
            DataSet ds = null;
            List<Perfil> objPerfiles = new List<Perfil>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerTodosPerfil");
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow dataRow in ds.Tables[0].Rows) {
                    objPerfiles.Add(new Perfil(dataRow));
                }
            }

            return objPerfiles;
        }

        /// <summary>
        /// Sends IdPerfil, Nombre and Estado on every call; how they filter the rows is defined by
        /// paConsultarPerfil, and each returned row becomes one Perfil.
        /// </summary>
        public List<Perfil> Consultar(Perfil perfil) {
            DataSet ds = null;
            List<Perfil> objPerfiles = new List<Perfil>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paConsultarPerfil");
            db.AddInParameter(cmd, "@IdPerfil", DbType.Int32, perfil.IdPerfil);
            db.AddInParameter(cmd, "@Nombre", DbType.AnsiString, perfil.Nombre);
            db.AddInParameter(cmd, "@Estado", DbType.Boolean, perfil.Estado);
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow dataRow in ds.Tables[0].Rows) {
                    objPerfiles.Add(new Perfil(dataRow));
                }
            }

            return objPerfiles;
        }
    }
}
