using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A cash register session (caja): opened and closed by a user at a terminal, with its amounts.
    /// The members that Consultar and ConsultarConDetalle send as filters may be null (any value);
    /// an open register has no closing date yet.
    /// </summary>
    public class Caja
    {
        public string Estado { get; set; }
        public DateTime? FechaApertura { get; set; }
        public DateTime? FechaCierre { get; set; }
        public int? IdCaja { get; set; }
        public int? IdTerminal { get; set; }
        public string Login { get; set; }
        public decimal? MontoApertura { get; set; }
        public decimal? MontoCierre { get; set; }
        public decimal MontoCierreDolares { get; set; }
        public decimal MontoCierreSinpe { get; set; }
        public decimal MontoCierreTarjeta { get; set; }
        public string NombreTerminal { get; set; }
        public string NombreUsuario { get; set; }
        public decimal TipoCambio { get; set; }

        public Caja()
        {
        }

        public Caja(DataRow fila)
        {
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaApertura = Columna.Leer<DateTime?>(fila, "FechaApertura");
            FechaCierre = Columna.Leer<DateTime?>(fila, "FechaCierre");
            IdCaja = Columna.Leer<int?>(fila, "IdCaja");
            IdTerminal = Columna.Leer<int?>(fila, "IdTerminal");
            Login = Columna.Leer<string>(fila, "Login");
            MontoApertura = Columna.Leer<decimal?>(fila, "MontoApertura");
            MontoCierre = Columna.Leer<decimal?>(fila, "MontoCierre");
            MontoCierreDolares = Columna.Leer<decimal>(fila, "MontoCierreDolares");
            MontoCierreSinpe = Columna.Leer<decimal>(fila, "MontoCierreSinpe");
            MontoCierreTarjeta = Columna.Leer<decimal>(fila, "MontoCierreTarjeta");
            NombreTerminal = Columna.Leer<string>(fila, "NombreTerminal");
            NombreUsuario = Columna.Leer<string>(fila, "NombreUsuario");
            TipoCambio = Columna.Leer<decimal>(fila, "TipoCambio");
        }
    }
}
