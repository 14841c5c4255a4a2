/*
 * Persists rows of ProformaItemReceta. Each row points to a parent proforma line through
 * IdProformaPadre, IdItemPadre and NumeroLineaPadre, and also carries an IdProformaItem. Consultar
 * filters on any subset of these four values, and Eliminar removes all rows of one IdProformaItem
 * within one IdProformaPadre. Every method opens its own SqlDatabase, binds all values as
 * parameters and keeps nothing between calls, so inserting several rows and deleting them are
 * separate commands with no shared transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades.Ventas;
using Comun;

namespace AccesoDatos.Ventas
{
    public class ProformaItemRecetaAccesoDatos
    {
        /// <summary>
        /// Inserts one row with all fifteen columns taken from the entity, including its
        /// IdProformaItemReceta. Returns the affected-row count.
        /// </summary>
        public int Insertar(Entidades.Ventas.ProformaItemReceta proformaItemReceta)
        {
            string sql = @"insert into ProformaItemReceta 	
	(
		IdProformaItemReceta
      ,IdProformaPadre
      ,IdItemPadre
      ,NumeroLineaPadre
      ,IdItem
      ,Cantidad
      ,Descripcion
      ,Observaciones
      ,Estado
      ,CategoriaMenu
      ,TipoCocina
      ,Equivalencia
      ,UnidadMedidaEquivalencia
      ,Tipo
      ,IdProformaItem
	)
	values 	
	(
        @IdProformaItemReceta
      ,@IdProformaPadre
      ,@IdItemPadre
      ,@NumeroLineaPadre
      ,@IdItem
      ,@Cantidad
      ,@Descripcion
      ,@Observaciones
      ,@Estado
      ,@CategoriaMenu
      ,@TipoCocina
      ,@Equivalencia
      ,@UnidadMedidaEquivalencia
      ,@Tipo
      ,@IdProformaItem
	)";
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@IdProformaItemReceta", DbType.Int32, proformaItemReceta.IdProformaItemReceta);
            database.AddInParameter(cmd, "@IdProformaPadre", DbType.Int32, proformaItemReceta.IdProformaPadre);
            database.AddInParameter(cmd, "@IdItemPadre", DbType.Int32, proformaItemReceta.IdItemPadre);
            database.AddInParameter(cmd, "@NumeroLineaPadre", DbType.Int32, proformaItemReceta.NumeroLineaPadre);
            database.AddInParameter(cmd, "@IdItem", DbType.Int32, proformaItemReceta.IdItem);
            database.AddInParameter(cmd, "@Cantidad", DbType.Decimal, proformaItemReceta.Cantidad);
            database.AddInParameter(cmd, "@Descripcion", DbType.String, proformaItemReceta.Descripcion);
            database.AddInParameter(cmd, "@Observaciones", DbType.String, proformaItemReceta.Observaciones);
            // Estado is bound as a fixed-length ANSI string, while the other text columns go as
            // Unicode strings.
            database.AddInParameter(cmd, "@Estado", DbType.AnsiStringFixedLength, proformaItemReceta.Estado);
            database.AddInParameter(cmd, "@CategoriaMenu", DbType.String, proformaItemReceta.CategoriaMenu);
            database.AddInParameter(cmd, "@TipoCocina", DbType.String, proformaItemReceta.TipoCocina);
            // Cantidad and Equivalencia are the two decimal values, and both are passed through
            // unchanged.
            database.AddInParameter(cmd, "@Equivalencia", DbType.Decimal, proformaItemReceta.Equivalencia);
            database.AddInParameter(cmd, "@UnidadMedidaEquivalencia", DbType.String, proformaItemReceta.UnidadMedidaEquivalencia);
            database.AddInParameter(cmd, "@Tipo", DbType.String, proformaItemReceta.Tipo);
            database.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, proformaItemReceta.IdProformaItem);

            int resultado = database.ExecuteNonQuery(cmd);
            return resultado;
        }
        /// <summary>
        /// Uses the given entity only as a filter: its four key properties choose the rows, and its
        /// other properties are ignored. Returns an empty list when nothing matches.
        /// </summary>
        public List<Entidades.Ventas.ProformaItemReceta> Consultar(Entidades.Ventas.ProformaItemReceta proformaItemReceta)
        {
            DataSet ds = null;
            // Each condition is skipped when its parameter reaches SQL Server as NULL, so the
            // filters combine freely. For example, setting only IdProformaPadre returns every row
            // of that proforma, while all four NULL returns the whole table.
            string sql = @"SELECT IdProformaItemReceta
                                      ,IdProformaPadre
                                      ,IdItemPadre
                                      ,NumeroLineaPadre
                                      ,IdItem
                                      ,Cantidad
                                      ,Descripcion
                                      ,Observaciones
                                      ,Estado
                                      ,CategoriaMenu
                                      ,TipoCocina
                                      ,Equivalencia
                                      ,UnidadMedidaEquivalencia
                                      ,Tipo
                                      ,IdProformaItem
                                  FROM ProformaItemReceta
                                  Where  (@IdProformaItem is null or IdProformaItem = @IdProformaItem)
                                  and (@IdItemPadre  is null or IdItemPadre = @IdItemPadre)
                                  and (@IdProformaPadre  is null or IdProformaPadre = @IdProformaPadre)
                                  and (@NumeroLineaPadre  is null or NumeroLineaPadre = @NumeroLineaPadre)";
            List<Entidades.Ventas.ProformaItemReceta> l_proformaItemReceta = new List<Entidades.Ventas.ProformaItemReceta>();
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            // The parameters do not need to follow the order of the SQL text, because SqlClient
            // binds them by name.
            database.AddInParameter(cmd, "@IdItemPadre", DbType.Int32, proformaItemReceta.IdItemPadre);
            database.AddInParameter(cmd, "@IdProformaPadre", DbType.Int32, proformaItemReceta.IdProformaPadre);
            database.AddInParameter(cmd, "@NumeroLineaPadre", DbType.Int32, proformaItemReceta.NumeroLineaPadre);
            database.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, proformaItemReceta.IdProformaItem);
            ds = database.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    l_proformaItemReceta.Add(new Entidades.Ventas.ProformaItemReceta(dr));
                }
            }
            return l_proformaItemReceta;
        }
        /// <summary>
        /// Deletes every row that matches both IdProformaItem and IdProformaPadre and returns how
        /// many were removed, 0 when none match. Rows with the same IdProformaItem under a
        /// different IdProformaPadre are kept.
        /// </summary>
        public int Eliminar(int idProformaItem, int idProformaPadre)
        {
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            string sql = @"delete 	ProformaItemReceta
	                            where	IdProformaItem = @IdProformaItem
	                            and		IdProformaPadre = @IdProformaPadre";
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, idProformaItem);
            database.AddInParameter(cmd, "@IdProformaPadre", DbType.Int32, idProformaPadre);
            return database.ExecuteNonQuery(cmd);
        }
    }
    
}
