/*
 * Takes parameter rows through one full cycle in their data access class: two are inserted, one is
 * changed and read back, the rows are listed and filtered, and then one is deleted and checked to
 * be gone. Ids above 900 keep these rows apart from other rows in the table.
 */
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    public class ParametroTests
    {
        [Fact]
        public void Parametro_se_guarda_cambia_consulta_y_borra()
        {
            ParametroAccesoDatos datos = new ParametroAccesoDatos();
            Assert.Equal(1, datos.Insertar(new Parametro { IdParametro = 901, TipoParametro = "01", Valor = "0" }));
            datos.Insertar(new Parametro { IdParametro = 902, TipoParametro = "02", Valor = "Factura" });

            Assert.Equal(1, datos.Modificar(new Parametro { IdParametro = 901, TipoParametro = "01", Valor = "1" }));
            Parametro leido = datos.Obtener(new Parametro { IdParametro = 901 });
            Assert.Equal("01", leido.TipoParametro);
            Assert.Equal("1", leido.Valor);
            // The check is a lower bound because the table may hold other rows with ids above 900.
            Assert.True(datos.ObtenerTodos().Count(p => p.IdParametro > 900) >= 2);
            // The type matches exactly and the value matches any part.
            Assert.Equal(new[] { 902 }, datos.Consultar(new Parametro { TipoParametro = "02" }).Select(p => p.IdParametro));
            Assert.Equal(new[] { 902 }, datos.Consultar(new Parametro { Valor = "actu" }).Select(p => p.IdParametro));
            // The filters combine: id 901 has type 01, so asking for it with type 02 matches
            // nothing.
            Assert.Empty(datos.Consultar(new Parametro { IdParametro = 901, TipoParametro = "02" }));

            Assert.Equal(1, datos.Eliminar(new Parametro { IdParametro = 902 }));
            Assert.False(datos.Existe(new Parametro { IdParametro = 902 }));
        }
    }
}
