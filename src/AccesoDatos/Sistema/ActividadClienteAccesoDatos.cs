/*
 * Keeps ActividadCliente rows, each identified by the pair IdCliente and Codigo. Insert, filtered
 * select, update and delete statements run on a new SqlDatabase built from ObtenerStringConexion.
 * The writes return the affected-row count from ExecuteNonQuery. Consultar maps each returned row
 * through the ActividadCliente DataRow constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;

namespace AccesoDatos.Sistema
{
    public class ActividadClienteAccesoDatos
    {
        /// <summary>
        /// The caller supplies both key parts. Returns 1 when the row is added.
        /// </summary>
        public int Insertar(Entidades.Sistema.ActividadCliente actividadCliente)
        {
            string consultaSQL = @"insert into ActividadCliente 	
	(
		IdCliente
        ,Codigo
        ,Descripcion
        ,Principal
        ,Estado
	)
	values 	
	(
       @IdCliente
        ,@Codigo
        ,@Descripcion
        ,@Principal
        ,@Estado  
	) ";

            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);
            
            dataBase.AddInParameter(comando, "@IdCliente", DbType.Int32, actividadCliente.IdCliente);
            dataBase.AddInParameter(comando, "@Codigo", DbType.String, actividadCliente.Codigo);
            dataBase.AddInParameter(comando, "@Descripcion", DbType.String, actividadCliente.Descripcion);
            dataBase.AddInParameter(comando, "@Principal", DbType.Boolean, actividadCliente.Principal);
            dataBase.AddInParameter(comando, "@Estado", DbType.Boolean, actividadCliente.Estado);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// A null idCliente or codigo switches its filter off. (7, null) lists all rows of client
        /// 7, (null, "A") lists that code across all clients, and (null, null) lists the whole
        /// table. Returns an empty list, never null, when nothing matches.
        /// </summary>
        public List<Entidades.Sistema.ActividadCliente> Consultar(int? idCliente, string codigo)
        {
            DataSet conjuntoResultados = null;
            string consultaSQL = @"SELECT IdCliente
                                      ,Codigo
                                      ,Descripcion                                     
                                      ,Principal                                       
                                      ,Estado      
                                  FROM ActividadCliente                                      
                                  where (@IdCliente is null or IdCliente = @IdCliente) and  (@Codigo is null or Codigo = @Codigo)";
            
            List<Entidades.Sistema.ActividadCliente> _actividadClienteLista = new List<Entidades.Sistema.ActividadCliente>();

            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            dataBase.AddInParameter(comando, "@IdCliente", DbType.Int32, idCliente);
            dataBase.AddInParameter(comando, "@Codigo", DbType.String, codigo);

            conjuntoResultados = dataBase.ExecuteDataSet(comando);
            if (conjuntoResultados != null && conjuntoResultados.Tables.Count > 0 && conjuntoResultados.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow _fila in conjuntoResultados.Tables[0].Rows)
                {
                    _actividadClienteLista.Add(new Entidades.Sistema.ActividadCliente(_fila));
                }
            }

            return _actividadClienteLista;
        }

        /// <summary>
        /// Matches on both IdCliente and Codigo and rewrites only Descripcion, Principal and
        /// Estado, so the key columns cannot be changed here. Returns 0 when no row matches.
        /// Setting Principal on one row leaves the client's other rows untouched.
        /// </summary>
        public int Modificar(Entidades.Sistema.ActividadCliente actividadCliente)
        {            
            string consultaSQL = @"update ActividadCliente set Descripcion= @Descripcion, Principal=@Principal, Estado=@Estado
                                where IdCliente = @IdCliente and Codigo = @Codigo";


            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            dataBase.AddInParameter(comando, "@IdCliente", DbType.Int32, actividadCliente.IdCliente);
            dataBase.AddInParameter(comando, "@Codigo", DbType.String, actividadCliente.Codigo);
            dataBase.AddInParameter(comando, "@Descripcion", DbType.String, actividadCliente.Descripcion);
            dataBase.AddInParameter(comando, "@Principal", DbType.Boolean, actividadCliente.Principal);
            dataBase.AddInParameter(comando, "@Estado", DbType.Boolean, actividadCliente.Estado);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Both key parts are required and matched together, so only rows with that client and code
        /// pair are deleted. Returns their count.
        /// </summary>
        public int Eliminar(int idCliente, string codigo)
        {
            SqlDatabase dataBase = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            string consultaSQL = @"delete 	from ActividadCliente
	                            where	IdCliente = @IdCliente and Codigo = @Codigo";

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            dataBase.AddInParameter(comando, "@IdCliente", DbType.Int32, idCliente);
            dataBase.AddInParameter(comando, "@Codigo", DbType.String, codigo);

            return dataBase.ExecuteNonQuery(comando);
        }
    }
}
