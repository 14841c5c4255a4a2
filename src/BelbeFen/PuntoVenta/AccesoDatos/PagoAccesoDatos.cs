/*
 * Stores Pago rows and reads them back as Pago entities, found by IdPago. Each method that reaches
 * the database builds its own SqlDatabase from Utilidades.ObtenerStringConexion(), so calls share
 * no state and need no particular order. Insertar and ConsultarConDetalla run SQL text held here,
 * and the rest call stored procedures by name. Obtener returns null when no row comes back, and
 * the list readers return an empty list; all of them map rows through the Pago(DataRow)
 * constructor. ConsultarConDetalla also joins Proveedor, so the provider's name can be both
 * filtered on and returned.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    /// <summary>
    /// The class has no fields, so one instance can serve any number of calls.
    /// </summary>
    public class PagoAccesoDatos
    {
        #region metodos

        /// <summary>
        /// True when Obtener finds a row for the argument's IdPago. The entity read is discarded,
        /// so this still costs a full query.
        /// </summary>
        public bool Existe(Pago pago)
        {
            return Obtener(pago) != null;
        }

        /// <summary>
        /// IdPago is taken from the entity rather than produced by the statement, so the caller
        /// picks the key. The method returns the count reported by ExecuteNonQuery, normally 1 for
        /// this single-row insert.
        /// </summary>
        public int Insertar(Pago pago)
        {
            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Establecer parámetros del comando
            var sCommand = @"    
                                insert into Pago 	
	                            (
		                            IdPago,
		                            Login,
		                            IdProveedor,
		                            IdCaja,
		                            FechaRegistro,
		                            Monto,
		                            Vuelto,
                                    Estado
	                            )
	                            values 	
	                            (
		                            @IdPago,
		                            @Login,
		                            @IdProveedor,
		                            @IdCaja,
		                            @FechaRegistro,
		                            @Monto,
		                            @Vuelto,
		                            @Estado
	                            )

                                ";

            var dbCommand = sqlDatabase.GetSqlStringCommand(sCommand);
            sqlDatabase.AddInParameter(dbCommand, "@IdPago", DbType.Int32, pago.IdPago);
            sqlDatabase.AddInParameter(dbCommand, "@Login", DbType.String, pago.Login);
            sqlDatabase.AddInParameter(dbCommand, "@IdProveedor", DbType.Int32, pago.IdProveedor);
            sqlDatabase.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, pago.IdCaja);
            sqlDatabase.AddInParameter(dbCommand, "@FechaRegistro", DbType.DateTime, pago.FechaRegistro);
            sqlDatabase.AddInParameter(dbCommand, "@Monto", DbType.Decimal, pago.Monto);
            sqlDatabase.AddInParameter(dbCommand, "@Vuelto", DbType.Decimal, pago.Vuelto);
            // Estado goes as DbType.String here, whereas ConsultarConDetalla sends it as a
            // fixed-length ANSI string.
            sqlDatabase.AddInParameter(dbCommand, "@Estado", DbType.String, pago.Estado);

            // Ejecutar sentencia
            return sqlDatabase.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Passes every field that Insertar writes to paModificarPago except Estado. Estado
        /// therefore cannot be changed through this method.
        /// </summary>
        public int Modificar(Pago pago)
        {
            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Crear un comando que almacenará el procedimiento
            var storedProcCommand = sqlDatabase.GetStoredProcCommand("paModificarPago");

            // Establecer parámetros del comando
            sqlDatabase.AddInParameter(storedProcCommand, "@IdPago", DbType.Int32, pago.IdPago);
            sqlDatabase.AddInParameter(storedProcCommand, "@Login", DbType.String, pago.Login);
            sqlDatabase.AddInParameter(storedProcCommand, "@IdProveedor", DbType.Int32, pago.IdProveedor);
            sqlDatabase.AddInParameter(storedProcCommand, "@IdCaja", DbType.Int32, pago.IdCaja);
            sqlDatabase.AddInParameter(storedProcCommand, "@FechaRegistro", DbType.DateTime, pago.FechaRegistro);
            sqlDatabase.AddInParameter(storedProcCommand, "@Monto", DbType.Decimal, pago.Monto);
            sqlDatabase.AddInParameter(storedProcCommand, "@Vuelto", DbType.Decimal, pago.Vuelto);

            // Ejecutar sentencia
            return sqlDatabase.ExecuteNonQuery(storedProcCommand);
        }

        /// <summary>
        /// Only IdPago is sent, so the rest of the entity may be left unset.
        /// </summary>
        public int Eliminar(Pago pago)
        {
            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Crear un comando que almacenará el procedimiento
            var storedProcCommand = sqlDatabase.GetStoredProcCommand("paEliminarPago");

            // Establecer parámetros del comando
            sqlDatabase.AddInParameter(storedProcCommand, "@IdPago", DbType.Int32, pago.IdPago);

            // Ejecutar sentencia
            return sqlDatabase.ExecuteNonQuery(storedProcCommand);
        }

        /// <summary>
        /// Returns a new Pago built from the first row that paObtenerPago yields for IdPago, or
        /// null when no table or no row comes back.
        /// </summary>
        public Pago Obtener(Pago pago)
        {
            DataSet ds = null;

            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            Pago pagoTemp;

            // Crear un comando que almacenará el procedimiento
            var storedProcCommand = sqlDatabase.GetStoredProcCommand("paObtenerPago");

            // Establecer parámetros del comando
            sqlDatabase.AddInParameter(storedProcCommand, "@IdPago", DbType.Int32, pago.IdPago);

            ds = sqlDatabase.ExecuteDataSet(storedProcCommand);
            // These checks keep Tables[0] and Rows[0] from throwing when the procedure returns
            // nothing.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                pagoTemp = new Pago(ds.Tables[0].Rows[0]);
            }
            else
            {
                pagoTemp = null;
            }

            return pagoTemp;
        }

        /// <summary>
        /// Lists every row paObtenerTodosPago yields, in arrival order. With no rows the result is
        /// an empty list, never null.
        /// </summary>
        public List<Pago> ObtenerTodos()
        {
            DataSet ds = null;

            List<Pago> pagoConsultado = new List<Pago>();

            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            // Crear un comando que almacenará el procedimiento
            var storedProcCommand = sqlDatabase.GetStoredProcCommand("paObtenerTodosPago");

            ds = sqlDatabase.ExecuteDataSet(storedProcCommand);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    pagoConsultado.Add(new Pago(row));
                }
            }

            return pagoConsultado;
        }

        /// <summary>
        /// Sends seven filter values to paConsultarPago, including IdCuentaPorPagar, which no other
        /// method here writes. Login and Estado are not sent. With no rows the result is an empty
        /// list.
        /// </summary>
        public List<Pago> Consultar(Pago pago)
        {
            DataSet ds = null;

            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            List<Pago> pagoConsultado = new List<Pago>();

            var storedProcCommand = sqlDatabase.GetStoredProcCommand("paConsultarPago");

            // Establecer parámetros del comando
            sqlDatabase.AddInParameter(storedProcCommand, "@IdPago", DbType.Int32, pago.IdPago);
            sqlDatabase.AddInParameter(storedProcCommand, "@IdCuentaPorPagar", DbType.Int32, pago.IdCuentaPorPagar);
            sqlDatabase.AddInParameter(storedProcCommand, "@IdProveedor", DbType.Int32, pago.IdProveedor);
            sqlDatabase.AddInParameter(storedProcCommand, "@IdCaja", DbType.Int32, pago.IdCaja);
            sqlDatabase.AddInParameter(storedProcCommand, "@FechaRegistro", DbType.DateTime, pago.FechaRegistro);
            sqlDatabase.AddInParameter(storedProcCommand, "@Monto", DbType.Decimal, pago.Monto);
            sqlDatabase.AddInParameter(storedProcCommand, "@Vuelto", DbType.Decimal, pago.Vuelto);

            ds = sqlDatabase.ExecuteDataSet(storedProcCommand);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    pagoConsultado.Add(new Pago(row));
                }
            }

            return pagoConsultado;
        }

        /// <summary>
        /// Searches payments joined to their provider and returns at most 1000 of them, highest
        /// IdPago first. Each filter drops out when its parameter is NULL. Because of the inner
        /// join, a payment whose IdProveedor has no matching Proveedor row is never returned.
        /// </summary>
        public List<Pago> ConsultarConDetalla(Pago pago)
        {
            DataSet ds = null;

            // The name filter matches by ending, because only a leading % is added: 'Sur' becomes
            // '%Sur' and matches names that end in Sur, not names that merely contain it. A NULL
            // name stays NULL after the concatenation under the default CONCAT_NULL_YIELDS_NULL
            // setting, which keeps that filter off.
            var sCommand = @"
                            set @NombreProveedor = '%' + @NombreProveedor
	
	                        select top(1000)	IdPago,
			                        Login,
			                        cb.IdProveedor,
			                        IdCaja,
			                        FechaRegistro,
			                        Monto,
			                        Vuelto,
			                        cb.Estado,
			                        c.Nombre as nombreProveedor 
	                        from	Pago cb
	                        inner join Proveedor c on cb.IdProveedor = c.IdProveedor 
	                        where	(@IdPago is null or IdPago = @IdPago)
	                        and		(@Login is null or Login like @Login)
	                        and		(@IdProveedor is null or cb.IdProveedor = @IdProveedor)
	                        and		(@IdCaja is null or IdCaja = @IdCaja)
	                        and		(@NombreProveedor is null or c.Nombre like @NombreProveedor)
	                        and		(@Estado is null or cb.Estado = @Estado)
	                        order by IdPago desc    
                            ";

            List<Pago> pagoConsultado = new List<Pago>();

            // Obtener instancia de la base de datos
            var sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            var dbCommand = sqlDatabase.GetSqlStringCommand(sCommand); 

            sqlDatabase.AddInParameter(dbCommand, "@IdPago", DbType.Int32, pago.IdPago);
            // Login is compared with like, but no wildcard is added to it. It therefore matches
            // exactly unless the caller's text itself carries % or _.
            sqlDatabase.AddInParameter(dbCommand, "@Login", DbType.AnsiString, pago.Login);
            sqlDatabase.AddInParameter(dbCommand, "@IdProveedor", DbType.Int32, pago.IdProveedor);
            sqlDatabase.AddInParameter(dbCommand, "@IdCaja", DbType.Int32, pago.IdCaja);
            // pago.Proveedor must be non-null, because its Nombre is read here and a null
            // Proveedor throws before the query is sent.
            sqlDatabase.AddInParameter(dbCommand, "@NombreProveedor", DbType.AnsiString, pago.Proveedor.Nombre);
            // With no size given, the parameter is as long as the name, and the set that begins
            // the query would cut the last letter off the pattern.
            dbCommand.Parameters["@NombreProveedor"].Size = 4000;
            // Estado is compared with = rather than like, so no pattern is applied to it.
            sqlDatabase.AddInParameter(dbCommand, "@Estado", DbType.AnsiStringFixedLength, pago.Estado);

            ds = sqlDatabase.ExecuteDataSet(dbCommand);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Each row also carries the nombreProveedor column taken from the join, next
                    // to the Pago columns.
                    pagoConsultado.Add(new Pago(row));
                }
            }

            return pagoConsultado;
        }

 
        #endregion

    }
}
