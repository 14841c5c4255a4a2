/*
 * Runs the restaurant data access classes: tables, their locations, menu categories, recipe parts,
 * kitchen orders with their invoice and invoice lines, and the recipe parts of quote lines. Each
 * test inserts its own rows with ids from 132xx to 134xx, reads them back through Consultar or
 * Obtener, often with Assert.Single, and narrows list results by id so other rows in the same
 * tables do not change the counts. Location rows and their filters are written with raw SQL
 * through BaseDatos.Ejecutar. The Orden helper builds the order number from the id and stamps the
 * shared Fecha.
 */
using System;
using System.Linq;
using AccesoDatos.Restaurante;
using AccesoDatos.Ventas;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Entidades.Restaurante;
using Entidades.Ventas;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Restaurant tables, their locations, menu categories, recipes, kitchen orders and their lines.
    /// </summary>
    public class RestauranteTests
    {
        /// <summary>
        /// Registration time shared by all orders, which the orders test compares back exactly.
        /// </summary>
        private static readonly DateTime Fecha = new DateTime(2013, 5, 6, 12, 15, 0);

        /// <summary>
        /// The order number is 13- plus the id, so the part match -1340 in ConsultarConDetalle
        /// covers 13-13401 through 13-13404.
        /// </summary>
        private static Orden Orden(int idOrden, string idFactura, string tipoCocina, string estado)
        {
            return new Orden { IdOrden = idOrden, NumeroOrden = "13-" + idOrden, IdFactura = idFactura, TipoCocina = tipoCocina, FechaRegistro = Fecha, Estado = estado };
        }

        [Fact]
        public void Mesa_se_guarda_cambia_y_consulta_por_piso_y_estado()
        {
            MesaAccesoDatos datos = new MesaAccesoDatos();
            // PosicionX and Rotacion are set only on this table, to check that they survive the
            // read-back.
            Assert.Equal(1, datos.Insertar(new Mesa { IdMesa = 13201, IdPiso = 13201, IdUbicacion = 13201, TipoMesa = "Redonda", Estado = "Libre", PosicionX = 10, Rotacion = 90 }));
            datos.Insertar(new Mesa { IdMesa = 13202, IdPiso = 13201, IdUbicacion = 13202, TipoMesa = "Cuadrada", Estado = "Ocupada" });

            // Floor and location are the same as at insert, so the row is found and its state and
            // name are changed.
            Assert.Equal(1, datos.Modificar(new Mesa { IdMesa = 13202, IdPiso = 13201, IdUbicacion = 13202, TipoMesa = "Cuadrada", Estado = "Libre", Nombre = "M2" }));
            // The table is matched on its floor and location too.
            Assert.Equal(0, datos.Modificar(new Mesa { IdMesa = 13202, IdPiso = 13201, IdUbicacion = 13201 }));
            // The id alone finds table 13201 with its type, position and rotation.
            Mesa m = Assert.Single(datos.Consultar(new Mesa { IdMesa = 13201 }));
            Assert.Equal(new object[] { "Redonda", 10, 90 }, new object[] { m.TipoMesa, m.PosicionX, m.Rotacion });
            // State and type are like patterns; a null filter matches all.
            Assert.Equal(new[] { "M2" }, datos.Consultar(new Mesa { IdPiso = 13201, Estado = "lib%", TipoMesa = "Cuad%" }).Select(x => x.Nombre));
            // Counting only floor 13201 keeps other tests' tables out of the total.
            Assert.Equal(2, datos.Consultar(new Mesa()).Count(x => x.IdPiso == 13201));
        }

        [Fact]
        public void UbicacionMesa_se_consulta_por_piso_descripcion_y_estado()
        {
            // UbicacionMesa is only read by the library (its class has just Consultar).
            string sql = "insert into UbicacionMesa (IdUbicacionMesa, IdPiso, Descripcion, Estado) values (@Id, @IdPiso, @Descripcion, @Estado)";
            // Estado is a bool in this table: one location is active and one is not.
            BaseDatos.Ejecutar(sql, ("Id", 13211), ("IdPiso", 13211), ("Descripcion", "Terraza"), ("Estado", true));
            BaseDatos.Ejecutar(sql, ("Id", 13212), ("IdPiso", 13211), ("Descripcion", "Salón 13"), ("Estado", false));
            UbicacionMesaAccesoDatos datos = new UbicacionMesaAccesoDatos();

            // Floor and active state together leave only 13211.
            Assert.Equal(new int?[] { 13211 }, datos.Consultar(new UbicacionMesa { IdPiso = 13211, Estado = true }).Select(u => u.IdUbicacionMesa));
            // The description alone finds 13212, which comes back with its floor and a false
            // state.
            UbicacionMesa u = Assert.Single(datos.Consultar(new UbicacionMesa { Descripcion = "Salón 13" }));
            Assert.Equal(new object[] { 13212, 13211, false }, new object[] { u.IdUbicacionMesa, u.IdPiso, u.Estado });
            Assert.Equal(2, datos.Consultar(new UbicacionMesa()).Count(x => x.IdPiso == 13211));
        }

        [Fact]
        public void CategoriasMenu_se_guarda_obtiene_consulta_y_borra()
        {
            CategoriasMenuAccesoDatos datos = new CategoriasMenuAccesoDatos();
            // This category sets every column, including an image as bytes and a printer name, so
            // Obtener can be checked field by field.
            Assert.Equal(1, datos.Insertar(new CategoriasMenu { CategoriaMenu = "C13BEB", Nombre = "Bebidas", Estado = true, TipoCocina = "BAR13", MostrarEnMenu = true, Imagen = new byte[] { 1, 2, 3 }, NombreImpresora = "Barra" }));
            // The second category starts inactive, hidden and without a name until Modificar gives
            // it one.
            datos.Insertar(new CategoriasMenu { CategoriaMenu = "C13POS", Estado = false, TipoCocina = "COC13", MostrarEnMenu = false });

            Assert.Equal(1, datos.Modificar(new CategoriasMenu { CategoriaMenu = "C13POS", Nombre = "Postres", Estado = true, TipoCocina = "COC13", MostrarEnMenu = false }));
            CategoriasMenu c = datos.Obtener(new CategoriasMenu { CategoriaMenu = "C13BEB" });
            Assert.Equal(new object[] { "Bebidas", "BAR13", true, "Barra" }, new object[] { c.Nombre, c.TipoCocina, c.MostrarEnMenu, c.NombreImpresora });
            Assert.Equal(new byte[] { 1, 2, 3 }, c.Imagen);
            // Kitchen type and active state must both hold, and only the changed category, now
            // active, meets them.
            Assert.Equal(new[] { "Postres" }, datos.Consultar(new CategoriasMenu { TipoCocina = "COC13", Estado = true }).Select(x => x.Nombre));
            // Only C13 codes are kept, because other categories shown in the menu may exist.
            Assert.Equal(new[] { "C13BEB" }, datos.Consultar(new CategoriasMenu { MostrarEnMenu = true }).Select(x => x.CategoriaMenu).Where(x => x.StartsWith("C13")));
            Assert.Equal(2, datos.Consultar(new CategoriasMenu()).Count(x => x.CategoriaMenu.StartsWith("C13")));

            Assert.Equal(1, datos.Eliminar(new CategoriasMenu { CategoriaMenu = "C13POS" }));
            // Obtener gives null for the deleted key, and a second delete changes 0 rows.
            Assert.Null(datos.Obtener(new CategoriasMenu { CategoriaMenu = "C13POS" }));
            Assert.Equal(0, datos.Eliminar(new CategoriasMenu { CategoriaMenu = "C13POS" }));
        }

        [Fact]
        public void ItemReceta_se_consulta_por_item_y_se_borra_por_item()
        {
            ItemRecetaAccesoDatos datos = new ItemRecetaAccesoDatos();
            // Recipe 13231 sets all fields. 13232 has the same item with another child. 13233 has
            // the same child under another item.
            Assert.Equal(1, datos.Insertar(new ItemReceta { IdItemReceta = 13231, IdItem = 13231, IdItemHijo = 13233, CategoriaMenu = "C13X", Cantidad = 1.5m, PrecioUnitarioConImpuesto = 500m, EsOpcional = true }));
            datos.Insertar(new ItemReceta { IdItemReceta = 13232, IdItem = 13231, IdItemHijo = 13234 });
            datos.Insertar(new ItemReceta { IdItemReceta = 13233, IdItem = 13232, IdItemHijo = 13233 });

            // Minimum quantity and the interchangeable flag are set on 13232 only.
            Assert.Equal(1, datos.Modificar(new ItemReceta { IdItemReceta = 13232, IdItem = 13231, IdItemHijo = 13234, CantidadMin = 1m, EsIntercambiable = true }));
            ItemReceta r = datos.Consultar(new ItemReceta { IdItem = 13231 }).Single(x => x.IdItemReceta == 13231);
            Assert.Equal(new object[] { 13233, "C13X", 1.5m, 500m, true }, new object[] { r.IdItemHijo, r.CategoriaMenu, r.Cantidad, r.PrecioUnitarioConImpuesto, r.EsOpcional });
            // Only 13232 has child 13234, and its flag reads back true.
            Assert.True(datos.Consultar(new ItemReceta { IdItemHijo = 13234 }).Single().EsIntercambiable);
            // Child 13233 appears under items 13231 and 13232. The ids are sorted because the
            // query's order is not asserted.
            Assert.Equal(new[] { 13231, 13233 }, datos.Consultar(new ItemReceta { IdItemHijo = 13233 }).Select(x => x.IdItemReceta).OrderBy(i => i));
            Assert.Equal(3, datos.Consultar(new ItemReceta()).Count(x => x.IdItemReceta / 10 == 1323));

            // Item 13231 owns two recipe rows, so 2 rows go, and a repeat finds none.
            Assert.Equal(2, datos.EliminarPorItem(13231));
            Assert.Equal(0, datos.EliminarPorItem(13231));
            // An unknown recipe id changes no row.
            Assert.Equal(0, datos.Modificar(new ItemReceta { IdItemReceta = 13239 }));
        }

        [Fact]
        public void Orden_se_consulta_con_su_factura_y_se_finaliza()
        {
            BaseDatos.Cliente(13401, "Beto");
            // Invoice 13401, with state P13, total 2260 and a saved customer, supplies what
            // ConsultarConDetalle joins in.
            new FacturaAccesoDatos().Insertar(new Factura { IdFactura = 13401, IdCliente = 13401, FechaRegistro = Fecha, Estado = "P13", Total = 2260m });
            OrdenAccesoDatos datos = new OrdenAccesoDatos();
            // Order 13401 points to invoice 13401 through its text id and carries a quote id.
            // 13402 shares that invoice, and 13403 names invoice 13409, which is never saved.
            Orden primera = Orden(13401, "13401", "COC13", "P");
            primera.IdProforma = 13401;
            Assert.Equal(1, datos.Insertar(primera));
            datos.Insertar(Orden(13402, "13401", "BAR13", "A"));
            datos.Insertar(Orden(13403, "13409", "COC13", "F"));
            // An order with no invoice yet: its empty id meets the invoice's number as 0.
            datos.Insertar(Orden(13404, "", "BAR13", "F"));

            // The kitchen type in lower case still matches COC13, and the ids come back as 13401
            // and then 13403.
            Assert.Equal(new[] { 13401, 13403 }, datos.Consultar("coc13", null).Select(o => o.IdOrden));
            Orden o = datos.Consultar("COC13", null)[0];
            // FechaFinalizacion stays null until the order is finished.
            Assert.Equal(new object[] { "13-13401", "13401", 13401, Fecha, null }, new object[] { o.NumeroOrden, o.IdFactura, o.IdProforma, o.FechaRegistro, o.FechaFinalizacion });
            // The states come as a list, quoted or not; a null kitchen matches all.
            Assert.Equal(new[] { 13401, 13402 }, datos.Consultar(null, "'P', 'A'").Select(x => x.IdOrden).Where(i => i / 10 == 1340));
            // With the invoice: by its state and any part of the order number; an order without its invoice is left out.
            Assert.Equal(new[] { "13-13401", "13-13402" }, datos.ConsultarConDetalle("P13", "-1340").Select(x => x.NumeroOrden).OrderBy(n => n));
            // Orders 13403 and 13404 also contain -1340 but have no matching invoice, which is why
            // only the two orders of invoice 13401 came back above.
            Orden conFactura = datos.ConsultarConDetalle("P13", "13-13401").Single();
            // Total, customer id and customer name come from the invoice and its customer.
            Assert.Equal(new object[] { 2260m, 13401, "Beto" }, new object[] { conFactura.Total, conFactura.IdCliente, conFactura.NombreCliente });
            // 13403 exists but its invoice 13409 does not, so even with no state filter nothing
            // returns.
            Assert.Empty(datos.ConsultarConDetalle(null, "13-13403"));
            // The overload by id returns one order with its detail, and null for an order whose
            // invoice is missing.
            Assert.Equal(13401, datos.ConsultarConDetalle(13401).IdOrden);
            Assert.Null(datos.ConsultarConDetalle(13409));

            // Finishing writes state F and the finishing user, and the finishing date is expected
            // to be set with them.
            Assert.Equal(1, datos.ModificarEstado(new Orden { IdOrden = 13401, Estado = "F", UsuarioFinaliza = "chef" }));
            // The list P,F is unquoted, and it still finds 13401 in its new state F.
            o = Assert.Single(datos.Consultar("COC13", "P,F"), x => x.IdOrden == 13401);
            Assert.Equal("chef", o.UsuarioFinaliza);
            Assert.True(o.FechaFinalizacion.HasValue);
        }

        [Fact]
        public void OrdenItem_lista_las_lineas_de_factura_de_la_orden()
        {
            FacturaItemAccesoDatos facturaItems = new FacturaItemAccesoDatos();
            facturaItems.Insertar(new FacturaItem { IdFactura = 13421, IdItem = 13421, NumeroLinea = 1, TotalImpuestos = 130m, ExoneracionMonto = 30m });
            facturaItems.Insertar(new FacturaItem { IdFactura = 13421, IdItem = 13421, NumeroLinea = 2, TotalImpuestos = 65m });
            facturaItems.Insertar(new FacturaItem { IdFactura = 13421, IdItem = 13422, NumeroLinea = 3, TotalImpuestos = 13m });
            OrdenItemAccesoDatos datos = new OrdenItemAccesoDatos();
            Assert.Equal(1, datos.Insertar(new OrdenItem { IdOrdenItem = 13421, IdOrden = 13421, IdFactura = 13421, IdItem = 13421, NumeroLinea = 2 }));
            datos.Insertar(new OrdenItem { IdOrdenItem = 13422, IdOrden = 13421, IdFactura = 13421, IdItem = 13421, NumeroLinea = 1 });
            // Line 3's item with line 1's number: no invoice line has both.
            datos.Insertar(new OrdenItem { IdOrdenItem = 13423, IdOrden = 13421, IdFactura = 13421, IdItem = 13422, NumeroLinea = 1 });

            // In line order, the taxes net of the exoneration.
            var lineas = datos.ListaFacturaItem(13421);
            // Only two order rows match an invoice line on both item and line number; row 13423
            // matches none.
            Assert.Equal(new[] { 1, 2 }, lineas.Select(l => l.NumeroLinea));
            Assert.Equal(new[] { 100m, 65m }, lineas.Select(l => l.TotalImpuestos));
            // An invoice id with no order rows gives an empty list.
            Assert.Empty(datos.ListaFacturaItem(13429));
        }

        [Fact]
        public void ProformaItemReceta_se_consulta_y_borra_por_linea_de_proforma()
        {
            ProformaItemRecetaAccesoDatos datos = new ProformaItemRecetaAccesoDatos();
            Assert.Equal(1, datos.Insertar(new ProformaItemReceta { IdProformaItemReceta = 13431, IdProformaPadre = 13431, IdItemPadre = 13431, NumeroLineaPadre = 1, IdProformaItem = 13431, IdItem = 13433, Cantidad = 1.25m, Estado = "A", Equivalencia = 0.5m, UnidadMedidaEquivalencia = "kg" }));
            datos.Insertar(new ProformaItemReceta { IdProformaItemReceta = 13432, IdProformaPadre = 13431, IdItemPadre = 13431, NumeroLineaPadre = 1, IdProformaItem = 13431 });
            datos.Insertar(new ProformaItemReceta { IdProformaItemReceta = 13433, IdProformaPadre = 13431, IdItemPadre = 13432, NumeroLineaPadre = 2, IdProformaItem = 13432 });

            ProformaItemReceta r = datos.Consultar(new ProformaItemReceta { IdProformaItem = 13431 }).Single(x => x.IdProformaItemReceta == 13431);
            Assert.Equal(new object[] { 13433, 1.25m, "A", 0.5m, "kg" }, new object[] { r.IdItem, r.Cantidad, r.Estado, r.Equivalencia, r.UnidadMedidaEquivalencia });
            // The parent quote and the parent line number together pick 13433 alone.
            Assert.Equal(new[] { 13433 }, datos.Consultar(new ProformaItemReceta { IdProformaPadre = 13431, NumeroLineaPadre = 2 }).Select(x => x.IdProformaItemReceta));
            Assert.Equal(3, datos.Consultar(new ProformaItemReceta()).Count(x => x.IdProformaPadre == 13431));

            Assert.Equal(0, datos.Eliminar(13431, 13439));
            Assert.Equal(2, datos.Eliminar(13431, 13431));
        }
    }
}
