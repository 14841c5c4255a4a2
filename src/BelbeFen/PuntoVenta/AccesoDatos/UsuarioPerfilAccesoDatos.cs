/*
 * Reads and writes rows of the UsuarioPerfil table, which links a login to a screen code and a
 * permission flag, through Enterprise Library's SqlDatabase. Each method builds its own database
 * object from the connection string that Utilidades returns, binds the entity's fields as typed
 * parameters, and runs either inline SQL or a stored procedure. Reads turn each DataRow into an
 * entity through the UsuarioPerfil constructor. Existe reuses Obtener, so both match on Login and
 * CodPantalla, while Eliminar looks rows up by Login and IdPerfil.
 */
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class UsuarioPerfilAccesoDatos
    {
        /// <summary>
        /// True when Obtener finds a row with the same Login and CodPantalla; IdPerfil and Permiso
        /// play no part in the check.
        /// </summary>
        public bool Existe(UsuarioPerfil usuarioPerfil)
        {
            return ( Obtener(usuarioPerfil)!=null );
        }
        /// <summary>
        /// Writes Login, CodPantalla and Permiso only, with no IdPerfil column, and returns the
        /// affected row count that ExecuteNonQuery reports, 1 for a successful insert.
        /// </summary>
        public int Insertar( UsuarioPerfil usuarioPerfil )
	    {
		    string sSql =
                                        @"
                            insert into UsuarioPerfil 	
	                        (
		                        Login,		                       
                                CodPantalla,
                                Permiso
	                        )
	                        values 	
	                        (
		                        @Login,		                        
                                @CodPantalla,
                                @Permiso
	                        )
                               ";
		    SqlDatabase  db			= new SqlDatabase( Utilidades.ObtenerStringConexion() );	
		    DbCommand    dbCommand	  = db.GetSqlStringCommand( sSql );
		
		    db.AddInParameter( dbCommand, "@Login", DbType.AnsiString, usuarioPerfil.Login );
		    db.AddInParameter( dbCommand, "@CodPantalla", DbType.AnsiStringFixedLength, usuarioPerfil.CodPantalla );
		    db.AddInParameter( dbCommand, "@Permiso", DbType.Boolean, usuarioPerfil.Permiso );
		
		    return db.ExecuteNonQuery( dbCommand );
	    }
	    /// <summary>
	    /// Changes only Permiso on the row keyed by Login and CodPantalla; a result of 0 means no
	    /// row matched, so a caller can tell a missing row from a real update.
	    /// </summary>
	    public int Modificar( UsuarioPerfil usuarioPerfi )
	    {
		    SqlDatabase  db			= new SqlDatabase( Utilidades.ObtenerStringConexion() );	
		
		    string sSql = 
                    @"
                    update	UsuarioPerfil
	                    set 	Permiso = @Permiso
	                    where	Login = @Login 
                                and CodPantalla = @CodPantalla
                            ";
		
		    DbCommand    dbCommand = db.GetSqlStringCommand( sSql );
		
		    db.AddInParameter( dbCommand, "@Login", DbType.AnsiString, usuarioPerfi.Login );
		    db.AddInParameter( dbCommand, "@CodPantalla", DbType.AnsiStringFixedLength, usuarioPerfi.CodPantalla );
		    db.AddInParameter( dbCommand, "@Permiso", DbType.Boolean, usuarioPerfi.Permiso );
		
		    return ( db.ExecuteNonQuery( dbCommand ) );		
	    }
	    /// <summary>
	    /// Deletes through the paEliminarUsuarioPerfil procedure, keyed by Login and IdPerfil
	    /// rather than by CodPantalla, and returns the affected row count reported for that call.
	    /// </summary>
	    public int Eliminar( UsuarioPerfil usuarioPerfil )
	    {
		    SqlDatabase	db = new SqlDatabase( Utilidades.ObtenerStringConexion() );	
		
		    DbCommand dbCommand= db.GetStoredProcCommand( "paEliminarUsuarioPerfil" );
		    db.AddInParameter( dbCommand, "@Login", DbType.AnsiString, usuarioPerfil.Login );
		    db.AddInParameter( dbCommand, "@IdPerfil", DbType.Int32, usuarioPerfil.IdPerfil );
		
		    return db.ExecuteNonQuery( dbCommand );
	    }
	
	    public UsuarioPerfil Obtener (UsuarioPerfil usuarioPerfil )
	    {
		    DataSet dsUsuarioPerfil = null;
		    UsuarioPerfil  usuarioPerfilBE;

            // A parameter that reaches SQL as NULL makes its condition true, so a missing Login or
            // CodPantalla widens the match, and with both missing every row qualifies.
            string sSql = @"select	Login,
			IdPerfil
            ,CodPantalla
            ,Permiso
	from	UsuarioPerfil
	where	(@Login is null or Login = @Login)
   and		(@CodPantalla is null or CodPantalla = @CodPantalla)";
            
            SqlDatabase  db= new SqlDatabase( Utilidades.ObtenerStringConexion() );	
		    DbCommand dbCommand	= db.GetSqlStringCommand( sSql );

            db.AddInParameter(dbCommand, "@Login", DbType.AnsiString, usuarioPerfil.Login);
            // CodPantalla is bound here as a Unicode fixed-length string, while Insertar and
            // Modificar bind it as ANSI fixed-length text.
            db.AddInParameter(dbCommand, "@CodPantalla", DbType.StringFixedLength, usuarioPerfil.CodPantalla);

            dsUsuarioPerfil	= db.ExecuteDataSet( dbCommand );
		
		    // Only the first returned row is used: when the filters match several rows, the rest
		    // are dropped, and an empty result gives null.
		    if( dsUsuarioPerfil!= null && dsUsuarioPerfil.Tables.Count > 0 && dsUsuarioPerfil.Tables[0].Rows.Count > 0 )		
		    {
			    usuarioPerfilBE = new  UsuarioPerfil( dsUsuarioPerfil.Tables[0].Rows[0] );//Se cargan los datos de la 1ra.fila
		    }
		    else
		    {
			    usuarioPerfilBE = null;
		    }
		    return usuarioPerfilBE;		        
	    }	
	    /// <summary>
	    /// Loads every row through the paObtenerTodosUsuarioPerfil procedure; the list is created
	    /// up front, so the caller gets an empty list, never null, when the table has no rows.
	    /// </summary>
	    public List<UsuarioPerfil> ObtenerTodos()
	    {
		    DataSet dsUsuarioPerfil = null;
		    List<UsuarioPerfil> listUsuarioPerfil = new List<UsuarioPerfil>();
		
		    SqlDatabase  db = new SqlDatabase( Utilidades.ObtenerStringConexion() );	
		    DbCommand    dbCommand	 = db.GetStoredProcCommand( "paObtenerTodosUsuarioPerfil" );
		
		    dsUsuarioPerfil	= db.ExecuteDataSet( dbCommand );
		
		    if ( dsUsuarioPerfil!=null && dsUsuarioPerfil.Tables.Count > 0 && dsUsuarioPerfil.Tables[0].Rows.Count > 0 )		
		    {
                for (int i = 0; i < dsUsuarioPerfil.Tables[0].Rows.Count; i++)
                    listUsuarioPerfil.Add(new UsuarioPerfil(dsUsuarioPerfil.Tables[0].Rows[i]));
            }
		    return listUsuarioPerfil;		        
	    }	
	
	    /// <summary>
	    /// Filters by any mix of Login, IdPerfil and CodPantalla. Login is compared with LIKE, so a
	    /// value such as "ana%" selects every login that starts with "ana". The result is an empty
	    /// list, not null, when nothing matches.
	    /// </summary>
	    public List<UsuarioPerfil> Consultar(UsuarioPerfil usuarioPerfil)
	    {
		    DataSet dsUsuarioPerfil = null;
		    List<UsuarioPerfil> listUsuarioPerfil = new List<UsuarioPerfil>();
		
		    string sSql = @"
                            select	Login,
			IdPerfil
            ,CodPantalla
            ,Permiso
	from	UsuarioPerfil
	where	(@Login is null or Login like @Login)
	and		(@IdPerfil is null or IdPerfil = @IdPerfil)
   and		(@CodPantalla is null or CodPantalla = @CodPantalla)
                            ";
		    SqlDatabase  db = new SqlDatabase( Utilidades.ObtenerStringConexion() );	
		    DbCommand dbCommand	= db.GetSqlStringCommand( sSql );
		
		    db.AddInParameter( dbCommand, "@Login", DbType.AnsiString, usuarioPerfil.Login );
		    db.AddInParameter( dbCommand, "@IdPerfil", DbType.Int32, usuarioPerfil.IdPerfil);
		    db.AddInParameter( dbCommand, "@CodPantalla", DbType.StringFixedLength, usuarioPerfil.CodPantalla );

		    dsUsuarioPerfil	= db.ExecuteDataSet( dbCommand );
		
		    if( dsUsuarioPerfil!= null && dsUsuarioPerfil.Tables.Count > 0 && dsUsuarioPerfil.Tables[0].Rows.Count > 0 )
		    {
                // Rows are copied in the order the query returns them, one entity per DataRow.
                for (int i = 0; i < dsUsuarioPerfil.Tables[0].Rows.Count; i++)
                    listUsuarioPerfil.Add(new UsuarioPerfil(dsUsuarioPerfil.Tables[0].Rows[i]));
            }
		    return listUsuarioPerfil;		        
	    }	
    }
}
