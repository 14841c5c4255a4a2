/*
 * Reads and writes the rows that record how a payment was applied to a payable account, with
 * opening balance, amount paid, interest and closing balance. Insertar and Consultar run SQL text
 * written here, while Modificar, Eliminar, Obtener and ObtenerTodos call stored procedures. Every
 * method builds a fresh SqlDatabase per call and passes values as typed parameters. Consultar
 * joins each row to its payable account and, where one exists, the purchase behind it, so its rows
 * carry columns beyond the table's own. Existe runs Obtener and checks for null.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;
 
namespace BelbeFen.PuntoVenta.AccesoDatos {
	
	public class PagoCuentaPorPagarAccesoDatos {
		
		/// <summary>
		/// Same lookup as Obtener; true only when the procedure returns at least one row for the
		/// given IdPagoCuentaPorPagar.
		/// </summary>
		public bool Existe(PagoCuentaPorPagar pagoCuentaPorPagar)	{
			return Obtener(pagoCuentaPorPagar)  != null;
		}
		
		public int Insertar(PagoCuentaPorPagar pagoCuentaPorPagar){
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion()); 
			// The insert lists all seven columns, including IdPagoCuentaPorPagar, so the key value
			// comes from the entity and not from the database. The tab and line-break escapes are
			// only whitespace inside the SQL text.
			string sQuery = "insert into PagoCuentaPorPagar \t\r\n\t                            (\r\n\t\t                            IdPagoCuentaPorPagar,\r\n\t\t                            IdPago,\r\n\t\t                            IdCuentaPorPagar,\t\t                            \r\n\t\t                            SaldoInicial,\r\n\t\t                            MontoPagado,\r\n                                    Interes,\r\n                                    SaldoFinal\r\n\t                            )\r\n\t                            values \t\r\n\t                            (\r\n\t\t                            @IdPagoCuentaPorPagar,\r\n\t\t                            @IdPago,\r\n\t\t                            @IdCuentaPorPagar,\t\t                            \r\n\t\t                            @SaldoInicial,\r\n\t\t                            @MontoPagado,\r\n                                    @Interes,\r\n                                    @SaldoFinal\r\n\t                            )";
			
			// GetSqlStringCommand runs the text as a parameterized batch, so the values below
			// reach the server as parameters and are never spliced into the statement.
			DbCommand commandDbCommand = db.GetSqlStringCommand(sQuery);
			db.AddInParameter(commandDbCommand, "@IdPagoCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdPagoCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@IdPago", DbType.Int32, pagoCuentaPorPagar.IdPago);
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@SaldoInicial", DbType.Decimal, pagoCuentaPorPagar.SaldoInicial);
			db.AddInParameter(commandDbCommand, "@MontoPagado", DbType.Decimal, pagoCuentaPorPagar.MontoPagado);
			db.AddInParameter(commandDbCommand, "@Interes", DbType.Decimal, pagoCuentaPorPagar.Interes);
			db.AddInParameter(commandDbCommand, "@SaldoFinal", DbType.Decimal, pagoCuentaPorPagar.SaldoFinal);
			// Returns the affected-row count, which is 1 for this single-row insert; database
			// errors such as a duplicate key surface as exceptions from ExecuteNonQuery rather
			// than as 0.
			return db.ExecuteNonQuery(commandDbCommand);
		}
		
		public int Modificar(PagoCuentaPorPagar pagoCuentaPorPagar){
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());			
			// Sends all seven values to paModificarPagoCuentaPorPagar, so every column is supplied
			// on each update.
			DbCommand commandDbCommand = db.GetStoredProcCommand("paModificarPagoCuentaPorPagar");
			db.AddInParameter(commandDbCommand, "@IdPagoCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdPagoCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@IdPago", DbType.Int32, pagoCuentaPorPagar.IdPago);
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@SaldoInicial", DbType.Decimal, pagoCuentaPorPagar.SaldoInicial);
			db.AddInParameter(commandDbCommand, "@MontoCobrado", DbType.Decimal, pagoCuentaPorPagar.MontoPagado);			
			db.AddInParameter(commandDbCommand, "@Interes", DbType.Decimal, pagoCuentaPorPagar.Interes);
			db.AddInParameter(commandDbCommand, "@SaldoFinal", DbType.Decimal, pagoCuentaPorPagar.SaldoFinal);
			return db.ExecuteNonQuery(commandDbCommand);
		}

		public int Eliminar(PagoCuentaPorPagar pagoCuentaPorPagar){
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());			
			DbCommand commandDbCommand = db.GetStoredProcCommand("paEliminarPagoCuentaPorPagar");
			// Only the key is sent; the other fields of the argument are ignored.
			db.AddInParameter(commandDbCommand, "@IdPagoCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdPagoCuentaPorPagar);
			return db.ExecuteNonQuery(commandDbCommand);
		}	
			
		public PagoCuentaPorPagar Obtener(PagoCuentaPorPagar pagoCuentaPorPagar){
		    DataSet dataSet = null;
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            PagoCuentaPorPagar objRecord;			
			DbCommand commandDbCommand = db.GetStoredProcCommand("paObtenerPagoCuentaPorPagar");
			db.AddInParameter(commandDbCommand, "@IdPagoCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdPagoCuentaPorPagar);
			dataSet = db.ExecuteDataSet(commandDbCommand);
			// Null comes back for a missing DataSet, no tables or an empty first table; any rows
			// after the first are ignored.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0) {
				objRecord = new PagoCuentaPorPagar(dataSet.Tables[0].Rows[0]);
			}
			else {
				objRecord = null;
			}	
			return objRecord;
		}		

		public List<PagoCuentaPorPagar> ObtenerTodos(){
			DataSet dataSet = null;
			// Created up front so the caller gets an empty list, not null, when the procedure
			// returns nothing.
			List<PagoCuentaPorPagar> arrayList = new List<PagoCuentaPorPagar>();
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());			
			DbCommand commandDbCommand = db.GetStoredProcCommand("paObtenerTodosPagoCuentaPorPagar");
			dataSet = db.ExecuteDataSet(commandDbCommand);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0) {
				foreach (DataRow dataRow in dataSet.Tables[0].Rows) {
					arrayList.Add(new PagoCuentaPorPagar(dataRow));
				}
			}
			return arrayList;
		}		

		public List<PagoCuentaPorPagar> Consultar(PagoCuentaPorPagar pagoCuentaPorPagar){
			DataSet dataSet = null;
            // The inner join drops payment rows whose IdCuentaPorPagar has no CuentaPorPagar, and
            // the left join keeps accounts with no matching Compra. numeroCompra uses
            // NumeroComprobanteElectronico unless it is null or empty, and otherwise falls back to
            // Numero as text. For example, an empty electronic number with Numero 1520 gives
            // '1520'. With no matching purchase, numeroCompra and Moneda are null.
            string _sql = @"select	IdPagoCuentaPorPagar,
			                            IdPago,
			                            ccpc.IdCuentaPorPagar,
			                            SaldoInicial,
			                            MontoPagado,
			                            Interes,
			                            SaldoFinal,
			                            cpc.IdCompra,
			                            case when ISNULL( f.NumeroComprobanteElectronico, '') = '' 
                                            then CONVERT(varchar(20), f.Numero ) 
                                        else f.NumeroComprobanteElectronico 
                                        END AS  numeroCompra,
                                        f.Moneda

	                            from	PagoCuentaPorPagar ccpc
	                            inner join CuentaPorPagar cpc on cpc.IdCuentaPorPagar = ccpc.IdCuentaPorPagar
	                            left join Compra f on f.IdCompra= cpc.IdCompra
	                            where	(@IdPagoCuentaPorPagar is null or IdPagoCuentaPorPagar = @IdPagoCuentaPorPagar)
	                            and		(@IdPago is null or IdPago = @IdPago)
	                            and		(@IdCuentaPorPagar is null or ccpc.IdCuentaPorPagar = @IdCuentaPorPagar)
	                            and		(@SaldoInicial is null or SaldoInicial = @SaldoInicial)
	                            and		(@MontoPagado is null or MontoPagado = @MontoPagado)
	                            and		(@Interes is null or Interes = @Interes)
	                            and		(@SaldoFinal is null or SaldoFinal = @SaldoFinal)";

			List<PagoCuentaPorPagar> arrayList = new List<PagoCuentaPorPagar>();
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand commandDbCommand = db.GetSqlStringCommand(_sql);			
			// Each parameter feeds a null-or-equal test joined with AND. If only IdPago reaches
			// the server with a value, say 7, and the rest arrive as null, every application of
			// payment 7 is returned. A non-null value always demands an exact match on its column.
			db.AddInParameter(commandDbCommand, "@IdPagoCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdPagoCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@IdPago", DbType.Int32, pagoCuentaPorPagar.IdPago);
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagar", DbType.Int32, pagoCuentaPorPagar.IdCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@SaldoInicial", DbType.Decimal, pagoCuentaPorPagar.SaldoInicial);
			db.AddInParameter(commandDbCommand, "@MontoPagado", DbType.Decimal, pagoCuentaPorPagar.MontoPagado);
			db.AddInParameter(commandDbCommand, "@Interes", DbType.Decimal, pagoCuentaPorPagar.Interes);
			db.AddInParameter(commandDbCommand, "@SaldoFinal", DbType.Decimal, pagoCuentaPorPagar.SaldoFinal);
			dataSet = db.ExecuteDataSet(commandDbCommand);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0) {
				foreach (DataRow dataRow in dataSet.Tables[0].Rows) {
					// Each joined row is passed whole to the DataRow constructor, in whatever
					// order the server returns them, since the query has no ORDER BY.
					arrayList.Add(new PagoCuentaPorPagar(dataRow));
				}
			}
			return arrayList;
		}		
		
	}	
}
