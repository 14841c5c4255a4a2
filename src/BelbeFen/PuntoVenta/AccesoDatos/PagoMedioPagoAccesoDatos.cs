/*
 * Maps PagoMedioPago entities to and from SQL Server through named stored procedures, with one
 * database call per method. Every method builds a fresh SqlDatabase from
 * Utilidades.ObtenerStringConexion() and prepares a stored-procedure command. It binds entity
 * properties as input parameters, then either executes the command for a row count or reads a
 * DataSet whose first table is turned into entities through the PagoMedioPago(DataRow)
 * constructor. No state is kept between calls and no transaction spans them, so a sequence such as
 * Existe then Insertar runs as separate, independent commands. Existe is the only method built on
 * another one, reusing Obtener.
 */
using BelbeFen.PuntoVenta.Entidades;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos {
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

    public class PagoMedioPagoAccesoDatos {
        /// <summary>
        /// Answers by running the full Obtener lookup and checking for null, so it costs one query
        /// plus building an entity from the returned row; only IdPagoMedioPago takes part in the
        /// match.
        /// </summary>
        public bool Existe(PagoMedioPago pagoMedioPago) {
            return this.Obtener(pagoMedioPago) != null;
        }

        /// <summary>
        /// Sends every field, including IdPagoMedioPago, as an input parameter only; nothing is
        /// read back, so any key the procedure might assign does not reach the entity. The result
        /// is the affected-row count that ExecuteNonQuery reports for the procedure.
        /// </summary>
        public int Insertar(PagoMedioPago pagoMedioPago) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paInsertarPagoMedioPago");
            db.AddInParameter(cmd, "@IdPagoMedioPago", DbType.Int32, pagoMedioPago.IdPagoMedioPago);
            db.AddInParameter(cmd, "@IdPago", DbType.Int32, pagoMedioPago.IdPago);
            // IdMedioPago goes as fixed-length non-Unicode text, unlike the three variable-length
            // non-Unicode text fields below.
            db.AddInParameter(cmd, "@IdMedioPago", DbType.AnsiStringFixedLength, pagoMedioPago.IdMedioPago);
            db.AddInParameter(cmd, "@FechaPago", DbType.DateTime, pagoMedioPago.FechaPago);
            db.AddInParameter(cmd, "@Monto", DbType.Decimal, pagoMedioPago.Monto);
            db.AddInParameter(cmd, "@Ultimos4Digitos", DbType.AnsiString, pagoMedioPago.Ultimos4Digitos);
            db.AddInParameter(cmd, "@Comprobante", DbType.AnsiString, pagoMedioPago.Comprobante);
            db.AddInParameter(cmd, "@NumeroCheque", DbType.AnsiString, pagoMedioPago.NumeroCheque);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Binds the same parameter set in the same order as Insertar; which row IdPagoMedioPago
        /// selects and what gets updated is decided by paModificarPagoMedioPago, and the returned
        /// count is whatever the server reports for it.
        /// </summary>
        public int Modificar(PagoMedioPago pagoMedioPago) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paModificarPagoMedioPago");
            db.AddInParameter(cmd, "@IdPagoMedioPago", DbType.Int32, pagoMedioPago.IdPagoMedioPago);
            db.AddInParameter(cmd, "@IdPago", DbType.Int32, pagoMedioPago.IdPago);
            db.AddInParameter(cmd, "@IdMedioPago", DbType.AnsiStringFixedLength, pagoMedioPago.IdMedioPago);
            db.AddInParameter(cmd, "@FechaPago", DbType.DateTime, pagoMedioPago.FechaPago);
            db.AddInParameter(cmd, "@Monto", DbType.Decimal, pagoMedioPago.Monto);
            db.AddInParameter(cmd, "@Ultimos4Digitos", DbType.AnsiString, pagoMedioPago.Ultimos4Digitos);
            db.AddInParameter(cmd, "@Comprobante", DbType.AnsiString, pagoMedioPago.Comprobante);
            db.AddInParameter(cmd, "@NumeroCheque", DbType.AnsiString, pagoMedioPago.NumeroCheque);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Only IdPagoMedioPago is bound; every other property of the argument is ignored.
        /// </summary>
        public int Eliminar(PagoMedioPago pagoMedioPago) {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paEliminarPagoMedioPago");
            db.AddInParameter(cmd, "@IdPagoMedioPago", DbType.Int32, pagoMedioPago.IdPagoMedioPago);
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Returns null when the DataSet is null, has no tables, or its first table has no rows;
        /// otherwise it maps row 0 only, so if the procedure returned three rows for id 7, the
        /// second and third would be dropped.
        /// </summary>
        public PagoMedioPago Obtener(PagoMedioPago pagoMedioPago) {
            PagoMedioPago objPagoMedioPago;
            DataSet ds = null;
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerPagoMedioPago");
            db.AddInParameter(cmd, "@IdPagoMedioPago", DbType.Int32, pagoMedioPago.IdPagoMedioPago);
            ds = db.ExecuteDataSet(cmd);
            // The checks run left to right with short-circuit evaluation, so Tables[0] and Rows[0]
            // are only indexed once they are known to exist.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                objPagoMedioPago = new PagoMedioPago(ds.Tables[0].Rows[0]);
            }
            else {
                objPagoMedioPago = null;
            }

            return objPagoMedioPago;
        }

        /// <summary>
        /// Returns a list in every case, empty rather than null when nothing comes back; entities
        /// keep the row order the procedure returns.
        /// </summary>
        public List<PagoMedioPago> ObtenerTodos() {
            DataSet ds = null;
            List<PagoMedioPago> objPagosMediosPagos = new List<PagoMedioPago>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paObtenerTodosPagoMedioPago");
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow dataRow in ds.Tables[0].Rows) {
                    objPagosMediosPagos.Add(new PagoMedioPago(dataRow));
                }
            }

            return objPagosMediosPagos;
        }

        /// <summary>
        /// Binds all eight entity fields as inputs; how each value narrows the result, and how
        /// unset values are treated, is up to paConsultarPagoMedioPago. As with ObtenerTodos, the
        /// result is never null.
        /// </summary>
        public List<PagoMedioPago> Consultar(PagoMedioPago pagoMedioPago) {
            DataSet ds = null;
            List<PagoMedioPago> objPagosMediosPagos = new List<PagoMedioPago>();
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = db.GetStoredProcCommand("paConsultarPagoMedioPago");
            db.AddInParameter(cmd, "@IdPagoMedioPago", DbType.Int32, pagoMedioPago.IdPagoMedioPago);
            db.AddInParameter(cmd, "@IdPago", DbType.Int32, pagoMedioPago.IdPago);
            db.AddInParameter(cmd, "@IdMedioPago", DbType.AnsiStringFixedLength, pagoMedioPago.IdMedioPago);
            db.AddInParameter(cmd, "@FechaPago", DbType.DateTime, pagoMedioPago.FechaPago);
            db.AddInParameter(cmd, "@Monto", DbType.Decimal, pagoMedioPago.Monto);
            db.AddInParameter(cmd, "@Ultimos4Digitos", DbType.AnsiString, pagoMedioPago.Ultimos4Digitos);
            db.AddInParameter(cmd, "@Comprobante", DbType.AnsiString, pagoMedioPago.Comprobante);
            db.AddInParameter(cmd, "@NumeroCheque", DbType.AnsiString, pagoMedioPago.NumeroCheque);
            ds = db.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                foreach (DataRow dataRow in ds.Tables[0].Rows) {
                    objPagosMediosPagos.Add(new PagoMedioPago(dataRow));
                }
            }

            return objPagosMediosPagos;
        }
    }
}
