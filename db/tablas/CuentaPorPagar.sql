create table CuentaPorPagar (
    IdCuentaPorPagar integer primary key,
    Estado varchar,
    FechaRegistro timestamp,
    IdCompra integer,
    IdProveedor integer,
    MontoInicial numeric,
    Saldo numeric
);
