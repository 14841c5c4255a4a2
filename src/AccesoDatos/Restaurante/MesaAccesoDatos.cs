/*
 * Inserts, updates and searches rows of the Mesa table in the database given by
 * Comun.Utilidades.ObtenerStringConexion. Insertar writes IdMesa, IdPiso and IdUbicacion exactly
 * as the caller supplies them. Modificar uses those three columns only to find the row it changes.
 * Consultar runs one query whose filters each switch off when their parameter is NULL, and maps
 * every result row to Entidades.Restaurante.Mesa. Each method opens its own SqlDatabase and the
 * class keeps no state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;
using System.Data.Common;
using Entidades.Restaurante;
using Comun;
namespace AccesoDatos.Restaurante
{
    public class MesaAccesoDatos
    {
        /// <summary>
        /// Inserts one Mesa with IdMesa taken from the caller, since the insert lists that column
        /// explicitly. Returns the affected-row count, 1 when the row is written. No exception is
        /// caught here, so database errors propagate from ExecuteNonQuery.
        /// </summary>
        public int Insertar(Entidades.Restaurante.Mesa mesa)
        {
            #region SQL

            const string SQL = @"
insert into Mesa 	
	(
		IdMesa
      ,IdPiso
      ,IdUbicacion
      ,TipoMesa
      ,Estado
      ,Nombre
      ,Numero
      ,PosicionX
      ,PosicionY
      ,Rotacion
	)
	values 	
	(
		@IdMesa
      ,@IdPiso
      ,@IdUbicacion
      ,@TipoMesa
      ,@Estado
      ,@Nombre
      ,@Numero
      ,@PosicionX
      ,@PosicionY
      ,@Rotacion
	)
";

            #endregion

            var sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            var cmd = sqlDatabase.GetSqlStringCommand(SQL);

            sqlDatabase.AddInParameter(cmd, "@IdMesa", DbType.Int32, mesa.IdMesa);
            sqlDatabase.AddInParameter(cmd, "@IdPiso", DbType.Int32, mesa.IdPiso);
            sqlDatabase.AddInParameter(cmd, "@IdUbicacion", DbType.Int32, mesa.IdUbicacion);
            // Text columns go as non-Unicode AnsiString parameters; the position and rotation
            // values go as Int32.
            sqlDatabase.AddInParameter(cmd, "@TipoMesa", DbType.AnsiString, mesa.TipoMesa);
            sqlDatabase.AddInParameter(cmd, "@Estado", DbType.AnsiString, mesa.Estado);
            sqlDatabase.AddInParameter(cmd, "@Nombre", DbType.AnsiString, mesa.Nombre);
            sqlDatabase.AddInParameter(cmd, "@Numero", DbType.AnsiString, mesa.Numero);
            sqlDatabase.AddInParameter(cmd, "@PosicionX", DbType.Int32, mesa.PosicionX);
            sqlDatabase.AddInParameter(cmd, "@PosicionY", DbType.Int32, mesa.PosicionY);
            sqlDatabase.AddInParameter(cmd, "@Rotacion", DbType.Int32, mesa.Rotacion);
            
            return (sqlDatabase.ExecuteNonQuery(cmd));

        }

        /// <summary>
        /// Updates the layout and descriptive columns of the row matching IdMesa, IdPiso and
        /// IdUbicacion together. Those three are never changed, so a Mesa cannot be moved to
        /// another IdPiso or IdUbicacion through this method. Returns 0 when no row matches all
        /// three.
        /// </summary>
        public int Modificar(Entidades.Restaurante.Mesa mesa)
        {

            var sqlDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            #region SQL

            const string SQL = @"update	Mesa
	                            set TipoMesa = @TipoMesa
                                  ,Estado= @Estado
                                  ,Nombre= @Nombre
                                  ,Numero= @Numero
                                  ,PosicionX= @PosicionX
                                  ,PosicionY= @PosicionY
                                  ,Rotacion= @Rotacion
	                            where	IdMesa = @IdMesa
                                        and IdPiso = @IdPiso
                                        and IdUbicacion = @IdUbicacion";

            #endregion
            var cmd = sqlDatabase.GetSqlStringCommand(SQL);

            // These three parameters feed only the WHERE clause; the remaining seven feed the SET
            // list.
            sqlDatabase.AddInParameter(cmd, "@IdMesa", DbType.Int32, mesa.IdMesa);
            sqlDatabase.AddInParameter(cmd, "@IdPiso", DbType.Int32, mesa.IdPiso);
            sqlDatabase.AddInParameter(cmd, "@IdUbicacion", DbType.Int32, mesa.IdUbicacion);
            sqlDatabase.AddInParameter(cmd, "@TipoMesa", DbType.AnsiString, mesa.TipoMesa);
            sqlDatabase.AddInParameter(cmd, "@Estado", DbType.AnsiString, mesa.Estado);
            sqlDatabase.AddInParameter(cmd, "@Nombre", DbType.AnsiString, mesa.Nombre);
            sqlDatabase.AddInParameter(cmd, "@Numero", DbType.AnsiString, mesa.Numero);
            sqlDatabase.AddInParameter(cmd, "@PosicionX", DbType.Int32, mesa.PosicionX);
            sqlDatabase.AddInParameter(cmd, "@PosicionY", DbType.Int32, mesa.PosicionY);
            sqlDatabase.AddInParameter(cmd, "@Rotacion", DbType.Int32, mesa.Rotacion);
            

            return (sqlDatabase.ExecuteNonQuery(cmd));

        }

        /// <summary>
        /// Returns the Mesa rows matching the filled-in fields of the sample object; the list is
        /// empty, never null, when nothing matches.
        /// </summary>
        public List<Entidades.Restaurante.Mesa> Consultar(Entidades.Restaurante.Mesa mesa)
        {
            DataSet ds = null;
            var resultado = new List<Entidades.Restaurante.Mesa>();

            #region SQL

            // Each condition has the form (@p is null or column = @p), so a filter that reaches
            // SQL as NULL matches every row. TipoMesa and Estado use LIKE, so the value 'A%'
            // matches every Estado starting with A, while a value without wildcards matches only
            // that text.
            var SQL = @"
	                            select	[IdMesa]
                                  ,[IdPiso]
                                  ,[IdUbicacion]
                                  ,[TipoMesa]
                                  ,[Estado]
                                  ,[Nombre]
                                  ,[Numero]
                                  ,[PosicionX]
                                  ,[PosicionY]
                                  ,[Rotacion]
	                            from	Mesa
	                            where	(@IdMesa is null or IdMesa = @IdMesa)
	                            and		(@IdPiso is null or IdPiso = @IdPiso)
	                            and		(@IdUbicacion is null or IdUbicacion = @IdUbicacion)
	                            and		(@TipoMesa is null or TipoMesa like @TipoMesa)
                                and		(@Estado is null or Estado like @Estado)
                            ";
            #endregion
            var sqlDbDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            var cmd = sqlDbDatabase.GetSqlStringCommand(SQL);

            // Only a value that reaches SQL as NULL disables its filter; an IdMesa of 0 is
            // compared as IdMesa = 0 and is not skipped.
            sqlDbDatabase.AddInParameter(cmd, "@IdMesa", DbType.Int32, mesa.IdMesa);
            sqlDbDatabase.AddInParameter(cmd, "@IdPiso", DbType.Int32, mesa.IdPiso);
            sqlDbDatabase.AddInParameter(cmd, "@IdUbicacion", DbType.Int32, mesa.IdUbicacion);
            sqlDbDatabase.AddInParameter(cmd, "@TipoMesa", DbType.AnsiString, mesa.TipoMesa);
            sqlDbDatabase.AddInParameter(cmd, "@Estado", DbType.AnsiString, mesa.Estado);
            ds = sqlDbDatabase.ExecuteDataSet(cmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    resultado.Add(new Entidades.Restaurante.Mesa(dr));
                }
            }
            return resultado;
        }

    }
}
