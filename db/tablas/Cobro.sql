create table Cobro (
    IdCobro integer primary key,
    Estado varchar,
    FechaRegistro timestamp,
    IdCaja integer,
    IdCliente integer,
    Login varchar,
    Monto numeric,
    Vuelto numeric
);
