/*
 * Reads and writes the payment-method lines of a collection (CobroMedioPago rows), using one
 * stored procedure per operation. Each method builds its own SqlDatabase from the connection
 * string returned by Utilidades.ObtenerStringConexion, so calls share no connection or state and
 * can be made in any order. Writes copy the entity's properties into typed input parameters and
 * return the count from ExecuteNonQuery. Reads turn each returned DataRow into an entity through
 * the CobroMedioPago(DataRow) constructor. Existe is built on Obtener, so both send the same
 * single key to the same procedure.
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
    public class CobroMedioPagoAccesoDatos
    {
        #region CRUD Method's
        /// <summary>
        /// Costs one full read through Obtener and is true only when a row comes back for the
        /// argument's IdCobroMedioPago; the argument's other properties play no part.
        /// </summary>
        public bool Existe(CobroMedioPago cuentaPorCobrarMedioPago)
        {
            return Obtener(cuentaPorCobrarMedioPago) != null;
        }
        /// <summary>
        /// The key IdCobroMedioPago comes from the caller and is sent as an input, and nothing
        /// generated by the database is read back. The result is the affected-row count that
        /// ExecuteNonQuery reports, for example 1 after a single inserted row, or -1 if the
        /// procedure turns row counting off.
        /// </summary>
        public Int32 Insertar(CobroMedioPago cuentaPorCobrarMedioPago)
        {
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paInsertarCobroMedioPago");
            _Database.AddInParameter(_Command, "@IdCobroMedioPago", DbType.Int32, cuentaPorCobrarMedioPago.IdCobroMedioPago);
            _Database.AddInParameter(_Command, "@IdCobro", DbType.Int32, cuentaPorCobrarMedioPago.IdCobro);
            // IdMedioPago is sent as fixed-length ANSI text (char), not as a number.
            _Database.AddInParameter(_Command, "@IdMedioPago", DbType.AnsiStringFixedLength, cuentaPorCobrarMedioPago.IdMedioPago);
            _Database.AddInParameter(_Command, "@FechaPago", DbType.DateTime, cuentaPorCobrarMedioPago.FechaPago);
            _Database.AddInParameter(_Command, "@Monto", DbType.Decimal, cuentaPorCobrarMedioPago.Monto);
            _Database.AddInParameter(_Command, "@Ultimos4Digitos", DbType.AnsiString, cuentaPorCobrarMedioPago.Ultimos4Digitos);
            _Database.AddInParameter(_Command, "@Comprobante", DbType.AnsiString, cuentaPorCobrarMedioPago.Comprobante);
            _Database.AddInParameter(_Command, "@NumeroCheque", DbType.AnsiString, cuentaPorCobrarMedioPago.NumeroCheque);


            return _Database.ExecuteNonQuery(_Command);
        }
        /// <summary>
        /// Sends the same eight values as Insertar, including the key IdCobroMedioPago, and returns
        /// the ExecuteNonQuery count in the same way.
        /// </summary>
        public Int32 Modificar(CobroMedioPago cuentaPorCobrarMedioPago)
        {
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paModificarCobroMedioPago");
            _Database.AddInParameter(_Command, "@IdCobroMedioPago", DbType.Int32, cuentaPorCobrarMedioPago.IdCobroMedioPago);
            _Database.AddInParameter(_Command, "@IdCobro", DbType.Int32, cuentaPorCobrarMedioPago.IdCobro);
            _Database.AddInParameter(_Command, "@IdMedioPago", DbType.AnsiStringFixedLength, cuentaPorCobrarMedioPago.IdMedioPago);
            _Database.AddInParameter(_Command, "@FechaPago", DbType.DateTime, cuentaPorCobrarMedioPago.FechaPago);
            _Database.AddInParameter(_Command, "@Monto", DbType.Decimal, cuentaPorCobrarMedioPago.Monto);
            _Database.AddInParameter(_Command, "@Ultimos4Digitos", DbType.AnsiString, cuentaPorCobrarMedioPago.Ultimos4Digitos);
            _Database.AddInParameter(_Command, "@Comprobante", DbType.AnsiString, cuentaPorCobrarMedioPago.Comprobante);
            _Database.AddInParameter(_Command, "@NumeroCheque", DbType.AnsiString, cuentaPorCobrarMedioPago.NumeroCheque);


            return _Database.ExecuteNonQuery(_Command);
        }
        public Int32 Eliminar(CobroMedioPago cuentaPorCobrarMedioPago)
        {
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paEliminarCobroMedioPago");
            // The id taken from IdCobroMedioPago goes out under the name
            // @IdCuentaPorCobrarMedioPago, and that name, not the property name, has to match the
            // procedure's parameter.
            _Database.AddInParameter(_Command, "@IdCuentaPorCobrarMedioPago", DbType.Int32, cuentaPorCobrarMedioPago.IdCobroMedioPago);


            return _Database.ExecuteNonQuery(_Command);
        }
        public CobroMedioPago Obtener(CobroMedioPago cuentaPorCobrarMedioPago)
        {
            DataSet _Data = null;
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            CobroMedioPago _CobroMedioPago;
            DbCommand _Command = _Database.GetStoredProcCommand("paObtenerCobroMedioPago");

            // Same parameter name as in Eliminar; only the key is sent, so the other fields of the
            // argument are ignored.
            _Database.AddInParameter(_Command, "@IdCuentaPorCobrarMedioPago", DbType.Int32, cuentaPorCobrarMedioPago.IdCobroMedioPago);

            _Data = _Database.ExecuteDataSet(_Command);
            // Only the first row of the first table is used. If the procedure returns no table or
            // no rows, the result is null rather than an empty entity, and Existe relies on that
            // null.
            if (_Data != null && _Data.Tables.Count > 0 && _Data.Tables[0].Rows.Count > 0)
            {
                _CobroMedioPago = new CobroMedioPago(_Data.Tables[0].Rows[0]);
            }
            else
            {
                _CobroMedioPago = null;
            }
            return _CobroMedioPago;
        }
        public List<CobroMedioPago> ObtenerTodos()
        {
            DataSet _Data = null;
            List<CobroMedioPago> _ListaCuentaPorCobrarMedioPago = new List<CobroMedioPago>();
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paObtenerTodosCobroMedioPago");
            _Data = _Database.ExecuteDataSet(_Command);
            // When the procedure yields nothing the method returns an empty list, never null;
            // otherwise each row becomes one entity, in the order returned.
            if (_Data != null && _Data.Tables.Count > 0 && _Data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in _Data.Tables[0].Rows)
                {
                    _ListaCuentaPorCobrarMedioPago.Add(new CobroMedioPago(dr));
                }
            }
            return _ListaCuentaPorCobrarMedioPago;
        }
        /// <summary>
        /// Every property of the argument, the key included, is sent as a parameter, so
        /// paConsultarCobroMedioPago decides which of them narrow the result; the list is empty,
        /// not null, when nothing comes back.
        /// </summary>
        public List<CobroMedioPago> Consultar(CobroMedioPago cuentaPorCobrarMedioPago)
        {

            DataSet _Data = null;
            List<CobroMedioPago> _ListaCuentaPorCobrarMedioPago = new List<CobroMedioPago>();
            SqlDatabase _Database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand _Command = _Database.GetStoredProcCommand("paConsultarCobroMedioPago");
            _Database.AddInParameter(_Command, "@IdCobroMedioPago", DbType.Int32, cuentaPorCobrarMedioPago.IdCobroMedioPago);
            _Database.AddInParameter(_Command, "@IdCobro", DbType.Int32, cuentaPorCobrarMedioPago.IdCobro);
            _Database.AddInParameter(_Command, "@IdMedioPago", DbType.AnsiStringFixedLength, cuentaPorCobrarMedioPago.IdMedioPago);
            _Database.AddInParameter(_Command, "@FechaPago", DbType.DateTime, cuentaPorCobrarMedioPago.FechaPago);
            _Database.AddInParameter(_Command, "@Monto", DbType.Decimal, cuentaPorCobrarMedioPago.Monto);
            _Database.AddInParameter(_Command, "@Ultimos4Digitos", DbType.AnsiString, cuentaPorCobrarMedioPago.Ultimos4Digitos);
            _Database.AddInParameter(_Command, "@Comprobante", DbType.AnsiString, cuentaPorCobrarMedioPago.Comprobante);
            _Database.AddInParameter(_Command, "@NumeroCheque", DbType.AnsiString, cuentaPorCobrarMedioPago.NumeroCheque);

            _Data = _Database.ExecuteDataSet(_Command);
            if (_Data != null && _Data.Tables.Count > 0 && _Data.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in _Data.Tables[0].Rows)
                {
                    _ListaCuentaPorCobrarMedioPago.Add(new CobroMedioPago(dr));
                }
            }

            return _ListaCuentaPorCobrarMedioPago;
        }
        #endregion CRUD Methods
    }
}
