/*
 * Reads and writes rows of the Actividad table, which are keyed by Codigo, with one SQL statement
 * per method. Each method opens its own SqlDatabase from the connection string that
 * Utilidades.ObtenerStringConexion returns, binds every value as a parameter and runs the command.
 * No state is kept between calls, and no two calls share a transaction. Writes return the
 * affected-row count from ExecuteNonQuery, and the query turns each returned row into an Actividad
 * through its DataRow constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades.Sistema;
using Comun;

namespace AccesoDatos.Sistema
{
    public class ActividadAccesoDatos
    {
        /// <summary>
        /// Inserts one row with all four columns taken from the entity and returns the affected-row
        /// count, which is 1 when the row is written.
        /// </summary>
        public int Insertar(Entidades.Sistema.Actividad actividad)
        {
            string sql = @"insert into Actividad 	
	(
		Codigo
      ,Descripcion
      ,NombreComercial
      ,Principal      
	)
	values 	
	(
       @Codigo
      ,@Descripcion
      ,@NombreComercial
      ,@Principal    
	)";
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@Codigo", DbType.String, actividad.Codigo);
            database.AddInParameter(cmd, "@Descripcion", DbType.String, actividad.Descripcion);
            database.AddInParameter(cmd, "@NombreComercial", DbType.String, actividad.NombreComercial);
            database.AddInParameter(cmd, "@Principal", DbType.Boolean, actividad.Principal);
            
            int resultado = database.ExecuteNonQuery(cmd);
            return resultado;
        }
        public List<Entidades.Sistema.Actividad> Consultar(string codigo)
        {
            DataSet ds = null;
            // When @Codigo reaches SQL Server as NULL the first test is true and every row comes
            // back; otherwise only the row whose Codigo equals it is returned.
            string sql = @"SELECT Codigo
                                      ,Descripcion
                                      ,NombreComercial
                                      ,Principal      
                                  FROM Actividad                                      
                                  where (@Codigo is null or Codigo = @Codigo)";
            List<Entidades.Sistema.Actividad> l_actividad = new List<Entidades.Sistema.Actividad>();
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@Codigo", DbType.String, codigo);
            ds = database.ExecuteDataSet(cmd);
            // If the query returns nothing, the method returns an empty list, never null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    l_actividad.Add(new Entidades.Sistema.Actividad(dr));
                }
            }
            return l_actividad;
        }
        /// <summary>
        /// Overwrites Descripcion, NombreComercial and Principal of the row whose Codigo matches
        /// and leaves Codigo unchanged. Returns 0 when no row has that Codigo.
        /// </summary>
        public int ModificarEstado(Entidades.Sistema.Actividad actividad)
        {
            string sql = @"update Actividad set Descripcion= @Descripcion, NombreComercial=@NombreComercial, Principal=@Principal
                                where Codigo = @Codigo";
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@Codigo", DbType.String, actividad.Codigo);
            database.AddInParameter(cmd, "@Descripcion", DbType.String, actividad.Descripcion);
            database.AddInParameter(cmd, "@NombreComercial", DbType.String, actividad.NombreComercial);
            database.AddInParameter(cmd, "@Principal", DbType.Boolean, actividad.Principal);
            
            int resultado = database.ExecuteNonQuery(cmd);
            return resultado;
        }

        /// <summary>
        /// Deletes by exact Codigo and returns the number of rows removed, 0 when none match.
        /// </summary>
        public int Eliminar(string codigo)
        {
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            string sql = @"delete 	from Actividad
	                            where	Codigo = @Codigo";
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@Codigo", DbType.String, codigo);
            return database.ExecuteNonQuery(cmd);
        }
    }
}
