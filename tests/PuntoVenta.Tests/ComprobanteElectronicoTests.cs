/*
 * Exercises the electronic-voucher, tax-message and numbering data classes against the database
 * through the three data-class instances held in fields. Each test inserts rows with ids in its
 * own block (120xx, 121xx and so on) and dates in its own month, then reads them back through
 * look-ups, filtered queries and reports and compares ids, amounts and names in order. Rows that
 * no data class writes go in as raw SQL through BaseDatos.Ejecutar. Tests leave most of their rows
 * behind, so every check is narrowed by ids, a key pattern or a date range, or only looks for its
 * own row with Contains.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Electronic vouchers and their reports, the tax authority's messages and the voucher numbering.
    /// </summary>
    public class ComprobanteElectronicoTests
    {
        /// <summary>
        /// One instance per data class; xUnit builds a new test-class object for every test, so
        /// these are fresh each time but all of them work on the same database.
        /// </summary>
        private readonly ComprobanteElectronicoAccesoDatos datos = new ComprobanteElectronicoAccesoDatos();
        private readonly ComprobanteElectronicoMensajeAccesoDatos mensajes = new ComprobanteElectronicoMensajeAccesoDatos();
        private readonly ConsecutivoComprobanteElectronicoAccesoDatos consecutivos = new ConsecutivoComprobanteElectronicoAccesoDatos();

        /// <summary>
        /// Builds a full voucher from a few values. The number is "001000010" + type + id, so type
        /// "08" and id 12003 give "0010000100812003". The key defaults to "C" + id, and passing a
        /// key lets two vouchers share one. The XML is "&lt;x" + id + "/&gt;" and the issuer is
        /// always 12001. It is internal so other test classes can reuse it.
        /// </summary>
        internal static ComprobanteElectronico Comprobante(int id, string tipo, string idEmitio, string estado, DateTime fecha, string clave = null)
        {
            return new ComprobanteElectronico
            {
                IdComprobanteElectronico = id, TipoComprobante = tipo, IdEmitio = idEmitio, NumeroConsecutivo = "001000010" + tipo + id,
                Clave = clave ?? "C" + id, Estado = estado, Fecha = fecha, XML = "<x" + id + "/>", IdEmisorCE = 12001
            };
        }

        /// <summary>
        /// A filter or key holder that carries the id alone, for Obtener, Eliminar and Existe.
        /// </summary>
        private static ComprobanteElectronico Id(int id) => new ComprobanteElectronico { IdComprobanteElectronico = id };
        /// <summary>
        /// Projects results to ids in the order they came back, so an assert on the array also
        /// checks the ordering.
        /// </summary>
        private static int?[] Ids(IEnumerable<ComprobanteElectronico> lista) => lista.Select(c => c.IdComprobanteElectronico).ToArray();
        private static int?[] Ids(IEnumerable<ComprobanteElectronicoMensaje> lista) => lista.Select(m => m.IdComprobanteElectronicoMensaje).ToArray();
        /// <summary>
        /// Builds a tax-authority message; the id is nullable so the same helper also serves as a
        /// filter.
        /// </summary>
        private static ComprobanteElectronicoMensaje Mensaje(int? id, int? idComprobante, string estado, string respuesta = null) =>
            new ComprobanteElectronicoMensaje { IdComprobanteElectronicoMensaje = id, IdComprobanteElectronico = idComprobante, Estado = estado, RespuestaXML = respuesta };
        /// <summary>
        /// The counter defaults to 0 for calls that only use the three-part key.
        /// </summary>
        private static ConsecutivoComprobanteElectronico Consecutivo(int local, int terminal, int tipo, int consecutivo = 0) =>
            new ConsecutivoComprobanteElectronico { IdLocal = local, IdTerminal = terminal, TipoComprobante = tipo, Consecutivo = consecutivo };

        [Fact]
        public void Comprobante_se_guarda_cambia_consulta_y_borra()
        {
            // The time of day is 21:00, not midnight, so the day filter further down has to match
            // the whole day.
            DateTime dia = new DateTime(2012, 3, 5, 21, 0, 0);
            Assert.Equal(1, datos.Insertar(Comprobante(12001, "01", "12001", "03", dia)));
            // Dated a day later, so the one-day Fecha filter leaves it out.
            datos.Insertar(Comprobante(12002, "03", "12002", "01", dia.AddDays(1)));
            datos.Insertar(Comprobante(12003, "08", "12003", "02", dia));

            // Modificar does not send IdEmisorCE; ModificarXML changes the XML alone.
            ComprobanteElectronico cambio = Comprobante(12002, "03", "12002", "02", dia.AddDays(1));
            // The read-back below expects the 12001 stored by the insert, not this 99.
            cambio.IdEmisorCE = 99;
            Assert.Equal(1, datos.Modificar(cambio));
            // Only the id and the XML are set; the read-back shows that 12003's Estado "02" is
            // untouched.
            Assert.Equal(1, datos.ModificarXML(new ComprobanteElectronico { IdComprobanteElectronico = 12003, XML = "<nuevo/>" }));
            ComprobanteElectronico leido = datos.Obtener(Id(12002)), otro = datos.Obtener(Id(12003));
            // In order: 12002's new state, its issuer kept from the insert, its date kept, 12003's
            // new XML and 12003's unchanged state.
            Assert.Equal(new object[] { "02", 12001, dia.AddDays(1), "<nuevo/>", "02" }, new object[] { leido.Estado, leido.IdEmisorCE, leido.Fecha, otro.XML, otro.Estado });

            // The light look-ups leave the XML out.
            Assert.Equal(new[] { "C12001", null }, new[] { datos.ObtenerPorId(12001).Clave, datos.ObtenerPorId(12001).XML });
            // Found by voucher type together with IdEmitio.
            Assert.Equal(12002, datos.ObtenerPorIdEmitio("03", "12002").IdComprobanteElectronico);
            // A null type does not filter, so IdEmitio alone finds 12003.
            Assert.Equal(12003, datos.ObtenerPorIdEmitio(null, "12003").IdComprobanteElectronico);
            // ObtenerTodos, unlike ObtenerPorId, does return the XML.
            Assert.Contains(datos.ObtenerTodos(), c => c.IdComprobanteElectronico == 12001 && c.XML == "<x12001/>");

            // Fecha matches the whole day, the number any part of it, the codes exactly.
            Assert.Equal(new int?[] { 12001, 12003 }, Ids(datos.Consultar(new ComprobanteElectronico { Fecha = new DateTime(2012, 3, 5) })));
            // "0812003" sits inside 12003's number "0010000100812003"; 12001's number ends in
            // "0112001", so it does not match.
            Assert.Equal(new int?[] { 12003 }, Ids(datos.Consultar(new ComprobanteElectronico { NumeroConsecutivo = "0812003" })));
            // 12002's state reads "02" here because Modificar changed it above.
            Assert.Equal(new int?[] { 12002 }, Ids(datos.ConsultarPorIds(new ComprobanteElectronico { TipoComprobante = "03", Estado = "02", IdEmitio = "12002" })));

            Assert.Equal(1, datos.Eliminar(Id(12003)));
            // Existe answers false once the row is deleted.
            Assert.False(datos.Existe(Id(12003)));
        }

        [Fact]
        public void Comprobante_con_detalle_trae_total_y_nombre_del_documento()
        {
            DateTime dia = new DateTime(2012, 4, 10, 21, 0, 0);
            // The customer whose name the invoice and its note report.
            BaseDatos.Cliente(12101, "Ana Mora");
            // Each source document shares its id with the voucher that reports it: invoice 12101
            // with a total of 1130, note 12102 on that invoice with 200, and purchase 12103 with
            // 500 from supplier 12103.
            new FacturaAccesoDatos().Insertar(new Factura { IdFactura = 12101, IdCliente = 12101, Total = 1130, FechaRegistro = dia });
            new NotaClienteAccesoDatos().Insertar(new NotaCliente { IdNotaCliente = 12102, IdFactura = 12101, Total = 200, FechaRegistro = dia });
            new ProveedorAccesoDatos().Insertar(new Proveedor { IdProveedor = 12103, Nombre = "Distribuidora" });
            new CompraAccesoDatos().Insertar(new Compra { IdCompra = 12103, IdProveedor = 12103, Total = 500, FechaRegistro = dia });
            // No class writes the confirmations of received vouchers.
            BaseDatos.Ejecutar("insert into ConfirmacionComprobanteElectronico (IdConfirmacionComprobanteElectronico, IdComprobanteElectronico, Clave, NombreProveedor, TotalComprobante) values (12104, 12199, 'K12104', 'Prov SA', 1030)");
            // Voucher 12104 gets its total 1030 and name from the confirmation inserted above,
            // whose own id is 12104 while its IdComprobanteElectronico (12199) and key (K12104)
            // point elsewhere.
            datos.Insertar(Comprobante(12101, "01", "12101", "03", dia));
            datos.Insertar(Comprobante(12102, "03", "12102", "03", dia));
            datos.Insertar(Comprobante(12103, "08", "12103", "03", dia));
            datos.Insertar(Comprobante(12104, "05", "12104", "03", dia));
            // Type 02, one day later, with IdEmitio "12102", which points it at the note. That
            // later date makes it the first row of the list.
            datos.Insertar(Comprobante(12105, "02", "12102", "03", dia.AddDays(1)));

            // Newest first; '02' gets no total or name here, and only '03' the invoice it refers to.
            var lista = datos.ConsultarConDetalle(new ComprobanteElectronico { Clave = "c121%" }, null);
            // The lowercase pattern "c121%" still matched all five keys, so the key match ignores
            // case; when dates are equal, the larger id comes first.
            Assert.Equal(new int?[] { 12105, 12104, 12103, 12102, 12101 }, Ids(lista));
            // Totals come from the invoice (1130), the note (200), the purchase (500) and the
            // confirmation (1030); the '02' voucher has none.
            Assert.Equal(new decimal?[] { null, 1030, 500, 200, 1130 }, lista.Select(c => c.TotalComprobante));
            // The invoice and the note both show the invoice's customer, the purchase shows the
            // supplier and the confirmation shows its NombreProveedor.
            Assert.Equal(new[] { "", "Prov SA", "Distribuidora", "Ana Mora", "Ana Mora" }, lista.Select(c => c.NombreProveedor));
            Assert.Equal(new int?[] { null, null, null, 12101, null }, lista.Select(c => c.IdFactura));
            // A top that is a number limits the rows, other text does not.
            Assert.Equal(2, datos.ConsultarConDetalle(new ComprobanteElectronico { Clave = "C121%" }, "2").Count);
            Assert.Equal(5, datos.ConsultarConDetalle(new ComprobanteElectronico { Clave = "C121%" }, "todos").Count);

            // By dates '02' takes the note's total and name; both end days count whatever their time.
            lista = datos.ConsultarConDetallePorFechas(new ComprobanteElectronico { Clave = "C121%", TipoComprobante = "02" }, null, dia.AddHours(26), dia.AddHours(12));
            // The start (the next day at 23:00) lies after the end (the next day at 09:00), yet
            // the whole of that next day is searched, and 12105 at 21:00 is found with the note's
            // total of 200.
            Assert.Equal(new object[] { 12105, 200m, "Ana Mora", null }, new object[] { lista.Single().IdComprobanteElectronico, lista[0].TotalComprobante, lista[0].NombreProveedor, lista[0].IdFactura });
            // A top of "" sets no limit; both bounds fall on the first day, so the four vouchers
            // of that day come back and 12105 of the next day does not.
            lista = datos.ConsultarConDetallePorFechas(new ComprobanteElectronico { Clave = "C121%" }, "", dia.AddHours(2), dia.AddHours(-12));
            Assert.Equal(new int?[] { 12104, 12103, 12102, 12101 }, Ids(lista));
        }

        [Fact]
        public void Reportes_de_comprobantes_aceptados_y_de_confirmaciones()
        {
            // Vouchers sit at 09:00 while the start bound below is at 18:00 of the same day, so
            // the start counts as the whole day.
            DateTime dia = new DateTime(2012, 5, 10, 9, 0, 0);
            datos.Insertar(Comprobante(12201, "01", "1", "03", dia));
            datos.Insertar(Comprobante(12202, "04", "2", "03", dia.AddDays(1)));
            // Shares key C12201 with 12201, to check that the report gives one row per key.
            datos.Insertar(Comprobante(12203, "01", "3", "03", dia, "C12201"));
            datos.Insertar(Comprobante(12204, "01", "4", "03", dia));
            datos.Insertar(Comprobante(12205, "01", "5", "03", dia));
            // A month later, outside the period.
            datos.Insertar(Comprobante(12206, "01", "6", "03", dia.AddMonths(1)));
            // Both dates take @Fecha; TotalExonerado goes in null and TotalExento 0.
            string confirmacion = "insert into ConfirmacionComprobanteElectronico (IdConfirmacionComprobanteElectronico, IdComprobanteElectronico, Clave, TipoComprobante, "
                + "IdentificacionProveedor, FechaDeRegistro, FechaEmision, TotalVenta, TotalDescuentos, TotalImpuesto, TotalExonerado, TotalExento) "
                + "values (@Id, @IdComprobante, @Clave, @Tipo, @Proveedor, @Fecha, @Fecha, @Venta, @Descuentos, @Impuesto, null, 0)";
            // This confirmation points at voucher 12204 by id, so 12204 leaves the report of
            // unconfirmed vouchers.
            BaseDatos.Ejecutar(confirmacion, ("Id", 12201), ("IdComprobante", 12204), ("Clave", "K12201"), ("Tipo", "01"), ("Proveedor", "3101"),
                ("Fecha", dia.AddHours(1)), ("Venta", 1000m), ("Descuentos", 100m), ("Impuesto", 130m));
            // This one is type 03, a day later, and carries key C12205, so voucher 12205 counts as
            // confirmed by key although no confirmation points at its id.
            BaseDatos.Ejecutar(confirmacion, ("Id", 12202), ("IdComprobante", 12299), ("Clave", "C12205"), ("Tipo", "03"), ("Proveedor", "3102"),
                ("Fecha", dia.AddDays(1)), ("Venta", 200m), ("Descuentos", 0m), ("Impuesto", 26m));
            // Confirmation 12201 has a 13% line (1130 with 130 tax on 1000) and an untaxed line of
            // 50; 12202 has one 13% line of 226 with 26 tax on 200.
            BaseDatos.Ejecutar("insert into ConfirmacionComprobanteElectronicoDetalle (IdConfirmacionComprobanteElectronico, Total, TotalImpuestos, ExoneracionMonto, ImpuestoPorcentaje, SubTotal) "
                + "values (12201, 1130, 130, 0, 13, 1000), (12201, 50, 0, 0, 0, 50), (12202, 226, 26, 0, 13, 200)");
            // From 18:00 on the first day to the end of the month; the 09:00 rows of the first day
            // are still inside.
            DateTime desde = dia.AddHours(9), hasta = new DateTime(2012, 5, 31);

            // Vouchers of the period confirmed neither by id nor by key, one per key.
            Assert.Equal(new[] { "C12201", "C12202" }, datos.ReporteComprobanteAceptados(desde, hasta, null).Select(c => c.Clave).OrderBy(c => c));
            // Of the unconfirmed vouchers, only 12202 has type "04".
            Assert.Equal(new int?[] { 12202 }, Ids(datos.ReporteComprobanteAceptados(desde, hasta, "04")));

            // Part '01' as stored, part '02' (type 03) negated; the IVA columns by rate, null where no line has it.
            DataRowCollection filas = datos.ReporteConfirmaciones(desde, hasta, null).Tables[0].Rows;
            // Columns read from each report row, in the order of the expected arrays.
            string[] columnas = { "Tipo", "Total", "VentasGravadas", "VentasExcentas", "IVA_13", "SubTotal_IVA_13", "IVA_1" };
            // Total 1030 is sale 1000 minus discount 100 plus tax 130; the gravadas and exentas
            // columns come from the taxed and untaxed detail lines.
            Assert.Equal(new object[] { "01", 1030m, 1000m, 50m, 130m, 1000m, null }, columnas.Select(c => Valor(filas[0][c])));
            // From the type-03 confirmation, Total -(200 - 0 + 26) = -226; it has no untaxed line,
            // so VentasExcentas is null.
            Assert.Equal(new object[] { "02", -226m, -200m, null, -26m, -200m, null }, columnas.Select(c => Valor(filas[1][c])));
            // The last argument filters by supplier identification.
            Assert.Equal("3102", datos.ReporteConfirmaciones(desde, hasta, "3102").Tables[0].Rows.Cast<DataRow>().Single()["IdentificacionProveedor"]);
        }

        /// <summary>
        /// Turns DBNull into null and numbers of any type into decimal, leaving strings as they
        /// are, so values compare equal whatever column type the report uses.
        /// </summary>
        private static object Valor(object valor) => valor is DBNull ? null : valor is string ? valor : Convert.ToDecimal(valor);

        [Fact]
        public void Comprobantes_para_subir_a_Dropbox_y_de_los_ultimos_meses()
        {
            DateTime dia = new DateTime(2012, 6, 4);
            // State 02, has XML, no file id: the one voucher pending upload.
            datos.Insertar(Comprobante(12301, "01", "1", "02", dia));
            // State 04 and the same key as 12301, so it does not add a second pending row.
            datos.Insertar(Comprobante(12302, "01", "2", "04", dia, "C12301"));
            // State 01, outside the 02 to 04 range.
            datos.Insertar(Comprobante(12303, "01", "3", "01", dia));
            ComprobanteElectronico sinXml = Comprobante(12304, "01", "4", "03", dia);
            sinXml.XML = null;
            // Left without XML on purpose, so it is not pending.
            datos.Insertar(sinXml);
            // State 03 with XML, but it gets a file id just below, so it counts as already
            // uploaded.
            datos.Insertar(Comprobante(12305, "01", "5", "03", dia));
            // No class writes IdFileDropbox.
            BaseDatos.Ejecutar("update ComprobanteElectronico set IdFileDropbox = 'id:12305' where IdComprobanteElectronico = 12305");

            // Pending: with XML, not uploaded, state 02 to 04, one per key.
            Assert.Equal(new[] { "C12301" }, datos.ObtenerComprobantesElectronicosParaSubirDropbox().Where(c => c.IdComprobanteElectronico / 100 == 123).Select(c => c.Clave));
            // Only 12301 gives false. 12303 in state 01, 12305 with a file id and 12399, which was
            // never inserted, all give true.
            Assert.False(datos.ExisteEnDropbox(12301));
            Assert.True(datos.ExisteEnDropbox(12303));
            Assert.True(datos.ExisteEnDropbox(12305));
            Assert.True(datos.ExisteEnDropbox(12399));
            // The window counts back from today, so vouchers of 2012 are out of it.
            Assert.DoesNotContain(datos.ConsultarPorIds3Meses(new ComprobanteElectronico { Estado = "02" }), c => c.IdComprobanteElectronico == 12301);
        }

        [Fact]
        public void Mensajes_de_Hacienda_por_comprobante()
        {
            DateTime dia = new DateTime(2012, 7, 2, 10, 0, 0);
            // Voucher 12400 is never inserted; messages are stored and looked up by its id all the
            // same.
            Assert.Equal(1, mensajes.Insertar(Mensaje(12401, 12400, "01")));
            mensajes.Insertar(Mensaje(12402, 12400, "01", "<r/>"));
            // The only message of voucher 12410; it has no reply.
            mensajes.Insertar(Mensaje(12403, 12410, "03"));

            ComprobanteElectronicoMensaje cambio = Mensaje(12402, 12400, "03", "<aceptado/>");
            cambio.FechaMensaje = dia;
            // The change writes the state, the reply and the message date.
            Assert.Equal(1, mensajes.Modificar(cambio));
            ComprobanteElectronicoMensaje leido = mensajes.Obtener(Mensaje(12402, null, null));
            Assert.Equal(new object[] { "03", "<aceptado/>", dia }, new object[] { leido.Estado, leido.RespuestaXML, leido.FechaMensaje });
            // Filtered by voucher id, the two messages come back in ascending id order.
            Assert.Equal(new int?[] { 12401, 12402 }, Ids(mensajes.Consultar(Mensaje(null, 12400, null))));
            // A midnight date matches 12402's 10:00; the other messages have no date.
            Assert.Equal(new int?[] { 12402 }, Ids(mensajes.Consultar(new ComprobanteElectronicoMensaje { FechaMensaje = dia.Date })));

            // The newest message alone; Estado is a like pattern.
            Assert.Equal(new int?[] { 12402 }, Ids(mensajes.ConsultarConDetalle(Mensaje(null, 12400, null))));
            // "_1" matches 12401's "01" but not 12402's "03", so 12401 is the newest match.
            Assert.Equal(new int?[] { 12401 }, Ids(mensajes.ConsultarConDetalle(Mensaje(null, 12400, "_1"))));
            // Only a message with a reply counts, the newest of them.
            Assert.Equal(12402, mensajes.ObtenerPorComprobanteElectronico(12400).IdComprobanteElectronicoMensaje);
            mensajes.Insertar(Mensaje(12404, 12400, "01", "<rechazado/>"));
            // The newer 12404 wins although its state is 01, because only the reply and its age
            // count.
            Assert.Equal(12404, mensajes.ObtenerPorComprobanteElectronico(12400).IdComprobanteElectronicoMensaje);
            // 12410's only message has no reply, so no message is returned.
            Assert.Null(mensajes.ObtenerPorComprobanteElectronico(12410));

            // ObtenerTodos and Eliminar open the database by the name BDConnection.
            Assert.Contains(mensajes.ObtenerTodos(), m => m.IdComprobanteElectronicoMensaje == 12403);
            Assert.Equal(1, mensajes.Eliminar(Mensaje(12403, null, null)));
            Assert.False(mensajes.Existe(Mensaje(12403, null, null)));
        }

        [Fact]
        public void Consecutivo_por_local_terminal_y_tipo()
        {
            // Three counters: local 12501 with terminal 12501 for types 1 and 4, and terminal
            // 12502 for type 1.
            Assert.Equal(1, consecutivos.Insertar(Consecutivo(12501, 12501, 1, 10)));
            consecutivos.Insertar(Consecutivo(12501, 12501, 4, 3));
            consecutivos.Insertar(Consecutivo(12501, 12502, 1, 7));
            // The key is the three of them: a second row for one fails.
            Assert.ThrowsAny<Exception>(() => consecutivos.Insertar(Consecutivo(12501, 12501, 4, 9)));

            // The row is found by local, terminal and type, and its counter is set to 11.
            Assert.Equal(1, consecutivos.Modificar(Consecutivo(12501, 12501, 1, 11)));
            Assert.Equal(11, consecutivos.Obtener(Consecutivo(12501, 12501, 1)).Consecutivo);
            // 0 matches any value.
            Assert.Equal(new[] { 11, 3, 7 }, consecutivos.Consultar(Consecutivo(12501, 0, 0)).Select(c => c.Consecutivo));
            // Terminal 0 matches both terminals, type 1 keeps the two type-1 rows: 11 then 7.
            Assert.Equal(new[] { 11, 7 }, consecutivos.Consultar(Consecutivo(12501, 0, 1)).Select(c => c.Consecutivo));
            // All three rows of local 12501, among whatever other rows the database holds.
            Assert.Equal(3, consecutivos.ObtenerTodos().Count(c => c.IdLocal == 12501));

            // Eliminar opens the database by the name BDConnection.
            Assert.Equal(1, consecutivos.Eliminar(Consecutivo(12501, 12502, 1)));
            // Only that one row goes; the other two keep their counters.
            Assert.False(consecutivos.Existe(Consecutivo(12501, 12502, 1)));
        }

        [Fact]
        public void Lo_que_no_esta_no_se_encuentra_y_un_filtro_nulo_no_filtra()
        {
            // A missing key gives null, false or 0 changed rows; a filter that matches nothing, an empty list.
            Assert.Null(datos.Obtener(Id(12999)));
            // A missing IdEmitio also gives null rather than an exception.
            Assert.Null(datos.ObtenerPorIdEmitio("01", "12999"));
            // Modificar on a missing id changes nothing and reports 0 rows.
            Assert.Equal(0, datos.Modificar(Comprobante(12999, "01", "1", "01", new DateTime(2012, 1, 1))));
            Assert.Equal(0, datos.Eliminar(Id(12999)));
            Assert.Empty(datos.Consultar(new ComprobanteElectronico { Clave = "no existe" }));
            Assert.Null(mensajes.Obtener(Mensaje(12999, null, null)));
            Assert.Equal(0, mensajes.Modificar(Mensaje(12999, null, "01")));
            // A voucher with no messages gives an empty list, not null.
            Assert.Empty(mensajes.ConsultarConDetalle(Mensaje(null, 12999, null)));
            Assert.Null(consecutivos.Obtener(Consecutivo(12999, 1, 1)));
            Assert.Equal(0, consecutivos.Modificar(Consecutivo(12999, 1, 1, 5)));
            // With terminal and type at 0, only the missing local narrows the search, and it
            // matches nothing.
            Assert.Empty(consecutivos.Consultar(Consecutivo(12999, 0, 0)));

            // Null filters match every row; with all of them null, the newest message of all comes back alone.
            datos.Insertar(Comprobante(12601, "01", "1", "01", new DateTime(2012, 8, 1)));
            // A message with its own voucher, so the unfiltered queries below can find both.
            mensajes.Insertar(Mensaje(12601, 12601, "01"));
            // A new, empty entity is a filter that matches every voucher.
            Assert.Contains(datos.Consultar(new ComprobanteElectronico()), c => c.IdComprobanteElectronico == 12601);
            Assert.Contains(mensajes.Consultar(new ComprobanteElectronicoMensaje()), m => m.IdComprobanteElectronicoMensaje == 12601);
            // Even over every message in the database, only one row comes back.
            Assert.Single(mensajes.ConsultarConDetalle(new ComprobanteElectronicoMensaje()));
        }
    }
}
