using System;
using System.Data;
using Comun;

namespace Entidades.Ventas
{
    /// <summary>
    /// A kitchen order.
    /// </summary>
    public class Orden
    {
        public string Estado { get; set; }
        public DateTime? FechaFinalizacion { get; set; }
        public DateTime FechaRegistro { get; set; }
        public string IdFactura { get; set; }
        public int IdOrden { get; set; }
        public int IdProforma { get; set; }
        public string NumeroOrden { get; set; }
        public string Observaciones { get; set; }
        public int Prioridad { get; set; }
        public string TipoCocina { get; set; }
        public string TipoOrden { get; set; }
        public string UsuarioFinaliza { get; set; }

        public Orden()
        {
        }

        public Orden(DataRow fila)
        {
            Estado = Columna.Leer<string>(fila, "Estado");
            FechaFinalizacion = Columna.Leer<DateTime?>(fila, "FechaFinalizacion");
            FechaRegistro = Columna.Leer<DateTime>(fila, "FechaRegistro");
            IdFactura = Columna.Leer<string>(fila, "IdFactura");
            IdOrden = Columna.Leer<int>(fila, "IdOrden");
            IdProforma = Columna.Leer<int>(fila, "IdProforma");
            NumeroOrden = Columna.Leer<string>(fila, "NumeroOrden");
            Observaciones = Columna.Leer<string>(fila, "Observaciones");
            Prioridad = Columna.Leer<int>(fila, "Prioridad");
            TipoCocina = Columna.Leer<string>(fila, "TipoCocina");
            TipoOrden = Columna.Leer<string>(fila, "TipoOrden");
            UsuarioFinaliza = Columna.Leer<string>(fila, "UsuarioFinaliza");
        }
    }
}
