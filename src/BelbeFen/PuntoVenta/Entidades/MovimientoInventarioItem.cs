using System;
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A line of an inventory movement. The ids, amounts and expiry date may be null: in Consultar
    /// and ConsultarConDetalle a null member matches every row. Read by ConsultarConDetalle,
    /// NombreItem is the current name of the item and NombreItemMovimiento the name saved on the
    /// line.
    /// </summary>
    public class MovimientoInventarioItem
    {
        public decimal? Cantidad { get; set; }
        public string CodigoBarras { get; set; }
        public decimal? Costo { get; set; }
        public DateTime? FechaVencimiento { get; set; }
        public int? IdBodega { get; set; }
        public int? IdItem { get; set; }
        public int? IdMovimientoInventario { get; set; }
        public int? IdMovimientoInventarioItem { get; set; }
        public string Lote { get; set; }
        public string NombreItem { get; set; }
        public string NombreItemMovimiento { get; set; }
        public string UnidadMedida { get; set; }

        public MovimientoInventarioItem()
        {
        }

        public MovimientoInventarioItem(DataRow fila)
        {
            Cantidad = Columna.Leer<decimal?>(fila, "Cantidad");
            CodigoBarras = Columna.Leer<string>(fila, "CodigoBarras");
            Costo = Columna.Leer<decimal?>(fila, "Costo");
            FechaVencimiento = Columna.Leer<DateTime?>(fila, "FechaVencimiento");
            IdBodega = Columna.Leer<int?>(fila, "IdBodega");
            IdItem = Columna.Leer<int?>(fila, "IdItem");
            IdMovimientoInventario = Columna.Leer<int?>(fila, "IdMovimientoInventario");
            IdMovimientoInventarioItem = Columna.Leer<int?>(fila, "IdMovimientoInventarioItem");
            Lote = Columna.Leer<string>(fila, "Lote");
            NombreItem = Columna.Leer<string>(fila, "NombreItem");
            NombreItemMovimiento = Columna.Leer<string>(fila, "NombreItemMovimiento");
            UnidadMedida = Columna.Leer<string>(fila, "UnidadMedida");
        }
    }
}
