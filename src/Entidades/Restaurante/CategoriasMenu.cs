/*
 * Holds a restaurant menu category as settable properties, built empty or copied from a DataRow
 * whose columns carry the property names. Estado and MostrarEnMenu are nullable bools and are read
 * as such, while the printing flag and the app filter flag are plain bools.
 */
using System.Data;
using Comun;

namespace Entidades.Restaurante
{
    /// <summary>
    /// A category of the restaurant menu.
    /// </summary>
    public class CategoriasMenu
    {
        public string CategoriaMenu { get; set; }
        public bool? Estado { get; set; }
        public byte[] Imagen { get; set; }
        public bool ImprimirEnPedido { get; set; }
        public bool MostraFiltroAppRestaurante { get; set; }
        public bool? MostrarEnMenu { get; set; }
        public string Nombre { get; set; }
        public string NombreImpresora { get; set; }
        public string TipoCocina { get; set; }

        public CategoriasMenu()
        {
        }

        public CategoriasMenu(DataRow fila)
        {
            CategoriaMenu = Columna.Leer<string>(fila, "CategoriaMenu");
            Estado = Columna.Leer<bool?>(fila, "Estado");
            // The image is read as a raw byte array; no size or format is checked here.
            Imagen = Columna.Leer<byte[]>(fila, "Imagen");
            ImprimirEnPedido = Columna.Leer<bool>(fila, "ImprimirEnPedido");
            MostraFiltroAppRestaurante = Columna.Leer<bool>(fila, "MostraFiltroAppRestaurante");
            MostrarEnMenu = Columna.Leer<bool?>(fila, "MostrarEnMenu");
            Nombre = Columna.Leer<string>(fila, "Nombre");
            NombreImpresora = Columna.Leer<string>(fila, "NombreImpresora");
            TipoCocina = Columna.Leer<string>(fila, "TipoCocina");
        }
    }
}
