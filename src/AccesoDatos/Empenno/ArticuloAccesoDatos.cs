/*
 * Reads and writes pawned-article rows in the Articulo table of a SQL Server database through
 * Enterprise Library's SqlDatabase. Insertar and Modificar copy each column value from an Articulo
 * into named parameters and return the affected-row count from ExecuteNonQuery. Consultar builds a
 * filtered SELECT joined to Cliente and turns each result row into an Articulo through its DataRow
 * constructor. Each method creates its own SqlDatabase from Utilidades.ObtenerStringConexion, so
 * no state is kept between calls and they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Entidades.Empenno;
using Comun;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace AccesoDatos.Empenno
{
    public class ArticuloAccesoDatos
    {
        /// <summary>
        /// Inserts one row with all sixteen columns, including the key IdArticulo, so the caller
        /// must fill in the key value before calling. The result is the ExecuteNonQuery
        /// affected-row count.
        /// </summary>
        public int Insertar(Articulo articulo)
        {
            string sql = @"insert into Articulo 	
	                            (
		                            IdArticulo
                                  ,Tipo
                                  ,FechaIngreso
                                  ,Serie
                                  ,Marca
                                  ,Color
                                  ,Modelo
                                  ,Codigo
                                  ,Caracteristicas
                                  ,PrecioVendido
                                  ,DiasDeGracia
                                  ,MontoEmpeno
                                  ,DiasPlazo
                                  ,Estado
                                  ,Interes
                                  ,IdCliente 
	                            )
	                            values 	
	                            (
		                           @IdArticulo
                                  ,@Tipo
                                  ,@FechaIngreso
                                  ,@Serie
                                  ,@Marca
                                  ,@Color
                                  ,@Modelo
                                  ,@Codigo
                                  ,@Caracteristicas
                                  ,@PrecioVendido
                                  ,@DiasDeGracia
                                  ,@MontoEmpeno
                                  ,@DiasPlazo
                                  ,@Estado
                                  ,@Interes
                                  ,@IdCliente 
	                            )";

            // Each parameter name must match an @ placeholder in the SQL text above. The DbType
            // sets the SQL type sent, for example Decimal for the price, loan amount and interest
            // columns.
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@IdArticulo", DbType.Int32, articulo.IdArticulo);
            db.AddInParameter(cmd, "@Tipo", DbType.String, articulo.Tipo);
            db.AddInParameter(cmd, "@FechaIngreso", DbType.DateTime, articulo.FechaIngreso);
            db.AddInParameter(cmd, "@Serie", DbType.String, articulo.Serie);
            db.AddInParameter(cmd, "@Marca", DbType.String, articulo.Marca);
            db.AddInParameter(cmd, "@Color", DbType.String, articulo.Color);
            db.AddInParameter(cmd, "@Modelo", DbType.String, articulo.Modelo);
            db.AddInParameter(cmd, "@Codigo", DbType.String, articulo.Codigo);
            db.AddInParameter(cmd, "@Caracteristicas", DbType.String, articulo.Caracteristicas);
            db.AddInParameter(cmd, "@PrecioVendido", DbType.Decimal, articulo.PrecioVendido);
            db.AddInParameter(cmd, "@DiasDeGracia", DbType.Int32, articulo.DiasDeGracia);
            db.AddInParameter(cmd, "@MontoEmpeno", DbType.Decimal, articulo.MontoEmpeno);
            db.AddInParameter(cmd, "@DiasPlazo", DbType.Int32, articulo.DiasPlazo);
            db.AddInParameter(cmd, "@Estado", DbType.String, articulo.Estado);
            db.AddInParameter(cmd, "@Interes", DbType.Decimal, articulo.Interes);
            db.AddInParameter(cmd, "@IdCliente", DbType.Int32, articulo.IdCliente);

            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Overwrites every column of the row whose IdArticulo matches, except IdArticulo itself
        /// and FechaIngreso. The SET list leaves FechaIngreso out, so the entry date keeps the
        /// value it was inserted with. A result of 0 means no row had that key.
        /// </summary>
        public int Modificar(Articulo articulo)
        {
            string sql = @"update	Articulo
	                    set 	    Tipo= @Tipo
                                  ,Serie= @Serie
                                  ,Marca= @Marca
                                  ,Color= @Color
                                  ,Modelo= @Modelo
                                  ,Codigo= @Codigo
                                  ,Caracteristicas= @Caracteristicas
                                  ,PrecioVendido= @PrecioVendido
                                  ,DiasDeGracia= @DiasDeGracia
                                  ,MontoEmpeno= @MontoEmpeno
                                  ,DiasPlazo= @DiasPlazo
                                  ,Estado= @Estado
                                  ,Interes= @Interes
                                  ,IdCliente= @IdCliente
	                    where	IdArticulo= @IdArticulo ";

            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@IdArticulo", DbType.Int32, articulo.IdArticulo);
            db.AddInParameter(cmd, "@Tipo", DbType.String, articulo.Tipo);
            db.AddInParameter(cmd, "@FechaIngreso", DbType.DateTime, articulo.FechaIngreso);
            db.AddInParameter(cmd, "@Serie", DbType.String, articulo.Serie);
            db.AddInParameter(cmd, "@Marca", DbType.String, articulo.Marca);
            db.AddInParameter(cmd, "@Color", DbType.String, articulo.Color);
            db.AddInParameter(cmd, "@Modelo", DbType.String, articulo.Modelo);
            db.AddInParameter(cmd, "@Codigo", DbType.String, articulo.Codigo);
            db.AddInParameter(cmd, "@Caracteristicas", DbType.String, articulo.Caracteristicas);
            db.AddInParameter(cmd, "@PrecioVendido", DbType.Decimal, articulo.PrecioVendido);
            db.AddInParameter(cmd, "@DiasDeGracia", DbType.Int32, articulo.DiasDeGracia);
            db.AddInParameter(cmd, "@MontoEmpeno", DbType.Decimal, articulo.MontoEmpeno);
            db.AddInParameter(cmd, "@DiasPlazo", DbType.Int32, articulo.DiasPlazo);
            db.AddInParameter(cmd, "@Estado", DbType.String, articulo.Estado);
            db.AddInParameter(cmd, "@Interes", DbType.Decimal, articulo.Interes);
            db.AddInParameter(cmd, "@IdCliente", DbType.Int32, articulo.IdCliente);

            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Returns articles together with the client's name, highest key first. Each filter
        /// argument that is null is skipped, while an empty string still filters for an empty
        /// value. When top parses as an integer, it limits the number of rows.
        /// </summary>
        public List<Articulo> Consultar(string codigo, string estado, string nombreCliente, string top)
        {
            DataSet ds = null;
            // A numeric top such as "5" becomes "top(5)" in the SELECT. Text that does not parse,
            // like "abc", becomes empty, so no limit is applied. A null or empty top is left as is
            // and concatenates as nothing.
            if (!String.IsNullOrEmpty(top))
            {
                int cantidad;
                top = Int32.TryParse(top, out cantidad) ? "top(" + cantidad + ")" : "";
            }
            // The WHERE 1 = 1 lets each optional filter below be appended with a leading and,
            // whatever combination is present. The left join keeps articles with no matching
            // client and gives them a null NombreCliente.
            string sql = " SELECT " + top + @" a.IdArticulo
            , a.Tipo
            ,a.FechaIngreso
          ,a.Serie
          ,a.Marca
          ,a.Color
          ,a.Modelo
          ,a.Codigo
          ,a.Caracteristicas
          ,a.PrecioVendido
          ,a.DiasDeGracia
          ,a.MontoEmpeno
          ,a.DiasPlazo
          ,a.Estado
          ,a.Interes
          ,a.IdCliente
          ,c.Nombre as NombreCliente
            FROM Articulo a
            left  join Cliente c on c.IdCliente = a.IdCliente
	        where 1 = 1 ";

            // Filter values are sent as SqlParameters instead of being pasted into the SQL text.
            // Each parameter is added in the same block as its clause, so names and placeholders
            // stay paired.
            List<SqlParameter> lparametros = new List<SqlParameter>();
            if (codigo != null)
            {
                sql += @" and  (a.Codigo = @Codigo) ";
                lparametros.Add(new SqlParameter("@Codigo", codigo));
            }
            if (estado != null)
            {
                sql += @" and  (a.Estado = @Estado) ";
                lparametros.Add(new SqlParameter("@Estado", estado));
            }
            if (nombreCliente != null)
            {
                // Matches any client name that contains the given text, for example "ana" matches
                // "Mariana". Because the condition is on c.Nombre, articles without a client drop
                // out whenever this filter is used.
                sql += @" and  (c.Nombre like '%' + @NombreCliente + '%' ) ";
                lparametros.Add(new SqlParameter("@NombreCliente", nombreCliente));
            }

            // Descending key order puts the highest IdArticulo first, so with top(5) the result is
            // the five highest-numbered matching articles.
            sql += @" Order by a.IdArticulo desc";

            List<Articulo> lRetorno = new List<Articulo>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(sql);
            cmd.Parameters.AddRange(lparametros.ToArray());
            ds = db.ExecuteDataSet(cmd);
            // When nothing matches, the method returns an empty list rather than null, so callers
            // can iterate without a null check.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    lRetorno.Add(new Articulo(dr));
                }
            }
            return lRetorno;
        }
    }
}
