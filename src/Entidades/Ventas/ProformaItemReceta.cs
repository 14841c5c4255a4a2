/*
 * Holds one recipe line of a quote line: item, quantity, equivalence and its unit, state, type,
 * kitchen type, menu category and observations. It is built empty or copied from a DataRow by
 * column name. The parent links IdItemPadre, IdProformaItem, IdProformaPadre and NumeroLineaPadre
 * are nullable, so a line can be held without them, while IdItem and IdProformaItemReceta are
 * plain ints.
 */
using System.Data;
using Comun;

namespace Entidades.Ventas
{
    /// <summary>
    /// A recipe line of a quote line.
    /// </summary>
    public class ProformaItemReceta
    {
        public decimal Cantidad { get; set; }
        public string CategoriaMenu { get; set; }
        public string Descripcion { get; set; }
        /// <summary>
        /// Equivalencia is a decimal paired with UnidadMedidaEquivalencia, a string; nothing here
        /// converts Cantidad by it.
        /// </summary>
        public decimal Equivalencia { get; set; }
        public string Estado { get; set; }
        public int IdItem { get; set; }
        public int? IdItemPadre { get; set; }
        public int? IdProformaItem { get; set; }
        public int IdProformaItemReceta { get; set; }
        public int? IdProformaPadre { get; set; }
        public int? NumeroLineaPadre { get; set; }
        public string Observaciones { get; set; }
        public string Tipo { get; set; }
        public string TipoCocina { get; set; }
        public string UnidadMedidaEquivalencia { get; set; }

        public ProformaItemReceta()
        {
        }

        /// <summary>
        /// Reads every property once, in declaration order, from the column spelled like it. The
        /// compiler does not check these names against the query.
        /// </summary>
        public ProformaItemReceta(DataRow fila)
        {
            Cantidad = Columna.Leer<decimal>(fila, "Cantidad");
            CategoriaMenu = Columna.Leer<string>(fila, "CategoriaMenu");
            Descripcion = Columna.Leer<string>(fila, "Descripcion");
            Equivalencia = Columna.Leer<decimal>(fila, "Equivalencia");
            Estado = Columna.Leer<string>(fila, "Estado");
            IdItem = Columna.Leer<int>(fila, "IdItem");
            IdItemPadre = Columna.Leer<int?>(fila, "IdItemPadre");
            IdProformaItem = Columna.Leer<int?>(fila, "IdProformaItem");
            IdProformaItemReceta = Columna.Leer<int>(fila, "IdProformaItemReceta");
            IdProformaPadre = Columna.Leer<int?>(fila, "IdProformaPadre");
            NumeroLineaPadre = Columna.Leer<int?>(fila, "NumeroLineaPadre");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            Tipo = Columna.Leer<string>(fila, "Tipo");
            TipoCocina = Columna.Leer<string>(fila, "TipoCocina");
            UnidadMedidaEquivalencia = Columna.Leer<string>(fila, "UnidadMedidaEquivalencia");
        }
    }
}
