create table MovimientoInventario (
    IdMovimientoInventario integer primary key,
    FechaRegistro timestamp,
    IdProveedor integer,
    Justificacion varchar,
    Login varchar,
    TipoMotivo varchar,
    TipoMovimiento varchar
);
