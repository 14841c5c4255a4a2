/*
 * Holds one pawned article row: description fields, the client, the amount lent, interest, terms
 * and sale price, each read from a DataRow through Columna.Leer. Every member is either
 * non-nullable or a string, so a missing or DBNull column gives 0, 0m, DateTime.MinValue or null.
 * A value filled in this way cannot be told apart from a stored zero.
 */
using System;
using System.Data;
using Comun;

namespace Entidades.Empenno
{
    /// <summary>
    /// An article pawned (empeñado) at the pawn shop: its description, the amount lent, the interest and the terms.
    /// </summary>
    public class Articulo
    {
        public string Caracteristicas { get; set; }
        public string Codigo { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// DiasDeGracia and DiasPlazo are day counts held as int. A count returned as a long is
        /// converted, and a value above int.MaxValue makes the constructor throw OverflowException.
        /// </summary>
        public int DiasDeGracia { get; set; }
        public int DiasPlazo { get; set; }
        public string Estado { get; set; }
        public DateTime FechaIngreso { get; set; }
        public int IdArticulo { get; set; }
        public int IdCliente { get; set; }
        public decimal Interes { get; set; }
        public string Marca { get; set; }
        public string Modelo { get; set; }
        /// <summary>
        /// MontoEmpeno and Interes are read separately, and nothing here derives one from the
        /// other.
        /// </summary>
        public decimal MontoEmpeno { get; set; }
        public string NombreCliente { get; set; }
        /// <summary>
        /// PrecioVendido reads 0 when its column is DBNull, which is the same value as a stored 0.
        /// </summary>
        public decimal PrecioVendido { get; set; }
        public string Serie { get; set; }
        public string Tipo { get; set; }

        public Articulo()
        {
        }

        public Articulo(DataRow fila)
        {
            Caracteristicas = Columna.Leer<string>(fila, "Caracteristicas");
            Codigo = Columna.Leer<string>(fila, "Codigo");
            Color = Columna.Leer<string>(fila, "Color");
            DiasDeGracia = Columna.Leer<int>(fila, "DiasDeGracia");
            DiasPlazo = Columna.Leer<int>(fila, "DiasPlazo");
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaIngreso = Columna.Leer<DateTime>(fila, "FechaIngreso");
            IdArticulo = Columna.Leer<int>(fila, "IdArticulo");
            IdCliente = Columna.Leer<int>(fila, "IdCliente");
            Interes = Columna.Leer<decimal>(fila, "Interes");
            Marca = Columna.Leer<string>(fila, "Marca");
            Modelo = Columna.Leer<string>(fila, "Modelo");
            MontoEmpeno = Columna.Leer<decimal>(fila, "MontoEmpeno");
            NombreCliente = Columna.Leer<string>(fila, "NombreCliente");
            PrecioVendido = Columna.Leer<decimal>(fila, "PrecioVendido");
            Serie = Columna.Leer<string>(fila, "Serie");
            Tipo = Columna.Leer<string>(fila, "Tipo");
        }
    }
}
