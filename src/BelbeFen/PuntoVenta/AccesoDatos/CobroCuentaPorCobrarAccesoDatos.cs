/*
 * Reads and writes the rows that link a payment to a receivable in SQL Server, through the
 * Enterprise Library SqlDatabase wrapper. Each method builds its own database object from
 * Utilidades.ObtenerStringConexion, binds entity properties as input parameters and executes the
 * command, so no connection or state is kept between calls. Insertar, Modificar and Eliminar run
 * stored procedures and return the row count the server reports. The read methods turn DataSet
 * rows into entities through the CobroCuentaPorCobrar(DataRow) constructor. Existe relies on
 * Obtener, and Consultar runs inline SQL that also joins the receivable and its invoice.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using BelbeFen.PuntoVenta.Entidades;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class CobroCuentaPorCobrarAccesoDatos
    {
        /// <summary>
        /// Only IdCobroCuentaPorCobrar of the argument matters here, because that is the only value
        /// Obtener binds; true means the lookup returned at least one row.
        /// </summary>
        public bool Existe(CobroCuentaPorCobrar cobroCuentaPorCobrar)
        {
            return Obtener(cobroCuentaPorCobrar) != null;
        }

        /// <summary>
        /// The key is sent as an ordinary input parameter, so the caller supplies the id and no
        /// generated value is read back. The result is the ExecuteNonQuery count, not the new id.
        /// </summary>
        public Int32 Insertar(CobroCuentaPorCobrar cobroCuentaPorCobrar)
        {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paInsertarCobroCuentaPorCobrar");

            db.AddInParameter(cmd, "@IdCobroCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCobroCuentaPorCobrar);
            db.AddInParameter(cmd, "@IdCobro", DbType.Int32, cobroCuentaPorCobrar.IdCobro);
            db.AddInParameter(cmd, "@IdCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCuentaPorCobrar);
            db.AddInParameter(cmd, "@SaldoInicial", DbType.Decimal, cobroCuentaPorCobrar.SaldoInicial);
            db.AddInParameter(cmd, "@MontoCobrado", DbType.Decimal, cobroCuentaPorCobrar.MontoCobrado);
            db.AddInParameter(cmd, "@Interes", DbType.Decimal, cobroCuentaPorCobrar.Interes);
            db.AddInParameter(cmd, "@SaldoFinal", DbType.Decimal, cobroCuentaPorCobrar.SaldoFinal);

            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Binds the same seven parameters as Insertar; the stored procedure decides which row the
        /// key selects.
        /// </summary>
        public Int32 Modificar(CobroCuentaPorCobrar cobroCuentaPorCobrar)
        {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paModificarCobroCuentaPorCobrar");

            db.AddInParameter(cmd, "@IdCobroCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCobroCuentaPorCobrar);
            db.AddInParameter(cmd, "@IdCobro", DbType.Int32, cobroCuentaPorCobrar.IdCobro);
            db.AddInParameter(cmd, "@IdCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCuentaPorCobrar);
            db.AddInParameter(cmd, "@SaldoInicial", DbType.Decimal, cobroCuentaPorCobrar.SaldoInicial);
            db.AddInParameter(cmd, "@MontoCobrado", DbType.Decimal, cobroCuentaPorCobrar.MontoCobrado);
            db.AddInParameter(cmd, "@Interes", DbType.Decimal, cobroCuentaPorCobrar.Interes);
            db.AddInParameter(cmd, "@SaldoFinal", DbType.Decimal, cobroCuentaPorCobrar.SaldoFinal);

            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Only the key is bound, so every other property of the argument is ignored.
        /// </summary>
        public Int32 Eliminar(CobroCuentaPorCobrar cobroCuentaPorCobrar)
        {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paEliminarCobroCuentaPorCobrar");
            db.AddInParameter(cmd, "@IdCobroCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCobroCuentaPorCobrar);

            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// The parameter variable is reused to hold the result; reassigning it does not change the
        /// caller's reference, so the caller must use the return value.
        /// </summary>
        public CobroCuentaPorCobrar Obtener(CobroCuentaPorCobrar cobroCuentaPorCobrar)
        {
            var ds = default(DataSet);
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerCobroCuentaPorCobrar");

            db.AddInParameter(cmd, "@IdCobroCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCobroCuentaPorCobrar);

            ds = db.ExecuteDataSet(cmd);

            // Guards against a missing table or an empty result before indexing Tables[0]; only
            // the first row is used, and the null result is what Existe tests.
            if ((ds != null && ds.Tables.Count > 0) && ds.Tables[0].Rows.Count > 0) {
                cobroCuentaPorCobrar = new CobroCuentaPorCobrar(ds.Tables[0].Rows[0]);
            }
            else {
                cobroCuentaPorCobrar = null;
            }

            return cobroCuentaPorCobrar;
        }

        /// <summary>
        /// Returns an empty list rather than null when the procedure yields no rows.
        /// </summary>
        public List<CobroCuentaPorCobrar> ObtenerTodos()
        {
            var ds = default(DataSet);
            List<CobroCuentaPorCobrar> colCobroCuentaPorCobrar = new List<CobroCuentaPorCobrar>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerTodosCobroCuentaPorCobrar");

            ds = db.ExecuteDataSet(cmd);

            if ((ds != null && ds.Tables.Count > 0) && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                    colCobroCuentaPorCobrar.Add(new CobroCuentaPorCobrar(dr));
            }

            return colCobroCuentaPorCobrar;
        }

        public List<CobroCuentaPorCobrar> Consultar(CobroCuentaPorCobrar cobroCuentaPorCobrar)
        {
            var ds = default(DataSet);
		    // Each filter has the form "@X is null or column = @X", so a parameter that is NULL on
		    // the server turns that condition off. For example, IdCobro = 5 with every other
		    // parameter NULL returns every link for payment 5. numeroFactura takes the electronic
		    // voucher number when it is present and non-empty, otherwise Numero as varchar(20),
		    // e.g. NULL and 1234 give '1234'. The inner join drops links with no matching
		    // receivable; the left join keeps links whose receivable has no invoice.
		    // IdCuentaPorCobrar is qualified because both joined tables have that column.
		    string sSQL = 
                    @"select	IdCobroCuentaPorCobrar,
			                            IdCobro,
			                            ccpc.IdCuentaPorCobrar,
			                            SaldoInicial,
			                            MontoCobrado,
			                            Interes,
			                            SaldoFinal,
			                            cpc.IdFactura,
			                            case when ISNULL( f.NumeroComprobanteElectronico, '') = '' 
                                            then CONVERT(varchar(20), f.Numero ) 
                                        else f.NumeroComprobanteElectronico 
                                        END AS  numeroFactura,
                                        f.Moneda

	                            from	CobroCuentaPorCobrar ccpc
	                            inner join CuentaPorCobrar cpc on cpc.IdCuentaPorCobrar = ccpc.IdCuentaPorCobrar
	                            left join Factura f on f.IdFactura= cpc.IdFactura
	                            where	(@IdCobroCuentaPorCobrar is null or IdCobroCuentaPorCobrar = @IdCobroCuentaPorCobrar)
	                            and		(@IdCobro is null or IdCobro = @IdCobro)
	                            and		(@IdCuentaPorCobrar is null or ccpc.IdCuentaPorCobrar = @IdCuentaPorCobrar)
	                            and		(@SaldoInicial is null or SaldoInicial = @SaldoInicial)
	                            and		(@MontoCobrado is null or MontoCobrado = @MontoCobrado)
	                            and		(@Interes is null or Interes = @Interes)
	                            and		(@SaldoFinal is null or SaldoFinal = @SaldoFinal)";
            List<CobroCuentaPorCobrar> colCobroCuentaPorCobrar = new List<CobroCuentaPorCobrar>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            // Runs as a text command with the same named parameters as the procedures, so each
            // name must match a placeholder in sSQL.
            DbCommand cmd = db.GetSqlStringCommand(sSQL);

            db.AddInParameter(cmd, "@IdCobroCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCobroCuentaPorCobrar);
            db.AddInParameter(cmd, "@IdCobro", DbType.Int32, cobroCuentaPorCobrar.IdCobro);
            db.AddInParameter(cmd, "@IdCuentaPorCobrar", DbType.Int32, cobroCuentaPorCobrar.IdCuentaPorCobrar);
            db.AddInParameter(cmd, "@SaldoInicial", DbType.Decimal, cobroCuentaPorCobrar.SaldoInicial);
            db.AddInParameter(cmd, "@MontoCobrado", DbType.Decimal, cobroCuentaPorCobrar.MontoCobrado);
            db.AddInParameter(cmd, "@Interes", DbType.Decimal, cobroCuentaPorCobrar.Interes);
            db.AddInParameter(cmd, "@SaldoFinal", DbType.Decimal, cobroCuentaPorCobrar.SaldoFinal);

            ds = db.ExecuteDataSet(cmd);

            if ((ds != null && ds.Tables.Count > 0) && ds.Tables[0].Rows.Count > 0)
            {
                // Each row, including the joined invoice columns, is handed to the same DataRow
                // constructor that Obtener uses.
                foreach (DataRow dr in ds.Tables[0].Rows)
                    colCobroCuentaPorCobrar.Add(new CobroCuentaPorCobrar(dr));
            }

            return colCobroCuentaPorCobrar;
        }
    }
}
