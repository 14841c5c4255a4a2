create table MovimientoDinero (
    Documento varchar,
    Estado varchar,
    FechaRegistro timestamp,
    IdCaja integer,
    IdCobro integer,
    IdFactura integer,
    IdMedioPago varchar,
    IdMovientoDinero integer,
    Login varchar,
    Monto numeric,
    Motivo varchar,
    SubTipo varchar,
    TipoMovimientoDinero varchar,
    vuelto numeric
);
