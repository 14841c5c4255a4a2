create table Pago (
    IdPago integer primary key,
    Estado varchar,
    FechaRegistro timestamp,
    IdCaja integer,
    IdProveedor integer,
    Login varchar,
    Monto numeric,
    Vuelto numeric
);
