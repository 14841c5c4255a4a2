/*
 * Manages records that pair a Login with an IdLocal and carry an Estado flag, doing all database
 * work through stored procedures. Each method opens its own SqlDatabase from
 * Utilidades.ObtenerStringConexion() and binds the relevant properties. It then returns either the
 * affected-row count or entities built by passing each DataRow to the UsuarioLocal constructor.
 * The IdLocal and Login pair is what Obtener and Eliminar send to identify one record.
 */
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class UsuarioLocalAccesoDatos
    {
        /// <summary>
        /// Checks existence by the IdLocal and Login pair that Obtener sends, so Estado plays no
        /// part.
        /// </summary>
        public bool Existe(UsuarioLocal usuarioLocal)
        {
            return this.Obtener(usuarioLocal) != null;
        }

        /// <summary>
        /// Sends IdLocal, Login and Estado to paInsertarUsuarioLocal and returns the row count it
        /// reports.
        /// </summary>
        public int Insertar(UsuarioLocal usuarioLocal)
        {
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paInsertarUsuarioLocal");

            database.AddInParameter(comando, "@IdLocal", DbType.Int32, usuarioLocal.IdLocal);
            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuarioLocal.Login);
            database.AddInParameter(comando, "@Estado", DbType.Boolean, usuarioLocal.Estado);

            return database.ExecuteNonQuery(comando);
        }
        /// <summary>
        /// Sends the same three values as Insertar, this time to paModificarUsuarioLocal, and
        /// returns the reported row count.
        /// </summary>
        public int Modificar(UsuarioLocal usuarioLocal)
        {
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paModificarUsuarioLocal");

            database.AddInParameter(comando, "@IdLocal", DbType.Int32, usuarioLocal.IdLocal);
            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuarioLocal.Login);
            database.AddInParameter(comando, "@Estado", DbType.Boolean, usuarioLocal.Estado);

            return database.ExecuteNonQuery(comando);
        }
        /// <summary>
        /// Only IdLocal and Login are sent, since Estado is not needed to identify the record to
        /// remove.
        /// </summary>
        public int Eliminar(UsuarioLocal usuarioLocal)
        {
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paEliminarUsuarioLocal");

            database.AddInParameter(comando, "@IdLocal", DbType.Int32, usuarioLocal.IdLocal);
            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuarioLocal.Login);

            return database.ExecuteNonQuery(comando);
        }
        /// <summary>
        /// Returns the first row that paObtenerUsuarioLocal yields for the IdLocal and Login pair,
        /// or null when it yields none.
        /// </summary>
        public UsuarioLocal Obtener(UsuarioLocal usuarioLocal)
        {
            DataSet dataSet = null;
            UsuarioLocal tmpUsuarioLocal;
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paObtenerUsuarioLocal");

            database.AddInParameter(comando, "@IdLocal", DbType.Int32, usuarioLocal.IdLocal);
            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuarioLocal.Login);

            dataSet = database.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                tmpUsuarioLocal = new UsuarioLocal(dataSet.Tables[0].Rows[0]);
            }
            else
            {
                tmpUsuarioLocal = null;
            }
            return tmpUsuarioLocal;
        }
        /// <summary>
        /// Calls paObtenerTodosUsuarioLocal with no parameters. When it yields no rows, the result
        /// is an empty list, never null.
        /// </summary>
        public List<UsuarioLocal> ObtenerTodos()
        {
            DataSet dataSet = null;
            List<UsuarioLocal> lstUsuarioLocal = new List<UsuarioLocal>();
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paObtenerTodosUsuarioLocal");

            dataSet = database.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lstUsuarioLocal.Add(new UsuarioLocal(dataRow));
                }
            }
            return lstUsuarioLocal;
        }


        /// <summary>
        /// Sends IdLocal, Login and Estado to paConsultarUsuarioLocal and maps every row of its
        /// first result set. When nothing comes back, it returns an empty list.
        /// </summary>
        public List<UsuarioLocal> Consultar(UsuarioLocal usuarioLocal)
        {
            DataSet dataSet = null;
            List<UsuarioLocal> lstUsuarioLocal = new List<UsuarioLocal>();
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paConsultarUsuarioLocal");

            database.AddInParameter(comando, "@IdLocal", DbType.Int32, usuarioLocal.IdLocal);
            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuarioLocal.Login);
            database.AddInParameter(comando, "@Estado", DbType.Boolean, usuarioLocal.Estado);

            dataSet = database.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lstUsuarioLocal.Add(new UsuarioLocal(dataRow));
                }
            }
            return lstUsuarioLocal;
        }
    }
}
