/*
 * Keeps rows of the ItemReceta table, each tying an IdItem to an IdItemHijo and a CategoriaMenu
 * code with a quantity, a minimum quantity, a price and two flags. Insertar and Modificar send
 * every column as parameters on a new SqlDatabase built from ObtenerStringConexion and return the
 * affected-row count from ExecuteNonQuery. Consultar filters on any mix of IdItem, IdItemHijo and
 * CategoriaMenu. It joins CategoriaMenu to add the category name before mapping each row through
 * the ItemReceta DataRow constructor. EliminarPorItem removes all rows of one IdItem in a single
 * statement.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Entidades.Restaurante;

namespace AccesoDatos.Restaurante
{
    public class ItemRecetaAccesoDatos
    {
        /// <summary>
        /// IdItemReceta comes from the caller and is written explicitly, so nothing here generates
        /// it. Returns 1 when the row is added.
        /// </summary>
        public int Insertar(ItemReceta itemReceta)
        {
            string consultaSQL = @"
                                insert into ItemReceta 	
	                                (
		                                IdItemReceta
                                        ,IdItem
                                        ,IdItemHijo
                                        ,CategoriaMenu
                                        ,Cantidad
                                        ,PrecioUnitarioConImpuesto
                                        ,EsOpcional
                                        ,CantidadMin
                                        ,EsIntercambiable
	                                )
	                                values 	
	                                (

		                                @IdItemReceta
                                ,@IdItem
                                ,@IdItemHijo
                                      ,@CategoriaMenu
                                      ,@Cantidad
                                      ,@PrecioUnitarioConImpuesto
                                      ,@EsOpcional
                                      ,@CantidadMin
                                        ,@EsIntercambiable
	                                )
                                ";

            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);
            
            // Parameters bind by name, so @IdItemHijo can be added after @EsOpcional even though
            // the column list has it third.
            dataBase.AddInParameter(comando, "@IdItemReceta", DbType.Int32, itemReceta.IdItemReceta);
            dataBase.AddInParameter(comando, "@IdItem", DbType.Int32, itemReceta.IdItem);
            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, itemReceta.CategoriaMenu);
            dataBase.AddInParameter(comando, "@Cantidad", DbType.Decimal, itemReceta.Cantidad);
            dataBase.AddInParameter(comando, "@PrecioUnitarioConImpuesto", DbType.Decimal, itemReceta.PrecioUnitarioConImpuesto);
            dataBase.AddInParameter(comando, "@EsOpcional", DbType.Boolean, itemReceta.EsOpcional);
            dataBase.AddInParameter(comando, "@IdItemHijo", DbType.Int32, itemReceta.IdItemHijo);
            dataBase.AddInParameter(comando, "@CantidadMin", DbType.Decimal, itemReceta.CantidadMin);
            dataBase.AddInParameter(comando, "@EsIntercambiable", DbType.Boolean, itemReceta.EsIntercambiable);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Finds the row by IdItemReceta and overwrites all eight other columns, including IdItem,
        /// so a row can be moved to another item. Values left unset on the argument are written as
        /// they are. Returns 0 when no row has that id.
        /// </summary>
        public int Modificar(ItemReceta itemReceta)
        {           
            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            string consultaSQL = @"update	ItemReceta
	                            set IdItem = @IdItem
                                  ,CategoriaMenu = @CategoriaMenu
                                  ,Cantidad = @Cantidad
                                  ,PrecioUnitarioConImpuesto= @PrecioUnitarioConImpuesto
                                  ,EsOpcional= @EsOpcional
                                  ,IdItemHijo= @IdItemHijo
                                  ,CantidadMin= @CantidadMin
                                  ,EsIntercambiable= @EsIntercambiable
	                            where	IdItemReceta = @IdItemReceta ";

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            dataBase.AddInParameter(comando, "@IdItemReceta", DbType.Int32, itemReceta.IdItemReceta);
            dataBase.AddInParameter(comando, "@IdItem", DbType.Int32, itemReceta.IdItem);
            dataBase.AddInParameter(comando, "@IdItemHijo", DbType.Int32, itemReceta.IdItemHijo);
            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, itemReceta.CategoriaMenu);
            dataBase.AddInParameter(comando, "@Cantidad", DbType.Decimal, itemReceta.Cantidad);
            dataBase.AddInParameter(comando, "@PrecioUnitarioConImpuesto", DbType.Decimal, itemReceta.PrecioUnitarioConImpuesto);
            dataBase.AddInParameter(comando, "@EsOpcional", DbType.Boolean, itemReceta.EsOpcional);
            dataBase.AddInParameter(comando, "@CantidadMin", DbType.Decimal, itemReceta.CantidadMin);
            dataBase.AddInParameter(comando, "@EsIntercambiable", DbType.Boolean, itemReceta.EsIntercambiable);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// A null IdItem, IdItemHijo or CategoriaMenu drops that filter. For example, with only
        /// IdItem 5 set, it returns every row of item 5 whatever its IdItemHijo or category. With
        /// all three null it returns every row.
        /// </summary>
        public List<ItemReceta> Consultar(ItemReceta itemReceta)
        {
            DataSet conjuntoResultados = null;
            List<ItemReceta> listaItemReceta = new List<ItemReceta>();
            // The left join keeps rows whose CategoriaMenu is null or has no matching category;
            // for those, NombreCategoriaMenu comes back NULL. That alias is the column name the
            // DataRow given to ItemReceta carries for the category name.
            string consultaSQL = @"SELECT ir.IdItemReceta
                                  ,ir.IdItem
                                  ,ir.CategoriaMenu
                                  ,ir.Cantidad
                                  ,ir.PrecioUnitarioConImpuesto
                                  ,ir.EsOpcional
                                  ,ir.IdItemHijo
                                  ,cm.Nombre as NombreCategoriaMenu
                                  ,ir.CantidadMin
                                  ,ir.EsIntercambiable
                          FROM ItemReceta ir
                            left join CategoriaMenu cm on ir.CategoriaMenu= cm.CategoriaMenu
	                            where	(@IdItem is null or ir.IdItem = @IdItem)
                                and (@IdItemHijo is null or ir.IdItemHijo = @IdItemHijo)
                                and (@CategoriaMenu is null or ir.CategoriaMenu = @CategoriaMenu)
                            ";

            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);
            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, itemReceta.CategoriaMenu);
            dataBase.AddInParameter(comando, "@IdItem", DbType.Int32, itemReceta.IdItem);
            dataBase.AddInParameter(comando, "@IdItemHijo", DbType.Int32, itemReceta.IdItemHijo);
        
            conjuntoResultados = dataBase.ExecuteDataSet(comando);
            // A missing or empty result leaves the list empty; the method never returns null.
            if (conjuntoResultados != null && conjuntoResultados.Tables.Count > 0 && conjuntoResultados.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow _fila in conjuntoResultados.Tables[0].Rows)
                {
                    listaItemReceta.Add(new Entidades.Restaurante.ItemReceta(_fila));
                }
            }

            return listaItemReceta;
        }

        /// <summary>
        /// Deletes every row whose IdItem matches, for example all 3 rows of one item, and returns
        /// that count. Rows where the item appears only as IdItemHijo are left in place.
        /// </summary>
        public int EliminarPorItem(int idItem)
        {
            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            string consultaSQL = @"delete 	from ItemReceta
	                            where	IdItem = @IdItem";

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);
            dataBase.AddInParameter(comando, "@IdItem", DbType.Int32, idItem);

            return dataBase.ExecuteNonQuery(comando);
        }

    }
}
