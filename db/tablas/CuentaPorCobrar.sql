create table CuentaPorCobrar (
    IdCuentaPorCobrar integer primary key,
    Estado varchar,
    FechaRegistro timestamp,
    IdCliente integer,
    IdClienteAsociacion integer,
    IdFactura integer,
    MontoInicial numeric,
    Saldo numeric
);
