/*
 * Reads and writes rows that link a payable account to a payment method. Each method builds its
 * own SqlDatabase from the shared connection string and runs one stored procedure, so no state is
 * kept between calls and they can be called in any order. Insertar, Modificar and Eliminar return
 * the affected-row count the server reports. The read methods turn the first result table into
 * entities through the entity's DataRow constructor. Existe is built on Obtener, so both run the
 * same lookup by IdCuentaPorPagarMedioPago.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;
 
namespace BelbeFen.PuntoVenta.AccesoDatos {
	
	public class CuentaPorPagarMedioPagoAccesoDatos {
		
		/// <summary>
		/// Runs the full Obtener lookup and only checks whether a row came back, so it costs the
		/// same round trip as reading the record, and only IdCuentaPorPagarMedioPago of the
		/// argument matters.
		/// </summary>
		public bool Existe(CuentaPorPagarMedioPago cuentaPorPagarMedioPago)	{
			return Obtener(cuentaPorPagarMedioPago)  != null;
		}
		
		public int Insertar(CuentaPorPagarMedioPago cuentaPorPagarMedioPago){
			// A new SqlDatabase is built on every call from the connection string Comun.Utilidades
			// supplies; nothing is cached on the instance.
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion()); 
			DbCommand commandDbCommand = db.GetStoredProcCommand("paInsertarCuentaPorPagarMedioPago");
			// The key goes in as an input parameter like every other value and nothing is read
			// back, so this call never changes the entity's id.
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagarMedioPago", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago);
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagar);
			// AnsiStringFixedLength sends IdMedioPago as a fixed-length non-Unicode value, while
			// the three text fields below go as variable-length AnsiString.
			db.AddInParameter(commandDbCommand, "@IdMedioPago", DbType.AnsiStringFixedLength, cuentaPorPagarMedioPago.IdMedioPago);
			db.AddInParameter(commandDbCommand, "@FechaPago", DbType.DateTime, cuentaPorPagarMedioPago.FechaPago);
			db.AddInParameter(commandDbCommand, "@Monto", DbType.Decimal, cuentaPorPagarMedioPago.Monto);
			db.AddInParameter(commandDbCommand, "@Ultimos4Digitos", DbType.AnsiString, cuentaPorPagarMedioPago.Ultimos4Digitos);
			db.AddInParameter(commandDbCommand, "@Comprobante", DbType.AnsiString, cuentaPorPagarMedioPago.Comprobante);
			db.AddInParameter(commandDbCommand, "@NumeroCheque", DbType.AnsiString, cuentaPorPagarMedioPago.NumeroCheque);
			// Returns whatever affected-row count the server reports for the procedure; a
			// procedure that sets NOCOUNT on reports -1 even when it wrote a row.
			return db.ExecuteNonQuery(commandDbCommand);
		}
		
		public int Modificar(CuentaPorPagarMedioPago cuentaPorPagarMedioPago){
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());			
			// Sends the same eight values as Insertar, so the update procedure receives every
			// column on each call, not just the ones that changed.
			DbCommand commandDbCommand = db.GetStoredProcCommand("paModificarCuentaPorPagarMedioPago");
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagarMedioPago", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago);
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@IdMedioPago", DbType.AnsiStringFixedLength, cuentaPorPagarMedioPago.IdMedioPago);
			db.AddInParameter(commandDbCommand, "@FechaPago", DbType.DateTime, cuentaPorPagarMedioPago.FechaPago);
			db.AddInParameter(commandDbCommand, "@Monto", DbType.Decimal, cuentaPorPagarMedioPago.Monto);
			db.AddInParameter(commandDbCommand, "@Ultimos4Digitos", DbType.AnsiString, cuentaPorPagarMedioPago.Ultimos4Digitos);
			db.AddInParameter(commandDbCommand, "@Comprobante", DbType.AnsiString, cuentaPorPagarMedioPago.Comprobante);
			db.AddInParameter(commandDbCommand, "@NumeroCheque", DbType.AnsiString, cuentaPorPagarMedioPago.NumeroCheque);
			return db.ExecuteNonQuery(commandDbCommand);
		}

		public int Eliminar(CuentaPorPagarMedioPago cuentaPorPagarMedioPago){
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());			
			DbCommand commandDbCommand = db.GetStoredProcCommand("paEliminarCuentaPorPagarMedioPago");
			// Only the id is sent; the other fields of the argument are ignored.
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagarMedioPago", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago);
			return db.ExecuteNonQuery(commandDbCommand);
		}	
			
		public CuentaPorPagarMedioPago Obtener(CuentaPorPagarMedioPago cuentaPorPagarMedioPago){
		    DataSet dataSet = null;
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            CuentaPorPagarMedioPago objRecord;			
			DbCommand commandDbCommand = db.GetStoredProcCommand("paObtenerCuentaPorPagarMedioPago");
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagarMedioPago", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago);
			dataSet = db.ExecuteDataSet(commandDbCommand);
			// Returns null for a missing DataSet, no tables or an empty first table; when several
			// rows come back, only the first is mapped.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0) {
				objRecord = new CuentaPorPagarMedioPago(dataSet.Tables[0].Rows[0]);
			}
			else {
				objRecord = null;
			}	
			return objRecord;
		}		

		public List<CuentaPorPagarMedioPago> ObtenerTodos(){
			DataSet dataSet = null;
			// The list exists before the query runs, so a procedure that returns no rows yields an
			// empty list rather than null.
			List<CuentaPorPagarMedioPago> arrayList = new List<CuentaPorPagarMedioPago>();
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());			
			DbCommand commandDbCommand = db.GetStoredProcCommand("paObtenerTodosCuentaPorPagarMedioPago");
			dataSet = db.ExecuteDataSet(commandDbCommand);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0) {
				foreach (DataRow dataRow in dataSet.Tables[0].Rows) {
					arrayList.Add(new CuentaPorPagarMedioPago(dataRow));
				}
			}
			return arrayList;
		}		

		public List<CuentaPorPagarMedioPago> Consultar(CuentaPorPagarMedioPago cuentaPorPagarMedioPago){
			DataSet dataSet = null;
			List<CuentaPorPagarMedioPago> arrayList = new List<CuentaPorPagarMedioPago>();
			SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());			
			DbCommand commandDbCommand = db.GetStoredProcCommand("paConsultarCuentaPorPagarMedioPago");
			// Every field of the argument is passed to paConsultarCuentaPorPagarMedioPago; how
			// unset fields affect the filter is decided inside that procedure.
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagarMedioPago", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago);
			db.AddInParameter(commandDbCommand, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagarMedioPago.IdCuentaPorPagar);
			db.AddInParameter(commandDbCommand, "@IdMedioPago", DbType.AnsiStringFixedLength, cuentaPorPagarMedioPago.IdMedioPago);
			db.AddInParameter(commandDbCommand, "@FechaPago", DbType.DateTime, cuentaPorPagarMedioPago.FechaPago);
			db.AddInParameter(commandDbCommand, "@Monto", DbType.Decimal, cuentaPorPagarMedioPago.Monto);
			db.AddInParameter(commandDbCommand, "@Ultimos4Digitos", DbType.AnsiString, cuentaPorPagarMedioPago.Ultimos4Digitos);
			db.AddInParameter(commandDbCommand, "@Comprobante", DbType.AnsiString, cuentaPorPagarMedioPago.Comprobante);
			db.AddInParameter(commandDbCommand, "@NumeroCheque", DbType.AnsiString, cuentaPorPagarMedioPago.NumeroCheque);
			dataSet = db.ExecuteDataSet(commandDbCommand);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0) {
				foreach (DataRow dataRow in dataSet.Tables[0].Rows) {
					// Rows are added in the order the procedure returns them, one entity per row.
					arrayList.Add(new CuentaPorPagarMedioPago(dataRow));
				}
			}
			return arrayList;
		}		
		
	}	
}
