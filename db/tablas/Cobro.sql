create table Cobro (
    IdCobro integer primary key,
    estado varchar,
    FechaRegistro timestamp,
    IdCaja integer,
    IdCliente integer,
    IdFactura integer,
    Login varchar,
    ModoPago varchar,
    Monto numeric,
    Total numeric,
    Vuelto numeric
);
