using System.Data;
using Comun;

namespace Entidades.Mobile
{
    /// <summary>
    /// An electronic voucher (comprobante electrónico) issued from the CE Mobile app.
    /// </summary>
    public class CE
    {
        public string EstadoHacienda { get; set; }
        public int IdComprobanteElectronico { get; set; }
        public bool PedienteEnviarHacienda { get; set; }

        public CE()
        {
        }

        public CE(DataRow fila)
        {
            EstadoHacienda = Columna.Leer<string>(fila, "EstadoHacienda");
            IdComprobanteElectronico = Columna.Leer<int>(fila, "IdComprobanteElectronico");
            PedienteEnviarHacienda = Columna.Leer<bool>(fila, "PedienteEnviarHacienda");
        }
    }
}
