/*
 * Stores and queries accounts payable, each tied to a supplier and optionally to a purchase.
 * Insertar, Consultar and ConsultarCuentaPorPagarPendientes run SQL text held in constants, while
 * Modificar, Eliminar, Obtener and ObtenerTodos call stored procedures. Every method builds a
 * fresh SqlDatabase per call and shares no state. Values travel only as typed parameters, and
 * every read maps rows back through the CuentaPorPagar(DataRow) constructor. The two text queries
 * return the same column list, ending in the aliases nombreProveedor, numeroCompra and Moneda, for
 * that constructor.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Comun;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;
namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class CuentaPorPagarAccesoDatos
    {
        #region CRUD Method's
        /// <summary>
        /// One database round trip, true only when Obtener finds a row for the argument's
        /// IdCuentaPorPagar.
        /// </summary>
        public bool Existe(CuentaPorPagar cuentaPorPagar)
        {
            return Obtener(cuentaPorPagar) != null;
        }
        /// <summary>
        /// Writes all seven columns, Estado included. The key comes from the caller rather than
        /// being generated, and the result is the affected-row count, 1 for a successful single
        /// insert.
        /// </summary>
        public Int32 Insertar(CuentaPorPagar cuentaPorPagar)
        {
            #region SQL

            const string SQL = @"
                                insert into CuentaPorPagar 	
	                            (
		                            IdCuentaPorPagar,
		                            IdCompra,
		                            IdProveedor,
		                            FechaRegistro,
		                            MontoInicial,
		                            Saldo,
                                    Estado
	                            )
	                            values 	
	                            (
		                            @IdCuentaPorPagar,
		                            @IdCompra,
		                            @IdProveedor,
		                            @FechaRegistro,
		                            @MontoInicial,
		                            @Saldo,
                                    @Estado
	                            )
                                ";
            #endregion SQL

            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetSqlStringCommand(SQL);
            _Database.AddInParameter(_Command, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagar.IdCuentaPorPagar);
            _Database.AddInParameter(_Command, "@IdCompra", DbType.Int32, cuentaPorPagar.IdCompra);
            _Database.AddInParameter(_Command, "@IdProveedor", DbType.Int32, cuentaPorPagar.IdProveedor);
            _Database.AddInParameter(_Command, "@FechaRegistro", DbType.DateTime, cuentaPorPagar.FechaRegistro);
            _Database.AddInParameter(_Command, "@MontoInicial", DbType.Decimal, cuentaPorPagar.MontoInicial);
            _Database.AddInParameter(_Command, "@Saldo", DbType.Decimal, cuentaPorPagar.Saldo);
            _Database.AddInParameter(_Command, "@Estado", DbType.StringFixedLength, cuentaPorPagar.Estado);

            return _Database.ExecuteNonQuery(_Command);
        }
        /// <summary>
        /// Sends six values; Estado is not among them, unlike Insertar. Returns the ExecuteNonQuery
        /// count.
        /// </summary>
        public Int32 Modificar(CuentaPorPagar cuentaPorPagar)
        {
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paModificarCuentaPorPagar");
            _Database.AddInParameter(_Command, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagar.IdCuentaPorPagar);
            _Database.AddInParameter(_Command, "@IdCompra", DbType.Int32, cuentaPorPagar.IdCompra);
            _Database.AddInParameter(_Command, "@IdProveedor", DbType.Int32, cuentaPorPagar.IdProveedor);
            _Database.AddInParameter(_Command, "@FechaRegistro", DbType.DateTime, cuentaPorPagar.FechaRegistro);
            _Database.AddInParameter(_Command, "@MontoInicial", DbType.Decimal, cuentaPorPagar.MontoInicial);
            _Database.AddInParameter(_Command, "@Saldo", DbType.Decimal, cuentaPorPagar.Saldo);


            return _Database.ExecuteNonQuery(_Command);
        }
        public Int32 Eliminar(CuentaPorPagar cuentaPorPagar)
        {
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paEliminarCuentaPorPagar");
            _Database.AddInParameter(_Command, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagar.IdCuentaPorPagar);


            return _Database.ExecuteNonQuery(_Command);
        }
        public CuentaPorPagar Obtener(CuentaPorPagar cuentaPorPagar)
        {
            DataSet _Data = null;
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            CuentaPorPagar _CuentaPorPagar;
            DbCommand _Command = _Database.GetStoredProcCommand("paObtenerCuentaPorPagar");
            _Database.AddInParameter(_Command, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagar.IdCuentaPorPagar);
            _Data = _Database.ExecuteDataSet(_Command);
            // The result is the first row of the first table, or null when the procedure returns
            // nothing, which is what Existe tests.
            if (_Data != null && _Data.Tables.Count > 0 && _Data.Tables[0].Rows.Count > 0)
            {
                _CuentaPorPagar = new CuentaPorPagar(_Data.Tables[0].Rows[0]);
            }
            else
            {
                _CuentaPorPagar = null;
            }
            return _CuentaPorPagar;
        }
        public List<CuentaPorPagar> ObtenerTodos()
        {
            DataSet _Data = null;
            List<CuentaPorPagar> _ListaCuentaPorPagar = new List<CuentaPorPagar>();
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paObtenerTodosCuentaPorPagar");
            _Data = _Database.ExecuteDataSet(_Command);
            // Returns an empty list, never null, when no rows come back.
            if (_Data != null && _Data.Tables.Count > 0 && _Data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in _Data.Tables[0].Rows)
                {
                    _ListaCuentaPorPagar.Add(new CuentaPorPagar(dr));
                }
            }
            return _ListaCuentaPorPagar;
        }
        public List<CuentaPorPagar> Consultar(CuentaPorPagar cuentaPorPagar)
        {

            #region SQL

            DataSet _Data = null;
            // The inner join to Proveedor drops accounts whose supplier row is missing, while the
            // left join to Compra keeps accounts with no purchase and gives them a null
            // numeroCompra and Moneda. numeroCompra prefers the electronic voucher number and
            // falls back to the plain Numero as text: an empty electronic number with Numero 1523
            // gives '1523', an electronic number 'F001-9' gives 'F001-9', and no matching purchase
            // gives null.
            const string SQL = @" select	IdCuentaPorPagar,
			                            cpc.IdCompra,
			                            cpc.IdProveedor,
			                            cpc.FechaRegistro,
			                            MontoInicial,
			                            Saldo,
			                            cpc.Estado,
			                            c.Nombre as nombreProveedor,
                                        case when ISNULL( f.NumeroComprobanteElectronico, '') = '' 
                                            then CONVERT(varchar(20), f.Numero ) 
                                        else f.NumeroComprobanteElectronico 
                                        END AS  numeroCompra,
                                         f.Moneda
			                            --f.Numero as numeroFactura,
                                        
	                            from	CuentaPorPagar cpc
			                            inner join Proveedor c on cpc.IdProveedor = c.IdProveedor
			                            left join Compra f on cpc.IdCompra= f.IdCompra
	                            where	(@IdCuentaPorPagar is null or IdCuentaPorPagar = @IdCuentaPorPagar)
	                            and		(@IdCompra is null or cpc.IdCompra = @IdCompra)
	                            and		(@IdProveedor is null or cpc.IdProveedor = @IdProveedor)
	                            and		(@FechaRegistro is null or cpc.FechaRegistro = @FechaRegistro)
	                            and		(@MontoInicial is null or MontoInicial = @MontoInicial)
	                            and		(@Saldo is null or Saldo = @Saldo) ";
            #endregion SQL
            List<CuentaPorPagar> _ListaCuentaPorPagar = new List<CuentaPorPagar>();
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetSqlStringCommand(SQL);
            // One parameter per where clause, each of the form (@X is null or column = @X). A
            // value that reaches the server as NULL switches its filter off, while any other
            // value, zero included, must match exactly. FechaRegistro is compared for equality
            // with its time part, and Estado is returned but never filtered on.
            _Database.AddInParameter(_Command, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagar.IdCuentaPorPagar);
            _Database.AddInParameter(_Command, "@IdCompra", DbType.Int32, cuentaPorPagar.IdCompra);
            _Database.AddInParameter(_Command, "@IdProveedor", DbType.Int32, cuentaPorPagar.IdProveedor);
            _Database.AddInParameter(_Command, "@FechaRegistro", DbType.DateTime, cuentaPorPagar.FechaRegistro);
            _Database.AddInParameter(_Command, "@MontoInicial", DbType.Decimal, cuentaPorPagar.MontoInicial);
            _Database.AddInParameter(_Command, "@Saldo", DbType.Decimal, cuentaPorPagar.Saldo);

            _Data = _Database.ExecuteDataSet(_Command);
            // The query has no order by, so rows become entities in whatever order the server
            // returns them; the list is empty, not null, when nothing matches.
            if (_Data != null && _Data.Tables.Count > 0 && _Data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in _Data.Tables[0].Rows)
                {
                    _ListaCuentaPorPagar.Add(new CuentaPorPagar(dr));
                }
            }

            return _ListaCuentaPorPagar;
        }

        public List<CuentaPorPagar> ConsultarCuentaPorPagarPendientes(CuentaPorPagar cuentaPorPagar)
        {

            #region SQL

            DataSet _Data = null;
            // The set statement wraps the name in wildcards before the select, so 'abc' becomes
            // '%abc%' and matches any supplier name containing it. Under SQL Server's default null
            // handling a NULL name stays NULL after the concatenation, which switches the name
            // filter off. Unlike the other filters, Estado has no null escape, and only rows with
            // Saldo above 0 are kept. top(500) with the descending order keeps the 500 highest
            // IdCuentaPorPagar values, and numeroCompra follows the same rule as in Consultar with
            // the fallback converted to varchar(10).
            const string SQL = @"set @NombreProveedor = '%' + @NombreProveedor + '%'
	
	                           select top(500)	IdCuentaPorPagar,
                                        cxp.IdCompra,
                                        cxp.IdProveedor,
                                        cxp.FechaRegistro,
                                        MontoInicial,
                                        cxp.Saldo,
                                        cxp.Estado,
                                        p.Nombre as nombreProveedor,
                                        CASE
					                      WHEN  c.NumeroComprobanteElectronico IS null OR 
						                        c.NumeroComprobanteElectronico = '' 
					                      THEN  CONVERT(varchar(10),  c.Numero) +''
					                      ELSE c.NumeroComprobanteElectronico +''
					                    END as numeroCompra,
                                        c.Moneda
                                        --,f.Numero as numeroCompra
                                from	CuentaPorPagar cxp
                                        inner join Proveedor p on cxp.IdProveedor = p.IdProveedor
                                        left join Compra c on cxp.IdCompra= c.IdCompra
	                            where	(@IdCuentaPorPagar is null or IdCuentaPorPagar = @IdCuentaPorPagar)
	                            and		(@IdCompra is null or cxp.IdCompra = @IdCompra)
	                            and		(@IdProveedor is null or cxp.IdProveedor = @IdProveedor)	
	                            and (@NombreProveedor is null or p.Nombre like @NombreProveedor)
                                and cxp.Estado = @Estado and 
                                  cxp.Saldo > 0
	                            order by IdCuentaPorPagar desc ";
            #endregion SQL
            List<CuentaPorPagar> _ListaCuentaPorPagar = new List<CuentaPorPagar>();
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetSqlStringCommand(SQL);
            _Database.AddInParameter(_Command, "@IdCuentaPorPagar", DbType.Int32, cuentaPorPagar.IdCuentaPorPagar);
            _Database.AddInParameter(_Command, "@IdCompra", DbType.Int32, cuentaPorPagar.IdCompra);
            _Database.AddInParameter(_Command, "@IdProveedor", DbType.Int32, cuentaPorPagar.IdProveedor);
            // cuentaPorPagar.Proveedor must not be null, since its Nombre is read here.
            _Database.AddInParameter(_Command, "@NombreProveedor", DbType.String, cuentaPorPagar.Proveedor.Nombre);
            // With no size given, the parameter is as long as the name, and the set that begins
            // the query would cut the pattern it wraps in wildcards.
            _Command.Parameters["@NombreProveedor"].Size = 4000;
            // Estado must be supplied: if it reaches the server as NULL, cxp.Estado = @Estado is
            // never true and the result is empty.
            _Database.AddInParameter(_Command, "@Estado", DbType.String, cuentaPorPagar.Estado);
           
            _Data = _Database.ExecuteDataSet(_Command);
            // Gives at most 500 entities, newest id first, or an empty list.
            if (_Data != null && _Data.Tables.Count > 0 && _Data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in _Data.Tables[0].Rows)
                {
                    _ListaCuentaPorPagar.Add(new CuentaPorPagar(dr));
                }
            }

            return _ListaCuentaPorPagar;
        }

        #endregion CRUD Methods
    }
}
