/*
 * Searches the UbicacionMesa table in the database given by
 * Comun.Utilidades.ObtenerStringConexion. The fields of a sample UbicacionMesa act as optional
 * filters, and each result row is mapped to Entidades.Restaurante.UbicacionMesa.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;
using Comun;

namespace AccesoDatos.Restaurante
{
    public class UbicacionMesaAccesoDatos
    {
        /// <summary>
        /// A filter whose value reaches SQL as NULL matches every row; the returned list is empty,
        /// never null, when nothing matches.
        /// </summary>
        public List<Entidades.Restaurante.UbicacionMesa> Consultar(Entidades.Restaurante.UbicacionMesa ubicacionMesa)
        {
            DataSet ds = null;
            var resultado = new List<Entidades.Restaurante.UbicacionMesa>();

            #region SQL

            // Descripcion is compared with equality rather than LIKE, so it must match the stored
            // text exactly and wildcards such as '%' are taken literally.
            var SQL = @"
	                            SELECT   IdUbicacionMesa, 
                                    IdPiso, 
                                    Descripcion, 
                                    Estado
                                    FROM         UbicacionMesa
	                            where	(@IdUbicacionMesa is null or IdUbicacionMesa = @IdUbicacionMesa)
	                            and		(@IdPiso is null or IdPiso = @IdPiso)
	                            and		(@Descripcion is null or Descripcion = @Descripcion)
	                            and		(@Estado is null or Estado like @Estado)
                            ";
            #endregion
            var sqlDbDatabase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            var cmd = sqlDbDatabase.GetSqlStringCommand(SQL);

            // IdPiso is the same column that Mesa rows carry, so it can narrow the locations to
            // those of one floor value.
            sqlDbDatabase.AddInParameter(cmd, "@IdUbicacionMesa", DbType.Int32, ubicacionMesa.IdUbicacionMesa);
            sqlDbDatabase.AddInParameter(cmd, "@IdPiso", DbType.Int32, ubicacionMesa.IdPiso);
            sqlDbDatabase.AddInParameter(cmd, "@Descripcion", DbType.String, ubicacionMesa.Descripcion);
            sqlDbDatabase.AddInParameter(cmd, "@Estado", DbType.Boolean, ubicacionMesa.Estado);
            ds = sqlDbDatabase.ExecuteDataSet(cmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    resultado.Add(new Entidades.Restaurante.UbicacionMesa(dr));
                }
            }
            return resultado;
        }
    }
}
