/*
 * Applies the same stored-procedure pattern to Parametro entities: each method opens its own
 * SqlDatabase from the shared connection string and calls exactly one procedure. Write methods
 * return the affected-row count, and read methods convert the first result table into Parametro
 * objects through the Parametro(DataRow) constructor. Nothing is cached and no transaction links
 * successive calls, while Existe simply delegates to Obtener.
 */
using BelbeFen.PuntoVenta.Entidades;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos {
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

    public class ParametroAccesoDatos {
        /// <summary>
        /// True when Obtener finds a row for IdParametro; because it performs the same full read, a
        /// caller that also needs the entity can call Obtener once instead of calling both.
        /// </summary>
        public bool Existe(Parametro parametro) {
            return this.Obtener(parametro) != null;
        }

        /// <summary>
        /// IdParametro is supplied by the caller as an input parameter and never read back; the
        /// return value is the row count reported for paInsertarParametro.
        /// </summary>
        public int Insertar(Parametro parametro) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paInsertarParametro");
            db.AddInParameter(cmd, "@IdParametro", DbType.Int32, parametro.IdParametro);
            // TipoParametro is sent as fixed-length non-Unicode text, while Valor goes as
            // variable-length non-Unicode text.
            db.AddInParameter(cmd, "@TipoParametro", DbType.AnsiStringFixedLength, parametro.TipoParametro);
            db.AddInParameter(cmd, "@Valor", DbType.AnsiString, parametro.Valor);
            return db.ExecuteNonQuery(cmd);
        }

        public int Modificar(Parametro parametro) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paModificarParametro");
            db.AddInParameter(cmd, "@IdParametro", DbType.Int32, parametro.IdParametro);
            db.AddInParameter(cmd, "@TipoParametro", DbType.AnsiStringFixedLength, parametro.TipoParametro);
            db.AddInParameter(cmd, "@Valor", DbType.AnsiString, parametro.Valor);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// The row to remove is identified by IdParametro alone; TipoParametro and Valor on the
        /// argument play no part.
        /// </summary>
        public int Eliminar(Parametro parametro) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paEliminarParametro");
            db.AddInParameter(cmd, "@IdParametro", DbType.Int32, parametro.IdParametro);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Yields null when no DataSet, no table, or no row comes back; otherwise only the first
        /// row is mapped and any further rows are ignored.
        /// </summary>
        public Parametro Obtener(Parametro parametro) {
            Parametro objParametro;
            DataSet ds = null;
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerParametro");
            db.AddInParameter(cmd, "@IdParametro", DbType.Int32, parametro.IdParametro);
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                objParametro = new Parametro(ds.Tables[0].Rows[0]);
            }
            else {
                objParametro = null;
            }

            return objParametro;
        }

        /// <summary>
        /// Returns an empty list, never null, when paObtenerTodosParametro yields no rows.
        /// </summary>
        public List<Parametro> ObtenerTodos() {
            DataSet ds = null;
            List<Parametro> objParametros = new List<Parametro>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerTodosParametro");
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow dataRow in ds.Tables[0].Rows) {
                    objParametros.Add(new Parametro(dataRow));
                }
            }

            return objParametros;
        }

        /// <summary>
        /// Passes IdParametro, TipoParametro and Valor together on every call; the matching rule
        /// lives in paConsultarParametro, and each returned row becomes one Parametro in result
        /// order.
        /// </summary>
        public List<Parametro> Consultar(Parametro parametro) {
            DataSet ds = null;
            List<Parametro> objParametros = new List<Parametro>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paConsultarParametro");
            db.AddInParameter(cmd, "@IdParametro", DbType.Int32, parametro.IdParametro);
            db.AddInParameter(cmd, "@TipoParametro", DbType.AnsiStringFixedLength, parametro.TipoParametro);
            db.AddInParameter(cmd, "@Valor", DbType.AnsiString, parametro.Valor);
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow dataRow in ds.Tables[0].Rows) {
                    objParametros.Add(new Parametro(dataRow));
                }
            }

            return objParametros;
        }
    }
}
