create table MovimientoInventarioItem (
    IdMovimientoInventarioItem integer primary key,
    Cantidad numeric,
    CodigoBarras varchar,
    Costo numeric,
    FechaVencimiento timestamp,
    IdBodega integer,
    IdItem integer,
    IdMovimientoInventario integer,
    Lote varchar,
    NombreItem varchar,
    UnidadMedida varchar
);
