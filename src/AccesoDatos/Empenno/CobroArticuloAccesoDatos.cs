/*
 * Stores and reads CobroArticulo rows, each tying an IdCobro to an IdArticulo with a charged
 * amount and a charge type. Insertar and Modificar map the entity's five fields to named
 * parameters. Consultar optionally filters by article and converts each DataRow through the
 * CobroArticulo constructor. Every call builds its own SqlDatabase from the shared connection
 * string, so no state is kept between calls.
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
    public class CobroArticuloAccesoDatos
    {
        /// <summary>
        /// Inserts all five columns, including the key IdCobroArticuo, which the caller must fill
        /// in. The result is the affected-row count.
        /// </summary>
        public int Insertar(CobroArticulo cobroArticulo)
        {
            string sql = @"insert into CobroArticulo 	
	                            (
		                            IdCobroArticuo
                                  ,IdCobro
                                  ,IdArticulo
                                  ,MontoCobrado
                                  ,TipoCobro
	                            )
	                            values 	
	                            (
		                           @IdCobroArticuo
                                  ,@IdCobro
                                  ,@IdArticulo
                                  ,@MontoCobrado
                                  ,@TipoCobro
	                            )";

            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@IdCobroArticuo", DbType.Int32, cobroArticulo.IdCobroArticuo);
            db.AddInParameter(cmd, "@IdCobro", DbType.Int32, cobroArticulo.IdCobro);
            db.AddInParameter(cmd, "@IdArticulo", DbType.Int32, cobroArticulo.IdArticulo);
            db.AddInParameter(cmd, "@MontoCobrado", DbType.Decimal, cobroArticulo.MontoCobrado);
            db.AddInParameter(cmd, "@TipoCobro", DbType.String, cobroArticulo.TipoCobro);

            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Updates the four non-key columns of the row whose IdCobroArticuo matches. A result of 0
        /// means no row had that key.
        /// </summary>
        public int Modificar(CobroArticulo cobroArticulo)
        {
            string sql = @"update	CobroArticulo
	                    set 	   IdCobro = @IdCobro
                                  ,IdArticulo = @IdArticulo
                                  ,MontoCobrado = @MontoCobrado
                                  ,TipoCobro = @TipoCobro
	                    where	IdCobroArticuo= @IdCobroArticuo ";

            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@IdCobroArticuo", DbType.Int32, cobroArticulo.IdCobroArticuo);
            db.AddInParameter(cmd, "@IdCobro", DbType.Int32, cobroArticulo.IdCobro);
            db.AddInParameter(cmd, "@IdArticulo", DbType.Int32, cobroArticulo.IdArticulo);
            db.AddInParameter(cmd, "@MontoCobrado", DbType.Decimal, cobroArticulo.MontoCobrado);
            db.AddInParameter(cmd, "@TipoCobro", DbType.String, cobroArticulo.TipoCobro);

            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// A null idArticulo skips the filter and returns every CobroArticulo row, while a value
        /// limits the rows to that article. No ORDER BY is given, so row order is whatever SQL
        /// Server returns.
        /// </summary>
        public List<CobroArticulo> Consultar(int? idArticulo)
        {
            DataSet ds = null;
            // The embedded \r\n and \t only lay out the SQL text. The where 1 = 1 lets the
            // optional and clause be appended.
            string sql = " SELECT  IdCobroArticuo\r\n              ,IdCobro\r\n              ,IdArticulo\r\n              " +
                         ",MontoCobrado\r\n              ,TipoCobro\r\n            FROM CobroArticulo\r\n\t        where 1 = 1 ";

            List<SqlParameter> lparametros = new List<SqlParameter>();
            if (idArticulo.HasValue)
            {
                sql += @" and  (IdArticulo = @IdArticulo) ";
                lparametros.Add(new SqlParameter("@IdArticulo", idArticulo));
            }
            List<CobroArticulo> lRetorno = new List<CobroArticulo>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetSqlStringCommand(sql);
            cmd.Parameters.AddRange(lparametros.ToArray());
            ds = db.ExecuteDataSet(cmd);
            // When nothing matches, the method returns an empty list rather than null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    lRetorno.Add(new CobroArticulo(dr));
                }
            }
            return lRetorno;
        }
    }
}
