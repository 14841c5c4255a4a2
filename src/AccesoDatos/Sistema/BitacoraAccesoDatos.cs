/*
 * Writes and reads Bitacora entries, each tied to a Clase name and an IdObjeto and carrying a
 * date, user, action and observations supplied by the caller. Both methods build a new SqlDatabase
 * from Utilidades.ObtenerStringConexion and run parameterized SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Entidades.Sistema;
using Comun;

namespace AccesoDatos.Sistema
{
    public class BitacoraAccesoDatos
    {
        /// <summary>
        /// Every value, including IdBitacora and Fecha, comes from the caller; nothing here stamps
        /// the time or generates the id. Returns the affected-row count, 1 when the entry is
        /// stored.
        /// </summary>
        public int Insertar(Bitacora bitacora)
        {
            string consultaSQL = @"
insert into Bitacora 	
	(
		IdBitacora
      ,Fecha
      ,Usuario
      ,Accion
      ,Clase
      ,Objeto
      ,IdObjeto
      ,Observaciones
	)
	values 	
	(
		@IdBitacora
      ,@Fecha
      ,@Usuario
      ,@Accion
      ,@Clase
      ,@Objeto
      ,@IdObjeto
      ,@Observaciones
	) ";
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);
            
            dataBase.AddInParameter(comando, "@IdBitacora", DbType.Int32, bitacora.IdBitacora);
            dataBase.AddInParameter(comando, "@Fecha", DbType.DateTime, bitacora.Fecha);
            dataBase.AddInParameter(comando, "@Usuario", DbType.String, bitacora.Usuario);
            dataBase.AddInParameter(comando, "@Accion", DbType.String, bitacora.Accion);
            dataBase.AddInParameter(comando, "@Clase", DbType.String, bitacora.Clase);
            dataBase.AddInParameter(comando, "@Objeto", DbType.String, bitacora.Objeto);
            dataBase.AddInParameter(comando, "@IdObjeto", DbType.Int32, bitacora.IdObjeto);
            dataBase.AddInParameter(comando, "@Observaciones", DbType.String, bitacora.Observaciones);

            return dataBase.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Returns the entries of one object, matched on Clase and IdObjeto together. Unlike the
        /// other reads in these classes there is no "is null or" clause, so a null value does not
        /// switch its filter off. The list is empty, not null, when nothing matches, and comes in
        /// server order since there is no order by.
        /// </summary>
        public List<Bitacora> Consultar(Bitacora bitacora)
        {
            DataSet poolResuldados = null;
            List<Bitacora> _listaBitacora = new List<Bitacora>();

            string consultaSQL = @"
                            select	IdBitacora
                                ,Fecha
                                ,Usuario
                                ,Accion
                                ,Clase
                                ,Objeto
                                ,IdObjeto
                                ,Observaciones
	                        from	Bitacora
	                        where	Clase = @Clase
                            and IdObjeto = @IdObjeto
                        ";
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            DbCommand comando = dataBase.GetSqlStringCommand(consultaSQL);

            dataBase.AddInParameter(comando, "@Clase", DbType.String, bitacora.Clase);
            dataBase.AddInParameter(comando, "@IdObjeto", DbType.Int32, bitacora.IdObjeto);

            poolResuldados = dataBase.ExecuteDataSet(comando);
            if (poolResuldados != null && poolResuldados.Tables.Count > 0 && poolResuldados.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow _fila in poolResuldados.Tables[0].Rows)
                {
                    _listaBitacora.Add(new Bitacora(_fila));
                }
            }

            return _listaBitacora;
        }
    }
}
