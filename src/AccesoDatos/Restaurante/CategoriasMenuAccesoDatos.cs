/*
 * Reads and writes rows of the CategoriaMenu table, keyed by the CategoriaMenu code string, with
 * parameterized SQL text run through an Enterprise Library SqlDatabase. Insertar, Modificar and
 * Eliminar each build a new SqlDatabase on ObtenerStringConexion and return the affected-row count
 * from ExecuteNonQuery. Obtener and Consultar turn DataSet rows into CategoriasMenu objects
 * through its DataRow constructor. Only Obtener may switch to ObtenerStringConexionNube, depending
 * on a stored parameter. No state is kept between calls, so the methods need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Entidades.Restaurante;

namespace AccesoDatos.Restaurante
{
    /// <summary>
    /// Holds no fields, so one instance can be shared or a new one created for each use.
    /// </summary>
    public class CategoriasMenuAccesoDatos
    {
        /// <summary>
        /// Writes every column, including the CategoriaMenu key. Nothing here generates that key,
        /// so the caller must choose the code. Returns 1 when the row is added.
        /// </summary>
        public int Insertar(CategoriasMenu categoriasMenu)
        {
            string consultaSQL = @"
                                insert into CategoriaMenu 	
	                                (
		                                CategoriaMenu
                                      ,Nombre
                                      ,Estado
                                      ,TipoCocina
                                      ,MostrarEnMenu
                                      ,Imagen
                                      ,ImprimirEnPedido
                                      ,MostraFiltroAppRestaurante
                                      ,NombreImpresora
	                                )
	                                values 	
	                                (
		                                @CategoriaMenu
                                      ,@Nombre
                                      ,@Estado
                                      ,@TipoCocina
                                      ,@MostrarEnMenu
                                      ,@Imagen
                                      ,@ImprimirEnPedido
                                      ,@MostraFiltroAppRestaurante
                                      ,@NombreImpresora
	                                )
                                ";

            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            // Parameters bind by name, so their order need not follow the column list. Imagen is
            // sent as DbType.Binary and the four flags as DbType.Boolean.
            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, categoriasMenu.CategoriaMenu);
            dataBase.AddInParameter(comando, "@Nombre", DbType.String, categoriasMenu.Nombre);
            dataBase.AddInParameter(comando, "@Estado", DbType.Boolean, categoriasMenu.Estado);
            dataBase.AddInParameter(comando, "@TipoCocina", DbType.String, categoriasMenu.TipoCocina);
            dataBase.AddInParameter(comando, "@MostrarEnMenu", DbType.Boolean, categoriasMenu.MostrarEnMenu);
            dataBase.AddInParameter(comando, "@Imagen", DbType.Binary, categoriasMenu.Imagen);
            dataBase.AddInParameter(comando, "@ImprimirEnPedido", DbType.Boolean, categoriasMenu.ImprimirEnPedido);
            dataBase.AddInParameter(comando, "@MostraFiltroAppRestaurante", DbType.Boolean, categoriasMenu.MostraFiltroAppRestaurante);
            dataBase.AddInParameter(comando, "@NombreImpresora", DbType.String, categoriasMenu.NombreImpresora);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Overwrites every non-key column of the row whose CategoriaMenu matches. A field the
        /// caller leaves unset is written as it is, not kept from the stored row. The code itself
        /// cannot be changed here. Returns 0 when no row has that code.
        /// </summary>
        public int Modificar(CategoriasMenu categoriasMenu)
        {           
            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            string consultaSQL = @"update	CategoriaMenu
	                            set Nombre = @Nombre
                                  ,Estado= @Estado
                                  ,TipoCocina= @TipoCocina
                                  ,MostrarEnMenu= @MostrarEnMenu
                                  ,Imagen= @Imagen
                                  ,ImprimirEnPedido= @ImprimirEnPedido
                                  ,MostraFiltroAppRestaurante= @MostraFiltroAppRestaurante
                                  ,NombreImpresora = @NombreImpresora
	                            where	CategoriaMenu = @CategoriaMenu";

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            // @CategoriaMenu only selects the row in the where clause and is never assigned.
            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, categoriasMenu.CategoriaMenu);
            dataBase.AddInParameter(comando, "@Nombre", DbType.String, categoriasMenu.Nombre);
            dataBase.AddInParameter(comando, "@Estado", DbType.Boolean, categoriasMenu.Estado);
            dataBase.AddInParameter(comando, "@TipoCocina", DbType.String, categoriasMenu.TipoCocina);
            dataBase.AddInParameter(comando, "@MostrarEnMenu", DbType.Boolean, categoriasMenu.MostrarEnMenu);
            dataBase.AddInParameter(comando, "@Imagen", DbType.Binary, categoriasMenu.Imagen);
            dataBase.AddInParameter(comando, "@ImprimirEnPedido", DbType.Boolean, categoriasMenu.ImprimirEnPedido);
            dataBase.AddInParameter(comando, "@MostraFiltroAppRestaurante", DbType.Boolean, categoriasMenu.MostraFiltroAppRestaurante);
            dataBase.AddInParameter(comando, "@NombreImpresora", DbType.String, categoriasMenu.NombreImpresora);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Reads only the CategoriaMenu of the argument. Returns the number of deleted rows, 0 when
        /// the code is absent.
        /// </summary>
        public int Eliminar(CategoriasMenu categoriasMenu)
        {
            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            string consultaSQL = @"delete	CategoriaMenu	                            
	                            where	CategoriaMenu = @CategoriaMenu";

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, categoriasMenu.CategoriaMenu);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Returns the first matching row, or null when nothing matches. A null code makes the
        /// where condition true for every row, so it returns whichever row the server lists first
        /// rather than failing.
        /// </summary>
        public CategoriasMenu Obtener(CategoriasMenu categoriasMenu)
        {
            DataSet conjuntoResultados = null;
            string consultaSQL = @"SELECT CategoriaMenu
                                  ,Nombre
                                  ,Estado
                                  ,TipoCocina
                                  ,MostrarEnMenu
                                  ,Imagen
                                  ,ImprimirEnPedido
                                  ,MostraFiltroAppRestaurante
                                  ,NombreImpresora
                              FROM dbo.CategoriaMenu
	                            where	(@CategoriaMenu is null or CategoriaMenu = @CategoriaMenu)";

            CategoriasMenu _categoriaMenu;


            // Looks up the stored parameter with IdParametro 36 to choose which connection string
            // this read uses. The lookup runs on every call, before the main query.
            BelbeFen.PuntoVenta.AccesoDatos.ParametroAccesoDatos _parametroAccesoDatos = new BelbeFen.PuntoVenta.AccesoDatos.ParametroAccesoDatos();
            BelbeFen.PuntoVenta.Entidades.Parametro _AppNuevos = _parametroAccesoDatos.Obtener(new BelbeFen.PuntoVenta.Entidades.Parametro { IdParametro = 36 });

            string _stringConexion = "";

            // Only a Valor of exactly "1" selects ObtenerStringConexionNube. A missing parameter
            // or any other value, such as "0" or " 1", falls back to ObtenerStringConexion, the
            // string every other method in this class uses.
            if (_AppNuevos != null && _AppNuevos.Valor == "1")
            { _stringConexion = Comun.Utilidades.ObtenerStringConexionNube(); }
            else
            { _stringConexion = Comun.Utilidades.ObtenerStringConexion(); }

            SqlDatabase dataBase = new SqlDatabase(_stringConexion);
            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);
            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, categoriasMenu.CategoriaMenu);

            conjuntoResultados = dataBase.ExecuteDataSet(comando);
            // A null DataSet, a DataSet with no table and an empty table all lead to the null
            // result.
            if (conjuntoResultados != null && conjuntoResultados.Tables.Count > 0 && conjuntoResultados.Tables[0].Rows.Count > 0)
            {
                _categoriaMenu = new Entidades.Restaurante.CategoriasMenu(conjuntoResultados.Tables[0].Rows[0]);
            }
            else
            {
                _categoriaMenu = null;
            }

            return _categoriaMenu;
        }

        /// <summary>
        /// Each filter whose value is null is switched off by its "is null or" clause. For example,
        /// with TipoCocina "X" and the other three values null, it returns every category of that
        /// TipoCocina whatever its Estado or MostrarEnMenu. With all four null it returns the whole
        /// table. It always returns a list, empty when no row matches, never null.
        /// </summary>
        public List<CategoriasMenu> Consultar(CategoriasMenu categoriasMenu)
        {
            DataSet conjuntoResultados = null;
            List<CategoriasMenu> listaCategoriasMenu = new List<CategoriasMenu>();            
            string consultaSQL = @"SELECT CategoriaMenu
                                  ,Nombre
                                  ,Estado
                                  ,TipoCocina
                                  ,MostrarEnMenu
                                  ,Imagen
                                  ,ImprimirEnPedido
                                  ,MostraFiltroAppRestaurante
                                  ,NombreImpresora
                              FROM dbo.CategoriaMenu
	                            where	(@CategoriaMenu is null or CategoriaMenu = @CategoriaMenu)
	                            and		(@TipoCocina is null or TipoCocina = @TipoCocina)
                                and		(@Estado is null or Estado = @Estado)
                                and		(@MostrarEnMenu is null or MostrarEnMenu = @MostrarEnMenu)
                            ";

            // Unlike Obtener, this read always uses ObtenerStringConexion.
            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);
            dataBase.AddInParameter(comando, "@CategoriaMenu", DbType.String, categoriasMenu.CategoriaMenu);
            dataBase.AddInParameter(comando, "@Estado", DbType.Boolean, categoriasMenu.Estado);
            dataBase.AddInParameter(comando, "@TipoCocina", DbType.String, categoriasMenu.TipoCocina);
            dataBase.AddInParameter(comando, "@MostrarEnMenu", DbType.Boolean, categoriasMenu.MostrarEnMenu);

            conjuntoResultados = dataBase.ExecuteDataSet(comando);
            if (conjuntoResultados != null && conjuntoResultados.Tables.Count > 0 && conjuntoResultados.Tables[0].Rows.Count > 0)
            {
                // Rows are added in the order the server returns them, since the query has no
                // order by.
                foreach (DataRow _fila in conjuntoResultados.Tables[0].Rows)
                {
                    listaCategoriasMenu.Add(new Entidades.Restaurante.CategoriasMenu(_fila));
                }
            }

            return listaCategoriasMenu;
        }
    }
}
