/*
 * Holds a terminal's status, id, name and two printer names, read from a DataRow through
 * Columna.Leer. Estado and IdTerminal are nullable, so a missing or DBNull column leaves them null
 * rather than false or 0. The printer names and Nombre read null in the same case.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A terminal (point of sale) of the premises.
    /// </summary>
    public class Terminal
    {
        public bool? Estado { get; set; }
        public int? IdTerminal { get; set; }
        public string ImpresoraCocina { get; set; }
        public string ImpresoraFacturar { get; set; }
        public string Nombre { get; set; }

        public Terminal()
        {
        }

        public Terminal(DataRow fila)
        {
            Estado = Columna.Leer<bool?>(fila, "Estado");
            IdTerminal = Columna.Leer<int?>(fila, "IdTerminal");
            ImpresoraCocina = Columna.Leer<string>(fila, "ImpresoraCocina");
            ImpresoraFacturar = Columna.Leer<string>(fila, "ImpresoraFacturar");
            Nombre = Columna.Leer<string>(fila, "Nombre");
        }
    }
}
