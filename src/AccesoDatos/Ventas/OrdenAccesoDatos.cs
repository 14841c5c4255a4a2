/*
 * Stores orders in the Orden table and reads them back, either alone or joined to their Factura
 * row and that invoice's Cliente. Consultar builds an IN list with one numbered parameter for each
 * comma-separated state. The ConsultarConDetalle overloads grow their SQL from a 'where 1= 1' base
 * by appending optional filters, so each appended fragment must be matched by the parameter it
 * names. Every method opens its own SqlDatabase from Utilidades.ObtenerStringConexion and keeps
 * nothing between calls. Results are mapped through the Orden constructor that takes a DataRow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades.Ventas;
using Comun;

namespace AccesoDatos.Ventas
{
    public class OrdenAccesoDatos
    {
        /// <summary>
        /// Writes all eleven columns as given. IdOrden is taken from the entity rather than
        /// generated here, and UsuarioFinaliza is not part of the insert; ModificarEstado sets it
        /// later. Returns the affected-row count.
        /// </summary>
        public int Insertar(Entidades.Ventas.Orden orden)
        {
            string sql = @"insert into Orden 	
	(
		IdOrden
      ,NumeroOrden
      ,TipoOrden
      ,IdFactura
      ,TipoCocina
      ,FechaRegistro
      ,Estado
      ,FechaFinalizacion
      ,Observaciones
      ,Prioridad
      ,IdProforma
	)
	values 	
	(
       @IdOrden
      ,@NumeroOrden
      ,@TipoOrden
      ,@IdFactura
      ,@TipoCocina
      ,@FechaRegistro
      ,@Estado
      ,@FechaFinalizacion
      ,@Observaciones
      ,@Prioridad
      ,@IdProforma
	)";
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@IdOrden", DbType.Int32, orden.IdOrden);
            database.AddInParameter(cmd, "@NumeroOrden", DbType.String, orden.NumeroOrden);
            database.AddInParameter(cmd, "@TipoOrden", DbType.String, orden.TipoOrden);
            database.AddInParameter(cmd, "@IdFactura", DbType.String, orden.IdFactura);
            database.AddInParameter(cmd, "@TipoCocina", DbType.String, orden.TipoCocina);
            database.AddInParameter(cmd, "@FechaRegistro", DbType.DateTime, orden.FechaRegistro);
            database.AddInParameter(cmd, "@Estado", DbType.String, orden.Estado);
            database.AddInParameter(cmd, "@FechaFinalizacion", DbType.DateTime, orden.FechaFinalizacion);
            database.AddInParameter(cmd, "@Observaciones", DbType.String, orden.Observaciones);
            database.AddInParameter(cmd, "@Prioridad", DbType.Int32, orden.Prioridad);
            database.AddInParameter(cmd, "@IdProforma", DbType.Int32, orden.IdProforma);

            int resultado = database.ExecuteNonQuery(cmd);
            return resultado;
        }
        /// <summary>
        /// Lists orders for one TipoCocina, or for every TipoCocina when it reaches SQL as NULL,
        /// optionally limited to a set of states, in ascending IdOrden order.
        /// </summary>
        public List< Entidades.Ventas.Orden> Consultar(string tipoCocina, string estados)
        {
            DataSet ds = null;
            string sql = @"SELECT IdOrden
                                      ,NumeroOrden
                                      ,TipoOrden
                                      ,IdFactura
                                      ,TipoCocina
                                      ,FechaRegistro
                                      ,Estado
                                      ,FechaFinalizacion
                                      ,Observaciones
                                      ,UsuarioFinaliza
                                      ,Prioridad
                                      ,IdProforma
                                  FROM Orden  o                                       
                                  where (@TipoCocina is null or TipoCocina = @TipoCocina)";
            // estados is a comma-separated list, and each entry gets its own parameter name so its
            // value is bound rather than spliced into the SQL. For "'P', 'L'" the split gives two
            // entries, the SQL gains " and estado in(@Estado0,@Estado1)", and the loop below binds
            // P and L. A null or empty estados adds no state filter.
            string[] listaEstados = null;
            if (!string.IsNullOrEmpty(estados)) {
                listaEstados = estados.Split(',');
                List<string> nombresEstados = new List<string>();
                for (int i = 0; i < listaEstados.Length; i++)
                {
                    nombresEstados.Add("@Estado" + i);
                }
                sql += @" and estado in(" + string.Join(",", nombresEstados) + ")";
            }
            // The order by is appended after the optional IN clause so that it always ends the
            // statement.
            sql += " order by IdOrden";
            List<Entidades.Ventas.Orden> l_orden = new List<Entidades.Ventas.Orden>();
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@TipoCocina", DbType.String, tipoCocina);
            if (listaEstados != null)
            {
                for (int i = 0; i < listaEstados.Length; i++)
                {
                    // Trim removes surrounding spaces first, then Trim('\'') strips single quotes,
                    // so both " 'P'" and "P" bind as P. The index i must match the name built in
                    // the first loop.
                    database.AddInParameter(cmd, "@Estado" + i, DbType.String, listaEstados[i].Trim().Trim('\''));
                }
            }
            ds = database.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    l_orden.Add(new Entidades.Ventas.Orden(dr));
                }
            }
            return l_orden;
        }
        /// <summary>
        /// Searches orders joined to their invoices, optionally filtered by exact invoice state and
        /// by a substring of NumeroOrden. Returns one Orden for each distinct combination of the
        /// selected columns.
        /// </summary>
        public List<Entidades.Ventas.Orden> ConsultarConDetalle(string estadoFactura, string numeroOrden)
        {
            DataSet ds = null;
            // IdOrden and the other per-order columns are not selected, so DISTINCT merges several
            // Orden rows of one invoice that share NumeroOrden, TipoOrden and Estado. The left
            // join keeps invoices that have no client, with nombreCliente NULL.
            string sql = @"SELECT distinct 
        --o.IdOrden,
      o.NumeroOrden
      ,o.TipoOrden
      ,o.IdFactura
      --,o.TipoCocina
      --,o.FechaRegistro
      ,o.Estado
      --,o.FechaFinalizacion
      --,o.Observaciones
      --,o.Prioridad
      ,f.IdCliente,
        f.IdCaja,
        f.Numero,
        f.TipoComprobanteElectronico,
        f.NumeroComprobanteElectronico,
        f.Clave,
        f.FechaRegistro as FechaRegistroFactura,
        f.ModoPago,
        f.SubTotal,
        f.DescuentoPorcentaje,
        f.DescuentoMonto,
        f.TotalImpuestos,
        f.Total,
        f.Vuelto,
        f.Estado,
        f.EstadoHacienda,
        f.PedienteEnviarHacienda,
        f.Observaciones,
        cl.Nombre as nombreCliente,
         f.Moneda,
         f.TipoCambioCompra,       
        f.ANombreDe   
        ,IdProforma   
  FROM Orden  o
  inner join Factura f on f.IdFactura = o.IdFactura
  left join Cliente cl on f.IdCliente = cl.IdCliente
  where 1= 1 ";
            // Starting from 'where 1= 1' lets each filter be added with a leading 'and', whether
            // or not the other filter is present.
            if (!string.IsNullOrEmpty(estadoFactura)) {
                sql += @" and f.Estado = @EstadoFactura ";
            }
            if (!string.IsNullOrEmpty(numeroOrden))
            {
                // Wildcards wrap the parameter, so a numeroOrden of "12" matches "12", "A120" and
                // "312".
                sql += @" and o.NumeroOrden like '%' + @NumeroOrden + '%' ";
            }
            // Sorting uses IdFactura because SQL Server requires ORDER BY columns of a DISTINCT
            // query to be in the select list, and IdOrden is not.
            sql += " order by IdFactura";

            List<Entidades.Ventas.Orden> l_orden = new List<Entidades.Ventas.Orden>();
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            // These checks mirror the ones above: a parameter is added only when its fragment was
            // appended, which keeps placeholders and parameters in step.
            if (!string.IsNullOrEmpty(estadoFactura))
            {
                database.AddInParameter(cmd, "@EstadoFactura", DbType.String, estadoFactura);
            }
            if (!string.IsNullOrEmpty(numeroOrden))
            {
                database.AddInParameter(cmd, "@NumeroOrden", DbType.String, numeroOrden);
            }
            ds = database.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    l_orden.Add(new Entidades.Ventas.Orden(dr));
                }
            }
            return l_orden;
        }
        /// <summary>
        /// Returns the order with the lowest IdOrden among those joined to the given invoice, or
        /// null when nothing matches. With no idFactura it returns the lowest IdOrden among all
        /// orders that have an invoice.
        /// </summary>
        public Entidades.Ventas.Orden ConsultarConDetalle(int? idFactura)
        {
            DataSet ds = null;
            string sql = @"SELECT o.IdOrden
      ,o.NumeroOrden
      ,o.TipoOrden
      ,o.IdFactura
      ,o.TipoCocina
      ,o.FechaRegistro
      ,o.Estado
      ,o.FechaFinalizacion
      ,o.Observaciones
      ,o.Prioridad
      ,f.IdCliente,
        f.IdCaja,
        f.Numero,
        f.TipoComprobanteElectronico,
        f.NumeroComprobanteElectronico,
        f.Clave,
        f.FechaRegistro as FechaRegistroFactura,
        f.ModoPago,
        f.SubTotal,
        f.DescuentoPorcentaje,
        f.DescuentoMonto,
        f.TotalImpuestos,
        f.Total,
        f.Vuelto,
        f.Estado,
        f.EstadoHacienda,
        f.PedienteEnviarHacienda,
        f.Observaciones,
        cl.Nombre as nombreCliente,
         f.Moneda,
         f.TipoCambioCompra,       
        f.ANombreDe 
        ,IdProforma     
  FROM Orden  o
  inner join Factura f on f.IdFactura = o.IdFactura
  left join Cliente cl on f.IdCliente = cl.IdCliente
  where 1= 1 ";
            if (idFactura.HasValue)
            {
                // The int value is appended as text; for example, idFactura 15 gives " and
                // o.IdFactura = 15". As a result, this command takes no parameters.
                sql += @" and o.IdFactura = "+idFactura;
            }
            sql += " order by IdOrden";

            Entidades.Ventas.Orden orden = null;
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            ds = database.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only row 0 is mapped; any further orders of the same invoice are dropped.
                orden = new Orden(ds.Tables[0].Rows[0]);
            }
            return orden;
        }

        /// <summary>
        /// Marks an order finished. FechaFinalizacion takes the server clock through getdate()
        /// instead of the entity's value, while Estado and UsuarioFinaliza come from the entity.
        /// Returns the number of rows updated, 0 when the IdOrden does not exist.
        /// </summary>
        public int ModificarEstado(Entidades.Ventas.Orden orden)
        {
            string sql = @"update Orden set FechaFinalizacion= getdate(), Estado=@Estado, UsuarioFinaliza=@UsuarioFinaliza
                                where IdOrden = @IdOrden";
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@IdOrden", DbType.Int32, orden.IdOrden);
            database.AddInParameter(cmd, "@Estado", DbType.String, orden.Estado);
            database.AddInParameter(cmd, "@UsuarioFinaliza", DbType.String, orden.UsuarioFinaliza);
            int resultado = database.ExecuteNonQuery(cmd);
            return resultado;
        }
    }
    
}
