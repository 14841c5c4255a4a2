/*
 * Takes the system and pawn data access classes through insert, change, query and, where a class
 * has one, delete. Ids in the 138xx and 136xx ranges let counts be narrowed to this file's rows.
 * Activities, customer activities, audit entries, customer discount tiers, pawned articles and
 * their collections each get their own test. The article test also saves two customers through
 * BaseDatos so that the name filter has something to match. Misses are checked as well: changing
 * or deleting an unknown key reports 0 rows.
 */
using System;
using System.Linq;
using AccesoDatos;
using AccesoDatos.Empenno;
using AccesoDatos.Sistema;
using Entidades;
using Entidades.Empenno;
using Entidades.Sistema;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Economic activities, those of customers, the audit log, the customers' discounts and pawned articles.
    /// </summary>
    public class SistemaTests
    {
        [Fact]
        public void Actividad_se_guarda_cambia_consulta_y_borra()
        {
            ActividadAccesoDatos datos = new ActividadAccesoDatos();
            // One main activity and one that is not. ModificarEstado later rewrites the
            // description, trade name and main flag of the second.
            Assert.Equal(1, datos.Insertar(new Actividad { Codigo = "13801", Descripcion = "Hoteles", Principal = true }));
            datos.Insertar(new Actividad { Codigo = "13802", Descripcion = "Restaurantes" });

            // ModificarEstado is expected to write the description, trade name and main flag, not
            // only a state.
            Assert.Equal(1, datos.ModificarEstado(new Actividad { Codigo = "13802", Descripcion = "Bares", NombreComercial = "Bar Trece", Principal = true }));
            Actividad a = Assert.Single(datos.Consultar("13802"));
            Assert.Equal(new object[] { "Bares", "Bar Trece", true }, new object[] { a.Descripcion, a.NombreComercial, a.Principal });
            // A null code lists all activities, and counting only the 1380 prefix keeps other rows
            // out.
            Assert.Equal(2, datos.Consultar(null).Count(x => x.Codigo.StartsWith("1380")));
            // An empty code is compared as a value and matches no activity.
            Assert.Empty(datos.Consultar(""));

            Assert.Equal(1, datos.Eliminar("13801"));
            // A repeated delete removes nothing, and a change to an unknown code changes nothing.
            Assert.Equal(0, datos.Eliminar("13801"));
            Assert.Equal(0, datos.ModificarEstado(new Actividad { Codigo = "13809" }));
        }

        [Fact]
        public void ActividadCliente_se_consulta_por_cliente_y_codigo()
        {
            ActividadClienteAccesoDatos datos = new ActividadClienteAccesoDatos();
            // Three links are made: customer 13811 with codes 13811 and 13812, and customer 13812
            // with 13812.
            Assert.Equal(1, datos.Insertar(new ActividadCliente { IdCliente = 13811, Codigo = "13811", Principal = true, Estado = true }));
            datos.Insertar(new ActividadCliente { IdCliente = 13811, Codigo = "13812", Estado = true });
            datos.Insertar(new ActividadCliente { IdCliente = 13812, Codigo = "13812" });

            // The row is found by customer and code, and the change makes it main, inactive and
            // described.
            Assert.Equal(1, datos.Modificar(new ActividadCliente { IdCliente = 13811, Codigo = "13812", Descripcion = "Bares", Principal = true, Estado = false }));
            ActividadCliente a = Assert.Single(datos.Consultar(13811, "13812"));
            Assert.Equal(new object[] { "Bares", true, false }, new object[] { a.Descripcion, a.Principal, a.Estado });
            // Either filter may be null: by customer it gives both codes, and by code it gives
            // both customers.
            Assert.Equal(new[] { "13811", "13812" }, datos.Consultar(13811, null).Select(x => x.Codigo).OrderBy(x => x));
            Assert.Equal(new[] { 13811, 13812 }, datos.Consultar(null, "13812").Select(x => x.IdCliente).OrderBy(x => x));
            Assert.Equal(3, datos.Consultar(null, null).Count(x => x.IdCliente / 10 == 1381));

            Assert.Equal(1, datos.Eliminar(13811, "13811"));
            // Customer 13812 has no code 13811, so nothing is removed.
            Assert.Equal(0, datos.Eliminar(13812, "13811"));
        }

        [Fact]
        public void Bitacora_se_consulta_por_clase_y_objeto()
        {
            BitacoraAccesoDatos datos = new BitacoraAccesoDatos();
            DateTime fecha = new DateTime(2013, 9, 10, 16, 45, 0);
            // Entry 13821 fills every column, and 13822 only date, class and object id.
            Assert.Equal(1, datos.Insertar(new Bitacora { IdBitacora = 13821, Fecha = fecha, Usuario = "ana", Accion = "Anular", Clase = "Factura13", Objeto = "F1", IdObjeto = 13821, Observaciones = "x" }));
            datos.Insertar(new Bitacora { IdBitacora = 13822, Fecha = fecha, Clase = "Factura13", IdObjeto = 13822 });

            Bitacora b = Assert.Single(datos.Consultar(new Bitacora { Clase = "Factura13", IdObjeto = 13821 }));
            Assert.Equal(new object[] { 13821, fecha, "ana", "Anular", "F1", "x" }, new object[] { b.IdBitacora, b.Fecha, b.Usuario, b.Accion, b.Objeto, b.Observaciones });
            // Both filters compare with =: a null one matches nothing.
            Assert.Empty(datos.Consultar(new Bitacora { Clase = "Factura13" }));
            // The object is right but the class is wrong, so nothing matches.
            Assert.Empty(datos.Consultar(new Bitacora { Clase = "Proforma13", IdObjeto = 13822 }));
        }

        [Fact]
        public void DetalleDescuentoCliente_se_guarda_y_consulta_por_cliente_y_tipo()
        {
            DetalleDescuentoClienteAccesoDatos datos = new DetalleDescuentoClienteAccesoDatos();
            // Customer 13831 has two tiers, M by default and P; customer 13832 has one M tier.
            Assert.Equal(1, datos.Insertar(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13831, IdCliente = 13831, PorDefecto = true, TipoDescuento = "M" }));
            datos.Insertar(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13832, IdCliente = 13831, TipoDescuento = "P" });
            datos.Insertar(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13833, IdCliente = 13832, TipoDescuento = "M" });

            // PorDefecto is not set in this change and reads back as false.
            Assert.Equal(1, datos.Modificar(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13832, IdCliente = 13831, DescuentoPorcentaje = 12.5m, Descripcion = "Plata", SubtotalMinimo = 10000m, SubtotalMaximo = 60000m, TipoDescuento = "P" }));
            DetalleDescuentoCliente d = datos.Obtener(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13832 });
            Assert.Equal(new object[] { 12.5m, "Plata", false, 10000m, 60000m }, new object[] { d.DescuentoPorcentaje, d.Descripcion, d.PorDefecto, d.SubtotalMinimo, d.SubtotalMaximo });
            Assert.Equal(3, datos.ObtenerTodos().Count(x => x.IdDetalleDescuentoCliente / 10 == 1383));
            // Every filter given must match; a null one matches all.
            Assert.Equal(new[] { 13831, 13832 }, datos.ConsultarDetalle(null, 13831, null).Select(x => x.IdDetalleDescuentoCliente).OrderBy(i => i));
            Assert.Equal(new[] { 13831, 13833 }, datos.ConsultarDetalle(null, null, "M").Select(x => x.IdDetalleDescuentoCliente).Where(i => i / 10 == 1383).OrderBy(i => i));
            // Tier 13833 belongs to customer 13832, so pairing it with 13831 matches nothing.
            Assert.Empty(datos.ConsultarDetalle(13833, 13831, null));

            Assert.Equal(1, datos.Eliminar(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13833 }));
            Assert.False(datos.Existe(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13833 }));
            // An unknown tier id changes no row.
            Assert.Equal(0, datos.Modificar(new DetalleDescuentoCliente { IdDetalleDescuentoCliente = 13839 }));
        }

        [Fact]
        public void Articulo_se_guarda_cambia_y_consulta_por_codigo_estado_y_cliente()
        {
            DateTime fecha = new DateTime(2013, 7, 8, 9, 0, 0);
            // Both saved customers share the name part used by the filter below. Article 13602
            // names customer 13609, which is never saved.
            BaseDatos.Cliente(13601, "Ana Trecemora");
            BaseDatos.Cliente(13602, "Beto Trecemora");
            ArticuloAccesoDatos datos = new ArticuloAccesoDatos();
            Assert.Equal(1, datos.Insertar(new Articulo { IdArticulo = 13601, Marca = "Casio", FechaIngreso = fecha, Codigo = "A13-1", Estado = "E", IdCliente = 13601 }));
            datos.Insertar(new Articulo { IdArticulo = 13602, FechaIngreso = fecha, Codigo = "A13-2", Estado = "E", IdCliente = 13609 });
            datos.Insertar(new Articulo { IdArticulo = 13603, FechaIngreso = fecha, Codigo = "A13-3", Estado = "V", IdCliente = 13602 });

            // The entry date is kept as first stored.
            Assert.Equal(1, datos.Modificar(new Articulo { IdArticulo = 13602, Tipo = "TV", FechaIngreso = fecha.AddDays(9), Codigo = "A13-2", Estado = "E", MontoEmpeno = 45000m, DiasPlazo = 60, IdCliente = 13609 }));
            Articulo a = Assert.Single(datos.Consultar("A13-2", null, null, null));
            Assert.Equal(new object[] { "TV", fecha, 45000m, 60 }, new object[] { a.Tipo, a.FechaIngreso, a.MontoEmpeno, a.DiasPlazo });
            // Code and state together find article 13601.
            Assert.Equal("Casio", Assert.Single(datos.Consultar("A13-1", "E", null, null)).Marca);
            // Newest first; the customer's name matches any part; top limits the rows, unless it is no number.
            Assert.Equal(new[] { 13602, 13601 }, datos.Consultar(null, "E", null, null).Select(x => x.IdArticulo).Where(i => i / 10 == 1360));
            // Only articles whose customer exists match the name, so 13602, with customer 13609,
            // is absent.
            Assert.Equal(new[] { 13603, 13601 }, datos.Consultar(null, null, "trecemora", null).Select(x => x.IdArticulo));
            // A top of 1 keeps only the newest match, 13603.
            Assert.Equal(new[] { 13603 }, datos.Consultar(null, null, "trecemora", "1").Select(x => x.IdArticulo));
            Assert.Equal(2, datos.Consultar(null, null, "trecemora", "1;x").Count);
            Assert.Empty(datos.Consultar("A13-9", null, null, null));
        }

        [Fact]
        public void CobroArticulo_se_consulta_por_articulo()
        {
            CobroArticuloAccesoDatos datos = new CobroArticuloAccesoDatos();
            // Collection 13611 charges 2000 on article 13611. 13612 starts on article 13612 and is
            // moved to 13611 by the change below.
            Assert.Equal(1, datos.Insertar(new CobroArticulo { IdCobroArticuo = 13611, IdCobro = 13611, IdArticulo = 13611, MontoCobrado = 2000m, TipoCobro = "I" }));
            datos.Insertar(new CobroArticulo { IdCobroArticuo = 13612, IdArticulo = 13612, MontoCobrado = 100m });

            Assert.Equal(1, datos.Modificar(new CobroArticulo { IdCobroArticuo = 13612, IdCobro = 13613, IdArticulo = 13611, MontoCobrado = 20000m, TipoCobro = "C" }));
            Assert.Equal(0, datos.Modificar(new CobroArticulo { IdCobroArticuo = 13619 }));
            // After the move, article 13611 holds 2000 + 20000 = 22000.
            Assert.Equal(22000m, datos.Consultar(13611).Sum(c => c.MontoCobrado));
            CobroArticulo c = Assert.Single(datos.Consultar(13611), x => x.IdCobroArticuo == 13612);
            Assert.Equal(new object[] { 13613, "C" }, new object[] { c.IdCobro, c.TipoCobro });
            // A null article lists every collection.
            Assert.Equal(2, datos.Consultar(null).Count(x => x.IdCobroArticuo / 10 == 1361));
            // Article 13612 lost its only collection to 13611, so it lists none.
            Assert.Empty(datos.Consultar(13612));
        }
    }
}
