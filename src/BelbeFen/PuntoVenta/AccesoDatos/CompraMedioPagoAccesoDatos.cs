/*
 * Reads and writes purchase payment-method rows entirely through stored procedures, one per
 * operation. Each method creates its own SqlDatabase from Utilidades.ObtenerStringConexion.
 * Insertar, Modificar and Consultar send the same seven fields, while Obtener and Eliminar
 * identify a row by IdCompraMedioPago alone. Result rows are mapped through the CompraMedioPago
 * DataRow constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
	public class CompraMedioPagoAccesoDatos
	{
		#region Métodos de Acceso a Datos CompraMedioPago
		
		/// <summary>
		/// True when Obtener finds a row for the entity's IdCompraMedioPago; no other field takes
		/// part.
		/// </summary>
		public bool Existe(Entidades.CompraMedioPago compraMedioPago)
		{
			return Obtener(compraMedioPago) != null;
		}
		
		/// <summary>
		/// Forwards all seven fields, IdCompraMedioPago included, to paInsertarCompraMedioPago, and
		/// the procedure decides what to do with the id. The return is ExecuteNonQuery's affected
		/// row count, which is -1 if the procedure suppresses row counts.
		/// </summary>
		public int Insertar(Entidades.CompraMedioPago compraMedioPago)
		{
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paInsertarCompraMedioPago");
			baseDatos.AddInParameter(comando, "@IdCompraMedioPago", SqlDbType.Int, compraMedioPago.IdCompraMedioPago);
			baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraMedioPago.IdCompra);
			// IdMedioPago is sent as fixed-length Char, while the other text fields go as VarChar.
			baseDatos.AddInParameter(comando, "@IdMedioPago", SqlDbType.Char, compraMedioPago.IdMedioPago);
			baseDatos.AddInParameter(comando, "@Monto", SqlDbType.Decimal, compraMedioPago.Monto);
			baseDatos.AddInParameter(comando, "@Ultimos4Digitos", SqlDbType.VarChar, compraMedioPago.Ultimos4Digitos);
			baseDatos.AddInParameter(comando, "@Comprobante", SqlDbType.VarChar, compraMedioPago.Comprobante);
			baseDatos.AddInParameter(comando, "@NumeroCheque", SqlDbType.VarChar, compraMedioPago.NumeroCheque);
			return baseDatos.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Sends the same seven fields to paModificarCompraMedioPago; the procedure decides which
		/// rows change.
		/// </summary>
		public int Modificar(Entidades.CompraMedioPago compraMedioPago)
		{
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paModificarCompraMedioPago");
			baseDatos.AddInParameter(comando, "@IdCompraMedioPago", SqlDbType.Int, compraMedioPago.IdCompraMedioPago);
			baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraMedioPago.IdCompra);
			baseDatos.AddInParameter(comando, "@IdMedioPago", SqlDbType.Char, compraMedioPago.IdMedioPago);
			baseDatos.AddInParameter(comando, "@Monto", SqlDbType.Decimal, compraMedioPago.Monto);
			baseDatos.AddInParameter(comando, "@Ultimos4Digitos", SqlDbType.VarChar, compraMedioPago.Ultimos4Digitos);
			baseDatos.AddInParameter(comando, "@Comprobante", SqlDbType.VarChar, compraMedioPago.Comprobante);
			baseDatos.AddInParameter(comando, "@NumeroCheque", SqlDbType.VarChar, compraMedioPago.NumeroCheque);
			return baseDatos.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Only IdCompraMedioPago is passed, so the procedure cannot use IdCompra or any other
		/// field to choose the row.
		/// </summary>
		public int Eliminar(Entidades.CompraMedioPago compraMedioPago)
		{
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paEliminarCompraMedioPago");
			baseDatos.AddInParameter(comando, "@IdCompraMedioPago", SqlDbType.Int, compraMedioPago.IdCompraMedioPago);
			return baseDatos.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Maps only the first row of the first table returned by paObtenerCompraMedioPago. Returns
		/// null when there is no DataSet, no table or no row.
		/// </summary>
		public Entidades.CompraMedioPago Obtener(Entidades.CompraMedioPago compraMedioPago)
		{
			DataSet dataSet = null;
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paObtenerCompraMedioPago");
			baseDatos.AddInParameter(comando, "@IdCompraMedioPago", SqlDbType.Int, compraMedioPago.IdCompraMedioPago);
			dataSet = baseDatos.ExecuteDataSet(comando);
			Entidades.CompraMedioPago medio;
				
			if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0)) {
				medio = new Entidades.CompraMedioPago(dataSet.Tables[0].Rows[0]);
			}
			else
			{
				medio = null;
			}
			

			return medio;
		}
		
		/// <summary>
		/// Every returned row becomes an entity, and an empty result yields an empty list rather
		/// than null.
		/// </summary>
		public List<Entidades.CompraMedioPago> ObtenerTodos()
		{
			DataSet dataSet = null;
			List<Entidades.CompraMedioPago> lista = new List<Entidades.CompraMedioPago>();
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paObtenerTodosCompraMedioPago");
			dataSet = baseDatos.ExecuteDataSet(comando);
				
			if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0)) {
				foreach (DataRow row in dataSet.Tables[0].Rows) {
					lista.Add(new Entidades.CompraMedioPago(row));
				}
			}
			

			return lista;
		}
		
		/// <summary>
		/// Forwards every field to paConsultarCompraMedioPago and maps all rows of its first result
		/// table. How these values filter the rows is defined by the procedure on the server.
		/// </summary>
		public List<Entidades.CompraMedioPago> Consultar(Entidades.CompraMedioPago compraMedioPago)
		{
			DataSet dataSet = null;
			List<Entidades.CompraMedioPago> lista = new List<Entidades.CompraMedioPago>();
			SqlDatabase baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexion());
			var comando = baseDatos.GetStoredProcCommand("paConsultarCompraMedioPago");
			baseDatos.AddInParameter(comando, "@IdCompraMedioPago", SqlDbType.Int, compraMedioPago.IdCompraMedioPago);
			baseDatos.AddInParameter(comando, "@IdCompra", SqlDbType.Int, compraMedioPago.IdCompra);
			baseDatos.AddInParameter(comando, "@IdMedioPago", SqlDbType.Char, compraMedioPago.IdMedioPago);
			baseDatos.AddInParameter(comando, "@Monto", SqlDbType.Decimal, compraMedioPago.Monto);
			baseDatos.AddInParameter(comando, "@Ultimos4Digitos", SqlDbType.VarChar, compraMedioPago.Ultimos4Digitos);
			baseDatos.AddInParameter(comando, "@Comprobante", SqlDbType.VarChar, compraMedioPago.Comprobante);
			baseDatos.AddInParameter(comando, "@NumeroCheque", SqlDbType.VarChar, compraMedioPago.NumeroCheque);
			dataSet = baseDatos.ExecuteDataSet(comando);
				
			if ((dataSet != null) && (dataSet.Tables.Count > 0) && (dataSet.Tables[0].Rows.Count > 0)) {
				foreach (DataRow row in dataSet.Tables[0].Rows) {
					lista.Add(new Entidades.CompraMedioPago(row));
				}
			}
			

			return lista;
		}
		
		#endregion
	}
}
