/*
 * Links one collection to one pawned article, with the amount and type collected. The ids and
 * MontoCobrado are non-nullable, so Columna.Leer turns a missing or DBNull column into 0. The key
 * is read only from a column named IdCobroArticuo, as the member is spelled.
 */
using System.Data;
using Comun;

namespace Entidades.Empenno
{
    /// <summary>
    /// A collection on a pawned article.
    /// </summary>
    public class CobroArticulo
    {
        public int IdArticulo { get; set; }
        public int IdCobro { get; set; }
        public int IdCobroArticuo { get; set; }
        public decimal MontoCobrado { get; set; }
        public string TipoCobro { get; set; }

        public CobroArticulo()
        {
        }

        public CobroArticulo(DataRow fila)
        {
            IdArticulo = Columna.Leer<int>(fila, "IdArticulo");
            IdCobro = Columna.Leer<int>(fila, "IdCobro");
            IdCobroArticuo = Columna.Leer<int>(fila, "IdCobroArticuo");
            MontoCobrado = Columna.Leer<decimal>(fila, "MontoCobrado");
            TipoCobro = Columna.Leer<string>(fila, "TipoCobro");
        }
    }
}
