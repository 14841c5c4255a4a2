/*
 * Tests CuentaPorCobrarAccesoDatos against the shared database. Each test stores clients through
 * BaseDatos.Cliente and invoices through Factura before inserting the accounts built by Cuenta
 * that name them, then checks what the class returns. Each test uses its own id range
 * (10101–10103, 10201–10207, 10901), so counts are taken only inside that range, as other rows may
 * be present. The ageing test sets each invoice's term from the days since 1 January 2010, which
 * fixes how many days past due it is today.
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
    /// Accounts receivable and their ageing report, through CuentaPorCobrarAccesoDatos.
    /// </summary>
    public class CuentaPorCobrarTests
    {
        /// <summary>
        /// Stores an invoice dated 1 January 2010 with a Total of 1000; modoPago "01" is the cash
        /// invoice that the ageing test expects to be left out of the report.
        /// </summary>
        private static void Factura(int id, int numero, string comprobante, string modoPago, int? diasVencimiento)
        {
            new FacturaAccesoDatos().Insertar(new Factura { IdFactura = id, Numero = numero, NumeroComprobanteElectronico = comprobante, FechaRegistro = new DateTime(2010, 1, 1),
                Total = 1000, ModoPago = modoPago, Estado = "02", DiasVencimiento = diasVencimiento ?? 0 });
            // The class always stores a number of days; a term left null (the report counts it as 0 days) is set by SQL.
            if (!diasVencimiento.HasValue)
                BaseDatos.Ejecutar("update Factura set DiasVencimiento = null where IdFactura = @IdFactura", ("IdFactura", id));
        }

        /// <summary>
        /// Builds the account in memory only; asociado 0 gives it no associated client.
        /// </summary>
        private static CuentaPorCobrar Cuenta(int id, int idFactura, int idCliente, decimal saldo, int asociado = 0)
        {
            return new CuentaPorCobrar { IdCuentaPorCobrar = id, IdFactura = idFactura, IdCliente = idCliente, FechaRegistro = new DateTime(2010, 1, 1),
                MontoInicial = 1000, Saldo = saldo, Estado = "01", IdClienteAsociacion = asociado };
        }

        [Fact]
        public void CuentaPorCobrar_se_guarda_cambia_consulta_y_borra()
        {
            BaseDatos.Cliente(10101, "Ana Mora Solís");
            BaseDatos.Cliente(10102, "Luis Vega");
            Factura(10101, 101, "00100001010000000101", "02", 30);
            Factura(10102, 102, "", "02", 30);
            CuentaPorCobrarAccesoDatos datos = new CuentaPorCobrarAccesoDatos();
            // Account 10101 belongs to client 10101 but is associated with 10102, which is why the
            // query for 10102 with associations also returns it.
            Assert.Equal(1, datos.Insertar(Cuenta(10101, 10101, 10101, 1000, asociado: 10102)));
            datos.Insertar(Cuenta(10102, 10102, 10102, 1000));
            // Its Saldo of 0 keeps 10103 out of the pending queries below.
            datos.Insertar(Cuenta(10103, 10102, 10102, 0));

            // Modificar changes ids, date and amounts; Estado stays as it was.
            CuentaPorCobrar cambio = Cuenta(10102, 10102, 10102, 400);
            // This Estado is sent but must not be stored; the read below expects "01".
            cambio.Estado = "09";
            Assert.Equal(1, datos.Modificar(cambio));
            CuentaPorCobrar leida = datos.Obtener(new CuentaPorCobrar { IdCuentaPorCobrar = 10102 });
            Assert.Equal(new object[] { 400m, "01", new DateTime(2010, 1, 1) }, new object[] { leida.Saldo, leida.Estado, leida.FechaRegistro });
            // Counts only this test's id range because the table is shared.
            Assert.Equal(3, datos.ObtenerTodos().Count(c => c.IdCuentaPorCobrar > 10100 && c.IdCuentaPorCobrar < 10200));

            // Only the fields given filter; with associated accounts the client also matches IdClienteAsociacion.
            Assert.Equal(new int?[] { 10102, 10103 }, datos.Consultar(new CuentaPorCobrar { IdCliente = 10102 }, false).Select(c => c.IdCuentaPorCobrar));
            Assert.Equal(new int?[] { 10101, 10102, 10103 }, datos.Consultar(new CuentaPorCobrar { IdCliente = 10102 }, true).Select(c => c.IdCuentaPorCobrar).OrderBy(i => i));
            // Only 10101 has both this invoice and this Saldo; the row comes back with its
            // client's name filled in.
            CuentaPorCobrar consultada = datos.Consultar(new CuentaPorCobrar { IdFactura = 10101, Saldo = 1000 }, null).Single();
            Assert.Equal(new object[] { 10101, "Ana Mora Solís" }, new object[] { consultada.IdCuentaPorCobrar, consultada.Cliente.Nombre });

            // ConsultarConDetalle: the name matches any part, newest first.
            Assert.Equal(new int?[] { 10103, 10102 }, datos.ConsultarConDetalle(new CuentaPorCobrar { Cliente = new Cliente { Nombre = "vega" } }).Select(c => c.IdCuentaPorCobrar));
            // Pending: Saldo above zero in the given state, by name or for all names.
            Assert.Equal(new int?[] { 10102 }, datos.ConsultarCuentaPorCobrarPendientes(new CuentaPorCobrar { Estado = "01", Cliente = new Cliente { Nombre = "VEGA" } }).Select(c => c.IdCuentaPorCobrar));
            // 10103 is missing because its Saldo is 0.
            Assert.Equal(new int?[] { 10102, 10101 }, datos.ConsultarCuentaPorCobrarPendientes(new CuentaPorCobrar { Estado = "01" })
                .Select(c => c.IdCuentaPorCobrar).Where(i => i > 10100 && i < 10200));

            // Eliminar returns the rows it deleted.
            Assert.Equal(1, datos.Eliminar(new CuentaPorCobrar { IdCuentaPorCobrar = 10103 }));
            Assert.False(datos.Existe(new CuentaPorCobrar { IdCuentaPorCobrar = 10103 }));
            Assert.True(datos.Existe(new CuentaPorCobrar { IdCuentaPorCobrar = 10101 }));
        }

        [Fact]
        public void ReporteAnalisisSaldos_reparte_el_saldo_por_dias_vencidos()
        {
            // All invoices are of 1 January 2010; the term sets how many days past due they are today.
            int dias = (DateTime.Today - new DateTime(2010, 1, 1)).Days;
            BaseDatos.Cliente(10201, "Análisis Uno");
            BaseDatos.Cliente(10202, "Análisis Dos");
            // Days past due are dias minus the term: -5 is not yet due, then 9, 20 and 45 days,
            // and null counts as 0 days, giving dias. That puts one account in each of the five
            // buckets; the sixth (term dias, 0 days) has Saldo 0.
            int?[] terminos = { dias + 5, dias - 9, dias - 20, dias - 45, null, dias, dias };
            CuentaPorCobrarAccesoDatos datos = new CuentaPorCobrarAccesoDatos();
            for (int i = 0; i < terminos.Length; i++)
            {
                // The sixth is paid off and the seventh a cash invoice: neither is in the report.
                Factura(10201 + i, 201 + i, "FE" + (10201 + i), i == 6 ? "01" : "02", terminos[i]);
                // The first three accounts belong to 10201 and the rest to 10202; Saldo is 100 ×
                // (i + 1), so 100 to 500, except the sixth at 0. The first is associated with
                // 10202.
                datos.Insertar(Cuenta(10201 + i, 10201 + i, i < 3 ? 10201 : 10202, i == 5 ? 0 : 100 * (i + 1), asociado: i == 0 ? 10202 : 0));
            }

            // Sorting by comprobante, from FE10201 upward, puts the rows in the order of i.
            DataRow[] filas = datos.ReporteAnalisisSaldos(null, null).Tables[0].Select("Nombre like 'Análisis*'", "NumeroComprobanteElectronico");
            Assert.Equal(5, filas.Length);
            string[] columnas = { "SinVencer", "V0A15", "V16A30", "V31A60", "V60Mas" };
            for (int i = 0; i < 5; i++)
            {
                // Row i holds its whole Saldo in bucket i: row 2 (Saldo 300, 20 days past due) has
                // 300 in V16A30 and 0 elsewhere.
                Assert.Equal(columnas.Select((c, j) => j == i ? 100m * (i + 1) : 0m), columnas.Select(c => Convert.ToDecimal(filas[i][c])));
            }
            Assert.Equal(new[] { -5, 9, 20, 45, dias }, filas.Select(f => Convert.ToInt32(f["DiasVencidos"])));
            // The due date is the registration date plus the term, here dias - 9 days.
            Assert.Equal(new DateTime(2010, 1, 1).AddDays(dias - 9), filas[1]["FechaVencimiento"]);
            Assert.Equal(new DateTime(2010, 1, 1), Convert.ToDateTime(filas[1]["FechaRegistro"]));

            // By client; with associated accounts the client's associations come too.
            Assert.Equal(3, datos.ReporteAnalisisSaldos(10201, false).Tables[0].Rows.Count);
            // Only the fourth and fifth accounts count: the sixth has no Saldo and the seventh is
            // a cash invoice.
            Assert.Equal(2, datos.ReporteAnalisisSaldos(10202, null).Tables[0].Rows.Count);
            // The association adds account 10201 to 10202's two.
            Assert.Equal(3, datos.ReporteAnalisisSaldos(10202, true).Tables[0].Rows.Count);
            // A client with no accounts gives an empty table, not a missing one.
            Assert.Equal(0, datos.ReporteAnalisisSaldos(10299, true).Tables[0].Rows.Count);
        }

        [Fact]
        public void CuentaPorCobrar_que_no_esta_no_se_encuentra()
        {
            BaseDatos.Cliente(10901, "Sin Pendientes");
            CuentaPorCobrarAccesoDatos datos = new CuentaPorCobrarAccesoDatos();
            datos.Insertar(Cuenta(10901, 10901, 10901, 50));

            Assert.Null(datos.Obtener(new CuentaPorCobrar { IdCuentaPorCobrar = 10999 }));
            // Modificar on an absent id changes no row and inserts none.
            Assert.Equal(0, datos.Modificar(Cuenta(10999, 10901, 10901, 1)));
            Assert.Equal(0, datos.Eliminar(new CuentaPorCobrar { IdCuentaPorCobrar = 10999 }));
            // Saldo filters on equality, so 49 misses the stored 50.
            Assert.Empty(datos.Consultar(new CuentaPorCobrar { IdCliente = 10901, Saldo = 49 }, false));
            Assert.Empty(datos.ConsultarConDetalle(new CuentaPorCobrar { IdCliente = 10901, Cliente = new Cliente { Nombre = "Otro" } }));
            // A null filter matches all; a null Estado matches no pending account.
            Assert.Contains(datos.Consultar(new CuentaPorCobrar(), null), c => c.IdCuentaPorCobrar == 10901);
            Assert.Empty(datos.ConsultarCuentaPorCobrarPendientes(new CuentaPorCobrar { IdCliente = 10901 }));
            // The same client with Estado "01" finds its one account with a Saldo above zero.
            Assert.Single(datos.ConsultarCuentaPorCobrarPendientes(new CuentaPorCobrar { IdCliente = 10901, Estado = "01" }));
        }
    }
}
