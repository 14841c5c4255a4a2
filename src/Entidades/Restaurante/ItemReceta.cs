/*
 * Holds one ingredient line of a menu item's recipe: quantity, minimum quantity, optional and
 * interchangeable flags, menu category and unit price with tax. It is built empty or copied column
 * by column from a DataRow through Columna.Leer.
 */
using System.Data;
using Comun;

namespace Entidades.Restaurante
{
    /// <summary>
    /// An ingredient of the recipe of a menu item.
    /// </summary>
    public class ItemReceta
    {
        public decimal Cantidad { get; set; }
        public decimal CantidadMin { get; set; }
        public string CategoriaMenu { get; set; }
        public bool EsIntercambiable { get; set; }
        public bool EsOpcional { get; set; }
        /// <summary>
        /// IdItem and IdItemHijo are nullable, so a row may leave either without a value, while
        /// IdItemReceta is a plain int.
        /// </summary>
        public int? IdItem { get; set; }
        public int? IdItemHijo { get; set; }
        public int IdItemReceta { get; set; }
        public string NombreCategoriaMenu { get; set; }
        public decimal PrecioUnitarioConImpuesto { get; set; }

        public ItemReceta()
        {
        }

        /// <summary>
        /// The column names below must match the property names exactly as written in these
        /// strings.
        /// </summary>
        public ItemReceta(DataRow fila)
        {
            Cantidad = Columna.Leer<decimal>(fila, "Cantidad");
            CantidadMin = Columna.Leer<decimal>(fila, "CantidadMin");
            CategoriaMenu = Columna.Leer<string>(fila, "CategoriaMenu");
            EsIntercambiable = Columna.Leer<bool>(fila, "EsIntercambiable");
            EsOpcional = Columna.Leer<bool>(fila, "EsOpcional");
            IdItem = Columna.Leer<int?>(fila, "IdItem");
            IdItemHijo = Columna.Leer<int?>(fila, "IdItemHijo");
            IdItemReceta = Columna.Leer<int>(fila, "IdItemReceta");
            NombreCategoriaMenu = Columna.Leer<string>(fila, "NombreCategoriaMenu");
            PrecioUnitarioConImpuesto = Columna.Leer<decimal>(fila, "PrecioUnitarioConImpuesto");
        }
    }
}
