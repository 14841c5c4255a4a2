/*
 * Reads and writes rows of the Usuario table, using Login as the key. Each method creates its own
 * SqlDatabase from Utilidades.ObtenerStringConexion() and binds the entity's properties as
 * parameters. It then either returns an affected-row count or maps result rows through the
 * Usuario(DataRow) constructor. Insert, update and the reads by key use inline SQL, while deletion
 * and the filtered search call stored procedures. No state is kept between calls.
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
    public class UsuarioAccesoDatos
    {
        /// <summary>
        /// True when Obtener finds a row with the same Login. Only Login is compared, so a matching
        /// login with different other values still counts as existing.
        /// </summary>
        public bool Existe(Usuario usuario)
        {
            return this.Obtener(usuario) != null;
        }

        /// <summary>
        /// Login is chosen by the caller and becomes the value that Modificar, Eliminar and Obtener
        /// look the row up by. The method returns the affected-row count.
        /// </summary>
        public int Insertar(Usuario usuario)
        {

            string sentencia = @"
insert into Usuario 	
	(
		Login,
		Password,
		Nombre,
        EsAdmin,
        EnviaDocumentos
	)
	values 	
	(
		@Login,
		@Password,
		@Nombre,
        @EsAdmin,
        @EnviaDocumentos
	)
                            ";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);

            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuario.Login);
            database.AddInParameter(comando, "@Password", DbType.AnsiString, usuario.Password);
            database.AddInParameter(comando, "@Nombre", DbType.AnsiString, usuario.Nombre);
            database.AddInParameter(comando, "@EsAdmin", DbType.Boolean, usuario.EsAdmin);
            database.AddInParameter(comando, "@EnviaDocumentos", DbType.Boolean, usuario.EnviaDocumentos);

            return database.ExecuteNonQuery(comando);
        }
        /// <summary>
        /// Login appears only in the where clause, so this method cannot change a user's login.
        /// Password, Nombre, EsAdmin and EnviaDocumentos are all overwritten, so a caller changing
        /// only the name must still pass the current password and flags. A result of 0 means no row
        /// had that Login.
        /// </summary>
        public int Modificar(Usuario usuario)
        {
            string sentencia = @"
                                update	Usuario
	                            set 	Password = @Password,
			                            Nombre = @Nombre,
                                        EsAdmin = @EsAdmin,
                                        EnviaDocumentos = @EnviaDocumentos
	                            where	Login = @Login
                            ";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);

            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuario.Login);
            database.AddInParameter(comando, "@Password", DbType.AnsiString, usuario.Password);
            database.AddInParameter(comando, "@Nombre", DbType.AnsiString, usuario.Nombre);
            database.AddInParameter(comando, "@EsAdmin", DbType.Boolean, usuario.EsAdmin);
            database.AddInParameter(comando, "@EnviaDocumentos", DbType.Boolean, usuario.EnviaDocumentos);

            return database.ExecuteNonQuery(comando);
        }
        /// <summary>
        /// Removal goes through paEliminarUsuario with Login as the only parameter.
        /// </summary>
        public int Eliminar(Usuario usuario)
        {
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paEliminarUsuario");

            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuario.Login);

            return database.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Fetches by Login alone and maps the first row if there is one. With no match, or no
        /// table at all, it returns null.
        /// </summary>
        public Usuario Obtener(Usuario usuario)
        {
            DataSet dataSet = null;
            Usuario tmpUsuario;
            string sentencia = @"
                            select	Login,
			                        Password,
			                        Nombre,
                                EsAdmin,
                                EnviaDocumentos
	                        from	Usuario
	                        where	Login = @Login
                        ";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);
            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuario.Login);

            dataSet = database.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                tmpUsuario = new Usuario(dataSet.Tables[0].Rows[0]);
            }
            else
            {
                tmpUsuario = null;
            }
            return tmpUsuario;
        }
        /// <summary>
        /// Lists every user, as an empty list rather than null when there are none.
        /// </summary>
        public List<Usuario> ObtenerTodos()
        {
            DataSet dataSet = null;
            List<Usuario> lstUsuario = new List<Usuario>();
            string sentencia = @"
                            select 	Login,
			                        Password,
			                        Nombre,
                                    EsAdmin,
                                    EnviaDocumentos
	                        from 	Usuario
                                ";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);

            dataSet = database.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lstUsuario.Add(new Usuario(dataRow));
                }
            }
            return lstUsuario;
        }
        /// <summary>
        /// Delegates the search to paConsultarUsuario with Login, Password and Nombre. EsAdmin and
        /// EnviaDocumentos are not sent, so they cannot serve as criteria here.
        /// </summary>
        public List<Usuario> Consultar(Usuario usuario)
        {
            DataSet dataSet = null;
            List<Usuario> lstUsuario = new List<Usuario>();
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paConsultarUsuario");

            database.AddInParameter(comando, "@Login", DbType.AnsiString, usuario.Login);
            database.AddInParameter(comando, "@Password", DbType.AnsiString, usuario.Password);
            database.AddInParameter(comando, "@Nombre", DbType.AnsiString, usuario.Nombre);

            dataSet = database.ExecuteDataSet(comando);
            // Only the first result table is read, and every row in it becomes a Usuario in the
            // order returned. A missing or empty result gives an empty list.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lstUsuario.Add(new Usuario(dataRow));
                }
            }
            return lstUsuario;
        }
    }
}
