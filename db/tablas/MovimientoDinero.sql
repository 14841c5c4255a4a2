create table MovimientoDinero (
    IdMovientoDinero integer primary key,
    Login varchar,
    IdCaja integer,
    FechaRegistro timestamp,
    TipoMovimientoDinero varchar,
    Monto numeric,
    Motivo varchar,
    Documento varchar,
    Estado varchar,
    SubTipo varchar,
    IdFactura integer
);
