/*
 * Reads and writes Caja rows, and builds the cash-box totals and reports, through Enterprise
 * Library's SqlDatabase using the connection string from Utilidades.ObtenerStringConexion. Each
 * method creates its own SqlDatabase and DbCommand, binds parameters, and runs either inline SQL
 * or a stored procedure. Depending on the method, it then returns the affected row count, returns
 * the raw DataSet, or turns each row of the first result table into a Caja through Caja's DataRow
 * constructor. No state is kept between calls, so the methods can be called in any order, and
 * Existe is built on Obtener. The detail lookups join Usuario and Terminal to add NombreUsuario
 * and NombreTerminal, and the totals methods sum invoices, collections and money movements tied to
 * one IdCaja, filtered by state and payment-medium codes.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

#endregion

namespace BelbeFen.PuntoVenta.AccesoDatos
{
  /// <summary>
  /// Has no fields, and every method opens its own database object, so one instance can be shared
  /// or a new one created per call with the same results.
  /// </summary>
  public class CajaAccesoDatos
  {
    #region Metodos Publicos
    /// <summary>
    /// Valida si existe un Caja exacto
    /// </summary>
    /// <param name="caja">Objeto Caja</param>
    /// <returns>T/F</returns>
    public bool Existe(Caja caja)
    {
      // Existence is decided only by IdCaja, because Obtener passes just that value to
      // paObtenerCaja and ignores the other properties of caja; a database failure surfaces as an
      // exception from Obtener, not as false.
      return this.Obtener(caja) != null;
    }

    /// <summary>
    /// Inserta un Caja
    /// </summary>
    /// <param name="caja">Objeto Caja</param>
    /// <returns>#Filas</returns>
    public int Insertar(Caja caja)
    {
      //Un query para insertar registros
      string strQuery = @"insert into Caja 	
                                        (
                                            IdCaja,
                                            IdTerminal,
                                            Login,
                                            FechaApertura,
                                            FechaCierre,
                                            MontoApertura,
                                            MontoCierre,
                                            Estado,
                                            TipoCambio,
                                            MontoCierreDolares,
                                            MontoCierreTarjeta,
                                            MontoCierreSinpe
                                        )
                                        values
                                        (
                                            @IdCaja,
                                            @IdTerminal,
                                            @Login,
                                            @FechaApertura,
                                            @FechaCierre,
                                            @MontoApertura,
                                            @MontoCierre,
                                            @Estado,
                                            @TipoCambio,
                                            @MontoCierreDolares,
                                            @MontoCierreTarjeta,
                                            @MontoCierreSinpe
                                        )";
      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Convertir el query en DbCommand
      DbCommand dbCommand = bd.GetSqlStringCommand(strQuery);

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, caja.IdCaja);
      // IdCaja is written explicitly by the insert, so the caller must supply the new id before
      // calling. The remaining parameters follow the order of the column list, and their names
      // must match the placeholders in the values clause exactly.
      bd.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, caja.IdTerminal);
      // Login is bound as a non-Unicode string here and in the other methods that use
      // AddInParameter; ConsultarCaja and ReporteCajaDetalle bind it differently.
      bd.AddInParameter(dbCommand, "@Login", DbType.AnsiString, caja.Login);
      bd.AddInParameter(dbCommand, "@FechaApertura", DbType.DateTime, caja.FechaApertura);
      bd.AddInParameter(dbCommand, "@FechaCierre", DbType.DateTime, caja.FechaCierre);
      bd.AddInParameter(dbCommand, "@MontoApertura", DbType.Decimal, caja.MontoApertura);
      bd.AddInParameter(dbCommand, "@MontoCierre", DbType.Decimal, caja.MontoCierre);
      // Estado is bound as a fixed-length non-Unicode string, the same binding used by Modificar,
      // Consultar and ConsultarConDetalle.
      bd.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, caja.Estado);
      bd.AddInParameter(dbCommand, "@TipoCambio", DbType.Decimal, caja.TipoCambio);
      bd.AddInParameter(dbCommand, "@MontoCierreDolares", DbType.Decimal, caja.MontoCierreDolares);
      bd.AddInParameter(dbCommand, "@MontoCierreTarjeta", DbType.Decimal, caja.MontoCierreTarjeta);
      bd.AddInParameter(dbCommand, "@MontoCierreSinpe", DbType.Decimal, caja.MontoCierreSinpe);

      //Ejecutar el query
      return bd.ExecuteNonQuery(dbCommand);
    }

    /// <summary>
    /// Modifica un Caja
    /// </summary>
    /// <param name="caja">Objeto Caja</param>
    /// <returns>#Filas Modificadas</returns>
    public int Modificar(Caja caja)
    {
      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Un query para modificar registros
      string strQuery = @"update	Caja
	                            set 	IdTerminal = @IdTerminal,
                                    Login = @Login,	                            
			                            FechaCierre = @FechaCierre,
			                            MontoApertura = @MontoApertura,
			                            MontoCierre = @MontoCierre,
			                            Estado = @Estado,
			                            TipoCambio = @TipoCambio,
			                            MontoCierreDolares = @MontoCierreDolares,
			                            MontoCierreTarjeta = @MontoCierreTarjeta,
			                            MontoCierreSinpe = @MontoCierreSinpe
	                            where	IdCaja = @IdCaja";

      //Convertir el query en DbCommand
      DbCommand dbCommand = bd.GetSqlStringCommand(strQuery);

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, caja.IdCaja);
      // FechaApertura is in neither the SET list nor the parameters, so the opening date keeps the
      // value written by Insertar. Every other column is overwritten with what caja holds, so a
      // caller must load the current values first and change only the ones it intends to change. A
      // result of 0 means no row had that IdCaja.
      bd.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, caja.IdTerminal);
      bd.AddInParameter(dbCommand, "@Login", DbType.AnsiString, caja.Login);
      bd.AddInParameter(dbCommand, "@FechaCierre", DbType.DateTime, caja.FechaCierre);
      bd.AddInParameter(dbCommand, "@MontoApertura", DbType.Decimal, caja.MontoApertura);
      bd.AddInParameter(dbCommand, "@MontoCierre", DbType.Decimal, caja.MontoCierre);
      bd.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, caja.Estado);
      bd.AddInParameter(dbCommand, "@TipoCambio", DbType.Decimal, caja.TipoCambio);
      bd.AddInParameter(dbCommand, "@MontoCierreDolares", DbType.Decimal, caja.MontoCierreDolares);
      bd.AddInParameter(dbCommand, "@MontoCierreTarjeta", DbType.Decimal, caja.MontoCierreTarjeta);
      bd.AddInParameter(dbCommand, "@MontoCierreSinpe", DbType.Decimal, caja.MontoCierreSinpe);

      //Ejecutar el query
      return bd.ExecuteNonQuery(dbCommand);
    }

    /// <summary>
    /// Elimina un Caja
    /// </summary>
    /// <param name="caja">Objeto Caja</param>
    /// <returns>#Filas Borradas</returns>
    public int Eliminar(Caja caja)
    {
      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el stored procedure para borrar el registro
      DbCommand dbCommand = bd.GetStoredProcCommand("paEliminarCaja");

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, caja.IdCaja);

      //Ejecutar el stored procedure
      return bd.ExecuteNonQuery(dbCommand);
    }

    /// <summary>
    /// Obtiene un Caja
    /// </summary>
    /// <param name="caja">Objeto Caja</param>
    /// <returns>Objeto Caja</returns>
    public Caja Obtener(Caja caja)
    {
      // dsDatos stays null until ExecuteDataSet returns; the check below treats a null DataSet, a
      // DataSet without tables and an empty first table the same way.
      DataSet dsDatos = null;
      Caja oCaja;

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el stored procedure para obtener el registro
      DbCommand dbCommand = bd.GetStoredProcCommand("paObtenerCaja");

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, caja.IdCaja);

      //Ejecutar el stored procedure
      dsDatos = bd.ExecuteDataSet(dbCommand);

      //Convertir los resultados en objetos
      if ((dsDatos != null) && (dsDatos.Tables.Count > 0) && (dsDatos.Tables[0].Rows.Count > 0))
      {
        // Only the first row is used; any further rows paObtenerCaja returns for the same id are
        // ignored.
        oCaja = new Caja(dsDatos.Tables[0].Rows[0]);
      }
      else
      {
        // A missing caja is reported as null, which is exactly what Existe tests for; callers must
        // check for null before using the result.
        oCaja = null;
      }

      return oCaja;
    }

    /// <summary>
    /// Obtiene todos los Caja
    /// </summary>
    /// <returns>Lista de Caja</returns>
    public List<Caja> ObtenerTodos()
    {
      // Unlike Obtener, this list is created up front, so callers always receive a list: empty
      // when paObtenerTodosCaja returns no rows, never null.
      DataSet dsDatos = null;
      List<Caja> listaCaja = new List<Caja>();

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el stored procedure para obtener los registros
      DbCommand dbCommand = bd.GetStoredProcCommand("paObtenerTodosCaja");

      //Ejecutar el stored procedure
      dsDatos = bd.ExecuteDataSet(dbCommand);

      //Convertir los resultados en objetos
      if ((dsDatos != null) && (dsDatos.Tables.Count > 0) && (dsDatos.Tables[0].Rows.Count > 0))
      {
        // Rows are converted in the order the procedure returns them; no sorting is done in this
        // method.
        foreach (DataRow dr in dsDatos.Tables[0].Rows)
        {
          listaCaja.Add(new Caja(dr));
        }
      }

      return listaCaja;
    }

    /// <summary>
    /// Consulta un Caja
    /// </summary>
    /// <param name="caja">Objeto Caja</param>
    /// <returns>Lista de Caja</returns>
    public List<Caja> Consultar(Caja caja)
    {
      // The empty list is returned as-is when the procedure yields no rows, so callers can iterate
      // without a null check.
      DataSet dsDatos = null;
      List<Caja> lstCaja = new List<Caja>();

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el stored procedure para consultar los registros
      DbCommand dbCommand = bd.GetStoredProcCommand("paConsultarCaja");

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, caja.IdCaja);
      // Only the properties down to Estado are sent to paConsultarCaja; TipoCambio and the three
      // closing amounts in caja are not passed, so they cannot narrow this search.
      bd.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, caja.IdTerminal);
      bd.AddInParameter(dbCommand, "@Login", DbType.AnsiString, caja.Login);
      bd.AddInParameter(dbCommand, "@FechaApertura", DbType.DateTime, caja.FechaApertura);
      bd.AddInParameter(dbCommand, "@FechaCierre", DbType.DateTime, caja.FechaCierre);
      bd.AddInParameter(dbCommand, "@MontoApertura", DbType.Decimal, caja.MontoApertura);
      bd.AddInParameter(dbCommand, "@MontoCierre", DbType.Decimal, caja.MontoCierre);
      bd.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, caja.Estado);

      //Ejecutar el stored procedure
      dsDatos = bd.ExecuteDataSet(dbCommand);

      //Convertir los resultados en objetos
      if ((dsDatos != null) && (dsDatos.Tables.Count > 0) && (dsDatos.Tables[0].Rows.Count > 0))
      {
        // Each row becomes one Caja, in the order paConsultarCaja returns them.
        foreach (DataRow dr in dsDatos.Tables[0].Rows)
        {
          lstCaja.Add(new Caja(dr));
        }
      }

      return lstCaja;
    }

    /// <summary>
    /// Consulta un Caja 
    /// </summary>
    /// <param name="caja">Objeto Caja</param>
    /// <returns>Lista de Caja</returns>
    public List<Caja> ConsultarConDetalle(Caja caja)
    {
      // Every filter is written as "@X is null or ...", so a property holding null turns that
      // filter off. For example, a caja with only IdTerminal = 3 set returns every caja on
      // terminal 3. Login and Estado are compared with LIKE, so the caller may pass patterns
      // containing '%'. The inner joins leave out any caja whose Login has no Usuario row or whose
      // IdTerminal has no Terminal row.
      DataSet dsDatos = null;

      //Query a Ejecutar
      string query= @"select	IdCaja,
			                            c.IdTerminal,
			                            c.Login,
			                            FechaApertura,
			                            FechaCierre,
			                            MontoApertura,
			                            MontoCierre,
			                            c.Estado,
			                            c.TipoCambio,
			                            u.Nombre as NombreUsuario,
			                            t.Nombre as NombreTerminal,
                                        c.MontoCierreDolares,
                                        c.MontoCierreTarjeta,
                                        c.MontoCierreSinpe
	                            from	Caja c
	                            inner join Usuario u on c.Login = u.Login
	                            inner join Terminal t on c.IdTerminal = t.IdTerminal
	                            where	(@IdCaja is null or IdCaja = @IdCaja)
	                            and		(@IdTerminal is null or c.IdTerminal = @IdTerminal)
	                            and		(@Login is null or c.Login like @Login)	
	                            and		(@Estado is null or c.Estado like @Estado)";
      List<Caja> lstCaja = new List<Caja>();

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el query
      DbCommand dbCommand = bd.GetSqlStringCommand(query);

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, caja.IdCaja);
      // Only IdCaja, IdTerminal, Login and Estado reach this query; the dates and amounts held in
      // caja have no effect on the result.
      bd.AddInParameter(dbCommand, "@IdTerminal", DbType.Int32, caja.IdTerminal);
      bd.AddInParameter(dbCommand, "@Login", DbType.AnsiString, caja.Login);
      bd.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, caja.Estado);

      //Ejecutar el query
      dsDatos = bd.ExecuteDataSet(dbCommand);

      //Convertir los resultados en objetos
      if ((dsDatos != null) && (dsDatos.Tables.Count > 0) && (dsDatos.Tables[0].Rows.Count > 0))
      {
        // With no ORDER BY in the query, rows arrive in whatever order SQL Server produces them.
        foreach (DataRow dr in dsDatos.Tables[0].Rows)
        {
          // The row handed to the constructor also carries the NombreUsuario and NombreTerminal
          // columns taken from the joins.
          lstCaja.Add(new Caja(dr));
        }
      }

      return lstCaja;
    }

    /// <summary>
    /// Consulta Caja dado su Id
    /// </summary>
    /// <param name="idCaja">Id de Caja</param>
    /// <returns>Objeto Caja</returns>
    public Caja ObtenerPorId(Nullable<int> idCaja)
    {
      // When idCaja has a value, at most the matching caja is returned. When it is null the WHERE
      // clause is always true, so TOP(1) with ORDER BY IdCaja DESC picks the caja with the highest
      // IdCaja; for example, ids 5, 9 and 12 give 12. Because of the inner joins, a caja without a
      // matching Usuario or Terminal row is not found even when its IdCaja exists.
      DataSet dsDatos = null;

      //Query a Ejecutar
      string query = @"select TOP(1) c.IdCaja,
			                            c.IdTerminal,
			                            c.Login,
			                            FechaApertura,
			                            FechaCierre,
			                            MontoApertura,
			                            MontoCierre,
			                            c.Estado,
			                            c.TipoCambio,
			                            u.Nombre as NombreUsuario,
			                            t.Nombre as NombreTerminal,
                                        c.MontoCierreDolares,
                                        c.MontoCierreTarjeta,
                                        c.MontoCierreSinpe
	                            from	Caja c
                                inner join Usuario u on c.Login = u.Login
	                            inner join Terminal t on c.IdTerminal = t.IdTerminal
	                            where	(@IdCaja is null or c.IdCaja = @IdCaja)
                                ORDER BY c.IdCaja DESC";
      // This empty Caja is always replaced below, either by the row that was read or by null.
      Caja oCaja = new Caja();

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el query
      DbCommand dbCommand = bd.GetSqlStringCommand(query);

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, idCaja);

      //Ejecutar el query
      dsDatos = bd.ExecuteDataSet(dbCommand);

      //Convertir los resultados en objetos
      if ((dsDatos != null) && (dsDatos.Tables.Count > 0) && (dsDatos.Tables[0].Rows.Count > 0))
      {
        // Only the single row allowed by TOP(1) can be present, so reading the first row is
        // enough.
        oCaja = new Caja(dsDatos.Tables[0].Rows[0]);
      }
      else
      {
        // Callers receive null when no caja matches the id or when the joins exclude it.
        oCaja = null;
      }

      return oCaja;
    }



    /// <summary>
    /// Reporte detallado de las cajas dada una fecha de inicio y fecha final
    /// </summary>
    /// <param name="fechaInicio">Fecha de inicio</param>
    /// <param name="fechaFinal">Fecha Final</param>
    /// <param name="login">Usuario de la caja</param>
    /// <returns>DataSet con el reporte</returns>
    public DataSet ReporteCajaDetalle(DateTime fechaInicio, DateTime fechaFinal, string login)
    {
      //Query a Ejecutar
      string query = @"select IdCaja
                          ,IdTerminal
                          ,Login
                          ,FechaApertura
                          ,FechaCierre
                          ,MontoApertura
                          ,MontoCierre
                          ,TipoCambio
                          ,MontoCierreDolares
                          ,MontoCierreSinpe 
                          ,MontoCierreTarjeta 
                          ,Estado,
                        ISNULL((select sum(fmp.Monto) - SUM(f.Vuelto) 
                        from FacturaMedioPago fmp
                        inner join  Factura f on fmp.IdFactura = f.IdFactura
                        where f.estado= '02' and  f.IdCaja = c.IdCaja and f.ModoPago = '01' and fmp.IdMedioPago ='01'  ), 0)  as FacturaEfectivo,
                        ISNULL((select sum(fmp.Monto)  
                        from FacturaMedioPago fmp
                        inner join  Factura f on fmp.IdFactura = f.IdFactura
                        where f.estado= '02' and  f.IdCaja = c.IdCaja and f.ModoPago = '01' and fmp.IdMedioPago = '02' ), 0) as FacturaTarjeta,
                        ISNULL((select sum(fmp.Monto)  
                        from FacturaMedioPago fmp
                        inner join  Factura f on fmp.IdFactura = f.IdFactura
                        where f.estado= '02' and  f.IdCaja = c.IdCaja and f.ModoPago = '01' and fmp.IdMedioPago = '07' ), 0) as FacturaSinpe,
                        ISNULL((select sum(fmp.Monto)  
                        from FacturaMedioPago fmp
                        inner join  Factura f on fmp.IdFactura = f.IdFactura
                        where f.estado= '02' and  f.IdCaja = c.IdCaja and f.ModoPago = '01' and fmp.IdMedioPago != '01' and fmp.IdMedioPago != '02' and fmp.IdMedioPago != '07' ), 0) as FacturaOtros,
                    
                        ISNULL((select sum(f.Total) from Factura f where f.estado= '02' and  f.IdCaja = c.IdCaja and f.ModoPago = '02' ),0) as FacturaCredito,	
                        ISNULL((select sum(fmp.Monto) - SUM(f.Vuelto) 
                        from CobroMedioPago fmp
                        inner join  Cobro f on fmp.IdCobro = f.IdCobro
                        where f.IdCaja = c.IdCaja and f.Estado = '02' and fmp.IdMedioPago ='01'  ), 0) as CobroEfectivo,
  ISNULL((select sum(fmp.Monto) 
                        from CobroMedioPago fmp
                        inner join  Cobro f on fmp.IdCobro = f.IdCobro
                        where f.IdCaja = c.IdCaja and f.Estado = '02' and fmp.IdMedioPago ='02'  ), 0) as CobroTarjeta,
  ISNULL((select sum(fmp.Monto) 
                        from CobroMedioPago fmp
                        inner join  Cobro f on fmp.IdCobro = f.IdCobro
                        where f.IdCaja = c.IdCaja and f.Estado = '02' and fmp.IdMedioPago ='07'  ), 0) as CobroSinpe,
                        ISNULL((select sum(fmp.Monto)  
                        from CobroMedioPago fmp
                        inner join  Cobro f on fmp.IdCobro = f.IdCobro
                        where f.IdCaja = c.IdCaja and f.Estado = '02' and fmp.IdMedioPago !='01' and fmp.IdMedioPago !='02' and fmp.IdMedioPago !='07' ), 0) as CobroOtro,
                        ISNULL((select sum(fmp.Monto) 
                        from MovimientoDinero fmp	
                        where fmp.IdCaja = c.IdCaja and fmp.Estado = '02' and fmp.TipoMovimientoDinero ='01'  ), 0) as MovientoEntrada,
                        ISNULL((select sum(fmp.Monto)  
                        from MovimientoDinero fmp	
                        where fmp.IdCaja = c.IdCaja and fmp.Estado = '02' and fmp.TipoMovimientoDinero ='02'  ), 0) as MovientoSalida
                        from Caja c
                        where (@Login is null or c.Login = @Login)
                        and convert(date ,FechaApertura) >= @FechaInicio and convert(date ,FechaCierre) <= @FechaFinal
                        order by c.IdCaja desc";

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el query
      DbCommand dbCommand = bd.GetSqlStringCommand(query);

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
      // Both bounds are inclusive on calendar dates: a caja is listed when the date of
      // FechaApertura is on or after @FechaInicio and the date of FechaCierre is on or before
      // @FechaFinal. A caja whose FechaCierre is null fails that comparison and never appears.
      // Every subquery total is wrapped in ISNULL, so a caja with no matching invoices,
      // collections or movements shows 0 rather than NULL. Rows come back newest IdCaja first.
      bd.AddInParameter(dbCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
      // A null login drops the user filter and lists every caja; an empty string only matches rows
      // whose Login equals ''. Only invoices with estado '02' count. ModoPago '01' payment amounts
      // are split by IdMedioPago '01', '02', '07' and all other media, and for '01' the summed
      // Vuelto is subtracted. ModoPago '02' invoices are summed by Total into FacturaCredito.
      // Collections follow the same split, and MovimientoDinero is summed by TipoMovimientoDinero
      // '01' and '02'.
      bd.AddInParameter(dbCommand, "@Login", DbType.String, login);

      //Ejecutar el query
      return bd.ExecuteDataSet(dbCommand);      
    }


    /// <summary>
    /// Obtener los movimientos de caja de acuerdo a los filtros
    /// </summary>
    /// <param name="top">Numero de registros a obtener</param>
    /// <param name="login">Usuario de la caja</param>
    /// <param name="estado">Estado de la caja</param>
    /// <returns>Lista de Caja</returns>
    public List<Caja> ConsultarCaja(string top, string login, string estado)
    {
      DataSet dsDatos = null;

      // top reaches the SQL text only after int.TryParse succeeds, and is then rebuilt from the
      // parsed number, so "10" becomes "top(10)" and "abc" becomes empty, which lists every row. A
      // null or empty top is left unchanged and concatenates as nothing.
      if (!string.IsNullOrEmpty(top))
      {
        int cantidad;
        if (int.TryParse(top, out cantidad))
        {
          top = "top(" + cantidad + ")";
        }
        else
        {
          top = string.Empty;
        }
      }

      //Query a Ejecutar
      string query = @"select " + top + @"	IdCaja,
			                            c.IdTerminal,
			                            c.Login,
			                            FechaApertura,
			                            FechaCierre,
			                            MontoApertura,
			                            MontoCierre,
			                            c.Estado,
			                            u.Nombre as NombreUsuario,
			                            t.Nombre as NombreTerminal,
			                            c.TipoCambio,
                                        c.MontoCierreDolares,
                                        c.MontoCierreTarjeta,
                                        c.MontoCierreSinpe
	                            from	Caja c
	                            inner join Usuario u on c.Login = u.Login
	                            inner join Terminal t on c.IdTerminal = t.IdTerminal
                                where 1 = 1    
                                ";
      // The list is returned empty, never null, when no caja passes the filters.
      List<Caja> lstCaja = new List<Caja>();

      //Lista de parametros de busqueda
      List<SqlParameter> paramList = new List<SqlParameter>();

      // A filter is appended only for a non-empty argument, and each appended clause gets its
      // matching SqlParameter in paramList. The "where 1 = 1" in the base query lets every clause
      // start with "and". Login and Estado are matched with equality here, unlike the LIKE used in
      // ConsultarConDetalle.
      if (!string.IsNullOrEmpty(login))
      {
        query = query + @" and  (c.Login = @Login) ";
        // The SqlParameter constructor infers the type from the string value, so these are sent as
        // Unicode strings rather than with the AnsiString bindings used elsewhere in the class.
        paramList.Add(new SqlParameter("@Login", login));
      }

      if (!string.IsNullOrEmpty(estado))
      {
        query = query + @" and  (c.Estado = @Estado) ";
        paramList.Add(new SqlParameter("@Estado", estado));
      }      

      // ORDER BY must follow all the appended filters, so it is added last. Combined with top, it
      // also decides which rows are kept: top(5) returns the five cajas with the highest IdCaja
      // that pass the filters.
      query = query + @" order by IdCaja desc";

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el query
      DbCommand dbCommand = bd.GetSqlStringCommand(query);

      // The parameters go straight into the command's collection instead of through
      // AddInParameter. Because each clause and its parameter are added together, every @Login or
      // @Estado present in the text has a value, and none is sent when its clause was skipped.
      dbCommand.Parameters.AddRange(paramList.ToArray());

      //Ejecutar el query
      dsDatos = bd.ExecuteDataSet(dbCommand);

      //Convertir los resultados en objetos
      if ((dsDatos != null) && (dsDatos.Tables.Count > 0) && (dsDatos.Tables[0].Rows.Count > 0))
      {
        foreach (DataRow dr in dsDatos.Tables[0].Rows)
        {
          lstCaja.Add(new Caja(dr));
        }
      }

      return lstCaja;
    }

    /// <summary>
    /// Returns one row of totals for a single caja. Each column is its own subquery, mostly over
    /// invoices with estado '02', and none is wrapped in ISNULL, so a total with no matching rows
    /// comes back as DBNull; only the count for estado '03' always has a value. The monto and
    /// impuesto columns for 1, 2, 4 and 13 sum SubTotal and TotalImpuestos by ImpuestoPorcentaje,
    /// for items without ExoneracionNumero. totalPagosEfectivoDolares multiplies each medium '06'
    /// amount by the invoice's TipoCambioCompra, with a null rate counting as 0: 10 at 540 adds
    /// 5400, while the SinConvertir column adds 10.
    /// </summary>
    public DataSet ObtenerMontosCaja(int idCaja)
    {
      //Query a Ejecutar
      string query = @"select 
                                (select sum(fi.total) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and (fi.TotalImpuestos =0 or fi.ExoneracionPorcentaje>0) ) as totalVentasExcentas,
                                (select sum(fi.total) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.TotalImpuestos !=0 and fi.ExoneracionNumero is null) as totalVentasGrabadas,
                                (select sum(fi.total) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and f.ModoPago ='01') as totalFactura,
                                (select sum(fi.total) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and f.ModoPago ='02') as totalFacturaCredito,
                                (select sum(fi.SubTotal) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =1 and fi.ExoneracionNumero is null) as monto1,
                                (select sum(fi.SubTotal) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =2 and fi.ExoneracionNumero is null)as monto2,
                                (select sum(fi.SubTotal) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =4 and fi.ExoneracionNumero is null)as monto4,
                                (select sum(fi.SubTotal) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =13 and fi.ExoneracionNumero is null)as monto13,
                                (select sum(fi.TotalImpuestos) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =1 and fi.ExoneracionNumero is null)as impuesto1,
                                (select sum(fi.TotalImpuestos) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =2 and fi.ExoneracionNumero is null)as impuesto2,
                                (select sum(fi.TotalImpuestos) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =4 and fi.ExoneracionNumero is null)as impuesto4,
                                (select sum(fi.TotalImpuestos) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.ImpuestoPorcentaje =13 and fi.ExoneracionNumero is null)as impuesto13,
                                (select sum(monto) from MovimientoDinero where idcaja= @IdCaja and estado = '02' and TipoMovimientoDinero= '01')as totalMovimientoEntrada,
                                (select sum(monto) from MovimientoDinero where idcaja= @IdCaja and estado = '02' and TipoMovimientoDinero= '02')as totalMovimientoSalida,
                                (select sum(Monto) - sum(f.vuelto) from FacturaMedioPago fmp inner join factura f on fmp.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and IdMedioPago= '01') as totalPagosEfectivo,
                                (select sum(Monto) from FacturaMedioPago fmp inner join factura f on fmp.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and IdMedioPago= '02') as totalPagosTarjeta,
                                (select sum(Monto) from FacturaMedioPago fmp inner join factura f on fmp.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and IdMedioPago= '03') as totalPagosCheque,
                                (select sum(Monto) from FacturaMedioPago fmp inner join factura f on fmp.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and IdMedioPago= '04') as totalPagosTranferencia,                                
                                (select sum(mpc.Monto) - sum(c.vuelto) from CobroMedioPago mpc inner join cobro c on mpc.IdCobro= c.IdCobro where idcaja= @IdCaja and c.estado='02' and IdMedioPago= '01') as totalCobroEfectivo,
                                (select sum(mpc.Monto)  from CobroMedioPago mpc inner join cobro c on mpc.IdCobro= c.IdCobro where idcaja= @IdCaja and c.estado='02' and IdMedioPago= '02') as totalCobroTarjeta,
                                (select sum(mpc.Monto)  from CobroMedioPago mpc inner join cobro c on mpc.IdCobro= c.IdCobro where idcaja= @IdCaja and c.estado='02' and IdMedioPago= '03') as totalCobroCheque,
                                (select sum(mpc.Monto)  from CobroMedioPago mpc inner join cobro c on mpc.IdCobro= c.IdCobro where idcaja= @IdCaja and c.estado='02' and IdMedioPago= '04') as totalCobroTranferencia,
                                (select sum(mpc.Monto)  from CobroMedioPago mpc inner join cobro c on mpc.IdCobro= c.IdCobro where idcaja= @IdCaja and c.estado='02' and IdMedioPago= '07') as totalCobroSinpe,
                                (select sum(Monto* ISNULL(f.TipoCambioCompra,0)) from FacturaMedioPago fmp inner join factura f on fmp.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and IdMedioPago= '06') as totalPagosEfectivoDolares,
                                (select sum(Monto) from FacturaMedioPago fmp inner join factura f on fmp.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and IdMedioPago= '06') as totalPagosEfectivoDolaresSinConvertir,
                                (select count(f.IdFactura) from Factura f  where idcaja= @IdCaja and f.estado='03' ) as cantidadFacturasAnuladas,
                                (select sum(fi.total) from FacturaItem fi inner join factura f on fi.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and fi.Comentario ='Servicio Mesero' and fi.UnidadMedida ='Sp' ) as TotalServicioMesero,
                                (select sum(Monto) from FacturaMedioPago fmp inner join factura f on fmp.IdFactura= f.IdFactura where idcaja= @IdCaja and f.estado='02' and IdMedioPago= '07') as totalPagosSinpe";
      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el query
      DbCommand dbCommand = bd.GetSqlStringCommand(query);

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, idCaja);

      //Ejecutar el query
      return bd.ExecuteDataSet(dbCommand);      
    }

    /// <summary>
    /// Computes one figure from three parts, each with estado '02': payments of medium '01' on
    /// invoices, minus the Vuelto summed over those joined rows; plus MovimientoDinero of type
    /// '01'; minus MovimientoDinero of type '02'. Each part is wrapped in ISNULL(...,0), so a
    /// missing part counts as zero. For example, payments of 1000 with 200 of Vuelto, entries of 50
    /// and exits of 300 give 1000 - 200 + 50 - 300 = 550.
    /// </summary>
    public decimal? ObtenerTotalEfectivoCaja(int idCaja)
    {
      DataSet dsDatos = null;
      // monto starts as null and stays null unless a row with a non-null Monto is read below.
      decimal? monto = null;
      //Query a Ejecutar
      string query = @"select ( isnull((select sum(fmp.monto) - sum(f.vuelto) 
                            from factura f
                            inner join dbo.FacturaMedioPago fmp on f.idfactura= fmp.idfactura
                            where f.idcaja= @IdCaja and f.estado='02'
                            and fmp.Idmediopago='01'),0)
                            +isnull((select sum(f.Monto) 
                            from MovimientoDinero f
                            where f.idcaja= @IdCaja and f.Estado='02'
                            and f.TipoMovimientoDinero='01'),0)
                            - isnull( (select  sum(f.Monto) 
                            from MovimientoDinero f
                            where f.idcaja= @IdCaja and f.Estado='02'
                            and f.TipoMovimientoDinero='02'),0)) as Monto";

      //Obtener Database
      SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());

      //Preparar el query
      DbCommand dbCommand = bd.GetSqlStringCommand(query);

      //Agregar los parametros y sus correspondientes valores
      bd.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, idCaja);

      //Ejecutar el query
      dsDatos = bd.ExecuteDataSet(dbCommand);

      // The outer select has no FROM clause, so it produces exactly one row whenever the query
      // runs.
      if ((dsDatos != null) && (dsDatos.Tables.Count > 0) && (dsDatos.Tables[0].Rows.Count > 0))
      {
        // The DBNull check must come before the cast, because unboxing DBNull.Value to decimal
        // throws.
        if (dsDatos.Tables[0].Rows[0]["Monto"] != DBNull.Value)
        {
          // The unboxing cast works only when the column comes back as a decimal; any other
          // numeric type would throw InvalidCastException.
          monto = (decimal)dsDatos.Tables[0].Rows[0]["Monto"];
        }
      }
      else
      {
        monto = null;
      }

      // Callers receive null when no row or no Monto value was obtained, and otherwise the
      // computed figure, which can be negative when exits exceed the other parts.
      return monto;
    }
    #endregion
  }
}
