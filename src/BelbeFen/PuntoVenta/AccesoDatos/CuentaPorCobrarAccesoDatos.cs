/*
 * Reads and writes accounts receivable rows in a SQL Server database through Enterprise Library's
 * SqlDatabase. Each method opens its own SqlDatabase from the connection string returned by
 * Utilidades.ObtenerStringConexion, so no connection or state is shared between calls. Inserts and
 * the filtered queries run inline SQL; updates, deletes and lookups by key call stored procedures.
 * Query results are mapped row by row through the CuentaPorCobrar constructor that takes a
 * DataRow. The aging report instead returns its DataSet unmapped.
 */
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Collections.Generic;
using System.Data;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class CuentaPorCobrarAccesoDatos
    {
        /// <summary>
        /// Reports whether a row with the same IdCuentaPorCobrar exists by running the full Obtener
        /// lookup and checking for a non-null result; no other field is compared.
        /// </summary>
        public bool Existe(CuentaPorCobrar cuentaPorCobrar)
        {
            return Obtener(cuentaPorCobrar) != null;
        }

        /// <summary>
        /// Inserts one row and returns the affected-row count from ExecuteNonQuery.
        /// IdCuentaPorCobrar is written explicitly, so the caller must assign the key before
        /// calling and ensure it is not already used.
        /// </summary>
        public int Insertar(CuentaPorCobrar cuentaPorCobrar)
        {
            string sql = @"insert into CuentaPorCobrar 	
	                            (
		                            IdCuentaPorCobrar,
		                            IdFactura,
		                            IdCliente,
		                            FechaRegistro,
		                            MontoInicial,
		                            Saldo,
                                    Estado,
                                    IdClienteAsociacion
	                            )
	                            values 	
	                            (
		                            @IdCuentaPorCobrar,
		                            @IdFactura,
		                            @IdCliente,
		                            @FechaRegistro,
		                            @MontoInicial,
		                            @Saldo,
                                    @Estado,
                                    @IdClienteAsociacion
	                            )";

            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comandoSql = baseDatos.GetSqlStringCommand(sql);

            baseDatos.AddInParameter(comandoSql, "@IdCuentaPorCobrar", DbType.Int32, cuentaPorCobrar.IdCuentaPorCobrar);
            baseDatos.AddInParameter(comandoSql, "@IdFactura", DbType.Int32, cuentaPorCobrar.IdFactura);
            baseDatos.AddInParameter(comandoSql, "@IdCliente", DbType.Int32, cuentaPorCobrar.IdCliente);
            baseDatos.AddInParameter(comandoSql, "@FechaRegistro", DbType.DateTime, cuentaPorCobrar.FechaRegistro);
            baseDatos.AddInParameter(comandoSql, "@MontoInicial", DbType.Decimal, cuentaPorCobrar.MontoInicial);
            baseDatos.AddInParameter(comandoSql, "@Saldo", DbType.Decimal, cuentaPorCobrar.Saldo);
            baseDatos.AddInParameter(comandoSql, "@Estado", DbType.String, cuentaPorCobrar.Estado);
            baseDatos.AddInParameter(comandoSql, "@IdClienteAsociacion", DbType.Int32, cuentaPorCobrar.IdClienteAsociacion);

            // Returns the number of rows affected, which is 1 when the insert succeeds.
            return baseDatos.ExecuteNonQuery(comandoSql);
        }

        /// <summary>
        /// Updates an existing row through the paModificarCuentaPorCobrar procedure and returns its
        /// affected-row count. The procedure receives the key plus five values; Estado and
        /// IdClienteAsociacion are not among the parameters sent here.
        /// </summary>
        public int Modificar(CuentaPorCobrar cuentaPorCobrar)
        {
            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());

            var comandoSql = baseDatos.GetStoredProcCommand("paModificarCuentaPorCobrar");

            baseDatos.AddInParameter(comandoSql, "@IdCuentaPorCobrar", DbType.Int32, cuentaPorCobrar.IdCuentaPorCobrar);
            baseDatos.AddInParameter(comandoSql, "@IdFactura", DbType.Int32, cuentaPorCobrar.IdFactura);
            baseDatos.AddInParameter(comandoSql, "@IdCliente", DbType.Int32, cuentaPorCobrar.IdCliente);
            baseDatos.AddInParameter(comandoSql, "@FechaRegistro", DbType.DateTime, cuentaPorCobrar.FechaRegistro);
            baseDatos.AddInParameter(comandoSql, "@MontoInicial", DbType.Decimal, cuentaPorCobrar.MontoInicial);
            baseDatos.AddInParameter(comandoSql, "@Saldo", DbType.Decimal, cuentaPorCobrar.Saldo);

            return baseDatos.ExecuteNonQuery(comandoSql);
        }

        /// <summary>
        /// Deletes by key through paEliminarCuentaPorCobrar; only IdCuentaPorCobrar is read from
        /// the argument, so the other fields can be left unset.
        /// </summary>
        public int Eliminar(CuentaPorCobrar cuentaPorCobrar)
        {
            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comandoSql = baseDatos.GetStoredProcCommand("paEliminarCuentaPorCobrar");
            baseDatos.AddInParameter(comandoSql, "@IdCuentaPorCobrar", DbType.Int32, cuentaPorCobrar.IdCuentaPorCobrar);
            return baseDatos.ExecuteNonQuery(comandoSql);
        }

        /// <summary>
        /// Looks up one account by IdCuentaPorCobrar and builds it from the first row of the first
        /// result table. Returns null when the procedure yields no table or no rows, which is what
        /// Existe relies on.
        /// </summary>
        public CuentaPorCobrar Obtener(CuentaPorCobrar cuentaPorCobrar)
        {
            DataSet dataSet = null;
            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());

            CuentaPorCobrar elemento;

            //Parametros de entrada
            var comandoSql = baseDatos.GetStoredProcCommand("paObtenerCuentaPorCobrar");
            baseDatos.AddInParameter(comandoSql, "@IdCuentaPorCobrar", DbType.Int32, cuentaPorCobrar.IdCuentaPorCobrar);

            dataSet = baseDatos.ExecuteDataSet(comandoSql);

            // All three checks are needed before indexing Tables[0].Rows[0], otherwise an empty
            // result would throw instead of producing null.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                elemento = new CuentaPorCobrar(dataSet.Tables[0].Rows[0]);
            }
            else
            {
                elemento = null;
            }

            return elemento;
        }

        /// <summary>
        /// Loads every row returned by paObtenerTodosCuentaPorCobrar. The list is created before
        /// the query, so an empty result gives an empty list, never null.
        /// </summary>
        public List<CuentaPorCobrar> ObtenerTodos()
        {
            DataSet dataSet = null;
            List<CuentaPorCobrar> lista = new List<CuentaPorCobrar>();

            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());

            var comandoSql = baseDatos.GetStoredProcCommand("paObtenerTodosCuentaPorCobrar");

            dataSet = baseDatos.ExecuteDataSet(comandoSql);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dataSet.Tables[0].Rows)
                {
                    lista.Add(new CuentaPorCobrar(item));
                }
            }

            return lista;
        }

        public List<CuentaPorCobrar> Consultar(CuentaPorCobrar cuentaPorCobrar, bool? mostrarCuentasAsociados)
        {
            DataSet dataSet = null;
            // numeroFactura falls back to the invoice Numero, converted to text, whenever
            // NumeroComprobanteElectronico is null or empty. The left joins keep accounts that
            // have no matching client or invoice, with those columns null.
            string sql = @" select	IdCuentaPorCobrar,
			                            cpc.IdFactura,
			                            cpc.IdCliente,
			                            cpc.FechaRegistro,
			                            MontoInicial,
			                            Saldo,
			                            cpc.Estado,
			                            c.Nombre as nombreCliente,
                                        case when ISNULL( f.NumeroComprobanteElectronico, '') = '' 
                                            then CONVERT(varchar(20), f.Numero ) 
                                        else f.NumeroComprobanteElectronico 
                                        END AS  numeroFactura,
                                         f.Moneda,
                                         f.DiasVencimiento,
                                         cpc.IdClienteAsociacion
			                            --f.Numero as numeroFactura,
                                        
	                            from	CuentaPorCobrar cpc
			                            left join Cliente c on cpc.IdCliente = c.IdCliente
			                            left join Factura f on cpc.IdFactura= f.IdFactura
                                where	(@IdCuentaPorCobrar is null or IdCuentaPorCobrar = @IdCuentaPorCobrar)";

            // When associated accounts are requested, a client id also matches rows where it
            // appears as IdClienteAsociacion; for IdCliente 7 that returns rows with cpc.IdCliente
            // = 7 or cpc.IdClienteAsociacion = 7. A null or false flag matches on IdCliente only.
            if (mostrarCuentasAsociados != null && mostrarCuentasAsociados == true)
            {
                sql += " and ((@IdCliente is null or cpc.IdCliente = @IdCliente) or (@IdCliente is null or cpc.IdClienteAsociacion = @IdCliente)) ";
            }
            else
            {
                sql += " and (@IdCliente is null or cpc.IdCliente = @IdCliente) ";
            }

            // The remaining filters are appended after the client condition so both branches above
            // share them.
            sql += @"      and		(@IdFactura is null or cpc.IdFactura = @IdFactura)	                          
	                            and		(@FechaRegistro is null or cpc.FechaRegistro = @FechaRegistro)
	                            and		(@MontoInicial is null or MontoInicial = @MontoInicial)
	                            and		(@Saldo is null or Saldo = @Saldo) ";

            List<CuentaPorCobrar> lista = new List<CuentaPorCobrar>();

            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comandoSql = baseDatos.GetSqlStringCommand(sql);

            // Every parameter named in the SQL text must be added here; the text and this list
            // have to change together.
            baseDatos.AddInParameter(comandoSql, "@IdCuentaPorCobrar", DbType.Int32, cuentaPorCobrar.IdCuentaPorCobrar);
            baseDatos.AddInParameter(comandoSql, "@IdFactura", DbType.Int32, cuentaPorCobrar.IdFactura);
            baseDatos.AddInParameter(comandoSql, "@IdCliente", DbType.Int32, cuentaPorCobrar.IdCliente);
            baseDatos.AddInParameter(comandoSql, "@FechaRegistro", DbType.DateTime, cuentaPorCobrar.FechaRegistro);
            baseDatos.AddInParameter(comandoSql, "@MontoInicial", DbType.Decimal, cuentaPorCobrar.MontoInicial);
            baseDatos.AddInParameter(comandoSql, "@Saldo", DbType.Decimal, cuentaPorCobrar.Saldo);

            dataSet = baseDatos.ExecuteDataSet(comandoSql);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dataSet.Tables[0].Rows)
                {
                    lista.Add(new CuentaPorCobrar(item));
                }
            }

            return lista;
        }

        /// <summary>
        /// Searches accounts by key, invoice, client id and a partial client name, returning at
        /// most 500 rows, newest key first. The inner join to Cliente drops accounts without a
        /// matching client. cuentaPorCobrar.Cliente must not be null, since its Nombre is read for
        /// the name parameter.
        /// </summary>
        public List<CuentaPorCobrar> ConsultarConDetalle(CuentaPorCobrar cuentaPorCobrar)
        {
            DataSet dataSet = null;
            // The leading set turns the name into a contains pattern, so "Ana" becomes "%Ana%". A
            // null name stays null after concatenation, so the like condition is skipped rather
            // than matching nothing. Here numeroFactura is always f.Numero, without the
            // electronic-number fallback used elsewhere.
            string sql = @"set @NombreCliente = '%' + @NombreCliente + '%'
	
	                            select top(500)	IdCuentaPorCobrar,
			                            cpc.IdFactura,
			                            cpc.IdCliente,
			                            cpc.FechaRegistro,
			                            MontoInicial,
			                            Saldo,
                                        cpc.Estado,
			                            c.Nombre as nombreCliente,
			                            f.Numero as numeroFactura,
                                         cpc.IdClienteAsociacion
	                            from	CuentaPorCobrar cpc
			                            inner join Cliente c on cpc.IdCliente = c.IdCliente
			                            left join Factura f on cpc.IdFactura= f.IdFactura
	                            where	(@IdCuentaPorCobrar is null or IdCuentaPorCobrar = @IdCuentaPorCobrar)
	                            and		(@IdFactura is null or cpc.IdFactura = @IdFactura)
	                            and		(@IdCliente is null or cpc.IdCliente = @IdCliente)	
	                            and (@NombreCliente is null or c.Nombre like @NombreCliente)	
	                            order by IdCuentaPorCobrar desc";

            List<CuentaPorCobrar> lista = new List<CuentaPorCobrar>();

            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comandoSql = baseDatos.GetSqlStringCommand(sql);

            baseDatos.AddInParameter(comandoSql, "@IdCuentaPorCobrar", DbType.Int32, cuentaPorCobrar.IdCuentaPorCobrar);
            baseDatos.AddInParameter(comandoSql, "@IdFactura", DbType.Int32, cuentaPorCobrar.IdFactura);
            baseDatos.AddInParameter(comandoSql, "@IdCliente", DbType.Int32, cuentaPorCobrar.IdCliente);
            baseDatos.AddInParameter(comandoSql, "@NombreCliente", DbType.String, cuentaPorCobrar.Cliente.Nombre);
            // With no size given, the parameter is as long as the name, and the set that begins
            // the query would cut the pattern it wraps in wildcards.
            comandoSql.Parameters["@NombreCliente"].Size = 4000;

            dataSet = baseDatos.ExecuteDataSet(comandoSql);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dataSet.Tables[0].Rows)
                {
                    lista.Add(new CuentaPorCobrar(item));
                }
            }

            return lista;
        }

        /// <summary>
        /// Returns up to 500 accounts with a positive balance and the given Estado, newest key
        /// first, optionally narrowed by key, invoice, client and a partial client name. Estado has
        /// no null escape: it is compared with "=", so a null Estado matches no row.
        /// </summary>
        public List<CuentaPorCobrar> ConsultarCuentaPorCobrarPendientes(CuentaPorCobrar cuentaPorCobrar)
        {
            DataSet dataSet = null;
            // numeroFactura uses the electronic number when present, else Numero converted to
            // varchar(10). The inner join on Cliente excludes accounts without a client row.
            string sql = @"	
	                           select top(500)	IdCuentaPorCobrar,
                                        cpc.IdFactura,
                                        cpc.IdCliente,
                                        cpc.FechaRegistro,
                                        MontoInicial,
                                        Saldo,
                                        cpc.Estado,
                                        c.Nombre as nombreCliente,
                                        CASE
					                      WHEN  f.NumeroComprobanteElectronico IS null OR 
						                        f.NumeroComprobanteElectronico = '' 
					                      THEN  CONVERT(varchar(10),  f.Numero) +''
					                      ELSE f.NumeroComprobanteElectronico +''
					                    END as numeroFactura,
                                         cpc.IdClienteAsociacion 
                                        --,f.Numero as numeroFactura
                                from	CuentaPorCobrar cpc
                                        inner join Cliente c on cpc.IdCliente = c.IdCliente
                                        left join Factura f on cpc.IdFactura= f.IdFactura
	                            where	(@IdCuentaPorCobrar is null or IdCuentaPorCobrar = @IdCuentaPorCobrar)
	                            and		(@IdFactura is null or cpc.IdFactura = @IdFactura)
	                            and		(@IdCliente is null or cpc.IdCliente = @IdCliente) ";
            // The name condition is appended only for a non-empty name, so an empty string means
            // "any client" rather than matching every name through "%%". Cliente must not be null
            // here.
            if (!string.IsNullOrEmpty(cuentaPorCobrar.Cliente.Nombre))
            {
                sql += " and (c.Nombre like '%' + @NombreCliente + '%')";
            }

            // Saldo > 0 is what limits the result to pending accounts; fully paid rows have a zero
            // balance and are left out.
            sql += @"      and  Saldo > 0
                                and cpc.Estado = @Estado
	                            order by IdCuentaPorCobrar desc";

            List<CuentaPorCobrar> lista = new List<CuentaPorCobrar>();

            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comandoSql = baseDatos.GetSqlStringCommand(sql);

            baseDatos.AddInParameter(comandoSql, "@IdCuentaPorCobrar", DbType.Int32, cuentaPorCobrar.IdCuentaPorCobrar);
            baseDatos.AddInParameter(comandoSql, "@IdFactura", DbType.Int32, cuentaPorCobrar.IdFactura);
            baseDatos.AddInParameter(comandoSql, "@IdCliente", DbType.Int32, cuentaPorCobrar.IdCliente);
            baseDatos.AddInParameter(comandoSql, "@Estado", DbType.String, cuentaPorCobrar.Estado);
            // This check must match the one that appends the like condition: the SQL references
            // @NombreCliente only when this parameter is also added, and adding one without the
            // other would break the query.
            if (!string.IsNullOrEmpty(cuentaPorCobrar.Cliente.Nombre))
            {
                baseDatos.AddInParameter(comandoSql, "@NombreCliente", DbType.String, cuentaPorCobrar.Cliente.Nombre);
            }

            dataSet = baseDatos.ExecuteDataSet(comandoSql);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in dataSet.Tables[0].Rows)
                {
                    lista.Add(new CuentaPorCobrar(item));
                }
            }

            return lista;
        }

        /// <summary>
        /// Builds an aging report of open balances and returns the raw DataSet so callers read
        /// columns by name. Only invoices with Modopago '02', Estado '02' and a positive account
        /// balance are included, and the inner join skips accounts without an invoice. The due date
        /// is FechaRegistro plus DiasVencimiento, with a null number of days counted as 0.
        /// </summary>
        public DataSet ReporteAnalisisSaldos(int? idCliente, bool? mostrarCuentasAsociados)
        {
            // Each balance falls into exactly one bucket by days past due, counted against the
            // database server's current date: due today or later goes to SinVencer, 1 to 15 days
            // to V0A15, 16 to 30 to V16A30, 31 to 60 to V31A60, and more than 60 to V60Mas. For
            // example, an invoice registered 45 days ago with 30 days of credit is 15 days overdue
            // and lands in V0A15. DiasVencidos is negative while the invoice is not yet due.
            string sql = @"select	c.Nombre,
		                        CAST(F.FechaRegistro AS date) as FechaRegistro,
		                        F.NumeroComprobanteElectronico,
		                        F.Total,
		                        cxc.Saldo,		
		                        DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro)as FechaVencimiento,
		                        CASE
			                        WHEN CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date)  >= CAST(getdate() AS date) THEN cxc.Saldo
			                        ELSE 0
		                        END AS SinVencer,
		                        CASE
			                        WHEN DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date)) >0 
			                        and  DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date))<16
			                         THEN cxc.Saldo
			                        ELSE 0
		                        END AS V0A15,
		                        CASE
			                        WHEN DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date)) >15 
			                        and  DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date))<31
			                         THEN cxc.Saldo
			                        ELSE 0
		                        END AS V16A30,
		                        CASE
			                        WHEN DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date)) >30 
			                        and  DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date))<61
			                         THEN cxc.Saldo
			                        ELSE 0
		                        END AS V31A60,
		                        CASE
			                        WHEN DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date)) >60
			                         THEN cxc.Saldo
			                        ELSE 0
		                        END AS V60Mas,
		                        DATEDIFF(day, CAST(DATEADD(day,ISNULL(F.DiasVencimiento, 0), F.FechaRegistro) AS date), CAST(getdate() AS date)) DiasVencidos
		
                        from Factura F                        
                        inner join CuentaPorCobrar cxc on F.IdFactura = cxc.IdFactura
                        left join Cliente c on cxc.IdCliente= c.IdCliente
                        where ";
            // With associated accounts enabled, the client id matches either the account's own
            // client or its IdClienteAsociacion; a null idCliente returns every client in both
            // branches.
            if (mostrarCuentasAsociados != null && mostrarCuentasAsociados == true)
            {
                sql += "((@IdCliente is null or @IdCliente= cxc.IdClienteAsociacion) or (@IdCliente is null or @IdCliente= cxc.IdCliente))";
            }
            else
            {
                sql += " (@IdCliente is null or @IdCliente= cxc.IdCliente)";
            }

            // These conditions join the client filter with "and", so the text above must always
            // end with a complete condition, and "where" must stay followed by a space.
            sql += @"  and F.Modopago='02'
                        and F.Estado='02'
                        and cxc.Saldo> 0";

            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
            var comandoSql = baseDatos.GetSqlStringCommand(sql);
            // idCliente is the only parameter; passing null yields the report for all clients.
            baseDatos.AddInParameter(comandoSql, "@IdCliente", DbType.Int32, idCliente);

            return baseDatos.ExecuteDataSet(comandoSql);
        }
    }
}
