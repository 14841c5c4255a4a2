using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// The running number of the electronic vouchers of one type, per premises and terminal.
    /// </summary>
    public class ConsecutivoComprobanteElectronico
    {
        public int Consecutivo { get; set; }
        public int IdLocal { get; set; }
        public int IdTerminal { get; set; }
        public int TipoComprobante { get; set; }

        public ConsecutivoComprobanteElectronico()
        {
        }

        public ConsecutivoComprobanteElectronico(DataRow fila)
        {
            Consecutivo = Columna.Leer<int>(fila, "Consecutivo");
            IdLocal = Columna.Leer<int>(fila, "IdLocal");
            IdTerminal = Columna.Leer<int>(fila, "IdTerminal");
            TipoComprobante = Columna.Leer<int>(fila, "TipoComprobante");
        }
    }
}
