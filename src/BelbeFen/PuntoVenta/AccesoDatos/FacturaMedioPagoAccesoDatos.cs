/*
 * Reads and writes payment-method rows of an invoice (table FacturaMedioPago) as FacturaMedioPago
 * entities. Each method opens its own SqlDatabase from the connection string given by
 * Comun.Utilidades.ObtenerStringConexion, so the class keeps no state between calls. Inserts run
 * an inline parameterised statement; updates, deletes and every read call stored procedures. Reads
 * build each entity from a DataRow through the FacturaMedioPago(DataRow) constructor, and Existe
 * is built on Obtener.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class FacturaMedioPagoAccesoDatos
    {
        /// <summary>
        /// Only IdFacturaMedioPago is looked at, because Obtener sends nothing else, so this costs
        /// a full single-row read and returns true when any row comes back.
        /// </summary>
        public bool Existe(FacturaMedioPago facturaMedioPago)
        {
            return (Obtener(facturaMedioPago) != null);
        }

        /// <summary>
        /// The caller must set IdFacturaMedioPago before calling, since the statement inserts that
        /// value instead of letting the database generate it. The result is the affected-row count
        /// from ExecuteNonQuery, 1 for a successful insert.
        /// </summary>
        public int Insertar(FacturaMedioPago facturaMedioPago)
        {
	        SqlDatabase sqlDataBase;
	        
            sqlDataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

	        string sql;
	        // The tabs and line breaks only lay out the SQL text; every value reaches the server
	        // through the named parameters added below, not by string concatenation.
	        sql = "insert into FacturaMedioPago \t\r\n" +
                  "\t            (\r\n" +
                  "\t\t            IdFacturaMedioPago,\r\n" +
                  "\t\t            IdFactura,\r\n" +
                  "\t\t            IdMedioPago,\r\n" +
                  "\t\t            Monto,\r\n" +
                  "\t\t            Ultimos4Digitos,\r\n" +
                  "\t\t            Comprobante,\r\n" +
                  "\t\t            NumeroCheque\r\n" +
                  "\t            )\r\n" +
                  "\t            values \t\r\n" +
                  "\t            (\r\n" +
                  "\t\t            @IdFacturaMedioPago,\r\n" +
                  "\t\t            @IdFactura,\r\n" +
                  "\t\t            @IdMedioPago,\r\n" +
                  "\t\t            @Monto,\r\n" +
                  "\t\t            @Ultimos4Digitos,\r\n" +
                  "\t\t            @Comprobante,\r\n" +
                  "\t\t            @NumeroCheque\r\n" +
                  "\t            )";

	        DbCommand sqlCmd = sqlDataBase.GetSqlStringCommand(sql);

	        sqlDataBase.AddInParameter(sqlCmd, "@IdFacturaMedioPago", DbType.Int32, facturaMedioPago.IdFacturaMedioPago);
	        sqlDataBase.AddInParameter(sqlCmd, "@IdFactura", DbType.Int32, facturaMedioPago.IdFactura);
	        // IdMedioPago goes as a fixed-length ANSI string, unlike the Unicode or
	        // variable-length types used for the free-text columns.
	        sqlDataBase.AddInParameter(sqlCmd, "@IdMedioPago", DbType.AnsiStringFixedLength, facturaMedioPago.IdMedioPago);
	        sqlDataBase.AddInParameter(sqlCmd, "@Monto", DbType.Decimal, facturaMedioPago.Monto);
	        sqlDataBase.AddInParameter(sqlCmd, "@Ultimos4Digitos", DbType.AnsiString, facturaMedioPago.Ultimos4Digitos);
	        sqlDataBase.AddInParameter(sqlCmd, "@Comprobante", DbType.AnsiString, facturaMedioPago.Comprobante);
	        sqlDataBase.AddInParameter(sqlCmd, "@NumeroCheque", DbType.AnsiString, facturaMedioPago.NumeroCheque);
	        
	        return sqlDataBase.ExecuteNonQuery(sqlCmd);
        }

        /// <summary>
        /// Sends every column, keyed by IdFacturaMedioPago, to the update procedure; the returned
        /// count is whatever the procedure's statements report through ExecuteNonQuery.
        /// </summary>
        public int Modificar(FacturaMedioPago facturaMedioPago)
        {
	        SqlDatabase sqlDataBase;
	        
            sqlDataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

	        DbCommand sqlCmd = sqlDataBase.GetStoredProcCommand("paModificarFacturaMedioPago");

	        sqlDataBase.AddInParameter(sqlCmd, "@IdFacturaMedioPago", DbType.Int32, facturaMedioPago.IdFacturaMedioPago);
	        sqlDataBase.AddInParameter(sqlCmd, "@IdFactura", DbType.Int32, facturaMedioPago.IdFactura);
	        sqlDataBase.AddInParameter(sqlCmd, "@IdMedioPago", DbType.AnsiStringFixedLength, facturaMedioPago.IdMedioPago);
	        sqlDataBase.AddInParameter(sqlCmd, "@Monto", DbType.Decimal, facturaMedioPago.Monto);
	        sqlDataBase.AddInParameter(sqlCmd, "@Ultimos4Digitos", DbType.AnsiString, facturaMedioPago.Ultimos4Digitos);
	        sqlDataBase.AddInParameter(sqlCmd, "@Comprobante", DbType.AnsiString, facturaMedioPago.Comprobante);
	        sqlDataBase.AddInParameter(sqlCmd, "@NumeroCheque", DbType.AnsiString, facturaMedioPago.NumeroCheque);
	        
	        return sqlDataBase.ExecuteNonQuery(sqlCmd);
        }

        /// <summary>
        /// Only IdFacturaMedioPago is needed; the other properties of the argument are ignored.
        /// </summary>
        public int Eliminar(FacturaMedioPago facturaMedioPago)
        {
	        SqlDatabase sqlDataBase;
	        
            sqlDataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

	        DbCommand sqlCmd = sqlDataBase.GetStoredProcCommand("paEliminarFacturaMedioPago");

	        sqlDataBase.AddInParameter(sqlCmd, "@IdFacturaMedioPago", DbType.Int32, facturaMedioPago.IdFacturaMedioPago);
	        
	        return sqlDataBase.ExecuteNonQuery(sqlCmd);
        }

        /// <summary>
        /// Uses only IdFacturaMedioPago from the argument and returns a new instance rather than
        /// filling the one passed in.
        /// </summary>
        public FacturaMedioPago Obtener(FacturaMedioPago facturaMedioPago)
        {
	        SqlDatabase sqlDataBase;
        	
	        DataSet dsLectura = null;
        	
            sqlDataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

	        DbCommand sqlCmd = sqlDataBase.GetStoredProcCommand("paObtenerFacturaMedioPago");

	        sqlDataBase.AddInParameter(sqlCmd, "@IdFacturaMedioPago", DbType.Int32, facturaMedioPago.IdFacturaMedioPago);
            
	        dsLectura = sqlDataBase.ExecuteDataSet(sqlCmd);

	        // Null is returned when the procedure yields no table or an empty first table; if it
	        // yields several rows, only the first is used.
	        if (dsLectura != null && dsLectura.Tables.Count > 0 && dsLectura.Tables[0].Rows.Count > 0)
	        {
		        return new FacturaMedioPago(dsLectura.Tables[0].Rows[0]);
	        }
	        else
	        {
		        return null;
	        }
        }

        /// <summary>
        /// Returns every row the procedure yields, in the order it yields them.
        /// </summary>
        public List<FacturaMedioPago> ObtenerTodos()
        {
	        SqlDatabase sqlDataBase;
        	
	        DataSet dsLectura = null;
        	
	        var items = new List<FacturaMedioPago>();

            sqlDataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

	        DbCommand sqlCmd = sqlDataBase.GetStoredProcCommand("paObtenerTodosFacturaMedioPago");

	        dsLectura = sqlDataBase.ExecuteDataSet(sqlCmd);

	        // When there are no rows the empty list created above is returned, so callers never
	        // receive null.
	        if (dsLectura != null && dsLectura.Tables.Count > 0 && dsLectura.Tables[0].Rows.Count > 0)
	        {
		        foreach (DataRow row in dsLectura.Tables[0].Rows)
		        {
			        items.Add(new FacturaMedioPago(row));
		        }
	        }
	        return items;
        }

        /// <summary>
        /// Filters on IdFacturaMedioPago, IdFactura and IdMedioPago taken from the argument; how a
        /// zero or null in any of them is matched is decided inside the procedure.
        /// </summary>
        public List<FacturaMedioPago> Consultar(FacturaMedioPago facturaMedioPago)
        {
	        SqlDatabase sqlDataBase;
        	
	        DataSet dsLectura = null;
        	
	        var items = new List<FacturaMedioPago>();

            sqlDataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

	        DbCommand sqlCmd = sqlDataBase.GetStoredProcCommand("paConsultarFacturaMedioPago");

	        sqlDataBase.AddInParameter(sqlCmd, "@IdFacturaMedioPago", DbType.Int32, facturaMedioPago.IdFacturaMedioPago);
	        sqlDataBase.AddInParameter(sqlCmd, "@IdFactura", DbType.Int32, facturaMedioPago.IdFactura);
	        sqlDataBase.AddInParameter(sqlCmd, "@IdMedioPago", DbType.AnsiStringFixedLength, facturaMedioPago.IdMedioPago);
	        // These four parameters are always sent as null, so any Monto, Ultimos4Digitos,
	        // Comprobante or NumeroCheque set on the argument has no effect on the search.
	        sqlDataBase.AddInParameter(sqlCmd, "@Monto", DbType.Decimal, null);
	        sqlDataBase.AddInParameter(sqlCmd, "@Ultimos4Digitos", DbType.AnsiString, null);
	        sqlDataBase.AddInParameter(sqlCmd, "@Comprobante", DbType.AnsiString, null);
	        sqlDataBase.AddInParameter(sqlCmd, "@NumeroCheque", DbType.AnsiString, null);

	        dsLectura = sqlDataBase.ExecuteDataSet(sqlCmd);

	        if (dsLectura != null && dsLectura.Tables.Count > 0 && dsLectura.Tables[0].Rows.Count > 0)
	        {
		        foreach (DataRow row in dsLectura.Tables[0].Rows)
		        {
			        items.Add(new FacturaMedioPago(row));
		        }
	        }
	        // An empty list, never null, comes back when nothing matches.
	        return items;
        }
    }
}
