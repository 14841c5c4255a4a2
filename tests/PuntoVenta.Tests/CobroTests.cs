/*
 * Tests for the data access classes of collections, of the accounts they pay and of their means of
 * payment. Each test stores rows with ids from its own range and then checks what the classes
 * read, change, filter and delete. The database is shared with other tests, so whole-table reads
 * are cut to that range before counting. The report test first stores users, cash registers,
 * invoices and an account, because the collection reports draw their columns and filters from
 * those rows. The three helpers below build the entities, so each test states only the values it
 * checks.
 */
using System;
using System.Data;
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Collections, their reports, the accounts each one pays and its means of payment.
    /// </summary>
    public class CobroTests
    {
        /// <summary>
        /// Builds a collection whose Login is "u" plus the register id, so register 10401 gets user
        /// "u10401"; the report test stores users under those logins and filters by them.
        /// </summary>
        private static Cobro Cobro(int id, int idCliente, int idCaja, DateTime fecha, decimal monto, string estado, decimal vuelto = 0)
        {
            return new Cobro { IdCobro = id, Login = "u" + idCaja, IdCliente = idCliente, IdCaja = idCaja, FechaRegistro = fecha, Monto = monto, Vuelto = vuelto, Estado = estado };
        }

        /// <summary>
        /// Builds a means-of-payment line whose payment date is always 1 March 2010. The card
        /// digits and the cheque number stay null unless given.
        /// </summary>
        private static CobroMedioPago Medio(int id, int idCobro, string medio, decimal monto, string digitos = null, string cheque = null)
        {
            return new CobroMedioPago { IdCobroMedioPago = id, IdCobro = idCobro, IdMedioPago = medio, FechaPago = new DateTime(2010, 3, 1), Monto = monto,
                Ultimos4Digitos = digitos, NumeroCheque = cheque };
        }

        /// <summary>
        /// Builds an account payment whose SaldoFinal is derived as opening balance minus amount
        /// collected plus interest. For example, 700 − 100 + 5 gives 605.
        /// </summary>
        private static CobroCuentaPorCobrar Aplicado(int id, int idCobro, int idCuenta, decimal inicial, decimal cobrado, decimal interes)
        {
            return new CobroCuentaPorCobrar { IdCobroCuentaPorCobrar = id, IdCobro = idCobro, IdCuentaPorCobrar = idCuenta, SaldoInicial = inicial,
                MontoCobrado = cobrado, Interes = interes, SaldoFinal = inicial - cobrado + interes };
        }

        /// <summary>
        /// Checks insert, update, read, count, filtered search, delete and existence for
        /// collections, one step after another on the same rows.
        /// </summary>
        [Fact]
        public void Cobro_se_guarda_cambia_consulta_y_borra()
        {
            // The two clients give ConsultarConDetalla names to match further down.
            BaseDatos.Cliente(10301, "Cobro Cliente Uno");
            BaseDatos.Cliente(10302, "Cobro Cliente Dos");
            CobroAccesoDatos datos = new CobroAccesoDatos();
            // Insertar returns the number of rows written, which is 1 here.
            Assert.Equal(1, datos.Insertar(Cobro(10301, 10301, 10301, new DateTime(2010, 3, 1), 100, "02")));
            datos.Insertar(Cobro(10302, 10302, 10301, new DateTime(2010, 3, 2), 200, "01"));
            datos.Insertar(Cobro(10303, 10302, 10302, new DateTime(2010, 3, 3), 300, "02"));

            // The update changes the time of day, the amount and the change given, and Obtener
            // must return all three, as the next assertion shows.
            Assert.Equal(1, datos.Modificar(Cobro(10301, 10301, 10301, new DateTime(2010, 3, 1, 9, 30, 0), 150, "02", vuelto: 5)));
            Cobro leido = datos.Obtener(new Cobro { IdCobro = 10301 });
            // Login was never passed to Modificar directly: the helper rebuilt it from register
            // 10301, so "u10301" confirms that the field was stored.
            Assert.Equal(new object[] { 150m, 5m, new DateTime(2010, 3, 1, 9, 30, 0), "u10301" }, new object[] { leido.Monto, leido.Vuelto, leido.FechaRegistro, leido.Login });
            // Only ids 10301 to 10399 are counted, because other tests write to the same table.
            Assert.Equal(3, datos.ObtenerTodos().Count(c => c.IdCobro > 10300 && c.IdCobro < 10400));

            // Ids of 0 and null values match all; the rest match exactly.
            Assert.Equal(new[] { 10301, 10302 }, datos.Consultar(new Cobro { IdCaja = 10301 }).Select(c => c.IdCobro));
            // Adding Estado "02" to the register filter drops 10302, whose state is "01".
            Assert.Equal(new[] { 10301 }, datos.Consultar(new Cobro { IdCaja = 10301, Estado = "02" }).Select(c => c.IdCobro));
            // Login, date and amount are matched together; only 10303 has all three.
            Assert.Equal(new[] { 10303 }, datos.Consultar(new Cobro { Login = "u10302", FechaRegistro = new DateTime(2010, 3, 3), Monto = 300 }).Select(c => c.IdCobro));

            // ConsultarConDetalla: the client's name matches any part and comes back with each collection.
            Assert.Equal(new[] { "10302 Cobro Cliente Dos", "10303 Cobro Cliente Dos" },
                datos.ConsultarConDetalla(new Cobro { Cliente = new Cliente { Nombre = "cliente dos" } }).Select(c => c.IdCobro + " " + c.Cliente.Nombre));
            // The detailed search combines a client id with a state: client 10302 has collections
            // 10302 and 10303, and only 10303 is in state "02".
            Assert.Equal(new[] { 10303 }, datos.ConsultarConDetalla(new Cobro { IdCliente = 10302, Estado = "02" }).Select(c => c.IdCobro));

            // Eliminar returns 1 for the one row removed; Existe then tells the deleted row from
            // one that is still stored.
            Assert.Equal(1, datos.Eliminar(new Cobro { IdCobro = 10302 }));
            Assert.False(datos.Existe(new Cobro { IdCobro = 10302 }));
            Assert.True(datos.Existe(new Cobro { IdCobro = 10303 }));
        }

        /// <summary>
        /// Stores users, registers, two invoices, an open account and three collections with their
        /// payment lines, then checks the collection report and the means-of-payment report against
        /// them.
        /// </summary>
        [Fact]
        public void Reportes_de_cobros_y_de_medios_de_pago()
        {
            // The logins match the ones the Cobro helper derives from registers 10401 and 10402.
            new UsuarioAccesoDatos().Insertar(new Usuario { Login = "u10401", Nombre = "Cajera" });
            new UsuarioAccesoDatos().Insertar(new Usuario { Login = "u10402", Nombre = "Cajero" });
            new CajaAccesoDatos().Insertar(new Caja { IdCaja = 10401, Login = "u10401" });
            new CajaAccesoDatos().Insertar(new Caja { IdCaja = 10402, Login = "u10402" });
            BaseDatos.Cliente(10401, "Reporte Cobros");
            // The Feb-1 invoice is the one the account below refers to, so the collection report
            // shows its voucher number. Its date is outside March, so the means-of-payment report
            // leaves it out.
            new FacturaAccesoDatos().Insertar(new Factura { IdFactura = 10401, IdCliente = 10401, IdCaja = 10401, NumeroComprobanteElectronico = "00100001010000010401",
                FechaRegistro = new DateTime(2010, 2, 1), Total = 1000, Vuelto = 0, ModoPago = "02", Estado = "02" });
            // A March invoice in state "02" on register 10401: the means-of-payment report lists
            // it next to the collections.
            new FacturaAccesoDatos().Insertar(new Factura { IdFactura = 10402, IdCliente = 10401, IdCaja = 10401, NumeroComprobanteElectronico = "FE10402",
                FechaRegistro = new DateTime(2010, 3, 2), Total = 500, Vuelto = 5, ModoPago = "01", Estado = "02" });
            // A means "07" line for the invoice; it comes back in the report's Sinpe column as
            // 505.
            new FacturaMedioPagoAccesoDatos().Insertar(new FacturaMedioPago { IdFacturaMedioPago = 10401, IdFactura = 10402, IdMedioPago = "07", Monto = 505, Comprobante = "SP-9" });
            new CuentaPorCobrarAccesoDatos().Insertar(new CuentaPorCobrar { IdCuentaPorCobrar = 10401, IdFactura = 10401, IdCliente = 10401,
                FechaRegistro = new DateTime(2010, 2, 1), MontoInicial = 1000, Saldo = 600, Estado = "01" });

            CobroAccesoDatos datos = new CobroAccesoDatos();
            // Collection 10401 pays 300 with 10 in change. Its three payment lines below add up to
            // 310.
            datos.Insertar(Cobro(10401, 10401, 10401, new DateTime(2010, 3, 1), 300, "02", vuelto: 10));
            // Register 10402 belongs to user "u10402", so the report filtered by "u10401" leaves
            // this collection out.
            datos.Insertar(Cobro(10402, 10401, 10402, new DateTime(2010, 3, 5, 10, 0, 0), 100, "02"));
            // State "01": the means-of-payment report leaves this collection out.
            datos.Insertar(Cobro(10403, 10401, 10401, new DateTime(2010, 3, 6), 80, "01"));
            CobroMedioPagoAccesoDatos medios = new CobroMedioPagoAccesoDatos();
            medios.Insertar(Medio(10401, 10401, "01", 150));
            medios.Insertar(Medio(10402, 10401, "01", 50));
            medios.Insertar(Medio(10403, 10401, "02", 110, digitos: "4321"));
            medios.Insertar(Medio(10404, 10402, "03", 100, cheque: "CH-77"));
            medios.Insertar(Medio(10405, 10403, "01", 80));
            CobroCuentaPorCobrarAccesoDatos aplicados = new CobroCuentaPorCobrarAccesoDatos();
            // The three payments chain the balance of account 10401: 1000 → 700 → 600 → 520.
            aplicados.Insertar(Aplicado(10401, 10401, 10401, 1000, 300, 0));
            aplicados.Insertar(Aplicado(10402, 10402, 10401, 700, 100, 0));
            aplicados.Insertar(Aplicado(10403, 10403, 10401, 600, 80, 0));

            // ReporteCobros: each collection with the account it paid and all its means of payment.
            DataTable cobros = datos.ReporteCobros(10401, null, null, null, null, null, null).Tables[0];
            // Rows come back in collection order, and collections from all three registers and
            // both states are included.
            Assert.Equal(new[] { 10401, 10402, 10403 }, cobros.Rows.Cast<DataRow>().Select(f => Convert.ToInt32(f["IdCobro"])));
            DataRow primero = cobros.Rows[0];
            // Monto is the sum of the payment lines (150 + 50 + 110 = 310), while MontoCobro is
            // the collection's own 300. SaldoFinal is 1000 − 300 = 700.
            Assert.Equal(new object[] { "Reporte Cobros", "00100001010000010401", 300m, 310m, 700m },
                new object[] { primero["Nombre"], primero["NumeroComprobanteElectronico"], primero["MontoCobro"], primero["Monto"], primero["SaldoFinal"] });
            // Documento joins one entry per payment line with '|', each as amount, means name and,
            // for a card, its digits. The entries are sorted here because their order is not
            // checked.
            Assert.Equal(new[] { "110 Tarjeta: 4321", "150 Efectivo", "50 Efectivo" }, primero["Documento"].ToString().Split('|').OrderBy(d => d));
            // A cheque's entry carries its cheque number after the means name.
            Assert.Equal("100 Cheque: CH-77", cobros.Rows[1]["Documento"]);
            // Text filters match any part; a collection with one matching line is listed whole.
            Assert.Equal(new[] { 10401 }, Ids(datos.ReporteCobros(10401, "0010401", "02", "32", null, null, null)));
            // The cheque number "CH-77" matches on "77"; with the last argument, 10402 is the only
            // row.
            Assert.Equal(new[] { 10402 }, Ids(datos.ReporteCobros(null, null, null, null, "77", null, 10402)));
            // With "04" in the third place nothing matches, so the report is empty.
            Assert.Empty(Ids(datos.ReporteCobros(10401, null, "04", null, null, null, null)));

            // ReporteMediosPago: one column a means of payment, summed by document; only state '02'.
            DataRow[] caja = datos.ReporteMediosPago(new DateTime(2010, 3, 1), new DateTime(2010, 3, 31), null, "u10401", null).Tables[0].Select();
            // Cash and card give collection 10401 two rows. 10402 (another login) and 10403 (state
            // "01") are absent, and the February invoice is outside the dates.
            Assert.Equal(new[] { "Cobro 10401", "Cobro 10401", "Factura FE10402" }, caja.Select(f => f["Tipo"] + " " + f["Numero"]));
            // Only one row has a value in the Efectivo column. The other means columns of that row
            // are DBNull.
            DataRow efectivo = caja.Single(f => f["Efectivo"] != DBNull.Value);
            // Efectivo is 150 + 50 = 200. Total and Vuelto are the collection's 300 and 10, and
            // Tarjeta stays DBNull on the cash row.
            Assert.Equal(new object[] { 200m, 300m, 10m, DBNull.Value }, new object[] { efectivo["Efectivo"], efectivo["Total"], efectivo["Vuelto"], efectivo["Tarjeta"] });
            // The card row carries the 110 paid by card in its Tarjeta column.
            Assert.Equal(110m, caja.Single(f => f["Tarjeta"] != DBNull.Value)["Tarjeta"]);
            // The invoice row is third and carries its 505 under Sinpe.
            Assert.Equal(505m, caja[2]["Sinpe"]);
            // The document matches any part of the voucher; the dates are compared without their time.
            Assert.Equal(new object[] { 110m }, datos.ReporteMediosPago(new DateTime(2010, 3, 1), new DateTime(2010, 3, 31), "432", null, 10401).Tables[0].Select().Select(f => f["Tarjeta"]));
            // The start bound of 12:00 on 5 March is later than the end bound of midnight on 5
            // March, yet collection 10402, taken at 10:00 that day, is found because only the
            // dates are compared.
            Assert.Equal(new object[] { "10402" }, datos.ReporteMediosPago(new DateTime(2010, 3, 5, 12, 0, 0), new DateTime(2010, 3, 5), null, null, null).Tables[0].Select().Select(f => f["Numero"]));
        }

        /// <summary>
        /// Reads the IdCobro column of the report's first table as integers, keeping row order.
        /// </summary>
        private static int[] Ids(DataSet reporte)
        {
            return reporte.Tables[0].Rows.Cast<DataRow>().Select(f => Convert.ToInt32(f["IdCobro"])).ToArray();
        }

        /// <summary>
        /// Checks the same store, read, search and delete cycle for the rows that record what a
        /// collection paid on an account.
        /// </summary>
        [Fact]
        public void CobroCuentaPorCobrar_se_guarda_cambia_consulta_y_borra()
        {
            // The account is stored before the payments that refer to it.
            new CuentaPorCobrarAccesoDatos().Insertar(new CuentaPorCobrar { IdCuentaPorCobrar = 10501, IdCliente = 10501, MontoInicial = 1000, Saldo = 605 });
            CobroCuentaPorCobrarAccesoDatos datos = new CobroCuentaPorCobrarAccesoDatos();
            Assert.Equal(1, datos.Insertar(Aplicado(10501, 10501, 10501, 1000, 300, 0)));
            datos.Insertar(Aplicado(10502, 10502, 10501, 700, 100, 0));
            datos.Insertar(Aplicado(10503, 10502, 10501, 600, 1, 0));

            // The update adds 5 of interest; the helper recomputes SaldoFinal as 700 − 100 + 5 =
            // 605.
            Assert.Equal(1, datos.Modificar(Aplicado(10502, 10502, 10501, 700, 100, 5)));
            CobroCuentaPorCobrar leido = datos.Obtener(new CobroCuentaPorCobrar { IdCobroCuentaPorCobrar = 10502 });
            Assert.Equal(new decimal?[] { 700, 100, 5, 605 }, new[] { leido.SaldoInicial, leido.MontoCobrado, leido.Interes, leido.SaldoFinal });
            // Counted within this test's id range only, as the table is shared.
            Assert.Equal(3, datos.ObtenerTodos().Count(c => c.IdCobroCuentaPorCobrar > 10500 && c.IdCobroCuentaPorCobrar < 10600));

            // Only the fields given filter, and a field set to 0 filters on 0.
            Assert.Equal(new int?[] { 10502, 10503 }, datos.Consultar(new CobroCuentaPorCobrar { IdCobro = 10502 }).Select(c => c.IdCobroCuentaPorCobrar).OrderBy(i => i));
            // Interest 0 excludes 10502, whose interest was set to 5 by the update above.
            Assert.Equal(new int?[] { 10501, 10503 }, datos.Consultar(new CobroCuentaPorCobrar { IdCuentaPorCobrar = 10501, Interes = 0 }).Select(c => c.IdCobroCuentaPorCobrar).OrderBy(i => i));

            // Delete by key, then Existe confirms the removed row is gone and another still
            // exists.
            Assert.Equal(1, datos.Eliminar(new CobroCuentaPorCobrar { IdCobroCuentaPorCobrar = 10503 }));
            Assert.False(datos.Existe(new CobroCuentaPorCobrar { IdCobroCuentaPorCobrar = 10503 }));
            Assert.True(datos.Existe(new CobroCuentaPorCobrar { IdCobroCuentaPorCobrar = 10501 }));
        }

        /// <summary>
        /// Checks the store, read, search and delete cycle for a collection's means-of-payment
        /// lines.
        /// </summary>
        [Fact]
        public void CobroMedioPago_se_guarda_cambia_consulta_y_borra()
        {
            CobroMedioPagoAccesoDatos datos = new CobroMedioPagoAccesoDatos();
            Assert.Equal(1, datos.Insertar(Medio(10601, 10601, "01", 200)));
            datos.Insertar(Medio(10602, 10601, "02", 110, digitos: "1234"));
            datos.Insertar(Medio(10603, 10602, "03", 100, cheque: "CH-88"));

            Assert.Equal(1, datos.Modificar(Medio(10602, 10601, "02", 120, digitos: "4321")));
            CobroMedioPago leido = datos.Obtener(new CobroMedioPago { IdCobroMedioPago = 10602 });
            // The payment date comes back as the helper's fixed 1 March 2010.
            Assert.Equal(new object[] { "02", 120m, "4321", new DateTime(2010, 3, 1) }, new object[] { leido.IdMedioPago, leido.Monto, leido.Ultimos4Digitos, leido.FechaPago });
            Assert.Equal(3, datos.ObtenerTodos().Count(m => m.IdCobroMedioPago > 10600 && m.IdCobroMedioPago < 10700));

            Assert.Equal(new[] { 10601, 10602 }, datos.Consultar(new CobroMedioPago { IdCobro = 10601 }).Select(m => m.IdCobroMedioPago));
            // Means, amount and collection must all match; 10601 has a different means and amount.
            Assert.Equal(new[] { 10602 }, datos.Consultar(new CobroMedioPago { IdCobro = 10601, IdMedioPago = "02", Monto = 120 }).Select(m => m.IdCobroMedioPago));
            // "h-8" finds "CH-88", so the cheque number matches any part of it, ignoring case.
            Assert.Equal(new[] { 10603 }, datos.Consultar(new CobroMedioPago { NumeroCheque = "h-8" }).Select(m => m.IdCobroMedioPago));

            // Eliminar returns 1; Existe then tells the deleted line from a stored one.
            Assert.Equal(1, datos.Eliminar(new CobroMedioPago { IdCobroMedioPago = 10603 }));
            Assert.False(datos.Existe(new CobroMedioPago { IdCobroMedioPago = 10603 }));
            Assert.True(datos.Existe(new CobroMedioPago { IdCobroMedioPago = 10601 }));
        }

        /// <summary>
        /// Stores one row in each table under id 10951, then checks lookups by the unused key 10999
        /// and filters that exclude the stored rows.
        /// </summary>
        [Fact]
        public void Cobro_que_no_esta_no_se_encuentra()
        {
            CobroAccesoDatos cobros = new CobroAccesoDatos();
            CobroCuentaPorCobrarAccesoDatos aplicados = new CobroCuentaPorCobrarAccesoDatos();
            CobroMedioPagoAccesoDatos medios = new CobroMedioPagoAccesoDatos();
            // The account is stored before the payment row that refers to it.
            new CuentaPorCobrarAccesoDatos().Insertar(new CuentaPorCobrar { IdCuentaPorCobrar = 10951, IdCliente = 10951 });
            cobros.Insertar(Cobro(10951, 10951, 10951, new DateTime(2010, 5, 1), 10, "02"));
            aplicados.Insertar(Aplicado(10951, 10951, 10951, 10, 10, 0));
            medios.Insertar(Medio(10951, 10951, "01", 10));

            // A missing key: null, false and 0 changed rows.
            Assert.Null(cobros.Obtener(new Cobro { IdCobro = 10999 }));
            Assert.Null(aplicados.Obtener(new CobroCuentaPorCobrar { IdCobroCuentaPorCobrar = 10999 }));
            Assert.False(medios.Existe(new CobroMedioPago { IdCobroMedioPago = 10999 }));
            // Modificar and Eliminar report 0 rows for a key that is not stored, without throwing.
            Assert.Equal(0, cobros.Modificar(Cobro(10999, 10951, 10951, new DateTime(2010, 5, 1), 1, "02")));
            Assert.Equal(0, aplicados.Modificar(Aplicado(10999, 10951, 10951, 1, 1, 0)));
            Assert.Equal(0, medios.Modificar(Medio(10999, 10951, "01", 1)));
            Assert.Equal(0, cobros.Eliminar(new Cobro { IdCobro = 10999 }));
            Assert.Equal(0, aplicados.Eliminar(new CobroCuentaPorCobrar { IdCobroCuentaPorCobrar = 10999 }));
            Assert.Equal(0, medios.Eliminar(new CobroMedioPago { IdCobroMedioPago = 10999 }));

            // A filter that matches nothing gives an empty list; an empty filter matches all.
            Assert.Empty(cobros.Consultar(new Cobro { IdCliente = 10951, Estado = "01" }));
            // The client id matches, but the name pattern "Nadie" does not, so both filters must
            // hold.
            Assert.Empty(cobros.ConsultarConDetalla(new Cobro { IdCliente = 10951, Cliente = new Cliente { Nombre = "Nadie" } }));
            // Amount 9 differs from the stored 10, so no row is returned.
            Assert.Empty(aplicados.Consultar(new CobroCuentaPorCobrar { IdCobro = 10951, MontoCobrado = 9 }));
            Assert.Empty(medios.Consultar(new CobroMedioPago { IdCobro = 10951, IdMedioPago = "02" }));
            // A new entity with no field set acts as an empty filter in all three classes.
            Assert.Contains(cobros.Consultar(new Cobro()), c => c.IdCobro == 10951);
            Assert.Contains(cobros.ConsultarConDetalla(new Cobro()), c => c.IdCobro == 10951);
            Assert.Contains(aplicados.Consultar(new CobroCuentaPorCobrar()), c => c.IdCobroCuentaPorCobrar == 10951);
            Assert.Contains(medios.Consultar(new CobroMedioPago()), m => m.IdCobroMedioPago == 10951);
        }
    }
}
